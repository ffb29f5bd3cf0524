using System;
using UnityEngine;
using LitJson;

[Serializable]
public class RefDeityOrderV3 {
    public string deityOrderRefId;
    public string difficultyLevel;
    public string requirementList;
    public string orderCount;
    public string orderBaseFavor;
    public string orderPenalty;
    public string orderDuration;

    // Time limit for counter decrement: can be editable
    public string orderTimeDuration;
}
