/*
 * Holds one cutscene line's set and next-line ids, background, lights, item image, audio,
 * movement, stat change, show conditions, skip and scene-change flags, and auto-proceed time, all
 * as strings.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class RefCutsceneLine {
    public string cutsceneLineRefId;
    public string cutsceneSetId;
    public string nextCutsceneLineRefId;
    public string bgImage;
    public string cutsceneLightRefIdList;
    public string itemImage;
    public string bgm;
    public string sfx;
    public string movement;
    public string playerStatAdd;
    public string showConditionType;
    public string showConditionValue;

    // Dialogue show conditional on infinite corpses
    public string showConditionString;

    public string canSkip;
    public string isSceneChange;

    // Timed proceeding of cutscene
    public string autoProceedTime;
}
