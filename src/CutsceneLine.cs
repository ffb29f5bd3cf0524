/*
 * Describes one step of a cutscene: its ref id and set id, the id of the next line, and
 * background, item image, music, sound and movement names. It also holds stat additions, a show
 * condition made of a type, a float value and a string, the skip, scene-change and auto-proceed
 * settings, the lights used by ref id, and the CutsceneAnim entries for its characters. Scalars
 * are stored only as strings through SC.From and read via SC.To. Lines chain through
 * nextCutsceneLineRefId, and the two search methods scan lineAnimList to find an entry by ref id
 * or to tell whether any entry offers choices.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class CutsceneLine
{
    #region Serialized Variables
    private string cutsceneLineRefIdEncode;
    private string cutsceneSetIdEncode;
    private string nextCutsceneLineRefIdEncode;
    private string bgImageEncode;
    private string itemImageEncode;
    private string bgmEncode;
    private string sfxEncode;
    private string movementEncode;
    /// <summary>
    /// playerStatAdd and the two lists are plain references. The overload constructor keeps the
    /// caller's objects, and the getters return them unchanged.
    /// </summary>
    private Dictionary<string, int> playerStatAdd;
    private string showConditionTypeEncode;
    private string showConditionValueEncode;
    private string showConditionStringEncode;
    private string canSkipEncode;
    private string isSceneChangeEncode;
    private string autoProceedTimeEncode;
    private List<CutsceneAnim> lineAnimList;
    /// <summary>
    /// Lights are held as ref id strings, not as CutsceneLight objects.
    /// </summary>
    private List<string> cutsceneLightRefIdList;
    #endregion

    #region Regular Variables
    #endregion

    #region Serializer / Unserializer
    private string cutsceneLineRefId { get { return SC.ToString(cutsceneLineRefIdEncode); } set { cutsceneLineRefIdEncode = SC.FromString(value); } }
    private string cutsceneSetId { get { return SC.ToString(cutsceneSetIdEncode); } set { cutsceneSetIdEncode = SC.FromString(value); } }
    private string nextCutsceneLineRefId { get { return SC.ToString(nextCutsceneLineRefIdEncode); } set { nextCutsceneLineRefIdEncode = SC.FromString(value); } }
    private string bgImage { get { return SC.ToString(bgImageEncode); } set { bgImageEncode = SC.FromString(value);} }
    private string itemImage { get { return SC.ToString(itemImageEncode); } set { itemImageEncode = SC.FromString(value); } }
    private string bgm { get { return SC.ToString(bgmEncode); } set { bgmEncode = SC.FromString(value); } }
    private string sfx { get { return SC.ToString(sfxEncode); } set { sfxEncode = SC.FromString(value); } }
    private string movement { get { return SC.ToString(movementEncode); } set { movementEncode = SC.FromString(value); } }
    private string showConditionType { get { return SC.ToString(showConditionTypeEncode); } set { showConditionTypeEncode = SC.FromString(value); } }
    /// <summary>
    /// The condition value is a float stored as a string through SC.FromFloat. By default it is 0,
    /// with an empty type and string.
    /// </summary>
    private float showConditionValue { get { return SC.ToFloat(showConditionValueEncode); } set { showConditionValueEncode = SC.FromFloat(value); } }
    private string showConditionString { get { return SC.ToString(showConditionStringEncode); } set { showConditionStringEncode = SC.FromString(value); } }
    private bool canSkip { get { return SC.ToBool(canSkipEncode); } set { canSkipEncode = SC.FromBool(value); } }
    private bool isSceneChange { get { return SC.ToBool(isSceneChangeEncode); } set { isSceneChangeEncode = SC.FromBool(value); } }
    private float autoProceedTime { get { return SC.ToFloat(autoProceedTimeEncode); } set { autoProceedTimeEncode = SC.FromFloat(value); } }
    #endregion

    //default constructor
    public CutsceneLine()
    {
        this.cutsceneLineRefId = string.Empty;
        this.cutsceneSetId = string.Empty;
        this.nextCutsceneLineRefId = string.Empty;
        this.bgImage = string.Empty;
        this.itemImage = string.Empty;
        this.bgm = string.Empty;
        this.sfx = string.Empty;
        this.movement = string.Empty;
        this.playerStatAdd = new Dictionary<string, int>();
        this.showConditionType = string.Empty;
        this.showConditionValue = 0;
        this.showConditionString = string.Empty;
        this.canSkip = false;
        this.isSceneChange = false;
        this.autoProceedTime = 0;
        this.lineAnimList = new List<CutsceneAnim>();
        this.cutsceneLightRefIdList = new List<string>();
    }

    //overload constructor
    public CutsceneLine(string aRefId, string aSetId, string aNextRefId, string aBg, string aItem, string aBgm, string aSfx, string aMovement,
                        Dictionary<string, int> aStatAdd, string aConditionType, float aConditionValue, string aConditionString, bool aCanSkip, bool aSceneChange, 
                        List<CutsceneAnim> aAnimList, List<string> aCutsceneLightRefIdList, float aAutoProceedTime)
    {
        this.cutsceneLineRefId = aRefId;
        this.cutsceneSetId = aSetId;
        this.nextCutsceneLineRefId = aNextRefId;
        this.bgImage = aBg;
        this.itemImage = aItem;
        this.bgm = aBgm;
        this.sfx = aSfx;
        this.movement = aMovement;
        this.playerStatAdd = aStatAdd;
        this.showConditionType = aConditionType;
        this.showConditionValue = aConditionValue;
        this.showConditionString = aConditionString;
        this.canSkip = aCanSkip;
        this.isSceneChange = aSceneChange;
        this.autoProceedTime = aAutoProceedTime;
        this.lineAnimList = aAnimList;
        this.cutsceneLightRefIdList = aCutsceneLightRefIdList;
    }

    #region Getter / Setter Functions
    public string getCutsceneLineRefId()
    {
        return this.cutsceneLineRefId;
    }
    public string getCutsceneSetId()
    {
        return this.cutsceneSetId;
    }
    public string getNextCutsceneLineRefId()
    {
        return this.nextCutsceneLineRefId;
    }
    public string getBgImage()
    {
        return this.bgImage;
    }
    public string getItemImage()
    {
        return this.itemImage;
    }
    public string getBgm()
    {
        return this.bgm;
    }
    public string getSfx()
    {
        return this.sfx;
    }
    public string getMovement()
    {
        return this.movement;
    }
    public Dictionary<string, int> getPlayerStatAdd()
    {
        return this.playerStatAdd;
    }
    /// <summary>
    /// The condition getters drop the "show" prefix: getConditionType, getConditionValue and
    /// getConditionString return showConditionType, showConditionValue and showConditionString.
    /// </summary>
    public string getConditionType()
    {
        return this.showConditionType;
    }
    public float getConditionValue()
    {
        return this.showConditionValue;
    }
    public string getConditionString()
    {
        return this.showConditionString;
    }
    public bool checkCanSkip()
    {
        return this.canSkip;
    }
    public bool checkIsSceneChange()
    {
        return this.isSceneChange;
    }
    public float getAutoProceedTime()
    {
        return this.autoProceedTime;
    }
    public List<string> getCutsceneLightRefIdList()
    {
        return this.cutsceneLightRefIdList;
    }
    public List<CutsceneAnim> getLineAnimList()
    {
        return this.lineAnimList;
    }
    public CutsceneAnim getLineAnimByRefId(string aRefId)
    {
        // A linear scan that returns the first entry whose ref id equals aRefId under ordinal
        // string ==. When ids are duplicated, the later entries are never returned.
        foreach(CutsceneAnim anim in this.lineAnimList)
        {
            if(anim.getCutsceneAnimRefId() == aRefId)
            {
                return anim;
            }
        }
        // A miss returns a new default-built CutsceneAnim instead of null, so callers get no
        // exception but cannot detect a miss with a null check. The returned object is not added
        // to lineAnimList. For example, an empty lineAnimList gives such an object for any aRefId.
        return new CutsceneAnim();
    }
    public bool checkChoiceList()
    {
        // Returns true as soon as one entry has a choice table: entries with 0, 0 and 2 choices
        // give true, while an empty lineAnimList or all-empty choice lists give false. Unlike
        // CutsceneAnim.checkIsSpeaker, this check ignores line text.
        foreach (CutsceneAnim anim in this.lineAnimList)
        {
            if (anim.getChoiceList().Count > 0)
            {
                return true;
            }
        }

        return false;
    }
    #endregion


}
