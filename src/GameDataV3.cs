/**
* Game API V3
* Made for all the API that interact with the Game DB
**/
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Keeps every reference table the game reads as plain in-memory collections. add* calls append
/// rows, clear* calls empty one table, and readers scan linearly in load order, so the first
/// matching row always wins. A lookup that finds nothing returns a newly constructed default object
/// rather than null, so callers must test the returned record's fields, not compare it with null.
/// List getters hand back the stored collection itself, so a change made through them changes the
/// store.
/// </summary>
[System.Serializable]
public class GameDataV3 {
    //------------------------GAME VARIABLE-------------------------
    private List<LevelV3> levelList;
    private List<StageV3> stageList;
    private List<GameEnvironment> gameEnvironmentList;
    private List<ObjectiveV3> objectiveList;
    private List<Showdown> showdownList;
    private List<Judge> judgeList;
    private List<DeityV3> deityList;
    private List<BaseDeityOrder> deityOrderList;
    /// <summary>
    /// A filtered subset of deityOrderList. makeStageOrderList rebuilds it from scratch, and it is
    /// the only pool getOrderByLevelRange draws from. It stays empty until makeStageOrderList has
    /// run at least once.
    /// </summary>
    private List<BaseDeityOrder> stageOrderList;
    private List<BaseStationV3> stationList;
    private List<StationResult> stationResultList;
	private List<IngredientV3> ingredientList;
    private List<Recipe> recipeList;
    private List<ChoiceEvent> choiceEventList;
    /// <summary>
    /// Keyed by result refId. addChoiceEventResult uses Dictionary.Add, which throws
    /// ArgumentException on a repeated refId. checkChoiceEventReqResLists resolves the "result"
    /// values of requirement entries against these keys.
    /// </summary>
    private Dictionary<string,ChoiceEventResult> choiceEventResultList;
    private List<WorldEvent> worldEventList;
    private List<SinnerEvent> sinnerEventList;
    private List<CutsceneLine> cutsceneLineList;
    private List<CutsceneAnim> cutsceneAnimList;
    private List<CutsceneModel> cutsceneModelList;
    private List<CutsceneLight> cutsceneLightList;
    private List<LogoPart> logoPartList;
    /// <summary>
    /// Keyed by player-pref name, not by settings refId. That is why getSettingsByRefID scans the
    /// values, while getSettingsByPlayerPrefName and getKeyCodeByPrefName go through the key
    /// directly.
    /// </summary>
    private Dictionary<string, Settings> settingsList;
    private List<Tutorial> tutorialList;
    private List<GameAction> actionList;
    private List<Target> targetList;
    private List<Adjective> adjectiveList;
    private List<Motive> motiveList;
    private List<Upgrade> upgradeList;
    /// <summary>
    /// Maps a level-set id to its DeityLevel rows, kept in the order addDeityLevel received them.
    /// getDeityLevelByExpAndSet and getExpPercentage depend on that order rising in required
    /// experience.
    /// </summary>
    private Dictionary<string,List<DeityLevel>> deityLevelList;
    private List<DeityTier> deityTierList;
    private List<Facility> facilityList;
    private List<StarchItem> starchItemList;
    private List<Hair> hairList;
    private List<StorySinner> storySinnerList;
    private List<GameAchievement> gameAchievementList;
    /// <summary>
    /// Keyed by text refId. addText logs a repeated refId and keeps the first entry instead of
    /// throwing.
    /// </summary>
    private Dictionary<string, GameText> textList;
    private List<RandomText> randomTextList;
    /// <summary>
    /// Keyed by lookup key, with values held as text. getIntConstantByRefID and
    /// getFloatConstantByRefID parse the text on every read.
    /// </summary>
    private Dictionary<string, GameConstant> constantList;
    /// <summary>
    /// A plain list: addBannedWord appends without checking, so the same word can appear more than
    /// once.
    /// </summary>
    private List<string> bannedWords;
    //-------------------------GAME DATABASE---------------------------
    public GameDataV3() {
        // Every collection starts empty, so reads on an unloaded store give empty results instead
        // of failing on null, and add* methods can be called straight after construction.
        levelList = new List<LevelV3>();
        stageList = new List<StageV3>();
        objectiveList = new List<ObjectiveV3>();
        gameEnvironmentList = new List<GameEnvironment>();
        showdownList = new List<Showdown>();
        judgeList = new List<Judge>();
        deityList = new List<DeityV3>();
        deityOrderList = new List<BaseDeityOrder>();
        stageOrderList = new List<BaseDeityOrder>();
        stationList = new List<BaseStationV3>();
        stationResultList = new List<StationResult>();
        actionList = new List<GameAction>();
        targetList = new List<Target>();
        adjectiveList = new List<Adjective>();
        motiveList = new List<Motive>();
        ingredientList = new List<IngredientV3>();
        recipeList = new List<Recipe>();
        choiceEventList = new List<ChoiceEvent>();
        choiceEventResultList = new Dictionary<string, ChoiceEventResult>();
        worldEventList = new List<WorldEvent>();
        sinnerEventList = new List<SinnerEvent>();
        cutsceneLineList = new List<CutsceneLine>();
        cutsceneAnimList = new List<CutsceneAnim>();
        cutsceneModelList = new List<CutsceneModel>();
        cutsceneLightList = new List<CutsceneLight>();
        logoPartList = new List<LogoPart>();
        settingsList = new Dictionary<string, Settings>();
        tutorialList = new List<Tutorial>();
        upgradeList = new List<Upgrade>();
        deityLevelList = new Dictionary<string, List<DeityLevel>>();
        deityTierList = new List<DeityTier>();
        facilityList = new List<Facility>();
        starchItemList = new List<StarchItem>();
        hairList = new List<Hair>();
        storySinnerList = new List<StorySinner>();
        gameAchievementList = new List<GameAchievement>();
        textList = new Dictionary<string,GameText>();
        randomTextList = new List<RandomText>();
        constantList = new Dictionary<string,GameConstant>();
        bannedWords = new List<string>();
    }

    //--------------START OF V3 CODES------

    //API LEVEL V3--
	public void addLevel(string aRefId, string aSet, int aLevel, string aStartStage, Dictionary<int,string> aPresetStations, Dictionary<int,Vector3> aPresetStationPosList, List<string> aShopStations, List<string> aShopFacilities, string aPrepBgm, string aServeBgm,string aShowdownRefId,int aStartFavor){
		// Appends without checking for an existing refId. getLevelByRefId returns the first row
		// added with a given refId, so a later duplicate is never reached by that lookup.
		this.levelList.Add(new LevelV3(aRefId,aSet,aLevel,aStartStage,aPresetStations,aPresetStationPosList,aShopStations,aShopFacilities,aPrepBgm,aServeBgm,aShowdownRefId,aStartFavor));
	}
	
	public void clearLevelList(){
		this.levelList.Clear();
	}

	public List<LevelV3> getLevelList(){
		return this.levelList;
	}
	public LevelV3 getLevelByRefId(string aRefId){
		foreach(LevelV3 c in this.levelList)
		{
			if(c.getLevelRefId() == aRefId)
			{
				return c;
			}
		}
		// A miss yields a fresh LevelV3 from its parameterless constructor, never null.
		return new LevelV3();
	}

	/// <summary>
	/// Exact match on the campaign set; the result follows load order and is a new list, so the
	/// caller may change it without touching levelList.
	/// </summary>
	public List<LevelV3> getLevelListBySet(string aSet){
		List<LevelV3> templist = new List<LevelV3>();
		foreach(LevelV3 c in this.levelList)
		{
			if(c.getCampaignSet() == aSet)
			{
				templist.Add(c);
			}
		}
		return templist;
	}

	/// <summary>
	/// Gathers every level that shares both the set and the level index. More than one match is
	/// resolved by a random pick through CommonAPI.chooseRandomIndex; a single match is returned
	/// directly; no match gives a default LevelV3.
	/// </summary>
	public LevelV3 getLevelBySetLevel(string aSet, int aLevelIndex){
        List<LevelV3> templist = new List<LevelV3>();
        foreach (LevelV3 c in this.levelList)
        {
            if (c.getCampaignSet() == aSet && c.getLevelIndex() == aLevelIndex)
            {
                templist.Add(c);
            }
        }
        if (templist.Count > 1)
        {
            //Get Random One
            return templist[CommonAPI.chooseRandomIndex(templist.Count)];
        }else if (templist.Count > 0)
        {
            return templist[0];
        }
		return new LevelV3();
	}

	//API STAGE V3--
	public void addStage(string aRefId,string aNextRefId,int aLevel,string aName,Dictionary<string,int> aList, int aLevelMin, int aLevelMax, int aCooldown, int aCooldownTime, Dictionary<int,DayPhase> aDayCycle, int aRecipeLevel, string aMainObj,List<string> aObjList, List<Hashtable> aSinnerRangeList, List<Hashtable> aSecondaryStatList, List<string> aRecipeList, List<string> aResearchedList,string aStartCutscene,string aEndCutscene, int aResearchPri, int aResearchSec){
		this.stageList.Add(new StageV3(aRefId,aNextRefId,aLevel,aName,aList,aLevelMin,aLevelMax,aCooldown,aCooldownTime,aDayCycle,aRecipeLevel,aMainObj,aObjList,aSinnerRangeList,aSecondaryStatList,aRecipeList,aResearchedList,aStartCutscene,aEndCutscene,aResearchPri,aResearchSec));	
	}
	
	public void clearStageList(){
		this.stageList.Clear();
	}

	public List<StageV3> getStageList(){
		return this.stageList;
	}
	public List<StageV3> getStageListBySet(string aSet){
		List<StageV3> templist = new List<StageV3>();
		foreach(StageV3 c in this.stageList)
		{
			// A prefix test: the first aSet.Length characters of each stage refId are compared
			// with aSet. Set "A1" therefore picks "A1_01" and "A1_02", but also "A10_01", because
			// "A1" is a prefix of "A10".
			if(c.getStageRefId().Substring(0, aSet.Length) == aSet)
			{
				templist.Add(c);
			}
		}
		return templist;
	}
	
	public StageV3 getStageByRefId(string aRefId){
		foreach(StageV3 c in this.stageList)
		{
			if(c.getStageRefId() == aRefId)
			{
				return c;
			}
		}
		// Same miss rule as the other lookups: a default StageV3, not null.
		return new StageV3();
	}

