using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The player's whole runtime model: identity, level and stage, the day clock, favor and starch,
/// facilities, cooking ranges, the pit and the bar, stations and their slots, ingredients, recipes,
/// research and dishes, upgrades, unlocked deities, events, objectives, tutorials, shop "new"
/// flags, the logo and the stats. Scalar values are kept only in their SC-encoded form. The
/// collections hold references to the reference-data objects (ingredients, recipes, facilities,
/// upgrades), so stock, made counts and modules live on those shared objects.
/// Getters that callers dereference return empty objects, never null; only getCurrWorldEvent can
/// return null.
/// </summary>
[Serializable]
public class PlayerV3 {

	// ================= MEMBERS =================

	// Every stat key the game reads, kept at 0 until counted.
	private static readonly string[] STAT_KEYS = { "ORDER", "SORTED", "HEAVEN", "DISH", "BREW", "STARCH_SPEND", "FAVOR_EARNED", "SHOWDOWN_WIN", "SHOWDOWN_LOSE" };

	// Tag that marks a persisted shop entry as still new; entries without it were viewed.
	private const string SHOP_ITEM_NEW_TAG = "NEW";

	// Identity
	private string playerIdEncode;
	private string playerNameEncode;
	private string restaurantNameEncode;
	private string petNameEncode;

	// Level, stage and day clock
	private LevelV3 currentLevel;
	private StageV3 currentStage;
	private List<string> completedStageList;
	private string currentCycleEncode;
	private string cycleTimeEncode;

	// Resources
	private string favorEncode;
	private string starchEncode;

	// Facilities, ranges, pit and bar
	private Dictionary<FacilityType, Facility> facilityList;
	private Dictionary<int, Range> rangeList;
	private string pitCapacityEncode;
	private string pitCapacityMaxEncode;
	private string pitCooldownEncode;
	private string pitCooldownMaxEncode;
	private string barFavorEncode;
	private string ownedVovkaEncode;

	// Stations
	private Dictionary<string, StationV3> stationList;
	private Dictionary<int, StationSlotV3> stationSlotList;

	// Ingredients, recipes, research and dishes
	private Dictionary<string, IngredientV3> ingredientList;
	private Dictionary<string, Recipe> recipeList;
	private Recipe currentResearch;
	private string researchTimeTotalEncode;
	private string researchTimeLeftEncode;
	private List<Dish> dishList;
	private List<string> dishHistory;

	// Upgrades and deities
	private Dictionary<UpgradeType, Upgrade> upgradeList;
	private List<string> deityList;

	// Events
	private WorldEvent currWorldEvent;
	private string worldEventCooldownEncode;
	private string worldEventDurationEncode;
	private SinnerEvent currSinnerEvent;
	private SinnerV3 eventSinner;
	private string sinnerEventDeityEncode;
	private string sinnerEventDurationEncode;
	private string sinnerEventCooldownEncode;
	private string choiceEventCooldownEncode;
	private string sinnerCountEncode;

	// Objectives and tutorials
	private ObjectiveV3 mainObjective;
	private List<ObjectiveV3> completedMainObjectiveList;
	private List<string> completedTutorialList;

	// Shop "new" flags: refIds per category, and the "category#refId" keys already viewed.
	private Dictionary<string, List<string>> newShopItemList;
	private List<string> viewedShopItemList;

	// Logo
	private List<string> logoDesign;
	private List<string> logoParts;
	private Dictionary<int, bool> newLogoParts;

	// Stats
	private Dictionary<string, int> dayStatList;
	private Dictionary<string, int> totalStatList;

	// ================= PROPERTIES =================

	private string playerId { get { return SC.ToString(playerIdEncode); } set { playerIdEncode = SC.FromString(value); } }
	private string playerName { get { return SC.ToString(playerNameEncode); } set { playerNameEncode = SC.FromString(value); } }
	private string restaurantName { get { return SC.ToString(restaurantNameEncode); } set { restaurantNameEncode = SC.FromString(value); } }
	private string petName { get { return SC.ToString(petNameEncode); } set { petNameEncode = SC.FromString(value); } }
	private int currentCycle { get { return SC.ToInt(currentCycleEncode); } set { currentCycleEncode = SC.FromInt(value); } }
	private int cycleTime { get { return SC.ToInt(cycleTimeEncode); } set { cycleTimeEncode = SC.FromInt(value); } }
	private int favor { get { return SC.ToInt(favorEncode); } set { favorEncode = SC.FromInt(value); } }
	private int starch { get { return SC.ToInt(starchEncode); } set { starchEncode = SC.FromInt(value); } }
	private int pitCapacity { get { return SC.ToInt(pitCapacityEncode); } set { pitCapacityEncode = SC.FromInt(value); } }
	private int pitCapacityMax { get { return SC.ToInt(pitCapacityMaxEncode); } set { pitCapacityMaxEncode = SC.FromInt(value); } }
	private int pitCooldown { get { return SC.ToInt(pitCooldownEncode); } set { pitCooldownEncode = SC.FromInt(value); } }
	private int pitCooldownMax { get { return SC.ToInt(pitCooldownMaxEncode); } set { pitCooldownMaxEncode = SC.FromInt(value); } }
	private int barFavor { get { return SC.ToInt(barFavorEncode); } set { barFavorEncode = SC.FromInt(value); } }
	private int ownedVovka { get { return SC.ToInt(ownedVovkaEncode); } set { ownedVovkaEncode = SC.FromInt(value); } }
	private int researchTimeTotal { get { return SC.ToInt(researchTimeTotalEncode); } set { researchTimeTotalEncode = SC.FromInt(value); } }
	private int researchTimeLeft { get { return SC.ToInt(researchTimeLeftEncode); } set { researchTimeLeftEncode = SC.FromInt(value); } }
	private int worldEventCooldown { get { return SC.ToInt(worldEventCooldownEncode); } set { worldEventCooldownEncode = SC.FromInt(value); } }
	private int worldEventDuration { get { return SC.ToInt(worldEventDurationEncode); } set { worldEventDurationEncode = SC.FromInt(value); } }
	private string sinnerEventDeity { get { return SC.ToString(sinnerEventDeityEncode); } set { sinnerEventDeityEncode = SC.FromString(value); } }
	private int sinnerEventDuration { get { return SC.ToInt(sinnerEventDurationEncode); } set { sinnerEventDurationEncode = SC.FromInt(value); } }
	private int sinnerEventCooldown { get { return SC.ToInt(sinnerEventCooldownEncode); } set { sinnerEventCooldownEncode = SC.FromInt(value); } }
	private int choiceEventCooldown { get { return SC.ToInt(choiceEventCooldownEncode); } set { choiceEventCooldownEncode = SC.FromInt(value); } }
	private int sinnerCount { get { return SC.ToInt(sinnerCountEncode); } set { sinnerCountEncode = SC.FromInt(value); } }

	// ================= CONSTRUCTORS =================

	public PlayerV3() : this(string.Empty, string.Empty) {
	}

	public PlayerV3(string aId, string aName) {
		playerId = aId;
		playerName = aName;
		restaurantName = string.Empty;
		petName = string.Empty;

		currentLevel = new LevelV3();
		currentStage = new StageV3();
		completedStageList = new List<string>();
		currentCycle = 0;
		cycleTime = 0;

		favor = 0;
		starch = 0;

		facilityList = new Dictionary<FacilityType, Facility>();
		rangeList = new Dictionary<int, Range>();
		pitCapacity = 0;
		pitCapacityMax = 0;
		pitCooldown = 0;
		pitCooldownMax = 0;
		barFavor = 0;
		ownedVovka = 0;

		stationList = new Dictionary<string, StationV3>();
		stationSlotList = new Dictionary<int, StationSlotV3>();

		ingredientList = new Dictionary<string, IngredientV3>();
		recipeList = new Dictionary<string, Recipe>();
		currentResearch = new Recipe();
		researchTimeTotal = 0;
		researchTimeLeft = 0;
		dishList = new List<Dish>();
		dishHistory = new List<string>();

		upgradeList = new Dictionary<UpgradeType, Upgrade>();
		deityList = new List<string>();

		currWorldEvent = null;
		worldEventCooldown = 0;
		worldEventDuration = 0;
		currSinnerEvent = new SinnerEvent();
		eventSinner = new SinnerV3();
		sinnerEventDeity = string.Empty;
		sinnerEventDuration = 0;
		sinnerEventCooldown = 0;
		choiceEventCooldown = 0;
		sinnerCount = 0;

		mainObjective = new ObjectiveV3();
		completedMainObjectiveList = new List<ObjectiveV3>();
		completedTutorialList = new List<string>();

		newShopItemList = new Dictionary<string, List<string>>();
		viewedShopItemList = new List<string>();

		logoDesign = new List<string>();
		logoParts = new List<string>();
		newLogoParts = new Dictionary<int, bool>();

		dayStatList = new Dictionary<string, int>();
		totalStatList = new Dictionary<string, int>();
		foreach (string key in STAT_KEYS) {
			dayStatList.Add(key, 0);
			totalStatList.Add(key, 0);
		}
	}

