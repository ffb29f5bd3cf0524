/*
 * Describes one cutscene light: a ref id, a type name, a position and rotation, a colour string,
 * and a dictionary of named float modifiers. The three strings are stored only as SC.From output
 * and read through SC.To, while position, rotation and the dictionary are plain fields.
 * CutsceneLine refers to lights only by their ref id strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CutsceneLight
{
    #region Serialized Variables
    private string cutsceneLightRefIdEncode;
    private string lightTypeEncode;
    private Vector3 lightPos;
    private Vector3 lightRotation;
    private string lightColorEncode;
    private Dictionary<string, float> lightMod;
    #endregion

    #region Regular Variables
    #endregion

    #region Serializer / Unserializer
    private string cutsceneLightRefId { get { return SC.ToString(cutsceneLightRefIdEncode); } set { cutsceneLightRefIdEncode = SC.FromString(value); } }
    private string lightType { get { return SC.ToString(lightTypeEncode); } set { lightTypeEncode = SC.FromString(value); } }
    private string lightColor { get { return SC.ToString(lightColorEncode); } set { lightColorEncode = SC.FromString(value); } }
    #endregion

    // default Constructor
    public CutsceneLight()
    {
        this.cutsceneLightRefId = string.Empty;
        this.lightType = string.Empty;
        this.lightPos = Vector3.zero;
        this.lightRotation = Vector3.zero;
        // The colour is the only string field given a non-empty default, "FFFFFF". The overload
        // constructor stores whatever string is passed, without checking it.
        this.lightColor = "FFFFFF";
        this.lightMod = new Dictionary<string, float>();
    }

    // overload constructor
    public CutsceneLight(string aCutsceneLightRefId, string aLightType, Vector3 aLightPos, Vector3 aLightRotation, string aLightColor,
        Dictionary<string, float> aLightMod)
    {
        this.cutsceneLightRefId = aCutsceneLightRefId;
        this.lightType = aLightType;
        this.lightPos = aLightPos;
        this.lightRotation = aLightRotation;
        this.lightColor = aLightColor;
        // The dictionary is kept by reference and returned as it is by getLightModList, despite
        // that method's name. Edits made by a caller change this light.
        this.lightMod = aLightMod;
    }

    #region Getter / Setter Functions
    public string getCutsceneLightRefId()
    {
        return this.cutsceneLightRefId;
    }
    public string getLightType()
    {
        return this.lightType;
    }
    public Vector3 getLightPos()
    {
        return this.lightPos;
    }
    public Vector3 getLightRotation()
    {
        return this.lightRotation;
    }
    public string getLightColor()
    {
        return this.lightColor;
    }
    public Dictionary<string, float> getLightModList()
    {
        return this.lightMod;
    }
    #endregion

}
