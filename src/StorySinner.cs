/*
 * Holds one story-defined sinner: a ref id, name and description, the malice, pride, greed and
 * apathy stats, height, weight and age, dirt and appearance indices. Every value sits in a string
 * field behind a private typed property that goes through SC calls, and the public getters read
 * through those properties. The level getters sort height, weight and age into LOW, MEDIUM or HIGH
 * bands, and return NONE outside them.
 */
using UnityEngine;

[System.Serializable]
public class StorySinner {
    /*
    STORY SINNER
    id,ref_id,sinner_name,sinner_desc,malice,pride,greed,apathy,height,weight,age,dirt,hair_ref_id,sex,eye_index,mouth_index,face_hair_index
    */

    private string storySinnerRefIdEncode;
    /// <summary>
    /// Each ...Encode string backs the same-named private property below.
    /// </summary>
    private string sinnerNameEncode;
    private string sinnerDescEncode;
    private string maliceEncode;
    private string prideEncode;
    private string greedEncode;
    private string apathyEncode;
    private string heightEncode;
    private string weightEncode;
    private string ageEncode;
    private string dirtEncode;
    private string hairRefIdEncode;
    private string genderEncode;
    private string eyeIndexEncode;
    private string mouthIndexEncode;
    private string faceHairIndexEncode;

    private string storySinnerRefId { get { return SC.ToString(storySinnerRefIdEncode); } set { storySinnerRefIdEncode = SC.FromString(value); } }
    private string sinnerName { get { return SC.ToString(sinnerNameEncode); } set { sinnerNameEncode = SC.FromString(value); } }
    private string sinnerDesc { get { return SC.ToString(sinnerDescEncode); } set { sinnerDescEncode = SC.FromString(value); } }
    private int malice { get { return SC.ToInt(maliceEncode); } set { maliceEncode = SC.FromInt(value); } }
    private int pride { get { return SC.ToInt(prideEncode); } set { prideEncode = SC.FromInt(value); } }
    private int greed { get { return SC.ToInt(greedEncode); } set { greedEncode = SC.FromInt(value); } }
    private int apathy { get { return SC.ToInt(apathyEncode); } set { apathyEncode = SC.FromInt(value); } }
    private int height { get { return SC.ToInt(heightEncode); } set { heightEncode = SC.FromInt(value); } }
    private int weight { get { return SC.ToInt(weightEncode); } set { weightEncode = SC.FromInt(value); } }
    private int age { get { return SC.ToInt(ageEncode); } set { ageEncode = SC.FromInt(value); } }
    private float dirt { get { return SC.ToFloat(dirtEncode); } set { dirtEncode = SC.FromFloat(value); } }
    private string hairRefId { get { return SC.ToString(hairRefIdEncode); } set { hairRefIdEncode = SC.FromString(value); } }
    private string gender { get { return SC.ToString(genderEncode); } set { genderEncode = SC.FromString(value); } }
    private int eyeIndex { get { return SC.ToInt(eyeIndexEncode); } set { eyeIndexEncode = SC.FromInt(value); } }
    private int mouthIndex { get { return SC.ToInt(mouthIndexEncode); } set { mouthIndexEncode = SC.FromInt(value); } }
    private int faceHairIndex { get { return SC.ToInt(faceHairIndexEncode); } set { faceHairIndexEncode = SC.FromInt(value); } }

    /// <summary>
    /// Zeroes every number and empties every string, giving a sinner whose level getters all return
    /// NONE.
    /// </summary>
    public StorySinner() {
        this.storySinnerRefId = string.Empty;
        this.sinnerName = string.Empty;
        this.sinnerDesc = string.Empty;
        this.malice = 0;
        this.pride = 0;
        this.greed = 0;
        this.apathy = 0;
        this.weight = 0;
        this.height = 0;
        this.age = 0;
        this.dirt = 0;
        this.hairRefId = string.Empty;
        this.gender = string.Empty;
        this.eyeIndex = 0;
        this.mouthIndex = 0;
        this.faceHairIndex = 0;
    }

