/*
 * Describes the two possible outcomes of one choice, each with text, an image, a reward table
 * list, a weight, a SortSinner flag and a running count, plus the choice text and a ref id. Each
 * scalar is held only as a string and passes through SC.From on write and SC.To on read via
 * private properties. getRandomResultIndex picks outcome 1 or 2 with odds set by the two weights,
 * and the index-taking accessors use that same 1-or-2 index to pick a side. The counts start at
 * zero in both constructors and change only through the add and set methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ChoiceEventResult
{
    #region Serialized Variables
    private string choiceEventResultRefIdEncode;
    private string choiceTextEncode;
    private string result1TextEncode;
    private string result1ImageEncode;
    private List<Hashtable> result1RewardList;
    private string result1WeightEncode;
    private string result1SortSinnerEncode;
    private string result2TextEncode;
    private string result2ImageEncode;
    private List<Hashtable> result2RewardList;
    private string result2WeightEncode;
    private string result2SortSinnerEncode;
    private string result1CountEncode;
    private string result2CountEncode;
    #endregion

    #region Regular Variables
    #endregion

    #region Serializer / Unserializer        
    private string choiceEventResultRefId { get { return SC.ToString(choiceEventResultRefIdEncode); } set { choiceEventResultRefIdEncode = SC.FromString(value); } }
    private string choiceText { get { return SC.ToString(choiceTextEncode); } set { choiceTextEncode = SC.FromString(value); } }
    private string result1Text { get { return SC.ToString(result1TextEncode); } set { result1TextEncode = SC.FromString(value); } }
    private string result1Image { get { return SC.ToString(result1ImageEncode); } set { result1ImageEncode = SC.FromString(value); } }
    private int result1Weight { get { return SC.ToInt(result1WeightEncode); } set { result1WeightEncode = SC.FromInt(value); } }
    private bool result1SortSinner { get { return SC.ToBool(result1SortSinnerEncode); } set { result1SortSinnerEncode = SC.FromBool(value); } }
    private string result2Text { get { return SC.ToString(result2TextEncode); } set { result2TextEncode = SC.FromString(value); } }
    private string result2Image { get { return SC.ToString(result2ImageEncode); } set { result2ImageEncode = SC.FromString(value); } }
    private int result2Weight { get { return SC.ToInt(result2WeightEncode); } set { result2WeightEncode = SC.FromInt(value); } }
    private bool result2SortSinner { get { return SC.ToBool(result2SortSinnerEncode); } set { result2SortSinnerEncode = SC.FromBool(value); } }
    private int result1Count { get { return SC.ToInt(result1CountEncode); } set { result1CountEncode = SC.FromInt(value); } }
    private int result2Count { get { return SC.ToInt(result2CountEncode); } set { result2CountEncode = SC.FromInt(value); } }
	#endregion

    // default constructor
    public ChoiceEventResult()
    {
        this.choiceEventResultRefId = string.Empty;
        this.choiceText = string.Empty;
        this.result1Text = string.Empty;
        this.result1Image = string.Empty;
        this.result1RewardList = new List<Hashtable>();
        this.result1Weight = 0;
        this.result1SortSinner = false;
        this.result2Text = string.Empty;
        this.result2Image = string.Empty;
        this.result2RewardList = new List<Hashtable>();
        this.result2Weight = 0;
        this.result2SortSinner = false;
        this.result1Count = 0;
        this.result2Count = 0;
    }

    // overload constructor
    public ChoiceEventResult(string aRefId, string aText, string aRes1Text, string aRes1Image, List<Hashtable> aRes1Reward, int aRes1Weight, bool aRes1SortSinner,
                             string aRes2Text, string aRes2Image, List<Hashtable> aRes2Reward, int aRes2Weight, bool aRes2SortSinner)
    {
        this.choiceEventResultRefId = aRefId;
        this.choiceText = aText;
        this.result1Text = aRes1Text;
        this.result1Image = aRes1Image;
        // The reward lists are stored as the caller's own list objects, and the getters return
        // them as they are.
        this.result1RewardList = aRes1Reward;
        this.result1Weight = aRes1Weight;
        this.result1SortSinner = aRes1SortSinner;
        this.result2Text = aRes2Text;
        this.result2Image = aRes2Image;
        this.result2RewardList = aRes2Reward;
        this.result2Weight = aRes2Weight;
        this.result2SortSinner = aRes2SortSinner;
        // The overload constructor takes no counts, so a newly built result always starts with
        // both tallies at 0.
        this.result1Count = 0;
        this.result2Count = 0;
    }

    #region Getter / Setter Functions
    public string getChoiceEventResultRefId()
    {
        return this.choiceEventResultRefId;
    }
    public string getChoiceText()
    {
        return this.choiceText;
    }
    public string getResultText(int aIndex)
    {
        // Every index-taking accessor in this class tests only for 1, so any other value, not just
        // 2, selects the second outcome.
        if (aIndex == 1)
        {
            return this.result1Text;
        }
        else
        {
            return this.result2Text;
        }
    }
    public string getResultImage(int aIndex)
    {
        if (aIndex == 1)
        {
            return this.result1Image;
        }
        else
        {
            return this.result2Image;
        }
    }
    public List<Hashtable> getResultRewardList(int aIndex)
    {
        if (aIndex == 1)
        {
            return this.result1RewardList;
        }
        else
        {
            return this.result2RewardList;
        }
    }
    public int getResultWeight(int aIndex)
    {
        if (aIndex == 1)
        {
            return this.result1Weight;
        }
        else
        {
            return this.result2Weight;
        }
    }
    public int getRandomResultIndex()
    {
        // The float casts keep the ratio from being integer division, which would give 0 whenever
        // result1Weight is below the total. With weights 30 and 10, the chance passed is 30 / 40 =
        // 0.75, and a true result from CommonAPI.randomizeChance means outcome 1. Weights of 0 and
        // 0 make the ratio 0f / 0f, which is NaN rather than an exception, so the outcome then
        // depends on how randomizeChance treats it.
        bool randomRes1 = CommonAPI.randomizeChance((float)this.result1Weight / (float)(this.result1Weight + this.result2Weight), string.Empty);
        if (randomRes1 == true)
        {
            // Returns only 1 or 2, matching the index rule of the other accessors, so the value
            // can go straight into getResultText, getResultRewardList or addResultCount.
            return 1;
        }
        else
        {
            return 2;
        }
    }
    public bool getResultSortSinner(int aIndex)
    {
        if (aIndex == 1)
        {
            return this.result1SortSinner;
        }
        else
        {
            return this.result2SortSinner;
        }
    }
    /// <summary>
    /// The numbered getters return the same values as the index-taking ones with the side fixed;
    /// for example, getResult2Weight() equals getResultWeight(2).
    /// </summary>
    public string getResult1Text()
    {
        return this.result1Text;
    }
    public string getResult1Image()
    {
        return this.result1Image;
    }
    public List<Hashtable> getResult1RewardList()
    {
        return this.result1RewardList;
    }
    public int getResult1Weight()
    {
        return this.result1Weight;
    }
    public bool getResult1SortSinner()
    {
        return this.result1SortSinner;
    }
    public string getResult2Text()
    {
        return this.result2Text;
    }
    public string getResult2Image()
    {
        return this.result2Image;
    }
    public List<Hashtable> getResult2RewardList()
    {
        return this.result2RewardList;
    }
    public int getResult2Weight()
    {
        return this.result2Weight;
    }
    public bool getResult2SortSinner()
    {
        return this.result2SortSinner;
    }
    public int getResultCount(int aIndex)
    {
        if (aIndex == 1)
        {
            return this.result1Count;
        }
        else
        {
            return this.result2Count;
        }
    }
    public void addResultCount(int aIndex, int aCount = 1)
    {
        // aCount defaults to 1, so addResultCount(2) raises the second tally by one. A negative
        // aCount lowers the tally, and nothing caps it.
        if (aIndex == 1)
        {
            this.result1Count += aCount;
        }
        else
        {
            this.result2Count += aCount;
        }
    }
    public int getResult1Count()
    {
        return this.result1Count;
    }
    /// <summary>
    /// Overwrites the tally outright, unlike addResult1Count, which adds to it.
    /// </summary>
    public void setResult1Count(int aCount)
    {
        this.result1Count = aCount;
    }
    public void addResult1Count(int aCount)
    {
        this.result1Count += aCount;
    }
    public int getResult2Count()
    {
        return this.result2Count;
    }
    public void setResult2Count(int aCount)
    {
        this.result2Count = aCount;
    }
    public void addResult2Count(int aCount)
    {
        this.result2Count += aCount;
    }
    #endregion
}
