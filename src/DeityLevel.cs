/*
 * Describes one level step for a deity: its reference id, the level number, the experience needed
 * for it and a set id. The values pass through SC.From methods into ...Encode strings via private
 * properties and are read back through SC.To methods. The class has only getters, so each instance
 * is fixed once built.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DeityLevel {

	private string deityLevelRefIdEncode;
	private string levelEncode;
	private string expRequiredEncode;
	private string setIdEncode;

	//--------

	public DeityLevel(){
		this.deityLevelRefId = string.Empty;
		this.level = 0;
		this.expRequired = 0;
		this.setId = string.Empty;
	}

	public DeityLevel(string aRefId, int aLevel, int aExpRequired, string aSetId){
		this.deityLevelRefId = aRefId;
		this.level = aLevel;
		this.expRequired = aExpRequired;
		this.setId = aSetId;
	}

	//--------

	private string deityLevelRefId {
		get { return SC.ToString (this.deityLevelRefIdEncode); }
		set { this.deityLevelRefIdEncode = SC.FromString (value); }
	}

	private int level {
		get { return SC.ToInt (this.levelEncode); }
		set { this.levelEncode = SC.FromInt (value); }
	}

	private int expRequired {
		get { return SC.ToInt (this.expRequiredEncode); }
		set { this.expRequiredEncode = SC.FromInt (value); }
	}

	private string setId {
		get { return SC.ToString (this.setIdEncode); }
		set { this.setIdEncode = SC.FromString (value); }
	}

	//--------

	public string getDeityLevelRefId(){
		return this.deityLevelRefId;
	}

	public int getLevel(){
		return this.level;
	}

	public int getExpRequired(){
		return this.expRequired;
	}

	public string getSetId(){
		return this.setId;
	}

}
