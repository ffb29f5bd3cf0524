/*
 * Holds the presentation data for one deity tier: the deity's name, description and image, three
 * lists of comment lines, the cutscene model and intro cutscene ids, and the level range the tier
 * covers. Scalar values are stored as strings from SC.From methods behind private properties and
 * read back through SC.To methods. The comment lists are kept as plain List<string> fields.
 * checkLevelRange tests a level against the inclusive levelMin to levelMax range.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class DeityTier {

	private string deityTierRefIdEncode;
	private string deityRefIdEncode;
	private string deityNameEncode;
	private string deityDescEncode;
	private string imageEncode;
	/// <summary>
	/// The three comment lists are not passed through SC, and they are stored and returned by
	/// reference. A caller that edits a list from getOrderPassComment, getOrderFailComment or
	/// getDrunkComment therefore changes this tier's own list.
	/// </summary>
	private List<string> orderPassComment;
	private List<string> orderFailComment;
	private List<string> drunkComment;
	private string cutsceneModelRefIdEncode;
	private string introCutsceneRefIdEncode;
	private string levelMinEncode;
	private string levelMaxEncode;

	//--------

	public DeityTier(){
		// The parameterless constructor gives empty strings, empty lists and a level range of 0 to
		// 0, so checkLevelRange then accepts only level 0.
		this.deityTierRefId = string.Empty;
		this.deityRefId = string.Empty;
		this.deityName = string.Empty;
		this.deityDesc = string.Empty;
		this.image = string.Empty;
		this.orderPassComment = new List<string>();
		this.orderFailComment = new List<string>();
		this.drunkComment = new List<string>();
		this.cutsceneModelRefId = string.Empty;
		this.introCutsceneRefId = string.Empty;
		this.levelMin = 0;
		this.levelMax = 0;
	}

	public DeityTier(string aRefId, string aDeityRefId, string aDeityName, string aDeityDesc, string aImage, 
		List<string> aPassComment, List<string> aFailComment, List<string> aDrunkComment, string aModel, string aIntroCutscene, 
		int aLevelMin, int aLevelMax){
		this.deityTierRefId = aRefId;
		this.deityRefId = aDeityRefId;
		this.deityName = aDeityName;
		this.deityDesc = aDeityDesc;
		this.image = aImage;
		this.orderPassComment = aPassComment;
		this.orderFailComment = aFailComment;
		this.drunkComment = aDrunkComment;
		this.cutsceneModelRefId = aModel;
		this.introCutsceneRefId = aIntroCutscene;
		this.levelMin = aLevelMin;
		this.levelMax = aLevelMax;
	}

	//--------

	private string deityTierRefId {
		get { return SC.ToString (this.deityTierRefIdEncode); }
		set { this.deityTierRefIdEncode = SC.FromString (value); }
	}

	private string deityRefId {
		get { return SC.ToString (this.deityRefIdEncode); }
		set { this.deityRefIdEncode = SC.FromString (value); }
	}

	private string deityName {
		get { return SC.ToString (this.deityNameEncode); }
		set { this.deityNameEncode = SC.FromString (value); }
	}

	private string deityDesc {
		get { return SC.ToString (this.deityDescEncode); }
		set { this.deityDescEncode = SC.FromString (value); }
	}

	private string image {
		get { return SC.ToString (this.imageEncode); }
		set { this.imageEncode = SC.FromString (value); }
	}

	private string cutsceneModelRefId {
		get { return SC.ToString (this.cutsceneModelRefIdEncode); }
		set { this.cutsceneModelRefIdEncode = SC.FromString (value); }
	}

	private string introCutsceneRefId {
		get { return SC.ToString (this.introCutsceneRefIdEncode); }
		set { this.introCutsceneRefIdEncode = SC.FromString (value); }
	}

	private int levelMin {
		get { return SC.ToInt (this.levelMinEncode); }
		set { this.levelMinEncode = SC.FromInt (value); }
	}

	private int levelMax {
		get { return SC.ToInt (this.levelMaxEncode); }
		set { this.levelMaxEncode = SC.FromInt (value); }
	}

	//--------

	public string getDeityTierRefId(){
		return this.deityTierRefId;
	}

	public string getDeityRefId(){
		return this.deityRefId;
	}

	public string getDeityName(){
		return this.deityName;
	}

	public string getDeityDesc(){
		return this.deityDesc;
	}

	public List<string> getOrderPassComment(){
		return this.orderPassComment;
	}

	public List<string> getOrderFailComment(){
		return this.orderFailComment;
	}

	public List<string> getDrunkComment(){
		return this.drunkComment;
	}

	public string getImage(){
		return this.image;
	}

	/// <summary>
	/// Named getModelRefId, but it returns the cutsceneModelRefId value that the constructor takes
	/// from aModel.
	/// </summary>
	public string getModelRefId(){
		return this.cutsceneModelRefId;
	}

	public string getIntroCutsceneRefId() {
		return this.introCutsceneRefId;
	}

	public int getLevelMin() {
		return this.levelMin;
	}

	public int getLevelMax() {
		return this.levelMax;
	}

	public bool checkLevelRange(int aLevel) {
		// Both ends are inclusive. With levelMin 3 and levelMax 5, levels 3, 4 and 5 pass while 2
		// and 6 fail. If levelMin is above levelMax, no level passes.
		if(aLevel < this.levelMin ||  aLevel > this.levelMax) {
			return false;
		}

		return true;
	}

}
