using System;
using UnityEngine;
using LitJson;

[Serializable]
public class RefAction {
    public string actionRefId;
    public string actionText;
    // Sinner Events ver.2
    public string actionDialogue;
    public string actionTypeList; //Classification for action pairs
    public string severity; //Additional weighting if target types also match action type
    public string targetTypeList; //Classification for targeted items/deities
}
