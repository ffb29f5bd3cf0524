/*
 * GameAchievement holds one achievement definition: its ref id, Steam id, success condition,
 * required count, check string, global flag and description. Every value passes through an SC.From
 * call when assigned in a constructor and through the matching SC.To call each time a getter reads
 * it. No public setter exists, so a definition stays fixed after construction.
 */
using UnityEngine;
using System;

[Serializable]
public class GameAchievement {
	private string achievementRefIdEncode;
	private string steamIdEncode;
	private string successConditionEncode;
	private string reqCountEncode;
	private string checkStringEncode;
	private string globalCheckEncode;
	private string achievementDescEncode;

	/// <summary>
	/// Gives empty strings, a required count of 0 and a false global flag.
	/// </summary>
	public GameAchievement() {
		achievementRefId = string.Empty;
		steamId = string.Empty;
		successCondition = string.Empty;
		reqCount = 0;
		checkString = string.Empty;
		globalCheck = false;
		achievementDesc = string.Empty;
	}

	public GameAchievement(string aRefId, string aSteamId, string aSuccessCondition, int aReqCount, string aCheckString, bool aGlobalCheck, string aDesc) {
		achievementRefId = aRefId;
		steamId = aSteamId;
		successCondition = aSuccessCondition;
		reqCount = aReqCount;
		checkString = aCheckString;
		globalCheck = aGlobalCheck;
		achievementDesc = aDesc;
	}

	private string achievementRefId {
		get { return SC.ToString(achievementRefIdEncode); }
		set { achievementRefIdEncode = SC.FromString(value); }
	}

	private string steamId {
		get { return SC.ToString(steamIdEncode); }
		set { steamIdEncode = SC.FromString(value); }
	}

	private string successCondition {
		get { return SC.ToString(successConditionEncode); }
		set { successConditionEncode = SC.FromString(value); }
	}

	private int reqCount {
		get { return SC.ToInt(reqCountEncode); }
		set { reqCountEncode = SC.FromInt(value); }
	}

	private string checkString {
		get { return SC.ToString(checkStringEncode); }
		set { checkStringEncode = SC.FromString(value); }
	}

	/// <summary>
	/// Stored through SC.FromBool and read back by isGlobal.
	/// </summary>
	private bool globalCheck {
		get { return SC.ToBool(globalCheckEncode); }
		set { globalCheckEncode = SC.FromBool(value); }
	}

	private string achievementDesc {
		get { return SC.ToString(achievementDescEncode); }
		set { achievementDescEncode = SC.FromString(value); }
	}

	public string getAchievementRefId() {
		return achievementRefId;
	}

	public string getSteamId() {
		return steamId;
	}

	public string getSuccessCondition() {
		return successCondition;
	}

	public int getReqCount() {
		return reqCount;
	}

	public string getCheckString() {
		return checkString;
	}

	public bool isGlobal() {
		return globalCheck;
	}

	public string getDesc() {
		return achievementDesc;
	}
}
