/*
 * Saves and restores the player's changing game state as one encrypted JSON file. saveData calls
 * the make methods, each of which turns one part of the live state into records of string fields,
 * wraps them in a ServerDynResponse and writes the file through JsonFileController.
 * getDynDataFromFile decrypts and parses that file, applies the player record at once, then starts
 * coroutines that rebuild the other parts over several frames. The shared counters
 * coroutineCheckStart and coroutineCheckDone track those coroutines, so checkCoroutine can finish
 * the load screen once all of them have run. errorCode collects numbered failure codes from each
 * step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Globalization;

/// <summary>
/// Expects scene objects named "Game", "JsonFileController", "StageRoot" and
/// "Panel_HellFieldProtoV3", plus "Panel_ScreenTransition" while loading. GameObject.Find looks
/// each one up by name at call time, and a missing object returns null, so the GetComponent call
/// that follows throws.
/// </summary>
public class DynamicDataController : MonoBehaviour 
{
	/// <summary>
	/// Cached from the "Game" object by setUpObjects. saveData and the load coroutines use it
	/// without looking it up again, so Start or getDynDataFromFile must have run first.
	/// </summary>
	private GameV3 game;
	/// <summary>
	/// Static game data cached once from game. The starch item and sinner event make methods read
	/// it; the process methods fetch gameData again into a local of the same name.
	/// </summary>
	private GameDataV3 gameData;
	private JsonFileController jsonFileController;
	/// <summary>
	/// Accumulates numbered codes: 1000 to 1011 from the save-side make methods, each followed by
	/// the exception text, and a bare 1000 when processDynPlayer fails on load. Cleared at the
	/// start of every save and load.
	/// </summary>
	private string errorCode;
	/// <summary>
	/// Number of load coroutines that have reached their last step; checkCoroutine and
	/// checkShowLoadingScreen compare it with coroutineCheckStart.
	/// </summary>
	private int coroutineCheckDone;
	/// <summary>
	/// Number of load coroutines expected to finish. It is 0 until a load with non-empty content
	/// sets it to 10.
	/// </summary>
	private int coroutineCheckStart;
	
	/// <summary>
	/// Only runs setUpObjects. getDynDataFromFile calls setUpObjects as well, so a load still works
	/// if it runs before Start.
	/// </summary>
	void Start()
	{
		setUpObjects();
	}
	
	/// <summary>
	/// Looks up the game and the file controller only when they are not cached yet. It always
	/// resets errorCode and both coroutine counters, so calling it while a load is running would
	/// reset the progress counts.
	/// </summary>
	private void setUpObjects()
	{
		if(game == null)
		{
			game = GameObject.Find("Game").GetComponent<GameV3>();
			gameData = game.getGameData();
		}
		
		if(jsonFileController == null)
		{
			jsonFileController = GameObject.Find("JsonFileController").GetComponent<JsonFileController>();
		}
		errorCode = string.Empty;
		coroutineCheckDone = 0;
		coroutineCheckStart = 0;
	}
	
	/// <summary>
	/// Builds the full snapshot, serialises it with LitJson, encrypts it with
	/// Constants.ENCODE_KEY_DYN_DATA and writes it as WTH_&lt;saveName&gt;.txt. It then records the
	/// player's save string in the save directory under saveName + "Load". Returns "SUCCESS" when
	/// every step completes, or "0000" when any step throws.
	/// </summary>
	public string saveData(string saveName)
	{
		string saveSuccess = string.Empty;
		int retryCount = 0;
		errorCode = string.Empty;
		// The loop runs while saveSuccess is empty, and at most 10 times; both the try block and
		// the catch block assign saveSuccess.
		while(saveSuccess == string.Empty && retryCount < 10)
		{
			try
			{
				retryCount++;
				//Settings
				ServerDynValue serverValue = new ServerDynValue();
				ServerDynResponse serverResponse = new ServerDynResponse();
				
				//Export Player
				PlayerV3 aPlayer = game.getPlayer();
				
				//Dynamic classes
				serverValue.DynPlayer = makeDynPlayer(aPlayer);
				// Each make method catches its own exceptions into errorCode and returns what it
				// has built so far, so one failing section does not stop the save. errorCode is
				// not part of the value this method returns.
				serverValue.DynPlayerStationSlot = makeDynPlayerStationSlot(aPlayer);
				serverValue.DynPlayerStation = makeDynPlayerStation(aPlayer);
				serverValue.DynPlayerIngredient = makeDynPlayerIngredient(aPlayer);
				serverValue.DynPlayerRecipe = makeDynPlayerRecipe(aPlayer);
				serverValue.DynPlayerDish = makeDynPlayerDish(aPlayer);
				serverValue.DynPlayerRange = makeDynPlayerRange(aPlayer);
				serverValue.DynPlayerFacility = makeDynPlayerFacility(aPlayer);
				serverValue.DynSinner = makeDynSinner(aPlayer);
				serverValue.DynDeity = makeDynDeity();
				serverValue.DynStarchItem = makeDynStarchItem();
				serverValue.DynSinnerEvent = makeDynSinnerEvent();
				
				// Uses the same response envelope that getDynDataFromFile reads back, with fixed
				// success values; only the value field carries the snapshot.
				serverResponse.result = 1;
				serverResponse.errorCode = 0;
				serverResponse.errorMsg = "NONE";
				serverResponse.value = serverValue;
				
				string finalString = string.Empty;
				string jsonString = JsonMapper.ToJson(serverResponse);
				// Decrypt in getDynDataFromFile must use the same key constant, or the file cannot
				// be loaded.
				finalString = CommonAPI.Encrypt(jsonString, Constants.ENCODE_KEY_DYN_DATA);
				jsonFileController.saveContent("WTH_" + saveName + ".txt", finalString);
				//set to new saveFileDir
				saveFileDir(saveName + "Load", aPlayer.getSaveString());
				saveSuccess = "SUCCESS";
			}
			catch(System.Exception ex)
			{
				// Any exception from building, serialising, encrypting or writing is logged, and
				// the save is reported as "0000".
				Debug.LogError(ex.ToString());
				saveSuccess = "0000";
			}
		}
		
		//DEBUG to see if there's a save prob.
		CommonAPI.debug("saveSuccess: " + saveSuccess);
		return saveSuccess;
	}
	
	/// <summary>
	/// Copies scalar values to strings with the default-culture ToString, except sinnerDirt, which
	/// uses the invariant culture. Lists become '@'-joined strings that processDynPlayer splits
	/// again. The current research, level, stage, main objective and event sinner must be non-null;
	/// any throw appends "1000: " and the exception to errorCode and returns the partly filled
	/// record.
	/// </summary>
	public DynPlayer makeDynPlayer(PlayerV3 player)
	{
		DynPlayer dynPlayer = new DynPlayer();
		try
		{
			dynPlayer.playerId = player.getPlayerId();
			dynPlayer.playerName = player.getPlayerName();
			dynPlayer.restaurantName = player.getRestaurantName();
			dynPlayer.petName = player.getPetName();
			dynPlayer.sinnerCount = player.getSinnerCount().ToString();
			dynPlayer.favor = player.getFavor().ToString();
			dynPlayer.starch = player.getStarch().ToString();
			dynPlayer.currentCycle = player.getCurrentCycle().ToString();
			dynPlayer.cycleTime = player.getCycleTime().ToString();
			// processDynPlayer reads this field back by splitting it on '@'.
			dynPlayer.unlockedDeityList = CommonAPI.convertListStringToString(player.getDeityList());
			dynPlayer.currentResearchRefId = player.getCurrentResearch().getRecipeRefId();
			dynPlayer.researchTimeTotal = player.getResearchTimeTotal().ToString();
			dynPlayer.researchTimeLeft = player.getResearchTimeLeft().ToString();
			dynPlayer.pitCooldown = player.getPitCooldown().ToString();
			dynPlayer.pitCapacity = player.getPitCapacity().ToString();
			dynPlayer.pitCapacityMax = player.getPitCapacityMax().ToString();
			dynPlayer.currentLevelRefId = player.getCurrentLevel().getLevelRefId();
			dynPlayer.currentStageRefId = player.getCurrentStage().getStageRefId();
			ObjectiveV3 mainObjective = player.getMainObjective();
			dynPlayer.mainObjectiveRefId = mainObjective.getObjectiveRefId();
			dynPlayer.mainObjectiveInitialCount = mainObjective.getInitialCount().ToString();
			dynPlayer.mainObjectiveTimeElapsed = mainObjective.getTimeElapsed().ToString();
			dynPlayer.upgradeListRefId = player.getUpgradeRefIdString();
			dynPlayer.facilityListRefId = player.getFacilityRefIdString();
			dynPlayer.currentBarFavor = player.getBarFavor().ToString();
			dynPlayer.ownedVovka = player.getOwnedVovka().ToString();
			
			// World event fields are written only while an event is active; processDynPlayer
			// treats a null currentWorldEventRefId as no event.
			if(player.getCurrWorldEvent() != null)
			{
				dynPlayer.currentWorldEventRefId = player.getCurrWorldEvent().getWorldEventRefId();
				dynPlayer.worldEventCooldown = player.getWorldEventCooldown().ToString();
				dynPlayer.worldEventDuration = player.getWorldEventDuration().ToString();
			}
			
			// Sinner event fields are written only while a sinner event is active; on load they
			// are read only when currSinnerEventRefId is non-null.
			if(player.getCurrSinnerEvent() != null)
			{
				dynPlayer.currSinnerEventRefId = player.getCurrSinnerEvent().getSinnerEventRefId();
				dynPlayer.currEventDeityRefId = player.getSinnerEventDeity();
				dynPlayer.sinnerEventCooldown = player.getSinnerEventCooldown().ToString();
				dynPlayer.sinnerEventDuration = player.getSinnerEventDuration().ToString();
			}
			
			// The event sinner is saved in every case, so getEventSinner must return an object.
			// processDynPlayer rebuilds it only when sinnerId is non-empty.
			SinnerV3 aSinner = player.getEventSinner();
			dynPlayer.sinnerId = aSinner.getId();
			dynPlayer.storySinnerRefId = aSinner.getStorySinnerRefId();
			dynPlayer.sinnerName = aSinner.getName();
			dynPlayer.sinnerCrimeString = aSinner.getDesc();
			dynPlayer.sinnerGender = aSinner.getGender();
			dynPlayer.sinnerMalice = aSinner.getMalice().ToString();
			dynPlayer.sinnerPride = aSinner.getPride().ToString();
			dynPlayer.sinnerApathy = aSinner.getApathy().ToString();
			dynPlayer.sinnerGreed = aSinner.getGreed().ToString();
			dynPlayer.sinnerWeight = aSinner.getWeight().ToString();
			dynPlayer.sinnerHeight = aSinner.getHeight().ToString();
			dynPlayer.sinnerAge = aSinner.getAge().ToString();
			dynPlayer.sinnerHairRefId = aSinner.getHair().getHairRefId();
			dynPlayer.sinnerEyeIndex = aSinner.getEyeIndex().ToString();
			dynPlayer.mouthIndex = aSinner.getMouthIndex().ToString();
			dynPlayer.faceHairIndex = aSinner.getFaceHairIndex().ToString();
			// The invariant culture writes the decimal separator as '.', whatever the device
			// locale is.
			dynPlayer.sinnerDirt = aSinner.getDirt().ToString(CultureInfo.InvariantCulture);
			dynPlayer.sinnerCrimeList = aSinner.getCrimeListString();
			dynPlayer.choiceEventCooldown = player.getChoiceEventCooldown().ToString();
			dynPlayer.viewedShopItemList = CommonAPI.convertListStringToString(player.getViewedShopItemList());
			dynPlayer.dishHistory = CommonAPI.convertListStringToString(player.getDishHistory());
			dynPlayer.dayStatList = CommonAPI.convertDictionaryStringIntToString(player.getDayStatList());
			dynPlayer.totalStatList = CommonAPI.convertDictionaryStringIntToString(player.getTotalStatList());
			dynPlayer.logoDesign = CommonAPI.convertListStringToString(player.getLogoDesign());
			dynPlayer.logoParts = CommonAPI.convertListStringToString(player.getLogoParts());
			
			// Encodes each entry as key#value and joins the entries with '@'. A separator is added
			// only while the counter is below Count - 1, so none follows the last entry. Example:
			// {3:true, 7:false} gives "3#True@7#False"; an empty dictionary gives an empty string,
			// because Count - 1 is -1 and the loop never runs.
			Dictionary<int, bool> newLogoParts = player.getNewLogoParts();
			string savedNewLogoParts = string.Empty;
			int newLogoPartsCount = newLogoParts.Count - 1;
			int newLogoPartsCounter = 0;
			foreach(KeyValuePair<int, bool> partsPair in newLogoParts)
			{
				savedNewLogoParts += partsPair.Key.ToString() + "#" + partsPair.Value.ToString();
				if(newLogoPartsCounter < newLogoPartsCount)
				{
					savedNewLogoParts += "@";
				}
				newLogoPartsCounter++;
			}
			dynPlayer.newLogoParts = savedNewLogoParts;
			
			// The next three lists reuse the same counter variables, so each block resets them
			// first. These lists store refIds only, joined the same way: ids a, b and c give
			// "a@b@c".
			List<ObjectiveV3> completedObjListTemp = player.getCompletedMainObjectiveList();
			string savedCompleteObjString = string.Empty;
			newLogoPartsCount = completedObjListTemp.Count - 1;
			newLogoPartsCounter = 0;
			foreach(ObjectiveV3 aObj in completedObjListTemp)
			{
				savedCompleteObjString += aObj.getObjectiveRefId();
				if(newLogoPartsCounter < newLogoPartsCount)
				{
					savedCompleteObjString += "@";
				}
				newLogoPartsCounter++;
			}
			dynPlayer.completedMainObjectiveList = savedCompleteObjString;
			
			// Stage refIds are written as they are, duplicates included; processDynPlayer drops
			// duplicates when it reads them back.
			List<string> completedStageListTemp = player.getCompletedStageList();
			string savedCompleteStageString = string.Empty;
			newLogoPartsCount = completedStageListTemp.Count - 1;
			newLogoPartsCounter = 0;
			foreach(string stageRefId in completedStageListTemp)
			{
				savedCompleteStageString += stageRefId;
				if(newLogoPartsCounter < newLogoPartsCount)
				{
					savedCompleteStageString += "@";
				}
				newLogoPartsCounter++;
			}
			dynPlayer.completedStageList = savedCompleteStageString;
			
			List<string> completedTutorialListTemp = player.getCompletedTutorialList();
			string savedCompleteTutorialString = string.Empty;
			newLogoPartsCount = completedTutorialListTemp.Count - 1;
			newLogoPartsCounter = 0;
			foreach(string tutorialRefId in completedTutorialListTemp)
			{
				savedCompleteTutorialString += tutorialRefId;
				if(newLogoPartsCounter < newLogoPartsCount)
				{
					savedCompleteTutorialString += "@";
				}
				newLogoPartsCounter++;
			}
			dynPlayer.completedTutorialList = savedCompleteTutorialString;
		}
		catch (System.Exception ex)
		{
			// Appends rather than replaces, so several failing sections leave several codes in one
			// string.
			errorCode += "1000: " + ex;
		}
		return dynPlayer;
	}
	
	/// <summary>
	/// Writes one record per station slot: its refId, index, station id and grid position from
	/// StageGridController. The grid lookup sits outside the try, so a missing StageRoot throws up
	/// to saveData instead of adding "1001".
	/// </summary>
	public List<DynPlayerStationSlot> makeDynPlayerStationSlot(PlayerV3 player)
	{
		List<DynPlayerStationSlot> dynPlayerStationSlotList = new List<DynPlayerStationSlot>();
		Dictionary<int, Vector3> stationPosList = GameObject.Find("StageRoot").GetComponent<StageGridController>().getStationPosList();
		try
		{
			Dictionary<int, StationSlotV3> stationSlotList = player.getStationSlotList();
			foreach(StationSlotV3 aSlot in stationSlotList.Values)
			{
				DynPlayerStationSlot dSlot = new DynPlayerStationSlot();
				dSlot.slotRefId = aSlot.getRefId();
				dSlot.slotIndex = aSlot.getSlotIndex().ToString();
				dSlot.stationId = aSlot.getStation().getId();
				Vector3 stationPos = Vector3.zero;
				// Slots with no entry in the grid's position list are saved at Vector3.zero.
				if(stationPosList.ContainsKey(aSlot.getSlotIndex()))
				{
					stationPos = stationPosList[aSlot.getSlotIndex()];
				}
				// The position is stored as "x#y#z" using default float formatting; (2, 0, 5)
				// gives "2#0#5". On load the string is split on '#' and each part goes through
				// CommonAPI.parseInt.
				dSlot.stationPos = stationPos.x + "#" + stationPos.y + "#" + stationPos.z;
				dynPlayerStationSlotList.Add(dSlot);
			}
		}
		catch(System.Exception ex)
		{
			errorCode += "1001: " + ex;
		}
		return dynPlayerStationSlotList;
	}
	
	/// <summary>
	/// Writes one record per station in the player's station list: cooldown, durability,
	/// maintenance state, bonuses and module. getStationModule must return an object, because its
	/// refId is read without a check.
	/// </summary>
	public List<DynPlayerStation> makeDynPlayerStation(PlayerV3 player)
	{
		List<DynPlayerStation> dynPlayerStationList = new List<DynPlayerStation>();
		try
		{
			Dictionary<string, StationV3> stationList = player.getStationList();
			foreach(StationV3 aStation in stationList.Values)
			{
				DynPlayerStation dStation = new DynPlayerStation();
				dStation.stationId = aStation.getId();
				dStation.stationRefId = aStation.getRefId();
				dStation.sortCount = aStation.getSortCount().ToString();
				dStation.currentCooldown = aStation.getCurrentCooldownTime().ToString();
				dStation.currentDurability = aStation.getDurability().ToString();
				dStation.underMaintenance = aStation.checkUnderMaintenance().ToString();
				dStation.durabilityBonus = aStation.getDurabilityBonus().ToString();
				// Only the build discount uses the invariant culture; the other numbers use the
				// default ToString.
				dStation.buildRealTimeDiscount = aStation.getBuildRealTimeDiscount().ToString(CultureInfo.InvariantCulture);
				dStation.moduleRefId = aStation.getStationModule().getStarchItemRefId();
				dStation.moduleLifeSpan = aStation.getModuleLifespan().ToString();
				
				// Joins the string form of each effect hashtable with '|', putting a separator
				// before every entry except the first. C# treats a null string as empty in +=, so
				// the first entry starts a fresh string. With no effects the field is left as it
				// is, and the load side skips it when it is null.
				int tempCounter = 0;
				foreach(Hashtable choiceEffectHt in aStation.getChoiceEventEffectList())
				{
					if(tempCounter != 0)
					{
						dStation.choiceEventEffectList += "|";
					}
					dStation.choiceEventEffectList += CommonAPI.parseHashtableToString(choiceEffectHt);
					tempCounter++;
				}
				
				dynPlayerStationList.Add(dStation);
			}
		}
		catch(System.Exception ex)
		{
			errorCode += "1002: " + ex;
		}
		return dynPlayerStationList;
	}
	
	/// <summary>
	/// Writes one record per ingredient and quality pair in each ingredient's stock list. For
	/// example, an ingredient holding High 2 and Low 5 gives two records with the same refId, taken
	/// from the dictionary key.
	/// </summary>
	public List<DynPlayerIngredient> makeDynPlayerIngredient (PlayerV3 player)
	{
		List<DynPlayerIngredient> dynPlayerIngredientList = new List<DynPlayerIngredient>();
		try
		{
			Dictionary<string, IngredientV3> playerIngredientList = player.getPlayerIngredientList();
			foreach(KeyValuePair<string, IngredientV3> ingrePair in playerIngredientList)
			{
				Dictionary<IngredientQuality, int> ingreStockList = ingrePair.Value.getStockList();
				foreach(KeyValuePair<IngredientQuality, int> ingreStockPair in ingreStockList)
				{
					DynPlayerIngredient dPlayerIngredient = new DynPlayerIngredient();
					dPlayerIngredient.ingredientRefId = ingrePair.Key;
					// The quality is stored by enum name; processDynPlayerIngredient turns it back
					// with CommonAPI.convertStringToIngredientQuality.
					dPlayerIngredient.ingredientQuality = ingreStockPair.Key.ToString();
					dPlayerIngredient.ingredientQuantity = ingreStockPair.Value.ToString();
					dynPlayerIngredientList.Add(dPlayerIngredient);
				}
			}
		}
		catch(System.Exception ex)
		{
			errorCode += "1003: " + ex;
		}
		return dynPlayerIngredientList;
	}
	
	/// <summary>
	/// Saves the made count and research flag of every recipe in the player's recipe list.
	/// processDynPlayerRecipe expects each refId to appear only once.
	/// </summary>
	public List<DynPlayerRecipe> makeDynPlayerRecipe(PlayerV3 player)
	{
		List<DynPlayerRecipe> dynPlayerRecipeList = new List<DynPlayerRecipe>();
		try
		{
			Dictionary<string , Recipe> playerRecipeList = player.getRecipeList();
			foreach(Recipe aRecipe in playerRecipeList.Values)
			{
				DynPlayerRecipe dPlayerRecipe = new DynPlayerRecipe();
				dPlayerRecipe.recipeRefId = aRecipe.getRecipeRefId();
				dPlayerRecipe.madeCount = aRecipe.getMadeCount().ToString();
				dPlayerRecipe.isResearched = aRecipe.checkIsResearched().ToString();
				dynPlayerRecipeList.Add(dPlayerRecipe);
			}
		}
		catch(System.Exception ex)
		{
			errorCode += "1004: " + ex;
		}
		return dynPlayerRecipeList;
	}
	
	/// <summary>
	/// Takes its dishes from getDishList(true, false). Each record keeps the id, recipe refId,
	/// scores and stored flag; processDynPlayerDish rebuilds the name and description from the
	/// recipe.
	/// </summary>
	public List<DynPlayerDish> makeDynPlayerDish(PlayerV3 player)
	{
		List<DynPlayerDish> dynPlayerDishList = new List<DynPlayerDish>();
		try
		{
			List<Dish> playerDishList = player.getDishList(true, false);
			foreach(Dish aDish in playerDishList)
			{
				DynPlayerDish dPlayerDish = new DynPlayerDish();
				dPlayerDish.dishId = aDish.getDishId();
				dPlayerDish.recipeRefId = aDish.getRecipeRefId();
				dPlayerDish.dishScore = aDish.getDishScore().ToString();
				dPlayerDish.dishBonusScore = aDish.getDishBonusScore().ToString();
				dPlayerDish.dishIsStored = aDish.checkIsStored().ToString();
				dynPlayerDishList.Add(dPlayerDish);
			}
		}
		catch(System.Exception ex)
		{
			errorCode += "1005: " + ex;
		}
		return dynPlayerDishList;
	}
	
	/// <summary>
	/// Goes through every FacilityType value except None and saves only facilities with a non-empty
	/// refId. Each record holds the module, the module lifespan and the choice event effects,
	/// joined with '|' as for stations.
	/// </summary>
	public List<DynPlayerFacility> makeDynPlayerFacility(PlayerV3 player)
	{
		List<DynPlayerFacility> dynPlayerFacilityList = new List<DynPlayerFacility>();
		try
		{
			foreach (FacilityType aFacilityType in System.Enum.GetValues(typeof(FacilityType)))
            {
				if(aFacilityType != FacilityType.None)
				{
					Facility aFacility = player.getFacilityByFacilityType(aFacilityType);
					if(aFacility.getFacilityRefId() != string.Empty)
					{
						DynPlayerFacility dPlayerFacility = new DynPlayerFacility();
						// The type is stored by enum name; processDynPlayerFacility recognises
						// only the names Range, Pit, Laboratory and Bar.
						dPlayerFacility.facilityType = aFacilityType.ToString();
						dPlayerFacility.moduleRefId = aFacility.getFacilityModule().getStarchItemRefId();
						dPlayerFacility.moduleLifeSpan = aFacility.getModuleLifespan().ToString();
						int tempCounter = 0;
						foreach(Hashtable choiceEffectHt in aFacility.getChoiceEventEffectList())
						{
							if(tempCounter != 0)
							{
								dPlayerFacility.choiceEventEffectList += "|";
							}
							dPlayerFacility.choiceEventEffectList += CommonAPI.parseHashtableToString(choiceEffectHt);
							tempCounter++;
						}
						dynPlayerFacilityList.Add(dPlayerFacility);
					}
				}
            }
		}
		catch(System.Exception ex)
		{
			errorCode += "1006: " + ex;
		}
		return dynPlayerFacilityList;
	}
	
	/// <summary>
	/// Writes one record per cooking range, keyed by its index, with the dish on it and the maximum
	/// and remaining cook time. Every range must hold a dish object, because the dish fields are
	/// read without a check.
	/// </summary>
	public List<DynPlayerRange> makeDynPlayerRange(PlayerV3 player)
	{
		List<DynPlayerRange> dynPlayerRangeList = new List<DynPlayerRange>();
		try
		{
			Dictionary<int, Range> playerRangeList = player.getRangeList();
			foreach(KeyValuePair<int, Range> aRange in playerRangeList)
			{
				DynPlayerRange dPlayerRange = new DynPlayerRange();
				Range oriRange = aRange.Value;
				dPlayerRange.rangeIndex = aRange.Key.ToString();
				dPlayerRange.dishId = oriRange.getDish().getDishId();
				dPlayerRange.recipeRefId = oriRange.getDish().getRecipeRefId();
				dPlayerRange.dishScore = oriRange.getDish().getDishScore().ToString();
				dPlayerRange.dishBonusScore = oriRange.getDish().getDishBonusScore().ToString();
				dPlayerRange.dishIsStored = oriRange.getDish().checkIsStored().ToString();
				dPlayerRange.cookTimeMax = oriRange.getCookTimeMax().ToString();
				dPlayerRange.cookTimeLeft = oriRange.getCookTimeLeft().ToString();
				dynPlayerRangeList.Add(dPlayerRange);
			}
		}
		catch(System.Exception ex)
		{
			errorCode += "1007: " + ex;
		}
		return dynPlayerRangeList;
	}
	
	/// <summary>
	/// Saves the process sinner of every station whose process sinner has a non-empty id. It then
	/// adds the current sinner of infoRootScript, tagged with the marker station id "999".
	/// </summary>
	public List<DynSinner> makeDynSinner(PlayerV3 player)
	{
		List<DynSinner> dynSinnerList = new List<DynSinner>();
		try
		{
			Dictionary<string , StationV3> stationList = player.getStationList();
			foreach(KeyValuePair<string , StationV3> aStationPair in stationList)
			{
				DynSinner dSinner = new DynSinner();
				// aStation holds the station's process sinner, a SinnerV3, not a station.
				SinnerV3 aStation = aStationPair.Value.getProcessSinner();
				if(aStation.getId() != string.Empty)
				{
					dSinner.sinnerId = aStation.getId();
					dSinner.sinnerRefId = aStation.getStorySinnerRefId();
					dSinner.sinnerName = aStation.getName();
					dSinner.sinnerCrimeString = aStation.getDesc();
					dSinner.sinnerGender = aStation.getGender();
					dSinner.sinnerMalice = aStation.getMalice().ToString();
					dSinner.sinnerPride = aStation.getPride().ToString();
					dSinner.sinnerApathy = aStation.getApathy().ToString();
					dSinner.sinnerGreed = aStation.getGreed().ToString();
					dSinner.sinnerWeight = aStation.getWeight().ToString();
					dSinner.sinnerHeight = aStation.getHeight().ToString();
					dSinner.sinnerAge = aStation.getAge().ToString();
					dSinner.sinnerHairRefId = aStation.getHair().getHairRefId();
					dSinner.sinnerEyeIndex = aStation.getEyeIndex().ToString();
					dSinner.mouthIndex = aStation.getMouthIndex().ToString();
					dSinner.faceHairIndex = aStation.getFaceHairIndex().ToString();
					dSinner.sinnerDirt = aStation.getDirt().ToString(CultureInfo.InvariantCulture);
					dSinner.sinnerCrimeList = aStation.getCrimeListString();
					// The assigned station id comes from the sinner itself, not from the
					// dictionary key; processDynSinner looks this id up among the restored
					// stations.
					dSinner.sinnerAssignedStation = aStation.getStationId();
					
					dynSinnerList.Add(dSinner);
				}
			}
			
			// Reads the sinner that infoRootScript currently holds. Its record is tagged "999", so
			// processDynSinner hands it back to infoRootScript instead of to a station.
			SinnerV3 debugSinner = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().infoRootScript.getCurrentSinner();
			if(debugSinner.getId() != string.Empty)
			{
				DynSinner dDebugSinner = new DynSinner();
				dDebugSinner.sinnerId = debugSinner.getId();
				dDebugSinner.sinnerRefId = debugSinner.getStorySinnerRefId();
				dDebugSinner.sinnerName = debugSinner.getName();
				dDebugSinner.sinnerCrimeString = debugSinner.getDesc();
				dDebugSinner.sinnerGender = debugSinner.getGender();
				dDebugSinner.sinnerMalice = debugSinner.getMalice().ToString();
				dDebugSinner.sinnerPride = debugSinner.getPride().ToString();
				dDebugSinner.sinnerApathy = debugSinner.getApathy().ToString();
				dDebugSinner.sinnerGreed = debugSinner.getGreed().ToString();
				dDebugSinner.sinnerWeight = debugSinner.getWeight().ToString();
				dDebugSinner.sinnerHeight = debugSinner.getHeight().ToString();
				dDebugSinner.sinnerAge = debugSinner.getAge().ToString();
				dDebugSinner.sinnerHairRefId = debugSinner.getHair().getHairRefId();
				dDebugSinner.sinnerEyeIndex = debugSinner.getEyeIndex().ToString();
				dDebugSinner.mouthIndex = debugSinner.getMouthIndex().ToString();
				dDebugSinner.faceHairIndex = debugSinner.getFaceHairIndex().ToString();
				dDebugSinner.sinnerDirt = debugSinner.getDirt().ToString(CultureInfo.InvariantCulture);
				dDebugSinner.sinnerCrimeList = debugSinner.getCrimeListString();
				dDebugSinner.sinnerAssignedStation = "999";
				dynSinnerList.Add(dDebugSinner);
			}
		}
		catch(System.Exception ex)
		{
			errorCode += "1008: " + ex;
		}
		return dynSinnerList;
	}
	
	/// <summary>
	/// Reads the deities from pantheonRootScript, not from the player. It saves each deity's
	/// counters, exp, tier and previous order refId; the current order's fields are filled only
	/// when the order id is non-empty.
	/// </summary>
	public List<DynDeity> makeDynDeity()
	{
		List<DynDeity> dynDeities = new List<DynDeity>();
		try
		{
			Dictionary<int, DeityV3> deityList = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().pantheonRootScript.getDeityList();
			foreach(KeyValuePair<int, DeityV3> deityPair in deityList)
			{
				DynDeity dDeity = new DynDeity();
				DeityV3 aDeity = deityPair.Value;
				dDeity.deityRefId = aDeity.getRefId();
				dDeity.deityIndex = aDeity.getDeityIndex().ToString();
				dDeity.orderCooldownTime = aDeity.getOrderCooldownTime().ToString();
				dDeity.completeOrderCount = aDeity.getCompletedOrderCount().ToString();
				dDeity.failedOrderCount = aDeity.getFailedOrderCount().ToString();
				dDeity.exp = aDeity.getExp().ToString();
				dDeity.deityTierRefId = aDeity.getDeityTier().getDeityTierRefId();
				dDeity.prevDeityOrderRefId = aDeity.getPrevOrderRefId();
				
				DeityOrder aOrder = aDeity.getOrder();
				if(aOrder.getDeityOrderId() != string.Empty)
				{
					dDeity.deityOrderId = aOrder.getDeityOrderId();
					dDeity.deityOrderBaseFavor = aOrder.getBaseFavor().ToString();
					dDeity.deityOrderPenalty = aOrder.getPenalty().ToString();
					dDeity.deityOrderFinalFavor = aOrder.getFinalFavor().ToString();
					dDeity.deityOrderReqCount = aOrder.getReqCount().ToString();
					dDeity.deityOrderSubmitCount = aOrder.getSubmitCount().ToString();
					// Stores the time limit with the time bonus already taken off: a limit of 300
					// and a bonus of 60 save 240, and the bonus of 60 is also saved in its own
					// field. processDynDeity passes both values to the DeityOrder constructor.
					dDeity.deityOrderTimeLimit = (aOrder.getTimeLimit() - aOrder.getTimeBonus()).ToString();
					dDeity.deityOrderTimeElapsed = aOrder.getTimeElapsed().ToString();
					dDeity.deityOrderTimeBonus = aOrder.getTimeBonus().ToString();
					dDeity.deityOrderBarTimeBonus = aOrder.getBarTimeBonus().ToString();
					dDeity.deityOrderBarFailChance = aOrder.getBarFailChance().ToString();
					
					
					// Order entries become key#value pairs joined by '@', so {a:1, b:2} gives
					// "a#1@b#2". processDynDeity splits them back and needs both parts in every
					// entry.
					string orderList = string.Empty;
					int orderCount = aOrder.getOrderList().Count - 1;
					int counter = 0;
					foreach(KeyValuePair<string, string> aType in aOrder.getOrderList())
					{
						orderList += aType.Key + "#" + aType.Value;
						if(counter<orderCount)
						{
							orderList += "@";
						}
						counter++;
					}
					dDeity.deityOrderList = orderList;
				}
				
				dynDeities.Add(dDeity);
			}
		}
		catch(System.Exception ex)
		{
			errorCode += "1009: " + ex;
		}
		return dynDeities;
	}
	
	/// <summary>
	/// Saves only the starch items for which checkOwnCount(1) is true. processDynStarchItem resets
	/// every item not found in the save to an own count of 0 with both flags false.
	/// </summary>
	public List<DynStarchItem> makeDynStarchItem()
	{
		List<DynStarchItem> dynStarchItems = new List<DynStarchItem>();
		try
		{
			List<StarchItem> starchItemList = gameData.getStarchItemList();
			foreach(StarchItem aStarchItem in starchItemList)
			{
				if(aStarchItem.checkOwnCount(1))
				{
					DynStarchItem dStarchItem = new DynStarchItem();
					dStarchItem.starchItemRefId = aStarchItem.getStarchItemRefId();
					dStarchItem.ownCount = aStarchItem.getOwnCount().ToString();
					dStarchItem.isNew = aStarchItem.checkIsNew().ToString();
					dStarchItem.firstOwn = aStarchItem.checkFirstOwned().ToString();
					dynStarchItems.Add(dStarchItem);
				}
			}
		}
		catch(System.Exception ex)
		{
			errorCode += "1010: " + ex;
		}
		return dynStarchItems;
	}
	
	/// <summary>
	/// Saves the complete count of every sinner event in the static data, including events never
	/// completed.
	/// </summary>
	public List<DynSinnerEvent> makeDynSinnerEvent()
	{
		List<DynSinnerEvent> dynSinnerEvents = new List<DynSinnerEvent>();
		try
		{
			List<SinnerEvent> sinnerEventList = gameData.getSinnerEventList();
			foreach(SinnerEvent aSinnerEvent in sinnerEventList)
			{
				DynSinnerEvent dSinnerEvent = new DynSinnerEvent();
				dSinnerEvent.sinnerEventRefId = aSinnerEvent.getSinnerEventRefId();
				dSinnerEvent.completeCount = aSinnerEvent.getCompleteCount().ToString();
				dynSinnerEvents.Add(dSinnerEvent);
			}
		}
		catch(System.Exception ex)
		{
			errorCode += "1011: " + ex;
		}
		return dynSinnerEvents;
	}

	
	/// <summary>
	/// Reads and decrypts WTH_&lt;saveName&gt;.txt, applies the player record at once and starts
	/// the coroutines that restore everything else. Returns "SUCCESS_" plus errorCode when reading
	/// and setup did not throw, and "0000" plus errorCode when they did. Content that is empty
	/// after decryption still returns "SUCCESS_", with nothing applied and no coroutines started.
	/// </summary>
	public string getDynDataFromFile(string saveName)
	{
		// Finds the controllers if Start has not run yet, and clears errorCode and the counters so
		// counts from an earlier load do not carry over.
		setUpObjects();
		string loadSuccess = string.Empty;
		errorCode = string.Empty;
		try
		{
			string contents = string.Empty;
			contents = jsonFileController.readContent("WTH_" + saveName + ".txt");
			contents = CommonAPI.Decrypt(contents, Constants.ENCODE_KEY_DYN_DATA);
			
			if(contents.Length > 0)
			{
				// LitJson maps the text onto ServerDynResponse; malformed content throws, and the
				// method then returns "0000".
				ServerDynResponse json = JsonMapper.ToObject<ServerDynResponse>(contents);
				ServerDynValue serverDynList = json.value;
				
				coroutineCheckDone = 0;
				coroutineCheckStart = 0;
				// Runs synchronously and is not counted as a coroutine. It replaces the player
				// through game.setPlayer before any coroutine starts, so the coroutines'
				// game.getPlayer() calls return the loaded player.
				processDynPlayer(serverDynList.DynPlayer);
				
				//Start coroutine to process in the background
				coroutineCheckStart = 10;
				// Stations, slots and sinners share one coroutine, because slots and sinners are
				// attached to stations that must already be in the player's list.
				StartCoroutine(processDynPlayerStationAndStationSlot(serverDynList.DynPlayerStationSlot, serverDynList.DynPlayerStation, serverDynList.DynSinner));
				StartCoroutine(processDynPlayerIngredient(serverDynList.DynPlayerIngredient));
				StartCoroutine(processDynPlayerRecipe(serverDynList.DynPlayerRecipe));
				StartCoroutine(processDynPlayerDish(serverDynList.DynPlayerDish));
				StartCoroutine(processDynPlayerRange(serverDynList.DynPlayerRange));
				StartCoroutine(processDynPlayerFacility(serverDynList.DynPlayerFacility));
				StartCoroutine(processDynDeity(serverDynList.DynDeity));
				StartCoroutine(processDynStarchItem(serverDynList.DynStarchItem));
				StartCoroutine(processDynSinnerEvent(serverDynList.DynSinnerEvent));
				CommonAPI.debug("dynamic data loaded");
			}
			else
			{
				CommonAPI.debug("dynamic data length 0");
			}
			// Set even when the content was empty; only an exception thrown before this point
			// gives "0000".
			loadSuccess = "SUCCESS";
		}
		catch(System.Exception ex)
		{
			loadSuccess = "0000";
			CommonAPI.debug(ex.ToString());
		}
		// Example: a failing processDynPlayer with no other error gives "SUCCESS_1000", and a
		// clean load gives "SUCCESS_". The coroutines never write errorCode, so their failures do
		// not show up here.
		if(loadSuccess != "SUCCESS")
		{
			loadSuccess += errorCode;
		}
		else
		{
			loadSuccess += "_" + errorCode;
		}
		return loadSuccess;
	}
	
	/// <summary>
	/// Turns the flat player record back into game objects. Each field is parsed with a default
	/// when it is null, and references are resolved through gameData by refId. Only after all
	/// parsing does it replace the player and call the setters. A throw appends "1000" to errorCode
	/// without the exception text; a throw before game.setPlayer leaves the current player as it
	/// was, a later one leaves it partly set.
	/// </summary>
	private void processDynPlayer(DynPlayer aPlayer)
	{
		GameDataV3 gameData = game.getGameData();
		PlayerV3 player = game.getPlayer();
		
		try
		{
			string playerId = string.Empty;
			// The null checks give empty strings and zeros for fields missing from the record.
			if(aPlayer.playerId != null)
			{
				playerId = aPlayer.playerId;
			}
			string playerName = string.Empty;
			if(aPlayer.playerName != null)
			{
				playerName = aPlayer.playerName;
			}
			string restaurantName = string.Empty;
			if(aPlayer.restaurantName != null)
			{
				restaurantName = aPlayer.restaurantName;
			}
			string petName = string.Empty;
			if(aPlayer.petName != null)
			{
				petName = aPlayer.petName;
			}
			int sinnerCount = 0;
			if(aPlayer.sinnerCount != null)
			{
				sinnerCount = CommonAPI.parseInt(aPlayer.sinnerCount) ;
			}
			int favor = 0;
			if(aPlayer.favor != null)
			{
				favor = CommonAPI.parseInt(aPlayer.favor) ;
			}
			int starch = 0;
			if(aPlayer.starch != null)
			{
				starch = CommonAPI.parseInt(aPlayer.starch) ;
			}
			int currentCycle = 0;
			if(aPlayer.currentCycle != null)
			{
				currentCycle = CommonAPI.parseInt(aPlayer.currentCycle) ;
			}
			int cycleTime = 0;
			if(aPlayer.cycleTime != null)
			{
				cycleTime = CommonAPI.parseInt(aPlayer.cycleTime) ;
			}
			List<string> deityList = new List<string>();
			if(aPlayer.unlockedDeityList != null)
			{
				deityList = CommonAPI.convertStringToListString(aPlayer.unlockedDeityList, '@');
			}

			Recipe researchRecipe = new Recipe();
			int researchTimeTotal = 0;
			int researchTimeLeft = 0; 
			// The research times are parsed only when a research refId is present; without one,
			// the player gets a new Recipe and zero times.
			if(aPlayer.currentResearchRefId != null)
			{
				researchRecipe = gameData.getRecipeByRefId(aPlayer.currentResearchRefId);
				researchTimeTotal = CommonAPI.parseInt(aPlayer.researchTimeTotal);
				researchTimeLeft = CommonAPI.parseInt(aPlayer.researchTimeLeft); 
			}

			int pitCooldown = 0;
			if(aPlayer.pitCooldown != null)
			{
				pitCooldown = CommonAPI.parseInt(aPlayer.pitCooldown) ;
			}
			int pitCapacity = 0;
			if(aPlayer.pitCapacity != null)
			{
				pitCapacity = CommonAPI.parseInt(aPlayer.pitCapacity) ;
			}
			int pitCapacityMax = 0;
			if(aPlayer.pitCapacityMax != null)
			{
				pitCapacityMax = CommonAPI.parseInt(aPlayer.pitCapacityMax) ;
			}

			LevelV3 currentLevel = new LevelV3();
			if(aPlayer.currentLevelRefId != null)
			{
				currentLevel = gameData.getLevelByRefId(aPlayer.currentLevelRefId);
			}
			StageV3 currentStage = new StageV3();
			if(aPlayer.currentStageRefId != null)
			{
				currentStage = gameData.getStageByRefId(aPlayer.currentStageRefId);
			}
			ObjectiveV3 mainObjective = new ObjectiveV3();
			if(aPlayer.mainObjectiveRefId != null)
			{
				// The objective object returned by gameData is the one that receives the saved
				// elapsed time and initial count.
				mainObjective = gameData.getObjectiveByRefId(aPlayer.mainObjectiveRefId);
				mainObjective.setTimeElapsed(CommonAPI.parseInt(aPlayer.mainObjectiveTimeElapsed));
				mainObjective.setInitialCount(CommonAPI.parseInt(aPlayer.mainObjectiveInitialCount));
			}
			
			// Upgrades are keyed by type, so when two refIds share a type the later one wins:
			// "u1@u2" of the same type keeps u2. Empty pieces left by the split are skipped.
			Dictionary<UpgradeType, Upgrade> upgradeList = new Dictionary<UpgradeType, Upgrade>();
			if(aPlayer.upgradeListRefId != null)
			{
				string[] upgradeRefIdList = aPlayer.upgradeListRefId.Split('@');
				foreach(string aUpgradeRefId in upgradeRefIdList)
				{
					if(aUpgradeRefId != string.Empty)
					{
						Upgrade aUpgrade = gameData.getUpgradeByRefId(aUpgradeRefId);
						if(upgradeList.ContainsKey(aUpgrade.getUpgradeType()))
						{
							upgradeList[aUpgrade.getUpgradeType()] = aUpgrade;
						}
						else
						{
							upgradeList.Add(aUpgrade.getUpgradeType(), aUpgrade);
						}
					}
				}
			}
			
			// Facilities follow the same rule, one per FacilityType, with later refIds replacing
			// earlier ones.
			Dictionary<FacilityType, Facility> facilityList = new Dictionary<FacilityType, Facility>();
			if(aPlayer.facilityListRefId != null)
			{
				string[] facilityRefIdList = aPlayer.facilityListRefId.Split('@');
				foreach(string aFacilityRefId in facilityRefIdList)
				{
					if(aFacilityRefId != string.Empty)
					{
						Facility aFacility = gameData.getFacilityByRefId(aFacilityRefId);
						if(facilityList.ContainsKey(aFacility.getFacilityType()))
						{
							facilityList[aFacility.getFacilityType()] = aFacility;
						}
						else
						{
							facilityList.Add(aFacility.getFacilityType(), aFacility);
						}
					}
				}
			}

			int barFavor = 0;
			if(aPlayer.currentBarFavor != null)
			{
				barFavor = CommonAPI.parseInt(aPlayer.currentBarFavor) ;
			}
			int ownedVovka = 0;
			if(aPlayer.ownedVovka != null)
			{
				ownedVovka = CommonAPI.parseInt(aPlayer.ownedVovka) ;
			}

			// Stays null when no world event was saved, and then the world event setters further
			// down are skipped.
			WorldEvent aWorldEvent = null;
			int worldEventCooldown = 0;
			int worldEventDuration = 0;
			if(aPlayer.currentWorldEventRefId != null)
			{
				aWorldEvent = gameData.getWorldEventByRefId(aPlayer.currentWorldEventRefId);
				worldEventCooldown = CommonAPI.parseInt(aPlayer.worldEventCooldown);
				worldEventDuration = CommonAPI.parseInt(aPlayer.worldEventDuration);
			}

			// When no sinner event was saved, a new SinnerEvent, an empty deity and zero times are
			// still passed to setCurrSinnerEvent.
			SinnerEvent aSinnerEvent = new SinnerEvent();
			string sinnerEventDeity = string.Empty;
			int sinnerEventCooldown = 0;
			int sinnerEventDuration = 0;
			if(aPlayer.currSinnerEventRefId != null)
			{
				aSinnerEvent = gameData.getSinnerEventByRefId(aPlayer.currSinnerEventRefId);
				sinnerEventDeity = aPlayer.currEventDeityRefId;
				sinnerEventCooldown = CommonAPI.parseInt(aPlayer.sinnerEventCooldown);
				sinnerEventDuration = CommonAPI.parseInt(aPlayer.sinnerEventDuration);
			}

			int choiceEventCooldown = 0;
			if(aPlayer.choiceEventCooldown != null)
			{
				choiceEventCooldown = CommonAPI.parseInt(aPlayer.choiceEventCooldown);
			}
			
			List<string> viewedShopItemList = new List<string>();
			if(aPlayer.viewedShopItemList != null)
			{
				viewedShopItemList = CommonAPI.convertStringToListString(aPlayer.viewedShopItemList, '@');
			}
			
			List<string> dishHistory = new List<string>();
			if(aPlayer.dishHistory != null)
			{
				dishHistory = CommonAPI.convertStringToListString(aPlayer.dishHistory, '@');
			}
			
			Dictionary<string, int> dayStatList = new Dictionary<string, int>();
			if(aPlayer.dayStatList != null)
			{
				dayStatList = CommonAPI.convertStringToDictionaryStringInt(aPlayer.dayStatList);		
			}
			
			Dictionary<string, int> totalStatList = new Dictionary<string, int>();
			if(aPlayer.totalStatList != null)
			{
				totalStatList = CommonAPI.convertStringToDictionaryStringInt(aPlayer.totalStatList);
			}
			
			List<string> logoDesign = new List<string>();
			if(aPlayer.logoDesign != null)
			{
				logoDesign = CommonAPI.convertStringToListString(aPlayer.logoDesign, '@');
			}
			
			List<string> logoPartsUnlocked = new List<string>();
			if(aPlayer.logoParts != null)
			{
				logoPartsUnlocked = CommonAPI.convertStringToListString(aPlayer.logoParts, '@');
			}
			
			Dictionary<int, bool> newLogoParts = new Dictionary<int, bool>();
			// Parses key#value pairs separated by '@': "3#True@7#False" gives {3:true, 7:false},
			// and a repeated key keeps its last value. An empty string skips parsing and leaves
			// the dictionary empty. Every piece must contain a '#' and a value that bool.Parse
			// accepts.
			if(aPlayer.newLogoParts != string.Empty)
			{
				string[] partsList = aPlayer.newLogoParts.Split('@');
				foreach(string aPartString in partsList)
				{
					string[] aPart = aPartString.Split('#');
					if(newLogoParts.ContainsKey(CommonAPI.parseInt(aPart[0])))
					{
						newLogoParts[CommonAPI.parseInt(aPart[0])] = bool.Parse(aPart[1]);
					}
					else
					{
						newLogoParts.Add(CommonAPI.parseInt(aPart[0]), bool.Parse(aPart[1]));
					}
				}
			}
			
			// Completed objectives are resolved through gameData and may repeat. The stage and
			// tutorial lists below drop duplicates with Contains.
			List<ObjectiveV3> completedMainObjectiveList = new List<ObjectiveV3>();
			if(aPlayer.completedMainObjectiveList != null)
			{
				string[] objList = aPlayer.completedMainObjectiveList.Split('@');
				foreach(string aObjective in objList)
				{
					if(aObjective != string.Empty)
					{
						completedMainObjectiveList.Add(gameData.getObjectiveByRefId(aObjective));
					}
				}
			}
			
			List<string> completedStageList = new List<string>();
			if(aPlayer.completedStageList != null)
			{
				string[] stageList = aPlayer.completedStageList.Split('@');
				foreach(string aStageRefId in stageList)
				{
					if(aStageRefId != string.Empty && !completedStageList.Contains(aStageRefId))
					{
						completedStageList.Add(aStageRefId);
					}
				}
			}
			
			List<string> completedTutorialList = new List<string>();
			if(aPlayer.completedTutorialList != null)
			{
				string[] completedTutorialArray = aPlayer.completedTutorialList.Split('@');
				foreach(string aTutorialRefId in completedTutorialArray)
				{
					if(aTutorialRefId != string.Empty && !completedTutorialList.Contains(aTutorialRefId))
					{
						completedTutorialList.Add(aTutorialRefId);
					}
				}
			}
			
			// All parsing is finished before this call. The reference is read again so that the
			// setters below write into the player that game holds after setPlayer.
			game.setPlayer(playerId, playerName);
			player = game.getPlayer();
			
			player.setRestaurantName(restaurantName);
			player.setPetName(petName);
			player.setSinnerCount(sinnerCount);
			player.setFavor(favor);
			player.setStarch(starch);
			player.setCurrentCycle(currentCycle);
			player.setCycleTime(cycleTime);
			player.setDeitylist(deityList);
			player.setCurrentResearch(researchRecipe, false);
			player.setResearchTimeTotal(researchTimeTotal);
			player.setResearchTimeLeft(researchTimeLeft);
			player.setPitCooldown(pitCooldown);
			player.setPitCapacity(pitCapacity);
			player.setPitCapacityMax(pitCapacityMax);
			player.setCurrentLevel(currentLevel);
			player.setCurrentStage(currentStage, false);
			player.setMainObjective(mainObjective);
			player.setUpgradeList(upgradeList);
			player.setFacilityList(facilityList);
			player.setBarFavor(barFavor);
			player.setOwnedVovka(ownedVovka);
			player.resetEvents();
			if(aWorldEvent != null)
			{
				player.setCurrWorldEvent(aWorldEvent);
				player.setWorldEventCooldown(worldEventCooldown);
				player.setWorldEventDuration(worldEventDuration);
			}
			// Builds at most one Crime from the first five '@'-separated fields: [0] as the first
			// argument, then action [1], target [2], adjective [4] and motive [3]. An empty string
			// gives no crime; a string with fewer than five fields throws.
			List<Crime> sinnerCrimeList = new List<Crime>();
			if(aPlayer.sinnerCrimeList != string.Empty)
			{
				string[] crimeArray = aPlayer.sinnerCrimeList.Split('@');
				Crime aCrime = new Crime(crimeArray[0], gameData.getActionByRefId(crimeArray[1]), gameData.getTargetByRefId(crimeArray[2]), gameData.getAdjectiveByRefId(crimeArray[4]), gameData.getMotiveByRefId(crimeArray[3]));
				sinnerCrimeList.Add(aCrime);
			}
			
			SinnerV3 aSinner = new SinnerV3();
			// The event sinner is rebuilt only when an id was saved. Otherwise a default SinnerV3
			// is used, and it still receives the story refId below if one was saved.
			if(aPlayer.sinnerId != string.Empty)
			{
				aSinner = new SinnerV3(aPlayer.sinnerId, aPlayer.sinnerName, aPlayer.sinnerCrimeString, aPlayer.sinnerGender, CommonAPI.parseInt(aPlayer.sinnerMalice), CommonAPI.parseInt(aPlayer.sinnerPride), CommonAPI.parseInt(aPlayer.sinnerGreed), CommonAPI.parseInt(aPlayer.sinnerApathy), CommonAPI.parseInt(aPlayer.sinnerWeight), CommonAPI.parseInt(aPlayer.sinnerHeight), CommonAPI.parseInt(aPlayer.sinnerAge), CommonAPI.parseFloat(aPlayer.sinnerDirt), sinnerCrimeList);
				aSinner.setFaceInfo(gameData.getHairByRefId(aPlayer.sinnerHairRefId), CommonAPI.parseInt(aPlayer.sinnerEyeIndex), CommonAPI.parseInt(aPlayer.mouthIndex), CommonAPI.parseInt(aPlayer.faceHairIndex));
			}

			if(aPlayer.storySinnerRefId != string.Empty)
			{
				aSinner.setStorySinnerRefId(aPlayer.storySinnerRefId);
			}
			
			player.setCurrSinnerEvent(aSinnerEvent, aSinner, sinnerEventDeity, sinnerEventDuration);
			player.setSinnerEventCooldown(sinnerEventCooldown);
			player.setChoiceEventCooldown(choiceEventCooldown);
			player.setViewedShopItemList(viewedShopItemList);
			player.setDishHistory(dishHistory);
			player.setDayStatList(dayStatList);
			player.setTotalStatList(totalStatList);
			player.setLogoDesign(logoDesign);
			player.setLogoPartsUnlocked(logoPartsUnlocked);
			player.setNewLogoParts(newLogoParts);
			player.setCompletedMainObjectiveList(completedMainObjectiveList);
			player.setCompletedStageList(completedStageList);
			player.setCompletedTutorialList(completedTutorialList);
			
			CommonAPI.debug("ProcessDynPlayer completed");
		}
		catch(System.Exception)
		{
			// Unlike the save-side codes, this one carries no exception text.
			errorCode += "1000";
		}
	}
	
	/// <summary>
	/// Rebuilds the player's stations from their base data plus the saved state, then the slots
	/// that point to them. It then hands the slot positions to StageGridController and starts
	/// processDynSinner. Stations must come first, because each slot is linked to its station
	/// through player.getStationById.
	/// </summary>
	private IEnumerator processDynPlayerStationAndStationSlot(List<DynPlayerStationSlot> dSlotList, List<DynPlayerStation> dStationList, List<DynSinner> dSinnerList)
	{
		GameDataV3 gameData = game.getGameData();
		PlayerV3 player = game.getPlayer();
		
		//Station
		player.clearStationList();
		int coroutineCounter = 0;
		foreach(DynPlayerStation aStation in dStationList)
		{
			string stationId = aStation.stationId;
			// The base data supplies the fixed station properties; the saved record supplies only
			// the changing values applied after construction.
			BaseStationV3 baseStation = gameData.getStationByRefId(aStation.stationRefId);
			int sortCount = CommonAPI.parseInt(aStation.sortCount);
			int currentCooldown = CommonAPI.parseInt(aStation.currentCooldown);
			int currentDurability = CommonAPI.parseInt(aStation.currentDurability);
			bool underMaintenance = bool.Parse(aStation.underMaintenance);
			int durabilityBonus = CommonAPI.parseInt(aStation.durabilityBonus);
			float buildRealTimeDiscount = CommonAPI.parseFloat(aStation.buildRealTimeDiscount);
			StarchItem module = gameData.getStarchItemByRefId(aStation.moduleRefId);
			int moduleLifeSpan = CommonAPI.parseInt(aStation.moduleLifeSpan);
			
			List<Hashtable> choiceEventEffectList = new List<Hashtable>();
			if(aStation.choiceEventEffectList != null)
			{
				CommonAPI.debug(aStation.choiceEventEffectList);
				// Pieces for which parseStringToHashTable returns null are dropped.
				string[] choiceEffectArray = aStation.choiceEventEffectList.Split('|');
				foreach(string effectListString in choiceEffectArray)
				{
					Hashtable choiceEffectHt = CommonAPI.parseStringToHashTable(effectListString);
					if(choiceEffectHt != null)
					{
						choiceEventEffectList.Add(choiceEffectHt);
					}
				}
			}
			
			StationV3 station = new StationV3(stationId, baseStation.getRefId(), baseStation.getName(), baseStation.getDesc(), baseStation.getStationFlavor(), baseStation.getType(), baseStation.getLevel(), baseStation.getSfx(), baseStation.getOutputIngredientRefId(), baseStation.getCooldownTurns(), baseStation.getCooldownTime(), baseStation.getStationResultList(), baseStation.getMaxDurability(), baseStation.getBuildDuration(), baseStation.getBuildDurationRealTime(), baseStation.getModuleSlotNum());
			station.setDurabilityBonus(durabilityBonus);
			station.setBuildRealTimeDiscount(buildRealTimeDiscount);
			// forceBuildFinish comes before the saved cooldown, durability and maintenance values,
			// so those setters run after it.
			station.forceBuildFinish();
			station.setSortCount(sortCount);
			station.setCurrentCooldownTime(currentCooldown);
			station.setDurability(currentDurability);
			station.setUnderMaintenance(underMaintenance);	
			station.setStationModule(module);
			station.setModuleLifespan(moduleLifeSpan);
			station.setChoiceEventEffectList(choiceEventEffectList);
			player.addStation(station);
			
			coroutineCounter++;
			// The counter is incremented before this test, so it is never 0 here. The coroutine
			// yields one frame after every 20 stations; 45 stations yield after the 20th and the
			// 40th.
			if(coroutineCounter%20 == 0 && coroutineCounter != 0)
			{
				yield return null;
			}
		}
		
		player.clearStationSlotList();
		Dictionary<int, StationSlotV3> stationSlotList = new Dictionary<int, StationSlotV3>();
		Dictionary<int, Vector3> stationPosList = new Dictionary<int, Vector3>();
		coroutineCounter = 0;
		foreach(DynPlayerStationSlot aSlot in dSlotList)
		{
			string slotRefId = aSlot.slotRefId;
			int slotIndex = CommonAPI.parseInt(aSlot.slotIndex);
			string stationId = aSlot.stationId;
			// A null position gives Vector3.zero; a non-null one needs three '#'-separated parts.
			// Slot indexes must be unique, because both dictionaries use Add.
			if(aSlot.stationPos != null)
			{
				string[] stationPosSplit = aSlot.stationPos.Split('#');
				Vector3 stationPos = new Vector3(CommonAPI.parseInt(stationPosSplit[0]), CommonAPI.parseInt(stationPosSplit[1]), CommonAPI.parseInt(stationPosSplit[2]));
				stationPosList.Add(slotIndex, stationPos);
			}
			else
			{
				stationPosList.Add(slotIndex, Vector3.zero);
			}
			StationSlotV3 slot = new StationSlotV3(slotRefId, slotIndex);			
			// Links the slot to the station restored above, found by its id.
			slot.setStation(player.getStationById(stationId));
			stationSlotList.Add(slotIndex, slot);
			
			coroutineCounter++;
			if(coroutineCounter%20 == 0 && coroutineCounter != 0)
			{
				yield return null;
			}
		}
		// The slot list and the positions are handed over only after every slot is built, so the
		// player's slot list stays empty while this loop is yielding.
		player.setStationSlotList(stationSlotList);
		GameObject.Find("StageRoot").GetComponent<StageGridController>().setStationPosList(stationPosList);
		
		//Sinner
		StartCoroutine(processDynSinner(dSinnerList));
		
		CommonAPI.debug("processDynPlayerStationAndStationSlot completed");
		// Each counted coroutine increments coroutineCheckDone once, as its final step, and then
		// calls checkCoroutine.
		coroutineCheckDone++;
		checkCoroutine();
	}
	
	/// <summary>
	/// Clears the player's ingredients and sets all four quality stocks of every static ingredient
	/// to 0. It then adds back each saved refId, quality and amount through player.addIngredient.
	/// Records with a null refId are skipped but still count toward the yield interval.
	/// </summary>
	private IEnumerator processDynPlayerIngredient(List<DynPlayerIngredient> dPlayerIngredientList)
	{
		GameDataV3 gameData = game.getGameData();
		PlayerV3 player = game.getPlayer();
		
		game.getPlayer().clearIngredientList();
		foreach(IngredientV3 aIngredient in gameData.getIngredientList())
		{
			aIngredient.setStockAmt(IngredientQuality.High, 0);
			aIngredient.setStockAmt(IngredientQuality.Mid, 0);
			aIngredient.setStockAmt(IngredientQuality.Low, 0);
			aIngredient.setStockAmt(IngredientQuality.None, 0);
		}
		
		int coroutineCounter = 0;
		foreach(DynPlayerIngredient aDynIng in dPlayerIngredientList)
		{
			if(aDynIng.ingredientRefId != null)
			{
				IngredientV3 aIng = gameData.getIngredientByRefId(aDynIng.ingredientRefId);
				IngredientQuality aQuality = CommonAPI.convertStringToIngredientQuality(aDynIng.ingredientQuality);
				int aAmount = CommonAPI.parseInt(aDynIng.ingredientQuantity);
				player.addIngredient(aIng, aQuality, aAmount);
			}
			
			coroutineCounter++;
			if(coroutineCounter%20 == 0 && coroutineCounter != 0)
			{
				yield return null;
			}
		}
		
		CommonAPI.debug("processDynPlayerIngredient completed");
		coroutineCheckDone++;
		checkCoroutine();
	}
	
	/// <summary>
	/// Indexes the saved recipes by refId, then goes through every static recipe. Saved ones get
	/// their made count and research flag and are added to the player; the rest are reset to 0 and
	/// not researched. Saved refIds must be unique, because Dictionary.Add throws on a duplicate.
	/// </summary>
	private IEnumerator processDynPlayerRecipe(List<DynPlayerRecipe> dPLayerRecipeList)
	{
		GameDataV3 gameData = game.getGameData();
		PlayerV3 player = game.getPlayer();
		Dictionary<string, DynPlayerRecipe> playerRecipeRefIdList = new Dictionary<string, DynPlayerRecipe>();
		foreach(DynPlayerRecipe aDynPlayerRecipe in dPLayerRecipeList)
		{
			playerRecipeRefIdList.Add(aDynPlayerRecipe.recipeRefId, aDynPlayerRecipe);
		}
		
		player.clearRecipeList();
		int coroutineCounter = 0;
		foreach(Recipe aRecipe in gameData.getRecipeList())
		{
			if(playerRecipeRefIdList.ContainsKey(aRecipe.getRecipeRefId()))
			{
				DynPlayerRecipe dPlayerRecipe = playerRecipeRefIdList[aRecipe.getRecipeRefId()];
				aRecipe.setMadeCount(CommonAPI.parseInt(dPlayerRecipe.madeCount));
				aRecipe.setIsResearched(bool.Parse(dPlayerRecipe.isResearched));
				player.addRecipe(aRecipe);
			}
			else
			{
				aRecipe.setMadeCount(0);
				aRecipe.setIsResearched(false);
			}
		}
		// All updates are already applied before this loop. It only yields one frame per 20 saved
		// recipes, so completion is reported that many frames later.
		foreach(DynPlayerRecipe aDynRecipe in dPLayerRecipeList)
		{
			coroutineCounter++;
			if(coroutineCounter%20 == 0 && coroutineCounter != 0)
			{
				yield return null;
			}
		}
		
		CommonAPI.debug("processDynPlayerRecipe completed");
		coroutineCheckDone++;
		checkCoroutine();
	}
	
	/// <summary>
	/// Recreates each saved dish with the name and description of its recipe from gameData, so
	/// every saved recipeRefId must resolve to a recipe.
	/// </summary>
	private IEnumerator processDynPlayerDish(List<DynPlayerDish> dPlayerDishList)
	{
		GameDataV3 gameData = game.getGameData();
		PlayerV3 player = game.getPlayer();
		
		player.clearDishList();
		int coroutineCounter = 0;
		foreach(DynPlayerDish aDynDish in dPlayerDishList)
		{
			Recipe aRecipe = gameData.getRecipeByRefId(aDynDish.recipeRefId);
			Dish aDish = new Dish(aDynDish.dishId, aDynDish.recipeRefId, aRecipe.getRecipeName(), aRecipe.getRecipeDesc());
			aDish.setDishScore(CommonAPI.parseInt(aDynDish.dishScore));
			aDish.setDishBonusScore(CommonAPI.parseInt(aDynDish.dishBonusScore));
			aDish.setIsStored(bool.Parse(aDynDish.dishIsStored));
			
			player.addDish(aDish);
			
			coroutineCounter++;
			if(coroutineCounter%20 == 0 && coroutineCounter != 0)
			{
				yield return null;
			}
		}
		
		CommonAPI.debug("processDynPlayerDish completed");
		coroutineCheckDone++;
		checkCoroutine();
	}
	
	/// <summary>
	/// Adds a cooking slot for each saved range index with 0 as its second argument, puts the
	/// rebuilt dish on it and restores both cook times.
	/// </summary>
	private IEnumerator processDynPlayerRange(List<DynPlayerRange> dPlayerRangeList)
	{
		GameDataV3 gameData = game.getGameData();
		PlayerV3 player = game.getPlayer();
		
		int coroutineCounter = 0;
		foreach(DynPlayerRange aDynRange in dPlayerRangeList)
		{
			Recipe aRecipe = gameData.getRecipeByRefId(aDynRange.recipeRefId);
			Dish aDish = new Dish(aDynRange.dishId, aDynRange.recipeRefId, aRecipe.getRecipeName(), aRecipe.getRecipeDesc());
			aDish.setDishScore(CommonAPI.parseInt(aDynRange.dishScore));
			aDish.setDishBonusScore(CommonAPI.parseInt(aDynRange.dishBonusScore));	
			aDish.setIsStored(bool.Parse(aDynRange.dishIsStored));		
			int rangeIndex = CommonAPI.parseInt(aDynRange.rangeIndex);
			player.addCookingSlot(rangeIndex, 0);
			player.setCookDish(aDish, false, rangeIndex);		
			player.setCookTimeMax(rangeIndex, CommonAPI.parseInt(aDynRange.cookTimeMax));
			player.setCookTimeLeft(rangeIndex, CommonAPI.parseInt(aDynRange.cookTimeLeft));
			
			coroutineCounter++;
			if(coroutineCounter%20 == 0 && coroutineCounter != 0)
			{
				yield return null;
			}
		}
		
		CommonAPI.debug("processDynPlayerRange completed");
		coroutineCheckDone++;
		checkCoroutine();
	}
	
	/// <summary>
	/// Clears the module, lifespan and effects of every static facility, then applies each saved
	/// record to the player's facility of the matching type.
	/// </summary>
	private IEnumerator processDynPlayerFacility(List<DynPlayerFacility> dPlayerFacilityList)
	{
		GameDataV3 gameData = game.getGameData();
		PlayerV3 player = game.getPlayer();
		
		foreach(Facility baseFacility in gameData.getFacilityList())
		{
			baseFacility.setFacilityModule(new StarchItem());
			baseFacility.setModuleLifespan(0);
			baseFacility.setChoiceEventEffectList(new List<Hashtable>());
		}
		
		int coroutineCounter = 0;
		foreach(DynPlayerFacility aDynFacility in dPlayerFacilityList)
		{
			Facility aFacility = new Facility();
			// Only the four listed names map to a player facility. Any other name leaves aFacility
			// as the new Facility created above, which receives the values but is not the
			// player's.
			switch(aDynFacility.facilityType)
			{
				case "Range" : 
					aFacility = player.getFacilityByFacilityType(FacilityType.Range);
					break;
				case "Pit" : 
					aFacility = player.getFacilityByFacilityType(FacilityType.Pit);
					break;
				case "Laboratory" : 
					aFacility = player.getFacilityByFacilityType(FacilityType.Laboratory);
					break;
				case "Bar" : 
					aFacility = player.getFacilityByFacilityType(FacilityType.Bar);
					break;
			}
			StarchItem module =gameData.getStarchItemByRefId(aDynFacility.moduleRefId);
			int moduleLifeSpan = CommonAPI.parseInt(aDynFacility.moduleLifeSpan);
			List<Hashtable> choiceEventEffectList = new List<Hashtable>();
			if(aDynFacility.choiceEventEffectList != null)
			{
				string[] choiceEffectArray = aDynFacility.choiceEventEffectList.Split('|');
				foreach(string effectListString in choiceEffectArray)
				{
					Hashtable choiceEffectHt = CommonAPI.parseStringToHashTable(effectListString);
					if(choiceEffectHt != null)
					{
						choiceEventEffectList.Add(choiceEffectHt);
					}
				}
			}
			
			aFacility.setFacilityModule(module);
			aFacility.setModuleLifespan(moduleLifeSpan);
			aFacility.setChoiceEventEffectList(choiceEventEffectList);
			coroutineCounter++;
			if(coroutineCounter%20 == 0 && coroutineCounter != 0)
			{
				yield return null;
			}
		}
		
		CommonAPI.debug("processDynPlayerFacility completed");
		coroutineCheckDone++;
		checkCoroutine();
	}
	
	/// <summary>
	/// Rebuilds each saved sinner with its crime, story refId and face info. The marker station id
	/// "999" sends the sinner to infoRootScript as its current sinner. Any other id sorts it into
	/// that restored station through sortSinnerToStationFromLoad, so the station must exist.
	/// </summary>
	private IEnumerator processDynSinner(List<DynSinner> dSinnerList)
	{
		GameDataV3 gameData = game.getGameData();
		PlayerV3 player = game.getPlayer();
		
		int coroutineCounter = 0;
		foreach(DynSinner aDynSinner in dSinnerList)
		{
			string aSinnerId = aDynSinner.sinnerId;
			string aStorySinnerRefId = aDynSinner.sinnerRefId;
			string aSinnerName = aDynSinner.sinnerName;
			string aSinnerCrimeString = aDynSinner.sinnerCrimeString;
			string aSinnerGender = aDynSinner.sinnerGender;
			int aSinnerMalice = CommonAPI.parseInt(aDynSinner.sinnerMalice);
			int aSinnerPride = CommonAPI.parseInt(aDynSinner.sinnerPride);
			int aSinnerApathy = CommonAPI.parseInt(aDynSinner.sinnerApathy);
			int aSinnerGreed = CommonAPI.parseInt(aDynSinner.sinnerGreed);
			int aSinnerWeight = CommonAPI.parseInt(aDynSinner.sinnerWeight);
			int aSinnerHeight = CommonAPI.parseInt(aDynSinner.sinnerHeight);
			int aSinnerAge = CommonAPI.parseInt(aDynSinner.sinnerAge);
			float aSinnerDirt = CommonAPI.parseFloat(aDynSinner.sinnerDirt);
			string aStationId = aDynSinner.sinnerAssignedStation;
			List<Crime> crimeList = new List<Crime>();
			// The crime string has the same five-field layout as the event sinner's in
			// processDynPlayer; here only a null string skips it.
			if(aDynSinner.sinnerCrimeList != null)
			{
				string[] crimeArray = aDynSinner.sinnerCrimeList.Split('@');
				Crime aCrime = new Crime(crimeArray[0], gameData.getActionByRefId(crimeArray[1]), gameData.getTargetByRefId(crimeArray[2]), gameData.getAdjectiveByRefId(crimeArray[4]), gameData.getMotiveByRefId(crimeArray[3]));
				crimeList.Add(aCrime);
			}
			
			SinnerV3 aSinner = new SinnerV3(aSinnerId, aSinnerName, aSinnerCrimeString, aSinnerGender, aSinnerMalice, aSinnerPride, aSinnerGreed, aSinnerApathy, aSinnerWeight, aSinnerHeight, aSinnerAge, aSinnerDirt, crimeList);
			aSinner.setStorySinnerRefId(aStorySinnerRefId);
			aSinner.setFaceInfo(gameData.getHairByRefId(aDynSinner.sinnerHairRefId), CommonAPI.parseInt(aDynSinner.sinnerEyeIndex), CommonAPI.parseInt(aDynSinner.mouthIndex), CommonAPI.parseInt(aDynSinner.faceHairIndex));
			
			
			// "999" is the marker written by makeDynSinner for the sinner held by infoRootScript.
			if(aStationId == "999")
			{
				// set the current debug sinner to scripts
				GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().infoRootScript.setCurrentSinner(aSinner);
			}
			else
			{
				aSinner.setStationId(aStationId);
				player.getStationById(aStationId).sortSinnerToStationFromLoad(aSinner);
			}
			coroutineCounter++;
			if(coroutineCounter%20 == 0 && coroutineCounter != 0)
			{
				yield return null;
			}
		}
		
		CommonAPI.debug("processDynSinner completed");
		coroutineCheckDone++;
		checkCoroutine();
	}
	
	/// <summary>
	/// Writes the saved values onto gameData's deity objects, rebuilds any open order and collects
	/// the deities by their saved index. Once the loop ends, this collection replaces
	/// pantheonRootScript's deity list. Deity indexes must be unique, because of Dictionary.Add.
	/// </summary>
	private IEnumerator processDynDeity(List<DynDeity> dDeityList)
	{
		GameDataV3 gameData = game.getGameData();
		Dictionary<int, DeityV3> deityList = new Dictionary<int, DeityV3>();
		
		int coroutineCounter = 0;
		foreach(DynDeity dDeity in dDeityList)
		{
			DeityV3 aDeity = gameData.getDeityByRefId(dDeity.deityRefId);
			int aDeityIndex = CommonAPI.parseInt(dDeity.deityIndex);
			aDeity.setOrderCooldownTime(CommonAPI.parseInt(dDeity.orderCooldownTime));
			aDeity.setCompletedOrderCount(CommonAPI.parseInt(dDeity.completeOrderCount));
			aDeity.setFailedOrderCount(CommonAPI.parseInt(dDeity.failedOrderCount));
			// clearExp followed by addExp sets exp to the saved value instead of adding it to what
			// the deity held before loading.
			aDeity.clearExp();
			aDeity.addExp(CommonAPI.parseInt(dDeity.exp));
			aDeity.setDeityTier(gameData.getDeityTierByRefId(dDeity.deityTierRefId));
			if(dDeity.prevDeityOrderRefId != null)
			{
				aDeity.setPrevOrderRefId(dDeity.prevDeityOrderRefId);
			}
			
			if(dDeity.deityOrderId != null)
			{
				string aOrderId = dDeity.deityOrderId;
				int aBaseFavor = CommonAPI.parseInt(dDeity.deityOrderBaseFavor);
				int penalty = CommonAPI.parseInt(dDeity.deityOrderPenalty);
				int finalFavor = CommonAPI.parseInt(dDeity.deityOrderFinalFavor);
				int aReqCount = CommonAPI.parseInt(dDeity.deityOrderReqCount);
				int aSubmitCount = CommonAPI.parseInt(dDeity.deityOrderSubmitCount);
				int aTimeLimit = CommonAPI.parseInt(dDeity.deityOrderTimeLimit);
				int aTimeElapsed = CommonAPI.parseInt(dDeity.deityOrderTimeElapsed);
				int aTimeBonus = CommonAPI.parseInt(dDeity.deityOrderTimeBonus);
				int aBarTimeBonus = CommonAPI.parseInt(dDeity.deityOrderBarTimeBonus);
				int aBarFailChance = CommonAPI.parseInt(dDeity.deityOrderBarFailChance);

				
				Dictionary<string, string> aOrderList = new Dictionary<string, string>();
				// Each '@' piece must split on '#' into a key and a value, and the keys must be
				// unique within one order.
				string[] typeString = dDeity.deityOrderList.Split('@');
				foreach(string aTypeString in typeString)
				{
					string[] type = aTypeString.Split('#');
					aOrderList.Add(type[0], type[1]);
				}
				
				// The sixth constructor argument is passed as 0. The saved final favor, submit
				// count, elapsed time, bar fail chance and bar time bonus are applied after
				// construction.
				DeityOrder aOrder = new DeityOrder(aOrderId, aOrderList, aBaseFavor, penalty, aReqCount, 0, aTimeLimit, aTimeBonus);
				aOrder.setFinalFavor(finalFavor);
				aOrder.setSubmitCount(aSubmitCount);
				aOrder.setTimeElapsed(aTimeElapsed);
				aOrder.setBarFailChance(aBarFailChance);
				aOrder.setBarTimeBonus(aBarTimeBonus);
				aDeity.setOrder(aOrder);
			}
			deityList.Add(aDeityIndex, aDeity);
			
			coroutineCounter++;
			if(coroutineCounter%20 == 0 && coroutineCounter != 0)
			{
				yield return null;
			}
		}
		GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().pantheonRootScript.setDeityList(deityList);
		
		CommonAPI.debug("processDynDeity completed");
		coroutineCheckDone++;
		checkCoroutine();
	}
	
	/// <summary>
	/// Follows the recipe pattern: the saved refIds are indexed, then every static starch item
	/// takes its saved values or is reset. It yields every 5 items; 12 items yield after the 5th
	/// and the 10th.
	/// </summary>
	private IEnumerator processDynStarchItem(List<DynStarchItem> dStarchItemList)
	{
		GameDataV3 gameData = game.getGameData();	
		Dictionary<string, DynStarchItem> ownedStarchItem = new Dictionary<string, DynStarchItem>();
		foreach(DynStarchItem dStarchItem in dStarchItemList)
		{
			ownedStarchItem.Add(dStarchItem.starchItemRefId, dStarchItem);
		}
		List<StarchItem> starchItemList = gameData.getStarchItemList();
		int coroutineCounter = 0;
		foreach(StarchItem aStarchItem in starchItemList)
		{
			string aStarchItemRefId = aStarchItem.getStarchItemRefId();
			if(ownedStarchItem.ContainsKey(aStarchItemRefId))
			{
				aStarchItem.setOwnCount(CommonAPI.parseInt(ownedStarchItem[aStarchItemRefId].ownCount));
				aStarchItem.setIsNew(bool.Parse(ownedStarchItem[aStarchItemRefId].isNew));
				aStarchItem.setFirstOwned(bool.Parse(ownedStarchItem[aStarchItemRefId].firstOwn));
			}
			else
			{
				aStarchItem.setOwnCount(0);
				aStarchItem.setIsNew(false);
				aStarchItem.setFirstOwned(false);
			}
			coroutineCounter++;
			if(coroutineCounter%5 == 0 && coroutineCounter != 0)
			{
				yield return null;
			}
		}
		
		CommonAPI.debug("processDynStarchItem completed");
		coroutineCheckDone++;
		checkCoroutine();
	}
	
	/// <summary>
	/// A null list skips restoring but still counts as done, so the load can still finish.
	/// Otherwise it applies the saved counts to every static event, using 0 for events missing from
	/// the save, and yields every 5 events.
	/// </summary>
	private IEnumerator processDynSinnerEvent(List<DynSinnerEvent> dSinnerEventList)
	{
		if(dSinnerEventList != null)
		{
			GameDataV3 gameData = game.getGameData();
			Dictionary<string, int> savedSinnerEvent = new Dictionary<string, int>();
			foreach(DynSinnerEvent dSinnerEvent in dSinnerEventList)
			{
				savedSinnerEvent.Add(dSinnerEvent.sinnerEventRefId, CommonAPI.parseInt(dSinnerEvent.completeCount));
			}
	
			List<SinnerEvent> sinnerEventList = gameData.getSinnerEventList();
			int coroutineCounter = 0;
			foreach(SinnerEvent aSinnerEvent in sinnerEventList)
			{
				string aSinnerEventRefId =  aSinnerEvent.getSinnerEventRefId();
				if(savedSinnerEvent.ContainsKey(aSinnerEventRefId))
				{
					aSinnerEvent.setCompleteCount(savedSinnerEvent[aSinnerEventRefId]);
				}
				else
				{
					aSinnerEvent.setCompleteCount(0);
				}
				coroutineCounter++;
				if(coroutineCounter%5 == 0 && coroutineCounter != 0)
				{
					yield return null;
				}
			}
		}
		CommonAPI.debug("processDynSinnerEvent completed");
		coroutineCheckDone++;
		checkCoroutine();
	}
	
	/// <summary>
	/// Returns the save directory map as JsonFileController loads it for game.
	/// </summary>
	public Dictionary<string, string> loadAllDir()
	{
		return jsonFileController.loadSaveFileDir(game);
	}
	
	/// <summary>
	/// Changes one counter in the save directory by reading, modifying and writing back the whole
	/// map. An existing "5" with addCount 3 becomes "8"; a missing id starts at addCount.
	/// </summary>
	public void saveCountDir(string aId, int addCount)
	{
		Dictionary<string, string> saveFileDir = jsonFileController.loadSaveFileDir(game);
		if(saveFileDir.ContainsKey(aId))
		{
			saveFileDir[aId] = (CommonAPI.parseInt(saveFileDir[aId]) + addCount).ToString();
		}
		else
		{
			saveFileDir.Add(aId, addCount.ToString());
		}
		CommonAPI.debug("saveCountDir: " + aId + " Count: " + CommonAPI.parseInt(saveFileDir[aId]));
		jsonFileController.saveSaveFileDir(saveFileDir);
	}
	
	/// <summary>
	/// Returns 0 when the id is not in the directory.
	/// </summary>
	public int loadCountDir(string aId)
	{
		Dictionary<string, string> saveFileDir = jsonFileController.loadSaveFileDir(game);
		if(saveFileDir.ContainsKey(aId))
		{
			CommonAPI.debug("loadCountDir: " + aId + " Count: " + CommonAPI.parseInt(saveFileDir[aId]));
			return CommonAPI.parseInt(saveFileDir[aId]);
		}
		return 0;
	}
	
    /// <summary>
    /// Inserts or overwrites one directory entry, then writes the whole map back.
    /// </summary>
    private void saveFileDir(string id, string content)
    {
        Dictionary<string, string> saveFileDir = jsonFileController.loadSaveFileDir(game);
		if(saveFileDir.ContainsKey(id))
		{
			saveFileDir[id] = content;
		}
		else
		{
			saveFileDir.Add(id, content);
		}
        jsonFileController.saveSaveFileDir(saveFileDir);
    }
	
	/// <summary>
	/// Called at the end of each load coroutine. Once the done count reaches the start count, it
	/// refreshes the deity and ingredient dropdowns and, if the transition panel exists, completes
	/// the load screen and runs loadCompleteAction. With the target of 10 this first happens on the
	/// tenth call.
	/// </summary>
	private void checkCoroutine()
	{
		if(GameObject.Find("Panel_ScreenTransition") != null && coroutineCheckDone >= coroutineCheckStart)
		{
			CommonAPI.debug("Coroutine started: " + coroutineCheckStart); 
			CommonAPI.debug("Coroutine Done: " + coroutineCheckDone); 
			GameObject.Find("Panel_ScreenTransition").GetComponent<ScreenTransitionScript>().completeLoad();
			GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().loadCompleteAction();
		}
		if(coroutineCheckDone >= coroutineCheckStart)
		{
			GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().setDeityDropdown();
			GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().setIngredientDropdown();
		}
	}
	
	/// <summary>
	/// True only while a load with content is in progress: the target is set to 10 and fewer than
	/// 10 coroutines have finished. Before any load, or after an empty file, the target is 0, so
	/// this returns false.
	/// </summary>
	public bool checkShowLoadingScreen()
	{
		if(coroutineCheckStart > 0 && coroutineCheckDone < coroutineCheckStart)
		{
			return true;
		}
		return false;
	}
}