	//API GAME ENVIRONMENT--
	public void addGameEnvironment(string aEnvironmentRefId, string aLevelRefId, string aAssetName, Vector3 aAssetPosition, Vector3 aAssetRotation, Vector3 aAssetScale, string aFolderName, string aAssetType, string aAssetMaterial){
		this.gameEnvironmentList.Add(new GameEnvironment(aEnvironmentRefId,aLevelRefId,aAssetName,aAssetPosition,aAssetRotation, aAssetScale, aFolderName, aAssetType, aAssetMaterial));	
	}
	
	public void clearGameEnvironmentList(){
		this.gameEnvironmentList.Clear();
	}

	public List<GameEnvironment> getGameEnvironmentList(){
		return this.gameEnvironmentList;
	}

	/// <summary>
	/// Returns every environment row of the level, in load order, with no filtering by asset type.
	/// </summary>
	public List<GameEnvironment> getGameEnvironmentByLevelRefId(string aLevelRefId){
		List<GameEnvironment> templist = new List<GameEnvironment>();
		foreach(GameEnvironment c in this.gameEnvironmentList)
		{
			if(c.getLevelRefId() == aLevelRefId)
			{
				templist.Add(c);
			}
		}
		return templist;
	}

	/// <summary>
	/// The overload with a type returns only the first row of that level and type; any later row
	/// with the same pair is ignored.
	/// </summary>
	public GameEnvironment getGameEnvironmentByLevelRefId(string aLevelRefId, string aType){
		foreach(GameEnvironment c in this.gameEnvironmentList)
		{
			if(c.getLevelRefId() == aLevelRefId && c.getAssetType() == aType)
			{
				return c;
			}
		}
		return new GameEnvironment();
	}

	//API Objective--
	public void addObjective(string aRefId,string aNext,string aName, string aDesc,string aType,string aString,int aReqCount,int aTurnLimit, int aTimeLimit, List<Hashtable> aReward,bool aStageEndClear, bool aObjStartCount){
		this.objectiveList.Add(new ObjectiveV3(aRefId,aNext,aName,aDesc,aType,aString,aReqCount,aTurnLimit,aTimeLimit,aReward,aStageEndClear,aObjStartCount));	
	}
	
	public void clearObjectiveList(){
		this.objectiveList.Clear();
	}

	public List<ObjectiveV3> getObjectiveList(){
		return this.objectiveList;
	}
	
	public ObjectiveV3 getObjectiveByRefId(string aRefId){
		foreach(ObjectiveV3 c in this.objectiveList)
		{
			if(c.getObjectiveRefId() == aRefId)
			{
				return c;
			}
		}
		return new ObjectiveV3();
	}

	/// <summary>
	/// The result keeps objectiveList order, not the order of aList. An id repeated in aList still
	/// yields one row per stored objective, and an id with no objective is skipped.
	/// </summary>
	public List<ObjectiveV3> getObjectiveListByRefId(List<string> aList){
		List<ObjectiveV3> templist = new List<ObjectiveV3>();
		foreach(ObjectiveV3 c in this.objectiveList)
		{
			if(aList.Contains(c.getObjectiveRefId()))
			{
				templist.Add(c);
			}
		}
		return templist;
	}

	//API SHOWDOWN
	public void addShowdown(string aRefId, string aTitle, int aShowdownLevel, string aPlayerIntro, string aOppName, string aOppModel, string aOppDesc, string aOppIntro, string aOppLogo, List<string> aJudgeList, string aPlayerCatch1, string aPlayerCatch2, string aOppCatch, int aLunchCutoff, int aDinnerCutoff, string aWinCutscene, string aLoseCutscene, int aRewardStarch){
		this.showdownList.Add(new Showdown(aRefId, aTitle, aShowdownLevel, aPlayerIntro, aOppName, aOppModel, aOppDesc, aOppIntro, aOppLogo, aJudgeList, aPlayerCatch1, aPlayerCatch2, aOppCatch, aLunchCutoff, aDinnerCutoff, aWinCutscene, aLoseCutscene, aRewardStarch));
	}
	
	public void clearShowdownList(){
		this.showdownList.Clear();
	}
	
	public List<Showdown> getShowdownList(){
		return this.showdownList;
	}
	
	public Showdown getShowdownByRefId(string aRefId){
		foreach(Showdown c in this.showdownList)
		{
			if(c.getShowdownRefId() == aRefId)
			{
				return c;
			}
		}
		return new Showdown();
	}

	//END OF SHOWDOWN

	//API JUDGE
	public void addJudge(string aRefId,string aName,string aDesc, string aIntro,int aLevel, string aModel, Dictionary<string, float> aPrefList, Dictionary<string, float> aPrefAltList, bool aIsRandom){
		this.judgeList.Add(new Judge(aRefId, aName, aDesc, aIntro,aLevel, aModel, aPrefList, aPrefAltList, aIsRandom));
	}
	
	public void clearJudgeList(){
		this.judgeList.Clear();
	}
	
	public List<Judge> getJudgeList(){
		return this.judgeList;
	}
	
	public Judge getJudgeByRefId(string aRefId){
		foreach(Judge c in this.judgeList)
		{
			if(c.getJudgeRefId() == aRefId)
			{
				return c;
			}
		}
		return new Judge();
	}

	/// <summary>
	/// A judge is a candidate only when its level matches exactly and its refId is not in
	/// aExcludeList. Passing earlier picks in aExcludeList keeps repeated calls from returning the
	/// same judge.
	/// </summary>
	public Judge getRandomJudgeByLevel(int aLevel, List<string> aExcludeList){
		List<Judge> templist = new List<Judge>();
		foreach(Judge c in this.judgeList)
		{
			if(c.getJudgeLevel() == aLevel && !aExcludeList.Contains(c.getJudgeRefId()))
			{
				templist.Add(c);
			}
		}
		if(templist.Count > 0){
			// UnityEngine.Random.Range with int bounds excludes the upper bound, so every index
			// from 0 to Count-1 can be drawn. An empty pool returns a default Judge.
			return templist[UnityEngine.Random.Range(0, templist.Count)];
		}
		return new Judge();
	}
	//END OF JUDGES

	//API STATIONS--
	public void addStation(string aRefId,string aName,string aDesc, string aFlavor, string aType, int aLevel, string aSfx, string aOutput,int aCooldown, int aCooldownTime, Dictionary<StationResult, int> aResults, int aDurability, int aModule, float aDuration, float aDurationRealTime, int aCost,string aPrefabName, float aPrefabScale, Dictionary<string,string> aMainRequirement, Dictionary<string,int> aPerksRequirement, Dictionary<string,string> aPerksResult){
		// The results dictionary and the three requirement and perk dictionaries are handed to
		// BaseStationV3 as references, so the station shares them with the caller.
		this.stationList.Add(new BaseStationV3(aRefId,aName,aDesc,aFlavor,aType, aLevel,aSfx,aOutput,aCooldown,aCooldownTime,aResults,aDurability,aModule,aDuration,aDurationRealTime,aCost,aPrefabName, aPrefabScale,aMainRequirement,aPerksRequirement,aPerksResult));	
	}
	
	public void clearStationList(){
		this.stationList.Clear();
	}

	public List<BaseStationV3> getStationList(){
		return this.stationList;
	}

	/// <summary>
	/// The upper bound is inclusive, so stations at exactly aMaxLevel are kept; there is no lower
	/// bound.
	/// </summary>
	public List<BaseStationV3> getStationListInMaxRange(int aMaxLevel){
		List<BaseStationV3> templist = new List<BaseStationV3>();
		foreach(BaseStationV3 c in this.stationList)
		{
			if(c.getLevel() <= aMaxLevel)
			{
				templist.Add(c);
			}
		}
		return templist;
	}
	
	public BaseStationV3 getStationByRefId(string aRefId){
		foreach(BaseStationV3 c in this.stationList)
		{
			if(c.getRefId() == aRefId)
			{
				return c;
			}
		}
		return new BaseStationV3();
	}

	//From ref ID to station object
	public Dictionary<string,BaseStationV3> getStationListByRefId(List<string> aRefId){
		// Keys are station refIds. If stationList holds two stations with the same refId and that
		// id is requested, Dictionary.Add throws. Ids in aRefId that match no station are simply
		// absent from the result.
		Dictionary<string,BaseStationV3> templist = new Dictionary<string,BaseStationV3>();
		foreach(BaseStationV3 c in this.stationList)
		{
			if(aRefId.Contains(c.getRefId()))
			{
				templist.Add(c.getRefId(), c);
			}
		}
		return templist;
	}

    //From Hashtable================
    public string getStatPrefListString(List<Hashtable> aPrefList)
    {
        string desString = string.Empty;

        foreach (Hashtable h in aPrefList)
        {
            string lvlString = string.Empty;

            // Each entry must carry "min", "max" and "type" keys. A missing key makes the
            // Hashtable indexer return null, and the ToString call on it then throws.
            int min = CommonAPI.parseInt(h["min"].ToString());
            int max = CommonAPI.parseInt(h["max"].ToString());

            // Every entry, the first included, is prefixed with a newline. An entry with min 2 and
            // max 6 adds "\n", then the display name that
            // CommonAPI.convertStatStringToDisplayString makes from the type, then ": 2 to 6".
            desString += "\n" + CommonAPI.convertStatStringToDisplayString(h["type"].ToString()) + ": " + min + " to " + max;
        }
        return desString;
    }

	//API STATION-RESULT--
	public void addStationResult(string aRefId,List<Hashtable> aPrefList,List<Hashtable> aSecPrefList,string aRule, List<IngredientQuality> aQualityWeightList, string aIngRefId, IngredientQuality aQuality, float aIngChance, bool aIsReplace, int aPenalty, float aPenaltyChance){
		this.stationResultList.Add(new StationResult(aRefId,aPrefList,aSecPrefList,aRule,aQualityWeightList,aIngRefId,aQuality,aIngChance,aIsReplace,aPenalty,aPenaltyChance));	
	}
	
	public void clearStationResultList(){
		this.stationResultList.Clear();
	}

	public List<StationResult> getStationResultList(){
		return this.stationResultList;
	}
	
	public StationResult getStationResultByRefId(string aRefId){
		foreach(StationResult c in this.stationResultList)
		{
			if(c.getRefId() == aRefId)
			{
				return c;
			}
		}
		// A miss returns a default StationResult. Its rule and ingredient refId are empty strings
		// and its quality is IngredientQuality.None.
		return new StationResult();
	}
	//API STATION-RESULT--

