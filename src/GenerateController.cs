/*
 * Builds a random action, target and motive from the game data and shows the result in a label, or
 * runs a bulk check of that process. Picks are chained: each one is drawn at random from a list
 * filtered so it shares at least one type tag with what was picked before. generateSin drives this
 * from three semicolon-separated inputs and uses a separate chain order for each combination of
 * filled inputs. generatorTest runs 1000 unconstrained trials, collects a text block for each
 * failing trial in resultErrorString, and writes that text to a file. Awake must run first,
 * because every other method relies on the references it stores.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

public class GenerateController : MonoBehaviour {
	/// <summary>
	/// Scene references filled in Awake; gameData is read once there and supplies every list and
	/// ref-id lookup used below.
	/// </summary>
	private GameV3 game;
	private GameDataV3 gameData;
	private CommonScreenObject commonScreenObject;

	/// <summary>
	/// Input boxes found by child path under this object; generateSin reads a UIInput component
	/// from each one.
	/// </summary>
	private GameObject actionInput;
	private GameObject targetInput;
	private GameObject motiveInput;
	/// <summary>
	/// Collects the error blocks written by createErrorLog and the final count from generatorTest.
	/// Only Awake clears it, so a second test run in the same session keeps the first run's text.
	/// </summary>
	private string resultErrorString;
	// Use this for initialization
	void Awake () {
		// Looks up scene objects by name, so objects named "Game" and "CommonScreenObject" must
		// exist, along with the child paths below, when this component wakes.
		game = GameObject.Find("Game").GetComponent<GameV3>();
		gameData = game.getGameData();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		actionInput = commonScreenObject.findChild(this.gameObject, "GenerateRoot/InputRoot/ActionInputRoot/ActionInput").gameObject;
		targetInput = commonScreenObject.findChild(this.gameObject, "GenerateRoot/InputRoot/TargetInputRoot/TargetInput").gameObject;
		motiveInput = commonScreenObject.findChild(this.gameObject, "GenerateRoot/InputRoot/MotiveInputRoot/MotiveInput").gameObject;
		resultErrorString = string.Empty;
	}
	
	/// <summary>
	/// Routes button clicks by the clicked object's name; a name matching neither case does
	/// nothing.
	/// </summary>
	public void processClick (GameObject aObj) {
		switch (aObj.name) {
			case "GenerateButton":
				generateSin();
				break;
			case "GenerateTestButton":
				generatorTest();
				break;
		}
	}

	/// <summary>
	/// Runs 1000 random trials that follow the same action, then target, then motive chain as the
	/// no-input case of generateSin. The only difference is that it starts from the full lists, not
	/// from lists filtered by user input.
	/// </summary>
	private void generatorTest() {
		GameObject.Find("GenerateResultText").GetComponent<UILabel>().text = "WAITING";
		GameObject.Find("GenerateResultText").GetComponent<UILabel>().color = Color.red;
		// Every child UIButton is disabled for the run and re-enabled after the loop finishes.
		foreach(UIButton go in this.GetComponentsInChildren<UIButton>()) {
			go.isEnabled = false;
		}
		// Unfiltered lists straight from gameData; each trial narrows copies of them and never
		// changes these lists.
		List<GameAction> actionList = gameData.getActionList();
		List<Target> targetList = gameData.getTargetList();
		List<Motive> motiveList = gameData.getMotiveList();
		List<Adjective> adjectList = gameData.getAdjectiveList();
		List<GameAction> filteredActListByMotive = new List<GameAction>();
		List<Target> filteredTargetListByMotive = new List<Target>();
		List<Adjective> filteredAdjctListByMotive = new List<Adjective>();
		List<Motive> filteredMotListByMotive = new List<Motive>();
		GameAction aAction = new GameAction();
		Target aTarget = new Target();
		Adjective aAdjective = new Adjective();
		Motive aMotive = new Motive();
		int errors = 0;

		// Each trial stops at the first empty filtered list, appends a block through
		// createErrorLog, and moves to the next trial with continue.
		for (int i = 0; i < 1000; i++) {
			if (actionList.Count ==  0) {
				// With no actions at all, every one of the 1000 trials takes this path.
				createErrorLog("action", string.Empty, string.Empty, string.Empty, string.Empty);
				continue;
			}
			aAction = actionList[chooseRandomIndex(actionList.Count)];
			// A target qualifies only if it shares a target type and an action type with the
			// chosen action.
			filteredTargetListByMotive = filterTargetByAction(targetList, aAction); 
			if (filteredTargetListByMotive.Count == 0) {
				createErrorLog("target", aAction.getActionRefId(), string.Empty, string.Empty, string.Empty);
				continue;
			}
			aTarget = filteredTargetListByMotive[chooseRandomIndex(filteredTargetListByMotive.Count)];
			// A motive qualifies only if it shares a target type with the chosen target and an
			// action type with the chosen action.
			filteredMotListByMotive = filterMotiveByActionAndTarget(motiveList, aAction, aTarget);
			if (filteredMotListByMotive.Count == 0) {
				createErrorLog("motive", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), string.Empty);
				continue;
			}
			aMotive = filteredMotListByMotive[chooseRandomIndex(filteredMotListByMotive.Count)];
			// Counts trials that reached a motive. The number reported below is 1000 minus this
			// count, so 970 completed trials report 30, which is the number of trials that hit a
			// continue.
			errors += 1;
		}

		foreach(UIButton go in this.GetComponentsInChildren<UIButton>()) {
			go.isEnabled = true;
		}
		// Places the count after all the appended error blocks.
		resultErrorString += " " + (1000  - errors).ToString();
		// The relative path resolves against the process working directory.
		string path = "sentenceGeneratorError.txt";
		// An existing file is overwritten with the text as-is; a new file gets the text plus a
		// trailing line break from WriteLine.
		if (File.Exists(path)) {
			File.WriteAllText(path, resultErrorString);
		}
		else {
			StreamWriter sw = File.CreateText(path);
			sw.WriteLine(resultErrorString);
			sw.Close();
		}
		GameObject.Find("GenerateResultText").GetComponent<UILabel>().text = "COMPLETE " + (1000  - errors).ToString() + " ERRORS ENCOUNTERED";
		GameObject.Find("GenerateResultText").GetComponent<UILabel>().color = Color.green;
	}

	/// <summary>
	/// Reads the three inputs and picks a branch by which of them are non-empty, eight combinations
	/// in all. In each branch the first pick is filtered by the user's types, and later picks must
	/// also match the earlier picks. Any empty list sends the current picks to handleError and
	/// returns before displayResult. No adjective is chosen here.
	/// </summary>
	private void generateSin () {
		// Intersect compares strings with default case-sensitive equality, so the input is
		// uppercased before it is matched against type tags such as "NAMED".
		string rawActionInput = CommonAPI.toUpper(actionInput.GetComponent<UIInput>().value);
		string rawTargetInput = CommonAPI.toUpper(targetInput.GetComponent<UIInput>().value);
		string rawMotiveInput = CommonAPI.toUpper(motiveInput.GetComponent<UIInput>().value);
		// create arrays of the separate inputs (split by ;)
		List<string> actionInputArr = CommonAPI.convertStringToListString(rawActionInput, ';');
		// Each list comes from gameData filtered by the requested type strings. The branches below
		// narrow these lists further; they do not re-query gameData.
		List<string> targetInputArr = CommonAPI.convertStringToListString(rawTargetInput, ';');
		List<string> motiveInputArr = CommonAPI.convertStringToListString(rawMotiveInput, ';');
		// generate list of viable action, target, and motives based upon raw inputs
		List<GameAction> filteredActListByMotive = gameData.filterActionListByActionTypeList(actionInputArr);
		List<Target> filteredTargetListByMotive = gameData.filterTargetListByTargetTypeList(targetInputArr);
		List<Motive> filteredMotListByMotive = gameData.filterMotiveListByMotiveTypeList(motiveInputArr);
		List<Adjective> filteredAdjctListByMotive;

		// start target generation
		GameAction aAction = new GameAction();
		// Placeholder objects stand in until a pick replaces them, so error reports can show ids
		// for picks not yet made. aAdjective is never replaced in this method.
		Target aTarget = new Target();
		Adjective aAdjective = new Adjective();
		Motive aMotive = new Motive();

		// With nothing requested, the chain starts at a random action, then a matching target,
		// then a motive matching both.
		if (actionInputArr.Count == 0 && targetInputArr.Count == 0 && motiveInputArr.Count == 0) { // NONE
			if (filteredActListByMotive.Count == 0) {
				handleError("action", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aAction = filteredActListByMotive[chooseRandomIndex(filteredActListByMotive.Count)];
			filteredTargetListByMotive = filterTargetByAction(filteredTargetListByMotive, aAction); 
			if (filteredTargetListByMotive.Count == 0) {
				handleError("target", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aTarget = filteredTargetListByMotive[chooseRandomIndex(filteredTargetListByMotive.Count)];
			filteredMotListByMotive = filterMotiveByActionAndTarget(filteredMotListByMotive, aAction, aTarget);
			if (filteredMotListByMotive.Count == 0) {
				handleError("motive", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aMotive = filteredMotListByMotive[chooseRandomIndex(filteredMotListByMotive.Count)];
		}
		else if (actionInputArr.Count == 0 && targetInputArr.Count == 0 && motiveInputArr.Count != 0) { // 1 - motive only
			if (filteredMotListByMotive.Count == 0) {
				handleError("motive", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aMotive = filteredMotListByMotive[chooseRandomIndex(filteredMotListByMotive.Count)];
			filteredActListByMotive = filterActionByMotive(filteredActListByMotive, aMotive);
			if (filteredActListByMotive.Count == 0) {
				handleError("action", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aAction = filteredActListByMotive[chooseRandomIndex(filteredActListByMotive.Count)];
			filteredTargetListByMotive = filterTargetByAction(filteredTargetListByMotive, aAction);
			if (filteredTargetListByMotive.Count == 0) {
				handleError("target", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aTarget = filteredTargetListByMotive[chooseRandomIndex(filteredTargetListByMotive.Count)];
		}
		else if (actionInputArr.Count == 0 && targetInputArr.Count != 0 && motiveInputArr.Count == 0) { // 2 - Target only;
			if (filteredTargetListByMotive.Count == 0) {
				handleError("target", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aTarget = filteredTargetListByMotive[chooseRandomIndex(filteredTargetListByMotive.Count)];
			filteredActListByMotive = filterActionByTarget(filteredActListByMotive, aTarget);
			if (filteredActListByMotive.Count == 0) {
				handleError("action", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aAction = filteredActListByMotive[chooseRandomIndex(filteredActListByMotive.Count)];
			filteredMotListByMotive = filterMotiveByActionAndTarget(filteredMotListByMotive, aAction, aTarget);
			if (filteredMotListByMotive.Count == 0) {
				handleError("motive", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aMotive = filteredMotListByMotive[chooseRandomIndex(filteredMotListByMotive.Count)];
		}
		else if (actionInputArr.Count != 0 && targetInputArr.Count == 0 && motiveInputArr.Count == 0) { // 3 - Action only
			if (filteredActListByMotive.Count == 0) {
				handleError("action", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aAction = filteredActListByMotive[chooseRandomIndex(filteredActListByMotive.Count)];
			filteredTargetListByMotive = filterTargetByAction(filteredTargetListByMotive, aAction);
			if (filteredTargetListByMotive.Count == 0) {
				handleError("target", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aTarget = filteredTargetListByMotive[chooseRandomIndex(filteredTargetListByMotive.Count)];
			filteredMotListByMotive = filterMotiveByActionAndTarget(filteredMotListByMotive, aAction, aTarget);
			if (filteredMotListByMotive.Count == 0) {
				handleError("motive", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aMotive = filteredMotListByMotive[chooseRandomIndex(filteredMotListByMotive.Count)];
		}
		else if (actionInputArr.Count == 0 && targetInputArr.Count != 0 && motiveInputArr.Count != 0) { // 4 - Target + Motive
			filteredMotListByMotive =  filterMotiveByMotiveTypeAndTargetType(filteredMotListByMotive, motiveInputArr, targetInputArr);
			if (filteredMotListByMotive.Count == 0) {
				handleError("motive", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aMotive = filteredMotListByMotive[chooseRandomIndex(filteredMotListByMotive.Count)];
			filteredTargetListByMotive = filterTargetByMotiveAndTargetType(filteredTargetListByMotive, aMotive, targetInputArr);
			if (filteredTargetListByMotive.Count == 0) {
				handleError("target", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aTarget = filteredTargetListByMotive[chooseRandomIndex(filteredTargetListByMotive.Count)];
			filteredActListByMotive = filterActionByMotiveAndTarget(filteredActListByMotive, aMotive, aTarget);
			if (filteredActListByMotive.Count == 0) {
				handleError("action", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aAction = filteredActListByMotive[chooseRandomIndex(filteredActListByMotive.Count)];
		}
		else if (actionInputArr.Count != 0 && targetInputArr.Count == 0 && motiveInputArr.Count != 0) { // 5 - Action + Motive
			filteredMotListByMotive =  filterMotiveByMotiveTypeAndActionType(filteredMotListByMotive, motiveInputArr, actionInputArr);
			if (filteredMotListByMotive.Count == 0) {
				handleError("motive", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aMotive = filteredMotListByMotive[chooseRandomIndex(filteredMotListByMotive.Count)];
			filteredActListByMotive = filterActionByMotiveAndActionType(filteredActListByMotive, aMotive, actionInputArr);
			if (filteredActListByMotive.Count == 0) {
				handleError("action", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aAction = filteredActListByMotive[chooseRandomIndex(filteredActListByMotive.Count)];
			filteredTargetListByMotive = filterTargetByMotiveAndAction(filteredTargetListByMotive, aMotive, aAction);
			if (filteredTargetListByMotive.Count == 0) {
				handleError("target", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aTarget = filteredTargetListByMotive[chooseRandomIndex(filteredTargetListByMotive.Count)];
		}
		else if (actionInputArr.Count != 0 && targetInputArr.Count != 0 && motiveInputArr.Count == 0) { // 6 - Action + Target
			filteredActListByMotive =  filterActionByActionTypeAndTargetType(filteredActListByMotive, actionInputArr, targetInputArr);
			if (filteredActListByMotive.Count == 0) {
				handleError("action", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aAction = filteredActListByMotive[chooseRandomIndex(filteredActListByMotive.Count)];
			filteredTargetListByMotive = filterTargetByActionAndTargetType(filteredTargetListByMotive, aAction, targetInputArr);
			if (filteredTargetListByMotive.Count == 0) {
				handleError("target", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aTarget = filteredTargetListByMotive[chooseRandomIndex(filteredTargetListByMotive.Count)];
			filteredMotListByMotive = filterMotiveByActionAndTarget(filteredMotListByMotive, aAction, aTarget);
			if (filteredMotListByMotive.Count == 0) {
				handleError("motive", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aMotive = filteredMotListByMotive[chooseRandomIndex(filteredMotListByMotive.Count)];
		}
		else if (actionInputArr.Count != 0 && targetInputArr.Count != 0 && motiveInputArr.Count != 0) { // 7 - All
			filteredMotListByMotive =  filterMotiveByAllTypes(filteredMotListByMotive, actionInputArr, targetInputArr, motiveInputArr);
			if (filteredMotListByMotive.Count == 0) {
				handleError("motive", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aMotive = filteredMotListByMotive[chooseRandomIndex(filteredMotListByMotive.Count)];
			filteredActListByMotive = filterActionByMotiveAndOtherType(filteredActListByMotive, aMotive, actionInputArr, targetInputArr);
			if (filteredActListByMotive.Count == 0) {
				handleError("action", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
				
			}
			aAction = filteredActListByMotive[chooseRandomIndex(filteredActListByMotive.Count)];
			filteredTargetListByMotive = filterTargetByMotiveAndActionAndTargetType(filteredTargetListByMotive, aMotive, aAction, targetInputArr);
			if (filteredTargetListByMotive.Count == 0) {
				handleError("target", aAction.getActionRefId(), aTarget.getTargetRefId(), aAdjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
				return;
			}
			aTarget = filteredTargetListByMotive[chooseRandomIndex(filteredTargetListByMotive.Count)];
		}
		
		// Reached only when a branch finishes without returning; the eight conditions cover every
		// combination of empty and non-empty inputs, so exactly one branch runs.
		displayResult(aAction, aTarget, aAdjective, aMotive);
	}



	/// <summary>
	/// Range with int arguments excludes its upper bound, so the result falls in 0 to listCount
	/// minus 1. Every caller checks for an empty list first, because a count of 0 would yield index
	/// 0 and the indexing would fail.
	/// </summary>
	private int chooseRandomIndex(int listCount) {
		return UnityEngine.Random.Range(0, listCount);
	}

	// ========================= [ FILTER MOTIVE ] ========================= 

	private List<Motive> filterMotiveByActionAndTarget(List<Motive> aMotiveList, GameAction aAction, Target aTarget) {
		// Each filter below builds a new list and leaves its input untouched. An item passes when
		// each of its tag lists shares at least one string with the given list, using LINQ
		// Intersect followed by Any. An empty list on either side makes that check fail.
		List<Motive> result = new List<Motive>();
		foreach(Motive aMote in aMotiveList) {
			if(aMote.getTargetTypeList().Intersect(aTarget.getTargetTypeList()).Any()) {
				if(aMote.getActionTypeList().Intersect(aAction.getActionTypeList()).Any()) {
					result.Add(aMote);
				}
			}
		}
		return result;
	}

	private List<Motive> filterMotiveByMotiveTypeAndTargetType(List<Motive> aMotiveList, List<string> aMotiveTypeList, List<string> aTargetTypeList) {
		// Keeps motives that share at least one tag with both requested lists, the target types
		// and the motive types.
		List<Motive> result = new List<Motive>();
		foreach(Motive aMote in aMotiveList) {
			if(aMote.getTargetTypeList().Intersect(aTargetTypeList).Any()) {
				if(aMote.getMotiveTypeList().Intersect(aMotiveTypeList).Any()) {
					result.Add(aMote);
				}
			}
		}
		return result;
	}

	private List<Motive> filterMotiveByMotiveTypeAndActionType(List<Motive> aMotiveList, List<string> aMotiveTypeList, List<string> aActionTypeList) {
		// Same as the filter above, but checks requested action types in place of target types.
		List<Motive> result = new List<Motive>();
		foreach(Motive aMote in aMotiveList) {
			if(aMote.getActionTypeList().Intersect(aActionTypeList).Any()) {
				if(aMote.getMotiveTypeList().Intersect(aMotiveTypeList).Any()) {
					result.Add(aMote);
				}
			}
		}
		return result;
	}

	private List<Motive> filterMotiveByAllTypes(List<Motive> aMotiveList, List<string> aActionTypeList, List<string> aTargetTypeList, List<string> aMotiveTypeList) {
		// A motive passes only if its action, motive and target tag lists each overlap the
		// matching requested list.
		List<Motive> result = new List<Motive>();
		foreach(Motive aMote in aMotiveList) {
			if(aMote.getActionTypeList().Intersect(aActionTypeList).Any()) {
				if(aMote.getMotiveTypeList().Intersect(aMotiveTypeList).Any()) {
					if(aMote.getTargetTypeList().Intersect(aTargetTypeList).Any()) {
						result.Add(aMote);
					}
				}
			}
		}
		return result;
	}


	private List<GameAction> filterActionByMotive(List<GameAction> aActionList, Motive aMotive) {
		// Keeps actions that share a target type and an action type with the chosen motive.
		List<GameAction> result = new List<GameAction>();
		foreach(GameAction aA in aActionList) {
			if(aA.getTargetTypeList().Intersect(aMotive.getTargetTypeList()).Any()) {
				if(aA.getActionTypeList().Intersect(aMotive.getActionTypeList()).Any()) {
					result.Add(aA);
				}
			}
		}
		return result;
	}
	
	private List<GameAction> filterActionByMotiveAndTarget(List<GameAction> aActionList, Motive aMotive, Target aTarget) {
		// The target types are compared with the chosen target, and the action types with the
		// chosen motive.
		List<GameAction> result = new List<GameAction>();
		foreach(GameAction aA in aActionList) {
			if(aA.getTargetTypeList().Intersect(aTarget.getTargetTypeList()).Any()) {
				if(aA.getActionTypeList().Intersect(aMotive.getActionTypeList()).Any()) {
					result.Add(aA);
				}
			}
		}
		return result;
	}

	private List<GameAction> filterActionByTarget(List<GameAction> aActionList, Target aTarget) {
		// Both tag lists of the action are compared with the chosen target's lists, so Target must
		// carry action types as well as target types.
		List<GameAction> result = new List<GameAction>();
		foreach(GameAction aA in aActionList) {
			if(aA.getTargetTypeList().Intersect(aTarget.getTargetTypeList()).Any()) {
				if(aA.getActionTypeList().Intersect(aTarget.getActionTypeList()).Any()) {
					result.Add(aA);
				}
			}
		}
		return result;
	}

	private List<GameAction> filterActionByMotiveAndActionType(List<GameAction> aActionList, Motive aMotive, List<string> aActionTypeList) {
		// Only action types are tested here, once against the motive and once against the request;
		// target types are not checked at this step.
		List<GameAction> result = new List<GameAction>();
		foreach(GameAction aA in aActionList) {
			if(aA.getActionTypeList().Intersect(aMotive.getActionTypeList()).Any()) {
				if(aA.getActionTypeList().Intersect(aActionTypeList).Any()) {
					result.Add(aA);
				}
			}
		}
		return result;
	}

	private List<GameAction> filterActionByMotiveAndOtherType(List<GameAction> aActionList, Motive aMotive, List<string> aActionTypeList, List<string> aTargetTypeList) {
		// The requested target types are matched against the action's own target types, because
		// the target has not been picked yet.
		List<GameAction> result = new List<GameAction>();
		foreach(GameAction aA in aActionList) {
			if(aA.getActionTypeList().Intersect(aMotive.getActionTypeList()).Any()) {
				if(aA.getActionTypeList().Intersect(aActionTypeList).Any()) {
					if(aA.getTargetTypeList().Intersect(aTargetTypeList).Any()) {
						result.Add(aA);
					}
				}
			}
		}
		return result;
	}

	private List<GameAction> filterActionByActionTypeAndTargetType(List<GameAction> aActionList, List<string> aActionTypeList, List<string> aTargetTypeList) {
		// Uses only requested type strings, so it can be the first step of a chain.
		List<GameAction> result = new List<GameAction>();
		foreach(GameAction aA in aActionList) {
			if(aA.getTargetTypeList().Intersect(aTargetTypeList).Any()) {
				if(aA.getActionTypeList().Intersect(aActionTypeList).Any()) {
					result.Add(aA);
				}
			}
		}
		return result;
	}

	private List<Target> filterTargetByAction(List<Target> aTargetList, GameAction aAction) {
		// Keeps targets whose target types and action types both overlap those of the chosen
		// action.
		List<Target> result = new List<Target>();
		foreach(Target aT in aTargetList) {
			if(aT.getTargetTypeList().Intersect(aAction.getTargetTypeList()).Any()) {
				if(aT.getActionTypeList().Intersect(aAction.getActionTypeList()).Any()) {
					result.Add(aT);
				}
			}
		}
		return result;
	}

	private List<Target> filterTargetByMotiveAndTargetType(List<Target> aTargetList, Motive aMotive, List<string> aTargetTypeList) {
		// Both checks run on the target's own target types: one against the motive's tags and one
		// against the requested tags.
		List<Target> result = new List<Target>();
		foreach(Target aT in aTargetList) {
			if(aT.getTargetTypeList().Intersect(aMotive.getTargetTypeList()).Any()) {
				if(aT.getTargetTypeList().Intersect(aTargetTypeList).Any()) {
					result.Add(aT);
				}
			}
		}
		return result;
	}

	private List<Target> filterTargetByActionAndTargetType(List<Target> aTargetList, GameAction aAction, List<string> aTargetTypeList) {
		// Like the filter above, but the first check uses the chosen action's target types.
		List<Target> result = new List<Target>();
		foreach(Target aT in aTargetList) {
			if(aT.getTargetTypeList().Intersect(aAction.getTargetTypeList()).Any()) {
				if(aT.getTargetTypeList().Intersect(aTargetTypeList).Any()) {
					result.Add(aT);
				}
			}
		}
		return result;
	}

	private List<Target> filterTargetByMotiveAndAction(List<Target> aTargetList, Motive aMotive, GameAction aAction) {
		// Action types are compared with the chosen action, and target types with the chosen
		// motive.
		List<Target> result = new List<Target>();
		foreach(Target aT in aTargetList) {
			if(aT.getActionTypeList().Intersect(aAction.getActionTypeList()).Any()) {
				if(aT.getTargetTypeList().Intersect(aMotive.getTargetTypeList()).Any()) {
					result.Add(aT);
				}
			}
		}
		return result;
	}

	private List<Target> filterTargetByMotiveAndActionAndTargetType(List<Target> aTargetList, Motive aMotive, GameAction aAction, List<string> aTargetTypeList) {
		// Adds a check against the requested target types to filterTargetByMotiveAndAction.
		List<Target> result = new List<Target>();
		foreach(Target aT in aTargetList) {
			if(aT.getActionTypeList().Intersect(aAction.getActionTypeList()).Any()) {
				if(aT.getTargetTypeList().Intersect(aMotive.getTargetTypeList()).Any()) {
					if(aT.getTargetTypeList().Intersect(aTargetTypeList).Any()) {
						result.Add(aT);
					}
				}
			}
		}
		return result;
	}

	public Adjective generateAdjective(Target aTarget, GameAction aAction, Motive aMotive) {
		// Returns a new Adjective unchanged when the target is tagged NAMED or PLACE, or when no
		// adjective matches. In the no-match case it also reports through handleError, which
		// overwrites the result label.
		Adjective result = new Adjective();
		if (aTarget.getTargetTypeList().Contains("NAMED") || aTarget.getTargetTypeList().Contains("PLACE")) {
			// Named : person doesn't have adjective
			return result;
		}
		// Candidates are selected by gameData using the target's own target types.
		List<Adjective> filteredAdjects = gameData.filterAdjectiveListByTargetTypeList(aTarget.getTargetTypeList());
		if (filteredAdjects.Count == 0) {
			// Error
			handleError("adjective", aAction.getActionRefId(), aTarget.getTargetRefId(), result.getAdjectivetRefId(), aMotive.getMotiveRefId());
			return result;
		}
		return filteredAdjects[chooseRandomIndex(filteredAdjects.Count)];
	}

	private void displayResult(GameAction aAction, Target aTarget, Adjective aAdjective, Motive aMotive) {
		// displays result on screen
		string resultString = string.Empty;
		// The first line reads action, optional adjective, target; the next line is the motive
		// text, followed by a blank line.
		resultString += aAction.getActiontext() + " ";
		// The adjective text is added only when the adjective's ref id is not an empty string, so
		// an unchosen placeholder adds nothing.
		if(aAdjective.getAdjectivetRefId() != string.Empty) {
			resultString += aAdjective.getAdjectiveText() + " ";
		}
		resultString += aTarget.getTargetText() + "\n";
		resultString += aMotive.getMotiveText() + "\n\n";

		// Severity and type summaries for each pick follow, one line each, in black to mark a
		// successful result.
		resultString += "action severity: " + aAction.getSeverity() + " type: " + aAction.getActionTypeText();
		resultString += "\n";
		resultString += "target severity: " + aTarget.getSeverity() + " type: " + aTarget.getTargetTypeListText();
		resultString += "\n";
		resultString += "motive severity: " + aMotive.getSeverity() + " type: " + aMotive.getMotiveTypeListText();
		resultString += "\n";
		GameObject.Find("GenerateResultText").GetComponent<UILabel>().text = resultString;
		GameObject.Find("GenerateResultText").GetComponent<UILabel>().color = Color.black;
	}

	private void handleError(string errorType, string actionRefID, string targetRefId, string adjectiveRefId, string motiveRefId) {
		// Builds the same report layout as displayResult, headed by which kind of pick ran out.
		// The text is sent to the debug output and shown in red.
		string resultString = errorType + " not found\n";
		resultString += "action: " + actionRefID + "\n";
		resultString += "target: " + targetRefId + "\n";
		resultString += "adj: " + adjectiveRefId + "\n";
		resultString += "motive: " + motiveRefId + "\n";
		// Objects are fetched again from gameData by the ref ids given, not taken from the caller,
		// so the ids must resolve in gameData.
		GameAction aAction = gameData.getActionByRefId(actionRefID);
		Target aTarget = gameData.getTargetByRefId(targetRefId);
		Motive aMotive = gameData.getMotiveByRefId(motiveRefId);
		resultString += "action severity: " + aAction.getSeverity() + " type: " + aAction.getActionTypeText();
		resultString += "\n";
		resultString += "target severity: " + aTarget.getSeverity() + " type: " + aTarget.getTargetTypeListText();
		resultString += "\n";
		resultString += "motive severity: " + aMotive.getSeverity() + " type: " + aMotive.getMotiveTypeListText();
		resultString += "\n";
		CommonAPI.debug(resultString);
		GameObject.Find("GenerateResultText").GetComponent<UILabel>().text = resultString;
		GameObject.Find("GenerateResultText").GetComponent<UILabel>().color = Color.red;
	}

	private void createErrorLog(string errorType, string actionRefID, string targetRefId, string adjectiveRefId, string motiveRefId) {
		// Appends one block, enclosed in START and END marker lines, to resultErrorString without
		// showing anything on screen. The error kind is uppercased, and the rest of the layout
		// matches handleError.
		resultErrorString += "\n+++++++++++++++++++++++++++ERROR START++++++++++++++++++++++++++++++++++\n";
		resultErrorString += CommonAPI.toUpper(errorType) + " not found\n";
		resultErrorString += "action: " + actionRefID + "\n";
		resultErrorString += "target: " + targetRefId + "\n";
		resultErrorString += "adj: " + adjectiveRefId + "\n";
		resultErrorString += "motive: " + motiveRefId + "\n";
		// Like handleError, these lookups use only the ref ids; empty ids are passed for picks a
		// trial never reached.
		GameAction aAction = gameData.getActionByRefId(actionRefID);
		Target aTarget = gameData.getTargetByRefId(targetRefId);
		Motive aMotive = gameData.getMotiveByRefId(motiveRefId);
		resultErrorString += "action severity: " + aAction.getSeverity() + " type: " + aAction.getActionTypeText();
		resultErrorString += "\n";
		resultErrorString += "target severity: " + aTarget.getSeverity() + " type: " + aTarget.getTargetTypeListText();
		resultErrorString += "\n";
		resultErrorString += "motive severity: " + aMotive.getSeverity() + " type: " + aMotive.getMotiveTypeListText();
		resultErrorString += "\n";
		resultErrorString += "+++++++++++++++++++++++++++ERROR END++++++++++++++++++++++++++++++++++\n";
	}
}
