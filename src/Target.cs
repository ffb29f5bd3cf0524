/*
 * Holds one target row: a ref id, display text, an integer severity and two '@'-separated lists of
 * target types and action types. The constructor keeps each list both as its raw text and as the
 * list returned by CommonAPI.convertStringToListString with '@' as the separator, and the getters
 * return either form. Scalar values sit in string fields behind private typed properties that go
 * through SC calls.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Target {
    /*
    TARGET
    id,ref_id,target_text,severity,target_type_list,action_type_list
    0,100,NONE,0,NONE,NONE
    */
    private string targetRefIdEncode;
    /// <summary>
    /// The two List fields are held directly, not behind SC properties like the text values.
    /// </summary>
    private string targetTextEncode;
    private string severityEncode;
    private string targetTypeListTextEncode;
    private List<string> targetTypeList;
    private string actionTypeListTextEncode;
    private List<string> actionTypeList;
    private string targetRefId { get { return SC.ToString(targetRefIdEncode); } set { targetRefIdEncode = SC.FromString(value); } }
    private string targetText { get { return SC.ToString(targetTextEncode); } set { targetTextEncode = SC.FromString(value); } }
    private int severity { get { return SC.ToInt(severityEncode); } set { severityEncode = SC.FromInt(value); } }
    private string targetTypeListText { get { return SC.ToString(targetTypeListTextEncode); } set { targetTypeListTextEncode = SC.FromString(value); } }
    private string actionTypeListText { get { return SC.ToString(actionTypeListTextEncode); } set { actionTypeListTextEncode = SC.FromString(value); } }

    /// <summary>
    /// Starts with empty texts and empty lists, so both list getters return non-null lists on a
    /// default target.
    /// </summary>
    public Target() {
        this.targetRefId = string.Empty;
        this.targetText = string.Empty;
        this.severity = 0;
        this.targetTypeListText = string.Empty;
        this.targetTypeList = new List<string>();
        this.actionTypeListText = string.Empty;
        this.actionTypeList = new List<string>();
    }

    /// <summary>
    /// Each '@'-separated text is kept as given and converted to a list once here, and the lists
    /// are not rebuilt later.
    /// </summary>
    public Target(string aTargetRefId, string aTargetText, int aSeverity, string aTargetTypeList, string aActionTypeList) {
        this.targetRefId = aTargetRefId;
        this.targetText = aTargetText;
        this.severity = aSeverity;
        this.targetTypeListText = aTargetTypeList;
        this.targetTypeList = CommonAPI.convertStringToListString(aTargetTypeList,'@');
        this.actionTypeListText = aActionTypeList;
        this.actionTypeList = CommonAPI.convertStringToListString(aActionTypeList,'@');
    }

    public string getTargetRefId()
    {
        return this.targetRefId;
    }

    public string getTargetText() {
        return this.targetText;
    }

    public int getSeverity() {
        return this.severity;
    }

    public string getTargetTypeListText() {
        return this.targetTypeListText;
    }

    /// <summary>
    /// Returns the stored list itself, so changes a caller makes to it change this target.
    /// </summary>
    public List<string> getTargetTypeList() {
        return this.targetTypeList;
    }

    public string getActionTypeListText() {
        return this.actionTypeListText;
    }

    public List<string> getActionTypeList() {
        return this.actionTypeList;
    }
}
