/*
 * A Unity component that holds the current player and game data and answers questions about
 * objective progress. getPlayer and getGameData create their objects on first use, and the default
 * player has id "1" and name "???". getObjectiveInitialCount records a baseline when an objective
 * starts. checkObjectiveComplete compares the current count minus that baseline with the required
 * count, and getObjectiveCurrentCount reports progress for ORDER_COUNT objectives only.
 * checkObjectiveComplete reads the player and gameData fields without creating them, so one of the
 * other calls must run first.
 */
using UnityEngine;

using System.Collections.Generic;

public class GameV3 : MonoBehaviour {

	private PlayerV3 player;
	private GameDataV3 gameData;

	public List<string> cutsceneTestRefId;

	/// <summary>
	/// Public MonoBehaviour fields, editable in the Unity Inspector and defaulting to "1".
	/// </summary>
	public string startingLevelRefId = "1";

	public string showdownTestRefId = "1";

	public PlayerV3 getPlayer() {
		if (player == null) {
			setPlayer ("1", "???");
		}
		return this.player;
	}

	public void setPlayer(string aId, string aName) {
		this.player = new PlayerV3 (aId, aName);
	}

	/// <summary>
	/// Replaces the player with an empty PlayerV3, not null, so getPlayer will not create the
	/// default player again.
	/// </summary>
	public void clearPlayer() {
		this.player = new PlayerV3 ();
	}

	public GameDataV3 getGameData() {
		if (this.gameData == null) {
			this.gameData = new GameDataV3 ();
		}
		return this.gameData;
	}

	/// <summary>
	/// Only makes sure gameData exists; an existing instance is kept.
	/// </summary>
	public void clearRefData() {
		getGameData ();
	}

	private static Dictionary<string, int> objCountRefType;

	public int getObjectiveInitialCount(ObjectiveV3 aObj) {
		// Called for the side effect of creating player and gameData before the fields are read
		// below.
		getPlayer ();
		getGameData ();
		int count = 0;
		if (aObj.checkIsObjectiveStartCount ()) {
			switch (aObj.getObjectiveType ()) {
				case "ORDER_COUNT":
					string dRefId = aObj.getObjectiveString ();
					if (dRefId != string.Empty) {
						count = gameData.getDeityByRefId (dRefId).getCompletedOrderCount ();
					} else {
						int amt = 0;
						foreach (DeityV3 d in gameData.getDeityList()) {
							// Deity "705" is left out of this baseline sum, as it is of the sums in
							// checkObjectiveComplete and getObjectiveCurrentCount.
							if (d.getRefId () == "705") {
								continue;
							}
							amt += d.getCompletedOrderCount ();
						}
						count = amt;
					}
					break;
			case "FAVOR":
				count = player.getFavor ();
				break;
			// These types leave the baseline at 0.
			case "SORT_COUNT":
			case "INGREDIENT_GET":
				aObj.getObjectiveString ();
				break;
			case "INGREDIENT_OWN":
				aObj.getObjectiveString ();
				break;
			case "DISH":
				string recipeRefId = aObj.getObjectiveString ();
				if (recipeRefId != string.Empty) {
					count = player.getRecipeByRefId (recipeRefId).getMadeCount();
				} else {
					int recipeAmt = 0;
					Dictionary<string, Recipe> rDict = player.getRecipeList();
					foreach (string rId in rDict.Keys) {
						recipeAmt += rDict [rId].getMadeCount ();
					}
					count = recipeAmt;
				}
				break;
			case "DISH_SCORE":
				int minScore = aObj.getObjectiveInt ();
				int dishScoreCount = 0;
				foreach (Dish d in player.getDishList(true)) {	//cooked only dish
					if (d.getTotalDishScore() >= minScore) {
						dishScoreCount++;
					}
				}
				count = dishScoreCount;
				break;
			}
		}
		return count;
	}

