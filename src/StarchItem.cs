/*
 * Holds one item: its ref id, texts, type, level, asset name, string, float and int effect values,
 * price, owned count and two flags. Each value lives in a private string field written through
 * SC.From* and read through SC.To* in a matching property, and the public methods use only those
 * properties. The owned count changes through setOwnCount, addOwnCount and tryUseItem, and
 * checkOwnCount is the shared test for whether enough are owned.
 */
using System;
using UnityEngine;

[Serializable]
public class StarchItem
{
	// Lots of properties with encoded get/set functions

	private string starchItemRefIdEncode;

	private string starchItemNameEncode;

	private string starchItemDescEncode;

	private string starchItemFlavorEncode;

	private string itemTypeEncode;

	private string levelEncode;

	private string assetNameEncode;

	private string effectStringEncode;

	private string effectFloatEncode;

	private string effectIntEncode;

	private string priceEncode;

	private string ownCountEncode;

	private string isNewEncode;

	private string firstOwnedEncode;

	public StarchItem()
	{
		this.starchItemRefId = string.Empty;
		this.starchItemName = string.Empty;
		this.starchItemDesc = string.Empty;
		this.starchItemFlavor = string.Empty;
		this.itemType = string.Empty;
		this.level = 0;
		this.assetName = string.Empty;
		this.effectString = string.Empty;
		this.effectFloat = 0f;
		this.effectInt = 0;
		this.price = 0;
		this.ownCount = 0;
		// A new item starts flagged as new and not yet first-owned, with none owned.
		this.isNew = true;
		this.firstOwned = false;
	}

	/// <summary>
	/// The owned count and both flags start the same as in the parameterless constructor, whatever
	/// the other arguments are.
	/// </summary>
	public StarchItem(string aStarchItemRefId, string aName, string aDesc, string aFlavor, string aType, int aLevel, string aAssetName, string aString, float aFloat, int aInt, int aPrice)
	{
		this.starchItemRefId = aStarchItemRefId;
		this.starchItemName = aName;
		this.starchItemDesc = aDesc;
		this.starchItemFlavor = aFlavor;
		this.itemType = aType;
		this.level = aLevel;
		this.assetName = aAssetName;
		this.effectString = aString;
		this.effectFloat = aFloat;
		this.effectInt = aInt;
		this.price = aPrice;
		this.ownCount = 0;
		this.isNew = true;
		this.firstOwned = false;
	}

	private string starchItemRefId
	{
		get
		{
			return SC.ToString(this.starchItemRefIdEncode);
		}
		set
		{
			this.starchItemRefIdEncode = SC.FromString(value);
		}
	}

	private string starchItemName
	{
		get
		{
			return SC.ToString(this.starchItemNameEncode);
		}
		set
		{
			this.starchItemNameEncode = SC.FromString(value);
		}
	}

	private string starchItemDesc
	{
		get
		{
			return SC.ToString(this.starchItemDescEncode);
		}
		set
		{
			this.starchItemDescEncode = SC.FromString(value);
		}
	}

	private string starchItemFlavor
	{
		get
		{
			return SC.ToString(this.starchItemFlavorEncode);
		}
		set
		{
			this.starchItemFlavorEncode = SC.FromString(value);
		}
	}

	private string itemType
	{
		get
		{
			return SC.ToString(this.itemTypeEncode);
		}
		set
		{
			this.itemTypeEncode = SC.FromString(value);
		}
	}

	private int level
	{
		get
		{
			return SC.ToInt(this.levelEncode);
		}
		set
		{
			this.levelEncode = SC.FromInt(value);
		}
	}

	private string assetName
	{
		get
		{
			return SC.ToString(this.assetNameEncode);
		}
		set
		{
			this.assetNameEncode = SC.FromString(value);
		}
	}

	private string effectString
	{
		get
		{
			return SC.ToString(this.effectStringEncode);
		}
		set
		{
			this.effectStringEncode = SC.FromString(value);
		}
	}

	private float effectFloat
	{
		get
		{
			return SC.ToFloat(this.effectFloatEncode);
		}
		set
		{
			this.effectFloatEncode = SC.FromFloat(value);
		}
	}

	private int effectInt
	{
		get
		{
			return SC.ToInt(this.effectIntEncode);
		}
		set
		{
			this.effectIntEncode = SC.FromInt(value);
		}
	}

	private int price
	{
		get
		{
			return SC.ToInt(this.priceEncode);
		}
		set
		{
			this.priceEncode = SC.FromInt(value);
		}
	}

	private int ownCount
	{
		get
		{
			return SC.ToInt(this.ownCountEncode);
		}
		set
		{
			this.ownCountEncode = SC.FromInt(value);
		}
	}

	private bool isNew
	{
		get
		{
			return SC.ToBool(this.isNewEncode);
		}
		set
		{
			this.isNewEncode = SC.FromBool(value);
		}
	}

	private bool firstOwned
	{
		get
		{
			return SC.ToBool(this.firstOwnedEncode);
		}
		set
		{
			this.firstOwnedEncode = SC.FromBool(value);
		}
	}

	public string getStarchItemRefId()
	{
		return this.starchItemRefId;
	}

	public string getName()
	{
		return this.starchItemName;
	}

	public string getDesc()
	{
		return this.starchItemDesc;
	}

	public string getStarchItemFlavor()
	{
		return this.starchItemFlavor;
	}

	public string getItemType()
	{
		return this.itemType;
	}

	public int getLevel()
	{
		return this.level;
	}

	public string getAssetName()
	{
		return this.assetName;
	}

	public string getEffectString()
	{
		return this.effectString;
	}

	public float getEffectFloat()
	{
		return this.effectFloat;
	}

	public int getEffectInt()
	{
		return this.effectInt;
	}

	public int getPrice()
	{
		return this.price;
	}

	public int getOwnCount()
	{
		return this.ownCount;
	}

	public void setOwnCount(int aCount)
	{
		this.ownCount = aCount;
	}

	/// <summary>
	/// Adds without bounds, so a negative amount can take the count below zero.
	/// </summary>
	public void addOwnCount(int aCount)
	{
		this.ownCount += aCount;
	}

	/// <summary>
	/// True when at least aCount are owned: with 3 owned, a request for 3 passes and a request for
	/// 4 fails.
	/// </summary>
	public bool checkOwnCount(int aCount)
	{
		bool result;
		if (aCount > this.ownCount)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Returns whether enough were owned, not whether anything was removed. The count drops by
	/// aCount when enough are owned or aUseAnyway is set. Example: with 2 owned, tryUseItem(3,
	/// true) gives -1, which the clamp raises to 0, and the call returns false.
	/// </summary>
	public bool tryUseItem(int aCount = 1, bool aUseAnyway = false, bool aClampZero = true)
	{
		bool result = this.checkOwnCount(aCount);
		if (result || aUseAnyway)
		{
			this.ownCount -= aCount;
		}
		// The clamp runs even when nothing was subtracted, so a count left negative by earlier
		// calls is also raised to 0 here.
		if (aClampZero)
		{
			this.ownCount = Mathf.Max(this.ownCount, 0);
		}
		return result;
	}

	public bool checkIsNew()
	{
		return this.isNew;
	}

	public void setIsNew(bool aNew)
	{
		this.isNew = aNew;
	}

	public bool checkFirstOwned()
	{
		return this.firstOwned;
	}

	public void setFirstOwned(bool aBool)
	{
		this.firstOwned = aBool;
	}
}
