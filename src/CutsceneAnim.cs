/*
 * Describes one character's part in a cutscene line: its character and model ids, start and end
 * positions, a move set and a final set of animation, expression and facing names, a move
 * duration, the line text with its style, speaker and text position, an optional list of choice
 * tables, and a depth. Strings, the duration and the depth are stored only as strings through
 * SC.From and read back through SC.To, while the positions and the choice list are kept as plain
 * fields. CutsceneLine holds a list of these and finds one by its cutsceneAnimRefId. An entry
 * counts as speaking when it has text or choices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CutsceneAnim
{
    #region Serialized Variables
    private string cutsceneAnimRefIdEncode;
    private string cutsceneLineRefIdEncode;
    private string cutsceneSetIdEncode;
    private string charaIdEncode;
    private string modelRefIdEncode;
    /// <summary>
    /// Positions are stored as Vector2 values directly, not through SC. They are copied by value on
    /// assignment and on every getter call, so changing a returned Vector2 does not alter this
    /// object.
    /// </summary>
    private Vector2 startPos;
    private Vector2 endPos;
    private string moveAnimationEncode;
    private string moveExpressionEncode;
    private string moveFaceDirectionEncode;
    private string moveDurationEncode;
    private string finalAnimationEncode;
    private string finalExpressionEncode;
    private string finalFaceDirectionEncode;
    private string lineTextEncode;
    private string lineStyleEncode;
    private string speakerNameEncode;
    /// <summary>
    /// choiceList is kept by reference: the overload constructor stores the caller's list, and
    /// getChoiceList returns that same instance. Adding entries to it later changes what
    /// checkIsSpeaker reports.
    /// </summary>
    private List<Hashtable> choiceList;
    private string textPositionEncode;
    private string depthEncode;
    #endregion

    #region Regular Variables
    #endregion

    #region Serializer / Unserializer
    private string cutsceneAnimRefId { get { return SC.ToString(cutsceneAnimRefIdEncode); } set { cutsceneAnimRefIdEncode = SC.FromString(value); } }
    private string cutsceneLineRefId { get { return SC.ToString(cutsceneLineRefIdEncode); } set { cutsceneLineRefIdEncode = SC.FromString(value); } }
    private string cutsceneSetId { get { return SC.ToString(cutsceneSetIdEncode); } set { cutsceneSetIdEncode = SC.FromString(value); } }
    private string charaId { get { return SC.ToString(charaIdEncode); } set { charaIdEncode = SC.FromString(value); } }
    private string modelRefId { get { return SC.ToString(modelRefIdEncode); } set { modelRefIdEncode = SC.FromString(value); } }    
    private string moveAnimation { get { return SC.ToString(moveAnimationEncode); } set { moveAnimationEncode = SC.FromString(value); } }
    private string moveExpression { get { return SC.ToString(moveExpressionEncode); } set { moveExpressionEncode = SC.FromString(value); } }
    private string moveFaceDirection { get { return SC.ToString(moveFaceDirectionEncode); } set { moveFaceDirectionEncode = SC.FromString(value); } }
    /// <summary>
    /// The duration goes through SC.FromFloat and SC.ToFloat, so it is stored as a string like the
    /// other scalars even though it is a float.
    /// </summary>
    private float moveDuration { get { return SC.ToFloat(moveDurationEncode); } set { moveDurationEncode = SC.FromFloat(value); } }
    private string finalAnimation { get { return SC.ToString(finalAnimationEncode); } set { finalAnimationEncode = SC.FromString(value); } }
    private string finalExpression { get { return SC.ToString(finalExpressionEncode); } set { finalExpressionEncode = SC.FromString(value); } }
    private string finalFaceDirection { get { return SC.ToString(finalFaceDirectionEncode); } set { finalFaceDirectionEncode = SC.FromString(value); } }
    private string lineText { get { return SC.ToString(lineTextEncode); } set { lineTextEncode = SC.FromString(value); } }
    private string lineStyle { get { return SC.ToString(lineStyleEncode); } set { lineStyleEncode = SC.FromString(value); } }
    private string speakerName { get { return SC.ToString(speakerNameEncode); } set { speakerNameEncode = SC.FromString(value); } }
    private string textPosition { get { return SC.ToString(textPositionEncode); } set { textPositionEncode = SC.FromString(value); } }
    private int depth { get { return SC.ToInt(depthEncode); } set { depthEncode = SC.FromInt(value); } }
    #endregion

    // default Constructor
    public CutsceneAnim()
    {
        this.cutsceneAnimRefId = string.Empty;
        this.cutsceneLineRefId = string.Empty;
        this.cutsceneSetId = string.Empty;
        this.charaId = string.Empty;
        this.modelRefId = string.Empty;
        // new Vector2() is (0, 0), the same as Vector2.zero.
        this.startPos = new Vector2();
        this.endPos = new Vector2();
        this.moveAnimation = string.Empty;
        this.moveExpression = string.Empty;
        this.moveFaceDirection = string.Empty;
        this.moveDuration = 0;
        this.finalAnimation = string.Empty;
        this.finalExpression = string.Empty;
        this.finalFaceDirection = string.Empty;
        this.lineText = string.Empty;
        this.lineStyle = string.Empty;
        this.speakerName = string.Empty;
        this.choiceList = new List<Hashtable>();
        this.textPosition = string.Empty;
        this.depth = 0;
    }

    // overload Constructor
    public CutsceneAnim(string aRefId, string aLineRefId, string aSetId, string aCharaId, string aModelRefId, Vector2 aStartPos,
                        Vector2 aEndPos, string aMoveAnim, string aMoveExp, string aMoveFaceDir, float aMoveDuration,
                        string aFinalAnim, string aFinalExp, string aFinalFaceDir, string aText,
                        string aStyle, string aName, List<Hashtable> aChoiceList, string aTextPos, int aDepth)
    {
        // Every field is assigned from its argument; the passed list reference and the position
        // values are stored directly.
        this.cutsceneAnimRefId = aRefId;
        this.cutsceneLineRefId = aLineRefId;
        this.cutsceneSetId = aSetId;
        this.charaId = aCharaId;
        this.modelRefId = aModelRefId;
        this.startPos = aStartPos;
        this.endPos = aEndPos;
        this.moveAnimation = aMoveAnim;
        this.moveExpression = aMoveExp;
        this.moveFaceDirection = aMoveFaceDir;
        this.moveDuration = aMoveDuration;
        this.finalAnimation = aFinalAnim;
        this.finalExpression = aFinalExp;
        this.finalFaceDirection = aFinalFaceDir;
        this.lineText = aText;
        this.lineStyle = aStyle;
        this.speakerName = aName;
        this.choiceList = aChoiceList;
        this.textPosition = aTextPos;
        this.depth = aDepth;
    }

    #region Getter / Setter Functions
    public string getCutsceneAnimRefId()
    {
        return this.cutsceneAnimRefId;
    }
    public string getCutsceneLineRefId()
    {
        return this.cutsceneLineRefId;
    }
    public string getCutsceneSetId()
    {
        return this.cutsceneSetId;
    }
    public string getCharaId()
    {
        return this.charaId;
    }
    public string getModelRefId()
    {
        return this.modelRefId;
    }
    public Vector2 getStartPos()
    {
        return this.startPos;
    }
    public Vector2 getEndPos()
    {
        return this.endPos;
    }
    public string getMoveAnimation()
    {
        return this.moveAnimation;
    }
    public string getMoveExpression()
    {
        return this.moveExpression;
    }
    public string getMoveFaceDirection()
    {
        return this.moveFaceDirection;
    }
    public float getMoveDuration()
    {
        return this.moveDuration;
    }
    public string getFinalAnimation()
    {
        return this.finalAnimation;
    }
    public string getFinalExpression()
    {
        return this.finalExpression;
    }
    public string getFinalFaceDirection()
    {
        return this.finalFaceDirection;
    }
    public string getLineText()
    {
        return this.lineText;
    }
    public string getLineStyle()
    {
        return this.lineStyle;
    }
    public string getSpeakerName()
    {
        return this.speakerName;
    }
    public List<Hashtable> getChoiceList()
    {
        return this.choiceList;
    }
    public string getTextPosition()
    {
        return this.textPosition;
    }
    public int getDepth()
    {
        return this.depth;
    }
    public bool checkIsSpeaker()
    {
        // An entry speaks if it has non-empty text or at least one choice. Text "Hi" with no
        // choices returns true, empty text with two choices returns true, and empty text with no
        // choices returns false. Count is read only when the text is empty, and at that point the
        // choice list must not be null.
        if (this.lineText != string.Empty || this.choiceList.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

}