	public bool checkObjectiveComplete(ObjectiveV3 aObj) {
		// Progress is the current count minus this baseline; e.g. reqCount 5, baseline 12 and 16
		// orders now give 4, which is not complete.
		int reqCount = aObj.getReqCount ();
		int initCount = aObj.getInitialCount ();
		switch (aObj.getObjectiveType ()) {
			case "ORDER_COUNT":
				string dRefId = aObj.getObjectiveString ();
				if (dRefId != string.Empty) {
					if ((gameData.getDeityByRefId (dRefId).getCompletedOrderCount () - initCount) >= reqCount) {
						return true;
					}
				} else {
					int amt = 0;
					foreach (DeityV3 d in gameData.getDeityList()) {
						if (d.getRefId () == "705") {
							continue;
						}
						amt += d.getCompletedOrderCount ();
					}
					if ((amt - initCount) >= reqCount) {
						return true;
					}
				}
				break;
			// FAVOR compares the player's current favor with reqCount directly, without the
			// baseline.
			case "FAVOR":
				if (player.getFavor () >= reqCount) {
					return true;
				}
				break;
			// These types always fall through to return false.
			case "SORT_COUNT":
			case "INGREDIENT_GET":
				aObj.getObjectiveString ();
				break;
			case "INGREDIENT_OWN":
				aObj.getObjectiveString ();
				break;
			case "DISH":
				string recipeRefId = aObj.getObjectiveString ();
				if (recipeRefId != string.Empty) {
					if ((player.getRecipeByRefId (recipeRefId).getMadeCount () - initCount) >= reqCount) {
						return true;
					}
				} else {
					int recipeAmt = 0;
					Dictionary<string, Recipe> rDict = player.getRecipeList();
					foreach (string rId in rDict.Keys) {
						recipeAmt += rDict [rId].getMadeCount ();
					}
					if ((recipeAmt - initCount) >= reqCount) {
						return true;
					}
				}
				break;
			case "DISH_SCORE":
				int minScore = aObj.getObjectiveInt ();
				int dishScoreCount = 0;
				foreach (Dish d in player.getDishList(true)) {	//cooked only dish
					if (d.getTotalDishScore() >= minScore) {
						dishScoreCount++;
					}
				}
				if ((dishScoreCount - initCount) >= reqCount) {
					return true;
				}
				break;
			// Any unrecognised objective type counts as complete.
			default:
				return true;
		}
		return false;
	}

	/// <summary>
	/// Returns 0 for any objective type other than ORDER_COUNT, and for objectives that do not
	/// start counting.
	/// </summary>
	public int getObjectiveCurrentCount(ObjectiveV3 aObj) {
		getPlayer ();
		getGameData ();
		int count = 0;
		if (aObj.checkIsObjectiveStartCount ()) {
			switch (aObj.getObjectiveType ()) {
			case "ORDER_COUNT":
				string dRefId = aObj.getObjectiveString ();
				if (dRefId != string.Empty) {
					count = gameData.getDeityByRefId (dRefId).getCompletedOrderCount() - aObj.getInitialCount ();
					// If the count has fallen below the baseline, progress is floored at 0 and the
					// baseline is moved down; e.g. baseline 10 with 7 orders now gives -3, so the
					// count becomes 0 and the baseline becomes 7.
					if (count < 0) {
						count = 0;
						aObj.setInitialCount (gameData.getDeityByRefId (dRefId).getCompletedOrderCount ());
					}
				} else {
					int amt = 0;
					foreach (DeityV3 d in gameData.getDeityList()) {
						if (d.getRefId () == "705") {
							continue;
						}
						amt += d.getCompletedOrderCount ();
					}
					count = amt;
					count -= aObj.getInitialCount ();

					if (count < 0) {
						count = 0;
						aObj.setInitialCount (amt);
					}
				} 
				break;
			}
		}
		return count;
	}

	private static Dictionary<string, int> objectiveDataKey;

}
