/*
 * Describes one character's part in a cutscene line as strings: line, set and model ids, start and
 * end positions, movement and final animation, expression and facing, and the line's text, style,
 * speaker and choices.
 */
using System;
using UnityEngine;
using LitJson;

[Serializable]
public class RefCutsceneAnim {
    public string cutsceneAnimRefId;
    public string cutsceneLineRefId;
    public string cutsceneSetId;

    public string charaId;
    public string modelRefId;

    public string startPos;
    public string endPos;

    public string moveAnimation;  // idle, moving, talking
    public string moveExpression;
    public string moveFaceDirection;
    public string moveDuration;

    public string finalAnimation;
    public string finalExpression;
    public string finalFaceDirection;

    public string lineText;
    public string lineStyle;
    public string speakerName;
    public string choiceList;
    public string textPosition; // 0 is box, 1 is raw
    public string depth;
}
