/*
 * Holds one choice event's data: its ref id, title, text and image, the inclusive level band it
 * applies to, the ids of its two choices, two lists of requirement and restriction tables, and a
 * weight. Every scalar value lives only in a string backing field. The private properties pass
 * each write through an SC.From method and each read through the matching SC.To method, so the
 * rest of the class works with plain strings and ints. Both constructors assign through those
 * properties, and the public getters read back through them on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ChoiceEvent
{
    #region Serialized Variables
    /// <summary>
    /// These Encode fields are the only storage for the scalar values, and every getter reads them
    /// through an SC.To call. Assign them through the private properties below, not directly, so
    /// that the SC.From conversion the getters rely on is not skipped.
    /// </summary>
    private string choiceEventRefIdEncode;
    private string choiceEventTitleEncode;
    private string choiceEventTextEncode;
    private string choiceEventImageEncode;
    private string minLevelEncode;
    private string maxLevelEncode;
    private string choice1RefIdEncode;
    private string choice2RefIdEncode;
    /// <summary>
    /// The Hashtable lists do not pass through SC. The overload constructor keeps the caller's own
    /// list objects, and the getters hand back those same instances, so an edit made by any holder
    /// shows up everywhere.
    /// </summary>
    private List<Hashtable> choiceResultRequirementList;
    private List<Hashtable> choiceResultRestrictionList;
    private string weightEncode;
    #endregion

    #region Regular Variables
    #endregion

    #region Serializer / Unserializer        
    private string choiceEventRefId { get { return SC.ToString(choiceEventRefIdEncode); } set { choiceEventRefIdEncode = SC.FromString(value); } }
    private string choiceEventTitle { get { return SC.ToString(choiceEventTitleEncode); } set { choiceEventTitleEncode = SC.FromString(value); } }
    private string choiceEventText { get { return SC.ToString(choiceEventTextEncode); } set { choiceEventTextEncode = SC.FromString(value); } }
    private string choiceEventImage { get { return SC.ToString(choiceEventImageEncode); } set { choiceEventImageEncode = SC.FromString(value); } }
    private int minLevel { get { return SC.ToInt(minLevelEncode); } set { minLevelEncode = SC.FromInt(value); } }
    private int maxLevel { get { return SC.ToInt(maxLevelEncode); } set { maxLevelEncode = SC.FromInt(value); } }
    private string choice1RefId { get { return SC.ToString(choice1RefIdEncode); } set { choice1RefIdEncode = SC.FromString(value); } }
    private string choice2RefId { get { return SC.ToString(choice2RefIdEncode); } set { choice2RefIdEncode = SC.FromString(value); } }
    private int weight { get { return SC.ToInt(weightEncode); } set { weightEncode = SC.FromInt(value); } }
	#endregion

    // default constructor
    public ChoiceEvent()
    {
        this.choiceEventRefId = string.Empty;
        this.choiceEventTitle = string.Empty;
        this.choiceEventText = string.Empty;
        this.choiceEventImage = string.Empty;
        // With the default band of 0 to 0, checkLevelRange accepts only level 0.
        this.minLevel = 0;
        this.maxLevel = 0;
        this.choice1RefId = string.Empty;
        this.choice2RefId = string.Empty;
        this.choiceResultRequirementList = new List<Hashtable>();
        this.choiceResultRestrictionList = new List<Hashtable>();
        this.weight = 0;
    }

    // overload constructor
    public ChoiceEvent(string aRefId, string aTitle, string aText, string aImage, int aMinLevel, int aMaxLevel, string aChoice1,
        string aChoice2, List<Hashtable> aReqList, List<Hashtable> aResList, int aWeight)
    {
        this.choiceEventRefId = aRefId;
        this.choiceEventTitle = aTitle;
        this.choiceEventText = aText;
        this.choiceEventImage = aImage;
        this.minLevel = aMinLevel;
        this.maxLevel = aMaxLevel;
        this.choice1RefId = aChoice1;
        this.choice2RefId = aChoice2;
        this.choiceResultRequirementList = aReqList;
        this.choiceResultRestrictionList = aResList;
        this.weight = aWeight;
    }

    #region Getter / Setter Functions
    public string getChoiceEventRefId()
    {
        return this.choiceEventRefId;
    }
    public string getChoiceEventTitle()
    {
        return this.choiceEventTitle;
    }
    public string getChoiceEventText()
    {
        return this.choiceEventText;
    }
    public string getChoiceEventImage()
    {
        return this.choiceEventImage;
    }
    public int getMinLevel()
    {
        return this.minLevel;
    }
    public int getMaxLevel()
    {
        return this.maxLevel;
    }
    public bool checkLevelRange(int currLevel)
    {
        // Both bounds are inclusive: with minLevel 3 and maxLevel 5, levels 3, 4 and 5 return true
        // while 2 and 6 return false. If minLevel is greater than maxLevel, no level passes.
        if (currLevel > this.maxLevel || currLevel < this.minLevel)
        {
            return false;
        }

        return true;
    }
    public string getChoice(int aChoiceIndex)
    {
        // Only 1 selects the first choice; 2 and every other value, including 0 or negatives, fall
        // through to the second choice id.
        if (aChoiceIndex == 1)
        {
            return this.choice1RefId;
        }
        else
        {
            return this.choice2RefId;
        }
    }
    public List<Hashtable> getChoiceResultRequirementList()
    {
        return this.choiceResultRequirementList;
    }
    public List<Hashtable> getChoiceResultRestrictionList()
    {
        return this.choiceResultRestrictionList;
    }
    public int getWeight()
    {
        return this.weight;
    }
    #endregion
}