    //API DEITY V3--
    public void addDeity(string aRefId, string aPantheonRefId, int aIndex, string aName, string aDesc, int aStartLevel, string aLevelSetId, int aExp, DeityTier aDeityTier)
    {
        this.deityList.Add(new DeityV3(aRefId, aPantheonRefId, aIndex, aName, aDesc, aStartLevel, aLevelSetId, aExp, aDeityTier));
    }

    public void clearDeityList()
    {
        this.deityList.Clear();
    }

    public List<DeityV3> getDeityList()
    {
        return this.deityList;
    }

    /// <summary>
    /// Only the keys of aStageList matter. A deity is kept when its refId is a key, whatever the
    /// int value, and the result follows deityList order.
    /// </summary>
    public List<DeityV3> getDeityByStageList(Dictionary<string, int> aStageList)
    {
        List<DeityV3> templist = new List<DeityV3>();
        foreach (DeityV3 c in this.deityList)
        {
            if (aStageList.ContainsKey(c.getRefId()))
            {
                templist.Add(c);
            }
        }
        return templist;
    }

    public List<DeityV3> getPantheonDeityList(string aPantheon)
    {
        List<DeityV3> templist = new List<DeityV3>();
        foreach (DeityV3 c in this.deityList)
        {
            if (c.getPantheonRefId() == aPantheon)
            {
                templist.Add(c);
            }
        }
        return templist;
    }

    public DeityV3 getDeityByRefId(string aRefId)
    {
        foreach (DeityV3 c in this.deityList)
        {
            if (c.getRefId() == aRefId)
            {
                return c;
            }
        }
        return new DeityV3();
    }
    //API DEITY V3--

    //API DEITY ORDER--
    public void addDeityOrder(string aRefId, int aLevel, Dictionary<string, int> aReqList, int aCount, int aBaseFavor, int aPenalty, int aDuration, int aTimeDuration)
    {
        // Rows land in deityOrderList only. They reach getOrderByLevelRange after the next
        // makeStageOrderList call.
        this.deityOrderList.Add(new BaseDeityOrder(aRefId, aLevel, aReqList, aCount, aBaseFavor, aPenalty, aDuration, aTimeDuration));
    }

    public void clearDeityOrderList(){
		this.deityOrderList.Clear();
	}
	
	public List<BaseDeityOrder> getDeityOrderList(){
		return this.deityOrderList;
	}
	
	public BaseDeityOrder getBaseDeityOrderByRefId(string aRefId){
		foreach(BaseDeityOrder c in this.deityOrderList)
		{
			if(c.getRefId() == aRefId)
			{
				return c;
			}
		}
		return new BaseDeityOrder();
	}

	//This Method for V3
	public BaseDeityOrder getOrderByLevelRange(int aMin, int aMax, string aExclude){
		// Draws from stageOrderList, so makeStageOrderList must already have been called with the
		// wanted difficulty range. An empty pool returns a default BaseDeityOrder.
		if(this.stageOrderList.Count > 0){
			int index = CommonAPI.chooseRandomIndex(this.stageOrderList.Count);
			// When the random pick equals aExclude, the next entry is taken instead, wrapping from
			// the last entry to the first. With 3 orders and index 2 excluded, index 0 is
			// returned.
			if(this.stageOrderList[index].getRefId() == aExclude){
				if(index == this.stageOrderList.Count - 1){
					index = 0;
				}else{
					index++;
				}
			}
			return this.stageOrderList[index];
		}
		return new BaseDeityOrder();
	}

	/// <summary>
	/// Rebuilds the pool from nothing: orders whose difficulty lies between aMin and aMax, both
	/// inclusive, in deityOrderList order. With aMin 2 and aMax 3, orders of difficulty 1 and 4 are
	/// dropped.
	/// </summary>
	public void makeStageOrderList(int aMin, int aMax){
		this.stageOrderList.Clear();
		foreach(BaseDeityOrder c in this.deityOrderList){
			int dif = c.getDifficultyLevel();
			if(dif >= aMin && dif <= aMax){
				this.stageOrderList.Add(c);
			}
		}
	}
	//API DEITY ORDER--

	//API INGREDIENT--
	public void addIngredient(string aRefId,string aName, string aDesc, string aType, int aLevel,string aAssetName){
		this.ingredientList.Add(new IngredientV3(aRefId,aName,aDesc,aType,aLevel,aAssetName));	
	}
	
	public void clearIngredientList(){
		this.ingredientList.Clear();
	}

	public List<IngredientV3> getIngredientList(){
		return this.ingredientList;
	}

	/// <summary>
	/// Exact type match. The result is a new list, so filtering twice does not disturb
	/// ingredientList.
	/// </summary>
	public List<IngredientV3> getIngredientListByType(string aType){
		List<IngredientV3> templist = new List<IngredientV3>();
		foreach(IngredientV3 c in this.ingredientList)
		{
			if(c.getIngredientType() == aType)
			{
				templist.Add(c);
			}
		}
		return templist;
	}
	
	public IngredientV3 getIngredientByRefId(string aRefId){
		foreach(IngredientV3 c in this.ingredientList)
		{
			if(c.getIngredientRefId() == aRefId)
			{
				return c;
			}
		}
		return new IngredientV3();
	}

	/// <summary>
	/// The result follows ingredientList order, not the order of aRefId, and ids with no ingredient
	/// are skipped.
	/// </summary>
	public List<IngredientV3> getIngredientListByRefId(List<string> aRefId){
		List<IngredientV3> templist = new List<IngredientV3>();
		foreach(IngredientV3 c in this.ingredientList)
		{
			if(aRefId.Contains(c.getIngredientRefId()))
			{
				templist.Add(c);
			}
		}
		return templist;
	}

	/// <summary>
	/// Needs an exact level match. CommonAPI.chooseRandomIndex receives the size of the pool, and
	/// its return value indexes the pool directly.
	/// </summary>
	public IngredientV3 getRandomOrderIngredient(int aLevel){
		List<IngredientV3> templist = new List<IngredientV3>();
		foreach(IngredientV3 c in this.ingredientList)
		{
			if(c.getIngredientLevel() == aLevel)
			{
				templist.Add(c);
			}
		}
		return templist[CommonAPI.chooseRandomIndex(templist.Count)];
	}
	//API INGREDIENT--

    //API RECIPE V3--
    public void addRecipe(string aRefId,string aName,string aDesc, List<Hashtable> aIngList, int aTurns, int aTime, int aLevel, int aScoreMin, int aScoreMax, List<DayPhase> aMealPreference, int aResearchTime, string aAssetName)
    {
        this.recipeList.Add(new Recipe(aRefId, aName, aDesc, aIngList, aTurns, aTime, aLevel, aScoreMin, aScoreMax, aMealPreference, aResearchTime, aAssetName));	
	}
	
	public void clearRecipeList(){
		this.recipeList.Clear();
	}

	public List<Recipe> getRecipeList(){
		return this.recipeList;
	}

	/// <summary>
	/// The upper bound is inclusive, with no lower bound, the same rule getStationListInMaxRange
	/// uses for stations.
	/// </summary>
	public List<Recipe> getRecipeListInMaxRange(int aMax){
		List<Recipe> templist = new List<Recipe>();
		foreach(Recipe c in this.recipeList)
		{
			if(c.getRecipeLevel() <= aMax)
			{
				templist.Add(c);
			}
		}
		return templist;
	}
	
	public Recipe getRecipeByRefId(string aRefId){
		foreach(Recipe c in this.recipeList)
		{
			if(c.getRecipeRefId() == aRefId)
			{
				return c;
			}
		}
		return new Recipe();
	}
	
	/// <summary>
	/// The first recipe in load order whose checkIngredientList accepts the given ingredient counts
	/// wins. No match gives a default Recipe.
	/// </summary>
	public Recipe getRecipeByIngredientList(Dictionary<string,int> aIngList){
		foreach(Recipe c in this.recipeList)
		{
			if(c.checkIngredientList(aIngList)){
				return c;
			}
		}
		return new Recipe();
	}

	/// <summary>
	/// A candidate needs the exact recipe level and must accept the day phase through
	/// checkMealPreference. The pick is uniform over all candidates.
	/// </summary>
	public Recipe getRandomOrderRecipe(int aLevel, DayPhase aPhase){
		List<Recipe> templist = new List<Recipe>();
		foreach(Recipe c in this.recipeList)
		{
			if(c.getRecipeLevel() == aLevel && c.checkMealPreference(aPhase))
			{
				templist.Add(c);
			}
		}
		return templist[CommonAPI.chooseRandomIndex(templist.Count)];
	}
	//API RECIPE V3--

	//API UPGRADE --
	public void addUpgrade(string aRefId, UpgradeType aType, string aName, string aDesc, float aValue, string aDeityRefId, int aDeityUnlockLevel){
		this.upgradeList.Add(new Upgrade(aRefId,aType,aName,aDesc,aValue,aDeityRefId,aDeityUnlockLevel));	
	}
	
	public void clearUpgrade(){
		this.upgradeList.Clear();
	}

	public List<Upgrade> getUpgradeList(){
		return this.upgradeList;
	}

	public Upgrade getUpgradeByRefId(string aRefId){
				foreach(Upgrade c in this.upgradeList)
				{
						if(c.getUpgradeRefId() == aRefId)
						{
								return c;
						}
				}
				return new Upgrade();
		}

	/// <summary>
	/// Both the deity refId and the unlock level must match, and the first upgrade in load order is
	/// returned.
	/// </summary>
	public Upgrade getUpgradeByDeityRefIdAndLevel(string deityRefId, int deityUnlockLevel){
		foreach(Upgrade c in this.upgradeList)
		{
			if(c.getDeityRefId() == deityRefId && c.getDeityUnlockLevel() == deityUnlockLevel)
			{
				return c;
			}
		}
		return new Upgrade();
	}
	//API UPGRADE --


	//API DEITY LEVEL--
	public void addDeityLevel(string aRefId, int aLevel, int aExpRequired, string aSetId){
		// Rows are grouped by set id. The first row of a set creates its list, and later rows
		// append to it, so each list keeps load order.
		if(this.deityLevelList.ContainsKey(aSetId)){
			this.deityLevelList[aSetId].Add(new DeityLevel(aRefId, aLevel, aExpRequired, aSetId)); 
		}else{
			this.deityLevelList.Add(aSetId,new List<DeityLevel>(new DeityLevel[]{new DeityLevel(aRefId, aLevel, aExpRequired, aSetId)}));
		}
	}

