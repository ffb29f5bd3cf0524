/*
 * Dish holds a dish's identity, its ingredient slots and its base and bonus scores. Each id, text,
 * score and flag is kept only as the string returned by the matching SC.From call, and a private
 * property runs SC.To on every read and SC.From on every write; the public get and set methods go
 * through those properties. setIngredientListFromRecipe expands grouped recipe entries into
 * numbered slots, and getPlayerIngredientCheckList regroups those slots by refId and quality.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Dish {
	private string dishIdEncode;
	private string recipeRefIdEncode;
	private string dishNameEncode;
	private string dishDescEncode;
	/// <summary>
	/// Slot number maps to a Hashtable with "index", "refId" and "quality" entries. When built from
	/// a recipe, each key equals its "index" entry.
	/// </summary>
	private Dictionary<int, Hashtable> ingredientList;
	private string dishScoreEncode;
	private string isStoredEncode;
	private string dishBonusScoreEncode;

	/// <summary>
	/// Unlike the four-argument constructor, this leaves isStored false.
	/// </summary>
	public Dish() {
		dishId = string.Empty;
		recipeRefId = string.Empty;
		dishName = string.Empty;
		dishDesc = string.Empty;
		ingredientList = new Dictionary<int, Hashtable>();
		dishScore = 0;
		isStored = false;
		dishBonusScore = 0;
	}

	public Dish(string aId, string aRecipeRefId, string aName, string aDesc) {
		dishId = aId;
		recipeRefId = aRecipeRefId;
		dishName = aName;
		dishDesc = aDesc;
		ingredientList = new Dictionary<int, Hashtable>();
		dishScore = 0;
		isStored = true;
		dishBonusScore = 0;
	}

	private string dishId {
		get { return SC.ToString(dishIdEncode); }
		set { dishIdEncode = SC.FromString(value); }
	}

	private string recipeRefId {
		get { return SC.ToString(recipeRefIdEncode); }
		set { recipeRefIdEncode = SC.FromString(value); }
	}

	private string dishName {
		get { return SC.ToString(dishNameEncode); }
		set { dishNameEncode = SC.FromString(value); }
	}

	private string dishDesc {
		get { return SC.ToString(dishDescEncode); }
		set { dishDescEncode = SC.FromString(value); }
	}

	private int dishScore {
		get { return SC.ToInt(dishScoreEncode); }
		set { dishScoreEncode = SC.FromInt(value); }
	}

	private bool isStored {
		get { return SC.ToBool(isStoredEncode); }
		set { isStoredEncode = SC.FromBool(value); }
	}

	private int dishBonusScore {
		get { return SC.ToInt(dishBonusScoreEncode); }
		set { dishBonusScoreEncode = SC.FromInt(value); }
	}

	public string getDishId() {
		return dishId;
	}

	public string getRecipeRefId() {
		return recipeRefId;
	}

	public string getDishName() {
		return dishName;
	}

	public string getDishDesc() {
		return dishDesc;
	}

	public Dictionary<int, Hashtable> getIngredientList() {
		return ingredientList;
	}

	/// <summary>
	/// Any earlier slots are discarded. Each entry's "count" becomes that many slots, numbered from
	/// 1 because the index is incremented before use. For example, {A, X, count 2} then {B, Y,
	/// count 1} gives 1:A/X, 2:A/X and 3:B/Y. A count of zero or less adds no slot.
	/// </summary>
	public void setIngredientListFromRecipe(List<Hashtable> aList) {
		ingredientList = new Dictionary<int, Hashtable>();
		int ingredientIndex = 0;
		foreach (Hashtable item in aList) {
			string refId = item["refId"].ToString();
			string quality = item["quality"].ToString();
			int count = CommonAPI.parseInt(item["count"].ToString());
			for (int i=0; i<count; i++) {
				ingredientIndex++;
				Hashtable ingredient = new Hashtable();
				ingredient["index"] = ingredientIndex;
				ingredient["refId"] = refId;
				ingredient["quality"] = quality;
				ingredientList.Add(ingredientIndex, ingredient);
			}
		}
	}

	/// <summary>
	/// Reverses the expansion by grouping slots under a "refId@quality" key and counting them. For
	/// example, slots A/X, A/X and B/Y give {A, X, 2} and {B, Y, 1}. An empty slot list returns an
	/// empty list.
	/// </summary>
	public List<Hashtable> getPlayerIngredientCheckList() {
		Dictionary<string, Hashtable> checkList = new Dictionary<string, Hashtable>();
		foreach(int ingredientIndex in ingredientList.Keys) {
			string refId = ingredientList[ingredientIndex]["refId"].ToString();
			string quality = ingredientList[ingredientIndex]["quality"].ToString();
			if (checkList.ContainsKey(refId + "@" + quality)) {
				int count = CommonAPI.parseInt(checkList[refId + "@" + quality]["count"].ToString());
				checkList[refId + "@" + quality]["count"] = count + 1;
			} else {
				Hashtable item = new Hashtable();
				item["refId"] = refId;
				item["quality"] = quality;
				item["count"] = 1;
				checkList.Add(refId + "@" + quality, item);
			}
		}
		List<Hashtable> iteratedList = new List<Hashtable>();
		foreach (string refIdQuality in checkList.Keys) {
			iteratedList.Add(checkList[refIdQuality]);
		}
		return iteratedList;
	}

	public void setIngredientList(Dictionary<int, Hashtable> aList) {
		// Stores the caller's dictionary itself, so later changes made by either side affect this
		// dish.
		ingredientList = aList;
	}

	public void setIngredientQuality(int index, IngredientQuality aQuality) {
		// An index with no slot is ignored without error.
		if (ingredientList.ContainsKey(index)) {
			ingredientList[index]["quality"] = aQuality;
		}
	}

	/// <summary>
	/// Each slot's quality is read as a string and converted before it is compared. With no slots
	/// the result is 0.
	/// </summary>
	public int getIngredientQualityCount(IngredientQuality aQuality) {
		int count = 0;
		foreach(int ingredientIndex in ingredientList.Keys) {
			string quality = ingredientList[ingredientIndex]["quality"].ToString();
			if (CommonAPI.convertStringToIngredientQuality(quality) == aQuality) {
				count++;
			}
		}
		return count;
	}

	// Scoring API
	public int getTotalDishScore() {
		// Example: base 50 plus bonus 10 gives 60.
		return dishScore + dishBonusScore;
	}

	public int getDishScore() {
		return dishScore;
	}

	public void setDishScore(int aScore) {
		dishScore = aScore;
	}

	public bool checkIsStored() {
		return isStored;
	}

	public void setIsStored(bool aStored) {
		isStored = aStored;
	}

	public int getDishBonusScore() {
		return dishBonusScore;
	}

	public void setDishBonusScore(int aScore) {
		dishBonusScore = aScore;
	}

	/// <summary>
	/// Adds to the current bonus, whereas setDishBonusScore replaces it.
	/// </summary>
	public void addDishBonusScore(int aScore) {
		dishBonusScore += aScore;
	}
}
