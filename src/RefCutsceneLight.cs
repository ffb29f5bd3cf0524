/*
 * Holds one cutscene light's type, position, rotation, color and modifier, all as strings.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class RefCutsceneLight {
    public string cutsceneLightRefId;

    public string lightType;
    public string lightPos;
    public string lightRotation;
    public string lightColor;
    public string lightMod;
}
