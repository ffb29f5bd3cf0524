/*
 * Builds the kitchen detail panel for the recipe at displayIndex in the player's filtered recipe
 * list, then builds the ingredient quality widgets and keeps the cook button in step with stock.
 * showRecipeDetails creates displayDish from the chosen recipe and calls
 * makeIngredientQualityList, which spawns primary quality buttons and secondary icons and records
 * the primary buttons in ingredientQualityObjList, keyed by ingredient index. Auto-pick in
 * checkAvailability, selectIngredientQuality and toggleIngredientQualityList write a quality into
 * the Hashtables returned by displayDish.getIngredientList(), and most of these paths then call
 * updateIngredientQualityList. That method runs the kitchen or lab checks according to
 * currDisplay. The quality methods index ingredientQualityObjList directly, so
 * makeIngredientQualityList must have run for the current displayDish first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class InfoRootV3Script : MonoBehaviour
{
	/// <summary>
	/// If displayIndex points inside the filtered list, every direct child of currDetailObj is
	/// shown except WarningLabel and the panel is filled from that recipe. Otherwise WarningLabel
	/// is the only child left active, and it shows the filter warning text.
	/// </summary>
	private void showRecipeDetails()
	{
		PlayerV3 player = this.game.getPlayer();
		// Uses the same filter arguments as getSelectedRecipe, so both methods resolve
		// displayIndex against the same list.
		List<Recipe> filteredRecipeList = player.getFilteredRecipeList(this.filterList, true, false, true);
		UILabel dishName = this.commonScreenObject.findChild(this.currDetailObj, "Name_base/DishName").GetComponent<UILabel>();
		UILabel durationLabel = this.commonScreenObject.findChild(this.currDetailObj, "Duration").GetComponent<UILabel>();
		UILabel dishLowScore = this.commonScreenObject.findChild(this.currDetailObj, "Rank_base/RankLow").GetComponent<UILabel>();
		UILabel dishLowScoreSup = this.commonScreenObject.findChild(dishLowScore.gameObject, "RankLow_superscript").GetComponent<UILabel>();
		UILabel dishHighScore = this.commonScreenObject.findChild(this.currDetailObj, "Rank_base/RankHigh").GetComponent<UILabel>();
		UILabel dishHighScoreSup = this.commonScreenObject.findChild(dishHighScore.gameObject, "RankHigh_superscript").GetComponent<UILabel>();
		UILabel stockLabel = this.commonScreenObject.findChild(this.currDetailObj, "Stock").GetComponent<UILabel>();
		UISprite phaseIcon = this.commonScreenObject.findChild(this.currDetailObj, "ItemPanel/PhaseIcon").GetComponent<UISprite>();
		GameObject itemRoot = this.commonScreenObject.findChild(this.currDetailObj, "ItemPanel/ModelRoot").gameObject;
		// Rewinds the model's rotation tween so each newly shown dish starts from the tween's
		// starting pose.
		itemRoot.GetComponent<TweenRotation>().ResetToBeginning();
		GameObject qualityRoot = this.commonScreenObject.findChild(this.currDetailObj, "QualitySelect_root").gameObject;
		qualityRoot.SetActive(true);
		GameObject secRoot = this.commonScreenObject.findChild(this.currDetailObj, "Secondary_root").gameObject;
		secRoot.SetActive(true);
		// displayIndex is a list index, so a filter that leaves too few recipes falls through to
		// the warning branch; for example, 3 recipes with displayIndex 3 shows the warning.
		if (filteredRecipeList.Count > this.displayIndex)
		{
			for (int i = 0; i < this.currDetailObj.transform.childCount; i++)
			{
				GameObject childObj = this.currDetailObj.transform.GetChild(i).gameObject;
				if (childObj.name == "WarningLabel")
				{
					childObj.SetActive(false);
				}
				else
				{
					childObj.SetActive(true);
				}
			}
			// The side menu has pageItemNum slots named KitchenItem_1 upward, and the highlighted
			// slot is displayIndex % pageItemNum; with pageItemNum 6 and displayIndex 8, j is 2
			// and KitchenItem_3 is highlighted. Only that slot gets its notification icon hidden
			// and the shown recipe removed from the new "DISH" items.
			for (int j = 0; j < this.pageItemNum; j++)
			{
				if (j == this.displayIndex % pageItemNum)
				{
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (j + 1)).GetComponent<UIButton>().normalSprite = "itembox-selected";
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (j + 1) + "/NotifIcon")
						.GetComponent<UISprite>().alpha = 0f;
					player.removeNewShopItem(filteredRecipeList[displayIndex].getRecipeRefId(), "DISH");
                }
                else
                {
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (j + 1)).GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";
				}
			}
			// Runs after the removal above, so the kitchen notification stays lit only if other
			// new dish items remain.
			SetKitchenNotif(player.hasNewShopItemsInCategory("DISH"));
			Recipe recipe = filteredRecipeList[this.displayIndex];
			// displayDish gets a fresh id from getNextDishId and becomes the shared dish that
			// every quality method below reads and edits, so it must be set before
			// makeIngredientQualityList is called.
			this.displayDish = new Dish(player.getNextDishId(), recipe.getRecipeRefId(), recipe.getRecipeName(), recipe.getRecipeDesc());
			this.displayDish.setIngredientListFromRecipe(recipe.getIngredientList());
			this.makeIngredientQualityList(qualityRoot, secRoot);
			dishName.text = recipe.getRecipeName();
			durationLabel.text = recipe.getCookTime().ToString();
			// Stock is the number of the player's dishes that match this recipe's ref id.
			stockLabel.text = player.getRecipeFilteredDishList(recipe.getRecipeRefId(), false).Count.ToString();
			// The upgrade value is treated as a bonus fraction added on top of the base score,
			// e.g. scoreMin 100 with a 0.15 upgrade gives upgradeBonus 15 and a shown low rank of 115
			// before event effects.
			int upgradeBonus = Mathf.RoundToInt(recipe.getScoreMin() * player.getUpgradeValueByType(UpgradeType.RecipeScore));
			// The cooking event effect is read from the Range facility as a fraction of the base
			// score. Negative values are floored and positive ones ceiled, so rounding always
			// moves away from zero: scoreMin 100 with -0.125 gives -13, and with +0.125 gives +13.
			float choiceEventEffect = player.getFacilityByFacilityType(FacilityType.Range).getChoiceEventEffect("COOK_SCORE");
			int eventBonus = 0;
			if (choiceEventEffect < 0f)
			{
				eventBonus = Mathf.FloorToInt(recipe.getScoreMin() * choiceEventEffect);
			}
			else
			{
				eventBonus = Mathf.CeilToInt(recipe.getScoreMin() * choiceEventEffect);
			}
			// SetRankText converts the summed score into rank text plus a superscript, and the
			// colour lookup below reads that label text, so SetRankText has to run before it.
			this.commonScreenObject.SetRankText(recipe.getScoreMin() + upgradeBonus + eventBonus, dishLowScore, dishLowScoreSup);
			Dictionary<string, Color> lowRankColors = CommonAPI.convertRankToEffectColor(dishLowScore.text);
			dishLowScore.gradientTop = lowRankColors["gradTop"];
			dishLowScore.gradientBottom = lowRankColors["gradBot"];
			dishLowScore.effectColor = lowRankColors["effect"];
			dishLowScoreSup.gradientTop = lowRankColors["gradTop"];
			dishLowScoreSup.gradientBottom = lowRankColors["gradBot"];
			dishLowScoreSup.effectColor = lowRankColors["effect"];
			// Repeats the low-rank calculation for scoreMax, reusing and overwriting upgradeBonus
			// and eventBonus.
			upgradeBonus = Mathf.RoundToInt(recipe.getScoreMax() * player.getUpgradeValueByType(UpgradeType.RecipeScore));
			if (choiceEventEffect < 0f)
			{
				eventBonus = Mathf.FloorToInt(recipe.getScoreMax() * choiceEventEffect);
			}
			else
			{
				eventBonus = Mathf.CeilToInt(recipe.getScoreMax() * choiceEventEffect);
			}
			this.commonScreenObject.SetRankText(recipe.getScoreMax() + upgradeBonus + eventBonus, dishHighScore, dishHighScoreSup);
			Dictionary<string, Color> highRankColors = CommonAPI.convertRankToEffectColor(dishHighScore.text);
			dishHighScore.gradientTop = highRankColors["gradTop"];
			dishHighScore.gradientBottom = highRankColors["gradBot"];
			dishHighScore.effectColor = highRankColors["effect"];
			dishHighScoreSup.gradientTop = highRankColors["gradTop"];
			dishHighScoreSup.gradientBottom = highRankColors["gradBot"];
			dishHighScoreSup.effectColor = highRankColors["effect"];
			// An empty preference list hides the icon, and exactly two entries use the combined
			// icon without checking which phases they are. Any other count uses only the first
			// entry, and a first phase other than Lunch or Dinner leaves the sprite name from the
			// previous dish.
			List<DayPhase> mealPreference = recipe.getMealPreference();
			// Re-enabled on every call because an earlier dish with no meal preference may have
			// hidden it.
			phaseIcon.gameObject.SetActive(true);
			if (mealPreference.Count == 0)
			{
				phaseIcon.gameObject.SetActive(false);
			}
			else if (mealPreference.Count == 2)
			{
				phaseIcon.spriteName = "lunchdinner-icon";
			}
			else
			{   
				switch (mealPreference[0])
				{
					case DayPhase.Lunch:
						phaseIcon.spriteName = "lunch-icon";
						break;
					case DayPhase.Dinner:
						phaseIcon.spriteName = "dinner-icon";
						break;
				}
			}
			// The old model is destroyed immediately rather than at frame end, so the root holds
			// only the freshly created "ItemModel".
			if (itemRoot.transform.childCount != 0)
			{
				this.commonScreenObject.destroyPrefabImmediate(this.commonScreenObject.findChild(itemRoot, "ItemModel").gameObject);
			}
			this.commonScreenObject.createPrefab(itemRoot, "ItemModel", "Models/Dishes/" + recipe.getAssetName());
		}
		else
		{
			// No recipe at displayIndex, so the detail widgets are hidden and only the warning is
			// shown.
			for (int k = 0; k < this.currDetailObj.transform.childCount; k++)
			{
				GameObject childObj = this.currDetailObj.transform.GetChild(k).gameObject;
				if (childObj.name == "WarningLabel")
				{
					childObj.SetActive(true);
					childObj.GetComponent<UILabel>().text = this.gameData.getTextByRefId("filterWarningText");
				}
				else
				{
					childObj.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Checks run in priority order: the ingredient result first, then whether the stove slot is
	/// busy, and only then is the cook button shown. INCOMPLETE and INSUFFICIENT show the same
	/// text, and any other result from checkQualityList counts as passing. currTabIndex is 1-based
	/// against the player's cook slots and range list, so tab 1 reads slot 0. A slot is busy when
	/// its dish id is non-empty, and the warning names the dish on the range at that index.
	/// </summary>
	public void updateDishQualityCheck()
	{
		UIButton cookButton = this.commonScreenObject.findChild(this.currDetailObj, "Kitchen_button").GetComponent<UIButton>();
		UILabel warningText = this.commonScreenObject.findChild(this.currDetailObj, "WarningLabel").GetComponent<UILabel>();
		string checkString = this.checkQualityList();
		if (checkString == "INCOMPLETE")
		{
			cookButton.gameObject.SetActive(false);
			warningText.gameObject.SetActive(true);
			warningText.text = this.gameData.getTextByRefId("notEnoughIngWarningText");
		}
		else if (checkString == "INSUFFICIENT")
		{
			cookButton.gameObject.SetActive(false);
			warningText.gameObject.SetActive(true);
			warningText.text = this.gameData.getTextByRefId("notEnoughIngWarningText");
		}
		else if (this.game.getPlayer().getCookDishInSlot(this.currTabIndex - 1).getDishId() != string.Empty)
		{
			cookButton.gameObject.SetActive(false);
			warningText.gameObject.SetActive(true);
			Dish dish = this.game.getPlayer().getRangeList()[this.currTabIndex - 1].getDish();
			warningText.text = this.gameData.getTextByRefIdWithDynText("stoveInProgressText", "[recipeName]", dish.getDishName());
		}
		else
		{
			cookButton.GetComponentInChildren<UILabel>().text = this.gameData.getTextByRefId("cook");
			cookButton.gameObject.SetActive(true);
			warningText.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rebuilds the quality row and the secondary row for displayDish, auto-selects a quality for
	/// each primary ingredient that has stock, pads the primary row to three slots and finishes by
	/// refreshing the checks.
	/// </summary>
	public void makeIngredientQualityList(GameObject aQualitySelectRoot, GameObject aSecondaryRoot)
	{
		PlayerV3 player = this.game.getPlayer();
		// Children are removed with DestroyImmediate and always at index 0, because Unity's
		// deferred Destroy would leave childCount unchanged until frame end and this loop would
		// never finish.
		while (aQualitySelectRoot.transform.childCount > 0)
		{
			GameObject childObj = aQualitySelectRoot.transform.GetChild(0).gameObject;
			if (childObj != null)
			{
				UnityEngine.Object.DestroyImmediate(childObj);
			}
		}
		while (aSecondaryRoot.transform.childCount > 0)
		{
			GameObject childObj = aSecondaryRoot.transform.GetChild(0).gameObject;
			if (childObj != null)
			{
				UnityEngine.Object.DestroyImmediate(childObj);
			}
		}
		// The empty dictionary is replaced at once by displayDish's list; ingredientQualityObjList
		// is reset so it holds only buttons created in this pass.
		Dictionary<int, Hashtable> ingredientList = new Dictionary<int, Hashtable>();
		ingredientList = this.displayDish.getIngredientList();
		this.ingredientQualityObjList = new Dictionary<int, GameObject>();
		int primaryCount = 0;
		int secondaryCount = 0;
		Dictionary<string, int> secondaryUseCount = new Dictionary<string, int>();
		foreach (int current in ingredientList.Keys)
		{
			Hashtable ingredientEntry = ingredientList[current];
			string ingredientRefId = ingredientEntry["refId"].ToString();
			IngredientV3 ingredientByRefId = this.gameData.getIngredientByRefId(ingredientRefId);
            // Primary buttons are named "PrimaryQuality_<index>", and openIngredientQualityList
            // parses the text after '_' back into the index, so this naming format is relied on.
            if (ingredientByRefId.getIngredientType() == "PRIMARY")
            {
                primaryCount++;
                GameObject qualityButton;
                qualityButton = (UnityEngine.Object.Instantiate(this.baseQualityButtonUIObj) as GameObject);
                qualityButton.name = "PrimaryQuality_" + current;
                qualityButton.transform.parent = aQualitySelectRoot.transform;
                qualityButton.transform.localScale = Vector3.one;
                qualityButton.transform.localPosition = Vector3.zero;
                CommonAPI.ReplaceAllFonts(qualityButton);
                commonScreenObject.findChild(qualityButton, "Quality_Icon").GetComponent<UISprite>().spriteName = ingredientByRefId.getAssetName();
                commonScreenObject.findChild(qualityButton, "Quality_bg").GetComponent<UISprite>().spriteName = "item-box";
                commonScreenObject.findChild(qualityButton, "Quality_base").gameObject.SetActive(false);
                commonScreenObject.findChild(qualityButton, "Quality_overlay").gameObject.SetActive(true);
                commonScreenObject.findChild(qualityButton, "None_img").gameObject.SetActive(false);

                this.ingredientQualityObjList.Add(current, qualityButton);
                // An empty dictionary is passed as the other ingredients, so nothing is excluded
                // when asking whether any quality is in stock. When a quality exists, the three
                // option buttons get a "_<index>" suffix, which checkAvailability uses to look
                // them up. checkAvailability then auto-picks the highest quality that is free.
                // Both branches leave the button enabled.
                List<IngredientQuality> availableQualities = player.getIngredientAvailableQuality(ingredientRefId, new Dictionary<int, Hashtable>());
                if (availableQualities.Count > 0)
                {
                    qualityButton.GetComponent<UIButton>().isEnabled = true;
                    commonScreenObject.findChild(qualityButton, "Quality_bg").GetComponent<UISprite>().color = Color.white;
                    GameObject qualityOption = commonScreenObject.findChild(qualityButton, "QualityList/QLv_Epic").gameObject;
                    qualityOption.name = qualityOption.name + "_" + current;
                    qualityOption = commonScreenObject.findChild(qualityButton, "QualityList/QLv_Good").gameObject;
                    qualityOption.name = qualityOption.name + "_" + current;
                    qualityOption = commonScreenObject.findChild(qualityButton, "QualityList/QLv_Okay").gameObject;
                    qualityOption.name = qualityOption.name + "_" + current;
                    checkAvailability(current, true);
                }
                else
                {
                    qualityButton.GetComponent<UIButton>().isEnabled = true;
                }
            }
            else
            {
				secondaryCount++;
				GameObject secondaryButton;
				secondaryButton = (UnityEngine.Object.Instantiate(this.baseSecondaryButtonUIObj) as GameObject);
				secondaryButton.name = "SecondaryIng_" + current;
				secondaryButton.transform.parent = aSecondaryRoot.transform;
				secondaryButton.transform.localScale = Vector3.one;
				secondaryButton.transform.localPosition = Vector3.zero;
				commonScreenObject.findChild(secondaryButton, "Quality_Icon").GetComponent<UISprite>().spriteName = ingredientByRefId.getAssetName();
				CommonAPI.ReplaceAllFonts(secondaryButton);
				// secondaryUseCount holds how many times each secondary ref id has appeared so
				// far. The nth occurrence is shown as available only if the player holds at least
				// n of that ingredient at quality None. For example, with an ingredient used twice
				// and 1 in stock, the first icon has no overlay and the second keeps it.
				if (secondaryUseCount.ContainsKey(ingredientRefId))
				{
					secondaryUseCount[ingredientRefId]++;
				}
				else
				{
					secondaryUseCount.Add(ingredientRefId, 1);
				}
				if (player.getPlayerIngredientCount(ingredientRefId, IngredientQuality.None) >= secondaryUseCount[ingredientRefId])
				{
					commonScreenObject.findChild(secondaryButton, "Secondary_bg").GetComponent<UISprite>().color = Color.white;
					commonScreenObject.findChild(secondaryButton, "Quality_overlay").gameObject.SetActive(false);
				}
				else
				{
					commonScreenObject.findChild(secondaryButton, "Quality_overlay").gameObject.SetActive(true);
				}
				// The RESEARCH2 layout uses a narrower secondary background of 68.
				if (this.currDisplay == "RESEARCH2")
				{
					commonScreenObject.findChild(secondaryButton, "Secondary_bg").GetComponent<UISprite>().width = 68;
				}
            }
		}
		// Pads the primary row to three disabled placeholders named "PrimaryQuality_-1". These are
		// not added to ingredientQualityObjList, so the quality methods never touch them. With
		// three or more primaries, no placeholder is added.
		while (primaryCount < 3)
		{
			primaryCount++;
			GameObject placeholderButton;
			placeholderButton = (UnityEngine.Object.Instantiate(this.baseQualityButtonUIObj) as GameObject);
			placeholderButton.name = "PrimaryQuality_-1";
            placeholderButton.transform.parent = aQualitySelectRoot.transform;
            placeholderButton.transform.localScale = Vector3.one;
            placeholderButton.transform.localPosition = Vector3.zero;
            CommonAPI.ReplaceAllFonts(placeholderButton);
			placeholderButton.GetComponent<UIButton>().isEnabled = false;
			commonScreenObject.findChild(placeholderButton, "Quality_Icon").GetComponent<UISprite>().spriteName = string.Empty;
			commonScreenObject.findChild(placeholderButton, "Quality_bg").GetComponent<UISprite>().spriteName = "item-box";

			commonScreenObject.findChild(placeholderButton, "Quality_base").gameObject.SetActive(false);
			commonScreenObject.findChild(placeholderButton, "Quality_overlay").gameObject.SetActive(true);
			commonScreenObject.findChild(placeholderButton, "None_img").gameObject.SetActive(true);
		}
		// Grids are enabled and repositioned only after every child is parented, so the layout
		// includes the new buttons.
		UIGrid qualityGrid = aQualitySelectRoot.GetComponent<UIGrid>();
		qualityGrid.enabled = true;
		qualityGrid.Reposition();
		UIGrid secondaryGrid = aSecondaryRoot.GetComponent<UIGrid>();
		secondaryGrid.enabled = true;
		secondaryGrid.Reposition();
        // In the kitchen, the quality row sits at x 88 when the recipe has no secondary icons and
        // shifts to x 25 when it has some.
        if (this.currDisplay == "KITCHEN")
        {
            if (aSecondaryRoot.transform.childCount == 0)
            {
				qualityGrid.transform.localPosition = new Vector3(88, -190, 0);
            }
			else
			{
				qualityGrid.transform.localPosition = new Vector3(25, -190, 0);
			}
		}    
		// Runs last so the cook button and warning reflect the qualities auto-picked above.
		this.updateIngredientQualityList();
	}

	/// <summary>
	/// An unknown index returns a new empty IngredientV3 rather than null, so callers can call
	/// methods on the result without a null check.
	/// </summary>
	public IngredientV3 getIngredientByIndex(int aIndex)
	{
		Dictionary<int, Hashtable> ingredientList = this.displayDish.getIngredientList();
		if (ingredientList.ContainsKey(aIndex))
		{
			Hashtable ingredientEntry = ingredientList[aIndex];
			string ingredientRefId = ingredientEntry["refId"].ToString();
			IngredientV3 ingredientByRefId = this.gameData.getIngredientByRefId(ingredientRefId);
			return ingredientByRefId;
		}
		return new IngredientV3();
	}

	/// <summary>
	/// Does nothing unless checkStockAmt passes for at least 1 of the ingredient at quality None.
	/// It walks every registered primary button and reads each index from the name after '_', so
	/// "PrimaryQuality_2" gives 2. The matching list is toggled, and its enabled options are
	/// refreshed first when it is about to open; any other open list is closed, so at most one
	/// stays open.
	/// </summary>
	public void openIngredientQualityList(int tIndex, bool ui)
	{
		if (this.getIngredientByIndex(tIndex).checkStockAmt(IngredientQuality.None, 1))
		{
			foreach (GameObject current in this.ingredientQualityObjList.Values)
			{
				QualityListTweenController qualityListTween = this.commonScreenObject.findChild(current, "QualityList").GetComponent<QualityListTweenController>();
				if (CommonAPI.parseInt(current.name.Split(new char[]
				{
					'_'
				})[1]) == tIndex)
				{
					if (!qualityListTween.isShown())
					{
						this.checkAvailability(tIndex, false);
					}
					qualityListTween.toggleTween();
				}
				else if (qualityListTween.isShown())
				{
					qualityListTween.toggleTween();
				}
			}
		}
	}

	/// <summary>
	/// Counts how many other entries with the same ref id already hold each quality, and enables a
	/// tier only if the player owns more than that count. For example, with 2 High in stock and one
	/// other entry holding High, 2 &gt; 1 enables High; with two others holding High, it does not.
	/// </summary>
	private void checkAvailability(int tIndex, bool autoChoose = false)
	{
		Dictionary<int, Hashtable> ingredientList = this.displayDish.getIngredientList();
		string ingredientRefId = ingredientList[tIndex]["refId"].ToString();
		if (ingredientList.ContainsKey(tIndex))
		{
			int highClaimed = 0;
			int midClaimed = 0;
			int lowClaimed = 0;
			foreach (Hashtable current in ingredientList.Values)
			{
				// Entries are matched by their own "index" field, and entries not yet given a
				// quality count with whatever value they already hold. During
				// makeIngredientQualityList this means earlier entries in enumeration order claim
				// the higher tiers first.
				if (current["refId"].ToString() == ingredientRefId && CommonAPI.parseInt(current["index"].ToString()) != tIndex)
				{
					IngredientQuality ingredientQuality = CommonAPI.convertStringToIngredientQuality(current["quality"].ToString());
					switch (ingredientQuality)
					{
					case IngredientQuality.High:
						highClaimed++;
						break;
					case IngredientQuality.Mid:
						midClaimed++;
						break;
					case IngredientQuality.Low:
						lowClaimed++;
						break;
					}
				}
			}
			PlayerV3 player = this.game.getPlayer();
			bool highEnabled = player.getPlayerIngredientCount(ingredientRefId, IngredientQuality.High) > highClaimed;
			bool midEnabled = player.getPlayerIngredientCount(ingredientRefId, IngredientQuality.Mid) > midClaimed;
			bool lowEnabled = player.getPlayerIngredientCount(ingredientRefId, IngredientQuality.Low) > lowClaimed;
			this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "QualityList/QLv_Epic_" + tIndex.ToString()).GetComponent<UIButton>().isEnabled = highEnabled;
			this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "QualityList/QLv_Good_" + tIndex.ToString()).GetComponent<UIButton>().isEnabled = midEnabled;
			this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "QualityList/QLv_Okay_" + tIndex.ToString()).GetComponent<UIButton>().isEnabled = lowEnabled;
			// Auto-pick tries High, then Mid, then Low and stores the first enabled one in the
			// entry. If none is enabled, the label is cleared and the overlay is shown again.
			if (autoChoose)
			{
				this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_base").gameObject.SetActive(true);
				this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_overlay").gameObject.SetActive(false);
				UISprite ingQBaseBg = this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_base").GetComponent<UISprite>();
				UILabel ingQLabel = this.commonScreenObject.findChild(ingQBaseBg.gameObject, "Quality_label").GetComponent<UILabel>();
				if (highEnabled)
				{
					ingredientList[tIndex]["quality"] = IngredientQuality.High;
					ingQBaseBg.spriteName = "qualitybase-epic";
					ingQLabel.color = CommonAPI.getIngredientQualityColor(IngredientQuality.High);
					ingQLabel.text = this.gameData.getTextByRefId("qualityHigh");
					this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_bg").GetComponent<UISprite>().spriteName = "item-box-selected";
				}
				else if (midEnabled)
				{
					ingredientList[tIndex]["quality"] = IngredientQuality.Mid;
					ingQBaseBg.spriteName = "qualitybase-good";
					ingQLabel.color = CommonAPI.getIngredientQualityColor(IngredientQuality.Mid);
					ingQLabel.text = this.gameData.getTextByRefId("qualityMid");
					this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_bg").GetComponent<UISprite>().spriteName = "item-box-selected";
				}
				else if (lowEnabled)
				{
					ingredientList[tIndex]["quality"] = IngredientQuality.Low;
					ingQBaseBg.spriteName = "qualitybase-okay";
					ingQLabel.color = CommonAPI.getIngredientQualityColor(IngredientQuality.Low);
					ingQLabel.text = this.gameData.getTextByRefId("qualityLow");
					this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_bg").GetComponent<UISprite>().spriteName = "item-box-selected";
				}
				else
				{
					ingQLabel.text = string.Empty;
					this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_base").gameObject.SetActive(false);
					this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_overlay").gameObject.SetActive(true);
				}
				ingQLabel.gameObject.SetActive(true);
				// Plays the label's fade-in each time a quality is chosen.
				this.commonScreenObject.tweenAlpha(ingQLabel.GetComponent<TweenAlpha>(), 0f, 1f, 0.2f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
		}
	}

    /// <summary>
    /// Maps the option strings "EPIC", "GOOD" and "OKAY" to High, Mid and Low. Any other string
    /// leaves the stored quality and sprites unchanged, but still shows the base, hides the overlay
    /// and reruns the checks.
    /// </summary>
    public void selectIngredientQuality(int sIndex, string sQuality)
    {
		commonScreenObject.findChild(ingredientQualityObjList[sIndex], "Quality_base").gameObject.SetActive(true);
		commonScreenObject.findChild(ingredientQualityObjList[sIndex], "Quality_overlay").gameObject.SetActive(false);
		UISprite ingQBaseBg = commonScreenObject.findChild(ingredientQualityObjList[sIndex], "Quality_base").GetComponent<UISprite>();
		UILabel ingQLabel = commonScreenObject.findChild(ingQBaseBg.gameObject, "Quality_label").GetComponent<UILabel>();
		Dictionary<int, Hashtable> ingredientList = displayDish.getIngredientList();
		switch (sQuality)
		{
			case "EPIC":
				ingredientList[sIndex]["quality"] = IngredientQuality.High;
				commonScreenObject.findChild(ingredientQualityObjList[sIndex], "Quality_bg").GetComponent<UISprite>().spriteName = "item-box-selected";
				ingQBaseBg.spriteName = "qualitybase-epic";
				ingQLabel.color = CommonAPI.getIngredientQualityColor(IngredientQuality.High);
				ingQLabel.text = gameData.getTextByRefId("qualityHigh");
				break;
			case "GOOD":
				ingredientList[sIndex]["quality"] = IngredientQuality.Mid;
				commonScreenObject.findChild(ingredientQualityObjList[sIndex], "Quality_bg").GetComponent<UISprite>().spriteName = "item-box-selected";
				ingQBaseBg.spriteName = "qualitybase-good";
				ingQLabel.color = CommonAPI.getIngredientQualityColor(IngredientQuality.Mid);
				ingQLabel.text = gameData.getTextByRefId("qualityMid");
				break;
			case "OKAY":
				ingredientList[sIndex]["quality"] = IngredientQuality.Low;
				commonScreenObject.findChild(ingredientQualityObjList[sIndex], "Quality_bg").GetComponent<UISprite>().spriteName = "item-box-selected";
				ingQBaseBg.spriteName = "qualitybase-okay";
				ingQLabel.color = CommonAPI.getIngredientQualityColor(IngredientQuality.Low);
				ingQLabel.text = gameData.getTextByRefId("qualityLow");
				break;
		}
		ingQLabel.gameObject.SetActive(true);
		commonScreenObject.tweenAlpha(ingQLabel.GetComponent<TweenAlpha>(), 0f, 1f, 0.2f, 0f, UITweener.Style.Once, null, string.Empty, true);
		updateIngredientQualityList();
    }

	/// <summary>
	/// This single-root variant uses baseQualityButtonObj and names buttons
	/// "IngredientQualityObj_&lt;index&gt;". It creates widgets only for primary ingredients and
	/// adds no placeholders or auto-pick.
	/// </summary>
	public void makeIngredientQualityList(GameObject aQualitySelectRoot)
	{
		while (aQualitySelectRoot.transform.childCount > 0)
		{
			GameObject childObj = aQualitySelectRoot.transform.GetChild(0).gameObject;
			if (childObj != null)
			{
				UnityEngine.Object.DestroyImmediate(childObj);
			}
		}
		Dictionary<int, Hashtable> ingredientList = new Dictionary<int, Hashtable>();
		ingredientList = this.displayDish.getIngredientList();
		this.ingredientQualityObjList = new Dictionary<int, GameObject>();
		foreach (int current in ingredientList.Keys)
		{
			Hashtable ingredientEntry = ingredientList[current];
			string ingredientRefId = ingredientEntry["refId"].ToString();
			string qualityString = ingredientEntry["quality"].ToString();
			IngredientV3 ingredientByRefId = this.gameData.getIngredientByRefId(ingredientRefId);
			if (ingredientByRefId.getIngredientType() == "PRIMARY")
			{
				IngredientQuality ingredientQuality = CommonAPI.convertStringToIngredientQuality(qualityString);
				// A primary entry that already holds a quality other than None gets a disabled
				// button, which locks that choice.
				bool qualityLocked = false;
				if (ingredientQuality != IngredientQuality.None)
				{
					qualityLocked = true;
				}
				GameObject qualityButton = UnityEngine.Object.Instantiate(this.baseQualityButtonObj) as GameObject;
				qualityButton.name = "IngredientQualityObj_" + current;
				qualityButton.transform.parent = aQualitySelectRoot.transform;
				qualityButton.transform.localScale = Vector3.one;
				qualityButton.transform.localPosition = Vector3.zero;
				CommonAPI.ReplaceAllFonts(qualityButton);
				commonScreenObject.findChild(qualityButton, "Quality_Icon").GetComponent<UISprite>().spriteName = ingredientByRefId.getAssetName();
				if (qualityLocked)
				{
					qualityButton.GetComponent<UIButton>().isEnabled = false;
				}
				else
				{
					qualityButton.GetComponent<UIButton>().isEnabled = true;
				}
				this.ingredientQualityObjList.Add(current, qualityButton);
			}
		}
		UIGrid qualityGrid = aQualitySelectRoot.GetComponent<UIGrid>();
		qualityGrid.enabled = true;
		qualityGrid.Reposition();
		this.updateIngredientQualityList();
	}

	/// <summary>
	/// Dispatches on currDisplay: "KITCHEN" runs the dish check, and "RESEARCH2" runs the lab check
	/// and refreshes the lab recipe details. Any other display first writes each stored quality as
	/// text into its button's "Quality_label", then runs the same lab updates.
	/// </summary>
	public void updateIngredientQualityList()
	{
		Dictionary<int, Hashtable> ingredientList = this.displayDish.getIngredientList();
        if (this.currDisplay == "KITCHEN")
        {
			updateDishQualityCheck();
        }
        else if (this.currDisplay == "RESEARCH2")
        {
			updateLabQualityCheck();
			updateLabV2RecipeDetails();
        }
		else
		{
			foreach (int current in ingredientList.Keys)
			{
				if (this.ingredientQualityObjList.ContainsKey(current))
				{
					GameObject qualityButton = this.ingredientQualityObjList[current];
					this.commonScreenObject.findChild(qualityButton, "Quality_label").GetComponent<UILabel>().text = ingredientList[current]["quality"].ToString();
				}
			}
			updateLabQualityCheck();
			updateLabV2RecipeDetails();
		}
	}

	/// <summary>
	/// Cycles this ingredient to the next quality in the order getIngredientAvailableQuality
	/// returns, passing every other entry as already claimed so the ingredient's own claim does not
	/// block it. With [High, Mid, Low] available, Mid becomes Low, Low wraps to High, and a quality
	/// not in the list becomes the first entry. If nothing is available, the stored quality is kept
	/// but the sprites are still refreshed from it.
	/// </summary>
	public void toggleIngredientQualityList(int tIndex)
	{
		if (this.getIngredientByIndex(tIndex).checkStockAmt(IngredientQuality.None, 1))
		{
			Dictionary<int, Hashtable> ingredientList = this.displayDish.getIngredientList();
			if (ingredientList.ContainsKey(tIndex))
			{
				IngredientQuality currentQuality = CommonAPI.convertStringToIngredientQuality(ingredientList[tIndex]["quality"].ToString());
				Dictionary<int, Hashtable> otherIngredients = new Dictionary<int, Hashtable>();
				foreach (int current in ingredientList.Keys)
				{
					if (current != tIndex)
					{
						otherIngredients.Add(current, ingredientList[current]);
					}
				}
				List<IngredientQuality> availableQualities = this.game.getPlayer().getIngredientAvailableQuality(ingredientList[tIndex]["refId"].ToString(), otherIngredients);
				if (availableQualities.Count > 0)
				{
					if (availableQualities.Contains(currentQuality))
					{
						int nextIndex = availableQualities.IndexOf(currentQuality) + 1;
						if (nextIndex < availableQualities.Count)
						{
							ingredientList[tIndex]["quality"] = availableQualities[nextIndex];
						}
						else
						{
							ingredientList[tIndex]["quality"] = availableQualities[0];
						}
					}
					else
					{
						ingredientList[tIndex]["quality"] = availableQualities[0];
					}
				}
				IngredientQuality newQuality = CommonAPI.convertStringToIngredientQuality(ingredientList[tIndex]["quality"].ToString());
				this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_bg").GetComponent<UISprite>().spriteName = "item-box-selected";
				UISprite ingQBaseBg = this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_base").GetComponent<UISprite>();
				UILabel ingQLabel = this.commonScreenObject.findChild(ingQBaseBg.gameObject, "Quality_label").GetComponent<UILabel>();
				// A None quality matches no case, so the base sprite keeps its previous name.
				switch (newQuality)
				{
				case IngredientQuality.High:
					ingQBaseBg.spriteName = "qualitybase-epic";
					break;
				case IngredientQuality.Mid:
					ingQBaseBg.spriteName = "qualitybase-good";
					break;
				case IngredientQuality.Low:
					ingQBaseBg.spriteName = "qualitybase-okay";
					break;
				}
				ingQLabel.color = CommonAPI.getIngredientQualityColor(newQuality);
				ingQLabel.text = this.gameData.getTextByRefId(CommonAPI.getIngredientQualityTextRefId(newQuality));
			}
			this.updateIngredientQualityList();
		}
	}

	/// <summary>
	/// Splits the dish's check list by ingredient type and checks the primary and secondary lists
	/// separately, with flags false and true. Both lists are always checked, but the primary result
	/// wins unless it is "PASS", so a primary failure hides any secondary failure.
	/// </summary>
	public string checkQualityList()
	{
		List<Hashtable> playerIngredientCheckList = this.displayDish.getPlayerIngredientCheckList();
		List<Hashtable> primaryList = new List<Hashtable>();
		List<Hashtable> secondaryList = new List<Hashtable>();
		foreach (Hashtable current in playerIngredientCheckList)
		{
			string ingredientRefId = current["refId"].ToString();
			IngredientV3 ingredientByRefId = this.gameData.getIngredientByRefId(ingredientRefId);
			if (ingredientByRefId.getIngredientType() == "PRIMARY")
			{
				primaryList.Add(current);
			}
			else
			{
				secondaryList.Add(current);
			}
		}
		PlayerV3 player = this.game.getPlayer();
		string primaryResult = player.checkPlayerHasIngredients(primaryList, false);
		string secondaryResult = player.checkPlayerHasIngredients(secondaryList, true);
		if (primaryResult != "PASS")
		{
			return primaryResult;
		}
		return secondaryResult;
	}

	/// <summary>
	/// Returns an empty Recipe when the filter leaves no recipes.
	/// </summary>
	public Recipe getSelectedRecipe()
	{
		List<Recipe> filteredRecipeList = this.game.getPlayer().getFilteredRecipeList(this.filterList, true, false, true);
		if (filteredRecipeList.Count > 0)
		{
			return filteredRecipeList[this.displayIndex];
		}
		return new Recipe();
	}

	/// <summary>
	/// Returns the dish built by showRecipeDetails, with whatever qualities have been chosen for
	/// its ingredients.
	/// </summary>
	public Dish getCookingDish()
	{
		return this.displayDish;
	}

	public Recipe getResearchRecipe()
	{
		return this.displayResearch;
	}

	public int getResearchTime()
	{
		return this.researchTime;
	}

	/// <summary>
	/// Shows the lab button's notification icon at full alpha when value is true and hides it at
	/// alpha 0 otherwise.
	/// </summary>
	public void SetLabNotif(bool value)
	{
		commonScreenObject.findChild(labButton.gameObject, "NotifIcon").GetComponent<UISprite>().alpha = value ? 1f : 0f;
	}
}