	// ================= IDENTITY =================

	public string getPlayerId() {
		return playerId;
	}

	public string getPlayerName() {
		return playerName;
	}

	public void setPlayerName(string aName) {
		playerName = aName;
	}

	public string getRestaurantName() {
		return restaurantName;
	}

	public void setRestaurantName(string aName) {
		restaurantName = aName;
	}

	/// <summary>
	/// The restaurant's handle: "@" and the restaurant name in lower case, keeping only letters,
	/// digits, '_' and '.', so "Hell's Kitchen 2" gives "@hellskitchen2".
	/// </summary>
	public string getRestaurantInstagram() {
		string handle = string.Empty;
		foreach (char c in CommonAPI.toLower(restaurantName)) {
			if (char.IsLetterOrDigit(c) || c == '_' || c == '.') {
				handle += c;
			}
		}
		return "@" + handle;
	}

	public string getPetName() {
		return petName;
	}

	public void setPetName(string aName) {
		petName = aName;
	}

	/// <summary>
	/// The save-directory entry read back by the settings screen:
	/// name|restaurant|logo design ('@'-joined)|level ref id|stage ref id|dd/MM/yy|HH:mm.
	/// </summary>
	public string getSaveString() {
		DateTime now = DateTime.Now;
		return playerName
			+ "|" + restaurantName
			+ "|" + CommonAPI.convertListStringToString(logoDesign)
			+ "|" + currentLevel.getLevelRefId()
			+ "|" + currentStage.getStageRefId()
			+ "|" + now.ToString("dd/MM/yy", CultureInfo.InvariantCulture)
			+ "|" + now.ToString("HH:mm", CultureInfo.InvariantCulture);
	}

	// ================= LEVEL, STAGE AND TIME =================

	public LevelV3 getCurrentLevel() {
		return currentLevel;
	}

	public void setCurrentLevel(LevelV3 aLevel) {
		currentLevel = (aLevel != null) ? aLevel : new LevelV3();
	}

	/// <summary>
	/// True from level index aLevel on, so an unlock at 3 holds on levels 3 and 4.
	/// </summary>
	public bool checkLevel(int aLevel) {
		return currentLevel.getLevelIndex() >= aLevel;
	}

	public StageV3 getCurrentStage() {
		return currentStage;
	}

	/// <summary>
	/// When the stage being left was completed, its ref id joins the completed stage list and its
	/// main objective (the one that completed it) joins the completed objective list, before the
	/// new stage replaces it. A stage only ends through its completed main objective.
	/// </summary>
	public void setCurrentStage(StageV3 aStage, bool isPrevStageCompleted) {
		if (isPrevStageCompleted) {
			string prevStageRefId = currentStage.getStageRefId();
			if (prevStageRefId != string.Empty && !completedStageList.Contains(prevStageRefId)) {
				completedStageList.Add(prevStageRefId);
			}
			string prevObjectiveRefId = mainObjective.getObjectiveRefId();
			if (prevObjectiveRefId != string.Empty) {
				bool isListed = false;
				foreach (ObjectiveV3 aObjective in completedMainObjectiveList) {
					if (aObjective.getObjectiveRefId() == prevObjectiveRefId) {
						isListed = true;
						break;
					}
				}
				if (!isListed) {
					completedMainObjectiveList.Add(mainObjective);
				}
			}
		}
		currentStage = (aStage != null) ? aStage : new StageV3();
	}

	public bool checkStageCompleted(string aStageRefId) {
		return completedStageList.Contains(aStageRefId);
	}

	public List<string> getCompletedStageList() {
		return completedStageList;
	}

	public void setCompletedStageList(List<string> aList) {
		completedStageList = (aList != null) ? aList : new List<string>();
	}

	/// <summary>
	/// The day number.
	/// </summary>
	public int getCurrentCycle() {
		return currentCycle;
	}

	public void setCurrentCycle(int aCycle) {
		currentCycle = aCycle;
	}

	public void addCurrentCycle(int aCycle) {
		currentCycle += aCycle;
	}

	/// <summary>
	/// Turns passed within the current day.
	/// </summary>
	public int getCycleTime() {
		return cycleTime;
	}

	public void setCycleTime(int aTime) {
		cycleTime = aTime;
	}

	public void addCycleTime(int aTime) {
		cycleTime += aTime;
	}

	/// <summary>
	/// The stage's day cycle keys are phase end times; past the last one the phase is None (last
	/// orders).
	/// </summary>
	public DayPhase getCurrentPhase() {
		return currentStage.getPhaseByTime(cycleTime);
	}

	public DayPhase getNextPhase() {
		return currentStage.getNextPhaseByTime(cycleTime);
	}

	public Dictionary<int, DayPhase> getAllCyclePhases() {
		return currentStage.getDayCycle();
	}

	/// <summary>
	/// The current phase's end time minus its start, the previous phase's end (0 for the first
	/// phase). With keys 40 and 70 and a cycle time of 50 this is 30. 0 once the phases have run
	/// out.
	/// </summary>
	public int getCurrentPhaseDuration() {
		if (getCurrentPhase() == DayPhase.None) {
			return 0;
		}
		int endTime = currentStage.getPhaseEndTimeByTime(cycleTime);
		return endTime - currentStage.getPhaseStartTimeByTime(endTime - 1);
	}

	/// <summary>
	/// Turns left before the current phase ends, never below 0.
	/// </summary>
	public int getCurrentPhaseTimeLeft() {
		if (getCurrentPhase() == DayPhase.None) {
			return 0;
		}
		return Mathf.Max(0, currentStage.getPhaseEndTimeByTime(cycleTime) - cycleTime);
	}

	/// <summary>
	/// Turns already passed in the current phase, counted from the phase start.
	/// </summary>
	public float getCurrentPhaseTimeProgress() {
		if (getCurrentPhase() == DayPhase.None) {
			return 0f;
		}
		int endTime = currentStage.getPhaseEndTimeByTime(cycleTime);
		return (float)(cycleTime - currentStage.getPhaseStartTimeByTime(endTime - 1));
	}

	public bool checkIsMealPhase() {
		DayPhase currPhase = getCurrentPhase();
		return currPhase == DayPhase.Breakfast || currPhase == DayPhase.Lunch || currPhase == DayPhase.Dinner;
	}

	// ================= FAVOR AND STARCH =================

	public int getFavor() {
		return favor;
	}

	public void setFavor(int aFavor) {
		favor = aFavor;
	}

	/// <summary>
	/// Favor counted as earned also feeds the FAVOR_EARNED stat, which the day report turns into
	/// starch.
	/// </summary>
	public void addFavor(int aFavor, bool countEarned = false) {
		favor += aFavor;
		if (countEarned) {
			addDayStat("FAVOR_EARNED", aFavor);
			addTotalStat("FAVOR_EARNED", aFavor);
		}
	}

	public bool checkFavor(int aFavor) {
		return favor >= aFavor;
	}

	/// <summary>
	/// Takes aFavor when there is enough, or always when forced. The result reports whether there
	/// was enough, even when forced. With clampZero the favor never stays below 0, so a forced
	/// 50 from 20 leaves 0 and returns false.
	/// </summary>
	public bool tryUseFavor(int aFavor, bool forceUse = false, bool clampZero = true) {
		bool hasEnough = checkFavor(aFavor);
		if (hasEnough || forceUse) {
			favor -= aFavor;
		}
		if (clampZero) {
			favor = Mathf.Max(0, favor);
		}
		return hasEnough;
	}

	public int getStarch() {
		return starch;
	}

	public void setStarch(int aStarch) {
		starch = aStarch;
	}