    /// <summary>
    /// aId is stored as storySinnerRefId, and height comes before weight in the parameter list.
    /// </summary>
    public StorySinner(string aId, string aName, string aDesc, int aMalice, int aPride, int aGreed, int aApathy, int aHeight, int aWeight, int aAge, float aDirt, string aHairRefId, string aGender, int aEyeIndex, int aMouthIndex, int aFaceHairIndex) {
        this.storySinnerRefId = aId;
        this.sinnerName = aName;
        this.sinnerDesc = aDesc;
        this.malice = aMalice;
        this.pride = aPride;
        this.greed = aGreed;
        this.apathy = aApathy;
        this.height = aHeight;
        this.weight = aWeight;
        this.age = aAge; 
        this.dirt = aDirt;
        this.hairRefId = aHairRefId;
        this.gender = aGender;
        this.eyeIndex = aEyeIndex;
        this.mouthIndex = aMouthIndex;
        this.faceHairIndex = aFaceHairIndex;
    }

    public string getStorySinnerRefId() {
        return storySinnerRefId;
    }

    public string getName() {
        return this.sinnerName;
    }

    public string getDesc() {
        return this.sinnerDesc;
    }

    public int getMalice() {
        return this.malice;
    }

    public int getPride() {
        return this.pride;
    }

    public int getGreed() {
        return this.greed;
    }

    public int getApathy() {
        return this.apathy;
    }

    public int getWeight() {
        return this.weight;
    }

    public int getHeight() {
        return this.height;
    }

    public int getAge() {
        return this.age;
    }

    /// <summary>
    /// Weight bands are 100 to 164 for LOW, 165 to 234 for MEDIUM and 235 to 300 for HIGH. Anything
    /// under 100 or over 300 is NONE, so 301 gives NONE.
    /// </summary>
    public SecondaryStatLevel getWeightLevel()
    {
        if (this.weight >= 100 && this.weight < 165)
        {
            return SecondaryStatLevel.LOW;
        }
        else if (this.weight >= 165 && this.weight < 235)
        {
            return SecondaryStatLevel.MEDIUM;
        }
        else if (this.weight >= 235 && this.weight < 301)
        {
            return SecondaryStatLevel.HIGH;
        }
        return SecondaryStatLevel.NONE;
    }

    /// <summary>
    /// Height bands are 100 to 129 for LOW, 130 to 169 for MEDIUM and 170 to 200 for HIGH, and
    /// values outside 100 to 200 give NONE.
    /// </summary>
    public SecondaryStatLevel getHeightLevel()
    {
        if (this.height >= 100 && this.height < 130)
        {
            return SecondaryStatLevel.LOW;
        }
        else if (this.height >= 130 && this.height < 170)
        {
            return SecondaryStatLevel.MEDIUM;
        }
        else if (this.height >= 170 && this.height < 201)
        {
            return SecondaryStatLevel.HIGH;
        }
        return SecondaryStatLevel.NONE;
    }

    /// <summary>
    /// Age bands are 50 to 79 for LOW, 80 to 119 for MEDIUM and 120 to 150 for HIGH, so 49 or 151
    /// give NONE.
    /// </summary>
    public SecondaryStatLevel getAgeLevel()
    {
        if (this.age >= 50 && this.age < 80)
        {
            return SecondaryStatLevel.LOW;
        }
        else if (this.age >= 80 && this.age < 120)
        {
            return SecondaryStatLevel.MEDIUM;
        }
        else if (this.age >= 120 && this.age < 151)
        {
            return SecondaryStatLevel.HIGH;
        }
        return SecondaryStatLevel.NONE;
    }

    public float getDirt() {
        return this.dirt;
    }

    public string getHairRefId() {
        return this.hairRefId;
    }

    public string getGender() {
        return this.gender;
    }

    public int getEyeIndex() {
        return this.eyeIndex;
    }

    public int getMouthIndex() {
        return this.mouthIndex;
    }

    public int getFaceHairIndex() {
        return this.faceHairIndex;
    }
}
