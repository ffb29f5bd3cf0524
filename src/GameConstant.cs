/*
 * GameConstant holds one string key and one string value. Both are set only in a constructor,
 * stored through SC.FromString, and converted back with SC.ToString on each getter call.
 */
using UnityEngine;
using System;

[Serializable]
public class GameConstant {
	private string lookUpKeyEncode;
	private string valueEncode;

	public GameConstant() {
		lookUpKey = string.Empty;
		value = string.Empty;
	}

	public GameConstant(string aLookUpKey, string aValue) {
		lookUpKey = aLookUpKey;
		value = aValue;
	}

	private string lookUpKey {
		get { return SC.ToString(lookUpKeyEncode); }
		set { lookUpKeyEncode = SC.FromString(value); }
	}

	private string value {
		get { return SC.ToString(valueEncode); }
		set { valueEncode = SC.FromString(value); }
	}

	public string getLookUpKey() {
		return lookUpKey;
	}

	public string getValue() {
		return value;
	}
}
