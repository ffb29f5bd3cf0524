/*
 * Holds one deity level's number and its experience requirement within a set, all as strings.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class RefDeityLevelV3 {
    public string deityLevelRefId;
    public string level;
    public string expRequired;

    // Deity Levels - Additional values
    public string setId;
}
