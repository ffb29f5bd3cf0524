/*
 * Loads the game's reference data and fills the shared game-data store with it. A text asset
 * chosen by the current language is read from Resources. It is trimmed so its length is a multiple
 * of four, decrypted, and mapped with LitJson into a response whose value holds one list per
 * table; a response from elsewhere can enter the same path through processRefData.
 * processLoadLanguageRefData starts one coroutine per table, and each coroutine clears its table,
 * converts string fields into typed values and collections, adds rows, and yields every few rows
 * so the work spreads over frames. Two shared counters track started and finished coroutines, and
 * checkCoroutine turns them into loading progress; once every coroutine has been started and all
 * have finished, it runs the completion steps on the loading and field panels.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// MonoBehaviour that needs scene objects named "Game" and "JsonFileController" to exist when Awake
/// runs. It also needs "Panel_LoadingScreen" and "Panel_HellFieldProtoV3" when a load runs.
/// GameObject.Find only sees active objects.
/// </summary>
public class RefDataController : MonoBehaviour {
	/// <summary>
	/// Source of the GameDataV3 store that every table coroutine clears and fills, and of the
	/// player that receives preset logo parts. It is assigned in Awake, so every load needs Awake
	/// to have run first.
	/// </summary>
	private GameV3 gameV3;
	private JsonFileController jsonFileController;
	/// <summary>
	/// Receives progress from checkCoroutine. It is assigned at the start of getRefDataFromFile and
	/// in processAllRefData rather than in Awake, so one of those must run before any coroutine
	/// reaches its end.
	/// </summary>
	private GUILoadingController loadingController;
	/// <summary>
	/// Holds the response value from the most recent language reload; only loadGameLanguage assigns
	/// it.
	/// </summary>
	private ServerValue langVal;
	/// <summary>
	/// Number of table coroutines that ran their loop to the end in the current load. It is
	/// compared with coroutineCheckStart both for the progress fraction and for deciding that
	/// loading is finished.
	/// </summary>
	private int coroutineCheckDone;
	/// <summary>
	/// Incremented as the first statement of each table coroutine, which Unity runs synchronously
	/// inside StartCoroutine. After processLoadLanguageRefData returns, this has risen by 34. Only
	/// the two file loaders reset it to zero; processRefData leaves both counters as they are.
	/// </summary>
	private int coroutineCheckStart;
	/// <summary>
	/// False while the coroutines are being started and true once all of them have been.
	/// checkCoroutine skips the completion steps while it is false, so a coroutine that finishes
	/// inside its own StartCoroutine call only updates progress.
	/// </summary>
	private bool allRefDataCoroutineStart;

	#region INITIALIZATION FUNCTIONS
	/// <summary>
	/// Looks up the two collaborators by object name once. If either object is missing, Find
	/// returns null and GetComponent throws here.
	/// </summary>
	private void Awake() {
		gameV3 = GameObject.Find("Game").GetComponent<GameV3>();
		jsonFileController = GameObject.Find("JsonFileController").GetComponent<JsonFileController>();
		langVal = null;

		// Starting at zero makes checkShowLoadingScreen return false until some load starts a
		// coroutine.
		coroutineCheckDone = 0;
		coroutineCheckStart = 0;
		allRefDataCoroutineStart = false;
	}
	#endregion

	/*
     * Get Ref Data Stuffs Here
     * */

	#region SEND AND PROCESS REF DATA TO SERVER FUNCTIONS
	/// <summary>
	/// LOCAL
	/// Gets the Reference Data from a Json file.
	/// </summary>
	public void getRefDataFromFile(bool changeLanguage = false) {
		// The loading controller is fetched before anything else, so that checkCoroutine has a
		// target even for coroutines that finish synchronously during this call.
		loadingController = GameObject.Find("Panel_LoadingScreen").GetComponent<GUILoadingController>();

		// The progress display is started and its value set to 0. From here on, checkCoroutine
		// feeds it the fraction of finished coroutines.
		loadingController.startProgess();
		loadingController.updateMaxProgress(0);

		// With changeLanguage the load is deferred through delayLoading and this method returns at
		// once. Otherwise the file is read, decrypted and parsed inside this call, and every table
		// coroutine has started before it returns.
		if(changeLanguage) {
			StartCoroutine(delayLoading());

		} else {
			// Failures in reading, decrypting or mapping are caught and only logged. If no asset
			// with that name exists, Resources.Load returns null and the ToString call throws
			// here, so no table is touched. Exceptions raised inside a coroutine after it has
			// yielded are not caught by this block.
			try {
				string refData = string.Empty;
				string langFileName = getFileNameByLanguage(Constants.LANGUAGE);
				// The asset path is "Data/" plus the language-specific name, resolved under a
				// Resources folder, and Constants.LANGUAGE is read at call time.
				TextAsset aTextAsset = (TextAsset)Resources.Load("Data/" + langFileName, typeof(TextAsset));
				refData = aTextAsset.ToString();
				// Removes Length % 4 characters from the front so that the remaining length is a
				// multiple of four. For example, a length of 1030 drops 2 leading characters and
				// leaves 1028, while a length of 1028 drops nothing.
				refData = refData.Remove(0, refData.Length % 4);
				// The decrypted text must be JSON that LitJson can map onto ServerResponse, or the
				// next line throws into the catch.
				refData = CommonAPI.Decrypt(refData, Constants.ENCODE_KEY_REF_DATA);

				ServerResponse aResponse = JsonMapper.ToObject<ServerResponse>(refData);
				// The value carries one list per table. A table whose list is missing makes its
				// coroutine's foreach throw, and that coroutine never counts itself as done.
				ServerValue aValue = aResponse.value;

				// Both counters are reset so that the progress fraction and the completion test
				// count only the coroutines of this load.
				coroutineCheckDone = 0;
				coroutineCheckStart = 0;
				// processAllRefData fetches the loading controller again, starts all table
				// coroutines, and then calls processBannedWords.
				processAllRefData(aValue);

			} catch(Exception e) {
				CommonAPI.debug(e.ToString());
			}
		}
	}

	/// <summary>
	/// Waits 0.25 seconds and closes the start screen, waits another 0.5 seconds, and then parses.
	/// Parsing therefore begins about 0.75 seconds of scaled game time after the request, because
	/// WaitForSeconds is affected by Time.timeScale.
	/// </summary>
	private IEnumerator delayLoading() {
		yield return new WaitForSeconds(0.25f);
		// Requires an active object named "ViewController" carrying a ViewController component at
		// this point.
		GameObject.Find("ViewController").GetComponent<ViewController>().closeStartScreen();

		yield return new WaitForSeconds(0.5f);

		loadGameLanguage();
	}

	/// <summary>
	/// Runs the same read, trim, decrypt and map steps as the direct branch of getRefDataFromFile.
	/// The difference is that it keeps the value in langVal and calls processLoadLanguageRefData
	/// directly. That skips processAllRefData's controller lookup and processBannedWords, so it
	/// relies on the loading controller that getRefDataFromFile assigned before starting
	/// delayLoading.
	/// </summary>
	private void loadGameLanguage() {
		try {
			string refData = string.Empty;
			string langFileName = getFileNameByLanguage(Constants.LANGUAGE);
			TextAsset aTextAsset = (TextAsset)Resources.Load("Data/" + langFileName, typeof(TextAsset));
			refData = aTextAsset.ToString();
			refData = refData.Remove(0, refData.Length % 4);
			refData = CommonAPI.Decrypt(refData, Constants.ENCODE_KEY_REF_DATA);

			// gameV3.clearRefData is not called on this path; each table coroutine clears only its
			// own table before refilling it.
			ServerResponse aResponse = JsonMapper.ToObject<ServerResponse>(refData);
			langVal = aResponse.value;

			// The counters are reset here as well, because the language reload counts its own
			// coroutines from zero.
			coroutineCheckDone = 0;
			coroutineCheckStart = 0;
			processLoadLanguageRefData(langVal);

		} catch(Exception e) {
			CommonAPI.debug(e.ToString());
		}
	}

	/// <summary>
	/// Starts every table coroutine in a fixed order. Each StartCoroutine call runs that coroutine
	/// until its first yield. A table with fewer than 20 rows, or fewer than five stations in the
	/// station pass, therefore finishes completely inside the call, before the coroutines listed
	/// after it have even started.
	/// </summary>
	private void processLoadLanguageRefData(ServerValue aValue) {
		// Cleared before the first start so that coroutines finishing during this method cannot
		// trigger the completion steps while the started count is still climbing.
		allRefDataCoroutineStart = false;

		CommonAPI.debug("START");
		StartCoroutine(processRefLevelV3(aValue.RefLevelV3));
		StartCoroutine(processRefStageV3(aValue.RefStageV3));
		StartCoroutine(processRefGameEnvironment(aValue.RefGameEnvironment));
		StartCoroutine(processRefObjectiveV3(aValue.RefObjectiveV3));
		StartCoroutine(processRefShowdownV3(aValue.RefShowdown));
		StartCoroutine(processRefJudgeV3(aValue.RefJudge));
		// Station results and stations share one coroutine because stations look up their results
		// by refId. The results table must therefore be filled first.
		StartCoroutine(processRefStationV3(aValue.RefStationV3, aValue.RefStationResultV3));
		StartCoroutine(processRefIngredientV3(aValue.RefIngredientV3));
		// Deity levels, tiers and deities share one coroutine because each deity's starting
		// experience and tier are looked up from the levels and tiers added earlier in the same
		// run.
		StartCoroutine(processRefDeityV3(aValue.RefDeityLevelV3, aValue.RefDeityTierV3, aValue.RefDeityV3));
		StartCoroutine(processRefDeityOrderV3(aValue.RefDeityOrderV3));
		StartCoroutine(processRefRecipeV3(aValue.RefRecipeV3));
		StartCoroutine(processRefActionV3(aValue.RefAction));
		StartCoroutine(processRefTargetV3(aValue.RefTarget));
		StartCoroutine(processRefAdjectiveV3(aValue.RefAdjective));
		StartCoroutine(processRefMotiveV3(aValue.RefMotive));
		StartCoroutine(processRefUpgrade(aValue.RefUpgradeV3));
		StartCoroutine(processRefFacility(aValue.RefFacility));
		StartCoroutine(processRefStarchItem(aValue.RefStarchItem));
		StartCoroutine(processRefChoiceEvent(aValue.RefChoiceEvent));
		StartCoroutine(processRefChoiceEventResult(aValue.RefChoiceEventResult));
		StartCoroutine(processRefWorldEvent(aValue.RefWorldEvent));
		StartCoroutine(processRefSinnerEvent(aValue.RefSinnerEvent));
	 	StartCoroutine(processRefHair(aValue.RefHair));	
		StartCoroutine(processRefStorySinner(aValue.RefStorySinner));
		// Cutscene lines receive the whole animation list, and each line collects its own
		// animations from that list.
		StartCoroutine(processRefCutsceneLine(aValue.RefCutsceneLine, aValue.RefCutsceneAnim));
		StartCoroutine(processRefCutsceneModel(aValue.RefCutsceneModel));
		StartCoroutine(processRefCutsceneLight(aValue.RefCutsceneLight));
		StartCoroutine(processRefTutorial(aValue.RefTutorial));
		StartCoroutine(processRefAchievement(aValue.RefAchievement));
		StartCoroutine(processRefGameConstant(aValue.RefGameConstant));
		StartCoroutine(processRefText(aValue.RefText));
		StartCoroutine(processRefRandomText(aValue.RefRandomText));
		StartCoroutine(processRefLogoPart(aValue.RefLogoPart));
		StartCoroutine(processRefSettings(aValue.RefSettings));
		// Set only after all 34 starts. From this point, the next coroutine that finishes with the
		// done count equal to the started count runs the completion steps in checkCoroutine.
		allRefDataCoroutineStart = true;
		CommonAPI.debug("END");
	}

	/// <summary>
	/// Processes all ref data, used by both network/local
	/// </summary>
	/// <param name="aValue">A value.</param>
	private void processAllRefData(ServerValue aValue) {
		// The panel is fetched again here because processRefData reaches this method without
		// passing through getRefDataFromFile.
		loadingController = GameObject.Find("Panel_LoadingScreen").GetComponent<GUILoadingController>();
		processLoadLanguageRefData(aValue);
		// Runs right after the coroutines have been started, not after they finish, so it cannot
		// rely on the tables being filled.
		processBannedWords();
	}

	/// <summary>
	/// Applies a response only when it is for the language now in use. A blank language counts as
	/// the current one, and a response for any other language is ignored without touching the
	/// stored data.
	/// </summary>
	public void processRefData(ServerResponse aResponse, LanguageType aLang = LanguageType.kLanguageTypeBlank) {
		if(aLang == LanguageType.kLanguageTypeBlank) {
			aLang = Constants.LANGUAGE;
		}

		if(aLang == Constants.LANGUAGE) {
			// All reference data is cleared before the coroutines refill it table by table. The
			// counters are not reset on this path, so they keep counting on from any earlier load.
			gameV3.clearRefData();
			ServerValue aValue = aResponse.value;
			processAllRefData(aValue);
		}
	}

	private void processBannedWords() {

	}

	/// <summary>
	/// Coroutine to process RefLevelV3 data
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefLevelV3(List<RefLevelV3> aArray) {
		// Counted before any yield, so the started total already includes this coroutine when
		// StartCoroutine returns.
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		// The table is cleared first, so a reload replaces the previous rows instead of appending
		// to them; the clear happens synchronously at start.
		aData.clearLevelList();

		int i = 0;
		foreach(RefLevelV3 aLevel in aArray) {
			string levelRefId = aLevel.levelRefId;
			string campaignSet = aLevel.campaignSet;
			int levelIndex = CommonAPI.parseInt(aLevel.levelIndex);
			string startingStageRefId = aLevel.startingStageRefId;

			string presetStationListString = aLevel.presetStationList;
			Dictionary<int, string> presetStationList = new Dictionary<int, string>();
			// An empty string means no preset stations. Otherwise '@' separates entries of the
			// form slot#stationRefId: "1#A@2#B" gives {1: A, 2: B}, and "3" gives {3: empty
			// string}. A repeated slot makes Add throw, which ends this coroutine before its done
			// count is raised.
			if(presetStationListString != string.Empty) {
				string[] presetStationListSplit = presetStationListString.Split('@');
				foreach(string aString in presetStationListSplit) {
					string[] pairSplit = aString.Split('#');
					int aSlot = CommonAPI.parseInt(pairSplit[0]);
					string aValue = string.Empty;
					if(pairSplit.Length > 1) {
						aValue = pairSplit[1];
					}
					presetStationList.Add(aSlot, aValue);
				}
			}

			string presetStationPosListString = aLevel.presetStationPosList;
			Dictionary<int, Vector3> presetStationPosList = new Dictionary<int, Vector3>();
			// Each entry must have the form slot#x;y;z, with both halves and three coordinates
			// present. For example, "2#1.5;0;-3" places slot 2 at (1.5, 0, -3), while an entry
			// without '#' throws on pairSplit[1].
			if(presetStationPosListString != string.Empty) {
				string[] presetStationPosListSplit = presetStationPosListString.Split('@');
				foreach(string aString in presetStationPosListSplit) {
					string[] pairSplit = aString.Split('#');
					int aSlot = CommonAPI.parseInt(pairSplit[0]);
					string[] posSplit = pairSplit[1].Split(';');
					Vector3 aPos = new Vector3(CommonAPI.parseFloat(posSplit[0]), CommonAPI.parseFloat(posSplit[1]), CommonAPI.parseFloat(posSplit[2]));
					presetStationPosList.Add(aSlot, aPos);
				}
			}
				
			List<string> shopStationList = new List<string>();
			string shopStationListString = aLevel.shopStationList;
			// Shop station refIds are kept as plain strings in file order. An empty field yields
			// an empty list rather than a list holding one empty string.
			if(shopStationListString != string.Empty) {
				string[] shopStationListSplit = shopStationListString.Split('@');
				foreach(string aString in shopStationListSplit) {
					shopStationList.Add(aString);
				}
			}

			string prepBgm = aLevel.prepBgm;
			string serveBgm = aLevel.serveBgm;
			string showdownRefId = aLevel.showdownRefId;
			int startFavorAmt = CommonAPI.parseInt(aLevel.startFavorAmt);

			List<string> shopFacilityList = new List<string>();
			string shopFacilityListString = aLevel.shopFacilityList;
			// Facility refIds follow the same '@' rule as shop stations, and an empty field again
			// yields an empty list.
			if(shopFacilityListString != string.Empty) {
				string[] shopFacilityListSplit = shopFacilityListString.Split('@');
				foreach(string aString in shopFacilityListSplit) {
					shopFacilityList.Add(aString);
				}
			}

			aData.addLevel(levelRefId, campaignSet, levelIndex, startingStageRefId, presetStationList, presetStationPosList, shopStationList, shopFacilityList, prepBgm, serveBgm, showdownRefId, startFavorAmt);
			i++;
			// i has already been incremented, so this is true after rows 20, 40 and so on. For 45
			// rows it yields after rows 20 and 40, and the rows are added across three frames.
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefLevelV3 COMPLETED");
		// Raised only when the loop finishes. Any exception earlier in the coroutine leaves
		// coroutineCheckDone below coroutineCheckStart for this load.
		coroutineCheckDone++;
		// Updates the progress bar and, if every coroutine has been started and all are done, runs
		// the completion steps.
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefStageV3 data
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefStageV3(List<RefStageV3> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearStageList();

		int i = 0;
		foreach(RefStageV3 aStage in aArray) {
			string stageRefId = aStage.stageRefId;
			string nextStageRefId = aStage.nextStageRefId;
			int stageLevel = CommonAPI.parseInt(aStage.stageLevel);
			string stageName = aStage.stageName;

			// The deity weighting string is converted into a refId-to-int map by the shared
			// helper; this method only passes it through.
			Dictionary<string, int> deityList = CommonAPI.convertStringToDictionaryStringInt(aStage.deityList);
			int deityOrderLevelMin = CommonAPI.parseInt(aStage.deityOrderLevelMin);
			int deityOrderLevelMax = CommonAPI.parseInt(aStage.deityOrderLevelMax);
			int deityOrderCooldown = CommonAPI.parseInt(aStage.deityOrderCooldown);
			int deityOrderCooldownTime = CommonAPI.parseInt(aStage.deityOrderCooldownTime);

			string dayCycleString = aStage.dayCycle;
			Dictionary<int, DayPhase> dayCycle = new Dictionary<int, DayPhase>();
			// Day-cycle entries have the form index#phase. An entry without '#' is skipped instead
			// of throwing, so "1#P@2" yields only key 1, while a repeated index makes Add throw.
			if(dayCycleString != string.Empty) {
				string[] dayCycleSplit = dayCycleString.Split('@');
				foreach(string aString in dayCycleSplit) {
					string[] pairSplit = aString.Split('#');
					if(pairSplit.Length > 1) {
						dayCycle.Add(CommonAPI.parseInt(pairSplit[0]), CommonAPI.convertStringToDayPhase(pairSplit[1]));
					}
				}
			}

			int recipeMaxLevel = CommonAPI.parseInt(aStage.recipeMaxLevel);

			string startMainObjective = aStage.startMainObjective;
			List<string> startObjectiveList = CommonAPI.convertStringToListString(aStage.startObjectiveList);

			// These names become the hashtable keys for each parsed sinner range. The same list
			// object is then cleared and refilled with the names for the secondary stat call.
			List<string> statKeyList = new List<string>();
			statKeyList.Add("min");
			statKeyList.Add("max");
			statKeyList.Add("weight");
			statKeyList.Add("instance");
			List<Hashtable> sinnerRangeList = CommonAPI.parseStringToHashtable(aStage.sinnerRangeList, statKeyList);

			statKeyList.Clear();
			statKeyList.Add("value");
			statKeyList.Add("weight");
			List<Hashtable> secondaryStatList = CommonAPI.parseStringToHashtable(aStage.secondaryStatList, statKeyList);

			List<string> recipeUnlockList = new List<string>();
			List<string> recipeResearchList = new List<string>();
			string recipeUnlockListString = aStage.recipeUnlockList;
			// Each '@' entry adds its refId to the unlock list, and a second part equal to exactly
			// "TRUE" also adds it to the research list. "R1#TRUE@R2@R3#true" gives unlock [R1, R2,
			// R3] and research [R1], because the comparison is case-sensitive.
			if(recipeUnlockListString != string.Empty) {
				string[] recipeListSplit = recipeUnlockListString.Split('@');
				foreach(string aString in recipeListSplit) {
					string[] strSplit = aString.Split('#');
					recipeUnlockList.Add(strSplit[0]);
					if(strSplit.Length > 1) {
						if(strSplit[1] == "TRUE") {
							recipeResearchList.Add(strSplit[0]);
						}
					}
				}
			}

			string startCutsceneRefId = aStage.startCutsceneRefId;
			string endCutsceneRefId = aStage.endCutsceneRefId;
			int researchPriNum = CommonAPI.parseInt(aStage.researchPriNum);
			int researchSecNum = CommonAPI.parseInt(aStage.researchSecNum);

			aData.addStage(stageRefId, nextStageRefId, stageLevel, stageName, deityList, deityOrderLevelMin, deityOrderLevelMax, deityOrderCooldown, deityOrderCooldownTime, dayCycle, recipeMaxLevel, startMainObjective, startObjectiveList, sinnerRangeList, secondaryStatList, recipeUnlockList, recipeResearchList, startCutsceneRefId, endCutsceneRefId, researchPriNum, researchSecNum);
			i++;
			// Same pacing as the level table: a yield after every 20 stage rows.
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefStageV3 COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefGameEnvironment data
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefGameEnvironment(List<RefGameEnvironment> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearGameEnvironmentList();

		int i = 0;
		foreach(RefGameEnvironment aEnvironment in aArray) {
			string aEnvironmentRefId = aEnvironment.environmentRefId;
			string aLevelRefId = aEnvironment.levelRefId;
			string aAssetName = aEnvironment.assetName;
			// Position, rotation and scale each need three ';'-separated numbers in x;y;z order. A
			// field with fewer parts throws IndexOutOfRangeException and ends the coroutine.
			string[] positionSplit = aEnvironment.assetPosition.Split(';');
			Vector3 aAssetPosition = new Vector3(CommonAPI.parseFloat(positionSplit[0]), CommonAPI.parseFloat(positionSplit[1]), CommonAPI.parseFloat(positionSplit[2]));
			string[] rotationSplit = aEnvironment.assetRotation.Split(';');
			Vector3 aAssetRotation = new Vector3(CommonAPI.parseFloat(rotationSplit[0]), CommonAPI.parseFloat(rotationSplit[1]), CommonAPI.parseFloat(rotationSplit[2]));
			string[] scaleSplit = aEnvironment.assetScale.Split(';');
			Vector3 aAssetScale = new Vector3(CommonAPI.parseFloat(scaleSplit[0]), CommonAPI.parseFloat(scaleSplit[1]), CommonAPI.parseFloat(scaleSplit[2]));
			string aFolderName = aEnvironment.folderName;
			string aAssetType = aEnvironment.assetType;
			string aAssetMaterial = aEnvironment.assetMaterial;

			aData.addGameEnvironment(aEnvironmentRefId, aLevelRefId, aAssetName, aAssetPosition, aAssetRotation, aAssetScale, aFolderName, aAssetType, aAssetMaterial);
			i++;
			// One yield per 20 environment rows keeps large level layouts from stalling a single
			// frame.
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefGameEnvironment COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefObjectiveV3 data
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefObjectiveV3(List<RefObjectiveV3> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearObjectiveList();

		int i = 0;
		foreach(RefObjectiveV3 aObj in aArray) {
			string objectiveRefId = aObj.objectiveRefId;
			string nextObjectiveRefId = aObj.nextObjectiveRefId;
			string objectiveName = aObj.objectiveName;
			string objectiveDesc = aObj.objectiveDesc;
			string objectiveType = aObj.objectiveType;
			string objectiveString = aObj.objectiveString;
			// Count and limit fields all go through CommonAPI.parseInt, so their handling of empty
			// or malformed text is whatever that helper does.
			int reqCount = CommonAPI.parseInt(aObj.reqCount);
			int objectiveTurnLimit = CommonAPI.parseInt(aObj.objectiveTurnLimit);
			int objectiveTimeLimit = CommonAPI.parseInt(aObj.objectiveTimeLimit);
			List<Hashtable> rewardList = new List<Hashtable>();
			// bool.Parse accepts only "True" or "False", in any letter case and with surrounding
			// whitespace. Any other text, including an empty string, throws FormatException and
			// stops the table.
			bool isStageEndClear = bool.Parse(aObj.isStageEndClear);
			bool isObjectiveStartCount = bool.Parse(aObj.isObjectiveStartCount);

			aData.addObjective(objectiveRefId, nextObjectiveRefId, objectiveName, objectiveDesc, objectiveType, objectiveString, reqCount, objectiveTurnLimit, objectiveTimeLimit, rewardList, isStageEndClear, isObjectiveStartCount);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefObjectiveV3 COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefShowdownV3 data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefShowdownV3(List<RefShowdown> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearShowdownList();

		int i = 0;
		foreach(RefShowdown aShowdown in aArray) {
			string showdownRefId = aShowdown.showdownRefId;
			string showdownTitle = aShowdown.showdownTitle;
			int showdownLevel = CommonAPI.parseInt(aShowdown.showdownLevel);
			string playerIntro = aShowdown.playerIntro;
			string opponentName = aShowdown.opponentName;
			string opponentModel = aShowdown.opponentModel;
			string opponentDesc = aShowdown.opponentDesc;
			string opponentIntro = aShowdown.opponentIntro;
			string opponentLogo = aShowdown.opponentLogo;

			List<string> judgeList = new List<string>();
			string playerCatchphrase1 = aShowdown.playerCatchphrase1;
			string playerCatchphrase2 = aShowdown.playerCatchphrase2;
			string opponentCatchphrase = aShowdown.opponentCatchphrase;
			string judgeListString = aShowdown.judgeList;
			// Judge refIds are '@'-separated, so "J1@J2" gives [J1, J2]. An empty field gives no
			// judges, and the list is then passed to addShowdown as is.
			if(judgeListString != string.Empty) {
				judgeList.AddRange(judgeListString.Split('@'));
			}

			int lunchScoreCutoff = CommonAPI.parseInt(aShowdown.lunchScoreCutoff);
			int dinnerScoreCutoff = CommonAPI.parseInt(aShowdown.dinnerScoreCutoff);
			string winCutsceneRefId = aShowdown.winCutsceneRefId;
			string loseCutsceneRefId = aShowdown.loseCutsceneRefId;
			// The reward amount is parsed as an int alongside the two score cutoffs.
			int rewardStarch = CommonAPI.parseInt(aShowdown.rewardStarch);

			aData.addShowdown(showdownRefId, showdownTitle, showdownLevel, playerIntro, opponentName, opponentModel, opponentDesc, opponentIntro, opponentLogo, judgeList, playerCatchphrase1, playerCatchphrase2, opponentCatchphrase, lunchScoreCutoff, dinnerScoreCutoff, winCutsceneRefId, loseCutsceneRefId, rewardStarch);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefShowdownV3 COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefJudgeV3 data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefJudgeV3(List<RefJudge> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearJudgeList();

		int i = 0;
		foreach(RefJudge aJudge in aArray) {
			string judgeRefId = aJudge.judgeRefId;
			string judgeName = aJudge.judgeName;
			string judgeDesc = aJudge.judgeDesc;
			string judgeIntro = aJudge.judgeIntro;
			int judgeLevel = CommonAPI.parseInt(aJudge.judgeLevel);
			string judgeModelRefId = aJudge.judgeModelRefId;

			Dictionary<string, float> prefList = new Dictionary<string, float>();
			// Preference entries have the form key#value, with the value parsed as a float. An
			// entry lacking '#' throws on prefSplit[1], and a repeated key throws on Add.
			if(aJudge.prefList != string.Empty) {
				string[] prefListSplit = aJudge.prefList.Split('@');
				foreach(string aString in prefListSplit) {
					string[] prefSplit = aString.Split('#');
					prefList.Add(prefSplit[0], CommonAPI.parseFloat(prefSplit[1]));
				}
			}

			Dictionary<string, float> prefAltList = new Dictionary<string, float>();
			// The alternate preferences use the same key#float format as prefList and go into a
			// separate dictionary.
			if(aJudge.prefAltList != string.Empty) {
				string[] prefAltListSplit = aJudge.prefAltList.Split('@');
				foreach(string aString in prefAltListSplit) {
					string[] prefSplit = aString.Split('#');
					prefAltList.Add(prefSplit[0], CommonAPI.parseFloat(prefSplit[1]));
				}
			}
			// Same strict bool.Parse rule as elsewhere: only a True or False string is accepted.
			bool isRandom = bool.Parse(aJudge.isRandom);

			aData.addJudge(judgeRefId, judgeName, judgeDesc, judgeIntro, judgeLevel, judgeModelRefId, prefList, prefAltList, isRandom);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefJudgeV3 COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefStationV3 data and RefStationResult data
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefStationV3(List<RefStationV3> aArray, List<RefStationResultV3> aResultArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		// Results are cleared and refilled before stations, within the same coroutine, so every
		// station parsed below can resolve its results.
		aData.clearStationResultList();

		int i = 0;
		foreach(RefStationResultV3 aResult in aResultArray) {
			string resultRefId = aResult.resultRefId;

			// The key names label the hashtable fields of each parsed stat preference. The list is
			// cleared and refilled with the names for the secondary stat preferences.
			List<string> prefKeyList = new List<string>();
			prefKeyList.Add("type");
			prefKeyList.Add("min");
			prefKeyList.Add("max");
			List<Hashtable> statPrefList = CommonAPI.parseStringToHashtable(aResult.statPrefList, prefKeyList);

			prefKeyList.Clear();
			prefKeyList.Add("type");
			prefKeyList.Add("level");
			List<Hashtable> secStatPrefList = CommonAPI.parseStringToHashtable(aResult.secStatPrefList, prefKeyList);

			string rule = aResult.rule;
			// The quality weights and the result quality are converted to IngredientQuality values
			// by the CommonAPI helpers.
			List<IngredientQuality> qualityWeightList = CommonAPI.convertStringToIngredientQualityList(aResult.qualityWeightList);
			string resultIngredientRefId = aResult.resultIngredientRefId;
			IngredientQuality resultIngredientQuality = CommonAPI.convertStringToIngredientQuality(aResult.resultIngredientQuality);
			float resultIngredientChance = CommonAPI.parseFloat(aResult.resultIngredientChance);
			bool isOutputReplace = bool.Parse(aResult.isOutputReplace);
			int durabilityPenalty = CommonAPI.parseInt(aResult.durabilityPenalty);
			float durabilityPenaltyChance = CommonAPI.parseFloat(aResult.durabilityPenaltyChance);

			aData.addStationResult(resultRefId, statPrefList, secStatPrefList, rule, qualityWeightList, resultIngredientRefId, resultIngredientQuality, resultIngredientChance, isOutputReplace, durabilityPenalty, durabilityPenaltyChance);
			i++;
			// Results yield every 20 rows, while stations below yield every 5.
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefStationResultV3 COMPLETED");

		// The station table is cleared only after all results exist, so that a station can never
		// be added without its results.
		aData.clearStationList();

		// The counter is reset so that station pacing is measured from the first station, not from
		// the result rows.
		i = 0;
		foreach(RefStationV3 aStation in aArray) {
			string stationRefId = aStation.stationRefId;
			string stationName = aStation.stationName;
			string stationDesc = aStation.stationDesc;
			string stationFlavor = aStation.stationFlavor;
			string stationType = aStation.stationType;
			int stationLevel = CommonAPI.parseInt(aStation.stationLevel);
			string sfx = aStation.sfx;
			string outputIngredientRefId = aStation.outputIngredientRefId;
			int cooldownTurns = CommonAPI.parseInt(aStation.cooldownTurns);
			int cooldownTime = CommonAPI.parseInt(aStation.cooldownTime);

			// The dictionary is keyed by whatever getStationResultByRefId returns for each refId,
			// with an int weight as the value. Entries have the form resultRefId#weight, and
			// because there is no empty check, every station needs at least one such entry.
			// "R1#3@R2#1" maps two results to 3 and 1.
			Dictionary<StationResult, int> resultList = new Dictionary<StationResult, int>();
			string[] splitResult = aStation.resultList.Split('@');
			StationResult aStationResult = new StationResult();
			foreach(string aSplitStr in splitResult) {
				string[] splitId = aSplitStr.Split('#');
				aStationResult = aData.getStationResultByRefId(splitId[0]);
				resultList.Add(aStationResult, CommonAPI.parseInt(splitId[1]));
			}

			int maxDurability = CommonAPI.parseInt(aStation.maxDurability);
			int moduleSlotNum = CommonAPI.parseInt(aStation.moduleSlotNum);
			float buildDuration = CommonAPI.parseFloat(aStation.buildDuration);
			float buildDurationRealTime = CommonAPI.parseFloat(aStation.buildDurationRealTime);
			int buildCost = CommonAPI.parseInt(aStation.buildCost);
			string[] prefabNameSplit = aStation.prefabName.Split('@');
			string prefabName = prefabNameSplit[0];
			float prefabScale = 1.0f;
			if(prefabNameSplit.Length > 1) {
				prefabScale = CommonAPI.parseFloat(prefabNameSplit[1]);
			}
			Dictionary<string, string> mainRequirement = new Dictionary<string, string>();
			// Each requirement entry needs three '#' parts. The first part is the key, and the
			// second and third are rejoined with '#' as the value, so "K#A#B" gives K mapped to
			// "A#B". Any fourth or later part is dropped.
			string[] reqSplit = aStation.mainRequirement.Split('@');
			foreach(string aString in reqSplit) {
				string[] strSplit = aString.Split('#');
				mainRequirement.Add(strSplit[0], strSplit[1] + "#" + strSplit[2]);
			}

			Dictionary<string, int> perksRequirement = new Dictionary<string, int>();
			// Only the exact text "NONE" skips parsing. Any other text is split into key#int
			// entries, so an empty string would still be parsed.
			if(aStation.perksRequirement != "NONE") {
				string[] perkSplit = aStation.perksRequirement.Split('@');
				foreach(string aString in perkSplit) {
					string[] strSplit = aString.Split('#');
					perksRequirement.Add(strSplit[0], CommonAPI.parseInt(strSplit[1]));
				}
			}

			Dictionary<string, string> perksResult = new Dictionary<string, string>();
			// Perk results use the same three-part rule as the main requirement: the key, then the
			// second and third parts rejoined with '#'.
			if(aStation.perksResult != "NONE") {
				string[] perkSplit = aStation.perksResult.Split('@');
				foreach(string aString in perkSplit) {
					string[] strSplit = aString.Split('#');
					perksResult.Add(strSplit[0], strSplit[1] + "#" + strSplit[2]);
				}
			}

			aData.addStation(stationRefId, stationName, stationDesc, stationFlavor, stationType, stationLevel, sfx, outputIngredientRefId, cooldownTurns, cooldownTime, resultList, maxDurability, moduleSlotNum, buildDuration, buildDurationRealTime, buildCost, prefabName, prefabScale, mainRequirement, perksRequirement, perksResult);
			i++;
			// Stations yield after every 5 rows instead of 20, so 12 stations yield after rows 5
			// and 10 and are added over three frames.
			if(i % 5 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefStationV3 COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefIngredientV3 data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefIngredientV3(List<RefIngredientV3> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		// Ingredients are a flat table: every field is passed through except the level, which is
		// parsed as an int.
		aData.clearIngredientList();

		int i = 0;
		foreach(RefIngredientV3 aIngredient in aArray) {
			string ingredientRefId = aIngredient.ingredientRefId;
			string ingredientName = aIngredient.ingredientName;
			string ingredientDesc = aIngredient.ingredientDesc;
			string ingredientType = aIngredient.ingredientType;
			int ingredientLevel = CommonAPI.parseInt(aIngredient.ingredientLevel);
			string assetName = aIngredient.assetName;

			aData.addIngredient(ingredientRefId, ingredientName, ingredientDesc, ingredientType, ingredientLevel, assetName);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefIngredientV3 COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefDeityV3 data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefDeityV3(List<RefDeityLevelV3> aLevelArray, List<RefDeityTierV3> aTierArray, List<RefDeityV3> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		// Deity levels are added first, because the deity loop below asks for the experience at a
		// given level and level set.
		aData.clearDeityLevel();

		int i = 0;
		foreach(RefDeityLevelV3 aLevel in aLevelArray) {
			string deityLevelRefId = aLevel.deityLevelRefId;
			int level = CommonAPI.parseInt(aLevel.level);
			int expRequired = CommonAPI.parseInt(aLevel.expRequired);
			string setId = aLevel.setId;

			aData.addDeityLevel(deityLevelRefId, level, expRequired, setId);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefDeityLevel COMPLETED");

		// Tiers are filled before deities, because each deity's tier is looked up by deity refId
		// and starting level.
		aData.clearDeityTier();

		// The row counter is reset for each of the three tables, so each table yields after its
		// own 20th, 40th, and so on row.
		i = 0;
		foreach(RefDeityTierV3 aTier in aTierArray) {
			string deityTierRefId = aTier.deityTierRefId;
			string deityRefId = aTier.deityRefId;
			string deityName = aTier.deityName;
			string deityDesc = aTier.deityDesc;
			string image = aTier.image;
			string orderPassCommentString = aTier.orderPassComment;
			List<string> orderPassComment = new List<string>();
			// The pass, fail and drunk comment fields each split on '@' into a list of lines. An
			// empty field gives an empty list.
			if(orderPassCommentString != string.Empty) {
				string[] passSplit = orderPassCommentString.Split('@');
				foreach(string aString in passSplit) {
					orderPassComment.Add(aString);
				}
			}
			string orderFailCommentString = aTier.orderFailComment;
			List<string> orderFailComment = new List<string>();
			if(orderFailCommentString != string.Empty) {
				string[] failSplit = orderFailCommentString.Split('@');
				foreach(string aString in failSplit) {
					orderFailComment.Add(aString);
				}
			}
			string drunkCommentString = aTier.drunkComment;
			List<string> drunkComment = new List<string>();
			if(drunkCommentString != string.Empty) {
				string[] drunkSplit = drunkCommentString.Split('@');
				foreach(string aString in drunkSplit) {
					drunkComment.Add(aString);
				}
			}
			string cutsceneModelRefId = aTier.cutsceneModelRefId;
			string introCutsceneRefId = aTier.introCutsceneRefId;
			int levelMin = CommonAPI.parseInt(aTier.levelMin);
			int levelMax = CommonAPI.parseInt(aTier.levelMax);

			aData.addDeityTier(deityTierRefId, deityRefId, deityName, deityDesc, image, orderPassComment, orderFailComment, drunkComment, cutsceneModelRefId, introCutsceneRefId, levelMin, levelMax);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefDeityTier COMPLETED");

		aData.clearDeityList();

		i = 0;
		foreach(RefDeityV3 aDeity in aArray) {
			string deityRefId = aDeity.deityRefId;
			string pantheonRefId = aDeity.pantheonRefId;
			int deityIndex = CommonAPI.parseInt(aDeity.deityIndex);
			string deityName = aDeity.deityName;
			string deityDesc = aDeity.deityDesc;
			int deityStartLevel = CommonAPI.parseInt(aDeity.deityStartLevel);
			string deityLevelSetId = aDeity.deityLevelSetId;
			// Experience is looked up from the levels added above, using the deity's starting
			// level and level set. That is why levels must be complete before this loop runs.
			int exp = aData.getDeityLevelExpByLevel(deityStartLevel, deityLevelSetId);

			// The tier comes from the tiers added above. A deity is stored together with the tier
			// that matches its starting level.
			DeityTier deityTier = aData.getDeityTierByLevel(deityRefId, deityStartLevel);
			aData.addDeity(deityRefId, pantheonRefId, deityIndex, deityName, deityDesc, deityStartLevel, deityLevelSetId, exp, deityTier);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefDeityV3 COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefDeityOrderV3 data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefDeityOrderV3(List<RefDeityOrderV3> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearDeityOrderList();

		int i = 0;
		foreach(RefDeityOrderV3 aOrder in aArray) {
			string deityOrderRefId = aOrder.deityOrderRefId;
			int difficultyLevel = CommonAPI.parseInt(aOrder.difficultyLevel);
			// The requirement string is converted to a refId-to-int map by the same helper used
			// for stage deity lists.
			Dictionary<string, int> requirementList = CommonAPI.convertStringToDictionaryStringInt(aOrder.requirementList);
			int orderCount = CommonAPI.parseInt(aOrder.orderCount);
			int orderBaseFavor = CommonAPI.parseInt(aOrder.orderBaseFavor);
			int orderPenalty = CommonAPI.parseInt(aOrder.orderPenalty);
			int orderDuration = CommonAPI.parseInt(aOrder.orderDuration);
			int orderTimeDuration = CommonAPI.parseInt(aOrder.orderTimeDuration);

			aData.addDeityOrder(deityOrderRefId, difficultyLevel, requirementList, orderCount, orderBaseFavor, orderPenalty, orderDuration, orderTimeDuration);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefDeityOrderV3 COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefRecipeV3 data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefRecipeV3(List<RefRecipeV3> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearRecipeList();

		int i = 0;
		foreach(RefRecipeV3 aRecipe in aArray) {
			string recipeRefId = aRecipe.recipeRefId;
			string recipeName = aRecipe.recipeName;
			string recipeDesc = aRecipe.recipeDesc;
			List<string> recipeKeyList = new List<string>();
			recipeKeyList.Add("refId");
			recipeKeyList.Add("quality");
			recipeKeyList.Add("count");
			// Each parsed ingredient becomes a hashtable keyed refId, quality and count, in the
			// order the parser receives the names.
			List<Hashtable> ingredientList = CommonAPI.parseStringToHashtable(aRecipe.ingredientList, recipeKeyList);
			int cookTurns = CommonAPI.parseInt(aRecipe.cookTurns);
			int cookTime = CommonAPI.parseInt(aRecipe.cookTime);
			int recipeLevel = CommonAPI.parseInt(aRecipe.recipeLevel);
			int scoreMin = CommonAPI.parseInt(aRecipe.scoreMin);
			int scoreMax = CommonAPI.parseInt(aRecipe.scoreMax);
			string mealPreferenceString = aRecipe.mealPreference;
			List<DayPhase> mealPreference = new List<DayPhase>();
			// Meal preferences are '@'-separated phase names, each converted to a DayPhase by the
			// helper. An empty field means no preference.
			if(mealPreferenceString != string.Empty) {
				string[] preferenceSplit = mealPreferenceString.Split('@');
				foreach(string aString in preferenceSplit) {
					mealPreference.Add(CommonAPI.convertStringToDayPhase(aString));
				}
			}
			int researchTime = CommonAPI.parseInt(aRecipe.researchTime);
			string assetName = aRecipe.assetName;

			aData.addRecipe(recipeRefId, recipeName, recipeDesc, ingredientList, cookTurns, cookTime, recipeLevel, scoreMin, scoreMax, mealPreference, researchTime, assetName);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefRecipeV3 COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefAction data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefActionV3(List<RefAction> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearAction();
		int i = 0;
		foreach(RefAction aAction in aArray) {
			string actionRefId = aAction.actionRefId;
			string actionText = aAction.actionText;
			string actionDialogue = aAction.actionDialogue;
			// The action and target type lists are passed on as raw strings; only the severity is
			// parsed here.
			string actionTypeList = aAction.actionTypeList;
			string targetTypeList = aAction.targetTypeList;
			int severity = CommonAPI.parseInt(aAction.severity);

			aData.addAction(actionRefId, actionText, actionDialogue, actionTypeList, severity, targetTypeList);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefAction COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefTarget data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefTargetV3(List<RefTarget> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearTarget();
		int i = 0;
		foreach(RefTarget aTarget in aArray) {
			string targetRefId = aTarget.targetRefId;
			string targetText = aTarget.targetText;
			int severity = CommonAPI.parseInt(aTarget.severity);
			// Targets keep both type lists as raw strings, like actions.
			string targetTypeList = aTarget.targetTypeList;
			string actionTypeList = aTarget.actionTypeList;

			aData.addTarget(targetRefId, targetText, severity, targetTypeList, actionTypeList);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefTarget COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefAdjective data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefAdjectiveV3(List<RefAdjective> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearAdjective();
		int i = 0;
		foreach(RefAdjective aAdj in aArray) {
			string adjectiveRefId = aAdj.adjectiveRefId;
			string adjectiveText = string.Empty;
			int severity = CommonAPI.parseInt(aAdj.severity);
			// Only the severity is parsed. The target type list stays a raw string.
			string targetTypeList = aAdj.targetTypeList;

			aData.addAdjective(adjectiveRefId, adjectiveText, severity, targetTypeList);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefAdjective COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefMotive data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefMotiveV3(List<RefMotive> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearMotive();
		int i = 0;
		foreach(RefMotive aMot in aArray) {
			string motiveRefId = aMot.motiveRefId;
			string motiveText = aMot.motiveText;
			string motiveDialogue = aMot.motiveDialogue;
			int severity = CommonAPI.parseInt(aMot.severity);
			// The motive, action and target type lists all stay raw strings for addMotive to use.
			string motiveTypeList = aMot.motiveTypeList;
			string actionTypeList = aMot.actionTypeList;
			string targetTypeList = aMot.targetTypeList;

			aData.addMotive(motiveRefId, motiveText, motiveDialogue, severity, motiveTypeList, actionTypeList, targetTypeList);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefAdjective COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefUpgrade data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefUpgrade(List<RefUpgradeV3> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearUpgrade();
		int i = 0;
		foreach(RefUpgradeV3 aUpgrade in aArray) {
			string upgradeRefId = aUpgrade.upgradeRefId;
			// Upgrade types are converted from text to the UpgradeType enum by the helper. The
			// value is parsed as a float, and the unlock level as an int.
			UpgradeType upgradeType = CommonAPI.convertStringToUpgradeType(aUpgrade.upgradeType);
			string upgradeName = aUpgrade.upgradeName;
			string upgradeDesc = aUpgrade.upgradeDesc;
			float upgradeValue = CommonAPI.parseFloat(aUpgrade.upgradeValue);
			string deityRefId = aUpgrade.deityRefId;
			int deityUnlockLevel = CommonAPI.parseInt(aUpgrade.deityUnlockLevel);

			aData.addUpgrade(upgradeRefId, upgradeType, upgradeName, upgradeDesc, upgradeValue, deityRefId, deityUnlockLevel);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefUpgrade COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefFacility data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefFacility(List<RefFacility> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearFacilityList();
		int i = 0;
		foreach(RefFacility aFacility in aArray) {
			string facilityRefId = aFacility.facilityRefId;
			string facilityName = aFacility.facilityName;
			string facilityDesc = aFacility.facilityDesc;
			string facilityFlavor = aFacility.facilityFlavor;
			// Facility types are converted to the FacilityType enum by the helper.
			FacilityType facilityType = CommonAPI.convertStringToFacilityType(aFacility.facilityType);
			int level = CommonAPI.parseInt(aFacility.level);
			Dictionary<string, int> effectList = new Dictionary<string, int>();
			// The effect field has no empty check, so every facility needs at least one key#int
			// entry. "A#2@B#5" gives {A: 2, B: 5}, and a repeated key throws.
			string[] effectString = aFacility.effectString.Split('@');
			foreach(string aString in effectString) {
				string[] effectKeyValueString = aString.Split('#');
				effectList.Add(effectKeyValueString[0], CommonAPI.parseInt(effectKeyValueString[1]));
			}
			int price = CommonAPI.parseInt(aFacility.price);
			int buildDuration = CommonAPI.parseInt(aFacility.buildDuration);
			string assetName = aFacility.assetName;

			aData.addFacility(facilityRefId, facilityName, facilityDesc, facilityFlavor, facilityType, level, effectList, price, buildDuration, assetName);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefFacility COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefStarchItem data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefStarchItem(List<RefStarchItem> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearStarchItemList();
		int i = 0;
		foreach(RefStarchItem aItem in aArray) {
			string starchItemRefId = aItem.starchItemRefId;
			string starchItemName = aItem.starchItemName;
			string starchItemDesc = aItem.starchItemDesc;
			string starchItemFlavor = aItem.starchItemFlavor;
			string itemType = aItem.itemType;
			int level = CommonAPI.parseInt(aItem.level);
			string assetName = aItem.assetName;
			string effectString = aItem.effectString;
			// The effect is stored in three forms at once, as a string, a float and an int, each
			// parsed independently from its own field.
			float effectFloat = CommonAPI.parseFloat(aItem.effectFloat);
			int effectInt = CommonAPI.parseInt(aItem.effectInt);
			int price = CommonAPI.parseInt(aItem.price);

			aData.addStarchItem(starchItemRefId, starchItemName, starchItemDesc, starchItemFlavor, itemType, level, assetName, effectString, effectFloat, effectInt, price);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefStarchItem COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefChoiceEvent data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefChoiceEvent(List<RefChoiceEvent> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearChoiceEvent();
		int i = 0;
		foreach(RefChoiceEvent aEvent in aArray) {
			string choiceEventRefId = aEvent.choiceEventRefId;
			string choiceEventTitle = aEvent.choiceEventTitle;
			string choiceEventText = aEvent.choiceEventText;
			string choiceEventImage = aEvent.choiceEventImage;
			int minLevel = CommonAPI.parseInt(aEvent.minLevel);
			int maxLevel = CommonAPI.parseInt(aEvent.maxLevel);
			string choice1RefId = aEvent.choice1RefId;
			string choice2RefId = aEvent.choice2RefId;
			List<Hashtable> choiceResultRequirementList = new List<Hashtable>();
			string choiceResultRequirementListString = aEvent.choiceResultRequirementList;
			// Each requirement entry has the form result#index#count, with index and count
			// defaulting to the string "1". "R5" gives result R5, index 1, count 1, and "R5#2"
			// gives index 2, count 1. Values stay strings.
			if(choiceResultRequirementListString != string.Empty) {
				string[] reqSplit = choiceResultRequirementListString.Split('@');
				foreach(string aString in reqSplit) {
					Hashtable tempReq = new Hashtable();

					string[] tempSplit = aString.Split('#');
					tempReq.Add("result", tempSplit[0]);
					if(tempSplit.Length > 1) {
						tempReq.Add("index", tempSplit[1]);
					} else {
						tempReq.Add("index", "1");
					}
					if(tempSplit.Length > 2) {
						tempReq.Add("count", tempSplit[2]);
					} else {
						tempReq.Add("count", "1");
					}

					choiceResultRequirementList.Add(tempReq);
				}
			}
			List<Hashtable> choiceResultRestrictionList = new List<Hashtable>();
			string choiceResultRestrictionListString = aEvent.choiceResultRestrictionList;
			// Restrictions follow the same result#index#count format and the same "1" defaults as
			// requirements.
			if(choiceResultRestrictionListString != string.Empty) {
				string[] resSplit = choiceResultRestrictionListString.Split('@');
				foreach(string aString in resSplit) {
					Hashtable tempRes = new Hashtable();

					string[] tempSplit = aString.Split('#');
					tempRes.Add("result", tempSplit[0]);
					if(tempSplit.Length > 1) {
						tempRes.Add("index", tempSplit[1]);
					} else {
						tempRes.Add("index", "1");
					}
					if(tempSplit.Length > 2) {
						tempRes.Add("count", tempSplit[2]);
					} else {
						tempRes.Add("count", "1");
					}

					choiceResultRestrictionList.Add(tempRes);
				}
			}
			int weight = CommonAPI.parseInt(aEvent.weight);

			aData.addChoiceEvent(choiceEventRefId, choiceEventTitle, choiceEventText, choiceEventImage, minLevel, maxLevel, choice1RefId, choice2RefId, choiceResultRequirementList, choiceResultRestrictionList, weight);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefChoiceEvent COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefChoiceEventResult data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefChoiceEventResult(List<RefChoiceEventResult> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearChoiceEventResult();
		int i = 0;
		foreach(RefChoiceEventResult aResult in aArray) {
			string choiceEventResultRefId = aResult.choiceEventResultRefId;
			string choiceText = aResult.choiceText;
			string result1Text = aResult.result1Text;
			string result1Image = aResult.result1Image;
			List<Hashtable> result1RewardList = new List<Hashtable>();
			string result1RewardListString = aResult.result1RewardList;
			// Each reward entry has the form type#mult#count#instance. Only type is mandatory, and
			// any missing trailing part is left out of the hashtable rather than defaulted, so
			// readers must check for the key.
			if(result1RewardListString != string.Empty) {
				string[] resSplit = result1RewardListString.Split('@');
				foreach(string aString in resSplit) {
					Hashtable tempRes = new Hashtable();

					string[] tempSplit = aString.Split('#');
					tempRes.Add("type", tempSplit[0]);
					if(tempSplit.Length > 1) {
						tempRes.Add("mult", tempSplit[1]);
					}
					if(tempSplit.Length > 2) {
						tempRes.Add("count", tempSplit[2]);
					}
					if(tempSplit.Length > 3) {
						tempRes.Add("instance", tempSplit[3]);
					}
					result1RewardList.Add(tempRes);
				}
			}
			int result1Weight = CommonAPI.parseInt(aResult.result1Weight);
			// The sort flag uses the same strict bool.Parse rule as other boolean fields.
			bool result1SortSinner = bool.Parse(aResult.result1SortSinner);
			string result2Text = aResult.result2Text;
			string result2Image = aResult.result2Image;
			List<Hashtable> result2RewardList = new List<Hashtable>();
			string result2RewardListString = aResult.result2RewardList;
			// The second outcome's rewards are parsed exactly like the first's, each into its own
			// list.
			if(result2RewardListString != string.Empty) {
				string[] resSplit = result2RewardListString.Split('@');
				foreach(string aString in resSplit) {
					Hashtable tempRes = new Hashtable();

					string[] tempSplit = aString.Split('#');
					tempRes.Add("type", tempSplit[0]);
					if(tempSplit.Length > 1) {
						tempRes.Add("mult", tempSplit[1]);
					}
					if(tempSplit.Length > 2) {
						tempRes.Add("count", tempSplit[2]);
					}
					if(tempSplit.Length > 3) {
						tempRes.Add("instance", tempSplit[3]);
					}
					result2RewardList.Add(tempRes);
				}
			}
			int result2Weight = CommonAPI.parseInt(aResult.result2Weight);
			bool result2SortSinner = bool.Parse(aResult.result2SortSinner);

			aData.addChoiceEventResult(choiceEventResultRefId, choiceText, result1Text, result1Image, result1RewardList, result1Weight, result1SortSinner, result2Text, result2Image, result2RewardList, result2Weight, result2SortSinner);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefChoiceEventResult COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefWorldEvent data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefWorldEvent(List<RefWorldEvent> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearWorldEvent();
		int i = 0;
		foreach(RefWorldEvent aEvent in aArray) {
			string worldEventRefId = aEvent.worldEventRefId;
			string worldEventTitle = aEvent.worldEventTitle;
			string worldEventText = aEvent.worldEventText;
			string worldEventScroll = aEvent.worldEventScroll;
			int minLevel = CommonAPI.parseInt(aEvent.minLevel);
			int maxLevel = CommonAPI.parseInt(aEvent.maxLevel);
			// The stat effect list is stored as the raw string; only the levels, duration and
			// weight are parsed.
			string statEffectList = aEvent.statEffectList;
			int effectDuration = CommonAPI.parseInt(aEvent.effectDuration);
			int weight = CommonAPI.parseInt(aEvent.weight);

			aData.addWorldEvent(worldEventRefId, worldEventTitle, worldEventText, worldEventScroll, minLevel, maxLevel, statEffectList, effectDuration, weight);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefWorldEvent COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefSinnerEvent data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefSinnerEvent(List<RefSinnerEvent> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearSinnerEventList();
		int i = 0;
		foreach(RefSinnerEvent aEvent in aArray) {
			string sinnerEventRefId = aEvent.sinnerEventRefId;
			string sinnerEventTitle = aEvent.sinnerEventTitle;
			string sinnerEventText = aEvent.sinnerEventText;
			string sinnerEventResult = aEvent.sinnerEventResult;
			int minLevel = CommonAPI.parseInt(aEvent.minLevel);
			int maxLevel = CommonAPI.parseInt(aEvent.maxLevel);
			string deityRefId = aEvent.deityRefId;
			string sinnerRefId = aEvent.sinnerRefId;
			string displayDataListString = aEvent.displayDataList;
			List<string> displayDataList = new List<string>();
			// Display data entries are '@'-separated strings kept in order. An empty field gives
			// none.
			if(displayDataListString != string.Empty) {
				string[] displayDataSplit = displayDataListString.Split('@');
				foreach(string aString in displayDataSplit) {
					displayDataList.Add(aString);
				}
			}
			string rewardListString = aEvent.rewardList;
			List<Hashtable> rewardList = new List<Hashtable>();
			// Each reward entry needs at least type#min#max, with optional ingredient and quality
			// as the fourth and fifth parts. All values stay strings, and an entry with fewer than
			// three parts throws.
			if(rewardListString != string.Empty) {
				string[] rewardListSplit = rewardListString.Split('@');
				foreach(string aString in rewardListSplit) {
					Hashtable tempReward = new Hashtable();
					string[] rewardPair = aString.Split('#');
					tempReward.Add("type", rewardPair[0]);
					tempReward.Add("min", rewardPair[1]);
					tempReward.Add("max", rewardPair[2]);
					if(rewardPair.Length > 3) {
						tempReward.Add("ingredient", rewardPair[3]);
					}
					if(rewardPair.Length > 4) {
						tempReward.Add("quality", rewardPair[4]);
					}

					rewardList.Add(tempReward);
				}
			}
			int penaltyFavor = CommonAPI.parseInt(aEvent.penaltyFavor);
			int completeCountMax = CommonAPI.parseInt(aEvent.completeCountMax);
			int weight = CommonAPI.parseInt(aEvent.weight);

			aData.addSinnerEvent(sinnerEventRefId, sinnerEventTitle, sinnerEventText, sinnerEventResult, minLevel, maxLevel, deityRefId, sinnerRefId, displayDataList, rewardList, penaltyFavor, completeCountMax, weight);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefSinnerEvent COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefHair data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefHair(List<RefHair> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearHair();
		int i = 0;
		foreach(RefHair aHair in aArray) {
			string hairRefId = aHair.hairRefId;
			string name = aHair.name;
			string gender = aHair.gender;

			// Hair position and rotation each need three ';'-separated floats.
			string[] positionSplit = aHair.position.Split(';');
			Vector3 position = new Vector3(CommonAPI.parseFloat(positionSplit[0]), CommonAPI.parseFloat(positionSplit[1]), CommonAPI.parseFloat(positionSplit[2]));

			string[] rotationSplit = aHair.rotation.Split(';');
			Vector3 rotation = new Vector3(CommonAPI.parseFloat(rotationSplit[0]), CommonAPI.parseFloat(rotationSplit[1]), CommonAPI.parseFloat(rotationSplit[2]));

			string[] scaleSplit = aHair.scale.Split(';');
			// The first scale number is the maximum and the second the minimum, so "1.2;0.8" gives
			// max 1.2 and min 0.8.
			float aMaxScale = CommonAPI.parseFloat(scaleSplit[0]);
			float aMinScale = CommonAPI.parseFloat(scaleSplit[1]);

			aData.addHair(hairRefId, name, gender, position, rotation, aMaxScale, aMinScale);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefHair COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefStorySinner data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefStorySinner(List<RefStorySinner> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearStorySinner();
		int i = 0;
		foreach(RefStorySinner aSinner in aArray) {
			string storySinnerRefId = aSinner.storySinnerRefId;
			string sinnerName = aSinner.sinnerName;
			string sinnerDesc = aSinner.sinnerDesc;
			// The four stat values and the body numbers are parsed as ints; only dirt is parsed as
			// a float.
			int malice = CommonAPI.parseInt(aSinner.malice);
			int pride = CommonAPI.parseInt(aSinner.pride);
			int greed = CommonAPI.parseInt(aSinner.greed);
			int apathy = CommonAPI.parseInt(aSinner.apathy);
			int height = CommonAPI.parseInt(aSinner.height);
			int weight = CommonAPI.parseInt(aSinner.weight);
			int age = CommonAPI.parseInt(aSinner.age);
			float dirt = CommonAPI.parseFloat(aSinner.dirt);
			string hairRefId = aSinner.hairRefId;
			string gender = aSinner.gender;
			int eyeIndex = CommonAPI.parseInt(aSinner.eyeIndex);
			int mouthIndex = CommonAPI.parseInt(aSinner.mouthIndex);
			int faceHairIndex = CommonAPI.parseInt(aSinner.faceHairIndex);

			aData.addStorySinner(storySinnerRefId, sinnerName, sinnerDesc, malice, pride, greed, apathy, height, weight, age, dirt, hairRefId, gender, eyeIndex, mouthIndex, faceHairIndex);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefStorySinner COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefCutsceneLine data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefCutsceneLine(List<RefCutsceneLine> aArray, List<RefCutsceneAnim> aAnimArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearCutsceneList();
		int i = 0;
		foreach(RefCutsceneLine aLine in aArray) {
			string cutsceneLineRefId = aLine.cutsceneLineRefId;
			string cutsceneSetId = aLine.cutsceneSetId;
			string nextCutsceneLineRefId = aLine.nextCutsceneLineRefId;
			string bgImage = aLine.bgImage;
			string itemImage = aLine.itemImage;
			string bgm = aLine.bgm;
			string sfx = aLine.sfx;
			string movement = aLine.movement;
			// The stat additions become a string-to-int map through the shared helper.
			Dictionary<string, int> playerStatAdd = CommonAPI.convertStringToDictionaryStringInt(aLine.playerStatAdd);
			string showConditionType = aLine.showConditionType;
			float showConditionValue = CommonAPI.parseFloat(aLine.showConditionValue);
			string showConditionString = aLine.showConditionString;
			bool canSkip = bool.Parse(aLine.canSkip);
			bool isSceneChange = bool.Parse(aLine.isSceneChange);
			float autoProceedTime = CommonAPI.parseFloat(aLine.autoProceedTime);
			// Every animation row is scanned once for each line. For example, 100 lines and 500
			// animations cost 50,000 comparisons, all spread over this coroutine's frames.
			List<CutsceneAnim> lineAnimList = makeLineAnimList(aAnimArray, cutsceneLineRefId);
			// The light refIds are split on '#' here, not on '@' as most lists are.
			List<string> cutsceneLightRefIdList = CommonAPI.convertStringToListString(aLine.cutsceneLightRefIdList, '#');
            
			aData.addCutsceneLine(cutsceneLineRefId, cutsceneSetId, nextCutsceneLineRefId, bgImage, itemImage, bgm, sfx, movement, playerStatAdd, showConditionType, showConditionValue, showConditionString, canSkip, isSceneChange, lineAnimList, cutsceneLightRefIdList, autoProceedTime);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefCutsceneLine COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Turns a choice string into hashtables holding text and nextRefId. "Yes#L2@No#L3" gives two
	/// choices. An entry with fewer than two parts is skipped, extra parts are ignored, and an
	/// empty string gives an empty list.
	/// </summary>
	private List<Hashtable> makeCutsceneChoiceList(string aChoiceListString) {
		List<Hashtable> choiceList = new List<Hashtable>();
		if(aChoiceListString != string.Empty) {
			string[] choiceSplit = aChoiceListString.Split('@');
			foreach(string aString in choiceSplit) {
				string[] pairSplit = aString.Split('#');
				if(pairSplit.Length >= 2) {
					Hashtable aChoice = new Hashtable();
					aChoice.Add("text", pairSplit[0]);
					aChoice.Add("nextRefId", pairSplit[1]);
					choiceList.Add(aChoice);
				}
			}
		}
		return choiceList;
	}

	/// <summary>
	/// Builds a new list of every animation whose line refId equals aLineRefId, in array order. If
	/// no animation matches, the list is empty. Rows are matched by exact string equality.
	/// </summary>
	private List<CutsceneAnim> makeLineAnimList(List<RefCutsceneAnim> aArray, string aLineRefId) {
		List<CutsceneAnim> cutsceneAnimList = new List<CutsceneAnim>();
		foreach(RefCutsceneAnim aAnim in aArray) {
			if(aAnim.cutsceneLineRefId == aLineRefId) {
				string cutsceneAnimRefId = aAnim.cutsceneAnimRefId;
				string cutsceneLineRefId = aAnim.cutsceneLineRefId;
				string cutsceneSetId = aAnim.cutsceneSetId;
				string charaId = aAnim.charaId;
				string modelRefId = aAnim.modelRefId;
				// Animation positions are 2D and use ',' as the separator, unlike the ';' used for
				// 3D vectors elsewhere in this class.
				Vector2 startPos = CommonAPI.convertStringToVector2(aAnim.startPos, ',');
				Vector2 endPos = CommonAPI.convertStringToVector2(aAnim.endPos, ',');
				string moveAnimation = aAnim.moveAnimation;
				string moveExpression = aAnim.moveExpression;
				string moveFaceDirection = aAnim.moveFaceDirection;
				float moveDuration = CommonAPI.parseFloat(aAnim.moveDuration);
				string finalAnimation = aAnim.finalAnimation;
				string finalExpression = aAnim.finalExpression;
				string finalFaceDirection = aAnim.finalFaceDirection;
				string lineText = aAnim.lineText;
				string lineStyle = aAnim.lineStyle;
				string speakerName = aAnim.speakerName;
				List<Hashtable> choiceList = makeCutsceneChoiceList(aAnim.choiceList);
				string textPosition = aAnim.textPosition;
				int depth = CommonAPI.parseInt(aAnim.depth);
				CutsceneAnim aCutsceneAnim = new CutsceneAnim(cutsceneAnimRefId, cutsceneLineRefId, cutsceneSetId, charaId, modelRefId, startPos, endPos, moveAnimation, moveExpression, moveFaceDirection, moveDuration, finalAnimation, finalExpression, finalFaceDirection, lineText, lineStyle, speakerName, choiceList, textPosition, depth);
				cutsceneAnimList.Add(aCutsceneAnim);
			}
		}
		return cutsceneAnimList;
	}

	/// <summary>
	/// Coroutine to process RefCutsceneModel data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefCutsceneModel(List<RefCutsceneModel> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearCutsceneModelList();
		int i = 0;
		foreach(RefCutsceneModel aModel in aArray) {
			string cutsceneModelRefId = aModel.cutsceneModelRefId;
			string atlasSet = aModel.atlasSet;
			string matPrefix = aModel.matPrefix;
			int eyeIndex = CommonAPI.parseInt(aModel.eyeIndex);
			int mouthIndex = CommonAPI.parseInt(aModel.mouthIndex);
			int faceHairIndex = CommonAPI.parseInt(aModel.faceHairIndex);
			string armTexture = aModel.armTexture;
			string legTexture = aModel.legTexture;
			string bodyTexture = aModel.bodyTexture;
			string faceAttach = aModel.faceAttach;

			// Each of the three attach positions must be an x;y;z triple.
			string[] faceAttachPosSplit = aModel.faceAttachPos.Split(';');
			Vector3 faceAttachPos = new Vector3(CommonAPI.parseFloat(faceAttachPosSplit[0]), CommonAPI.parseFloat(faceAttachPosSplit[1]), CommonAPI.parseFloat(faceAttachPosSplit[2]));

			// The outline flags are parsed with bool.Parse, so each must read True or False.
			bool faceAttachOutline = bool.Parse(aModel.faceAttachOutline);
			string headAttach = aModel.headAttach;

			string[] headAttachPosSplit = aModel.headAttachPos.Split(';');
			Vector3 headAttachPos = new Vector3(CommonAPI.parseFloat(headAttachPosSplit[0]), CommonAPI.parseFloat(headAttachPosSplit[1]), CommonAPI.parseFloat(headAttachPosSplit[2]));

			bool headAttachOutline = bool.Parse(aModel.headAttachOutline);
			string bodyAttach = aModel.bodyAttach;

			string[] bodyAttachPosSplit = aModel.bodyAttachPos.Split(';');
			Vector3 bodyAttachPos = new Vector3(CommonAPI.parseFloat(bodyAttachPosSplit[0]), CommonAPI.parseFloat(bodyAttachPosSplit[1]), CommonAPI.parseFloat(bodyAttachPosSplit[2]));

			bool bodyAttachOutline = bool.Parse(aModel.bodyAttachOutline);
			string folderName = aModel.folderName;
			float heightBS = CommonAPI.parseFloat(aModel.heightBS);
			float weightBS = CommonAPI.parseFloat(aModel.weightBS);
			int idleVar = CommonAPI.parseInt(aModel.idleVar);

			aData.addCutsceneModel(cutsceneModelRefId, atlasSet, matPrefix, eyeIndex, mouthIndex, faceHairIndex, armTexture, legTexture, bodyTexture, faceAttach, faceAttachPos, faceAttachOutline, headAttach, headAttachPos, headAttachOutline, bodyAttach, bodyAttachPos, bodyAttachOutline, folderName, heightBS, weightBS, idleVar);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefCutsceneModel COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefCutsceneLight data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefCutsceneLight(List<RefCutsceneLight> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearCutsceneLightList();
		int i = 0;
		foreach(RefCutsceneLight aLight in aArray) {
			string cutsceneLightRefId = aLight.cutsceneLightRefId;
			string lightType = aLight.lightType;

			string[] lightPosSplit = aLight.lightPos.Split(';');
			Vector3 lightPos = new Vector3(CommonAPI.parseFloat(lightPosSplit[0]), CommonAPI.parseFloat(lightPosSplit[1]), CommonAPI.parseFloat(lightPosSplit[2]));

			string[] lightRotationSplit = aLight.lightRotation.Split(';');
			Vector3 lightRotation = new Vector3(CommonAPI.parseFloat(lightRotationSplit[0]), CommonAPI.parseFloat(lightRotationSplit[1]), CommonAPI.parseFloat(lightRotationSplit[2]));
			string lightColor = aLight.lightColor;
			string lightModListString = aLight.lightMod;
			// Light modifiers have the form name#value, with a missing value stored as 0.
			// "A#0.5@B" gives {A: 0.5, B: 0}, while a repeated name makes Add throw.
			Dictionary<string, float> lightMod = new Dictionary<string, float>();
			if(lightModListString != string.Empty) {
				string[] lightModListSplit = lightModListString.Split('@');
				foreach(string aListString in lightModListSplit) {
					string[] modInfo = aListString.Split('#');
					string modName = modInfo[0];
					float val = 0;
					if(modInfo.Length > 1) {
						val = CommonAPI.parseFloat(modInfo[1]);
					}
					lightMod.Add(modName, val);
				}
			}

			aData.addCutsceneLight(cutsceneLightRefId, lightType, lightPos, lightRotation, lightColor, lightMod);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefCutsceneLight COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefTutorial data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefTutorial(List<RefTutorial> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearTutorialList();
		int i = 0;
		foreach(RefTutorial aTutorial in aArray) {
			string tutorialRefId = aTutorial.tutorialRefId;
			string tutorialSetRefId = aTutorial.tutorialSetRefId;
			int tutorialOrderIndex = CommonAPI.parseInt(aTutorial.tutorialOrderIndex);
			string tutorialText = aTutorial.tutorialText;
			string nextInstruction = aTutorial.nextInstruction;
			string charaTexturePath = aTutorial.charaTexturePath;
			// The text position is a two-part x;y value.
			string[] textPosSplit = aTutorial.textPos.Split(';');
			Vector2 textPos = new Vector2(CommonAPI.parseFloat(textPosSplit[0]), CommonAPI.parseFloat(textPosSplit[1]));
			bool showUIArrow = bool.Parse(aTutorial.showUIArrow);
			string uiArrowAnchor = aTutorial.uiArrowAnchor;
			string[] uiArrowRelativePosSplit = aTutorial.uiArrowRelativePos.Split(';');
			Vector2 uiArrowRelativePos = new Vector2(CommonAPI.parseFloat(uiArrowRelativePosSplit[0]), CommonAPI.parseFloat(uiArrowRelativePosSplit[1]));
			// Each hit box field needs four ';' parts: the first two give the scale and the last
			// two the offset. "2;1;0.5;-0.5" gives scale (2, 1) and offset (0.5, -0.5).
			string[] uiArrowHitBoxScaleSplit = aTutorial.uiArrowHitBoxScale.Split(';');
			Vector2 uiArrowHitBoxScale = new Vector2(CommonAPI.parseFloat(uiArrowHitBoxScaleSplit[0]), CommonAPI.parseFloat(uiArrowHitBoxScaleSplit[1]));
			Vector2 uiArrowHitBoxOffset = new Vector2(CommonAPI.parseFloat(uiArrowHitBoxScaleSplit[2]), CommonAPI.parseFloat(uiArrowHitBoxScaleSplit[3]));
			bool showFieldArrow = bool.Parse(aTutorial.showFieldArrow);
			string fieldArrowAnchor = aTutorial.fieldArrowAnchor;
			string[] fieldArrowHitBoxScaleSplit = aTutorial.fieldArrowHitBoxScale.Split(';');
			Vector2 fieldArrowHitBoxScale = new Vector2(CommonAPI.parseFloat(fieldArrowHitBoxScaleSplit[0]), CommonAPI.parseFloat(fieldArrowHitBoxScaleSplit[1]));
			Vector2 fieldArrowHitBoxOffset = new Vector2(CommonAPI.parseFloat(fieldArrowHitBoxScaleSplit[2]), CommonAPI.parseFloat(fieldArrowHitBoxScaleSplit[3]));
			bool showFrame = bool.Parse(aTutorial.showFrame);
			string frameAnchor = aTutorial.frameAnchor;
			// The frame position and frame scale are each two-part x;y values.
			string[] frameRelativePosSplit = aTutorial.frameRelativePos.Split(';');
			Vector2 frameRelativePos = new Vector2(CommonAPI.parseFloat(frameRelativePosSplit[0]), CommonAPI.parseFloat(frameRelativePosSplit[1]));
			string[] frameScaleSplit = aTutorial.frameScale.Split(';');
			Vector2 frameScale = new Vector2(CommonAPI.parseFloat(frameScaleSplit[0]), CommonAPI.parseFloat(frameScaleSplit[1]));

			aData.addTutorial(tutorialRefId, tutorialSetRefId, tutorialOrderIndex, tutorialText, nextInstruction, charaTexturePath, textPos, showUIArrow, uiArrowAnchor, uiArrowRelativePos, uiArrowHitBoxScale, uiArrowHitBoxOffset, showFieldArrow, fieldArrowAnchor, fieldArrowHitBoxScale, fieldArrowHitBoxOffset, showFrame, frameAnchor, frameRelativePos, frameScale);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefTutorial COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefAchievement data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefAchievement(List<RefAchievement> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearGameAchievement();
		int i = 0;
		foreach(RefAchievement aAch in aArray) {
			string refId = aAch.achievementRefId;
			// The achievement's external id is stored as a plain string next to its condition,
			// count and check text.
			string steamId = aAch.steamId;
			string successCondition = aAch.successCondition;
			int reqCount = CommonAPI.parseInt(aAch.reqCount);
			string checkString = aAch.checkString;
			bool globalCheck = bool.Parse(aAch.globalCheck);
			string achDesc = aAch.achievementDesc;

			aData.addGameAchievement(refId, steamId, successCondition, reqCount, checkString, globalCheck, achDesc);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefAchievement COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefGameConstant data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefGameConstant(List<RefGameConstant> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearConstant();
		int i = 0;
		foreach(RefGameConstant aConstant in aArray) {
			string lookUpKey = aConstant.lookUpKey;
			string value = aConstant.value;

			// Constants are stored as raw key and value strings. Any typed reading happens in the
			// store or in code that uses it.
			aData.addConstant(lookUpKey, value);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefGameConstant COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefText data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefText(List<RefText> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearText();
		int i = 0;
		foreach(RefText aText in aArray) {
			string textRefId = aText.textRefId;
			string reference = aText.reference;
			string text = aText.text;

			// Text rows store their refId, reference and text as given.
			aData.addText(textRefId, reference, text);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefText COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefRandomText data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefRandomText(List<RefRandomText> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearRandomTextList();
		int i = 0;
		foreach(RefRandomText aText in aArray) {
			string randomTextRefId = aText.randomTextRefId;
			string setId = aText.setId;
			string text = aText.text;

			// Random text rows are grouped by set id and stored as given.
			aData.addRandomText(randomTextRefId, setId, text);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefRandomText COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefLogoPart data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefLogoPart(List<RefLogoPart> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearLogoPartList();
		int i = 0;
		foreach(RefLogoPart aLogoPart in aArray) {
			string logoPartRefId = aLogoPart.logoPartRefId;
			string unlockMode = aLogoPart.unlockMode;
			int unlockValue = CommonAPI.parseInt(aLogoPart.unlockValue);
			string assetName = aLogoPart.assetName;

			aData.addLogoPart(logoPartRefId, unlockMode, unlockValue, assetName);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}

		// After all logo parts exist, the ones whose unlock mode is "PRESET" are handed to the
		// player. This runs on every load, before the done count is raised.
		PlayerV3 player = gameV3.getPlayer();
		List<LogoPart> presetParts = aData.getLogoPartsByUnlockMode("PRESET");
		player.AddLogoPartsRange(presetParts, false);

		CommonAPI.debug("processRefLogoPart COMPLETED");
		coroutineCheckDone++;
		checkCoroutine();
	}

	/// <summary>
	/// Coroutine to process RefSettings data.
	/// </summary>
	/// <param name="aArray">A array.</param>
	private IEnumerator processRefSettings(List<RefSettings> aArray) {
		coroutineCheckStart++;
		GameDataV3 aData = gameV3.getGameData();
		aData.clearSettings();
		int i = 0;
		foreach(RefSettings aSettings in aArray) {
			// keyShortcutRefId takes the settingsRefId field and is passed on as the setting's
			// refId.
			string keyShortcutRefId = aSettings.settingsRefId;
			string settingName = aSettings.settingName;
			string settingDesc = aSettings.settingDesc;
			string settingPage = aSettings.settingPage;
			string settingType = aSettings.settingType;
			string playerPrefName = aSettings.playerPrefName;
			string defaultValue = aSettings.defaultValue;
			string settingCategory = aSettings.settingCategory;
			// canBeChanged must read True or False, or the settings table stops here.
			bool canBeChanged = bool.Parse(aSettings.canBeChanged);

			aData.addSettings(keyShortcutRefId, settingName, settingDesc, settingPage, settingType, playerPrefName, defaultValue, settingCategory, canBeChanged);
			i++;
			if(i % 20 == 0 && i != 0) {
				yield return null;
			}
		}
		CommonAPI.debug("processRefSettings COMPLETED");

		coroutineCheckDone++;
		checkCoroutine();
	}
	#endregion

	#region INTERNAL METHODS
	/// <summary>
	/// Maps the language to a Resources asset name. Any language not listed, including the blank
	/// value, falls back to the same name as English.
	/// </summary>
	private string getFileNameByLanguage(LanguageType aLang) {
		switch(aLang) {
			case LanguageType.kLanguageTypeEnglish:
				return "HPHPREFDATA";
			case LanguageType.kLanguageTypeJap:
				return "HPHPREFDATA_JAP"; 
			case LanguageType.kLanguageTypeRussia:
				return "HPHPREFDATA_RUS"; 
			case LanguageType.kLanguageTypeFrench:
				return "HPHPREFDATA_FRE"; 
			case LanguageType.kLanguageTypeGermany:
				return "HPHPREFDATA_GER"; 
			case LanguageType.KLanguageTypePolish:
				return "HPHPREFDATA_POL";
			case LanguageType.kLanguageTypeSimChinese:
				return "HPHPREFDATA_SIMCHI"; 
			case LanguageType.kLanguageTypeTradChinese:
				return "HPHPREFDATA_TRADCHI"; 
		}
		return "HPHPREFDATA";
	}

	/// <summary>
	/// Called at the end of each table coroutine. It sets progress to done divided by started, so 9
	/// finished out of 17 started gives about 0.53. The started count is at least 1 whenever this
	/// runs, so the division is never by zero.
	/// </summary>
	private void checkCoroutine() {
		loadingController.updateMaxProgress((float)coroutineCheckDone / (float)coroutineCheckStart);
		// Does nothing further until all coroutines have been started, so completion cannot be
		// signalled while later tables are still being queued.
		if(allRefDataCoroutineStart) {
			CommonAPI.debug("Coroutine started: " + coroutineCheckStart);
			CommonAPI.debug("Coroutine Done: " + coroutineCheckDone);
			// The language-loading panel is optional: it is told to finish only if it is present
			// and every started coroutine is done.
			if(GameObject.Find("Panel_LoadingLanguage") != null && coroutineCheckDone >= coroutineCheckStart) {
				GameObject.Find("Panel_LoadingLanguage").GetComponent<GUILoadLanguageController>().finishLoading();
			}
			// The dropdowns are refreshed only after every table is done, because they read deity
			// and ingredient data. This requires an active object named "Panel_HellFieldProtoV3".
			if(coroutineCheckDone >= coroutineCheckStart) {
				GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().setDeityDropdown();
				GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().setIngredientDropdown();
			}
		}
	}

    /// <summary>
    /// Returns true only while a load has started coroutines and not all of them have finished. For
    /// example, 34 started and 30 done gives true, while 0 started gives false.
    /// </summary>
    public bool checkShowLoadingScreen() {
        if (coroutineCheckStart > 0 && coroutineCheckDone < coroutineCheckStart) {
            return true;
        }
        return false;
    }
	#endregion
}
