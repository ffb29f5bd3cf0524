/*
 * Generates a random crime sentence from action, target and motive reference data and shows it, or
 * an error report, in the GenerateResultText label. A button click reads three semicolon-separated
 * weighted inputs and uses their weights to pick which category anchors the sentence. It then
 * picks one type from that category's input. generateCrime fills in the other two parts with
 * entries whose type lists overlap the anchor's, adds an adjective where the target allows one,
 * and displays the result. The three weight fields are shared state that convertInputToDict adds
 * to during each click.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EventController : MonoBehaviour {

    GameV3 game;
    GameDataV3 gameData;

    CommonScreenObject commonScreenObject;

    GameObject actionInput;
    GameObject targetInput;
    GameObject motiveInput;
    
    /// <summary>
    /// Per-category weights, reset to 100 on each click and then raised by the sum of that
    /// category's input weights.
    /// </summary>
    int _actionWeight;
    int _targetWeight;
    int _motiveWeight;

    // Use this for initialization
    void Awake () {
        game = GameObject.Find("Game").GetComponent<GameV3>();
        gameData = game.getGameData();

        commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();

        actionInput = commonScreenObject.findChild(this.gameObject, "EventRoot/InputRoot/ActionInputRoot/ActionInput").gameObject;
        targetInput = commonScreenObject.findChild(this.gameObject, "EventRoot/InputRoot/TargetInputRoot/TargetInput").gameObject;
        motiveInput = commonScreenObject.findChild(this.gameObject, "EventRoot/InputRoot/MotiveInputRoot/MotiveInput").gameObject;

        _actionWeight = 100;
        _targetWeight = 100;
        _motiveWeight = 100;
    }

    /// <summary>
    /// Only an object named EventButton triggers anything; any other name falls through.
    /// </summary>
    public void processClick(GameObject aObj)
    {
        switch (aObj.name)
        {
            case "EventButton":
                eventButtonAction();
                break;
        }
    }

    public void eventButtonAction()
    {
        // The reset must come before the conversions, because convertInputToDict adds to these
        // fields; without it, weights would build up across clicks.
        _actionWeight = 100;
        _targetWeight = 100;
        _motiveWeight = 100;

        string actionInputValue = CommonAPI.toUpper(actionInput.GetComponent<UIInput>().value);
        string targetInputValue = CommonAPI.toUpper(targetInput.GetComponent<UIInput>().value);
        string motiveInputValue = CommonAPI.toUpper(motiveInput.GetComponent<UIInput>().value);

        Dictionary<string, int> actionTypeList = convertInputToDict(actionInputValue, "ACTION");
        Dictionary<string, int> targetTypeList = convertInputToDict(targetInputValue, "TARGET");
        Dictionary<string, int> motiveTypeList = convertInputToDict(motiveInputValue, "MOTIVE");

        // Built after all three conversions so each weight already includes its input. For
        // example, action input THEFT@20;ROB@5 with empty target and motive inputs gives ACTION
        // 125, TARGET 100 and MOTIVE 100, so ACTION wins about 125 times in 325.
        Dictionary<string, int> weightDict = new Dictionary<string, int>();
        weightDict.Add("ACTION", _actionWeight);
        weightDict.Add("TARGET", _targetWeight);
        weightDict.Add("MOTIVE", _motiveWeight);

        string selection = chooseRandomFromWeightedDictionary(weightDict);

        // for randomizing purpose
        List<string> typeList = new List<string>();

        // The chosen category's own dictionary picks a single type, which is an empty string when
        // that input was empty. A random entry of that type then becomes the anchor passed to
        // generateCrime.
        switch (selection)
        {
            case "ACTION":
                typeList.Add(chooseRandomFromWeightedDictionary(actionTypeList));
                List<GameAction> filteredActionList = gameData.filterActionListByActionTypeList(typeList);
                generateCrime(filteredActionList[chooseRandomIndex(filteredActionList.Count)]);
                break;
            case "TARGET":
                typeList.Add(chooseRandomFromWeightedDictionary(targetTypeList));
                List<Target> filteredTargetList = gameData.filterTargetListByTargetTypeList(typeList);
                generateCrime(filteredTargetList[chooseRandomIndex(filteredTargetList.Count)]);
                break;
            case "MOTIVE":
                typeList.Add(chooseRandomFromWeightedDictionary(motiveTypeList));
                List<Motive> filteredMotiveList = gameData.filterMotiveListByMotiveTypeList(typeList);
                generateCrime(filteredMotiveList[chooseRandomIndex(filteredMotiveList.Count)]);
                break;
        }
    }

    /// <summary>
    /// Anchored on an action: picks a target compatible with it, then a motive compatible with
    /// both, then an adjective. An empty candidate list is reported through handleError and stops
    /// the flow before anything is displayed.
    /// </summary>
    void generateCrime(GameAction aAction)
    {
        List<Target> targetList = filterTargetByAction(gameData.getTargetList(), aAction);

        if (targetList.Count == 0)
        {
            handleError("target", aAction.getActionRefId(), "", "", "");
            return;
        }

        Target selectedTarget = targetList[chooseRandomIndex(targetList.Count)];

        List<Motive> motiveList = filterMotiveByActionAndTarget(gameData.getMotiveList(), aAction, selectedTarget);

        if (motiveList.Count == 0)
        {
            handleError("motive", aAction.getActionRefId(), selectedTarget.getTargetRefId(), "", "");
            return;
        }

        Motive selectedMotive = motiveList[chooseRandomIndex(motiveList.Count)];
        Adjective selectedAdjective = generateAdjective(selectedTarget, aAction, selectedMotive);

        displayResult(aAction, selectedTarget, selectedAdjective, selectedMotive);
    }

    /// <summary>
    /// Anchored on a target: picks a compatible action first, then a motive that matches both;
    /// otherwise it follows the same flow as the action overload.
    /// </summary>
    void generateCrime(Target aTarget)
    {
        List<GameAction> actionList = filterActionbyTarget(gameData.getActionList(), aTarget);

        if (actionList.Count == 0)
        {
            handleError("action", "", aTarget.getTargetRefId(), "", "");
            return;
        }

        GameAction selectedAction = actionList[chooseRandomIndex(actionList.Count)];

        List<Motive> motiveList = filterMotiveByActionAndTarget(gameData.getMotiveList(), selectedAction, aTarget);

        if (motiveList.Count == 0)
        {
            handleError("motive", selectedAction.getActionRefId(), aTarget.getTargetRefId(), "", "");
            return;
        }

        Motive selectedMotive = motiveList[chooseRandomIndex(motiveList.Count)];
        Adjective selectedAdjective = generateAdjective(aTarget, selectedAction, selectedMotive);

        displayResult(selectedAction, aTarget, selectedAdjective, selectedMotive);
    }

    /// <summary>
    /// Anchored on a motive: actions are matched on action types only, and the target must then fit
    /// both the chosen action and the motive.
    /// </summary>
    void generateCrime(Motive aMotive)
    {
        List<GameAction> actionList = filterActionByMotive(gameData.getActionList(), aMotive);

        if (actionList.Count == 0)
        {
            handleError("action", "", "", "", aMotive.getMotiveRefId());
            return;
        }

        GameAction selectedAction = actionList[chooseRandomIndex(actionList.Count)];

        List<Target> targetList = filterTargetByActionAndMotive(gameData.getTargetList(), selectedAction, aMotive);

        if (targetList.Count == 0)
        {
            handleError("target", selectedAction.getActionRefId(), "", "", aMotive.getMotiveRefId());
            return;
        }

        Target selectedTarget = targetList[chooseRandomIndex(targetList.Count)];
        Adjective selectedAdjective = generateAdjective(selectedTarget, selectedAction, aMotive);

        displayResult(selectedAction, selectedTarget, selectedAdjective, aMotive);
    }

    /// <summary>
    /// Keeps actions that overlap the target both ways: at least one shared action type, and at
    /// least one of the action's target types among the target's. For example, an action with
    /// target types PERSON and ANIMAL matches a PERSON target only if they also share an action
    /// type.
    /// </summary>
    List<GameAction> filterActionbyTarget(List<GameAction> aActionList, Target aTarget)
    {
        List<GameAction> tempActionList = new List<GameAction>();
        bool targetActionTypeAvailableInAction = false;
        bool actionTargetAvailableInTarget = false;

        foreach (GameAction gameAction in aActionList)
        {
            targetActionTypeAvailableInAction = aTarget.getActionTypeList().Intersect(gameAction.getActionTypeList()).Any();
            actionTargetAvailableInTarget = gameAction.getTargetTypeList().Intersect(aTarget.getTargetTypeList()).Any();

            if (targetActionTypeAvailableInAction && actionTargetAvailableInTarget)
            {
                tempActionList.Add(gameAction);
            }
        }

        return tempActionList;
    }

    /// <summary>
    /// Only shared action types are checked here; the motive's target types are checked later, when
    /// filterTargetByActionAndMotive picks the target.
    /// </summary>
    List<GameAction> filterActionByMotive(List<GameAction> aActionList, Motive aMotive)
    {
        List<GameAction> tempActionList = new List<GameAction>();
        bool motiveActionTypeAvailableInAction = false;

        foreach (GameAction gameAction in aActionList)
        {
            motiveActionTypeAvailableInAction = gameAction.getActionTypeList().Intersect(aMotive.getActionTypeList()).Any();

            if (motiveActionTypeAvailableInAction)
            {
                tempActionList.Add(gameAction);
            }
        }

        return tempActionList;
    }

    /// <summary>
    /// Applies the same two-way test as filterActionbyTarget, this time from the action's side to
    /// every target.
    /// </summary>
    List<Target> filterTargetByAction(List<Target> aTargetList, GameAction aAction)
    {
        List<Target> tempTargetList = new List<Target>();
        bool actionTypeAvailableInTarget = false;
        bool targetActionTypeAvailableInAction = false;

        foreach (Target target in aTargetList)
        {
            actionTypeAvailableInTarget = target.getActionTypeList().Intersect(aAction.getActionTypeList()).Any();
            targetActionTypeAvailableInAction = aAction.getTargetTypeList().Intersect(target.getTargetTypeList()).Any();

            if (actionTypeAvailableInTarget && targetActionTypeAvailableInAction)
            {
                tempTargetList.Add(target);
            }
        }

        return tempTargetList;
    }

    /// <summary>
    /// A target passes only if all four overlaps hold: action types and target types against the
    /// action, and the same two against the motive.
    /// </summary>
    List<Target> filterTargetByActionAndMotive(List<Target> aTargetList, GameAction aAction, Motive aMotive)
    {
        List<Target> tempTargetList = new List<Target>();
        bool actionTypeAvailableInTarget = false;
        bool targetActionTypeAvailableInAction = false;

        bool motiveTypeAvailableInTarget = false;
        bool motiveTargetTypeAvailableInMotive = false;

        foreach (Target target in aTargetList)
        {
            actionTypeAvailableInTarget = target.getActionTypeList().Intersect(aAction.getActionTypeList()).Any();
            targetActionTypeAvailableInAction = target.getTargetTypeList().Intersect(aAction.getTargetTypeList()).Any();

            motiveTypeAvailableInTarget = target.getActionTypeList().Intersect(aMotive.getActionTypeList()).Any();
            motiveTargetTypeAvailableInMotive = target.getTargetTypeList().Intersect(aMotive.getTargetTypeList()).Any();

            if (actionTypeAvailableInTarget && targetActionTypeAvailableInAction && motiveTypeAvailableInTarget && motiveTargetTypeAvailableInMotive)
            {
                tempTargetList.Add(target);
            }
        }

        return tempTargetList;
    }

    /// <summary>
    /// Keeps motives that share an action type with the action and a target type with the target.
    /// </summary>
    List<Motive> filterMotiveByActionAndTarget(List<Motive> aMotiveList, GameAction aAction, Target aTarget)
    {
        List<Motive> tempMotiveList = new List<Motive>();
        bool motiveActionTypeAvailableInAction = false;
        bool motiveTargetTypeAvailableInTarget = false;

        foreach (Motive motive in aMotiveList)
        {
            motiveActionTypeAvailableInAction = motive.getActionTypeList().Intersect(aAction.getActionTypeList()).Any();
            motiveTargetTypeAvailableInTarget = motive.getTargetTypeList().Intersect(aTarget.getTargetTypeList()).Any();

            if (motiveActionTypeAvailableInAction && motiveTargetTypeAvailableInTarget)
            {
                tempMotiveList.Add(motive);
            }
        }

        return tempMotiveList;
    }

    /// <summary>
    /// Returns a blank Adjective for NAMED or PLACE targets, and also after reporting an error when
    /// no adjective fits the target's types; otherwise it returns a random fitting one.
    /// displayResult leaves the adjective out when its ref id is empty.
    /// </summary>
    public Adjective generateAdjective(Target aTarget, GameAction aAction, Motive aMotive)
    {
        Adjective adjective = new Adjective();

        // if target type does not allow adjective to be appended, return empty adjective object
        if (aTarget.getTargetTypeList().Contains("NAMED") || aTarget.getTargetTypeList().Contains("PLACE"))
        {
            return adjective;
        }

        List<Adjective> filteredAdjectiveList = gameData.filterAdjectiveListByTargetTypeList(aTarget.getTargetTypeList());

        if (filteredAdjectiveList.Count == 0)
        {
            handleError("adjective", aAction.getActionRefId(), aTarget.getTargetRefId(), adjective.getAdjectivetRefId(), aMotive.getMotiveRefId());
            return adjective;
        }

        return filteredAdjectiveList[chooseRandomIndex(filteredAdjectiveList.Count)];
    }

    /// <summary>
    /// Unity's int Range excludes the upper bound, so results run from 0 to listCount - 1.
    /// </summary>
    int chooseRandomIndex(int listCount)
    {
        return Random.Range(0, listCount);
    }

    /// <summary>
    /// Splits 0..total-1 into consecutive bands in action, target, motive order. With weights 100,
    /// 50 and 100, a roll of 120 falls in 100..149 and gives TARGET.
    /// </summary>
    string chooseRandomWeightedType(int actionWeight, int targetWeight, int motiveWeight)
    {
        string resultStr = string.Empty;

        int totalWeight = actionWeight + targetWeight + motiveWeight;
        int randomNum = Random.Range(0, totalWeight);

        if (randomNum < actionWeight)
        {
            resultStr = "ACTION";
        }
        else if (randomNum < (actionWeight + targetWeight))
        {
            resultStr = "TARGET";
        }
        else
        {
            resultStr = "MOTIVE";
        }

        return resultStr;
    }

    /// <summary>
    /// Applies the same banded pick to any dictionary, walking entries in enumeration order and
    /// giving each a band as wide as its value. With A at 120 and B at 105, a roll of 0..119 gives
    /// A and 120..224 gives B. An empty dictionary, or all-zero weights, matches no band and
    /// returns an empty string.
    /// </summary>
    string chooseRandomFromWeightedDictionary(Dictionary<string, int> weightedDictionary)
    {
        string resultStr = string.Empty;

        int totalWeight = 0;

        foreach (int val in weightedDictionary.Values)
        {
            totalWeight += val;
        }

        int randomNum = Random.Range(0, totalWeight);

        int startRange = 0;
        int endRange = 0;

        foreach (KeyValuePair<string, int> kvp in weightedDictionary)
        {
            endRange = startRange + kvp.Value;

            if ((randomNum >= startRange) && (randomNum < endRange))
            {
                resultStr = kvp.Key;
                break;
            }
            else
            {
                startRange = endRange;
            }
        }

        return resultStr;
    }

    /// <summary>
    /// Parses KEY@weight entries separated by semicolons and skips empty ones. Each entry adds its
    /// weight to the matching category field and enters the dictionary at that weight plus 100, so
    /// THEFT@20 adds 20 to _actionWeight and stores THEFT as 120. Each entry must contain '@', and
    /// a repeated key makes Dictionary.Add throw.
    /// </summary>
    Dictionary<string, int> convertInputToDict(string inputString, string type)
    {
        Dictionary<string, int> list = new Dictionary<string, int>();

        if (inputString != string.Empty)
        {
            string[] inputArray = inputString.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);

            foreach (string str in inputArray)
            {
                switch (type)
                {
                    case "ACTION":
                        _actionWeight += CommonAPI.parseInt(str.Split('@')[1]);
                        break;
                    case "TARGET":
                        _targetWeight += CommonAPI.parseInt(str.Split('@')[1]);
                        break;
                    case "MOTIVE":
                        _motiveWeight += CommonAPI.parseInt(str.Split('@')[1]);
                        break;
                }

                list.Add(str.Split('@')[0], CommonAPI.parseInt(str.Split('@')[1]) + 100 );
            }
        }

        return list;
    }

    /// <summary>
    /// Copies the dictionary's keys into a new list in enumeration order.
    /// </summary>
    List<string> convertKeysToListString(Dictionary<string, int> aDict)
    {
        List<string> list = new List<string>();

        foreach(string str in aDict.Keys)
        {
            list.Add(str);
        }

        return list;
    }

    /// <summary>
    /// Builds a report naming the missing part and each ref id, left empty where none was chosen
    /// yet. It adds the severity and types of the action, target and motive looked up by those ids,
    /// then shows the report in red.
    /// </summary>
    void handleError(string errorType, string actionRefID, string targetRefId, string adjectiveRefId, string motiveRefId)
    {
        string errorString = errorType + " not found\n";

        errorString += "action: " + actionRefID + "\n";
        errorString += "target: " + targetRefId + "\n";
        errorString += "adj: " + adjectiveRefId + "\n";
        errorString += "motive: " + motiveRefId + "\n";

        GameAction errAction = gameData.getActionByRefId(actionRefID);
        Target errTarget = gameData.getTargetByRefId(targetRefId);
        Motive errMotive = gameData.getMotiveByRefId(motiveRefId);

        errorString += "action severity: " + errAction.getSeverity() + " type: " + errAction.getActionTypeText() + "\n";
        errorString += "target severity: " + errTarget.getSeverity() + " type: " + errTarget.getTargetTypeListText() + "\n";
        errorString += "motive severity: " + errMotive.getSeverity() + " type: " + errMotive.getMotiveTypeListText() + "\n";

        GameObject.Find("GenerateResultText").GetComponent<UILabel>().text = errorString;
        GameObject.Find("GenerateResultText").GetComponent<UILabel>().color = Color.red;
    }

    /// <summary>
    /// Puts the action, the optional adjective and the target on one line and the motive on the
    /// next, then each part's severity and types. The text is shown in black, replacing any earlier
    /// red error.
    /// </summary>
    void displayResult(GameAction aAction, Target aTarget, Adjective aAdjective, Motive aMotive)
    {
        string resultString = string.Empty;

        resultString += aAction.getActiontext() + " ";

        if (aAdjective.getAdjectivetRefId() != string.Empty)
        {
            resultString += aAdjective.getAdjectiveText() + " ";
        }

        resultString += aTarget.getTargetText() + "\n";
        resultString += aMotive.getMotiveText() + "\n\n";

        resultString += "action severity: " + aAction.getSeverity() + " type: " + aAction.getActionTypeText() + "\n";
        resultString += "target severity: " + aTarget.getSeverity() + " type: " + aTarget.getTargetTypeListText() + "\n";
        resultString += "motive severity: " + aMotive.getSeverity() + " type: " + aMotive.getMotiveTypeListText() + "\n";

        GameObject.Find("GenerateResultText").GetComponent<UILabel>().text = resultString;
        GameObject.Find("GenerateResultText").GetComponent<UILabel>().color = Color.black;
    }
}
