/*
 * Holds one server response: the ServerDynResponse envelope carries an integer result and error
 * code, an error message, a request id, and a ServerDynValue payload. The payload groups one
 * player record with lists of station slots, stations, ingredients, recipes, dishes, ranges,
 * facilities, sinners, deities, starch items and sinner events. Apart from the two envelope
 * integers, every leaf field is a string, so numbers, flags and lists arrive as text that readers
 * must convert. Records refer to each other through shared id fields such as stationId, dishId and
 * recipeRefId, not through object references.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Per-deity state with one field for each value of the deity's current order: base, penalty and
/// final favor, required and submitted counts, time limit, elapsed time and bonuses.
/// prevDeityOrderRefId is kept next to deityOrderId.
/// </summary>
[Serializable]
public class DynDeity {
    public string deityRefId;
    public string deityIndex;
    public string orderCooldownTime;
    public string completeOrderCount;
    public string failedOrderCount;
    public string exp;
    public string deityTierRefId;
    public string deityOrderId;
    public string deityOrderList;
    public string deityOrderBaseFavor;
    public string deityOrderPenalty;
    public string deityOrderFinalFavor;
    public string deityOrderReqCount;
    public string deityOrderSubmitCount;
    public string deityOrderTimeLimit;
    public string deityOrderTimeElapsed;
    public string deityOrderTimeBonus;
    public string deityOrderBarTimeBonus;
    public string deityOrderBarFailChance;
    public string prevDeityOrderRefId;
}

/// <summary>
/// The single player record; list-like values such as unlockedDeityList, rangeList and
/// completedTutorialList are each a single string, and their format is not set here.
/// </summary>
[Serializable]
public class DynPlayer {
    public string playerId;
    public string playerName;
    public string restaurantName;
    public string petName;
    public string sinnerCount;
    public string favor;
    public string starch;
    public string currentCycle;
    public string cycleTime;
    public string unlockedDeityList;
    public string rangeList;
    public string currentResearchRefId;
    public string researchTimeTotal;
    public string researchTimeLeft;
    public string pitCooldown;
    public string pitCapacity;
    public string pitCapacityMax;
    public string currentLevelRefId;
    public string currentStageRefId;
    public string mainObjectiveRefId;
    public string mainObjectiveInitialCount;
    public string mainObjectiveTimeElapsed;
    public string upgradeListRefId;
    public string facilityListRefId;
    public string currentBarFavor;
    public string ownedVovka;
    public string currentWorldEventRefId;
    public string worldEventDuration;
    public string worldEventCooldown;

    // Starch Event ver.2
    public string currSinnerEventRefId;
    public string currEventDeityRefId;
    public string sinnerEventCooldown;
    public string sinnerEventDuration;

    /// <summary>
    /// These sinner fields repeat most of DynSinner's attributes, but use storySinnerRefId where
    /// DynSinner has sinnerRefId and have no sinnerAssignedStation.
    /// </summary>
    public string sinnerId;
    public string storySinnerRefId;
    public string sinnerName;
    public string sinnerCrimeString;
    public string sinnerGender;
    public string sinnerMalice;
    public string sinnerPride;
    public string sinnerGreed;
    public string sinnerApathy;
    public string sinnerWeight;
    public string sinnerHeight;
    public string sinnerAge;
    public string sinnerHairRefId;
    public string sinnerEyeIndex;    
    public string mouthIndex;
    public string faceHairIndex;
    public string sinnerDirt;
    public string sinnerCrimeList;
    public string choiceEventCooldown;
    public string viewedShopItemList;
    public string dishHistory;
    public string dayStatList;
    public string totalStatList;
    public string logoDesign;
    public string logoParts;
    public string newLogoParts;
    public string completedMainObjectiveList;
    public string completedStageList;
    public string completedTutorialList;
}

/// <summary>
/// A dish as an owned item; DynPlayerRange repeats these five fields for the dish currently on a
/// range.
/// </summary>
[Serializable]
public class DynPlayerDish {
    public string dishId;
    public string recipeRefId;
    public string dishScore;
    public string dishBonusScore;
    public string dishIsStored;
}

/// <summary>
/// Shares moduleRefId, moduleLifeSpan and choiceEventEffectList with DynPlayerStation, so
/// facilities and stations record module and event effects the same way.
/// </summary>
[Serializable]
public class DynPlayerFacility {
    public string facilityType;
    public string moduleRefId;
    public string moduleLifeSpan;
    public string choiceEventEffectList;
}

[Serializable]
public class DynPlayerIngredient {
    public string ingredientRefId;
    public string ingredientQuality;
    public string ingredientQuantity;
}

/// <summary>
/// Adds a range index and maximum and remaining cook time to the five DynPlayerDish fields.
/// </summary>
[Serializable]
public class DynPlayerRange {
    public string rangeIndex;
    public string dishId;
    public string recipeRefId;
    public string dishScore;
    public string dishBonusScore;
    public string dishIsStored;
    public string cookTimeMax;
    public string cookTimeLeft;
}

[Serializable]
public class DynPlayerRecipe {
    public string recipeRefId;
    public string madeCount;
    public string isResearched;
}

/// <summary>
/// One station, identified by stationId, which is the field DynPlayerStationSlot uses to refer to
/// it.
/// </summary>
[Serializable]
public class DynPlayerStation {
    public string stationId;
    public string stationRefId;
    public string sortCount;
    public string currentCooldown;
    public string currentDurability;
    public string underMaintenance;
    public string durabilityBonus;
    public string buildRealTimeDiscount;
    public string moduleRefId;
    public string moduleLifeSpan;
    public string choiceEventEffectList;
}

/// <summary>
/// Ties a slot, by index and ref id, to the station that occupies it through stationId, together
/// with a position string.
/// </summary>
[Serializable]
public class DynPlayerStationSlot {
    public string slotRefId;
    public string slotIndex;
    public string stationId;
    public string stationPos;
}

/// <summary>
/// One sinner record; sinnerAssignedStation is the only field that links it to a station.
/// </summary>
[Serializable]
public class DynSinner {
    public string sinnerId;
    public string sinnerRefId;
    public string sinnerName;
    public string sinnerCrimeString;
    public string sinnerGender;
    public string sinnerMalice;
    public string sinnerPride;
    public string sinnerApathy;
    public string sinnerGreed;
    public string sinnerWeight;
    public string sinnerHeight;
    public string sinnerAge;
    public string sinnerDirt;
    public string sinnerHairRefId;
    public string sinnerEyeIndex;    
    public string mouthIndex;
    public string faceHairIndex;
    public string sinnerCrimeList;
    public string sinnerAssignedStation;
}

[Serializable]
public class DynSinnerEvent {
    public string sinnerEventRefId;
    public string completeCount;
}

[Serializable]
public class DynStarchItem {
    public string starchItemRefId;
    public string ownCount;
    public string isNew;
    public string firstOwn;
}

/// <summary>
/// The two status integers and the error message sit beside the payload, and requestID is a string
/// like the other ids.
/// </summary>
[Serializable]
public class ServerDynResponse {
    public int result;
    public int errorCode;
    public string errorMsg;
    public ServerDynValue value;
    public string requestID;
}

/// <summary>
/// Each member has the same name as its type, so code reads it as value.DynPlayer, value.DynStation
/// and so on. Only DynPlayer is a single object; every other member is a List, so one response can
/// carry many slots, stations, sinners and other records.
/// </summary>
[Serializable]
public class ServerDynValue {
    public DynPlayer DynPlayer;
    public List<DynPlayerStationSlot> DynPlayerStationSlot;
    public List<DynPlayerStation> DynPlayerStation;
    public List<DynPlayerIngredient> DynPlayerIngredient;
    public List<DynPlayerRecipe> DynPlayerRecipe;
    public List<DynPlayerDish> DynPlayerDish;
    public List<DynPlayerRange> DynPlayerRange;
    public List<DynPlayerFacility> DynPlayerFacility;
    public List<DynSinner> DynSinner;
    public List<DynDeity> DynDeity;
    public List<DynStarchItem> DynStarchItem;
    public List<DynSinnerEvent> DynSinnerEvent;
}
