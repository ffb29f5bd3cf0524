/*
 * Defines serializable data records for a game: environment assets placed in levels, text entries,
 * hair options, ingredients with stock per quality, judges with preference weights, levels with
 * preset and shop stations, logo parts and motives. Most scalar values are kept only in string
 * fields ending in Encode. Private property setters write them through SC.FromString, FromInt,
 * FromFloat or FromBool, and getters read them back through the matching SC.To call. Vector3
 * values, dictionaries and lists are stored as they are. With [Serializable], field-based
 * serialization writes the Encode strings, not the plain values. Apart from IngredientV3's stock
 * methods and Motive's public members, scalar values are set only in constructors.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

[Serializable()]
public class GameEnvironment {
	/// <summary>
	/// Each string field ending in Encode holds the SC.FromString result for the property with the
	/// same base name; the three asset vectors below are plain Vector3 values.
	/// </summary>
	private string environmentRefIdEncode;
	private string levelRefIdEncode;
	private string assetNameEncode;
	private Vector3 assetPosition;
	private Vector3 assetRotation;
	private Vector3 assetScale;
	private string folderNameEncode;
	private string assetTypeEncode;
	/// <summary>
	/// Backs the assetMaterial property; only that property's getter and setter use it.
	/// </summary>
	private string assetMaterialaterialEncode;

	/// <summary>
	/// Default instance: empty strings and zero vectors, including a zero scale; assigning through
	/// the properties sends even the empty strings through SC.FromString.
	/// </summary>
	public GameEnvironment() {
		this.environmentRefId = string.Empty;
		this.levelRefId = string.Empty;
		this.assetName = string.Empty;
		this.assetPosition = Vector3.zero;
		this.assetRotation = Vector3.zero;
		this.assetScale = Vector3.zero;
		this.folderName = string.Empty;
		this.assetType = string.Empty;
		this.assetMaterial = string.Empty;

	}

	/// <summary>
	/// Assigns each argument through its property, so the strings go through SC.FromString before
	/// storage, while the vectors are stored as given.
	/// </summary>
	public GameEnvironment(string aEnvironmentRefId, string aLevelRefId, string aAssetName,
		Vector3 aAssetPosition, Vector3 aAssetRotation, Vector3 aAssetScale, string aFolderName,
		string aAssetType, string aAssetMaterial) {
		this.environmentRefId = aEnvironmentRefId;
		this.levelRefId = aLevelRefId;
		this.assetName = aAssetName;
		this.assetPosition = aAssetPosition;
		this.assetRotation = aAssetRotation;
		this.assetScale = aAssetScale;
		this.folderName = aFolderName;
		this.assetType = aAssetType;
		this.assetMaterial = aAssetMaterial;

	}

	/// <summary>
	/// The setter stores SC.FromString(value) in the Encode field and the getter returns
	/// SC.ToString of that field; every private string property in this file follows the same
	/// pattern.
	/// </summary>
	private string environmentRefId { 
		get { 
			return SC.ToString (environmentRefIdEncode); 
		}
		set { 
			environmentRefIdEncode = SC.FromString (value); 
		}
	}
	private string levelRefId { 
		get { 
			return SC.ToString (levelRefIdEncode); 
		}
		set { 
			levelRefIdEncode = SC.FromString (value); 
		}
	}
	private string assetName { 
		get { 
			return SC.ToString (assetNameEncode); 
		}
		set { 
			assetNameEncode = SC.FromString (value); 
		}
	}

	private string folderName { 
		get { 
			return SC.ToString (folderNameEncode); 
		}
		set { 
			folderNameEncode = SC.FromString (value); 
		}
	}
	private string assetType { 
		get { 
			return SC.ToString (assetTypeEncode); 
		}
		set { 
			assetTypeEncode = SC.FromString (value); 
		}
	}

	private string assetMaterial { 
		get { 
			return SC.ToString (assetMaterialaterialEncode); 
		}
		set { 
			assetMaterialaterialEncode = SC.FromString (value); 
		}
	}

	/// <summary>
	/// The public getters read through the private properties, so callers receive the SC.ToString
	/// result and not the stored field.
	/// </summary>
	public string getEnvironmentRefId() {
		return environmentRefId;
	}
	public string getLevelRefId() {
		return levelRefId;
	}
	public string getAssetName() {
		return assetName;
	}
	public Vector3 getAssetPosition() {
		return assetPosition;
	}
	public Vector3 getAssetRotation() {
		return assetRotation;
	}
	public Vector3 getAssetScale() {
		return assetScale;
	}
	public string getFolderName() {
		return folderName;
	}
	public string getAssetType() {
		return assetType;
	}
	public string getAssetMaterial() {
		return assetMaterial;
	}
}

/// <summary>
/// Text entry with a ref id, a reference and the text itself, each held only in an Encode field.
/// </summary>
[Serializable()]
public class GameText {
	private string textRefIdEncode;
	private string referenceEncode;
	private string textEncode;

	public GameText() {
		this.textRefId = string.Empty;
		this.reference = string.Empty;
		this.text = string.Empty;
	}

	/// <summary>
	/// Each argument passes through its property setter, and so through SC.FromString.
	/// </summary>
	public GameText(string aTextRefId, string aReference, string aText) {
		this.textRefId = aTextRefId;
		this.reference = aReference;
		this.text = aText;
	}

	private string textRefId { 
		get { 
			return SC.ToString (textRefIdEncode); 
		}
		set { 
			textRefIdEncode = SC.FromString (value); 
		}
	}
	private string reference { 
		get { 
			return SC.ToString (referenceEncode); 
		}
		set { 
			referenceEncode = SC.FromString (value); 
		}
	}
	private string text { 
		get { 
			return SC.ToString (textEncode); 
		}
		set { 
			textEncode = SC.FromString (value); 
		}
	}
	public string getTextRefId() {
		return textRefId;
	}
	public string getReference() {
		return reference;
	}
	public string getText() {
		return text;
	}
}

[Serializable()]
public class Hair {
	private string hairRefIdEncode;
	private string nameEncode;
	private string genderEncode;
	/// <summary>
	/// position and rotation are plain Vector3 fields, while the two scale bounds are kept as
	/// strings produced by SC.FromFloat.
	/// </summary>
	private Vector3 position;
	private Vector3 rotation;
	private string maxScaleEncode;
	private string minScaleEncode;

	public Hair() {
		this.hairRefId = string.Empty;
		this.name = string.Empty;
		this.gender = string.Empty;
		this.position = new Vector3 ();
		this.rotation = new Vector3 ();
		// Both scale bounds default to 0.
		this.maxScale = 0f;
		this.minScale = 0f;
	}

	/// <summary>
	/// aPostition is stored unchanged in position.
	/// </summary>
	public Hair(string aHairRefId, string aName,
		string aGender, Vector3 aPostition, Vector3 aRotation, float aMaxScale, float aMinScale
	) {
		this.hairRefId = aHairRefId;
		this.name = aName;
		this.gender = aGender;
		this.position = aPostition;
		this.rotation = aRotation;
		this.maxScale = aMaxScale;
		this.minScale = aMinScale;
	}

	private string hairRefId { 
		get { 
			return SC.ToString (hairRefIdEncode); 
		}
		set { 
			hairRefIdEncode = SC.FromString (value); 
		}
	}
	private string name { 
		get { 
			return SC.ToString (nameEncode); 
		}
		set { 
			nameEncode = SC.FromString (value); 
		}
	}
	private string gender { 
		get { 
			return SC.ToString (genderEncode); 
		}
		set { 
			genderEncode = SC.FromString (value); 
		}
	}
	/// <summary>
	/// The setter stores SC.FromFloat(value) and the getter returns SC.ToFloat of the stored
	/// string; minScale works the same way.
	/// </summary>
	private float maxScale { 
		get { 
			return SC.ToFloat (maxScaleEncode); 
		}
		set { 
			maxScaleEncode = SC.FromFloat (value); 
		}
	}
	private float minScale { 
		get { 
			return SC.ToFloat (minScaleEncode); 
		}
		set { 
			minScaleEncode = SC.FromFloat (value); 
		}
	}

	public string getHairRefId() {
		return hairRefId;
	}
	public string getName() {
		return name;
	}
	public string getGender() {
		return gender;
	}
	public Vector3 getPosition() {
		return position;
	}
	public Vector3 getRotation() {
		return rotation;
	}
	public float getMaxScale() {
		return maxScale;
	}
	public float getMinScale() {
		return minScale;
	}
}

/// <summary>
/// Ingredient definition plus its stock, which is counted separately for each IngredientQuality.
/// </summary>
[Serializable()]
public class IngredientV3 {
	private string ingredientV3RefIdEncode;
	private string ingredientV3NameEncode;
	private string ingredientV3DescEncode;
	private string ingredientTypeEncode;
	private string ingredientLevelEncode;
	private string assetNameEncode;
	/// <summary>
	/// Stock per quality. A quality with no entry reads as 0 in getStockAmt.
	/// </summary>
	private Dictionary<IngredientQuality, int> qualityStockList;

	/// <summary>
	/// Starts with an empty stock dictionary, so every quality reads as 0 until stock is set or
	/// added.
	/// </summary>
	public IngredientV3() {
		this.ingredientV3RefId = string.Empty;
		this.ingredientV3Name = string.Empty;
		this.ingredientV3Desc = string.Empty;
		this.ingredientType = string.Empty;
		this.ingredientLevel = 0;
		this.assetName = string.Empty;
		this.qualityStockList = new Dictionary<IngredientQuality, int> ();
	}

	/// <summary>
	/// The constructor takes no stock; stock arrives later through setStockAmt, addStockAmt or the
	/// dictionary from getStockList.
	/// </summary>
	public IngredientV3(string aRefId, string aName,
		string aDesc, string aType, int aLevel, string aAssetName
	) {
		this.ingredientV3RefId = aRefId;
		this.ingredientV3Name = aName;
		this.ingredientV3Desc = aDesc;
		this.ingredientType = aType;
		this.ingredientLevel = aLevel;
		this.assetName = aAssetName;
		this.qualityStockList = new Dictionary<IngredientQuality, int> ();
	}

	private string ingredientV3RefId { 
		get { 
			return SC.ToString (ingredientV3RefIdEncode); 
		}
		set { 
			ingredientV3RefIdEncode = SC.FromString (value); 
		}
	}
	private string ingredientV3Name { 
		get { 
			return SC.ToString (ingredientV3NameEncode); 
		}
		set { 
			ingredientV3NameEncode = SC.FromString (value); 
		}
	}
	private string ingredientV3Desc { 
		get { 
			return SC.ToString (ingredientV3DescEncode); 
		}
		set { 
			ingredientV3DescEncode = SC.FromString (value); 
		}
	}
	private string ingredientType { 
		get { 
			return SC.ToString (ingredientTypeEncode); 
		}
		set { 
			ingredientTypeEncode = SC.FromString (value); 
		}
	}
	/// <summary>
	/// The level is an int stored through SC.FromInt and read through SC.ToInt.
	/// </summary>
	private int ingredientLevel { 
		get { 
			return SC.ToInt (ingredientLevelEncode); 
		}
		set { 
			ingredientLevelEncode = SC.FromInt (value); 
		}
	}
	private string assetName { 
		get { 
			return SC.ToString (assetNameEncode); 
		}
		set { 
			assetNameEncode = SC.FromString (value); 
		}
	}
	 
	public string getIngredientRefId() {
		return ingredientV3RefId;
	}
	public string getIngredientName() {
		return ingredientV3Name;
	}
	public string getIngredientDesc() {
		return ingredientV3Desc;
	}
	public string getIngredientType() {
		return ingredientType;
	}
	public int getIngredientLevel() {
		return ingredientLevel;
	}
	public string getAssetName() {
		return assetName;
	}
	/// <summary>
	/// Returns the dictionary itself, not a copy, so editing it changes this ingredient's stock.
	/// </summary>
	public Dictionary<IngredientQuality, int> getStockList() {
		return qualityStockList;
	}
	/// <summary>
	/// IngredientQuality.None means any quality and returns the sum of all entries; e.g. High 2 and
	/// Mid 3 give 5. A specific quality with no entry gives 0.
	/// </summary>
	public int getStockAmt(IngredientQuality aQuality) {
		if (aQuality == IngredientQuality.None) {
			return getTotalAmt ();
		}
		if (qualityStockList.ContainsKey (aQuality)) {
			return qualityStockList [aQuality];
		}
		return 0;
	}

	/// <summary>
	/// Adds every entry, including negative amounts left by useStockAmt without clampToZero; an
	/// empty dictionary gives 0.
	/// </summary>
	public int getTotalAmt() {
		int amt = 0;
		foreach (IngredientQuality q in qualityStockList.Keys) {
			amt += qualityStockList [q];
		}
		return amt;
	}

	/// <summary>
	/// Replaces the amount for aQuality, creating the entry if it is missing; unlike addStockAmt,
	/// the earlier value is discarded.
	/// </summary>
	public void setStockAmt(IngredientQuality aQuality, int aAmt) {
		if (qualityStockList.ContainsKey (aQuality)) {
			qualityStockList [aQuality] = aAmt;
		} else {
			qualityStockList.Add (aQuality, aAmt);
		}
	}

	/// <summary>
	/// Adds aAmt to the existing amount or creates the entry with aAmt; a negative aAmt lowers the
	/// stock with no floor.
	/// </summary>
	public void addStockAmt(IngredientQuality aQuality, int aAmt) {
		if (qualityStockList.ContainsKey (aQuality)) {
			qualityStockList [aQuality] += aAmt;
		} else {
			qualityStockList.Add (aQuality, aAmt);
		}
	}

	/// <summary>
	/// True when stock for aQuality (the total for None) is at least aAmt; e.g. 3 in stock with
	/// aAmt 3 gives true, and with aAmt 4 gives false.
	/// </summary>
	public bool checkStockAmt(IngredientQuality aQuality, int aAmt) {
		if (this.getStockAmt (aQuality) < aAmt) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Takes aAmt from stock if there is enough, or always when useAnyway is set, and returns true.
	/// The not-enough case returns false.
	/// </summary>
	public bool useStockAmt(IngredientQuality aQuality, int aAmt, bool clampToZero, bool useAnyway) {
		// useAnyway skips the stock check, so stock can drop below zero unless clampToZero is set.
		if (checkStockAmt (aQuality, aAmt) || useAnyway) {
			// Creates a zero entry for a specific quality so that the subtraction below has a key
			// to update.
			if (aQuality != IngredientQuality.None && !qualityStockList.ContainsKey (aQuality)) {
				qualityStockList.Add (aQuality, 0);
			}
			// A specific quality, or any ingredient whose type is not PRIMARY, takes the whole
			// amount from that single entry; e.g. Mid 3 minus 5 gives -2, or 0 with clampToZero.
			if (this.ingredientType != "PRIMARY" || aQuality != IngredientQuality.None) {
				qualityStockList [aQuality] -= aAmt;
				if (qualityStockList [aQuality] < 0 && clampToZero) {
					qualityStockList [aQuality] = 0;
				}
				return true;
			} else {
				// PRIMARY with None: High, Mid and Low entries are created if missing so the
				// cascade below can read all three.
				if (!qualityStockList.ContainsKey (IngredientQuality.High)) {
					qualityStockList.Add (IngredientQuality.High, 0);
				}
				if (!qualityStockList.ContainsKey (IngredientQuality.Mid)) {
					qualityStockList.Add (IngredientQuality.Mid, 0);
				}
				if (!qualityStockList.ContainsKey (IngredientQuality.Low)) {
					qualityStockList.Add (IngredientQuality.Low, 0);
				}

				// Takes from High first, then Mid, then Low, passing the shortfall down; e.g. High
				// 2, Mid 3, Low 5 and aAmt 6 leave High 0, Mid 0, Low 4. Only Low can go negative,
				// and only Low is clamped.
				if (qualityStockList [IngredientQuality.High] >= aAmt) {
					qualityStockList [IngredientQuality.High] -= aAmt;
				} else {
					aAmt -= qualityStockList [IngredientQuality.High];
					qualityStockList [IngredientQuality.High] = 0;
					if (qualityStockList [IngredientQuality.Mid] >= aAmt) {
						qualityStockList [IngredientQuality.Mid] -= aAmt;
					} else {
						aAmt -= qualityStockList [IngredientQuality.Mid];
						qualityStockList [IngredientQuality.Mid] = 0;
						qualityStockList [IngredientQuality.Low] -= aAmt;
						if (qualityStockList [IngredientQuality.Low] < 0 && clampToZero) {
							qualityStockList [IngredientQuality.Low] = 0;
						}
					}
				}
				// Returns true even when Low ended negative without clamping.
				return true;
			}
		}
		return false;
	}
}

/// <summary>
/// Judge definition with text, a level, a model ref id, two preference weight sets and a random
/// flag.
/// </summary>
[Serializable()]
public class Judge {
	private string judgeRefIdEncode;
	private string judgeNameEncode;
	private string judgeDescEncode;
	private string judgeIntroEncode;
	private string judgeLevelEncode;
	private string judgeModelRefIdEncode;
	/// <summary>
	/// Preference weights keyed by string; prefAltList is the second set, chosen by
	/// getPrefList(true).
	/// </summary>
	private Dictionary<string, float> prefList;
	private Dictionary<string, float> prefAltList;
	private string isRandomEncode;

	public Judge() {
		this.judgeRefId = string.Empty;
		this.judgeName = string.Empty;
		this.judgeDesc = string.Empty;
		this.judgeIntro = string.Empty;
		this.judgeLevel = 0;
		this.judgeModelRefId = string.Empty;
		this.prefList = new Dictionary<string, float> ();
		this.prefAltList = new Dictionary<string, float> ();
		this.isRandom = false;
	}

	/// <summary>
	/// Stores the given dictionaries by reference, so later changes made through the caller's
	/// references show up in this judge.
	/// </summary>
	public Judge(string aRefId, string aName,
		string aDesc, string aIntro, int aLevel, string aModel,
		Dictionary<string, float> aPrefList, Dictionary<string, float> aPrefAltList,
		bool aIsRandom
	) {
		this.judgeRefId = aRefId;
		this.judgeName = aName;
		this.judgeDesc = aDesc;
		this.judgeIntro = aIntro;
		this.judgeLevel = aLevel;
		this.judgeModelRefId = aModel;
		this.prefList = aPrefList;
		this.prefAltList = aPrefAltList;
		this.isRandom = aIsRandom;
	}
	private string judgeRefId { 
		get { 
			return SC.ToString (judgeRefIdEncode); 
		}
		set { 
			judgeRefIdEncode = SC.FromString (value); 
		}
	}
	private string judgeName { 
		get { 
			return SC.ToString (judgeNameEncode); 
		}
		set { 
			judgeNameEncode = SC.FromString (value); 
		}
	}
	private string judgeDesc { 
		get { 
			return SC.ToString (judgeDescEncode); 
		}
		set { 
			judgeDescEncode = SC.FromString (value); 
		}
	}
	private string judgeIntro { 
		get { 
			return SC.ToString (judgeIntroEncode); 
		}
		set { 
			judgeIntroEncode = SC.FromString (value); 
		}
	}
	private int judgeLevel { 
		get { 
			return SC.ToInt (judgeLevelEncode); 
		}
		set { 
			judgeLevelEncode = SC.FromInt (value); 
		}
	}
	private string judgeModelRefId { 
		get { 
			return SC.ToString (judgeModelRefIdEncode); 
		}
		set { 
			judgeModelRefIdEncode = SC.FromString (value); 
		}
	}
	/// <summary>
	/// The bool is stored through SC.FromBool and read through SC.ToBool.
	/// </summary>
	private bool isRandom { 
		get { 
			return SC.ToBool (isRandomEncode); 
		}
		set { 
			isRandomEncode = SC.FromBool (value); 
		}
	}
	public string getJudgeRefId() {
		return judgeRefId;
	}
	public string getJudgeName() {
		return judgeName;
	}
	public string getJudgeDesc() {
		return judgeDesc;
	}
	public string getJudgeIntro() {
		return judgeIntro;
	}
	public int getJudgeLevel() {
		return judgeLevel;
	}
	public string getJudgeModelRefId() {
		return judgeModelRefId;
	}
	/// <summary>
	/// aIsAlt picks the alternate set; the parameterless overload always returns the main set.
	/// </summary>
	public Dictionary<string, float> getPrefList(bool aIsAlt) {
		if (aIsAlt) {
			return prefAltList;
		}
		return prefList;
	}
	public Dictionary<string, float> getPrefList() {
		return prefList;
	}
	public Dictionary<string, float> getPrefAltList() {
		return prefAltList;
	}
	public bool checkIsRandom() {
		return this.isRandom;
	}
}

/// <summary>
/// Level layout: campaign placement, starting stage, stations preset per slot, shop stations and
/// facilities, music, showdown and starting favor.
/// </summary>
[Serializable()]
public class LevelV3 {
	private string levelRefIdEncode;
	private string campaignSetEncode;
	private string levelIndexEncode;
	private string startingStageRefIdEncode;
	/// <summary>
	/// Station ref id for each slot index; presetStationPosList holds positions under slot keys
	/// too, and nothing here keeps the two key sets in step.
	/// </summary>
	private Dictionary<int, string> presetStationList;
	private Dictionary<int, Vector3> presetStationPosList;
	private List<string> shopStationList;
	private List<string> shopFacilityList;
	private string prepBgmEncode;
	private string serveBgmEncode;
	private string showdownRefIdEncode;
	private string startFavorAmtEncode;

	public LevelV3() {
		this.levelRefId = string.Empty;
		this.campaignSet = string.Empty;
		this.levelIndex = 0;
		this.startingStageRefId = string.Empty;
		this.presetStationList = new Dictionary<int, string> ();
		this.presetStationPosList = new Dictionary<int, Vector3> ();
		this.shopStationList = new List<string> ();
		this.shopFacilityList = new List<string> ();
		this.prepBgm = string.Empty;
		this.serveBgm = string.Empty;
		this.showdownRefId = string.Empty;
		this.startFavorAmt = 0;
	}

	/// <summary>
	/// Dictionaries and lists are stored by reference, not copied.
	/// </summary>
	public LevelV3(string aRefId, string aSet, int aLevel,
		string aStartStage,
		Dictionary<int, string> aPresetStations, Dictionary<int, Vector3> aPresetStationPosList,
		List<string> aShopStations, List<string> aShopFacilities,
		string aPrepBgm, string aServeBgm, string aShowdownRefId, int aStartFavor
	) {
		this.levelRefId = aRefId;
		this.campaignSet = aSet;
		this.levelIndex = aLevel;
		this.startingStageRefId = aStartStage;
		this.presetStationList = aPresetStations;
		this.presetStationPosList = aPresetStationPosList;
		this.shopStationList = aShopStations;
		this.shopFacilityList = aShopFacilities;
		this.prepBgm = aPrepBgm;
		this.serveBgm = aServeBgm;
		this.showdownRefId = aShowdownRefId;
		this.startFavorAmt = aStartFavor;
	}
	private string levelRefId { 
		get { 
			return SC.ToString (levelRefIdEncode); 
		}
		set { 
			levelRefIdEncode = SC.FromString (value); 
		}
	}
	private string campaignSet { 
		get { 
			return SC.ToString (campaignSetEncode); 
		}
		set { 
			campaignSetEncode = SC.FromString (value); 
		}
	}
	private int levelIndex { 
		get { 
			return SC.ToInt (levelIndexEncode); 
		}
		set { 
			levelIndexEncode = SC.FromInt (value); 
		}
	}
	private string startingStageRefId { 
		get { 
			return SC.ToString (startingStageRefIdEncode); 
		}
		set { 
			startingStageRefIdEncode = SC.FromString (value); 
		}
	}
	private string prepBgm { 
		get { 
			return SC.ToString (prepBgmEncode); 
		}
		set { 
			prepBgmEncode = SC.FromString (value); 
		}
	}
	private string serveBgm { 
		get { 
			return SC.ToString (serveBgmEncode); 
		}
		set { 
			serveBgmEncode = SC.FromString (value); 
		}
	}
	private string showdownRefId { 
		get { 
			return SC.ToString (showdownRefIdEncode); 
		}
		set { 
			showdownRefIdEncode = SC.FromString (value); 
		}
	}
	private int startFavorAmt { 
		get { 
			return SC.ToInt (startFavorAmtEncode); 
		}
		set { 
			startFavorAmtEncode = SC.FromInt (value); 
		}
	}

	public string getLevelRefId() {
		return levelRefId;
	}
	public string getCampaignSet() {
		return campaignSet;
	}
	public int getLevelIndex() {
		return levelIndex;
	}
	public string getStartingStageRefId() {
		return startingStageRefId;
	}
	public Dictionary<int, string> getPresetStationList() {
		return presetStationList;
	}
	/// <summary>
	/// Counts entries, not the highest slot index; with keys 0, 1 and 3 it returns 3, so a loop
	/// from 0 to count-1 would ask for the empty slot 2 and never reach slot 3.
	/// </summary>
	public int getSlotCount() {
		return presetStationList.Count;
	}
	/// <summary>
	/// A slot with no entry gives string.Empty instead of throwing.
	/// </summary>
	public string getPresetStationRefIdInSlot(int aIndex) {
		if (presetStationList.ContainsKey (aIndex)) {
			return presetStationList [aIndex];
		}
		return string.Empty;
	}
	/// <summary>
	/// A slot with no entry gives Vector3.zero, which looks the same as a real position at the
	/// origin.
	/// </summary>
	public Vector3 getPresetStationPosInSlot(int aIndex) {
		if (presetStationPosList.ContainsKey (aIndex)) {
			return presetStationPosList [aIndex];
		}
		return Vector3.zero;
	}
	public List<string> getShopStationList() {
		return shopStationList;
	}
	public List<string> getShopFacilityList() {
		return shopFacilityList;
	}
	public string getPrepBgm() {
		return prepBgm;
	}
	public string getServeBgm() {
		return serveBgm;
	}
	public string getShowdownRefId() {
		return showdownRefId;
	}
	public int getStartFavorAmt() {
		return startFavorAmt;
	}
}

/// <summary>
/// Logo part with an unlock mode, an integer unlock value and an asset name.
/// </summary>
[Serializable()]
public class LogoPart {
	private string logoPartRefIdEncode;
	private string unlockModeEncode;
	private string unlockValueEncode;
	private string assetNameEncode;

	public LogoPart() {
		this.logoPartRefId = string.Empty;
		this.unlockMode = string.Empty;
		this.unlockValue = 0;
		this.assetName = string.Empty;
	}

	public LogoPart(string aRefId, string aUnlockMode, int aUnlockValue, string aAssetName) {
		this.logoPartRefId = aRefId;
		this.unlockMode = aUnlockMode;
		this.unlockValue = aUnlockValue;
		this.assetName = aAssetName;
	}

	private string logoPartRefId { 
		get { 
			return SC.ToString (logoPartRefIdEncode); 
		}
		set { 
			logoPartRefIdEncode = SC.FromString (value); 
		}
	}
	private string unlockMode { 
		get { 
			return SC.ToString (unlockModeEncode); 
		}
		set { 
			unlockModeEncode = SC.FromString (value); 
		}
	}
	private int unlockValue { 
		get { 
			return SC.ToInt (unlockValueEncode); 
		}
		set { 
			unlockValueEncode = SC.FromInt (value); 
		}
	}
	private string assetName { 
		get { 
			return SC.ToString (assetNameEncode); 
		}
		set { 
			assetNameEncode = SC.FromString (value); 
		}
	}

	public string getLogoPartRefId() {
		return logoPartRefId;
	}
	public string getUnlockMode() {
		return unlockMode;
	}
	public int getUnlockValue() {
		return unlockValue;
	}
	public string getAssetName() {
		return assetName;
	}
}

/// <summary>
/// Unlike the classes above, the fields and properties here are public, so callers can read the
/// Encode strings or set values directly. Each type list is kept as a plain List&lt;string&gt; next
/// to its source text.
/// </summary>
[Serializable()]
public class Motive {
	public string motiveRefIdEncode;
	public string motiveTextEncode;
	/// <summary>
	/// Backs motiveDialogue.
	/// </summary>
	public string motiveDialogueEndcode;
	public string severityEncode;
	public string motiveTypeListTextEncode;
	/// <summary>
	/// Built from motiveTypeListText in the constructor; setting that text property later does not
	/// rebuild this list. The action and target lists behave the same way.
	/// </summary>
	public List<string> motiveTypeList;
	public string actionTypeListTextEncode;
	public List<string> actionTypeList;
	public string targetTypeListTextEncode;
	public List<string> targetTypeList;
	
	/// <summary>
	/// Default: empty texts, severity 0 and empty lists.
	/// </summary>
	public Motive() {
		this.motiveRefId = string.Empty;
		this.motiveText = string.Empty;
		this.motiveDialogue = string.Empty;
		this.severity = 0;
		this.motiveTypeListText = string.Empty;
		this.motiveTypeList = new List<string> ();
		this.actionTypeListText = string.Empty;
		this.actionTypeList = new List<string> ();
		this.targetTypeListText = string.Empty;
		this.targetTypeList = new List<string> ();
	}
	
	/// <summary>
	/// Each type list text is stored as given and is also passed with the '@' character to
	/// CommonAPI.convertStringToListString, whose result becomes the matching list.
	/// </summary>
	public Motive(string aMotiveRefId, string aMotiveText, string aMotiveDialogue, int aSeverity, string aMotiveTypeList, string aActionTypeList, string aTargetTypeList) {
		this.motiveRefId = aMotiveRefId;
		this.motiveText = aMotiveText;
		this.motiveDialogue = aMotiveDialogue;
		this.severity = aSeverity;
		this.motiveTypeListText = aMotiveTypeList;
		this.motiveTypeList = CommonAPI.convertStringToListString (aMotiveTypeList, '@');
		this.actionTypeListText = aActionTypeList;
		this.actionTypeList = CommonAPI.convertStringToListString (aActionTypeList, '@');
		this.targetTypeListText = aTargetTypeList;
		this.targetTypeList = CommonAPI.convertStringToListString (aTargetTypeList, '@');
	}
	
	public string motiveRefId { 
		get { 
			return SC.ToString (motiveRefIdEncode); 
		}
		set { 
			motiveRefIdEncode = SC.FromString (value); 
		}
	}
	public string motiveText { 
		get { 
			return SC.ToString (motiveTextEncode); 
		}
		set { 
			motiveTextEncode = SC.FromString (value); 
		}
	}
	public string motiveDialogue { 
		get { 
			return SC.ToString (motiveDialogueEndcode); 
		}
		set { 
			motiveDialogueEndcode = SC.FromString (value); 
		}
	}
	public int severity { 
		get { 
			return SC.ToInt (severityEncode); 
		}
		set { 
			severityEncode = SC.FromInt (value); 
		}
	}
	public string motiveTypeListText { 
		get { 
			return SC.ToString (motiveTypeListTextEncode); 
		}
		set { 
			motiveTypeListTextEncode = SC.FromString (value); 
		}
	}
	public string actionTypeListText { 
		get { 
			return SC.ToString (actionTypeListTextEncode); 
		}
		set { 
			actionTypeListTextEncode = SC.FromString (value); 
		}
	}
	public string targetTypeListText { 
		get { 
			return SC.ToString (targetTypeListTextEncode); 
		}
		set { 
			targetTypeListTextEncode = SC.FromString (value); 
		}
	}
	
	public string getMotiveRefId() {
		return motiveRefId;
	}
	public string getMotiveText() {
		return motiveText;
	}
	public string getMotiveDialogue() {
		return motiveDialogue;
	}
	public int getSeverity() {
		return severity;
	}
	public string getMotiveTypeListText() {
		return motiveTypeListText;
	}
	public List<string> getMotiveTypeList() {
		return motiveTypeList;
	}
	public string getTargetTypeListText() {
		return targetTypeListText;
	}
	public List<string> getTargetTypeList() {
		return targetTypeList;
	}
	public string getActionTypeListText() {
		return actionTypeListText;
	}
	public List<string> getActionTypeList() {
		return actionTypeList;
	}
}
