/*
 * Holds one world event: a reference id, title, text, scroll string, minimum and maximum level,
 * per-stat multipliers, an effect duration and a weight. Each scalar lives in an Encode string
 * field behind a private property that writes through SC's From methods and reads through its To
 * methods. The multipliers are kept in a plain Dictionary keyed by WorldStatMult. The full
 * constructor builds that dictionary by parsing a packed string, and the getters return it by key,
 * whole, or as display text.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WorldEvent {
    // Fields
    // defines a world event
    private string worldEventRefIdEncode;
    private string worldEventTitleEncode;
    private string worldEventTextEncode;
    private string worldEventScrollEncode;
    private string minLevelEncode;
    private string maxLevelEncode;
    /// <summary>
    /// Maps each stat to its multiplier; only the constructors fill it, and getStatMultList hands
    /// out this same instance.
    /// </summary>
    private Dictionary<WorldStatMult, float> statMultList;
    private string effectDurationEncode;
    private string weightEncode;

    /// <summary>
    /// With the default constructor statMultList is empty, so getStatMultByType returns 0 for every
    /// type and getStatMultListString returns an empty string.
    /// </summary>
    public WorldEvent() {
        worldEventRefId = string.Empty;
        worldEventTitle = string.Empty;
        worldEventText = string.Empty;
        worldEventScroll = string.Empty;
        minLevel = 0;
        maxLevel = 0;
        statMultList = new Dictionary<WorldStatMult, float>();
        effectDuration = 0;
        weight = 0;
    }

    public WorldEvent(string aRefId, string aTitle, string aText, string aScroll, int aMinLevel, int aMaxLevel, 
        string aStatMultString, int aEffectDuration, int aWeight) {

        worldEventRefId = aRefId;
        worldEventTitle = aTitle;
        worldEventText = aText;
        worldEventScroll = aScroll;
        minLevel = aMinLevel;
        maxLevel = aMaxLevel;

        statMultList = new Dictionary<WorldStatMult, float>();
        // aStatMultString holds '@'-separated entries, each a stat name and a number joined by
        // '#', as in "name1#0.5@name2#-0.2". Every entry must contain '#', so one without it, an
        // empty aStatMultString included, throws IndexOutOfRangeException. Text after a second '#'
        // is ignored, and two entries that convert to the same WorldStatMult make Add throw
        // ArgumentException.
        string[] effects = aStatMultString.Split('@');
        foreach (string effect in effects) {
            string[] stat = effect.Split('#');
            statMultList.Add(CommonAPI.convertStringToWorldStatMult(stat[0]), CommonAPI.parseFloat(stat[1]));
        }

        effectDuration = aEffectDuration;
        weight = aWeight;
    }

    private string worldEventRefId {
        get {
            return SC.ToString(worldEventRefIdEncode);
        }
        set {
            worldEventRefIdEncode = SC.FromString(value);
        }
    }

    private string worldEventTitle {
        get {
            return SC.ToString(worldEventTitleEncode);
        }
        set {
            worldEventTitleEncode = SC.FromString(value);
        }
    }

    private string worldEventText {
        get {
            return SC.ToString(worldEventTextEncode);
        }
        set {
            worldEventTextEncode = SC.FromString(value);
        }
    }

    private string worldEventScroll {
        get {
            return SC.ToString(worldEventScrollEncode);
        }
        set {
            worldEventScrollEncode = SC.FromString(value);
        }
    }

    private int minLevel {
        get {
            return SC.ToInt(minLevelEncode);
        }
        set {
            minLevelEncode = SC.FromInt(value);
        }
    }

    private int maxLevel {
        get {
            return SC.ToInt(maxLevelEncode);
        }
        set {
            maxLevelEncode = SC.FromInt(value);
        }
    }

    private int effectDuration {
        get {
            return SC.ToInt(effectDurationEncode);
        }
        set {
            effectDurationEncode = SC.FromInt(value);
        }
    }

    private int weight {
        get {
            return SC.ToInt(weightEncode);
        }
        set {
            weightEncode = SC.FromInt(value);
        }
    }

    // Methods
    public string getWorldEventRefId() {
        return worldEventRefId;
    }

    public string getWorldEventTitle() {
        return worldEventTitle;
    }

    public string getWorldEventText() {
        return worldEventText;
    }

    public string getWorldEventScroll() {
        return worldEventScroll;
    }

    public int getMinLevel() {
        return minLevel;
    }

    public float getMaxLevel() {
        return maxLevel;
    }

    /// <summary>
    /// Returns the stored dictionary itself rather than a copy, so any change a caller makes to it
    /// changes this event.
    /// </summary>
    public Dictionary<WorldStatMult, float> getStatMultList() {
        return statMultList;
    }

    public float getStatMultByType(WorldStatMult aType) {
        // A type with no entry returns 0, the same as a type stored with a multiplier of 0.
        if (statMultList.ContainsKey(aType)) {
            return statMultList[aType];
        }
        return 0f;
    }

    public string getStatMultListString() {
        string newString = string.Empty;
        // Adds one line per entry: the key's enum ToString, a space, a sign and the multiplier as
        // a percentage. Values of 0 or more get an explicit "+", and negatives keep the minus from
        // ToString, so 0.25 becomes "+25%" and -0.5 becomes "-50%", each ending in a newline.
        foreach (KeyValuePair<WorldStatMult, float> kvp in statMultList) {
            newString += kvp.Key.ToString() + " ";
            if (kvp.Value >= 0) {
                newString += "+";
            }
            newString += (kvp.Value * 100f).ToString() + "%\n";
        }
        return newString;
    }

    public int getEffectDuration() {
        return effectDuration;
    }

    public int getWeight() {
        return weight;
    }
}