	public void clearDeityLevel(){
		this.deityLevelList.Clear();
	}
	
	public Dictionary<string,List<DeityLevel>> getDeityLevelList(){
		return this.deityLevelList;
	}

	//When Recruit the deity to your team
	public int getDeityLevelExpByLevel(int aStartLevel, string aSetId){
		// The set must already be loaded, because indexing deityLevelList with an unknown set id
		// throws KeyNotFoundException. Returns the experience threshold of aStartLevel, or 0 when
		// the set has no such level.
		foreach(DeityLevel c in this.deityLevelList[aSetId])
		{
			if(c.getLevel() == aStartLevel)
			{
				return c.getExpRequired();
			}
		}
		return 0;
	}

	//For IN GAME FUNCTION
	public int getDeityLevelByExpAndSet(int aExp, string aSetId){
		// Walks the set in stored order and returns one less than the first level whose threshold
		// exceeds aExp. With level 1 at 0, level 2 at 100, level 3 at 250 and aExp 120, level 3 is
		// the first above 120, so 2 is returned. aExp 100 also gives 2, because the test is
		// strictly greater. When no threshold exceeds aExp, the last row's level is returned.
		foreach(DeityLevel c in this.deityLevelList[aSetId])
		{
			if(c.getExpRequired() > aExp)
			{
				return c.getLevel()-1;
			}
		}
		//Max Exp
		return this.deityLevelList[aSetId][this.deityLevelList[aSetId].Count-1].getLevel();
	}

	//If -1 means this is the end of the Exp Level tree.
	public int getExpRequiredForLevel(int aLevel, string aSetId){
		// Has the same loaded-set precondition as the other level lookups. The -1 returned on a
		// miss is what getExpPercentage reads as the top of the tree.
		foreach(DeityLevel c in this.deityLevelList[aSetId])
		{
			if(c.getLevel() == aLevel)
			{
				return c.getExpRequired();
			}
		}
		return -1;
	}

	public float getExpPercentage(int aExp, string aSetId){
		// Zero experience returns 0 before any set lookup, so this path works even for a set id
		// that is not loaded.
		if(aExp == 0){
			return 0f;
		}
		// With thresholds 0, 100 and 250 for levels 1 to 3 and aExp 120: currLevel is 2, currExp
		// is 100 and nextExp is 250. The ratio is therefore 20 / 150, about 0.133, before
		// CommonAPI turns it into a percentage.
		int currLevel = getDeityLevelByExpAndSet(aExp, aSetId);
		int currExp = getExpRequiredForLevel(currLevel,aSetId);
		int nextExp = getExpRequiredForLevel(currLevel+1,aSetId);
		// At the last level there is no next row. For example, aExp 300 gives level 3, and level 4
		// returns -1, so 100 comes back without any division.
		if(nextExp == -1){
			//MAX Level
			return 100f;
		}
		float diff = (float)(aExp - currExp);
		float diff2 = (float)(nextExp - currExp);
		float result = diff/diff2;
		return CommonAPI.convertRatioToPercent2DP(result);
	}
	//API DEITY LEVEL--

	//DEITIY TIERS--
	public void addDeityTier(string aRefId, string aDeityRefId, string aDeityName, string aDeityDesc, string aImage, List<string> aPassComment, List<string> aFailComment, List<string> aDrunkComment, string aModel, string aIntroCutscene, int aLevelMin, int aLevelMax){
		this.deityTierList.Add(new DeityTier(aRefId, aDeityRefId, aDeityName, aDeityDesc, aImage, aPassComment, aFailComment, aDrunkComment, aModel, aIntroCutscene, aLevelMin, aLevelMax));
	}
	
	public void clearDeityTier(){
		this.deityTierList.Clear();
	}
	
	public List<DeityTier> getDeityTierList(){
		return this.deityTierList;
	}
	
	public DeityTier getDeityTierByRefId(string deityTierRefId){
		foreach(DeityTier d in this.deityTierList){
			if(d.getDeityTierRefId() == deityTierRefId){
				return d;
			}
		}
		return new DeityTier();
	}

	/// <summary>
	/// Level bounds are inclusive at both ends, and the first matching tier in load order wins, so
	/// overlapping ranges resolve to the tier loaded earlier.
	/// </summary>
	public DeityTier getDeityTierByLevel(string deityRefId, int aLevel){
		foreach(DeityTier d in this.deityTierList){
			if(d.getDeityRefId() == deityRefId && aLevel >= d.getLevelMin() && aLevel <= d.getLevelMax()){
				return d;
			}
		}
		return new DeityTier();
	}
	//API DEITY TIER--

	//API FACILITY --
	public void addFacility(string aFacilityRefId, string aName, string aDesc, string aFlavor, FacilityType aFacilityType, int aLevel, Dictionary<string,int> aEffectList, int aPrice, int aBuildDuration, string aAssetName){
		this.facilityList.Add(new Facility(aFacilityRefId, aName, aDesc, aFlavor, aFacilityType, aLevel, aEffectList, aPrice, aBuildDuration, aAssetName));	
	}
	
	public void clearFacilityList(){
		this.facilityList.Clear();
	}
	
	public List<Facility> getFacilityList(){
		return this.facilityList;
	}
	
	public Facility getFacilityByRefId(string aFacilityRefId){
		foreach(Facility c in this.facilityList)
		{
			if(c.getFacilityRefId() == aFacilityRefId)
			{
				return c;
			}
		}
		return new Facility();
	}

	//From ref ID to facility object
	public Dictionary<string,Facility> getFacilityListByRefId(List<string> aRefId){
		// Keyed by facility refId. A refId stored twice and requested makes Dictionary.Add throw,
		// and requested ids with no facility are left out.
		Dictionary<string,Facility> templist = new Dictionary<string,Facility>();
		foreach(Facility c in this.facilityList)
		{
			if(aRefId.Contains(c.getFacilityRefId()))
			{
				templist.Add(c.getFacilityRefId(), c);
			}
		}
		return templist;
	}
	//API FACILITY --

	//API STARCH ITEM --
	public void addStarchItem(string aStarchItemRefId, string aName, string aDesc, string aFlavor, string aType, int aLevel, string aAssetName, string aString, float aFloat, int aInt, int aPrice)
    {
		this.starchItemList.Add(new StarchItem(aStarchItemRefId, aName, aDesc, aFlavor, aType, aLevel, aAssetName, aString, aFloat, aInt, aPrice));	
	}
	
	public void clearStarchItemList(){
		this.starchItemList.Clear();
	}
	
	public List<StarchItem> getStarchItemList(){
		return this.starchItemList;
	}
	
	public StarchItem getStarchItemByRefId(string aStarchItemRefId){
		foreach(StarchItem c in this.starchItemList)
		{
			if(c.getStarchItemRefId() == aStarchItemRefId)
			{
				return c;
			}
		}
		return new StarchItem();
	}
	
	/// <summary>
	/// aType "ALL" skips the type test, and items above currLevel are always dropped. The ownership
	/// test keys on checkOwnCount(1): with both flags at their default true every item passes.
	/// (true, false) keeps only items for which checkOwnCount(1) is true, and (false, true) keeps
	/// only those for which it is false.
	/// </summary>
	public List<StarchItem> getStarchItemListByType(string aType, int currLevel, bool aIncludeOwned = true, bool aIncludeUnowned = true)
    {
		List<StarchItem> templist = new List<StarchItem>();
		foreach(StarchItem c in this.starchItemList)
		{
			if(c.getItemType() == aType || aType == "ALL")
			{
				if(c.getLevel() <= currLevel)
				{
					bool check = c.checkOwnCount(1);
					if(check == aIncludeOwned || check != aIncludeUnowned){
						templist.Add(c);
					}
				}
			}
		}
		return templist;
	}
	//API STARCH ITEM --

	//API CHOICE EVENT --
	public void addChoiceEvent(string aRefId, string aTitle, string aText, string aImage, int aMinLevel, int aMaxLevel, string aChoice1, string aChoice2, List<Hashtable> aReqList, List<Hashtable> aResList, int aWeight)
    {
		this.choiceEventList.Add(new ChoiceEvent(aRefId, aTitle, aText, aImage, aMinLevel, aMaxLevel, aChoice1, aChoice2, aReqList, aResList, aWeight));	
	}
	
	public void clearChoiceEvent(){
		this.choiceEventList.Clear();
	}
	
	public List<ChoiceEvent> getChoiceEventList(){
		return this.choiceEventList;
	}
	
	public ChoiceEvent getChoiceEventByRefId(string aRefId){
		foreach(ChoiceEvent c in this.choiceEventList)
		{
			if(c.getChoiceEventRefId() == aRefId)
			{
				return c;
			}
		}
		return new ChoiceEvent();
	}
	
	/// <summary>
	/// An event enters the pool only if its level range admits aLevel and its requirement and
	/// restriction lists pass checkChoiceEventReqResLists. templist and weightlist grow together
	/// and stay index-aligned, so the weighted index picks the matching event.
	/// </summary>
	public ChoiceEvent getRandomChoiceEvent(int aLevel){
		List<ChoiceEvent> templist = new List<ChoiceEvent>();
		List<int> weightlist = new List<int>();
		foreach(ChoiceEvent c in this.choiceEventList)
		{
			if(c.checkLevelRange(aLevel))
			{
				List<Hashtable> reqList = c.getChoiceResultRequirementList();
				List<Hashtable> resList = c.getChoiceResultRestrictionList();
				bool includeEvent = checkChoiceEventReqResLists(reqList,resList);
				if(includeEvent)
				{
					templist.Add(c);
					weightlist.Add(c.getWeight());
				}
			}
		}
		// The empty check comes before the weighted draw, so CommonAPI.getWeightedRandomIndex is
		// never called with an empty weight list here.
		if(templist.Count > 0)
		{	
			int index = CommonAPI.getWeightedRandomIndex(weightlist);
			return templist[index];
		}
		return new ChoiceEvent();
	}

