/*
 * Describes one cutscene character model as strings: atlas and material prefix, eye, mouth and
 * face-hair indices, arm, leg and body textures, three attachments each with position and outline,
 * folder name, heightBS, weightBS and idle variation.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class RefCutsceneModel {
    public string cutsceneModelRefId;

    public string atlasSet;
    public string matPrefix;
    public string eyeIndex;
    public string mouthIndex;
    public string faceHairIndex;
    public string armTexture;
    public string legTexture;
    public string bodyTexture;

    // attachments
    public string faceAttach;
    public string faceAttachPos;
    public string faceAttachOutline;
    public string headAttach;
    public string headAttachPos;
    public string headAttachOutline;
    public string bodyAttach;
    public string bodyAttachPos;
    public string bodyAttachOutline;

    // miscellaneous
    public string folderName;
    public string heightBS;
    public string weightBS;
    public string idleVar; // determines idle animation variation
}
