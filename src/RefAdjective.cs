using System;
using UnityEngine;
using LitJson;

[Serializable]
public class RefAdjective {
    public string adjectiveRefId;
    public string adjectiveText;
    public string severity; //Additional weighting if target types also match adjective type
    public string targetTypeList; //Classification for targeted items/deities
}