	public bool checkChoiceEventReqResLists(List<Hashtable> reqList, List<Hashtable> resList)
	{
		// Every requirement must hold. The count that the named result reports for the given
		// choice index must be at least the required count; otherwise the event is rejected at
		// once.
		foreach(Hashtable req in reqList){
			// A refId missing from choiceEventResultList resolves to a default ChoiceEventResult,
			// so the check then depends on what its getResultCount reports.
			ChoiceEventResult choiceRes = getChoiceEventResultByRefId(req["result"].ToString());
			int reqIndex = CommonAPI.parseInt(req["index"].ToString());
			int reqCount = CommonAPI.parseInt(req["count"].ToString());
			if(choiceRes.getResultCount(reqIndex) < reqCount){
				return false;
			}
		}

		// Restrictions block only together: the event is rejected when every restriction's count
		// has been reached. With two restrictions and only one reached, locked is 1 and the event
		// stays eligible. An empty restriction list never blocks.
		int locked = 0;
		foreach(Hashtable res in resList){
			ChoiceEventResult choiceRes = getChoiceEventResultByRefId(res["result"].ToString());
			int reqIndex = CommonAPI.parseInt(res["index"].ToString());
			int reqCount = CommonAPI.parseInt(res["count"].ToString());
			if(choiceRes.getResultCount(reqIndex) >= reqCount){
				locked++;
			}
		}
		
		if(resList.Count > 0 && locked >= resList.Count){
			return false;
		}

		return true;
	}
	//API RESULT CHOICE EVENT --

	//API CHOICE EVENT RESULT --
	public void addChoiceEventResult(string aRefId, string aText, string aRes1Text, string aRes1Image, List<Hashtable> aRes1Reward, int aRes1Weight, bool aRes1SortSinner, string aRes2Text, string aRes2Image, List<Hashtable> aRes2Reward, int aRes2Weight, bool aRes2SortSinner)
    {
		// Dictionary.Add throws ArgumentException when the refId is already present, unlike
		// addText, which logs and skips.
		this.choiceEventResultList.Add(aRefId, new ChoiceEventResult(aRefId, aText, aRes1Text, aRes1Image, aRes1Reward, aRes1Weight,aRes1SortSinner, aRes2Text, aRes2Image, aRes2Reward, aRes2Weight,aRes2SortSinner));	
	}
	
	public void clearChoiceEventResult(){
		this.choiceEventResultList.Clear();
	}
	
	public Dictionary<string,ChoiceEventResult> getChoiceEventResultList(){
		return this.choiceEventResultList;
	}
	
	/// <summary>
	/// A keyed lookup rather than a scan. A miss returns a default ChoiceEventResult.
	/// </summary>
	public ChoiceEventResult getChoiceEventResultByRefId(string aRefId){
		if(this.choiceEventResultList.ContainsKey(aRefId)){
			return this.choiceEventResultList[aRefId];
		}
		return new ChoiceEventResult();
	}

