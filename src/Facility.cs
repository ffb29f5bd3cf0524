/*
 * Facility holds a facility definition: ids, texts, type, level, price, build duration, asset name
 * and a table mapping effect names to ints. It also holds two kinds of changing state: an
 * installed module with a lifespan counter, and a list of choice-event effects stored as
 * Hashtables with a "type" and optional "mult" and "count". Scalar values are kept only in their
 * SC-converted form. setFacilityModule starts the counter from the module's effect int,
 * reduceModuleLifespan counts it down and removes the module at zero, and getFacilityModuleValue
 * reports the module's value only while the counter is positive.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Facility {
	private string facilityRefIdEncode;
	private string nameEncode;
	private string descEncode;
	private string facilityFlavorEncode;
	private string levelEncode;
	private string priceEncode;
	private string buildDurationEncode;
	private string assetNameEncode;
	private FacilityType facilityType;
	/// <summary>
	/// In the ten-argument constructor this is the caller's dictionary, not a copy.
	/// </summary>
	private Dictionary<string, int> effectList;

	private StarchItem facilityModule;
	private string moduleLifespanEncode;

	private List<Hashtable> choiceEventEffectList;

	public Facility() {
		facilityRefId = string.Empty;
		name = string.Empty;
		desc = string.Empty;
		facilityFlavor = string.Empty;
		facilityType = FacilityType.None;
		level = 0;
		effectList = new Dictionary<string, int>();
		price = 0;
		buildDuration = 0;
		assetName = string.Empty;
		facilityModule = new StarchItem();
		moduleLifespan = 0;
		choiceEventEffectList = new List<Hashtable>();
	}

	public Facility(string aFacilityRefId, string aName, string aDesc, string aFlavor, FacilityType aFacilityType, int aLevel, Dictionary<string, int> aEffectList, int aPrice, int aBuildDuration, string aAssetName) {
		facilityRefId = aFacilityRefId;
		name = aName;
		desc = aDesc;
		facilityFlavor = aFlavor;
		facilityType = aFacilityType;
		level = aLevel;
		effectList = aEffectList;
		price = aPrice;
		buildDuration = aBuildDuration;
		assetName = aAssetName;
		facilityModule = new StarchItem();
		moduleLifespan = 0;
		choiceEventEffectList = new List<Hashtable>();
	}

	private string facilityRefId {
		get { return SC.ToString(facilityRefIdEncode); }
		set { facilityRefIdEncode = SC.FromString(value); }
	}

	private string name {
		get { return SC.ToString(nameEncode); }
		set { nameEncode = SC.FromString(value); }
	}

	private string desc {
		get { return SC.ToString(descEncode); }
		set { descEncode = SC.FromString(value); }
	}

	private string facilityFlavor {
		get { return SC.ToString(facilityFlavorEncode); }
		set { facilityFlavorEncode = SC.FromString(value); }
	}

	private int level {
		get { return SC.ToInt(levelEncode); }
		set { levelEncode = SC.FromInt(value); }
	}

	private int price {
		get { return SC.ToInt(priceEncode); }
		set { priceEncode = SC.FromInt(value); }
	}

	private int buildDuration {
		get { return SC.ToInt(buildDurationEncode); }
		set { buildDurationEncode = SC.FromInt(value); }
	}

	private string assetName {
		get { return SC.ToString(assetNameEncode); }
		set { assetNameEncode = SC.FromString(value); }
	}

	private int moduleLifespan {
		get { return SC.ToInt(moduleLifespanEncode); }
		set { moduleLifespanEncode = SC.FromInt(value); }
	}

	public string getFacilityRefId() {
		return facilityRefId;
	}

	public string getName() {
		return name;
	}

	public string getDesc() {
		return desc;
	}

	public string getFacilityFlavor() {
		return facilityFlavor;
	}

	public FacilityType getFacilityType() {
		return facilityType;
	}

	public int getLevel() {
		return level;
	}

	public Dictionary<string, int> getEffectList() {
		return effectList;
	}

	/// <summary>
	/// A missing key yields 0 rather than an exception.
	/// </summary>
	public int getEffectByKey(string aKey) {
		if (effectList.ContainsKey(aKey)) {
			return effectList[aKey];
		}
		return 0;
	}

	public int getPrice() {
		return price;
	}

	public int getBuildDuration() {
		return buildDuration;
	}

	public string getAssetName() {
		return assetName;
	}

	public StarchItem getFacilityModule() {
		return facilityModule;
	}

	public float getFacilityModuleValue(string aType) {
		// Example: a module with effect string "speed" and lifespan 2 returns its effect float for
		// "speed". It returns 0 for any other type, or once the lifespan reaches 0.
		if (facilityModule.getEffectString() == aType && moduleLifespan > 0) {
			return facilityModule.getEffectFloat();
		}
		return 0;
	}

	/// <summary>
	/// Because the lifespan starts at the module's effect int, getModuleLifespanMax reports the
	/// value the countdown began from.
	/// </summary>
	public void setFacilityModule(StarchItem aItem) {
		facilityModule = aItem;
		setModuleLifespan(facilityModule.getEffectInt());
	}

	public bool reduceModuleLifespan(int aReduce) {
		// Does nothing and returns false when no module is installed, which is detected by an
		// empty refId.
		if (facilityModule.getStarchItemRefId() != string.Empty) {
			moduleLifespan -= aReduce;
			// Clamps at zero. For example, lifespan 3 reduced by 5 becomes 0, the module is
			// replaced by an empty one, and the call returns true.
			moduleLifespan = Mathf.Max(0, moduleLifespan);
			if (moduleLifespan <= 0) {
				facilityModule = new StarchItem();
				return true;
			}
		}
		return false;
	}

	public int getModuleLifespan() {
		return moduleLifespan;
	}

	public void setModuleLifespan(int aLifespan) {
		moduleLifespan = aLifespan;
	}

	public int getModuleLifespanMax() {
		return facilityModule.getEffectInt();
	}

	public List<Hashtable> getChoiceEventEffectList() {
		return choiceEventEffectList;
	}

	public void setChoiceEventEffectList(List<Hashtable> aList) {
		choiceEventEffectList = aList;
	}

	public void addChoiceEventEffect(Hashtable aEffect) {
		choiceEventEffectList.Add(aEffect);
	}

	/// <summary>
	/// Adds up the "mult" of every entry whose type matches, and an entry without "mult" adds 0.
	/// For example, matching entries with 0.1 and 0.2 give 0.3. With no match the result is 0.
	/// </summary>
	public float getChoiceEventEffect(string aType) {
		float percentageBonus = 0;
		foreach(Hashtable effect in choiceEventEffectList) {
			string type = effect["type"].ToString();
			if (type == aType) {
				float mult = 0;
				if (effect.ContainsKey("mult")) {
					mult = CommonAPI.parseFloat(effect["mult"].ToString());
				}
				percentageBonus += mult;
			}
		}
		return percentageBonus;
	}

	/// <summary>
	/// Rebuilds the list from scratch. Entries of other types are kept unchanged. A matching entry
	/// has its "count" lowered in place and is kept only while the new count is above zero. For
	/// example, count 3 reduced by 1 stays with 2, while count 1 reduced by 1 is removed.
	/// </summary>
	public void reduceCountOnChoiceEventEffect(string aType, int aCount) {
		List<Hashtable> list = new List<Hashtable>();
		foreach (Hashtable effect in choiceEventEffectList) {
			string type = effect["type"].ToString();
			int count = 0;
			if (type == aType) {
				if (effect.ContainsKey("count")) {
					count = CommonAPI.parseInt(effect["count"].ToString());
					count -= aCount;
					effect["count"] = count;
					if (count > 0) {
						list.Add(effect);
					}
				}
			} else {
				list.Add(effect);
			}
		}
		choiceEventEffectList = list;
	}

}
