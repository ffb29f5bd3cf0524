/*
 * Plain serializable containers for a server reply. ServerResponse carries a result, an error code
 * and message, a request ID and a ServerValue; ServerValue holds one list per reference table, and
 * each list's element is a Ref* row class. Every column is a public string, even where
 * GameDataV3's add* methods expect ints, floats, bools, enums, vectors, lists or dictionaries, so
 * each value must be parsed before it is added. Unity serializes public fields of
 * [System.Serializable] classes by field name, so renaming a field changes which incoming key
 * fills it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The comment columns arrive as single strings while GameDataV3.addDeityTier takes lists. levelMin
/// and levelMax must become ints for the inclusive range test in getDeityTierByLevel.
/// </summary>
[System.Serializable]
public class RefDeityTierV3
{
    public string deityTierRefId;
    public string deityRefId;
    public string deityName;
    public string deityDesc;
    public string image;

    public string orderPassComment;
    public string orderFailComment;
    public string drunkComment;
    public string cutsceneModelRefId;
    public string introCutsceneRefId;

    public string levelMin;
    public string levelMax;
}

[System.Serializable]
public class RefDeityV3
{
    /// <summary>
    /// deityIndex and deityStartLevel arrive as text and become the int arguments of
    /// GameDataV3.addDeity.
    /// </summary>
    public string deityRefId;
    public string pantheonRefId;
    public string deityIndex;
    public string deityName;
    public string deityDesc;
    public string deityStartLevel;
    public string deityLevelSetId;
}

/// <summary>
/// facilityType must be turned into the FacilityType enum, and effectString into the
/// Dictionary&lt;string,int&gt; that addFacility takes.
/// </summary>
[System.Serializable]
public class RefFacility
{
    public string facilityRefId;
    public string facilityName;
    public string facilityDesc;
    public string facilityFlavor;
    public string facilityType;
    public string level;
    public string effectString;
    public string price;
    public string buildDuration;
    public string assetName;
}

/// <summary>
/// Feeds addConstant directly as text. Parsing to int or float happens later, on each typed read.
/// </summary>
[System.Serializable]
public class RefGameConstant
{
    public string lookUpKey;
    public string value;
}

[System.Serializable]
public class RefGameEnvironment
{
    /// <summary>
    /// Position, rotation and scale arrive as strings and must become Vector3 values for
    /// addGameEnvironment; assetType is the value the two-argument environment lookup matches.
    /// </summary>
    public string environmentRefId;
    public string levelRefId;

    public string assetName;
    public string assetPosition;
    public string assetRotation;
    public string assetScale;
    public string folderName;
    public string assetType;
    public string assetMaterial;
}

[System.Serializable]
public class RefHair
{
    public string hairRefId;
    public string name;
    /// <summary>
    /// A gender of "BOTH" makes getHairListByGender offer this hair for either gender.
    /// </summary>
    public string gender;
    public string position;
    public string rotation;
    public string scale;
}

[System.Serializable]
public class RefIngredientV3
{
    public string ingredientRefId;
    public string ingredientName;
    public string ingredientDesc;
	public string ingredientType;
	/// <summary>
	/// Text here; getRandomOrderIngredient later compares the parsed value as an exact int.
	/// </summary>
	public string ingredientLevel;
	public string assetName;
}

[System.Serializable]
public class RefJudge
{
    /// <summary>
    /// prefList and prefAltList must become Dictionary&lt;string,float&gt;, and isRandom a bool,
    /// for addJudge. judgeLevel is the value getRandomJudgeByLevel matches exactly.
    /// </summary>
    public string judgeRefId;
    public string judgeName;
    public string judgeDesc;
    public string judgeIntro;
    public string judgeLevel;
    public string judgeModelRefId;
    public string prefList;
    public string prefAltList;
    public string isRandom;
}

[System.Serializable]
public class RefLevelV3
{
	/// <summary>
	/// presetStationList and presetStationPosList become int-keyed dictionaries of station ids and
	/// Vector3 positions for addLevel. campaignSet and levelIndex are the pair getLevelBySetLevel
	/// matches.
	/// </summary>
	public string levelRefId;
    public string campaignSet;
	public string levelIndex;
	public string startingStageRefId;
	public string presetStationList;
    public string presetStationPosList;
    public string shopStationList;
    public string shopFacilityList;
    public string prepBgm;
    public string serveBgm;
    public string showdownRefId;
    public string startFavorAmt;
}

[System.Serializable]
public class RefLogoPart
{
    public string logoPartRefId;
    public string unlockMode;
    /// <summary>
    /// unlockMode and the parsed unlockValue are the pair getLogoPartsByUnlockModeValue matches.
    /// </summary>
    public string unlockValue;
    public string assetName;
}

[System.Serializable]
public class RefMotive
{
    public string motiveRefId;
    public string motiveText;
    public string motiveDialogue;
    /// <summary>
    /// The three type lists are kept as text and passed unchanged to addMotive, which takes them as
    /// strings.
    /// </summary>
    public string motiveTypeList;
    public string severity;
    public string actionTypeList;
    public string targetTypeList;
}

[System.Serializable]
public class RefObjectiveV3
{
    public string objectiveRefId;
    public string nextObjectiveRefId;
	public string objectiveName;
	public string objectiveDesc;
	public string objectiveType;
	public string objectiveString;
	public string reqCount;
    public string objectiveTurnLimit;
	public string objectiveTimeLimit;
	/// <summary>
	/// rewardList must become a List&lt;Hashtable&gt;, and the two is* columns bools, for
	/// addObjective.
	/// </summary>
	public string rewardList;
	public string isStageEndClear;
    public string isObjectiveStartCount;
}

[System.Serializable]
public class RefRandomText
{
    public string randomTextRefId;
    /// <summary>
    /// setId groups rows for getRandomTextFromSet and getRandomTextFromSetList.
    /// </summary>
    public string setId;
    public string text;
}

[System.Serializable]
public class RefRecipeV3
{
	public string recipeRefId;
	public string recipeName;
    public string recipeDesc;
	/// <summary>
	/// ingredientList must become a List&lt;Hashtable&gt;, and mealPreference a
	/// List&lt;DayPhase&gt;, for addRecipe; checkMealPreference later tests the phases.
	/// </summary>
	public string ingredientList;
	public string cookTurns;
	public string cookTime;
	public string recipeLevel;
	public string scoreMin;
	public string scoreMax;
    public string mealPreference;
    public string researchTime;
    public string assetName;
}

[System.Serializable]
public class RefSettings
{
    public string settingsRefId;
    public string settingName;
    public string settingDesc;
    public string settingPage;
    public string settingType;
    /// <summary>
    /// Becomes the settingsList key, so it must be unique across all rows, or addSettings throws.
    /// </summary>
    public string playerPrefName;
    public string defaultValue;
    public string settingCategory;
    public string canBeChanged;
}

[System.Serializable]
public class RefShowdown
{
    public string showdownRefId;
    public string showdownTitle;
    public string showdownLevel;
    public string playerIntro;
    public string opponentName;
    public string opponentModel;
    public string opponentDesc;
    public string opponentIntro;
    public string opponentLogo;
    /// <summary>
    /// This text must become the List&lt;string&gt; that addShowdown takes.
    /// </summary>
    public string judgeList;
    public string playerCatchphrase1;
    public string playerCatchphrase2;
    public string opponentCatchphrase;
    public string lunchScoreCutoff;
    public string dinnerScoreCutoff;
    public string winCutsceneRefId;
    public string loseCutsceneRefId;
    public string rewardStarch;
}

[System.Serializable]
public class RefSinnerEvent
{
    public string sinnerEventRefId;
    public string sinnerEventTitle;
    public string sinnerEventText;
    public string sinnerEventResult;
    public string minLevel;
    public string maxLevel;
    /// <summary>
    /// An empty deityRefId lets getRandomSinnerEventByLevel pick the event whatever deities are
    /// present.
    /// </summary>
    public string deityRefId;
    public string sinnerRefId;
    public string displayDataList;
    public string rewardList;
    public string penaltyFavor;
    public string completeCountMax;
    public string weight;
}

[System.Serializable]
public class RefStageV3
{
	public string stageRefId;
	public string nextStageRefId;
	public string stageLevel;
	public string stageName;
	/// <summary>
	/// Must become the Dictionary&lt;string,int&gt; whose keys getDeityByStageList matches against
	/// deity refIds.
	/// </summary>
	public string deityList;
	public string deityOrderLevelMin;
	public string deityOrderLevelMax;
	public string deityOrderCooldown;
    public string deityOrderCooldownTime;
	public string dayCycle;
	public string recipeMaxLevel;
	public string startMainObjective;
    public string startObjectiveList;
    public string sinnerRangeList;
    public string secondaryStatList;
    public string recipeUnlockList;
    public string startCutsceneRefId;
    public string endCutsceneRefId;
    public string researchPriNum;
    public string researchSecNum;
}

[System.Serializable]
public class RefStarchItem
{
    public string starchItemRefId;
    public string starchItemName;
    public string starchItemDesc;
    public string starchItemFlavor;
    public string itemType;
    public string level;
    public string assetName;
    public string effectString;
    public string effectFloat;
    public string effectInt;
    public string price;
}

[System.Serializable]
public class RefStationResultV3
{
    public string resultRefId;
    public string statPrefList;
    public string secStatPrefList;
    public string rule;
    public string qualityWeightList;
    public string resultIngredientRefId;
    /// <summary>
    /// resultIngredientQuality must become an IngredientQuality value, and qualityWeightList a list
    /// of them, for addStationResult.
    /// </summary>
    public string resultIngredientQuality;
    public string resultIngredientChance;
    public string isOutputReplace;
    public string durabilityPenalty;
    public string durabilityPenaltyChance;
}

[System.Serializable]
public class RefStationV3
{
    public string stationRefId;
    public string stationName;
    public string stationDesc;
    public string stationFlavor;
    public string stationType;
    public string stationLevel;
    public string sfx;
    public string outputIngredientRefId;
    public string cooldownTurns;
    public string cooldownTime;
    public string resultList;
    public string maxDurability;
    public string moduleSlotNum;
    public string buildDuration;
    public string buildDurationRealTime;
    public string buildCost;
    /// <summary>
    /// May hold a '#' mode suffix, which BaseStationV3.getModePrefabName splits off.
    /// </summary>
    public string prefabName;
    public string mainRequirement;
    public string perksRequirement;
    public string perksResult;
}

[System.Serializable]
public class RefStorySinner
{
    public string storySinnerRefId;
    public string sinnerName;
    public string sinnerDesc;
    public string malice;
    public string pride;
    public string greed;
    public string apathy;
    public string height;
    public string weight;
    public string age;
    public string dirt;
    public string hairRefId;
    public string gender;
    public string eyeIndex;
    public string mouthIndex;
    public string faceHairIndex;
}

[System.Serializable]
public class RefTarget
{
    public string targetRefId;
    public string targetText;
    public string severity;
    public string targetTypeList;
    public string actionTypeList;
}

[System.Serializable]
public class RefText
{
    public string textRefId;
    /// <summary>
    /// Each row feeds addText, where a repeated textRefId is logged and skipped.
    /// </summary>
    public string reference;
    public string text;
}

[System.Serializable]
public class RefTutorial
{
    public string tutorialRefId;
    public string tutorialSetRefId;
    /// <summary>
    /// Becomes the key in getTutorialListBySet, so it must be unique within a tutorial set. The
    /// position, scale and show* columns must become Vector2 and bool values for addTutorial.
    /// </summary>
    public string tutorialOrderIndex;
    public string tutorialText;
    public string nextInstruction;
    public string charaTexturePath;
    public string textPos;
    public string showUIArrow;
    public string uiArrowAnchor;
    public string uiArrowRelativePos;
    public string uiArrowHitBoxScale;
    public string showFieldArrow;
    public string fieldArrowAnchor;
    public string fieldArrowHitBoxScale;
    public string showFrame;
    public string frameAnchor;
    public string frameRelativePos;
    public string frameScale;
}

[System.Serializable]
public class RefUpgradeV3
{
    public string upgradeRefId;
    /// <summary>
    /// Must become an UpgradeType value. deityRefId and the parsed deityUnlockLevel are the pair
    /// getUpgradeByDeityRefIdAndLevel matches.
    /// </summary>
    public string upgradeType;
    public string upgradeName;
    public string upgradeDesc;
    public string upgradeValue;
    public string deityRefId;
    public string deityUnlockLevel;
}

[System.Serializable]
public class RefWorldEvent
{
    public string worldEventRefId;
    public string worldEventTitle;
    public string worldEventText;
    public string worldEventScroll;
    public string minLevel;
    public string maxLevel;
    /// <summary>
    /// Passed to addWorldEvent as its stat multiplier string. weight feeds the weighted pick in
    /// getRandomWorldEventByLevel.
    /// </summary>
    public string statEffectList;
    public string effectDuration;
    public string weight;
}

[System.Serializable]
public class ServerResponse
{
	/// <summary>
	/// Unlike the Ref* rows, result and errorCode are real ints here, and the table payload sits in
	/// value.
	/// </summary>
	public int result;
	public int errorCode;
	public string errorMsg;
	public ServerValue value;
	public string requestID;
}

[System.Serializable]
public class ServerValue
{
	/// <summary>
	/// Each list field is named exactly like its row class, so the incoming key for a table is the
	/// class name itself.
	/// </summary>
	public List<RefLevelV3> RefLevelV3;
	public List<RefStageV3> RefStageV3;
    public List<RefGameEnvironment> RefGameEnvironment;
    public List<RefObjectiveV3> RefObjectiveV3;
    public List<RefShowdown> RefShowdown;
    public List<RefJudge> RefJudge;
    public List<RefStationResultV3> RefStationResultV3;
    public List<RefStationV3> RefStationV3;
    public List<RefIngredientV3> RefIngredientV3;
    public List<RefDeityV3> RefDeityV3;
    public List<RefDeityOrderV3> RefDeityOrderV3;
    public List<RefRecipeV3> RefRecipeV3;
    public List<RefUpgradeV3> RefUpgradeV3;
    public List<RefDeityLevelV3> RefDeityLevelV3;
    public List<RefDeityTierV3> RefDeityTierV3;
    public List<RefFacility> RefFacility;
    public List<RefStarchItem> RefStarchItem;
    public List<RefChoiceEvent> RefChoiceEvent;
    public List<RefChoiceEventResult> RefChoiceEventResult;
    public List<RefWorldEvent> RefWorldEvent;
    public List<RefAction> RefAction;
    public List<RefTarget> RefTarget;
    public List<RefAdjective> RefAdjective;
    public List<RefMotive> RefMotive;
    public List<RefHair> RefHair;
    public List<RefSinnerEvent> RefSinnerEvent;
    public List<RefStorySinner> RefStorySinner;
    public List<RefCutsceneLine> RefCutsceneLine;
    public List<RefCutsceneAnim> RefCutsceneAnim;
    public List<RefCutsceneModel> RefCutsceneModel;
    public List<RefCutsceneLight> RefCutsceneLight;
    public List<RefTutorial> RefTutorial;
    public List<RefAchievement> RefAchievement;
    public List<RefGameConstant> RefGameConstant;
    public List<RefText> RefText;
    public List<RefRandomText> RefRandomText;
    public List<RefLogoPart> RefLogoPart;
    public List<RefSettings> RefSettings;
}