	public void addStarch(int aStarch, bool isReward = false) {
		starch += aStarch;
	}

	/// <summary>
	/// Spends aStarch when there is enough, or whatever is left when forced; what is spent counts in
	/// STARCH_SPEND. Returns whether there was enough.
	/// </summary>
	public bool tryUseStarch(int aStarch, bool forceUse) {
		bool hasEnough = starch >= aStarch;
		if (hasEnough || forceUse) {
			int spent = hasEnough ? aStarch : Mathf.Max(0, starch);
			starch -= spent;
			addDayStat("STARCH_SPEND", spent);
			addTotalStat("STARCH_SPEND", spent);
		}
		return hasEnough;
	}

	// ================= FACILITIES =================

	/// <summary>
	/// A type the player does not own gives an empty Facility (empty ref id).
	/// </summary>
	public Facility getFacilityByFacilityType(FacilityType aType) {
		if (facilityList.ContainsKey(aType)) {
			return facilityList[aType];
		}
		return new Facility();
	}

	/// <summary>
	/// One facility per type: a new one replaces the old. A facility with an empty ref id (an
	/// unknown lookup) is ignored. A range gets its SLOT_NUMBER cooking slots; slots added by an
	/// upgrade are built over the new range's build duration first.
	/// </summary>
	public void addFacility(Facility aFacility) {
		if (aFacility == null || aFacility.getFacilityRefId() == string.Empty) {
			return;
		}
		bool isUpgrade = facilityList.ContainsKey(aFacility.getFacilityType());
		facilityList[aFacility.getFacilityType()] = aFacility;
		if (aFacility.getFacilityType() == FacilityType.Range) {
			addRangeSlots(aFacility, isUpgrade ? aFacility.getBuildDuration() : 0);
		}
	}

	/// <summary>
	/// Replaces the owned facilities (a loaded game); the range's cooking slots are made ready.
	/// </summary>
	public void setFacilityList(Dictionary<FacilityType, Facility> aList) {
		facilityList = (aList != null) ? aList : new Dictionary<FacilityType, Facility>();
		if (facilityList.ContainsKey(FacilityType.Range)) {
			addRangeSlots(facilityList[FacilityType.Range], 0);
		}
	}

	// Makes sure the range has a cooking slot for each of its SLOT_NUMBER, indexed from 0.
	private void addRangeSlots(Facility aRange, int aBuildTime) {
		int slotNumber = aRange.getEffectByKey("SLOT_NUMBER");
		for (int i = 0; i < slotNumber; i++) {
			addCookingSlot(i, aBuildTime);
		}
	}

	/// <summary>
	/// The owned facilities' ref ids joined with '@'.
	/// </summary>
	public string getFacilityRefIdString() {
		List<string> refIdList = new List<string>();
		foreach (Facility aFacility in facilityList.Values) {
			if (aFacility.getFacilityRefId() != string.Empty) {
				refIdList.Add(aFacility.getFacilityRefId());
			}
		}
		return CommonAPI.convertListStringToString(refIdList);
	}

	/// <summary>
	/// True when this facility, or one of the same type at the same or a higher level, is owned:
	/// an upgraded range also counts as owning the basic one.
	/// </summary>
	public bool hasFacility(Facility aFacility) {
		if (aFacility == null || aFacility.getFacilityRefId() == string.Empty) {
			return false;
		}
		Facility owned = getFacilityByFacilityType(aFacility.getFacilityType());
		if (owned.getFacilityRefId() == string.Empty) {
			return false;
		}
		return owned.getFacilityRefId() == aFacility.getFacilityRefId() || owned.getLevel() >= aFacility.getLevel();
	}

	// ================= RANGES =================

	/// <summary>
	/// Cooking slots keyed by index from 0. Idle slots hold an empty Dish.
	/// </summary>
	public Dictionary<int, Range> getRangeList() {
		return rangeList;
	}

	/// <summary>
	/// Adds an idle cooking slot at aIndex, built after aBuildTime turns. An existing slot is kept
	/// as it is.
	/// </summary>
	public void addCookingSlot(int aIndex, int aBuildTime) {
		if (!rangeList.ContainsKey(aIndex)) {
			rangeList.Add(aIndex, new Range(new Dish(), 0, 0, aBuildTime));
		}
	}

	/// <summary>
	/// The lowest slot index that is built and not cooking, or -1.
	/// </summary>
	public int GetInActiveRange() {
		List<int> slotIndexList = new List<int>(rangeList.Keys);
		slotIndexList.Sort();
		foreach (int aIndex in slotIndexList) {
			Range aRange = rangeList[aIndex];
			if (aRange.getDish().getDishId() == string.Empty && aRange.getBuildTimeLeft() <= 0) {
				return aIndex;
			}
		}
		return -1;
	}

