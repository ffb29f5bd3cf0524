/*
 * Models one station that turns queued sinners into StationResult outcomes while tracking build
 * progress, durability, cooldowns and an equipped module. A caller sorts a sinner in with
 * sortSinnerToStation (turn-based) or sortSinnerToStationRT (timed), which queues the sinner and
 * starts a cooldown. passTurnOnCooldown or passTimeOnCooldown then advances that cooldown,
 * resolves the head of the queue through getRandomizedStationResult and wears durability down.
 * While the station is under maintenance, passTimeOnCooldown regenerates durability instead of
 * processing. Scalar state sits in string fields reached only through private typed properties
 * that go through SC calls, so every read and write in the class passes through those properties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StationV3 {
    /// <summary>
    /// Each ...Encode string backs the same-named private property below, and code reads and writes
    /// the property rather than the string.
    /// </summary>
    private string stationIdEncode;
    private string stationRefIdEncode;
    private string stationNameEncode;
    private string stationDescEncode;
    private string stationFlavorEncode;
    private string stationTypeEncode;
    private string stationLevelEncode;
    private string sfxEncode;
    private string outputIngredientRefIdEncode;
    private string cooldownTurnsEncode;
    private string currentCooldownEncode;
    private string cooldownTimeEncode;
    private string currentCooldownTimeEncode;
	/// <summary>
	/// Maps each possible outcome to an int, and getRandomizedStationResult keeps the matching
	/// outcomes with the lowest int value.
	/// </summary>
	private Dictionary<StationResult, int> resultList;
    private string maxDurabilityEncode;
    private string durabilityEncode;
    private string buildDurationEncode;
    private string buildDurationRealTimeEncode;
    private string buildTimerEncode;
    private string moduleSlotNumEncode;
    /// <summary>
    /// Queue of sorted sinners: index 0 is the one being processed, and resolving or cancelling
    /// removes it.
    /// </summary>
    private List<SinnerV3> sinnerList;
    private string sortCountEncode;
    private string underMaintenanceEncode;
    private string durabilityBonusEncode;
    private string buildDurationDiscountEncode;
    /// <summary>
    /// Equipped module. Its effect int also sets moduleLifespan when it is equipped through
    /// setStationModule.
    /// </summary>
    private StarchItem stationModule;
    private string moduleLifespanEncode;
    /// <summary>
    /// Effect entries keyed by "type", with an optional "mult" that getChoiceEventEffect sums and
    /// an optional "count" that reduceCountOnChoiceEventEffect decrements.
    /// </summary>
    private List<Hashtable> choiceEventEffectList;
    private string stationId { get { return SC.ToString(stationIdEncode); } set { stationIdEncode = SC.FromString(value); } }
    private string stationRefId { get { return SC.ToString(stationRefIdEncode); } set { stationRefIdEncode = SC.FromString(value); } }
    private string stationName { get { return SC.ToString(stationNameEncode); } set { stationNameEncode = SC.FromString(value); } }
    private string stationDesc { get { return SC.ToString(stationDescEncode); } set { stationDescEncode = SC.FromString(value); } }
    private string stationFlavor { get { return SC.ToString(stationFlavorEncode); } set { stationFlavorEncode = SC.FromString(value); } }
    private string stationType { get { return SC.ToString(stationTypeEncode); } set { stationTypeEncode = SC.FromString(value); } }
    private int stationLevel { get { return SC.ToInt(stationLevelEncode); } set { stationLevelEncode = SC.FromInt(value); } }
    private string sfx { get { return SC.ToString(sfxEncode); } set { sfxEncode = SC.FromString(value); } }
    private string outputIngredientRefId { get { return SC.ToString(outputIngredientRefIdEncode); } set { outputIngredientRefIdEncode = SC.FromString(value); } }
    private int cooldownTurns { get { return SC.ToInt(cooldownTurnsEncode); } set { cooldownTurnsEncode = SC.FromInt(value); } }
    private int currentCooldown { get { return SC.ToInt(currentCooldownEncode); } set { currentCooldownEncode = SC.FromInt(value); } }
    private int cooldownTime { get { return SC.ToInt(cooldownTimeEncode); } set { cooldownTimeEncode = SC.FromInt(value); } }
    private int currentCooldownTime { get { return SC.ToInt(currentCooldownTimeEncode); } set { currentCooldownTimeEncode = SC.FromInt(value); } }
    private int maxDurability { get { return SC.ToInt(maxDurabilityEncode); } set { maxDurabilityEncode = SC.FromInt(value); } }
    private int durability { get { return SC.ToInt(durabilityEncode); } set { durabilityEncode = SC.FromInt(value); } }
    private float buildDuration { get { return SC.ToFloat(buildDurationEncode); } set { buildDurationEncode = SC.FromFloat(value); } }
    private float buildDurationRealTime { get { return SC.ToFloat(buildDurationRealTimeEncode); } set { buildDurationRealTimeEncode = SC.FromFloat(value); } }
    private float buildTimer { get { return SC.ToFloat(buildTimerEncode); } set { buildTimerEncode = SC.FromFloat(value); } }
    private int moduleSlotNum { get { return SC.ToInt(moduleSlotNumEncode); } set { moduleSlotNumEncode = SC.FromInt(value); } }
    private int sortCount { get { return SC.ToInt(sortCountEncode); } set { sortCountEncode = SC.FromInt(value); } }
    private bool underMaintenance { get { return SC.ToBool(underMaintenanceEncode); } set { underMaintenanceEncode = SC.FromBool(value); } }
    private int durabilityBonus { get { return SC.ToInt(durabilityBonusEncode); } set { durabilityBonusEncode = SC.FromInt(value); } }
    private float buildDurationDiscount { get { return SC.ToFloat(buildDurationDiscountEncode); } set { buildDurationDiscountEncode = SC.FromFloat(value); } }
    private int moduleLifespan { get { return SC.ToInt(moduleLifespanEncode); } set { moduleLifespanEncode = SC.FromInt(value); } }

    /// <summary>
    /// Builds an empty station with zeroed numbers, empty strings, fresh collections and a new
    /// StarchItem module, so the collections start non-null.
    /// </summary>
    public StationV3() {
        this.stationId = string.Empty;
        this.stationRefId = string.Empty;
        this.stationName = string.Empty;
        this.stationDesc = string.Empty;
        this.stationFlavor = string.Empty;
        this.stationType = string.Empty;
        this.stationLevel = 0;
        this.sfx = string.Empty;
        this.outputIngredientRefId = string.Empty;
        this.cooldownTurns = 0;
        this.currentCooldown = 0;
        this.cooldownTime = 0;
        this.currentCooldownTime = 0;
		this.resultList = new Dictionary<StationResult, int>();
        this.buildDuration = 0;
        this.buildDurationRealTime = 0;
        this.buildTimer = 0;
        this.moduleSlotNum = 0;
        this.maxDurability = 0;
        this.durability = 0;
        this.sinnerList = new List<SinnerV3>();
        this.sortCount = 0;
        this.underMaintenance = false;
        this.durabilityBonus = 0;
        this.buildDurationDiscount = 0;
        this.stationModule = new StarchItem();
        this.moduleLifespan = 0;
        this.choiceEventEffectList = new List<Hashtable>();
    }

    /// <summary>
    /// Builds a station from data values: durability starts full, while the current cooldowns,
    /// build timer, sort count, bonus, discount and module start empty.
    /// </summary>
    public StationV3(string aId, string aRefId, string aName, string aDesc, string aFlavor, string aType, int aLevel, string aSfx, string aOutput, int aCooldown, int aCooldownTime, Dictionary<StationResult, int> aResults, int aDurability, float aDuration, float aDurationRealTime, int aModule) { 
        this.stationId = aId;
        this.stationRefId = aRefId;
        this.stationName = aName;
        this.stationDesc = aDesc;
        this.stationFlavor = aFlavor;
        this.stationType = aType;
        this.stationLevel = aLevel;
        this.sfx = aSfx;
        this.outputIngredientRefId = aOutput;
        this.cooldownTurns = aCooldown;
        this.currentCooldown = 0;
        this.cooldownTime = aCooldownTime;
        this.currentCooldownTime = 0;
		// Keeps the caller's dictionary itself, not a copy, so later changes to it show up in this
		// station's results.
		this.resultList = aResults;
        this.buildDuration = aDuration;
        this.buildDurationRealTime = aDurationRealTime;
        this.buildTimer = 0;
        this.moduleSlotNum = aModule;
        this.maxDurability = aDurability;
        // The bonus is still zero here, so full durability equals the base maximum.
        this.durability = this.maxDurability;
        this.sinnerList = new List<SinnerV3>();
        this.sortCount = 0;
        this.underMaintenance = false;
        this.durabilityBonus = 0;
        this.buildDurationDiscount = 0;
        this.stationModule = new StarchItem();
        this.moduleLifespan = 0;
        this.choiceEventEffectList = new List<Hashtable>();
    }

    public string getId() {
        return this.stationId;
    }

    public string getRefId() {
        return this.stationRefId;
    }

    public string getName() {
        return this.stationName;
    }

    public string getDesc() {
        return this.stationDesc;
    }

    public string getStationFlavor()
    {
        return this.stationFlavor;
    }

    public string getType() {
        return this.stationType;
    }

    public int getLevel() {
        return this.stationLevel;
    }

    public string getSfx() {
        return this.sfx;
    }

    public string getOutputIngredientRefId() {
        return this.outputIngredientRefId;
    }

	public Dictionary<StationResult, int> getStationResultList() {
		return this.resultList;
	}

    /// <summary>
    /// The effective maximum is base plus bonus. For example, base 5 with bonus 2 gives 7, and
    /// resetDurability and regenDurability cap at the same sum.
    /// </summary>
    public int getMaxDurability() {
        return this.maxDurability + this.durabilityBonus;
    }

    public int getDurability() {
        return this.durability;
    }

    public void setDurability(int aDurability) {
        this.durability = aDurability;
    }

    public int getDurabilityBonus() {
        return this.durabilityBonus;
    }

    public void setDurabilityBonus(int aBonus) {
        this.durabilityBonus = aBonus;
    }

    public void resetDurability() {
        this.durability = this.maxDurability + this.durabilityBonus;
    }

    public void reduceDurability(int aReduce) {
        this.durability -= aReduce;
        // Clamps at zero, so a reduction of 3 from durability 2 leaves 0, not -1.
        this.durability = Mathf.Max(0, this.durability);
    }

    /// <summary>
    /// Adds aRegen plus a rounded multiplier share, then caps at base plus bonus. For example,
    /// aRegen 1 with durabilityMult 0.6 adds 1 + RoundToInt(0.6) = 2.
    /// </summary>
    public void regenDurability(int aRegen, float durabilityMult) {
        this.durability += (aRegen + Mathf.RoundToInt(durabilityMult * aRegen));
        this.durability = Mathf.Min(this.maxDurability + this.durabilityBonus, this.durability);
    }

    public int getModuleSlotNum() {
        return this.moduleSlotNum;
    }

    public float getBuildTimer() {
        return this.buildTimer;
    }

    /// <summary>
    /// Adds whole units to the float timer, whose total buildComplete and the percent getters read.
    /// </summary>
    public void addBuildTimer(int aTimer) {
        this.buildTimer += aTimer;
    }

    public void forceBuildFinish() {
        // Sets the timer to the undiscounted real-time duration, which also covers the discounted
        // target that buildComplete compares against.
        this.buildTimer = this.buildDurationRealTime;
    }

    public bool buildComplete() {
        // Completion takes off buildDurationDiscount, as the percent and duration getters below do.
        return this.buildTimer >= this.getBuildDurationRealTime();
    }

    public float getBuildDuration() {
        return this.buildDuration;
    }

    /// <summary>
    /// Ratio against the base buildDuration, with no discount applied. For example, timer 30 over
    /// duration 60 gives 0.5.
    /// </summary>
    public float getBuildPercent() {
        return this.buildTimer / this.buildDuration;
    }

    public float getBuildDurationRealTime() {
        return this.buildDurationRealTime - this.buildDurationDiscount;
    }

    /// <summary>
    /// Divides by the discounted real-time duration. For example, timer 25 with real time 60 and
    /// discount 10 gives 25 / 50 = 0.5.
    /// </summary>
    public float getBuildRealTimePercent() {
        return this.buildTimer / (this.buildDurationRealTime - this.buildDurationDiscount);
    }

    public float getBuildRealTimeDiscount() {
        return this.buildDurationDiscount;
    }

    public void setBuildRealTimeDiscount(float aDiscount) {
        this.buildDurationDiscount = aDiscount;
    }

    public int getCooldownTurns() {
        return this.cooldownTurns;
    }

    public int getCurrentCooldownTurns() {
        return this.currentCooldown;
    }

    public void setCurrentCooldownTurns(int aTurns) {
        this.currentCooldown = aTurns;
    }

    /// <summary>
    /// Restarts the turn countdown at its full length, as sortSinnerToStation does on every sort.
    /// </summary>
    public void startCooldown() {
        this.currentCooldown = this.getCooldownTurns();
    }

    /// <summary>
    /// Reports ready when no turns remain, which also covers a count set below zero through
    /// setCurrentCooldownTurns.
    /// </summary>
    public bool checkCooldown() {
        if (this.currentCooldown > 0) {
            return false;
        }
        return true;
    }

    public int getCooldownTime() {
        return this.cooldownTime;
    }

    public int getCurrentCooldownTime() {
        return this.currentCooldownTime;
    }

    /// <summary>
    /// Fraction of the timed cooldown still remaining. For example, 3 left of 10 gives 0.3.
    /// </summary>
    public float getCooldownTimePercent() {
        return (float)this.currentCooldownTime / (float)this.cooldownTime;
    }

    public void setCurrentCooldownTime(int aTime) {
        this.currentCooldownTime = aTime;
    }

    /// <summary>
    /// Shortens the base time by a rounded share. For example, cooldownTime 10 with mult 0.3 gives
    /// 10 - 3 = 7.
    /// </summary>
    public void startCooldownTime(float mult) {
        this.currentCooldownTime = this.getCooldownTime() - Mathf.RoundToInt(mult * this.getCooldownTime());
        // Never below 1, because passTimeOnCooldown only counts down and resolves a sinner while
        // the timer is above zero. A mult of 1 or more would otherwise give 0 or less and leave
        // the queued sinner unresolved.
        this.currentCooldownTime = Mathf.Max(1, this.currentCooldownTime);
    }

    public bool checkCooldownTime() {
        if (this.currentCooldownTime > 0) {
            return false;
        }
        return true;
    }
    
    public bool checkUnderMaintenance() {
        return this.underMaintenance;
    }

    public void setUnderMaintenance(bool aMaintenance) {
        this.underMaintenance = aMaintenance;
    }

    /// <summary>
    /// Advances one timed step and returns what happened, with a default-constructed StationResult
    /// when nothing finished. stModActivated is always assigned, and holds the equipped module only
    /// when its DURABILITY value replaced the durability loss on this step.
    /// </summary>
    public StationResult passTimeOnCooldown(int aElapsed, float durabilityMult, out StarchItem stModActivated) {
        StationResult result = new StationResult();
        stModActivated = new StarchItem();
        // Under maintenance the timer does not advance. Durability regenerates by one scaled unit
        // per call, whatever aElapsed is.
        if (checkUnderMaintenance()) {
            int amountRegen = 1;
            this.regenDurability(amountRegen, durabilityMult);
            // Once durability is back to full (base plus bonus), maintenance ends and a
            // StationResult built with id "998" is returned in place of the default one.
            if (this.durability >= this.getMaxDurability()) {
                this.setUnderMaintenance(false);
                result = new StationResult("998", new List<Hashtable>(), new List<Hashtable>(), string.Empty, new List<IngredientQuality>(), string.Empty, IngredientQuality.None, 0f, false, 0, 0f);
            }
        } else {
            // A timer already at zero skips processing, so a station with nothing counting down
            // stays idle here.
            if (this.currentCooldownTime > 0) {
                this.currentCooldownTime -= aElapsed;
                this.currentCooldownTime = Mathf.Max(0, this.currentCooldownTime);
                // The sinner is resolved only on the step where the timer reaches zero. For
                // example, 2 remaining with aElapsed 5 clamps to 0 and resolves now.
                if (this.currentCooldownTime == 0) {
                    if (this.sinnerList.Count > 0) {
                        result = this.getRandomizedStationResult(this.sinnerList[0]);
                        this.sinnerList.RemoveAt(0);

                        // A positive DURABILITY module value (the module's effect matches and
                        // lifespan remains) replaces the one-point durability loss, and the module
                        // is handed back through stModActivated. This method does not shorten the
                        // module's lifespan.
                        float modulatedDurabilityReduction = getStationModuleValue("DURABILITY");
                        StarchItem stEquippedModule = getStationModule();

                        if (modulatedDurabilityReduction > 0) {
                            stModActivated = stEquippedModule;
                        } else {
                            this.reduceDurability(1);
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Turn-based counterpart of passTimeOnCooldown, without maintenance or module handling. It
    /// resolves and dequeues the head sinner on any call that finds currentCooldown above zero, not
    /// only when the count reaches zero, and costs one durability each time.
    /// </summary>
    public StationResult passTurnOnCooldown(int aTurns) {
        StationResult result = new StationResult();
        if (this.currentCooldown > 0) {
            this.currentCooldown -= aTurns;
            this.currentCooldown = Mathf.Max(0, this.currentCooldown);
            if (this.sinnerList.Count > 0) {
                result = this.getRandomizedStationResult(this.sinnerList[0]);
                this.sinnerList.RemoveAt(0);

                this.reduceDurability(1);
            }
        }
        return result;
    }

    /// <summary>
    /// Counts the sort, queues the sinner and restarts the turn cooldown, without checking whether
    /// the station is free or has durability left.
    /// </summary>
    public void sortSinnerToStation(SinnerV3 aSinner) {
        this.addSortCount(1);
        this.sinnerList.Add(aSinner);
        this.startCooldown();
    }

    /// <summary>
    /// Timed variant of sortSinnerToStation, which starts the timed cooldown scaled by mult instead
    /// of the turn cooldown.
    /// </summary>
    public void sortSinnerToStationRT(SinnerV3 aSinner, float mult) {
        this.addSortCount(1);
        this.sinnerList.Add(aSinner);
        this.startCooldownTime(mult);
    }

    /// <summary>
    /// Restores a sinner on load by replacing the head of the queue instead of appending, and
    /// leaves the sort count and cooldowns untouched.
    /// </summary>
    public void sortSinnerToStationFromLoad(SinnerV3 aSinner) {
        if (this.sinnerList.Count > 0) {
            this.sinnerList.RemoveAt(0);
        }
        this.sinnerList.Add(aSinner);
    }

    /// <summary>
    /// Returns a fresh SinnerV3 when the queue is empty, so callers get an object rather than null.
    /// </summary>
    public SinnerV3 getProcessSinner() {
        if (this.sinnerList.Count > 0) {
            return this.sinnerList[0];
        }
        return new SinnerV3();
    }

    /// <summary>
    /// Undoes a sort by lowering the sort count, zeroing the timer and dropping the head sinner.
    /// With an empty queue nothing changes, and the turn cooldown is never reset here.
    /// </summary>
    public void cancelSorting() {
        if (this.sinnerList.Count > 0) {
            this.reduceSortCount(1);
            this.setCurrentCooldownTime(0);
            this.sinnerList.RemoveAt(0);
        }
    }

    public bool checkHasSortedSinner() {
        if (this.sinnerList.Count > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks an ingredient quality for a resolved sinner. With two or more qualities and stat
    /// preferences, each preference adds one candidate, and the final pick is uniform among the
    /// candidates. Without preferences the pick is uniform over the whole list, a single quality is
    /// returned as is, and an empty list gives None.
    /// </summary>
    public IngredientQuality calculateResultIngredientQuality(StationResult finalResult, SinnerV3 aSinner) {
        IngredientQuality resultIngredientQuality = IngredientQuality.None;
        List<IngredientQuality> qualityWeightList = finalResult.getQualityWeightList();

        if (qualityWeightList.Count > 1) {
            List<IngredientQuality> validIngredientQuality = new List<IngredientQuality>();
            List<Hashtable> prefList = finalResult.getStatPrefList();
            if (prefList.Count > 0) {
                foreach (Hashtable prefStat in prefList) {
                    // Unlike checkStatWithPrefList, an unknown type here leaves the compared stat
                    // at 0 instead of skipping the entry.
                    string type = prefStat["type"].ToString();
                    int min = CommonAPI.parseInt(prefStat["min"].ToString());
                    int max = CommonAPI.parseInt(prefStat["max"].ToString());
                    int compareStat = 0;
                    switch (type) {
                        case "MALICE": compareStat = aSinner.getMalice(); break;
                        case "PRIDE": compareStat = aSinner.getPride(); break;
                        case "GREED": compareStat = aSinner.getGreed(); break;
                        case "APATHY": compareStat = aSinner.getApathy(); break;
                        default: break;
                    }
                    // With only two qualities the whole min..max range is one band, and the
                    // multiplier stays 0.
                    float range_min = min, range_max = max;
                    int range_multiplier = 0;
                    // Splits the range into bands, one fewer than the number of qualities, and
                    // finds the band holding the stat. For example, with three qualities, min 0,
                    // max 100 and stat 70, the step is 50, the multiplier is 1 and the band runs
                    // from 50 to 100.
                    if (qualityWeightList.Count > 2) {
                        float range_step = (range_max - range_min) / (qualityWeightList.Count - 1);
                        range_multiplier = Mathf.FloorToInt((compareStat - range_min) / range_step);
                        range_min = min + range_step * range_multiplier;
                        range_max = min + range_step * (range_multiplier + 1);
                    }
                    // The stat's position within its band is the chance passed to
                    // CommonAPI.randomizeChance for moving up one quality. In the example, (70 -
                    // 50) / 50 = 0.4, so a success picks index 2 and a failure picks index 1.
                    float range_percent = (compareStat - range_min) / (range_max - range_min);
                    if (CommonAPI.randomizeChance(range_percent, string.Empty)) {
                        // At the top band there is no higher quality, so a success keeps the
                        // current index.
                        if ((range_multiplier + 1) < qualityWeightList.Count) {
                            validIngredientQuality.Add(qualityWeightList[(range_multiplier + 1)]);
                        } else {
                            validIngredientQuality.Add(qualityWeightList[range_multiplier]);
                        }
                    } else {
                        validIngredientQuality.Add(qualityWeightList[range_multiplier]);
                    }
                }
            } else {
                resultIngredientQuality = qualityWeightList[UnityEngine.Random.Range(0, qualityWeightList.Count)];
            }
            if (validIngredientQuality.Count > 0) {
                resultIngredientQuality = validIngredientQuality[UnityEngine.Random.Range(0, validIngredientQuality.Count)];
            }
        } else if (qualityWeightList.Count > 0) {
            resultIngredientQuality = qualityWeightList[0];
        }

        return resultIngredientQuality;
    }

    /// <summary>
    /// Chooses the outcome for a sinner. Each outcome whose int value does not exceed the lowest
    /// seen so far is tested against the sinner: a match with a lower value replaces the candidate
    /// list, and an equal value joins it. For example, matches valued 50, 20 and 20 leave the two
    /// 20s, one of which is picked at random. If nothing matches, a StationResult built with id
    /// "999" is returned.
    /// </summary>
    public StationResult getRandomizedStationResult(SinnerV3 aSinner) {
        List<StationResult> validStationResult = new List<StationResult>();
        int minChance = int.MaxValue;
        foreach (StationResult tempSR in this.resultList.Keys)
        {
            if (this.resultList[tempSR] <= minChance) {
                bool isPrimaryMatch = checkStatWithPrefList(tempSR.getStatPrefList(), aSinner);
                bool isSecondaryMatch = checkSecStatWithSecPrefList(tempSR.getSecStatPrefList(), aSinner);
                bool isMatch = false;
                // An empty list on one side defers entirely to the other side, since
                // checkSecStatWithSecPrefList gives false on an empty list and would fail an AND
                // rule. An outcome with both lists empty always matches, because an empty primary
                // list passes.
                if (tempSR.getSecStatPrefList().Count == 0) {
                    isMatch = isPrimaryMatch;
                }
                else if (tempSR.getStatPrefList().Count == 0) {
                    isMatch = isSecondaryMatch;
                }
                else {
                    // Any rule other than "AND" is treated as "OR".
                    switch (tempSR.getRule())
                    {
                        case "AND": isMatch = (isPrimaryMatch && isSecondaryMatch); break;
                        case "OR": isMatch = (isPrimaryMatch || isSecondaryMatch); break;
                        default: isMatch = (isPrimaryMatch || isSecondaryMatch); break;
                    }
                }
                if (isMatch) {
                    if (this.resultList[tempSR] < minChance) {
                        minChance = this.resultList[tempSR];
                        validStationResult.Clear();
                        validStationResult.Add(tempSR);
                    } else {
                        validStationResult.Add(tempSR);
                    }
                }
            }
        }
        if (validStationResult.Count > 1) {
            return validStationResult[UnityEngine.Random.Range(0, validStationResult.Count)];
        } else if (validStationResult.Count > 0) {
            return validStationResult[0];
        }
        return new StationResult("999", new List<Hashtable>(), new List<Hashtable>(), string.Empty, new List<IngredientQuality>(), string.Empty, IngredientQuality.None, 0f, false, 0, 0f);
    }

    /// <summary>
    /// Every listed stat must lie within its inclusive min..max. Entries with an unknown type are
    /// ignored, an empty list matches, and the loop stops at the first failing entry.
    /// </summary>
    public bool checkStatWithPrefList(List<Hashtable> aPrefList, SinnerV3 aSinner) {
        bool isMatch = true;
        foreach (Hashtable prefStat in aPrefList) {
            string type = prefStat["type"].ToString();
            int min = CommonAPI.parseInt(prefStat["min"].ToString());
            int max = CommonAPI.parseInt(prefStat["max"].ToString());
            int compareStat = 0;
            switch (type) {
                case "MALICE": compareStat = aSinner.getMalice(); break;
                case "PRIDE": compareStat = aSinner.getPride(); break;
                case "GREED": compareStat = aSinner.getGreed(); break;
                case "APATHY": compareStat = aSinner.getApathy(); break;
                default: compareStat = -1; break;
            }
            if (compareStat != -1) {
                if (compareStat < min || compareStat > max) {
                    isMatch = false;
                }
            }
            if (!isMatch) {
                break;
            }
        }
        return isMatch;
    }

    /// <summary>
    /// Matches when any one entry's level equals the sinner's level for that stat. An empty list or
    /// entries with only unknown types give false, and a NONE level from the sinner never matches.
    /// </summary>
    public bool checkSecStatWithSecPrefList(List<Hashtable> aSecPrefList, SinnerV3 aSinner) {
        foreach (Hashtable prefSecStat in aSecPrefList) {
            string type = prefSecStat["type"].ToString();
            SecondaryStatLevel level = CommonAPI.convertToEnum<SecondaryStatLevel>(prefSecStat["level"].ToString());
            SecondaryStatLevel compareLevel = SecondaryStatLevel.NONE;
            switch (type) {
                case "WEIGHT": compareLevel = aSinner.getWeightLevel(); break;
                case "HEIGHT": compareLevel = aSinner.getHeightLevel(); break;
                case "AGE": compareLevel = aSinner.getAgeLevel(); break;
                default: compareLevel = SecondaryStatLevel.NONE; break;
            }
            if (compareLevel != SecondaryStatLevel.NONE) {
                if (compareLevel == level) {
                    return true;
                }
            }
        }
        return false;
    }

    public int getSortCount() {
        return this.sortCount;
    }

    public void setSortCount(int aCount) {
        this.sortCount = aCount;
    }

    public void addSortCount(int aCount) {
        this.sortCount += aCount;
    }

    /// <summary>
    /// Floors at zero, so cancelling more sorts than were counted leaves 0.
    /// </summary>
    public void reduceSortCount(int aCount) {
        this.sortCount -= aCount;
        if (this.sortCount < 0) {
            this.sortCount = 0;
        }
    }

    public StarchItem getStationModule() {
        return this.stationModule;
    }

    public void removeStationModule() {
        this.stationModule = new StarchItem();
    }

    /// <summary>
    /// Returns the module's effect float only when its effect string equals aType and lifespan
    /// remains, and 0 otherwise, which passTimeOnCooldown reads as no durability effect.
    /// </summary>
    public float getStationModuleValue(string aType) {
        if (this.stationModule.getEffectString() == aType && this.moduleLifespan > 0) {
            return this.stationModule.getEffectFloat();
        }
        return 0;
    }

    /// <summary>
    /// Equipping sets the lifespan from the item's effect int, the same value getModuleLifespanMax
    /// reports.
    /// </summary>
    public void setStationModule(StarchItem aItem) {
        this.stationModule = aItem;
        this.setModuleLifespan(stationModule.getEffectInt());
    }

    //returns TRUE if STARCHITEM expires
    public bool reduceModuleLifespan(int aReduce = 1) {
        // Counts down only while the module's ref id is non-empty. When the lifespan reaches zero
        // the module is replaced with a new StarchItem, and getStationModuleValue returns 0 from
        // then on.
        if (this.stationModule.getStarchItemRefId() != string.Empty) {
            this.moduleLifespan -= aReduce;
            this.moduleLifespan = Mathf.Max(0, this.moduleLifespan);
            if (this.moduleLifespan <= 0) {
                this.stationModule = new StarchItem();
                return true;
            }
        }
        return false;
    }

    public int getModuleLifespan() {
        return this.moduleLifespan;
    }

    public void setModuleLifespan(int aLifespan) {
        this.moduleLifespan = aLifespan;
    }

    public int getModuleLifespanMax() {
        return this.stationModule.getEffectInt();
    }

    public List<Hashtable> getChoiceEventEffectList() {
        return this.choiceEventEffectList;
    }

    public void setChoiceEventEffectList(List<Hashtable> aList) {
        this.choiceEventEffectList = aList;
    }

    public bool hasChoiceEventEffect() {
        return this.choiceEventEffectList.Count > 0;
    }

    public void clearAllChoiceEventEffects() {
        this.choiceEventEffectList.Clear();
    }

    public void addChoiceEventEffect(Hashtable aEffect) {
        this.choiceEventEffectList.Add(aEffect);
    }

    /// <summary>
    /// Sums the "mult" of every entry of the given type, with entries lacking "mult" adding 0. For
    /// example, two matching entries with mult 0.1 and 0.2 give 0.3.
    /// </summary>
    public float getChoiceEventEffect(string aType) {
        float result = 0f;
        foreach(Hashtable tempHT in this.choiceEventEffectList) {
            string tempType = tempHT["type"].ToString();
            if (tempType == aType) {
                float tempFloat = 0f;
                if (tempHT.ContainsKey("mult")) {
                    tempFloat = CommonAPI.parseFloat(tempHT["mult"].ToString());
                }
                result += tempFloat;
            }
        }
        return result;
    }

    /// <summary>
    /// Rebuilds the list. Entries of another type are kept, and matching entries have "count"
    /// lowered by aCount, written back into the same Hashtable, and stay only while it is above 0.
    /// A count of 2 survives one call as 1 and is dropped on the next, while matching entries
    /// without "count" are dropped at once.
    /// </summary>
    public void reduceCountOnChoiceEventEffect(string aType, int aCount = 1) {
        List<Hashtable> tempList = new List<Hashtable>();
        foreach (Hashtable tempHT in this.choiceEventEffectList) {
            string tempType = tempHT["type"].ToString();
            int tempInt = 0;
            if (tempType == aType) {
                if (tempHT.ContainsKey("count")) {
                    tempInt = CommonAPI.parseInt(tempHT["count"].ToString());
                    tempInt -= aCount;
                    tempHT["count"] = tempInt;
                    if (tempInt > 0) {
                        tempList.Add(tempHT);
                    }
                }
            } else {
                tempList.Add(tempHT);
            }
        }
        // The field now points to a new list, so a list obtained earlier from
        // getChoiceEventEffectList does not reflect the removals.
        this.choiceEventEffectList = tempList;
    }
}