	//We Need to check whether is a positive or negative effect for both. Return True when Positive, False When negative
	public bool checkChoiceEventResultEffectPositive(Hashtable listReward)
	{
		Hashtable rew = listReward;
		string type = rew["type"].ToString(); 
		float mult = 0f;
		if(rew.ContainsKey("mult"))
		{
			mult = CommonAPI.parseFloat(rew["mult"].ToString());
		}
		int count = 0;
		if(rew.ContainsKey("count"))
		{
			count = CommonAPI.parseInt(rew["count"].ToString());
		}
		int identifier = 0;
		if(rew.ContainsKey("instance"))
		{
			identifier = CommonAPI.parseInt(rew["instance"].ToString());
		}

		// For COOK_SCORE a positive mult counts as positive. For the three time types the sign is
		// read the other way round, so a mult of 0.2 on COOK_TIME reports negative. A mult of 0,
		// also the value when the "mult" key is absent, breaks out of the switch and ends at true,
		// as any unlisted type does.
		switch(type)
		{
		case "COOK_SCORE":
			if(mult > 0f)
			{
				return true;
			}else if (mult < 0f){
				return false;
			}
			break;
		case "COOK_TIME":
			if(mult > 0f)
			{
				return false;
			}else if (mult < 0f){
				return true;
			}
			break;
		case "RESEARCH_TIME":
            if(mult > 0f)
			{
				return false;
			}else if (mult < 0f){
				return true;
			}
			break;
		case "STATION_TIME":
			if(mult > 0f)
			{
				return false;
			}else if (mult < 0f){
				return true;
			}
			break;
		case "STATION_QUALITY_UP":
			return true;
		case "STATION_QUALITY_DOWN":
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Builds one display line per reward from localized templates. In each, [mult] and [count] are
	/// replaced through getTextByRefIdWithDynTextList, which also applies the showText preference.
	/// </summary>
	public string getChoiceEventResultEffectString(List<Hashtable> rewardList)
	{
		string resultString = string.Empty;
		foreach(Hashtable rew in rewardList)
		{
			// Lines are joined by a newline placed before each entry once resultString already
			// holds text.
			if(resultString != string.Empty){	
				resultString += "\n";
			}

			string type = rew["type"].ToString(); 
			float mult = 0f;
			if(rew.ContainsKey("mult"))
			{
				mult = CommonAPI.parseFloat(rew["mult"].ToString());
			}
			int count = 0;
			if(rew.ContainsKey("count"))
			{
				count = CommonAPI.parseInt(rew["count"].ToString());
			}
			int identifier = 0;
			if(rew.ContainsKey("instance"))
			{
				identifier = CommonAPI.parseInt(rew["instance"].ToString());
			}

			List<string> keyList = new List<string>();
			List<string> valueList = new List<string>();

			switch(type)
			{
			case "COOK_SCORE":
				keyList.Add("[mult]");
				keyList.Add("[count]");
				if(mult > 0f){
					// Only positive multipliers get an explicit "+". Negative values are shown as
					// CommonAPI.convertRatioToPercent2DP returns them. A mult of 0 matches neither
					// branch, so that reward adds no template text.
					valueList.Add("+" + CommonAPI.convertRatioToPercent2DP(mult));
					valueList.Add(count+"");
					resultString += getTextByRefIdWithDynTextList("dishScoreResult",keyList,valueList);
				}else if (mult < 0f){
					valueList.Add(CommonAPI.convertRatioToPercent2DP(mult) + "");
					valueList.Add(count+"");
					resultString += getTextByRefIdWithDynTextList("dishScoreResult",keyList,valueList);
				}
				break;
			case "COOK_TIME":
				keyList.Add("[mult]");
				keyList.Add("[count]");
				if(mult > 0f){
					valueList.Add("+" + CommonAPI.convertRatioToPercent2DP(mult));
					valueList.Add(count+"");
					resultString += getTextByRefIdWithDynTextList("cookTimeResult",keyList,valueList);
				}else if (mult < 0f){
					valueList.Add(CommonAPI.convertRatioToPercent2DP(mult) + "");
					valueList.Add(count+"");
					resultString += getTextByRefIdWithDynTextList("cookTimeResult",keyList,valueList);
				}
				break;
			case "RESEARCH_TIME":
				keyList.Add("[mult]");
				keyList.Add("[count]");
				if(mult > 0f){
					valueList.Add("+" + CommonAPI.convertRatioToPercent2DP(mult));
					valueList.Add(count+"");
					resultString += getTextByRefIdWithDynTextList("researchTimeResult",keyList,valueList);
				}else if (mult < 0f){
					valueList.Add(CommonAPI.convertRatioToPercent2DP(mult) + "");
					valueList.Add(count+"");
					resultString += getTextByRefIdWithDynTextList("researchTimeResult",keyList,valueList);
				}
				break;
			case "STATION_TIME":
				keyList.Add("[mult]");
				keyList.Add("[count]");
				if(mult > 0f){
					valueList.Add("+" + CommonAPI.convertRatioToPercent2DP(mult));
					valueList.Add(count+"");
					resultString += getTextByRefIdWithDynTextList("processTimeResult",keyList,valueList);
				}else if (mult < 0f){
					valueList.Add(CommonAPI.convertRatioToPercent2DP(mult) + "");
					valueList.Add(count+"");
					resultString += getTextByRefIdWithDynTextList("processTimeResult",keyList,valueList);
				}
				break;
			case "STATION_QUALITY_UP":
				keyList.Add("[mult]");
				keyList.Add("[count]");
				// Quality rewards print the multiplier without any added sign, and each direction
				// uses its own template.
				valueList.Add(CommonAPI.convertRatioToPercent2DP(mult) + "");
				valueList.Add(count+"");
				resultString += getTextByRefIdWithDynTextList("qualityUpResult",keyList,valueList);
				break;
			case "STATION_QUALITY_DOWN":
				keyList.Add("[mult]");
				keyList.Add("[count]");
				valueList.Add(CommonAPI.convertRatioToPercent2DP(mult) + "");
				valueList.Add(count+"");
				resultString += getTextByRefIdWithDynTextList("qualityDownResult",keyList,valueList);
				break;
			}
		}

		return resultString;

	}
	//API CHOICE EVENT RESULT --

	//API WORLD EVENT --
	public void addWorldEvent(string aRefId, string aTitle, string aText, string aScroll, int aMinLevel, int aMaxLevel, string aStatMultString, int aEffectDuration, int aWeight)
    {
		this.worldEventList.Add(new WorldEvent(aRefId, aTitle, aText, aScroll, aMinLevel, aMaxLevel, aStatMultString, aEffectDuration, aWeight));	
	}
	
	public void clearWorldEvent(){
		this.worldEventList.Clear();
	}
	
	public List<WorldEvent> getWorldEventList(){
		return this.worldEventList;
	}
	
	public WorldEvent getWorldEventByRefId(string aRefId){
		foreach(WorldEvent c in this.worldEventList)
		{
			if(c.getWorldEventRefId() == aRefId)
			{
				return c;
			}
		}
		return new WorldEvent();
	}
	
	/// <summary>
	/// Both level bounds are inclusive; this returns every event in range, without weighting or
	/// selection.
	/// </summary>
	public List<WorldEvent> getWorldEventListByLevel(int aLevel){
		List<WorldEvent> templist = new List<WorldEvent>();
		foreach(WorldEvent c in this.worldEventList)
		{
			if(aLevel >= c.getMinLevel() && aLevel <= c.getMaxLevel())
			{
				templist.Add(c);
			}
		}
		return templist;
	}
	
	public WorldEvent getRandomWorldEventByLevel(int aLevel){
		List<WorldEvent> templist = new List<WorldEvent>();
		List<int> weightlist = new List<int>();
		foreach(WorldEvent c in this.worldEventList)
		{
			if(aLevel >= c.getMinLevel() && aLevel <= c.getMaxLevel())
			{
				// templist and weightlist are filled together, so the index drawn from the weights
				// maps straight back to its event.
				templist.Add(c);
				weightlist.Add(c.getWeight());
			}
		}
		int index = CommonAPI.getWeightedRandomIndex(weightlist);
		// An index of -1 from CommonAPI.getWeightedRandomIndex yields a default WorldEvent.
		if(index != -1){
			return templist[index];
		}
		return new WorldEvent();
	}
	//API WORLD EVENT --

    //API SINNER EVENT --
    public void addSinnerEvent(string aRefId, string aTitle, string aText, string aResult, int aMinLevel, int aMaxLevel, string aDeity, string aSinner, List<string> aDataList, List<Hashtable> aRewardList, int aPenalty, int aCompleteMax, int aWeight)
    {
        this.sinnerEventList.Add(new SinnerEvent(aRefId, aTitle, aText, aResult, aMinLevel, aMaxLevel, aDeity, aSinner, aDataList, aRewardList, aPenalty, aCompleteMax, aWeight));
    }

    public void clearSinnerEventList()
    {
        this.sinnerEventList.Clear();
    }

    public List<SinnerEvent> getSinnerEventList()
    {
        return this.sinnerEventList;
    }

    public SinnerEvent getSinnerEventByRefId(string aRefId)
    {
        foreach (SinnerEvent c in this.sinnerEventList)
        {
            if (c.getSinnerEventRefId() == aRefId)
            {
                return c;
            }
        }
        return new SinnerEvent();
    }

    public List<SinnerEvent> getSinnerEventListByLevel(int aLevel)
    {
        List<SinnerEvent> templist = new List<SinnerEvent>();
        foreach (SinnerEvent c in this.sinnerEventList)
        {
            if (aLevel >= c.getMinLevel() && aLevel <= c.getMaxLevel())
            {
                templist.Add(c);
            }
        }
        return templist;
    }

    public SinnerEvent getRandomSinnerEventByLevel(int aLevel, Dictionary<string, int> aDeityList)
    {
        List<SinnerEvent> templist = new List<SinnerEvent>();
        List<int> weightlist = new List<int>();
        foreach (SinnerEvent c in this.sinnerEventList)
        {
            if (aLevel >= c.getMinLevel() && aLevel <= c.getMaxLevel())
            {
                //If it's deity related, then can pickup only if it exist in the list
                string deityRefId = c.getDeityRefId();
                // Three gates must all pass: aLevel within the event's inclusive range,
                // checkCompleteCount true, and either no deity on the event or that deity present
                // as a key of aDeityList.
                if (c.checkCompleteCount())
                {
                    if (deityRefId == String.Empty || aDeityList.ContainsKey(deityRefId))
                    {
                        templist.Add(c);
                        weightlist.Add(c.getWeight());
                    }
                }
            }
        }
        // The same -1 rule as the world events: a -1 index returns a default SinnerEvent.
        int index = CommonAPI.getWeightedRandomIndex(weightlist);
        if (index != -1)
        {
            return templist[index];
        }
        return new SinnerEvent();
    }
    //API SINNER EVENT --

    //API ACTION--
    public void addAction(string aRefId, string aText, string aDialogue, string aActionTypeList, int aSeverity, string aTargetTypeList){
		// GameAction's constructor splits the two type strings on '@', and the filter below
		// compares against those lists.
		this.actionList.Add(new GameAction(aRefId,aText,aDialogue,aActionTypeList,aSeverity,aTargetTypeList));	
	}
	
	public void clearAction(){
		this.actionList.Clear();
	}
	
	public List<GameAction> getActionList(){
		return this.actionList;
	}
	
	public GameAction getActionByRefId(string aRefId){
		foreach(GameAction c in this.actionList)
		{
			if(c.getActionRefId() == aRefId)
			{
				return c;
			}
		}
		return new GameAction();
	}

	public List<GameAction> filterActionListByActionTypeList(List<string> aActionTypeList){
		List<GameAction> templist = new List<GameAction>();
		foreach(GameAction c in this.actionList)
		{
			// An empty filter list lets every action through. Otherwise an action passes when any
			// one of its types appears in the filter.
			if(aActionTypeList.Count == 0){
				templist.Add(c);
				continue;
			}
			if (aActionTypeList.Intersect(c.getActionTypeList()).Any())
			{
				templist.Add(c);
			}
		}
		return templist;
	}
	//API ACTION--

	//API TARGET--
	public void addTarget(string aTargetRefId, string aTargetText, int aSeverity, string aTargetType, string aActionTypeList){
		this.targetList.Add(new Target(aTargetRefId,aTargetText,aSeverity,aTargetType,aActionTypeList));	
	}
	
	public void clearTarget(){
		this.targetList.Clear();
	}

	public List<Target> getTargetList(){
		return this.targetList;
	}

	public Target getTargetByRefId(string aRefId){
		foreach(Target c in this.targetList)
		{
			if(c.getTargetRefId() == aRefId)
			{
				return c;
			}
		}
		return new Target();
	}

	public List<Target> filterTargetListByTargetTypeList(List<string> aTargetTypeList){
		List<Target> templist = new List<Target>();
		foreach(Target c in this.targetList)
		{
			// The same rule for targets: an empty filter keeps all, and a single shared type keeps
			// a target.
			if(aTargetTypeList.Count == 0){
				templist.Add(c);
				continue;
			}
			if (aTargetTypeList.Intersect(c.getTargetTypeList()).Any())
			{
				templist.Add(c);
			}
		}
		return templist;
	}
	//API TARGET--

	//API ADJECTIVE--
	public void addAdjective(string aAdjectiveRefId, string aAdjectiveText, int aSeverity, string aTargetTypeList){
		this.adjectiveList.Add(new Adjective(aAdjectiveRefId,aAdjectiveText,aSeverity,aTargetTypeList));	
	}
	
	public void clearAdjective(){
		this.adjectiveList.Clear();
	}
	
	public List<Adjective> getAdjectiveList(){
		return this.adjectiveList;
	}
	
	public Adjective getAdjectiveByRefId(string aRefId){
		foreach(Adjective c in this.adjectiveList)
		{
			if(c.getAdjectivetRefId() == aRefId)
			{
				return c;
			}
		}
		return new Adjective();
	}

	public List<Adjective> filterAdjectiveListByTargetTypeList(List<string> aTargetTypeList){
		List<Adjective> templist = new List<Adjective>();
		foreach(Adjective c in this.adjectiveList)
		{
			// Adjectives are filtered by target types with the same empty-keeps-all, any-overlap
			// rule.
			if(aTargetTypeList.Count == 0){
				templist.Add(c);
				continue;
			}
			if (aTargetTypeList.Intersect(c.getTargetTypeList()).Any())
			{
				templist.Add(c);
			}
		}
		return templist;
	}
	//API ADJECTIVE--

	//API MOTIVE--
	public void addMotive(string aMotiveRefId, string aMotiveText, string aMotiveDialogue, int aSeverity, string aMotiveTypeList, string aActionTypeList, string aTargetTypeList){
		this.motiveList.Add(new Motive(aMotiveRefId,aMotiveText,aMotiveDialogue,aSeverity,aMotiveTypeList,aActionTypeList,aTargetTypeList));	
	}
	
	public void clearMotive(){
		this.motiveList.Clear();
	}
	
	public List<Motive> getMotiveList(){
		return this.motiveList;
	}
	
	public Motive getMotiveByRefId(string aRefId){
		foreach(Motive c in this.motiveList)
		{
			if(c.getMotiveRefId() == aRefId)
			{
				return c;
			}
		}
		return new Motive();
	}
	
	public List<Motive> filterMotiveListByMotiveTypeList(List<string> aMotiveTypeList){
		List<Motive> templist = new List<Motive>();
		foreach(Motive c in this.motiveList)
		{
			// Motives are matched on their motive type list, with the same empty-keeps-all,
			// any-overlap rule.
			if(aMotiveTypeList.Count == 0){
				templist.Add(c);
				continue;
			}
			if (aMotiveTypeList.Intersect(c.getMotiveTypeList()).Any())
			{
				templist.Add(c);
			}
		}
		return templist;
	}
	//API MOTIVE--

	//API HAIR --
	public void addHair(string aHairRefId, string aName, string aGender, Vector3 aPosition, Vector3 aRotation, float aMaxScale, float aMinScale)
    {
		this.hairList.Add(new Hair(aHairRefId, aName, aGender, aPosition, aRotation, aMaxScale, aMinScale));	
	}
	
	public void clearHair(){
		this.hairList.Clear();
	}
	
	public int getHairListCount(){
		return this.hairList.Count;
	}
	
	public Hair getHairByIndex(int index)
	{
		// Any index at or past the end gives a default Hair instead of an exception.
		if(index < this.hairList.Count)
		{
			return this.hairList[index];
		}
		return new Hair();
	}
	
	public Hair getRandomHairByGender(string aGender)
    {
		List<Hair> templist = getHairListByGender(aGender);

		// UnityEngine.Random.Range(int, int) excludes its upper bound, so the index runs from 0 to
		// Count. Drawing Count, a 1 in Count+1 chance, returns a default Hair, and with no hair
		// for the gender that is the only outcome.
		int index = UnityEngine.Random.Range(0,templist.Count+1);
		if(index < templist.Count)
		{
			return templist[index];
		}
		return new Hair();
	}
	
	public List<Hair> getHairListByGender(string aGender)
    {
		List<Hair> templist = new List<Hair>();
		foreach(Hair c in this.hairList)
		{
			string databaseGender = c.getGender();
			// Hair marked "BOTH" is eligible for either gender.
			if(databaseGender == aGender || databaseGender == "BOTH")
			{
				templist.Add(c);
			}
		}
		return templist;
	}
	
	public Hair getHairByRefId(string aRefId){
		foreach(Hair h in this.hairList)
		{
			if(h.getHairRefId() == aRefId)
			{
				return h;
			}
		}
		return new Hair();
	}
	//API HAIR --

	//API STORYSINNER --
	public void addStorySinner(string aId, string aName, string aDesc, int aMalice, int aPride, int aGreed, int aApathy, int aWeight, int aHeight, int aAge, float aDirt, string aHairRefId, string aGender, int aEyeIndex, int aMouthIndex, int aFaceHairIndex)
    {
		this.storySinnerList.Add(new StorySinner(aId, aName, aDesc, aMalice, aPride, aGreed, aApathy, aWeight, aHeight, aAge, aDirt, aHairRefId,aGender,aEyeIndex,aMouthIndex,aFaceHairIndex));	
	}
	
	public void clearStorySinner(){
		this.storySinnerList.Clear();
	}
	
	public StorySinner getStorySinnerByRefId(string aRefId){
		foreach(StorySinner c in this.storySinnerList)
		{
			if(c.getStorySinnerRefId() == aRefId)
			{
				return c;
			}
		}
		return new StorySinner();
	}
	//API STORYSINNER --

	//API Text--
	public void addText(string aTextRefId, string aReference, string aText){
		//Notice for repeated Item
		if(this.textList.ContainsKey(aTextRefId)){
			// Repeated refIds are logged and dropped, so the first text loaded for a key stays.
			CommonAPI.debug(aTextRefId + ' ' + "ALREADY IN REF TEXT");
		}else{
			this.textList.Add(aTextRefId,new GameText(aTextRefId,aReference,aText));
		}
	}
	
	public void clearText(){
		this.textList.Clear();
	}
	
	//These could be a variety of purpose such as hints
	public List<string> getTextListByRefIdPrefix(string aPrefix, int aDigits){
		// A nonzero showText preference makes this and every other text getter return keys in
		// place of text.
		int showTextRef = PlayerPrefs.GetInt("showText",0);

		Dictionary<string,string> tempList = new Dictionary<string, string>();
		foreach(string key in this.textList.Keys){
			if(key.StartsWith(aPrefix)){
				if(showTextRef == 0)
				{
					tempList.Add(key,CommonAPI.replaceTextEncoding(this.textList[key].getText()));
				}else{
					tempList.Add(key,key);
				}
			}
		}

		List<string> finalList = new List<string>();
		bool flagCheck = false;
		int count = 0;
		// Walks numbered keys prefix+1, prefix+2 and so on, zero-padded to aDigits. It stops at
		// the first gap or after tempList.Count steps. With prefix "hint", 3 digits and keys
		// hint001, hint002 and hint004, two entries come back; hint004 is cut off by the gap at
		// hint003.
		while(!flagCheck && count < tempList.Count){
			count++;
			string key = aPrefix+count.ToString().PadLeft(aDigits,'0');
			if(tempList.ContainsKey(key)){
				finalList.Add(tempList[key]);
			}else{
				flagCheck = true;
			}
		}
		return finalList;
	}
	
	/**
	GET Text by RefId
	@param string aRefId: The ID of the Game text
	@returns string : the replaced version of the text
	**/
	public string getTextByRefId(string aRefId){
		int showTextRef = PlayerPrefs.GetInt("showText",0);
		
		if(this.textList.ContainsKey(aRefId)){
			string resultText = CommonAPI.replaceTextEncoding(this.textList[aRefId].getText());
			if(showTextRef == 0)
			{
				return resultText;
			}else{
				return aRefId;
			}
		}
		// A missing refId returns the refId itself, so absent text shows its key instead of
		// failing.
		return aRefId;
	}

	public string getTextByRefIdWithDynText(string aRefId, string replaceKey, string replaceValue){
		int showTextRef = PlayerPrefs.GetInt("showText",0);

		if(this.textList.ContainsKey(aRefId)){
			string resultText = this.textList[aRefId].getText();
			// The key is replaced before CommonAPI.replaceTextEncoding runs, so the inserted value
			// also passes through that conversion.
			resultText = resultText.Replace(replaceKey,replaceValue);
			resultText = CommonAPI.replaceTextEncoding(resultText);
			if(showTextRef == 0)
			{
				return resultText;
			}else{
				return aRefId;
			}
		}
		return aRefId;
	}

	public string[] getTextSplitByRefIdWithString(string aRefId, string splitString){
		int showTextRef = PlayerPrefs.GetInt("showText",0);
		
		if(this.textList.ContainsKey(aRefId)){
			string resultText = this.textList[aRefId].getText();
			resultText = CommonAPI.replaceTextEncoding(resultText);
			// String.Split(char[]) splits on each character of splitString, not on the whole
			// string. A split string "|;" cuts at every '|' and at every ';'.
			var splitString2D = resultText.Split(splitString.ToCharArray());
			if(showTextRef == 0)
			{
				return splitString2D;
			}else{
				// In key-display mode and on a miss, the refId itself is split on '@', which gives
				// a one-element array when it holds no '@'.
				return aRefId.Split('@');
			}
		}
		return aRefId.Split('@');
	}

	public string getTextByRefIdWithDynTextList(string aRefId, List<string> replaceKey, List<string> replaceValue){
		int showTextRef = PlayerPrefs.GetInt("showText",0);

		if(this.textList.ContainsKey(aRefId)){
			string resultText = this.textList[aRefId].getText();
			//Replace
			for(int k = 0; k < replaceKey.Count; k++){
				// Keys and values pair by index, so replaceValue needs at least as many entries as
				// replaceKey. Replacements run in list order, so text inserted by an earlier value
				// is still open to later keys.
				resultText = resultText.Replace(replaceKey[k],replaceValue[k]);
			}
			resultText = CommonAPI.replaceTextEncoding(resultText);
			if(showTextRef == 0)
			{
				return resultText;
			}else{
				return aRefId;
			}
		}
		return aRefId;
	}

	/**
	Get Text By RefId But also can give Color for Easier Text Replacing
	**/
	public string getTextByRefIdWithDynTextListColorTag(string aRefId, List<string> replaceKey, List<string> replaceValue, string colorTag){
		int showTextRef = PlayerPrefs.GetInt("showText",0);
		if(this.textList.ContainsKey(aRefId)){
			string resultText = this.textList[aRefId].getText();
			//Replace
			for(int k = 0; k < replaceKey.Count; k++){
				resultText = resultText.Replace(replaceKey[k],replaceValue[k]);
			}
			resultText = CommonAPI.replaceTextEncoding(resultText);
			if(showTextRef == 0)
			{
				// The colour tag wraps the text, and "[-]" closes it. A missing refId comes back
				// bare, with no tag.
				return colorTag+resultText+"[-]";
			}else{
				return colorTag+aRefId+"[-]";
			}
		}
		return aRefId;
	}

	public string replaceTextInTextString(string textString, List<string> replaceKey, List<string> replaceValue){
		//Replace
		for(int k = 0; k < replaceKey.Count; k++){
			// The same index pairing as getTextByRefIdWithDynTextList, applied to a caller's
			// string without text lookup or encoding conversion.
			textString = textString.Replace(replaceKey[k],replaceValue[k]);
		}
		return textString;
	}

	//API Text--

	//API RandomText--
	public void addRandomText(string aTextRefId, string aSetId, string aText){
		this.randomTextList.Add(new RandomText(aTextRefId,aSetId,aText));
	}
	
	public void clearRandomTextList(){
		this.randomTextList.Clear();
	}
	
	public string getRandomTextFromSet(string aSet){
		List<string> templist = new List<string>();
		foreach(RandomText c in this.randomTextList)
		{
			if(c.getSetId() == aSet)
			{
				templist.Add(c.getText());
			}
		}
		if(templist.Count > 0){
			// The pick is uniform over the set's rows. A set with no rows gives string.Empty.
			return templist[UnityEngine.Random.Range(0,templist.Count)];
		}
		return string.Empty;
	}

	/// <summary>
	/// Rows from all listed sets share one pool, so a set with more rows is proportionally more
	/// likely to supply the text.
	/// </summary>
	public string getRandomTextFromSetList(List<string> aSet){
		List<string> templist = new List<string>();
		foreach(RandomText c in this.randomTextList)
		{
			if(aSet.Contains(c.getSetId()))
			{
				templist.Add(c.getText());
			}
		}
		if(templist.Count > 0){
			return templist[UnityEngine.Random.Range(0,templist.Count)];
		}
		return string.Empty;
	}
	//API RandomText--

	//API Logo
	public void addLogoPart(string aLogoPartRefId, string aUnlockMode, int aUnlockValue, string aAssetName)
    {
		this.logoPartList.Add(new LogoPart(aLogoPartRefId,aUnlockMode,aUnlockValue,aAssetName));
	}

	public void clearLogoPartList()
    {
		this.logoPartList.Clear();
	}

	public LogoPart getLogoPartByRefId(string refId)
    {
		for(int i = 0; i < this.logoPartList.Count; i++)
		{
			if(this.logoPartList[i].getLogoPartRefId() == refId)
			{
				return this.logoPartList[i];
			}
		}
		return new LogoPart();
	}

	public List<LogoPart> getLogoPartsByUnlockMode(string unlockMode)
    {
		List<LogoPart> templist = new List<LogoPart>();
		for(int i = 0; i < this.logoPartList.Count; i++)
		{
			if(this.logoPartList[i].getUnlockMode() == unlockMode)
			{
				templist.Add(this.logoPartList[i]);
			}
		}
		return templist;
	}

	public List<LogoPart> getLogoPartsByUnlockModeValue(string unlockMode, int unlockValue){
		List<LogoPart> templist = new List<LogoPart>();
		for(int i = 0; i < this.logoPartList.Count; i++)
		{
			// Both the unlock mode and the exact unlock value must match; the result follows load
			// order.
			if(this.logoPartList[i].getUnlockMode() == unlockMode && this.logoPartList[i].getUnlockValue() == unlockValue)
			{
				templist.Add(this.logoPartList[i]);
			}
		}
		return templist;
	}

	//API Cutscenes--
	public void addCutsceneLine(string aRefId, string aSetId, string aNextRefId, string aBg, string aItem, string aBgm, string aSfx, string aMovement, Dictionary<string,int> aStatAdd, string aConditionType, float aConditionValue, string aConditionString, bool aCanSkip, bool aSceneChange, List<CutsceneAnim> aAnimList, List<string> aCutsceneLightRefIdList,float aAutoProceedTime){
		this.cutsceneLineList.Add(new CutsceneLine(aRefId,aSetId,aNextRefId,aBg,aItem,aBgm,aSfx,aMovement,aStatAdd,aConditionType,aConditionValue,aConditionString,aCanSkip,aSceneChange,aAnimList,aCutsceneLightRefIdList,aAutoProceedTime));
	}
	
	public void clearCutsceneList(){
		this.cutsceneLineList.Clear();
	}
	
	public List<CutsceneLine> getCutsceneList(){
		return this.cutsceneLineList;
	}
	
	public Dictionary<string,CutsceneLine> getCutsceneListBySetId(string aSetId){
		Dictionary<string,CutsceneLine> templist = new Dictionary<string, CutsceneLine>();
		foreach(CutsceneLine c in this.cutsceneLineList){
			if(c.getCutsceneSetId() == aSetId){
				// Keyed by line refId so a set's lines can be reached by id. A refId repeated
				// within the set makes Dictionary.Add throw.
				templist.Add(c.getCutsceneLineRefId(),c);
			}
		}
		return templist;
	}
	//New Cutscene System V2 ---
	public void addCutsceneModel(string aRefId, string aAtlasSet, string aMatPrefix, int aEye, int aMouth, int aFaceHair, string aArm, string aLeg, string aBody, string aFaceAttach, Vector3 aFaceAttachPos,bool aFaceAttachOutline,string aHeadAttach, Vector3 aHeadAttachPos,bool aHeadAttachOutline,string aBodyAttach, Vector3 aBodyAttachPos,bool aBodyAttachOutline, string aFolderName, float aHeight, float aWeight, int aIdleVar){
		this.cutsceneModelList.Add(new CutsceneModel(aRefId,aAtlasSet,aMatPrefix,aEye,aMouth,aFaceHair,aArm,aLeg,aBody,aFaceAttach,aFaceAttachPos,aFaceAttachOutline,aHeadAttach,aHeadAttachPos,aHeadAttachOutline,aBodyAttach,aBodyAttachPos,aBodyAttachOutline,aFolderName,aHeight,aWeight,aIdleVar));
	}
	
	public void clearCutsceneModelList(){
		this.cutsceneModelList.Clear();
	}
	
	public List<CutsceneModel> getCutsceneModelList(){
		return this.cutsceneModelList;
	}
	
	public CutsceneModel getCutsceneModelByRefId(string aRefId){
		foreach(CutsceneModel c in this.cutsceneModelList)
		{
			if(c.getCutsceneModelRefId() == aRefId)
			{
				return c;
			}
		}
		return new CutsceneModel();
	}
	//New Cutscene System  ---

	//Cutscene Light
	public void addCutsceneLight(string aRefId,string aLightType,Vector3 aLightPos, Vector3 aLightRotation, string aLightColor, Dictionary<string,float> aLightMod){
		this.cutsceneLightList.Add(new CutsceneLight(aRefId,aLightType,aLightPos,aLightRotation,aLightColor,aLightMod));
	}

	public void clearCutsceneLightList(){
		this.cutsceneLightList.Clear();
	}
	
	public List<CutsceneLight> getCutsceneLightList(){
		return this.cutsceneLightList;
	}
	
	public CutsceneLight getCutsceneLightByRefId(string aRefId){
		foreach(CutsceneLight c in this.cutsceneLightList)
		{
			if(c.getCutsceneLightRefId() == aRefId)
			{
				return c;
			}
		}
		return new CutsceneLight();
	}

	//API Cutscenes--

	//Tutorials API --
	public void addTutorial(string aTutorialRefId, string aTutorialSetRefId, int aTutorialOrderIndex, string aTutorialText, string aNextInstr, string aCharaTexture, Vector2 aTextPos, bool aShowUIArrow, string aUIArrowAnchor, Vector2 aUIArrowPos, Vector2 aUIArrowScale, Vector2 aUIArrowOffset, bool aShowFieldArrow, string aFieldArrowAnchor, Vector2 aFieldArrowScale, Vector2 aFieldArrowOffset, bool aShowFrame, string aFrameAnchor, Vector2 aFramePos, Vector2 aFrameScale){
		this.tutorialList.Add(new Tutorial(aTutorialRefId,aTutorialSetRefId,aTutorialOrderIndex,aTutorialText,aNextInstr,aCharaTexture,aTextPos,aShowUIArrow,aUIArrowAnchor,aUIArrowPos,aUIArrowScale,aUIArrowOffset,aShowFieldArrow,aFieldArrowAnchor,aFieldArrowScale,aFieldArrowOffset,aShowFrame,aFrameAnchor,aFramePos,aFrameScale));
	}
	
	public void clearTutorialList(){
		this.tutorialList.Clear();
	}
	
	public List<Tutorial> getTutorialList(){
		return this.tutorialList;
	}
	
	public Tutorial getTutorialByRefId(string aRefId){
		foreach(Tutorial c in this.tutorialList)
		{
			if(c.getTutorialRefId() == aRefId)
			{
				return c;
			}
		}
		return new Tutorial();
	}
	
	public Dictionary<int,Tutorial> getTutorialListBySet(string aSet){
		Dictionary<int,Tutorial> templist = new Dictionary<int,Tutorial>();
		foreach(Tutorial c in this.tutorialList)
		{
			if(c.getTutorialSetRefId() == aSet)
			{
				// Keyed by order index. Two tutorials of one set with the same index make
				// Dictionary.Add throw.
				templist.Add(c.getTutorialOrderIndex(),c);
			}
		}
		return templist;
	}
	//Tutorials API --

	//API GAME ACHIEVEMENT --
	public void addGameAchievement(string aRefId, string aSteamId, string aSuccessCondition, int aReqCount, string aCheckString, bool aGlobalCheck, string aDesc){
		this.gameAchievementList.Add(new GameAchievement(aRefId, aSteamId, aSuccessCondition, aReqCount, aCheckString, aGlobalCheck, aDesc));	
	}
	
	public void clearGameAchievement(){
		this.gameAchievementList.Clear();
	}
	
	public List<GameAchievement> getAchievementList(){
		return this.gameAchievementList;
	}
	
	public List<GameAchievement> getAchievementListBySuccessCondition(string succesCondition){
		List<GameAchievement> templist = new List<GameAchievement>();
		foreach(GameAchievement g in this.gameAchievementList)
		{
			// Exact match on the success condition; the result keeps load order and may be empty.
			if(g.getSuccessCondition() == succesCondition)
			{
				templist.Add(g);
			}
		}
		return templist;
	}
	
	public GameAchievement getAchievementByRefId(string aRefId){
		foreach(GameAchievement g in this.gameAchievementList)
		{
			if(g.getAchievementRefId() == aRefId)
			{
				return g;
			}
		}
		return new GameAchievement();
	}
	
	public GameAchievement getAchievementBySteamID(string steamId){
		foreach(GameAchievement g in this.gameAchievementList)
		{
			// Matches on the platform achievement id instead of the refId, and returns the first
			// hit in load order.
			if(g.getSteamId()== steamId)
			{
				return g;
			}
		}
		return new GameAchievement();
	}
	//API GAME ACHIEVEMENT --

	//API SETTINGS
	public void addSettings(string aRefId, string aName, string aDesc, string aPage, string aType, string aPrefName, string aDefault, string aCategory, bool aCanBeChanged){
		// Keyed by player-pref name, so a repeated pref name makes Dictionary.Add throw.
		this.settingsList.Add(aPrefName, new Settings(aRefId, aName, aDesc, aPage, aType, aPrefName, aDefault, aCategory, aCanBeChanged));	
	}
	
	public void clearSettings(){
		this.settingsList.Clear();
	}
	
	public Dictionary<string,Settings> getSettingsList(){
		return this.settingsList;
	}

	public Dictionary<string,Settings> getSettingsByCategory(string category){
		Dictionary<string,Settings> tempList = new Dictionary<string,Settings>();
		foreach(Settings s in this.settingsList.Values){
			if(s.getSettingCategory() == category){
				// The result is keyed by settings refId, unlike settingsList itself, which is
				// keyed by pref name.
				tempList.Add(s.getSettingsRefId(),s);
			}
		}
		return tempList;
	}

	public Settings getSettingsByRefID(string aRefID){
		foreach(Settings s in this.settingsList.Values){
			if(s.getSettingsRefId() == aRefID){
				return s;
			}
		}
		return new Settings();
	}

	public Settings getSettingsByPlayerPrefName(string aPref){
		if(this.settingsList.ContainsKey(aPref)){
			return this.settingsList[aPref];
		}
		return new Settings();
	}

	public KeyCode getKeyCodeByPrefName(string aPref){
		if(this.settingsList.ContainsKey(aPref)){
			return this.settingsList[aPref].getAssignedKey();
		}
		// The parameterless KeyCode is the enum's zero value, KeyCode.None, which is returned when
		// the pref name is unknown.
		return new KeyCode();
	}
	//API SETTINGS

//--------CONSTANT API ALTERED -----
	public void addConstant(string aLookUpKey, string aValue){
		// Dictionary.Add throws when the lookup key is already present.
		this.constantList.Add(aLookUpKey,new GameConstant(aLookUpKey,aValue));
	}
	
	public void clearConstant(){
		this.constantList.Clear();
	}

	public string getConstantByRefID(string aRefID){
		if(this.constantList.ContainsKey(aRefID)){
			return this.constantList[aRefID].getValue();
		}
		// An unknown key returns the key itself. The int and float versions return -1 instead.
		return aRefID;
	}

	public int getIntConstantByRefID(string aRefID){
		if(this.constantList.ContainsKey(aRefID)){
			// CommonAPI parses the stored text on every call; nothing is cached.
			return CommonAPI.parseInt(this.constantList[aRefID].getValue());
		}
		return -1;
	}

	public float getFloatConstantByRefID(string aRefID){
		if(this.constantList.ContainsKey(aRefID)){
			return CommonAPI.parseFloat(this.constantList[aRefID].getValue());
		}
		return -1f;
	}

	public void clearBannedWords(){
		this.bannedWords.Clear();
	}

	public List<string> getBannedWords(){
		return this.bannedWords;
	}

	public void addBannedWord(string aWord){
		this.bannedWords.Add(aWord);
	}

    public void makeV3ProtoDB() {
    }
	//CONSTANT API ALTERED--


    /*---------------------------OPERATION FUNCTIONS ------*/

    //FOR Deity Event List
    public Dictionary<string, int> convertStringToDictionaryStringInt(string aOrderList)
    {
        Dictionary<string, int> templist = new Dictionary<string, int>();
        // Expects "key#number" entries joined by '@', so "a#2@b#5" becomes {a: 2, b: 5}. Each
        // entry needs a '#', and a repeated key makes Dictionary.Add throw.
        string[] listString = aOrderList.Split('@');
        foreach (string s in listString)
        {
            string[] itemInfo = s.Split('#');
            templist.Add(itemInfo[0], CommonAPI.parseInt(itemInfo[1]));
        }
        return templist;
    }
}