	public bool isCooking() {
		foreach (Range aRange in rangeList.Values) {
			if (aRange.getDish().getDishId() != string.Empty) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Puts aDish on the idle slot aSlot and returns the slot, or -1 when the slot does not exist
	/// or is busy. A new cook (useIngredients) takes the dish's ingredients from stock and scores
	/// the dish: the ingredient qualities (High 100, Mid 50, Low 15 a unit, curved by 1.2) place it
	/// between the recipe's minimum and maximum score, then the RecipeScore upgrade and the range's
	/// COOK_SCORE choice effect (one charge used) add their share, as the recipe screen shows. A
	/// dish on the stove is not in storage until it is done. A loaded dish keeps its saved state.
	/// </summary>
	public int setCookDish(Dish aDish, bool useIngredients, int aSlot) {
		if (aDish == null || !rangeList.ContainsKey(aSlot)) {
			return -1;
		}
		Range aRange = rangeList[aSlot];
		if (aRange.getDish().getDishId() != string.Empty) {
			return -1;
		}
		if (useIngredients) {
			List<Hashtable> checkList = aDish.getPlayerIngredientCheckList();
			int itemTotal = 0;
			int itemScore = 0;
			foreach (Hashtable aItem in checkList) {
				int count = CommonAPI.parseInt(aItem["count"].ToString());
				switch (CommonAPI.convertStringToIngredientQuality(aItem["quality"].ToString())) {
				case IngredientQuality.High:
					itemTotal += count;
					itemScore += 100 * count;
					break;
				case IngredientQuality.Mid:
					itemTotal += count;
					itemScore += 50 * count;
					break;
				case IngredientQuality.Low:
					itemTotal += count;
					itemScore += 15 * count;
					break;
				}
			}
			float perfectPercent = 0f;
			if (itemTotal > 0) {
				perfectPercent = Mathf.Pow((float)itemScore / (float)itemTotal, 1.2f) / Mathf.Pow(100f, 1.2f);
			}
			Recipe recipe = getRecipeByRefId(aDish.getRecipeRefId());
			int baseScore = Mathf.RoundToInt(Mathf.Lerp(recipe.getScoreMin(), recipe.getScoreMax(), perfectPercent));
			int upgradeBonus = Mathf.RoundToInt(baseScore * getUpgradeValueByType(UpgradeType.RecipeScore));
			Facility range = getFacilityByFacilityType(FacilityType.Range);
			float eventEffect = range.getChoiceEventEffect("COOK_SCORE");
			// Rounded away from zero, as on the recipe screen.
			int eventBonus = 0;
			if (eventEffect < 0f) {
				eventBonus = Mathf.FloorToInt(baseScore * eventEffect);
			} else {
				eventBonus = Mathf.CeilToInt(baseScore * eventEffect);
			}
			range.reduceCountOnChoiceEventEffect("COOK_SCORE", 1);
			aDish.setDishScore(Mathf.Max(0, baseScore + upgradeBonus + eventBonus));

			useIngredientList(checkList);
			aDish.setIsStored(false);
		}
		aRange.setDish(aDish);
		return aSlot;
	}

	/// <summary>
	/// The dish cooking in aSlot, or an empty Dish.
	/// </summary>
	public Dish getCookDishInSlot(int aSlot) {
		if (rangeList.ContainsKey(aSlot)) {
			return rangeList[aSlot].getDish();
		}
		return new Dish();
	}

	public int getCookTimeMax(int aSlot) {
		if (rangeList.ContainsKey(aSlot)) {
			return rangeList[aSlot].getCookTimeMax();
		}
		return 0;
	}

	public void setCookTimeMax(int aSlot, int aTime) {
		if (rangeList.ContainsKey(aSlot)) {
			rangeList[aSlot].setCookTimeMax(aTime);
		}
	}

	public int getCookTimeLeft(int aSlot) {
		if (rangeList.ContainsKey(aSlot)) {
			return rangeList[aSlot].getCookTimeLeft();
		}
		return 0;
	}

	public void setCookTimeLeft(int aSlot, int aTime) {
		if (rangeList.ContainsKey(aSlot)) {
			rangeList[aSlot].setCookTimeLeft(aTime);
		}
	}

	/// <summary>
	/// Counts down the dish in aSlot. The turn it runs out, the dish goes into storage and the dish
	/// list, its recipe's made count and the DISH stat go up, and the dish is returned; it stays on
	/// the slot until clearCompletedDishes. Otherwise an empty Dish is returned.
	/// </summary>
	public Dish passTimeOnCooking(int aSlot, int aElapsed) {
		if (!rangeList.ContainsKey(aSlot)) {
			return new Dish();
		}
		Range aRange = rangeList[aSlot];
		Dish aDish = aRange.getDish();
		// A slot already at zero has been reported and only waits to be cleared.
		if (aDish.getDishId() == string.Empty || aRange.getCookTimeLeft() <= 0) {
			return new Dish();
		}
		aRange.setCookTimeLeft(Mathf.Max(0, aRange.getCookTimeLeft() - aElapsed));
		if (aRange.getCookTimeLeft() > 0) {
			return new Dish();
		}
		aDish.setIsStored(true);
		addDish(aDish);
		getRecipeByRefId(aDish.getRecipeRefId()).addMadeCount(1);
		addDayStat("DISH");
		addTotalStat("DISH");
		return aDish;
	}

	/// <summary>
	/// Frees the given slots for the next dish.
	/// </summary>
	public void clearCompletedDishes(List<int> aSlotList) {
		foreach (int aSlot in aSlotList) {
			if (rangeList.ContainsKey(aSlot)) {
				rangeList[aSlot].setDish(new Dish());
				rangeList[aSlot].setCookTimeMax(0);
				rangeList[aSlot].setCookTimeLeft(0);
			}
		}
	}

	// ================= PIT =================

	public int getPitCapacity() {
		return pitCapacity;
	}

	public void setPitCapacity(int aCapacity) {
		pitCapacity = aCapacity;
	}

	public int getPitCapacityMax() {
		return pitCapacityMax;
	}

	public void setPitCapacityMax(int aCapacity) {
		pitCapacityMax = aCapacity;
	}

	public int getPitCooldown() {
		return pitCooldown;
	}

	public void setPitCooldown(int aCooldown) {
		pitCooldown = aCooldown;
	}

	/// <summary>
	/// Turns between two sinners falling into the pit, from the pit facility.
	/// </summary>
	public void setPitCooldownMax(int aCooldown) {
		pitCooldownMax = aCooldown;
	}

	/// <summary>
	/// Never above the maximum.
	/// </summary>
	public void addPitCapacity(int aCapacity) {
		pitCapacity = Mathf.Min(pitCapacityMax, pitCapacity + aCapacity);
	}

	/// <summary>
	/// Never below zero.
	/// </summary>
	public void reducePitCapacity(int aCapacity) {
		pitCapacity = Mathf.Max(0, pitCapacity - aCapacity);
	}

	public bool checkPitHasSinner() {
		return pitCapacity > 0;
	}

	/// <summary>
	/// While the pit is not full its cooldown runs; each time it runs out a sinner falls in and the
	/// cooldown restarts. A PIT_COOLDOWN module on the pit shortens each restarted cooldown by its
	/// ratio (never below 1 turn) and spends one lifespan. Returns "" when no sinner fell in,
	/// "PIT" when one did, and "PIT#starchItemRefId" when the module ran out on the way. A full
	/// pit keeps its cooldown ready at the full length.
	/// </summary>
	public string passTimeOnPit(int aElapsed) {
		if (aElapsed <= 0) {
			return string.Empty;
		}
		if (pitCapacity >= pitCapacityMax) {
			pitCooldown = getPitCooldownEffective(getFacilityByFacilityType(FacilityType.Pit));
			return string.Empty;
		}
		string result = string.Empty;
		string depletedRefId = string.Empty;
		pitCooldown -= aElapsed;
		while (pitCooldown <= 0 && pitCapacity < pitCapacityMax) {
			pitCapacity++;
			result = "PIT";
			Facility pit = getFacilityByFacilityType(FacilityType.Pit);
			StarchItem module = pit.getFacilityModule();
			float moduleValue = pit.getFacilityModuleValue("PIT_COOLDOWN");
			pitCooldown += getPitCooldownEffective(pit);
			if (moduleValue > 0f && pit.reduceModuleLifespan(1)) {
				depletedRefId = module.getStarchItemRefId();
			}
		}
		if (pitCapacity >= pitCapacityMax) {
			pitCooldown = getPitCooldownEffective(getFacilityByFacilityType(FacilityType.Pit));
		}
		if (result != string.Empty && depletedRefId != string.Empty) {
			result += "#" + depletedRefId;
		}
		return result;
	}

	// The pit cooldown with the pit module's reduction: 10 turns with 0.25 give 10 - 2 = 8.
	private int getPitCooldownEffective(Facility aPit) {
		int cooldown = pitCooldownMax - Mathf.RoundToInt(pitCooldownMax * aPit.getFacilityModuleValue("PIT_COOLDOWN"));
		return Mathf.Max(1, cooldown);
	}

	// ================= BAR =================

	public int getBarFavor() {
		return barFavor;
	}

	public void setBarFavor(int aFavor) {
		barFavor = aFavor;
	}

	/// <summary>
	/// Every whole multiple of the bar's FAVOR effect becomes one Vovka (counted as BREW) and the
	/// remainder stays: 7 + 5 with 5 required gives 2 Vovka and 2 bar favor.
	/// </summary>
	public void addBarFavor(int aFavor) {
		barFavor += aFavor;
		int favorRequired = getFacilityByFacilityType(FacilityType.Bar).getEffectByKey("FAVOR");
		if (favorRequired <= 0) {
			return;
		}
		int brewed = barFavor / favorRequired;
		barFavor = barFavor % favorRequired;
		if (brewed > 0) {
			ownedVovka += brewed;
			addDayStat("BREW", brewed);
			addTotalStat("BREW", brewed);
		}
	}

	public int getOwnedVovka() {
		return ownedVovka;
	}

	public void setOwnedVovka(int aCount) {
		ownedVovka = aCount;
	}

	public void useOwnedVovka(int aCount) {
		ownedVovka = Mathf.Max(0, ownedVovka - aCount);
	}

	// ================= STATIONS =================

	public Dictionary<string, StationV3> getStationList() {
		return stationList;
	}

	/// <summary>
	/// An unknown id gives an empty StationV3.
	/// </summary>
	public StationV3 getStationById(string aId) {
		if (aId != null && stationList.ContainsKey(aId)) {
			return stationList[aId];
		}
		return new StationV3();
	}

	public void addStation(StationV3 aStation) {
		if (aStation == null || aStation.getId() == string.Empty) {
			return;
		}
		stationList[aStation.getId()] = aStation;
	}

	/// <summary>
	/// Builds a new station from the base one under a new unique id. The durability bonus is the
	/// StationDurability ratio of the base durability (0.1 on 50 gives 5, and the station starts
	/// full at 55); the build discount is the StationBuildTime ratio of the real-time build
	/// duration.
	/// </summary>
	public StationV3 addStation(BaseStationV3 aBaseStation, float aDurabilityBonus, float aBuildTimeDiscount) {
		int idIndex = stationList.Count + 1;
		while (stationList.ContainsKey(idIndex.ToString())) {
			idIndex++;
		}
		string stationId = idIndex.ToString();
		StationV3 station = new StationV3(stationId, aBaseStation.getRefId(), aBaseStation.getName(), aBaseStation.getDesc(), aBaseStation.getStationFlavor(), aBaseStation.getType(), aBaseStation.getLevel(), aBaseStation.getSfx(), aBaseStation.getOutputIngredientRefId(), aBaseStation.getCooldownTurns(), aBaseStation.getCooldownTime(), aBaseStation.getStationResultList(), aBaseStation.getMaxDurability(), aBaseStation.getBuildDuration(), aBaseStation.getBuildDurationRealTime(), aBaseStation.getModuleSlotNum());
		station.setDurabilityBonus(Mathf.RoundToInt(aBaseStation.getMaxDurability() * aDurabilityBonus));
		station.resetDurability();
		station.setBuildRealTimeDiscount(aBaseStation.getBuildDurationRealTime() * aBuildTimeDiscount);
		stationList.Add(stationId, station);
		return station;
	}

	/// <summary>
	/// Removes the station; a slot that held it becomes empty.
	/// </summary>
	public void removeStation(string aId) {
		if (aId == null || !stationList.ContainsKey(aId)) {
			return;
		}
		stationList.Remove(aId);
		foreach (StationSlotV3 aSlot in stationSlotList.Values) {
			if (aSlot.getStation() != null && aSlot.getStation().getId() == aId) {
				aSlot.setStation(new StationV3());
			}
		}
	}

	public void clearStationList() {
		stationList.Clear();
	}

	public bool hasBaseStation(BaseStationV3 aBaseStation) {
		foreach (StationV3 aStation in stationList.Values) {
			if (aStation.getRefId() == aBaseStation.getRefId()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The stations placed in slots, in slot order. With includeAll false only stations that
	/// output an ingredient are listed, the ones whose output quality an effect can change.
	/// </summary>
	public List<StationV3> getEquippedStationList(bool includeAll = true) {
		List<StationV3> equippedList = new List<StationV3>();
		List<int> slotIndexList = new List<int>(stationSlotList.Keys);
		slotIndexList.Sort();
		foreach (int aIndex in slotIndexList) {
			StationV3 aStation = stationSlotList[aIndex].getStation();
			if (aStation == null || aStation.getId() == string.Empty) {
				continue;
			}
			if (includeAll || aStation.getOutputIngredientRefId() != string.Empty) {
				equippedList.Add(aStation);
			}
		}
		return equippedList;
	}

	public bool CheckStationEquipped(StationV3 aStation) {
		if (aStation == null || aStation.getId() == string.Empty) {
			return false;
		}
		foreach (StationSlotV3 aSlot in stationSlotList.Values) {
			if (aSlot.getStation() != null && aSlot.getStation().getId() == aStation.getId()) {
				return true;
			}
		}
		return false;
	}

	public Dictionary<int, StationSlotV3> getStationSlotList() {
		return stationSlotList;
	}

	public void setStationSlotList(Dictionary<int, StationSlotV3> aList) {
		stationSlotList = (aList != null) ? aList : new Dictionary<int, StationSlotV3>();
	}

	/// <summary>
	/// Adds an empty slot at aIndex, replacing any slot there.
	/// </summary>
	public void addStationSlot(string aRefId, int aIndex) {
		stationSlotList[aIndex] = new StationSlotV3(aRefId, aIndex);
	}

	/// <summary>
	/// An unknown index gives an empty slot that is not in the list.
	/// </summary>
	public StationSlotV3 getStationSlotByIndex(int aIndex) {
		if (stationSlotList.ContainsKey(aIndex)) {
			return stationSlotList[aIndex];
		}
		return new StationSlotV3();
	}

	public void clearStationSlotList() {
		stationSlotList.Clear();
	}

	// ================= INGREDIENTS =================

	/// <summary>
	/// Owned ingredients by ref id. They are the reference-data objects, whose stock is the
	/// player's.
	/// </summary>
	public Dictionary<string, IngredientV3> getPlayerIngredientList() {
		return ingredientList;
	}

	/// <summary>
	/// An ingredient never owned gives an empty IngredientV3.
	/// </summary>
	public IngredientV3 getPlayerIngredient(string aRefId) {
		if (aRefId != null && ingredientList.ContainsKey(aRefId)) {
			return ingredientList[aRefId];
		}
		return new IngredientV3();
	}

	/// <summary>
	/// Stock of one quality; None gives the total over all qualities.
	/// </summary>
	public int getPlayerIngredientCount(string aRefId, IngredientQuality aQuality) {
		return getPlayerIngredient(aRefId).getStockAmt(aQuality);
	}

	public void addIngredient(IngredientV3 aIngredient, IngredientQuality aQuality, int aCount) {
		if (aIngredient == null || aIngredient.getIngredientRefId() == string.Empty) {
			return;
		}
		string refId = aIngredient.getIngredientRefId();
		if (!ingredientList.ContainsKey(refId)) {
			ingredientList.Add(refId, aIngredient);
		}
		ingredientList[refId].addStockAmt(aQuality, aCount);
	}

	public void clearIngredientList() {
		ingredientList.Clear();
	}

	/// <summary>
	/// The qualities (High, Mid, Low) of which at least one unit is left after the units the other
	/// slots of the dish already claim (entries with "refId" and "quality").
	/// </summary>
	public List<IngredientQuality> getIngredientAvailableQuality(string aRefId, Dictionary<int, Hashtable> aClaimedList) {
		List<IngredientQuality> availableList = new List<IngredientQuality>();
		IngredientQuality[] qualityOrder = { IngredientQuality.High, IngredientQuality.Mid, IngredientQuality.Low };
		foreach (IngredientQuality aQuality in qualityOrder) {
			int claimedCount = 0;
			foreach (Hashtable aClaimed in aClaimedList.Values) {
				if (aClaimed["refId"].ToString() == aRefId && aClaimed.ContainsKey("quality") && aClaimed["quality"] != null
					&& CommonAPI.convertStringToIngredientQuality(aClaimed["quality"].ToString()) == aQuality) {
					claimedCount++;
				}
			}
			if (getPlayerIngredientCount(aRefId, aQuality) > claimedCount) {
				availableList.Add(aQuality);
			}
		}
		return availableList;
	}

	/// <summary>
	/// Checks entries of "refId", "quality" and "count". Returns "PASS"; "INCOMPLETE" when a quality
	/// still has to be chosen (only when quality counts); or "INSUFFICIENT" when the stock is short,
	/// per quality, or in total with ignoreQuality.
	/// </summary>
	public string checkPlayerHasIngredients(List<Hashtable> aList, bool ignoreQuality) {
		Dictionary<string, int> neededList = new Dictionary<string, int>();
		Dictionary<string, IngredientQuality> neededQualityList = new Dictionary<string, IngredientQuality>();
		Dictionary<string, string> neededRefIdList = new Dictionary<string, string>();
		foreach (Hashtable aItem in aList) {
			string refId = aItem["refId"].ToString();
			IngredientQuality quality = IngredientQuality.None;
			if (aItem.ContainsKey("quality") && aItem["quality"] != null) {
				quality = CommonAPI.convertStringToIngredientQuality(aItem["quality"].ToString());
			}
			int count = CommonAPI.parseInt(aItem["count"].ToString());
			if (ignoreQuality) {
				quality = IngredientQuality.None;
			} else if (quality == IngredientQuality.None) {
				return "INCOMPLETE";
			}
			string key = refId + "@" + quality;
			if (neededList.ContainsKey(key)) {
				neededList[key] += count;
			} else {
				neededList.Add(key, count);
				neededQualityList.Add(key, quality);
				neededRefIdList.Add(key, refId);
			}
		}
		foreach (string key in neededList.Keys) {
			if (getPlayerIngredientCount(neededRefIdList[key], neededQualityList[key]) < neededList[key]) {
				return "INSUFFICIENT";
			}
		}
		return "PASS";
	}

	// Takes each entry's count from stock: the named quality first, then the others from High
	// down, so secondary ingredients (quality not chosen) are taken from whatever is held.
	private void useIngredientList(List<Hashtable> aList) {
		IngredientQuality[] qualityOrder = { IngredientQuality.High, IngredientQuality.Mid, IngredientQuality.Low, IngredientQuality.None };
		foreach (Hashtable aItem in aList) {
			string refId = aItem["refId"].ToString();
			if (!ingredientList.ContainsKey(refId)) {
				continue;
			}
			IngredientQuality quality = IngredientQuality.None;
			if (aItem.ContainsKey("quality") && aItem["quality"] != null) {
				quality = CommonAPI.convertStringToIngredientQuality(aItem["quality"].ToString());
			}
			int countLeft = CommonAPI.parseInt(aItem["count"].ToString());
			Dictionary<IngredientQuality, int> stockList = ingredientList[refId].getStockList();
			List<IngredientQuality> useOrder = new List<IngredientQuality>();
			if (quality != IngredientQuality.None) {
				useOrder.Add(quality);
			}
			foreach (IngredientQuality aQuality in qualityOrder) {
				if (!useOrder.Contains(aQuality)) {
					useOrder.Add(aQuality);
				}
			}
			foreach (IngredientQuality aQuality in useOrder) {
				if (countLeft <= 0) {
					break;
				}
				if (stockList.ContainsKey(aQuality) && stockList[aQuality] > 0) {
					int useCount = Mathf.Min(stockList[aQuality], countLeft);
					stockList[aQuality] -= useCount;
					countLeft -= useCount;
				}
			}
		}
	}

	// ================= RECIPES AND RESEARCH =================

	public Dictionary<string, Recipe> getRecipeList() {
		return recipeList;
	}

	/// <summary>
	/// A recipe the player does not have gives an empty Recipe.
	/// </summary>
	public Recipe getRecipeByRefId(string aRefId) {
		if (aRefId != null && recipeList.ContainsKey(aRefId)) {
			return recipeList[aRefId];
		}
		return new Recipe();
	}

	/// <summary>
	/// Adding the same recipe again changes nothing. A recipe with an empty ref id is ignored.
	/// </summary>
	public void addRecipe(Recipe aRecipe) {
		if (aRecipe == null || aRecipe.getRecipeRefId() == string.Empty) {
			return;
		}
		recipeList[aRecipe.getRecipeRefId()] = aRecipe;
	}

	public void clearRecipeList() {
		recipeList.Clear();
	}

	/// <summary>
	/// "ALL" (or "") means no filter; otherwise the filters are '@'-joined.
	/// </summary>
	public List<Recipe> getFilteredRecipeList(string aFilter, bool isResearched, bool includeUnresearched = false, bool matchAllFilters = false) {
		List<string> filterList = new List<string>();
		if (aFilter != null && aFilter != "ALL") {
			filterList = CommonAPI.convertStringToListString(aFilter, '@');
		}
		return getFilteredRecipeList(filterList, isResearched, includeUnresearched, matchAllFilters);
	}

	/// <summary>
	/// The player's recipes that are researched (isResearched), or still to research. A researched
	/// list can take the unresearched ones too (includeUnresearched). Filters are ingredient ref
	/// ids: with matchAllFilters a recipe must use all of them, otherwise any one; no filters let
	/// every recipe through.
	/// </summary>
	public List<Recipe> getFilteredRecipeList(List<string> aFilterList, bool isResearched, bool includeUnresearched = false, bool matchAllFilters = false) {
		List<Recipe> filteredList = new List<Recipe>();
		foreach (Recipe aRecipe in recipeList.Values) {
			bool researched = aRecipe.checkIsResearched();
			if (isResearched) {
				if (!researched && !includeUnresearched) {
					continue;
				}
			} else if (researched) {
				continue;
			}
			if (aFilterList != null && aFilterList.Count > 0) {
				int matchCount = 0;
				foreach (string aFilter in aFilterList) {
					if (aRecipe.checkContainsIngredient(aFilter)) {
						matchCount++;
					}
				}
				if (matchCount == 0 || (matchAllFilters && matchCount < aFilterList.Count)) {
					continue;
				}
			}
			filteredList.Add(aRecipe);
		}
		return filteredList;
	}

	public Recipe getCurrentResearch() {
		return currentResearch;
	}

	/// <summary>
	/// Starts researching aRecipe; a new research (useIngredients) takes the recipe's ingredients
	/// from stock, a loaded one does not. The research times are set separately.
	/// </summary>
	public void setCurrentResearch(Recipe aRecipe, bool useIngredients) {
		currentResearch = (aRecipe != null) ? aRecipe : new Recipe();
		if (useIngredients) {
			useIngredientList(currentResearch.getIngredientList());
		}
	}

	/// <summary>
	/// Starts researching aRecipe with the ingredient qualities chosen on aDish; a new research
	/// (useIngredients) takes those ingredients from stock.
	/// </summary>
	public void setCurrentResearchV2(Dish aDish, Recipe aRecipe, bool useIngredients) {
		currentResearch = (aRecipe != null) ? aRecipe : new Recipe();
		if (useIngredients && aDish != null) {
			useIngredientList(aDish.getPlayerIngredientCheckList());
		}
	}

	public int getResearchTimeTotal() {
		return researchTimeTotal;
	}

	public void setResearchTimeTotal(int aTime) {
		researchTimeTotal = aTime;
	}

	public int getResearchTimeLeft() {
		return researchTimeLeft;
	}

	public void setResearchTimeLeft(int aTime) {
		researchTimeLeft = aTime;
	}

	/// <summary>
	/// Counts down the research. When it runs out the recipe is researched (and no longer new in
	/// the lab), the lab is freed and the recipe is returned; otherwise an empty Recipe.
	/// </summary>
	public Recipe passTimeOnResearch(int aElapsed) {
		if (currentResearch.getRecipeRefId() == string.Empty) {
			return new Recipe();
		}
		researchTimeLeft = Mathf.Max(0, researchTimeLeft - aElapsed);
		if (researchTimeLeft > 0) {
			return new Recipe();
		}
		Recipe researched = currentResearch;
		researched.setIsResearched(true);
		addRecipe(researched);
		removeNewShopItem(researched.getRecipeRefId(), "RECIPE");
		currentResearch = new Recipe();
		researchTimeTotal = 0;
		researchTimeLeft = 0;
		return researched;
	}

	// ================= DISHES =================

	/// <summary>
	/// Finished dishes, or (cookedOnly false) also those still on the stove; storedOnly keeps only
	/// the dishes still in storage, not yet given away.
	/// </summary>
	public List<Dish> getDishList(bool cookedOnly, bool storedOnly = false) {
		List<Dish> resultList = new List<Dish>();
		foreach (Dish aDish in dishList) {
			if (!storedOnly || aDish.checkIsStored()) {
				resultList.Add(aDish);
			}
		}
		if (!cookedOnly) {
			List<int> slotIndexList = new List<int>(rangeList.Keys);
			slotIndexList.Sort();
			foreach (int aIndex in slotIndexList) {
				Dish aDish = rangeList[aIndex].getDish();
				if (aDish.getDishId() != string.Empty && !resultList.Contains(aDish) && (!storedOnly || aDish.checkIsStored())) {
					resultList.Add(aDish);
				}
			}
		}
		return resultList;
	}

	public void addDish(Dish aDish) {
		if (aDish != null && !dishList.Contains(aDish)) {
			dishList.Add(aDish);
		}
	}

	public void clearDishList() {
		dishList.Clear();
	}

	/// <summary>
	/// One more than the highest dish id held, finished or on the stove.
	/// </summary>
	public string getNextDishId() {
		int maxId = 0;
		List<Dish> allDishList = getDishList(false);
		foreach (Dish aDish in allDishList) {
			int dishId = 0;
			if (int.TryParse(aDish.getDishId(), NumberStyles.Integer, CultureInfo.InvariantCulture, out dishId) && dishId > maxId) {
				maxId = dishId;
			}
		}
		return (maxId + 1).ToString();
	}

	/// <summary>
	/// The finished dishes of one recipe; only those in storage unless includeNotStored.
	/// </summary>
	public List<Dish> getRecipeFilteredDishList(string aRecipeRefId, bool includeNotStored) {
		List<Dish> resultList = new List<Dish>();
		foreach (Dish aDish in dishList) {
			if (aDish.getRecipeRefId() == aRecipeRefId && (includeNotStored || aDish.checkIsStored())) {
				resultList.Add(aDish);
			}
		}
		return resultList;
	}

	/// <summary>
	/// Recipe ref ids of the dishes cooked at least once.
	/// </summary>
	public List<string> getDishHistory() {
		return dishHistory;
	}

	public void setDishHistory(List<string> aList) {
		dishHistory = (aList != null) ? aList : new List<string>();
	}

	public bool checkDishHistory(string aRecipeRefId) {
		return dishHistory.Contains(aRecipeRefId);
	}

	public void addNewDishCooked(string aRecipeRefId) {
		if (!dishHistory.Contains(aRecipeRefId)) {
			dishHistory.Add(aRecipeRefId);
		}
	}

	// ================= UPGRADES =================

	/// <summary>
	/// One upgrade per type: the new one replaces the old and is returned.
	/// </summary>
	public Upgrade addUpgrade(Upgrade aUpgrade) {
		upgradeList[aUpgrade.getUpgradeType()] = aUpgrade;
		return aUpgrade;
	}

	public void setUpgradeList(Dictionary<UpgradeType, Upgrade> aList) {
		upgradeList = (aList != null) ? aList : new Dictionary<UpgradeType, Upgrade>();
	}

	/// <summary>
	/// The upgrades' ref ids joined with '@'.
	/// </summary>
	public string getUpgradeRefIdString() {
		List<string> refIdList = new List<string>();
		foreach (Upgrade aUpgrade in upgradeList.Values) {
			refIdList.Add(aUpgrade.getUpgradeRefId());
		}
		return CommonAPI.convertListStringToString(refIdList);
	}

	/// <summary>
	/// The upgrade's value as a ratio, 0 without one.
	/// </summary>
	public float getUpgradeValueByType(UpgradeType aType) {
		if (upgradeList.ContainsKey(aType)) {
			return upgradeList[aType].getUpgradeValue();
		}
		return 0f;
	}

	/// <summary>
	/// 1 plus the value, so 0.2 gives 1.2.
	/// </summary>
	public float getUpgradeMultAddByType(UpgradeType aType) {
		return 1f + getUpgradeValueByType(aType);
	}

	/// <summary>
	/// 1 minus the value, so 0.1 gives 0.9.
	/// </summary>
	public float getUpgradeMultMinusByType(UpgradeType aType) {
		return 1f - getUpgradeValueByType(aType);
	}

	public List<Upgrade> getUpgradeListByDeityRefId(string aDeityRefId) {
		List<Upgrade> resultList = new List<Upgrade>();
		foreach (Upgrade aUpgrade in upgradeList.Values) {
			if (aUpgrade.getDeityRefId() == aDeityRefId) {
				resultList.Add(aUpgrade);
			}
		}
		return resultList;
	}

	// ================= DEITIES =================

	/// <summary>
	/// Ref ids of the deities met so far.
	/// </summary>
	public List<string> getDeityList() {
		return deityList;
	}

	public void setDeitylist(List<string> aList) {
		deityList = (aList != null) ? aList : new List<string>();
	}

	public void addUnlockedDeity(string aDeityRefId) {
		if (!deityList.Contains(aDeityRefId)) {
			deityList.Add(aDeityRefId);
		}
	}

	// ================= WORLD EVENTS =================

	/// <summary>
	/// Null when no world event runs.
	/// </summary>
	public WorldEvent getCurrWorldEvent() {
		return currWorldEvent;
	}

	/// <summary>
	/// Starts the event for its effect duration in days.
	/// </summary>
	public void setCurrWorldEvent(WorldEvent aEvent) {
		currWorldEvent = aEvent;
		worldEventDuration = (aEvent != null) ? aEvent.getEffectDuration() : 0;
	}

	public int getWorldEventCooldown() {
		return worldEventCooldown;
	}

	public void setWorldEventCooldown(int aCooldown) {
		worldEventCooldown = aCooldown;
	}

	/// <summary>
	/// Days left of the running world event.
	/// </summary>
	public int getWorldEventDuration() {
		return worldEventDuration;
	}

	public void setWorldEventDuration(int aDuration) {
		worldEventDuration = aDuration;
	}

	/// <summary>
	/// Passes a day on the running event. Returns true when this day ended it.
	/// </summary>
	public bool passCurrWorldEvent() {
		if (currWorldEvent == null) {
			return false;
		}
		worldEventDuration = Mathf.Max(0, worldEventDuration - 1);
		if (worldEventDuration == 0) {
			currWorldEvent = null;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Passes a day on the cooldown before the next world event.
	/// </summary>
	public void passWorldEventCoolDown() {
		worldEventCooldown = Mathf.Max(0, worldEventCooldown - 1);
	}

	// ================= SINNER EVENTS =================

	/// <summary>
	/// An empty SinnerEvent when none runs.
	/// </summary>
	public SinnerEvent getCurrSinnerEvent() {
		return currSinnerEvent;
	}

	/// <summary>
	/// Starts a wanted-sinner event: its sinner, the deity asking, and how many sinners pass before
	/// the wanted one shows up.
	/// </summary>
	public void setCurrSinnerEvent(SinnerEvent aEvent, SinnerV3 aSinner, string aDeityRefId, int aDuration) {
		currSinnerEvent = (aEvent != null) ? aEvent : new SinnerEvent();
		eventSinner = (aSinner != null) ? aSinner : new SinnerV3();
		sinnerEventDeity = (aDeityRefId != null) ? aDeityRefId : string.Empty;
		sinnerEventDuration = aDuration;
	}

	/// <summary>
	/// The wanted sinner, or an empty SinnerV3.
	/// </summary>
	public SinnerV3 getEventSinner() {
		return eventSinner;
	}

	public string getSinnerEventDeity() {
		return sinnerEventDeity;
	}

	public int getSinnerEventDuration() {
		return sinnerEventDuration;
	}

	public int getSinnerEventCooldown() {
		return sinnerEventCooldown;
	}

	public void setSinnerEventCooldown(int aCooldown) {
		sinnerEventCooldown = aCooldown;
	}

	/// <summary>
	/// Passes a day on the cooldown. True when it has run out and no event is running, so a new one
	/// may start.
	/// </summary>
	public bool passSinnerEventCoolDown() {
		sinnerEventCooldown = Mathf.Max(0, sinnerEventCooldown - 1);
		return sinnerEventCooldown == 0 && currSinnerEvent.getSinnerEventRefId() == string.Empty;
	}

	/// <summary>
	/// Counts one sinner shown against the running event. True once its duration has run out, when
	/// the wanted sinner is the one shown; always false without an event.
	/// </summary>
	public bool passSinnerEventDuration() {
		if (currSinnerEvent.getSinnerEventRefId() == string.Empty) {
			return false;
		}
		sinnerEventDuration = Mathf.Max(0, sinnerEventDuration - 1);
		return sinnerEventDuration == 0;
	}

	/// <summary>
	/// Ends the running event; a counted one raises the event's complete count, which limits how
	/// often it can come back.
	/// </summary>
	public void finishSinnerEvent(bool isCounted) {
		if (isCounted && currSinnerEvent.getSinnerEventRefId() != string.Empty) {
			currSinnerEvent.addCompleteCount(1);
		}
		currSinnerEvent = new SinnerEvent();
		eventSinner = new SinnerV3();
		sinnerEventDeity = string.Empty;
		sinnerEventDuration = 0;
	}

	// ================= CHOICE EVENTS =================

	public int getChoiceEventCooldown() {
		return choiceEventCooldown;
	}

	public void setChoiceEventCooldown(int aCooldown) {
		choiceEventCooldown = aCooldown;
	}

	/// <summary>
	/// Counts one new sinner against the cooldown. True when it has run out.
	/// </summary>
	public bool passChoiceEventCooldown() {
		choiceEventCooldown = Mathf.Max(0, choiceEventCooldown - 1);
		return choiceEventCooldown == 0;
	}

	/// <summary>
	/// Ends the world, sinner and choice events and clears their cooldowns.
	/// </summary>
	public void resetEvents() {
		currWorldEvent = null;
		worldEventCooldown = 0;
		worldEventDuration = 0;
		currSinnerEvent = new SinnerEvent();
		eventSinner = new SinnerV3();
		sinnerEventDeity = string.Empty;
		sinnerEventDuration = 0;
		sinnerEventCooldown = 0;
		choiceEventCooldown = 0;
	}

	/// <summary>
	/// Sinners generated so far; the count also makes each sinner's id.
	/// </summary>
	public int getSinnerCount() {
		return sinnerCount;
	}

	public void setSinnerCount(int aCount) {
		sinnerCount = aCount;
	}

	public void addSinnerCount() {
		sinnerCount++;
	}

	// ================= OBJECTIVES =================

	/// <summary>
	/// An empty ObjectiveV3 when none is set.
	/// </summary>
	public ObjectiveV3 getMainObjective() {
		return mainObjective;
	}

	public void setMainObjective(ObjectiveV3 aObjective) {
		mainObjective = (aObjective != null) ? aObjective : new ObjectiveV3();
	}

	/// <summary>
	/// Passes a day on the main objective. True while days remain, so an objective not yet complete
	/// is not game over; false when its time has run out.
	/// </summary>
	public bool passTimeOnMainObjective() {
		return mainObjective.addTimeElapsed(1);
	}

	/// <summary>
	/// The main objectives of completed stages; setCurrentStage adds them.
	/// </summary>
	public List<ObjectiveV3> getCompletedMainObjectiveList() {
		return completedMainObjectiveList;
	}

	public void setCompletedMainObjectiveList(List<ObjectiveV3> aList) {
		completedMainObjectiveList = (aList != null) ? aList : new List<ObjectiveV3>();
	}

	// ================= TUTORIALS =================

	public List<string> getCompletedTutorialList() {
		return completedTutorialList;
	}

	public void setCompletedTutorialList(List<string> aList) {
		completedTutorialList = (aList != null) ? aList : new List<string>();
	}

	public void addCompletedTutorialSet(string aTutorialSet) {
		if (!completedTutorialList.Contains(aTutorialSet)) {
			completedTutorialList.Add(aTutorialSet);
		}
	}

	public bool checkTutorialCompleted(string aTutorialSet) {
		return completedTutorialList.Contains(aTutorialSet);
	}

	// ================= SHOP "NEW" ITEMS =================

	/// <summary>
	/// Flags an item as new in its category (RECIPE, DISH, STATION, FACILITY, STARCHITEM-TYPE),
	/// unless the player has already viewed it there.
	/// </summary>
	public void addNewShopItem(string aRefId, string aCategory) {
		if (viewedShopItemList.Contains(aCategory + "#" + aRefId)) {
			return;
		}
		if (!newShopItemList.ContainsKey(aCategory)) {
			newShopItemList.Add(aCategory, new List<string>());
		}
		if (!newShopItemList[aCategory].Contains(aRefId)) {
			newShopItemList[aCategory].Add(aRefId);
		}
	}

	/// <summary>
	/// The item has been viewed: it is no longer new and is not flagged again.
	/// </summary>
	public void removeNewShopItem(string aRefId, string aCategory) {
		if (newShopItemList.ContainsKey(aCategory)) {
			newShopItemList[aCategory].Remove(aRefId);
		}
		string viewedKey = aCategory + "#" + aRefId;
		if (!viewedShopItemList.Contains(viewedKey)) {
			viewedShopItemList.Add(viewedKey);
		}
	}

	public bool checkNewShopItem(string aRefId, string aCategory) {
		return newShopItemList.ContainsKey(aCategory) && newShopItemList[aCategory].Contains(aRefId);
	}

	public bool hasNewShopItems() {
		foreach (List<string> aItemList in newShopItemList.Values) {
			if (aItemList.Count > 0) {
				return true;
			}
		}
		return false;
	}

	public bool hasNewShopItemsInCategory(string aCategory) {
		return newShopItemList.ContainsKey(aCategory) && newShopItemList[aCategory].Count > 0;
	}

	/// <summary>
	/// The saved form of the shop flags: "category#refId" for each viewed item and
	/// "category#refId#NEW" for each item still new.
	/// </summary>
	public List<string> getViewedShopItemList() {
		List<string> savedList = new List<string>(viewedShopItemList);
		foreach (KeyValuePair<string, List<string>> categoryPair in newShopItemList) {
			foreach (string aRefId in categoryPair.Value) {
				savedList.Add(categoryPair.Key + "#" + aRefId + "#" + SHOP_ITEM_NEW_TAG);
			}
		}
		return savedList;
	}

	/// <summary>
	/// Restores the shop flags from getViewedShopItemList's form.
	/// </summary>
	public void setViewedShopItemList(List<string> aList) {
		viewedShopItemList = new List<string>();
		newShopItemList = new Dictionary<string, List<string>>();
		if (aList == null) {
			return;
		}
		foreach (string aEntry in aList) {
			string[] entrySplit = aEntry.Split('#');
			if (entrySplit.Length < 2) {
				continue;
			}
			if (entrySplit.Length > 2 && entrySplit[2] == SHOP_ITEM_NEW_TAG) {
				addNewShopItem(entrySplit[1], entrySplit[0]);
			} else if (!viewedShopItemList.Contains(entrySplit[0] + "#" + entrySplit[1])) {
				viewedShopItemList.Add(entrySplit[0] + "#" + entrySplit[1]);
			}
		}
	}

	// ================= LOGO =================

	/// <summary>
	/// Placed logo items, each "type~value~x#y#rotation#scale#r#g#b".
	/// </summary>
	public List<string> getLogoDesign() {
		return logoDesign;
	}

	public void setLogoDesign(List<string> aDesign) {
		logoDesign = (aDesign != null) ? aDesign : new List<string>();
	}

	/// <summary>
	/// Clears the design back to an empty canvas.
	/// </summary>
	public void ResetLogoDesign() {
		logoDesign = new List<string>();
	}

	/// <summary>
	/// Asset names of the unlocked logo parts, in unlock order; the new flags are keyed by index in
	/// this list.
	/// </summary>
	public List<string> getLogoParts() {
		return logoParts;
	}

	public void setLogoPartsUnlocked(List<string> aList) {
		logoParts = (aList != null) ? aList : new List<string>();
	}

	/// <summary>
	/// Unlocks one part and flags it new.
	/// </summary>
	public void AddLogoPart(LogoPart aPart) {
		AddLogoPartsRange(new List<LogoPart>() { aPart }, true);
	}

	/// <summary>
	/// Unlocks the parts not owned yet, flagged new when markNew is set.
	/// </summary>
	public void AddLogoPartsRange(List<LogoPart> aPartList, bool markNew) {
		foreach (LogoPart aPart in aPartList) {
			if (aPart == null || aPart.getAssetName() == string.Empty || CheckOwnLogoPart(aPart)) {
				continue;
			}
			logoParts.Add(aPart.getAssetName());
			if (markNew) {
				newLogoParts[logoParts.Count - 1] = true;
			}
		}
	}

	public bool CheckOwnLogoPart(LogoPart aPart) {
		return logoParts.Contains(aPart.getAssetName());
	}

	public Dictionary<int, bool> getNewLogoParts() {
		return newLogoParts;
	}

	public void setNewLogoParts(Dictionary<int, bool> aList) {
		newLogoParts = (aList != null) ? aList : new Dictionary<int, bool>();
	}

	public bool CheckNewLogoUnlocked(int aIndex) {
		return newLogoParts.ContainsKey(aIndex) && newLogoParts[aIndex];
	}

	public void SetNewLogoUnlocked(int aIndex, bool isNew) {
		newLogoParts[aIndex] = isNew;
	}

	/// <summary>
	/// True while any unlocked part is still flagged new.
	/// </summary>
	public bool UnlockedNewLogos() {
		foreach (bool isNew in newLogoParts.Values) {
			if (isNew) {
				return true;
			}
		}
		return false;
	}

	// ================= STATS =================

	public Dictionary<string, int> getDayStatList() {
		return dayStatList;
	}

	public void setDayStatList(Dictionary<string, int> aList) {
		dayStatList = (aList != null) ? aList : new Dictionary<string, int>();
	}

	public Dictionary<string, int> getTotalStatList() {
		return totalStatList;
	}

	public void setTotalStatList(Dictionary<string, int> aList) {
		totalStatList = (aList != null) ? aList : new Dictionary<string, int>();
	}

	public void addDayStat(string aKey, int aCount = 1) {
		if (dayStatList.ContainsKey(aKey)) {
			dayStatList[aKey] += aCount;
		} else {
			dayStatList.Add(aKey, aCount);
		}
	}

	public void addTotalStat(string aKey, int aCount = 1) {
		if (totalStatList.ContainsKey(aKey)) {
			totalStatList[aKey] += aCount;
		} else {
			totalStatList.Add(aKey, aCount);
		}
	}

	/// <summary>
	/// 0 for a stat not counted today.
	/// </summary>
	public int getDayStat(string aKey) {
		if (dayStatList.ContainsKey(aKey)) {
			return dayStatList[aKey];
		}
		return 0;
	}

	public int getTotalStat(string aKey) {
		if (totalStatList.ContainsKey(aKey)) {
			return totalStatList[aKey];
		}
		return 0;
	}

	/// <summary>
	/// Starts a new day's counts at 0.
	/// </summary>
	public void resetDayStats() {
		dayStatList = new Dictionary<string, int>();
		foreach (string key in STAT_KEYS) {
			dayStatList.Add(key, 0);
		}
	}
}
