/*
 * Ties one slot, identified by a ref id and an index, to the station placed in it and a
 * replaceModel flag.
 */
using UnityEngine;

[System.Serializable]
public class StationSlotV3
{

	// ================= MEMBERS =================

	private string	slotRefIdEncode;
	private string	slotIndexEncode;
	private StationV3 station;
	/// <summary>
	/// Stored as a plain bool, unlike the ref id and index, which go through SC.From* and SC.To*.
	/// </summary>
	private bool replaceModel;

	// ================= FUNCTIONS =================

	// Declaration
	public StationSlotV3 ()
	{
		slotRefId = string.Empty;
		slotIndex = 0;
		// The slot starts with a new StationV3, so getStation returns an object until setStation
		// is given null.
		station = new StationV3();
		replaceModel = false;
	}

	public StationSlotV3 (string aRefId, int aIndex)
	{
		slotRefId = aRefId;
		slotIndex = aIndex;
		station = new StationV3();
		replaceModel = false;
	}

	// Properties
	private string slotRefId 
	{
		get{return SC.ToString(slotRefIdEncode);}
		set{slotRefIdEncode = SC.FromString(value);}
	}

	private int slotIndex 
	{
		get{return SC.ToInt(slotIndexEncode);}
		set{slotIndexEncode = SC.FromInt(value);}
	}

	// Functions
	public string getRefId()
	{
		return slotRefId;
	}

	public int getSlotIndex()
	{
		return slotIndex;
	}

	public StationV3 getStation()
	{
		return station;
	}

	public void setStation(StationV3 aStation)
	{
		station = aStation;
	}

	public bool isReplaceModel()
	{
		return replaceModel;
	}

	public void setReplaceModel(bool aBool)
	{
		replaceModel = aBool;
	}
}
