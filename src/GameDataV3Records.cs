/*
 * Defines the record classes for actions, adjectives, deity-order templates, stations and station
 * results that GameDataV3 stores and searches. Each scalar value lives only in a private *Encode
 * string field; private properties send every write through an SC.From call and every read back
 * through the matching SC.To call, and the public getters read only those properties. Lists and
 * dictionaries are kept as the references passed in, without copying. The '@'-separated type
 * strings of actions and adjectives are split once, at construction, by
 * CommonAPI.convertStringToListString, and both the raw text and the list are kept. Each
 * parameterless constructor builds the empty record that GameDataV3 returns when a lookup finds
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An action with a severity and two type lists. GameDataV3.filterActionListByActionTypeList
/// compares against the list form of the action types.
/// </summary>
[System.Serializable]
public class GameAction
{
    /// <summary>
    /// Scalar values exist only in these *Encode strings. The private properties below are the only
    /// code that writes or reads them.
    /// </summary>
    private string actionRefIdEncode;
    private string actionTextEncode;
    private string actionDialogueEncode;
    private string actionTypeTextEncode;
    /// <summary>
    /// The parsed form is kept next to the raw text, so filters read a ready list.
    /// </summary>
    private List<string> actionTypeList;
    private string severityEncode;
    private string targetTypeTextEncode;
    private List<string> targetTypeList;

	/// <summary>
	/// Sets empty strings, 0 and empty lists. GameDataV3.getActionByRefId returns this as its
	/// not-found result, so an empty refId marks a miss.
	/// </summary>
	public GameAction()
    {
        actionRefId = string.Empty;
        actionText = string.Empty;
        actionDialogue = string.Empty;
        actionTypeText = string.Empty;
        actionTypeList = new List<string>();
        severity = 0;
        targetTypeText = string.Empty;
        targetTypeList = new List<string>();
	}
	
	/// <summary>
	/// The two '@'-separated type strings go through CommonAPI.convertStringToListString once,
	/// here. The raw strings are stored as well and come back from getActionTypeText and
	/// getTargetTypeText.
	/// </summary>
	public GameAction(string aActionRefId, string aActionText, string aActionDialogue, string aActionTypeList, int aSeverity, string aTargetTypeList)
	{
		actionRefId = aActionRefId;
		actionText = aActionText;
        actionDialogue = aActionDialogue;
		actionTypeText = aActionTypeList;
		severity = aSeverity;
		actionTypeList = CommonAPI.convertStringToListString(aActionTypeList, '@');
		targetTypeText = aTargetTypeList;
        targetTypeList = CommonAPI.convertStringToListString(aTargetTypeList, '@');
	}

	/// <summary>
	/// Assigning this stores SC.FromString of the value in actionRefIdEncode, and reading it
	/// returns SC.ToString of that field, so no field holds the plain value.
	/// </summary>
	private string actionRefId
	{
		get{ return SC.ToString(actionRefIdEncode); }
		set{ actionRefIdEncode = SC.FromString(value); }
	}

	private string actionText
	{
		get{ return SC.ToString(actionTextEncode); }
		set{ actionTextEncode = SC.FromString(value); }
	}

    private string actionDialogue
    {
        get { return SC.ToString(actionDialogueEncode); }
        set { actionDialogueEncode = SC.FromString(value); }
    }

	private string actionTypeText
	{
		get{ return SC.ToString(actionTypeTextEncode); }
		set{ actionTypeTextEncode = SC.FromString(value); }
	}

	/// <summary>
	/// An int kept in a string field through SC.FromInt and read back through SC.ToInt, the same
	/// pattern as the string properties.
	/// </summary>
	private int severity
	{
        get { return SC.ToInt(severityEncode); }
		set{ severityEncode = SC.FromInt(value); }
	}

    private string targetTypeText
    {
        get { return SC.ToString(targetTypeTextEncode); }
        set { targetTypeTextEncode = SC.FromString(value); }
    }
	
	public string getActionRefId()
	{
		return actionRefId;
	}
	
	public string getActiontext()
	{
		return actionText;
	}

    public string getActionDialogue()
    {
        return actionDialogue;
    }
	
	public string getActionTypeText()
	{
		return actionTypeText;
	}

    /// <summary>
    /// Returns the stored list itself, so a caller that edits it changes the action.
    /// </summary>
    public List<string> getActionTypeList()
    {
        return actionTypeList;
    }

    public string getTargetTypeText()
    {
        return targetTypeText;
    }

	public List<string> getTargetTypeList()
	{
		return targetTypeList;
	}
	
	public int getSeverity()
	{
		return severity;
	}
}

/// <summary>
/// The same storage pattern as GameAction, with one '@'-separated target type list.
/// GameDataV3.filterAdjectiveListByTargetTypeList matches against that list.
/// </summary>
[System.Serializable]
public class Adjective
{
    private string adjectiveRefIdEncode;
    private string adjectiveTextEncode;
    private string severityEncode;
    private string targetTypeListTextEncode;
    private List<string> targetTypeList;

    /// <summary>
    /// Builds the empty adjective that GameDataV3.getAdjectiveByRefId returns on a miss.
    /// </summary>
    public Adjective()
    {
        adjectiveRefId = string.Empty;
        adjectiveText = string.Empty;
        severity = 0;
        targetTypeListText = string.Empty;
        targetTypeList = new List<string>();
    }

    public Adjective(string aAdjectiveRefId, string aAdjectiveText, int aSeverity, string aTargetTypeList)
    {
        adjectiveRefId = aAdjectiveRefId;
        adjectiveText = aAdjectiveText;
        severity = aSeverity;
        targetTypeListText = aTargetTypeList;
        // The target list is split on '@' once, here, and the raw text is kept in
        // targetTypeListText.
        targetTypeList = CommonAPI.convertStringToListString(aTargetTypeList, '@');
    }

    private string adjectiveRefId
    {
        get { return SC.ToString(adjectiveRefIdEncode); }
        set { adjectiveRefIdEncode = SC.FromString(value); }
    }

    private string adjectiveText
    {
        get { return SC.ToString(adjectiveTextEncode); }
        set { adjectiveTextEncode = SC.FromString(value); }
    }

    private int severity
    {
        get { return SC.ToInt(severityEncode); }
        set { severityEncode = SC.FromInt(value); }
    }

    private string targetTypeListText
    {
        get { return SC.ToString(targetTypeListTextEncode); }
        set { targetTypeListTextEncode = SC.FromString(value); }
    }

    /// <summary>
    /// GameDataV3.getAdjectiveByRefId calls this getter under this exact spelling.
    /// </summary>
    public string getAdjectivetRefId()
    {
        return adjectiveRefId;
    }

    public string getAdjectiveText()
    {
        return adjectiveText;
    }

    public int getSeverity()
    {
        return severity;
    }

    public string getTargetTypeListText()
    {
        return targetTypeListText;
    }

    public List<string> getTargetTypeList()
    {
        return targetTypeList;
    }
}

/// <summary>
/// A deity order template: a difficulty, requirement counts by key, an order count, a base favor, a
/// penalty and two durations. GameDataV3.makeStageOrderList filters templates by
/// getDifficultyLevel.
/// </summary>
[System.Serializable]
public class BaseDeityOrder
{
	private string deityOrderRefIdEncode;
	private string difficultyLevelEncode;
	/// <summary>
	/// The only member not routed through SC. It holds the dictionary passed to the constructor by
	/// reference, not a copy.
	/// </summary>
	private Dictionary<string, int> requirementList;
	private string orderCountEncode;
	private string orderBaseFavorEncode;
	private string orderPenaltyEncode;
	private string orderDurationEncode;
    private string orderTimeDurationEncode;
	
	/// <summary>
	/// All numbers 0 and an empty requirement dictionary. GameDataV3 returns this from
	/// getBaseDeityOrderByRefId and getOrderByLevelRange when nothing is found.
	/// </summary>
	public BaseDeityOrder()
	{
		deityOrderRefId = string.Empty;
		difficultyLevel = 0;
		requirementList = new Dictionary<string, int>();
		orderCount = 0;
		orderBaseFavor = 0;
		orderPenalty = 0;
		orderDuration = 0;
        orderTimeDuration = 0;
	}
	
	public BaseDeityOrder(string aRefId, int aLevel, Dictionary<string, int> aReqList, int aCount, int aBaseFavor, int aPenalty, int aDuration, int aTimeDuration)
	{
		deityOrderRefId = aRefId;
		difficultyLevel = aLevel;
		requirementList = aReqList;
		orderCount = aCount;
		orderBaseFavor = aBaseFavor;
		orderPenalty = aPenalty;
		orderDuration = aDuration;
        orderTimeDuration = aTimeDuration;
	}
	
	private string deityOrderRefId
	{
		get{ return SC.ToString(deityOrderRefIdEncode); }
		set{ deityOrderRefIdEncode = SC.FromString(value); }
	}
	
	/// <summary>
	/// The value makeStageOrderList compares, inclusively, against its aMin and aMax.
	/// </summary>
	private int difficultyLevel
	{
        get { return SC.ToInt(difficultyLevelEncode); }
		set{ difficultyLevelEncode = SC.FromInt(value); }
	}
	
	private int orderCount
	{
        get { return SC.ToInt(orderCountEncode); }
		set{ orderCountEncode = SC.FromInt(value); }
	}
	
	private int orderBaseFavor
	{
        get { return SC.ToInt(orderBaseFavorEncode); }
		set{ orderBaseFavorEncode = SC.FromInt(value); }
	}
	
	private int orderPenalty
	{
        get { return SC.ToInt(orderPenaltyEncode); }
		set{ orderPenaltyEncode = SC.FromInt(value); }
	}
	
	private int orderDuration
	{
        get { return SC.ToInt(orderDurationEncode); }
		set{ orderDurationEncode = SC.FromInt(value); }
	}

    private int orderTimeDuration
    {
        get { return SC.ToInt(orderTimeDurationEncode); }
        set { orderTimeDurationEncode = SC.FromInt(value); }
    }
	
	public string getRefId()
	{
		return deityOrderRefId;
	}

	public int getDifficultyLevel()
	{
		return difficultyLevel;
	}

	/// <summary>
	/// Returns the shared dictionary itself, so changes made through it affect the template and the
	/// caller that supplied it.
	/// </summary>
	public Dictionary<string,int> getRequirementList()
	{
		return requirementList;
	}

	public int getCount()
	{
		return orderCount;
	}

	public int getBaseFavor()
	{
		return orderBaseFavor;
	}

	public int getOrderPenalty()
	{
		return orderPenalty;
	}

	public int getDuration()
	{
		return orderDuration;
	}

    public int getTimeDuration()
    {
        return orderTimeDuration;
    }
}

/// <summary>
/// A station definition: texts, type, level, sound, output ingredient, two cooldowns, possible
/// results with int values, durability, module slots, build time and cost, a prefab name and scale,
/// and requirement and perk dictionaries.
/// </summary>
[System.Serializable]
public class BaseStationV3
{
    private string stationRefIdEncode;
    private string stationNameEncode;
    private string stationDescEncode;
    private string stationFlavorEncode;
    private string stationTypeEncode;
    private string stationLevelEncode;
    private string sfxEncode;
    private string outputIngredientRefIdEncode;
    private string cooldownTurnsEncode;
    private string cooldownTimeEncode;
    /// <summary>
    /// Keyed by StationResult instances. StationResult overrides neither Equals nor GetHashCode, so
    /// a lookup matches only the same object, not one with equal fields.
    /// </summary>
    private Dictionary<StationResult, int> resultList;
    private string maxDurabilityEncode;
    private string moduleSlotNumEncode;
    private string buildDurationEncode;
    private string buildDurationRealTimeEncode;
    private string buildCostEncode;
    private string prefabNameEncode;
    private string prefabScaleEncode;
    /// <summary>
    /// These three dictionaries, like resultList, are held as the references passed in.
    /// </summary>
    private Dictionary<string, string> mainRequirement;
    private Dictionary<string, int> perksRequirement;
    private Dictionary<string, string> perksResult;

    public BaseStationV3()
    {
        stationRefId = string.Empty;
        stationName = string.Empty;
        stationDesc = string.Empty;
        stationFlavor = string.Empty;
        stationType = string.Empty;
        stationLevel = 0;
        sfx = string.Empty;
        outputIngredientRefId = string.Empty;
        cooldownTurns = 0;
        cooldownTime = 0;
        resultList = new Dictionary<StationResult, int>();
        maxDurability = 0;
        moduleSlotNum = 0;
        buildDuration = 0.0f;
        buildDurationRealTime = 0.0f;
        buildCost = 0;
        prefabName = string.Empty;
        // A default station scales its prefab by 1.0f rather than 0.
        prefabScale = 1.0f;
        mainRequirement = new Dictionary<string, string>();
        perksRequirement = new Dictionary<string, int>();
        perksResult = new Dictionary<string, string>();
    }

    public BaseStationV3(string aRefId, string aName, string aDesc, string aFlavor, string aType, int aLevel, string aSfx, string aOutput, int aCooldown, int aCooldownTime, Dictionary<StationResult,int> aResults, int aDurability, int aModule, float aDuration, float aDurationRealTime, int aCost, string aPrefabName, float aPrefabScale, Dictionary<string, string> aMainRequirement, Dictionary<string, int> aPerksRequirement, Dictionary<string, string> aPerksResult)
    {
        stationRefId = aRefId;
        stationName = aName;
        stationDesc = aDesc;
        stationFlavor = aFlavor;
        stationType = aType;
        stationLevel = aLevel;
        sfx = aSfx;
        outputIngredientRefId = aOutput;
        cooldownTurns = aCooldown;
        cooldownTime = aCooldownTime;
        resultList = aResults;
        maxDurability = aDurability;
        moduleSlotNum = aModule;
        buildDuration = aDuration;
        buildDurationRealTime = aDurationRealTime;
        buildCost = aCost;
        prefabName = aPrefabName;
        prefabScale = aPrefabScale;
        mainRequirement = aMainRequirement;
        perksRequirement = aPerksRequirement;
        perksResult = aPerksResult;
    }

    private string stationRefId
    {
        get { return SC.ToString(stationRefIdEncode); }
        set { stationRefIdEncode = SC.FromString(value); }
    }

    private string stationName
    {
        get { return SC.ToString(stationNameEncode); }
        set { stationNameEncode = SC.FromString(value); }
    }

    private string stationDesc
    {
        get { return SC.ToString(stationDescEncode); }
        set { stationDescEncode = SC.FromString(value); }
    }

    private string stationFlavor
    {
        get { return SC.ToString(stationFlavorEncode); }
        set { stationFlavorEncode = SC.FromString(value); }
    }

    private string stationType
    {
        get { return SC.ToString(stationTypeEncode); }
        set { stationTypeEncode = SC.FromString(value); }
    }

    private int stationLevel
    {
        get { return SC.ToInt(stationLevelEncode); }
        set { stationLevelEncode = SC.FromInt(value); }
    }

    private string sfx
    {
        get { return SC.ToString(sfxEncode); }
        set { sfxEncode = SC.FromString(value); }
    }

    private string outputIngredientRefId
    {
        get { return SC.ToString(outputIngredientRefIdEncode); }
        set { outputIngredientRefIdEncode = SC.FromString(value); }
    }

    private int cooldownTurns
    {
        get { return SC.ToInt(cooldownTurnsEncode); }
        set { cooldownTurnsEncode = SC.FromInt(value); }
    }

    private int cooldownTime
    {
        get { return SC.ToInt(cooldownTimeEncode); }
        set { cooldownTimeEncode = SC.FromInt(value); }
    }

    private int maxDurability
    {
        get { return SC.ToInt(maxDurabilityEncode); }
        set { maxDurabilityEncode = SC.FromInt(value); }
    }

    private int moduleSlotNum
    {
        get { return SC.ToInt(moduleSlotNumEncode); }
        set { moduleSlotNumEncode = SC.FromInt(value); }
    }

    /// <summary>
    /// Floats follow the same pattern through SC.FromFloat and SC.ToFloat.
    /// </summary>
    private float buildDuration
    {
        get { return SC.ToFloat(buildDurationEncode); }
        set { buildDurationEncode = SC.FromFloat(value); }
    }

    private float buildDurationRealTime
    {
        get { return SC.ToFloat(buildDurationRealTimeEncode); }
        set { buildDurationRealTimeEncode = SC.FromFloat(value); }
    }

    private int buildCost
    {
        get { return SC.ToInt(buildCostEncode); }
        set { buildCostEncode = SC.FromInt(value); }
    }

    private string prefabName
    {
        get { return SC.ToString(prefabNameEncode); }
        set { prefabNameEncode = SC.FromString(value); }
    }

    private float prefabScale
    {
        get { return SC.ToFloat(prefabScaleEncode); }
        set { prefabScaleEncode = SC.FromFloat(value); }
    }

    public string getRefId()
    {
        return stationRefId;
    }

    public string getName()
    {
        return stationName;
    }

    public string getDesc()
    {
        return stationDesc;
    }

    public string getStationFlavor()
    {
        return stationFlavor;
    }

    public string getType()
    {
        return stationType;
    }

    public int getLevel()
    {
        return stationLevel;
    }

    public string getSfx()
    {
        return sfx;
    }

    public string getOutputIngredientRefId()
    {
        return outputIngredientRefId;
    }

    public int getCooldownTurns()
    {
        return cooldownTurns;
    }

    public int getCooldownTime()
    {
        return cooldownTime;
    }

    public Dictionary<StationResult, int> getStationResultList()
    {
        return resultList;
    }

    public int getMaxDurability()
    {
        return maxDurability;
    }

    public int getModuleSlotNum()
    {
        return moduleSlotNum;
    }

    public float getBuildDuration()
    {
        return buildDuration;
    }

    public float getBuildDurationRealTime()
    {
        return buildDurationRealTime;
    }

    public int getBuildCost()
    {
        return buildCost;
    }

    /// <summary>
    /// prefabName may carry a mode suffix after '#'. For "Oven#Fire" this returns "Oven" unless
    /// fullName is true, and a name without '#' comes back whole.
    /// </summary>
    public string getPrefabName(bool fullName = false)
    {
        if (fullName)
            return prefabName;
        else
            return prefabName.Split('#')[0];
    }

    public string getModePrefabName()
    {
        // Returns the part after the first '#': "Oven#Fire" gives "Fire" and "Oven" gives
        // string.Empty. Anything after a second '#' is ignored.
        string[] temp = prefabName.Split('#');
        if (temp.Length > 1)
        {
            return temp[1];
        }
        else
        {
            return string.Empty;
        }
    }

    public float getPrefabScale()
    {
        return prefabScale;
    }

    public Dictionary<string, string> getMainRequirement()
    {
        return mainRequirement;
    }

    public Dictionary<string, int> getPerksRequirement()
    {
        return perksRequirement;
    }

    public Dictionary<string, string> getPerksResult()
    {
        return perksResult;
    }
}

/// <summary>
/// One possible station outcome: primary and secondary stat preference lists, a rule, quality
/// weights, an optional result ingredient with its quality and chance, a replace flag, and a
/// durability penalty with its chance.
/// </summary>
[System.Serializable]
public class StationResult
{
    private string resultRefIdEncode;
    private List<Hashtable> statPrefList;       //converted list
    private List<Hashtable> secStatPrefList;    //converted list
    private string ruleEncode;
    /// <summary>
    /// Held as the list passed in. Only the refId, rule, ingredient refId, chance, replace flag and
    /// penalty values go through SC.
    /// </summary>
    private List<IngredientQuality> qualityWeightList;

    private string resultIngredientRefIdEncode;
    private IngredientQuality resultIngredientQuality;
    private string resultIngredientChanceEncode;

    private string isOutputReplaceEncode;   //converted boolean

    private string durabilityPenaltyEncode;
    private string durabilityPenaltyChanceEncode;

    public StationResult()
    {
        resultRefId = string.Empty;
        statPrefList = new List<Hashtable>();
        secStatPrefList = new List<Hashtable>();
        rule = string.Empty;
        qualityWeightList = new List<IngredientQuality>();
        resultIngredientRefId = string.Empty;
        // IngredientQuality.None is the quality of the default instance that
        // GameDataV3.getStationResultByRefId returns on a miss.
        resultIngredientQuality = IngredientQuality.None;
        resultIngredientChance = 0.0f;
        isOutputReplace = false;
        durabilityPenalty = 0;
        durabilityPenaltyChance = 0.0f;
    }

    public StationResult(string aRefId, List<Hashtable> aPrefList, List<Hashtable> aSecPrefList, string aRule, List<IngredientQuality> aQualityWeightList, string aIngRefId, IngredientQuality aQuality, float aIngChance, bool aIsReplace, int aPenalty, float aPenaltyChance)
    {
        resultRefId = aRefId;
        statPrefList = aPrefList;
        secStatPrefList = aSecPrefList;
        rule = aRule;
        qualityWeightList = aQualityWeightList;
        resultIngredientRefId = aIngRefId;
        resultIngredientQuality = aQuality;
        resultIngredientChance = aIngChance;
        isOutputReplace = aIsReplace;
        durabilityPenalty = aPenalty;
        durabilityPenaltyChance = aPenaltyChance;
    }

    private string resultRefId
    {
        get { return SC.ToString(resultRefIdEncode); }
        set { resultRefIdEncode = SC.FromString(value); }
    }

    private string rule
    {
        get { return SC.ToString(ruleEncode); }
        set { ruleEncode = SC.FromString(value); }
    }

    private string resultIngredientRefId
    {
        get { return SC.ToString(resultIngredientRefIdEncode); }
        set { resultIngredientRefIdEncode = SC.FromString(value); }
    }

    private float resultIngredientChance
    {
        get { return SC.ToFloat(resultIngredientChanceEncode); }
        set { resultIngredientChanceEncode = SC.FromFloat(value); }
    }

    /// <summary>
    /// The bool is kept as a string through SC.FromBool and read back through SC.ToBool.
    /// </summary>
    private bool isOutputReplace
    {
        get { return SC.ToBool(isOutputReplaceEncode); }
        set { isOutputReplaceEncode = SC.FromBool(value); }
    }

    private int durabilityPenalty
    {
        get { return SC.ToInt(durabilityPenaltyEncode); }
        set { durabilityPenaltyEncode = SC.FromInt(value); }
    }

    private float durabilityPenaltyChance
    {
        get { return SC.ToFloat(durabilityPenaltyChanceEncode); }
        set { durabilityPenaltyChanceEncode = SC.FromFloat(value); }
    }

    public string getRefId()
    {
        return resultRefId;
    }

    public List<Hashtable> getStatPrefList()
    {
        return statPrefList;
    }

    public List<Hashtable> getSecStatPrefList()
    {
        return secStatPrefList;
    }

    public string getRule()
    {
        return rule;
    }

    public List<IngredientQuality> getQualityWeightList()
    {
        return qualityWeightList;
    }

    public string getResultIngredientRefId()
    {
        return resultIngredientRefId;
    }

    public IngredientQuality getResultIngredientQuality()
    {
        return resultIngredientQuality;
    }

    public float getResultIngredientChance()
    {
        return resultIngredientChance;
    }

    public bool checkIsOutputReplace()
    {
        return isOutputReplace;
    }

    public int getDurabilityPenalty()
    {
        return durabilityPenalty;
    }

    public float getDurabilityPenaltyChance()
    {
        return durabilityPenaltyChance;
    }
}
