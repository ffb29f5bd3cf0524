/*
 * Describes one upgrade: a reference id, an UpgradeType, a name, a description template, a float
 * value, and a deity reference id with an unlock level. Apart from upgradeType, each value lives
 * only in an Encode string field behind a private property that writes with SC's From methods and
 * reads with its To methods. The description getters fill the "[Value]" placeholder with the value
 * shown as a percentage.
 */
using UnityEngine;

[System.Serializable]
public class Upgrade {
    // Fields
    // defines an upgrade for the tree
    private string upgradeRefIdEncode;
    /// <summary>
    /// upgradeType is the only field stored as is; the others hold SC.From results and are reached
    /// through the properties.
    /// </summary>
    private UpgradeType upgradeType;
    private string upgradeNameEncode;
    private string upgradeDescEncode;
    private string upgradeValueEncode;
    private string deityRefIdEncode;
    private string deityUnlockLevelEncode;

    /// <summary>
    /// The type defaults to UpgradeType.None and every other value to empty or 0, each assigned
    /// through its property.
    /// </summary>
    public Upgrade() {
        upgradeRefId = string.Empty;
        upgradeType = UpgradeType.None;
        upgradeName = string.Empty;
        upgradeDesc = string.Empty;
        upgradeValue = 0f;
        deityRefId = string.Empty;
        deityUnlockLevel = 0;
    }

    public Upgrade(string aRefId, UpgradeType aType, string aName, string aDesc, float aValue,
        string aDeityRefId, int aDeityUnlockLevel) {

        upgradeRefId = aRefId;
        upgradeType = aType;
        upgradeName = aName;
        upgradeDesc = aDesc;
        upgradeValue = aValue;
        deityRefId = aDeityRefId;
        deityUnlockLevel = aDeityUnlockLevel;
    }

    private string upgradeRefId {
        get {
            return SC.ToString(upgradeRefIdEncode);
        }
        set {
            upgradeRefIdEncode = SC.FromString(value);
        }
    }

    private string upgradeName {
        get {
            return SC.ToString(upgradeNameEncode);
        }
        set {
            upgradeNameEncode = SC.FromString(value);
        }
    }

    private string upgradeDesc {
        get {
            return SC.ToString(upgradeDescEncode);
        }
        set {
            upgradeDescEncode = SC.FromString(value);
        }
    }

    /// <summary>
    /// The float form of the property pattern, through SC.FromFloat and SC.ToFloat.
    /// </summary>
    private float upgradeValue {
        get {
            return SC.ToFloat(upgradeValueEncode);
        }
        set {
            upgradeValueEncode = SC.FromFloat(value);
        }
    }

    private string deityRefId {
        get {
            return SC.ToString(deityRefIdEncode);
        }
        set {
            deityRefIdEncode = SC.FromString(value);
        }
    }

    private int deityUnlockLevel {
        get {
            return SC.ToInt(deityUnlockLevelEncode);
        }
        set {
            deityUnlockLevelEncode = SC.FromInt(value);
        }
    }

    // Methods
    public string getUpgradeRefId() {
        return upgradeRefId;
    }

    public UpgradeType getUpgradeType() {
        return upgradeType;
    }

    public string getUpgradeName() {
        return upgradeName;
    }

    public string getUpgradeDesc() {
        // Replaces every "[Value]" with upgradeValue times 100 and a percent sign, so 0.25 gives
        // "25%". The number is formatted with the current culture, and a description without the
        // placeholder comes back unchanged.
        return upgradeDesc.Replace("[Value]", (upgradeValue * 100) + "%");
    }

    public string getUpgradeDescWithColor(string colorString) {
        // Does the same substitution but wraps the percentage in "[" + colorString + "]" and
        // "[-]"; with colorString "ff0000" and a value of 0.25 the placeholder becomes
        // "[ff0000]25%[-]".
        return upgradeDesc.Replace("[Value]", "[" + colorString + "]" + (upgradeValue * 100) + "%[-]");
    }

    public float getUpgradeValue() {
        return upgradeValue;
    }

    public string getDeityRefId() {
        return deityRefId;
    }

    public int getDeityUnlockLevel() {
        return deityUnlockLevel;
    }
}
