using System;
using UnityEngine;
using LitJson;

[Serializable]
public class RefAchievement {
    public string achievementRefId;
    public string steamId;
    public string successCondition; //Logic
    public string reqCount;
    // Stat/Item comparison
    public string checkString; //Stat/Item achievementRefId
    public string globalCheck; //True: Total, False: Day
    public string achievementDesc;
}
