/*
 * Holds one stage's configuration: identity and next stage, deity order settings, a day cycle,
 * objectives, sinner stat ranges, secondary stat weights, recipe lists, cutscenes and research
 * counts. Scalar values live in private string fields written through SC.From* and read through
 * SC.To* in matching properties, while collections are kept as passed in. The day-cycle methods
 * treat each dictionary key as the time at which its phase ends, and search the keys for the phase
 * at a time, its start, its end or the phase after it. Two methods make weighted random picks from
 * the Hashtable lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class StageV3
{

	// ================= MEMBERS =================

	private string	stageRefIdEncode;
	private string	nextStageRefIdEncode;
	private string	stageLevelEncode;
	private string	stageNameEncode;
	
	private Dictionary<string, int>	deityList;
	private string	deityOrderLevelMinEncode;
	private string	deityOrderLevelMaxEncode;
	private string	deityOrderCooldownEncode;
	private string	deityOrderCooldownTimeEncode;

	/// <summary>
	/// Maps a time to the phase that ends at that time; the constructor takes the largest key as
	/// dayLength.
	/// </summary>
	private Dictionary<int, DayPhase> dayCycle;
	private string	dayLengthEncode;

	private string	recipeMaxLevelEncode;
	private string	startMainObjectiveEncode;
	private List<string> startObjectiveList;

	/// <summary>
	/// Each entry is read for weight, min and max, and optionally instance; secondaryStatList
	/// entries are read for weight and value.
	/// </summary>
	private List<Hashtable>	sinnerRangeList;
	private List<Hashtable>	secondaryStatList;

	private List<string> recipeUnlockList;
	private List<string> recipeResearchList;

	private string	startCutsceneRefIdEncode;
	private string	endCutsceneRefIdEncode;

	private string	researchPriNumEncode;
	private string	researchSecNumEncode;

	// ================= FUNCTIONS =================

	// Declaration
	public StageV3 ()
	{
		stageRefId = string.Empty;
		nextStageRefId = string.Empty;
		stageLevel = 0;
		stageName = string.Empty;
		deityList = new Dictionary<string, int>();
		deityOrderLevelMin = 0;
		deityOrderLevelMax = 0;
		deityOrderCooldown = 0;
		deityOrderCooldownTime = 0;
		dayCycle = new Dictionary<int, DayPhase>();
		dayLength = 0;
		recipeMaxLevel = 0;
		startMainObjective = string.Empty;
		startObjectiveList = new List<string>();
		sinnerRangeList = new List<Hashtable>();
		secondaryStatList = new List<Hashtable>();
		recipeUnlockList = new List<string>();
		recipeResearchList = new List<string>();
		startCutsceneRefId = string.Empty;
		endCutsceneRefId = string.Empty;
		researchPriNum = 0;
		researchSecNum = 0;
	}
	
	/// <summary>
	/// Keeps the passed collections themselves, so any later change the caller makes to them also
	/// changes this stage.
	/// </summary>
	public StageV3 (string aRefId, string aNextRefId, int aLevel, string aName, Dictionary<string, int> aDeityList, int aLevelMin, int aLevelMax, int aCooldown, int aCooldownTime, Dictionary<int, DayPhase> aDayCycle, int aRecipeLevel, string aMainObj, List<string> aObjList, List<Hashtable> aSinnerRangeList, List<Hashtable> aSecondaryStatList, List<string> aRecipeList, List<string> aResearchedList, string aStartCutscene, string aEndCutscene, int aResearchPri, int aResearchSec)
	{
		stageRefId = aRefId;
		nextStageRefId = aNextRefId;
		stageLevel = aLevel;
		stageName = aName;
		deityList = aDeityList;
		deityOrderLevelMin = aLevelMin;
		deityOrderLevelMax = aLevelMax;
		deityOrderCooldown = aCooldown;
		deityOrderCooldownTime = aCooldownTime;
		dayCycle = aDayCycle;
		// dayLength becomes the largest day-cycle key; keys 100, 250 and 400 give 400. With no
		// keys, or only negative ones, it stays 0.
		dayLength = 0;
		foreach (int lTime in dayCycle.Keys)
		{
			if (lTime > dayLength)
			{
				dayLength = lTime;
			}
		}
		recipeMaxLevel = aRecipeLevel;
		startMainObjective = aMainObj;
		startObjectiveList = aObjList;
		sinnerRangeList = aSinnerRangeList;
		secondaryStatList = aSecondaryStatList;
		recipeUnlockList = aRecipeList;
		recipeResearchList = aResearchedList;
		startCutsceneRefId = aStartCutscene;
		endCutsceneRefId = aEndCutscene;
		researchPriNum = aResearchPri;
		researchSecNum = aResearchSec;
	}

	// Properties
	private string stageRefId 
	{
		get{return SC.ToString(stageRefIdEncode);}
		set{stageRefIdEncode = SC.FromString(value);}
	}

	private string nextStageRefId 
	{
		get{return SC.ToString(nextStageRefIdEncode);}
		set{nextStageRefIdEncode = SC.FromString(value);}
	}

	private int stageLevel 
	{
		get{return SC.ToInt(stageLevelEncode);}
		set{stageLevelEncode = SC.FromInt(value);}
	}

	private string stageName 
	{
		get{return SC.ToString(stageNameEncode);}
		set{stageNameEncode = SC.FromString(value);}
	}

	private int deityOrderLevelMin
	{
		get{return SC.ToInt(deityOrderLevelMinEncode);}
		set{deityOrderLevelMinEncode = SC.FromInt(value);}
	}

	private int deityOrderLevelMax
	{
		get{return SC.ToInt(deityOrderLevelMaxEncode);}
		set{deityOrderLevelMaxEncode = SC.FromInt(value);}
	}

	private int deityOrderCooldown
	{
		get{return SC.ToInt(deityOrderCooldownEncode);}
		set{deityOrderCooldownEncode = SC.FromInt(value);}
	}

	private int deityOrderCooldownTime
	{
		get{return SC.ToInt(deityOrderCooldownTimeEncode);}
		set{deityOrderCooldownTimeEncode = SC.FromInt(value);}
	}

	private int dayLength 
	{
		get{return SC.ToInt(dayLengthEncode);}
		set{dayLengthEncode = SC.FromInt(value);}
	}

	private int recipeMaxLevel
	{
		get{return SC.ToInt(recipeMaxLevelEncode);}
		set{recipeMaxLevelEncode = SC.FromInt(value);}
	}

	private string startMainObjective 
	{
		get{return SC.ToString(startMainObjectiveEncode);}
		set{startMainObjectiveEncode = SC.FromString(value);}
	}

	private string startCutsceneRefId 
	{
		get{return SC.ToString(startCutsceneRefIdEncode);}
		set{startCutsceneRefIdEncode = SC.FromString(value);}
	}

	private string endCutsceneRefId 
	{
		get{return SC.ToString(endCutsceneRefIdEncode);}
		set{endCutsceneRefIdEncode = SC.FromString(value);}
	}

	private int researchPriNum 
	{
		get{return SC.ToInt(researchPriNumEncode);}
		set{researchPriNumEncode = SC.FromInt(value);}
	}

	private int researchSecNum 
	{
		get{return SC.ToInt(researchSecNumEncode);}
		set{researchSecNumEncode = SC.FromInt(value);}
	}
	
	// Functions
	public string getStageRefId()
	{
		return stageRefId;
	}

	public string getNextStageRefId()
	{
		return nextStageRefId;
	}

	public int getStageLevel()
	{
		return stageLevel;
	}
	
	public string getStageName()
	{
		return stageName;
	}

	public Dictionary<string, int> getDeityList()
	{
		return deityList;
	}

	public int getDeityOrderLevelMin()
	{
		return deityOrderLevelMin;
	}

	public int getDeityOrderLevelMax()
	{
		return deityOrderLevelMax;
	}

	public int getDeityOrderCooldown()
	{
		return deityOrderCooldown;
	}

	public int getDeityOrderCooldownTime()
	{
		return deityOrderCooldownTime;
	}

	public Dictionary<int, DayPhase> getDayCycle()
	{
		return dayCycle;
	}

	/// <summary>
	/// Returns the phase of the first key met during enumeration that is at or after aTime, so the
	/// result depends on the keys enumerating in ascending order. With keys 100, 250 and 400, time
	/// 120 gives the phase stored at 250, and time 500 gives DayPhase.None.
	/// </summary>
	public DayPhase getPhaseByTime(int aTime)
	{
		foreach (int lTime in dayCycle.Keys)
		{
			if (lTime >= aTime)
			{
				return dayCycle[lTime];
			}
		}
		return DayPhase.None;
	}

	/// <summary>
	/// Runs the same search as getPhaseByTime but returns the key itself: time 120 gives 250, and a
	/// time past the last key gives 0.
	/// </summary>
	public int getPhaseEndTimeByTime(int aTime)
	{
		foreach (int lTime in dayCycle.Keys)
		{
			if (lTime >= aTime)
			{
				return lTime;
			}
		}
		return 0;
	}

	/// <summary>
	/// Takes the last enumerated key at or before aTime. With ascending keys 100, 250 and 400, time
	/// 120 gives 100 and time 50 gives 0. A time equal to a key returns that key, which
	/// getPhaseEndTimeByTime also reports as the end for that time.
	/// </summary>
	public int getPhaseStartTimeByTime(int aTime)
	{
		int lStartTime = 0;
		foreach (int lTime in dayCycle.Keys)
		{
			if (lTime <= aTime)
			{
				lStartTime = lTime;
			}
		}
		return lStartTime;
	}

	/// <summary>
	/// Finds the smallest key after the current phase's end, whatever the key order: time 120 has
	/// end 250, so key 400 is chosen. If there is no such key, lNextTime stays at int.MaxValue and
	/// the ContainsKey check turns that into DayPhase.None, unless int.MaxValue is itself a key.
	/// </summary>
	public DayPhase getNextPhaseByTime(int aTime)
	{
		int lNextTime = int.MaxValue;
		int lEndTime = getPhaseEndTimeByTime(aTime);
		foreach (int lTime in dayCycle.Keys)
		{
			if (lTime >= aTime && lTime > lEndTime && lNextTime > lTime)
			{
				lNextTime = lTime;
			}
		}
		if (dayCycle.ContainsKey(lNextTime))
		{
			return dayCycle[lNextTime];
		}
		return DayPhase.None;
	}

	public int getDayLength()
	{
		return dayLength;
	}

	public int getRecipeMaxLevel()
	{
		return recipeMaxLevel;
	}

	public string getStartMainObjective()
	{
		return startMainObjective;
	}
		
	public List<string> getStartObjectiveList()
	{
		return startObjectiveList;
	}

	public List<Hashtable> getSinnerRangeList()
	{
		return sinnerRangeList;
	}

	// Returns a List of 8 integers: min and max stat range for each stat.
	public List<int> getSinnerAssignedStatRangeList()
	{
		// Every entry must have a weight. Its position in lSinnerWeights matches its index in
		// sinnerRangeList, which the weighted pick below relies on.
		List<int> lSinnerWeights = new List<int>();
		List<Hashtable> lInstancedSinners = new List<Hashtable>();
		
		// Grab the weights of all available sinners, and collect instanced sinners.
		foreach (Hashtable lSinner in sinnerRangeList)
		{
			lSinnerWeights.Add(CommonAPI.parseInt(lSinner["weight"].ToString()));

			// Only concerned with other info if there is an instanced sinner.
			if (lSinner.ContainsKey("instance"))
			{
				int lInstanceNum = CommonAPI.parseInt(lSinner["instance"].ToString());
				// An instanced entry is added once, however large its instance value is, as long
				// as that value is above 0.
				if (lInstanceNum > 0)
				{
					lInstancedSinners.Add(lSinner);
				}
			}
		}

		// Fill in remaining sinners after any instanced sinners.
		while(lInstancedSinners.Count < 4)
		{
			// Pads the list to four entries with weighted random picks from the whole list, so an
			// instanced entry can appear a second time. With four or more instanced entries, no
			// padding happens.
			lInstancedSinners.Add(sinnerRangeList[CommonAPI.getWeightedRandomIndex(lSinnerWeights)]);
		}

		// Get random index order for sinners.
		List<int> lUsedInstances = CommonAPI.getRandomIntList(4, 4);
		List<int> lOutputRanges = new List<int>();
		
		// Generate the 8 stat ranges from our 4 sinners.
		foreach (int lInstanceIndex in lUsedInstances)
		{
			// Each chosen entry adds its min and then its max, so output positions 0–1 come from
			// the first index drawn, 2–3 from the second, and so on.
			lOutputRanges.Add(CommonAPI.parseInt(lInstancedSinners[lInstanceIndex]["min"].ToString()));
			lOutputRanges.Add(CommonAPI.parseInt(lInstancedSinners[lInstanceIndex]["max"].ToString()));
		}

		return lOutputRanges;
	}

	public List<Hashtable> getSecondaryStatList()
	{
		return secondaryStatList;
	}

	/// <summary>
	/// Every entry must have a weight and a value string naming a SecondaryStatLevel member; one
	/// entry is picked by weight and its value is converted to the enum.
	/// </summary>
	public SecondaryStatLevel getRandomSecondaryStat()
	{
		List<int> lWeightList = new List<int>();
		foreach(Hashtable lSecondaryStat in secondaryStatList)
		{
			lWeightList.Add(CommonAPI.parseInt(lSecondaryStat["weight"].ToString()));
		}
		
		Hashtable lSelectedStat = secondaryStatList[CommonAPI.getWeightedRandomIndex(lWeightList)];
		return CommonAPI.convertToEnum<SecondaryStatLevel>(lSelectedStat["value"].ToString());
	}

	public List<string> getRecipeUnlockList()
	{
		return recipeUnlockList;
	}

	public List<string> getRecipeResearchList()
	{
		return recipeResearchList;
	}

	/// <summary>
	/// True when the ref id is in the research list. List&lt;string&gt;.Contains uses default
	/// string equality, so the match is case-sensitive.
	/// </summary>
	public bool checkAutoResearch (string aRefId)
	{
		return recipeResearchList.Contains(aRefId);
	}

	public string getStartCutsceneRefId()
	{
		return startCutsceneRefId;
	}

	public string getEndCutsceneRefId()
	{
		return endCutsceneRefId;
	}

	public int getResearchPriNum()
	{
		return researchPriNum;
	}

	public int getResearchSecNum()
	{
		return researchSecNum;
	}
}
