using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class InfoRootV3Script : MonoBehaviour
{
	private void showRecipeDetails()
	{
		PlayerV3 player = this.game.getPlayer();
		List<Recipe> filteredRecipeList = player.getFilteredRecipeList(this.filterList, true, false, true);
		UILabel component = this.commonScreenObject.findChild(this.currDetailObj, "Name_base/DishName").GetComponent<UILabel>();
		UILabel component2 = this.commonScreenObject.findChild(this.currDetailObj, "Duration").GetComponent<UILabel>();
		UILabel label = this.commonScreenObject.findChild(this.currDetailObj, "Rank_base/RankLow").GetComponent<UILabel>();
		UILabel component5 = this.commonScreenObject.findChild(label.gameObject, "RankLow_superscript").GetComponent<UILabel>();
		UILabel label2 = this.commonScreenObject.findChild(this.currDetailObj, "Rank_base/RankHigh").GetComponent<UILabel>();
		UILabel component6 = this.commonScreenObject.findChild(label2.gameObject, "RankHigh_superscript").GetComponent<UILabel>();
		UILabel component3 = this.commonScreenObject.findChild(this.currDetailObj, "Stock").GetComponent<UILabel>();
		UISprite component4 = this.commonScreenObject.findChild(this.currDetailObj, "ItemPanel/PhaseIcon").GetComponent<UISprite>();
		GameObject gameObject3 = this.commonScreenObject.findChild(this.currDetailObj, "ItemPanel/ModelRoot").gameObject;
		gameObject3.GetComponent<TweenRotation>().ResetToBeginning();
		GameObject gameObject4 = this.commonScreenObject.findChild(this.currDetailObj, "QualitySelect_root").gameObject;
		gameObject4.SetActive(true);
		GameObject gameObject5 = this.commonScreenObject.findChild(this.currDetailObj, "Secondary_root").gameObject;
		gameObject5.SetActive(true);
		// The filtered list is rebuilt on every call, so displayIndex can point past its end after
		// a filter change; that case falls to the warning-only branch below.
		if (filteredRecipeList.Count > this.displayIndex)
		{
			for (int i = 0; i < this.currDetailObj.transform.childCount; i++)
			{
				GameObject gameObject6 = this.currDetailObj.transform.GetChild(i).gameObject;
				if (gameObject6.name == "WarningLabel")
				{
					gameObject6.SetActive(false);
				}
				else
				{
					gameObject6.SetActive(true);
				}
			}
			// Only the slot at displayIndex modulo pageItemNum is highlighted, so displayIndex is
			// a global index across pages while the side menu shows one page of pageItemNum items.
			for (int j = 0; j < this.pageItemNum; j++)
			{
				if (j == this.displayIndex % pageItemNum)
				{
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (j + 1)).GetComponent<UIButton>().normalSprite = "itembox-selected";
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (j + 1) + "/NotifIcon")
						.GetComponent<UISprite>().alpha = 0f;
					// Viewing a recipe clears its "new" flag before the kitchen notification is
					// recomputed below, so the badge can turn off in the same frame.
					player.removeNewShopItem(filteredRecipeList[displayIndex].getRecipeRefId(), "DISH");
                }
                else
                {
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (j + 1)).GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";
				}
			}
			SetKitchenNotif(player.hasNewShopItemsInCategory("DISH"));
			Recipe recipe = filteredRecipeList[this.displayIndex];
			// A fresh Dish is built for every display so quality choices from a previously viewed
			// recipe never carry over.
			this.displayDish = new Dish(player.getNextDishId(), recipe.getRecipeRefId(), recipe.getRecipeName(), recipe.getRecipeDesc());
			this.displayDish.setIngredientListFromRecipe(recipe.getIngredientList());
			this.makeIngredientQualityList(gameObject4, gameObject5);
			component.text = recipe.getRecipeName();
			component2.text = recipe.getCookTime().ToString();
			component3.text = player.getRecipeFilteredDishList(recipe.getRecipeRefId(), false).Count.ToString();
			// The upgrade value is treated as a bonus fraction added on top of the base score,
			// e.g. scoreMin 100 with a 0.15 upgrade gives num 15 and a shown low rank of 115
			// before event effects.
			int num = Mathf.RoundToInt((float)recipe.getScoreMin() * player.getUpgradeValueByType(UpgradeType.RecipeScore));
			float choiceEventEffect = player.getFacilityByFacilityType(FacilityType.Range).getChoiceEventEffect("COOK_SCORE");
			int num2 = 0;
			// Rounding away from zero keeps a small event effect visible in both directions, e.g.
			// 100 * -0.025 floors to -3 and 100 * 0.025 ceils to 3, where plain rounding could
			// give 0 or -2.
			if (choiceEventEffect < 0f)
			{
				num2 = Mathf.FloorToInt((float)recipe.getScoreMin() * choiceEventEffect);
			}
			else
			{
				num2 = Mathf.CeilToInt((float)recipe.getScoreMin() * choiceEventEffect);
			}
			// The low and high ranks are computed the same way from scoreMin and scoreMax, so any
			// change to the formula must be made in both places.
			this.commonScreenObject.SetRankText(recipe.getScoreMin() + num + num2, label, component5);
			// Colours are looked up from the rendered rank text, so SetRankText must run first or
			// the gradient matches the previous recipe.
			Dictionary<string, Color> dictionary = CommonAPI.convertRankToEffectColor(label.text);
			label.gradientTop = dictionary["gradTop"];
			label.gradientBottom = dictionary["gradBot"];
			label.effectColor = dictionary["effect"];
			component5.gradientTop = dictionary["gradTop"];
			component5.gradientBottom = dictionary["gradBot"];
			component5.effectColor = dictionary["effect"];
			num = Mathf.RoundToInt((float)recipe.getScoreMax() * player.getUpgradeValueByType(UpgradeType.RecipeScore));
			if (choiceEventEffect < 0f)
			{
				num2 = Mathf.FloorToInt((float)recipe.getScoreMax() * choiceEventEffect);
			}
			else
			{
				num2 = Mathf.CeilToInt((float)recipe.getScoreMax() * choiceEventEffect);
			}
			this.commonScreenObject.SetRankText(recipe.getScoreMax() + num + num2, label2, component6);
			Dictionary<string, Color> dictionary2 = CommonAPI.convertRankToEffectColor(label2.text);
			label2.gradientTop = dictionary2["gradTop"];
			label2.gradientBottom = dictionary2["gradBot"];
			label2.effectColor = dictionary2["effect"];
			component6.gradientTop = dictionary2["gradTop"];
			component6.gradientBottom = dictionary2["gradBot"];
			component6.effectColor = dictionary2["effect"];
			List<DayPhase> mealPreference = recipe.getMealPreference();
			component4.gameObject.SetActive(true);
			// Only zero, one or two meal phases are expected; with a single phase other than Lunch
			// or Dinner the icon keeps whatever sprite it last had.
			if (mealPreference.Count == 0)
			{
				component4.gameObject.SetActive(false);
			}
			else if (mealPreference.Count == 2)
			{
				component4.spriteName = "lunchdinner-icon";
			}
			else
			{   
				switch (mealPreference[0])
				{
					case DayPhase.Lunch:
						component4.spriteName = "lunch-icon";
						break;
					case DayPhase.Dinner:
						component4.spriteName = "dinner-icon";
						break;
				}
			}
			// Only one ItemModel is kept under the model root; the old one is destroyed
			// immediately so the new prefab is not found by name in its place.
			if (gameObject3.transform.childCount != 0)
			{
				this.commonScreenObject.destroyPrefabImmediate(this.commonScreenObject.findChild(gameObject3, "ItemModel").gameObject);
			}
			this.commonScreenObject.createPrefab(gameObject3, "ItemModel", "Models/Dishes/" + recipe.getAssetName());
		}
		else
		{
			for (int k = 0; k < this.currDetailObj.transform.childCount; k++)
			{
				GameObject gameObject7 = this.currDetailObj.transform.GetChild(k).gameObject;
				if (gameObject7.name == "WarningLabel")
				{
					gameObject7.SetActive(true);
					gameObject7.GetComponent<UILabel>().text = this.gameData.getTextByRefId("filterWarningText");
				}
				else
				{
					gameObject7.SetActive(false);
				}
			}
		}
	}

	public void updateDishQualityCheck()
	{
		UIButton component = this.commonScreenObject.findChild(this.currDetailObj, "Kitchen_button").GetComponent<UIButton>();
		UILabel component2 = this.commonScreenObject.findChild(this.currDetailObj, "WarningLabel").GetComponent<UILabel>();
		string text = this.checkQualityList();
		if (text == "INCOMPLETE")
		{
			component.gameObject.SetActive(false);
			component2.gameObject.SetActive(true);
			component2.text = this.gameData.getTextByRefId("notEnoughIngWarningText");
		}
		else if (text == "INSUFFICIENT")
		{
			component.gameObject.SetActive(false);
			component2.gameObject.SetActive(true);
			component2.text = this.gameData.getTextByRefId("notEnoughIngWarningText");
		}
		else if (this.game.getPlayer().getCookDishInSlot(this.currTabIndex - 1).getDishId() != string.Empty)
		{
			component.gameObject.SetActive(false);
			component2.gameObject.SetActive(true);
			Dish dish = this.game.getPlayer().getRangeList()[this.currTabIndex - 1].getDish();
			component2.text = this.gameData.getTextByRefIdWithDynText("stoveInProgressText", "[recipeName]", dish.getDishName());
		}
		else
		{
			component.GetComponentInChildren<UILabel>().text = this.gameData.getTextByRefId("cook");
			component.gameObject.SetActive(true);
			component2.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rebuilds both the primary quality buttons and the secondary ingredient icons from
	/// displayDish, then always pads the primary row to three buttons.
	/// </summary>
	public void makeIngredientQualityList(GameObject aQualitySelectRoot, GameObject aSecondaryRoot)
	{
		PlayerV3 player = this.game.getPlayer();
		// DestroyImmediate is needed so childCount drops inside the loop; a deferred Destroy would
		// leave child 0 in place and loop forever.
		while (aQualitySelectRoot.transform.childCount > 0)
		{
			GameObject gameObject = aQualitySelectRoot.transform.GetChild(0).gameObject;
			if (gameObject != null)
			{
				UnityEngine.Object.DestroyImmediate(gameObject);
			}
		}
		while (aSecondaryRoot.transform.childCount > 0)
		{
			GameObject gameObject2 = aSecondaryRoot.transform.GetChild(0).gameObject;
			if (gameObject2 != null)
			{
				UnityEngine.Object.DestroyImmediate(gameObject2);
			}
		}
		Dictionary<int, Hashtable> dictionary = new Dictionary<int, Hashtable>();
		dictionary = this.displayDish.getIngredientList();
		this.ingredientQualityObjList = new Dictionary<int, GameObject>();
		int num = 0;
		int num2 = 0;
		Dictionary<string, int> dictionary2 = new Dictionary<string, int>();
		foreach (int current in dictionary.Keys)
		{
			Hashtable hashtable = dictionary[current];
			string text = hashtable["refId"].ToString();
			IngredientV3 ingredientByRefId = this.gameData.getIngredientByRefId(text);
            if (ingredientByRefId.getIngredientType() == "PRIMARY")
            {
                num++;
                GameObject gameObject;
                gameObject = (UnityEngine.Object.Instantiate(this.baseQualityButtonUIObj) as GameObject);
                // The ingredient-list key is appended after an underscore;
                // openIngredientQualityList parses it back from the name, so names must keep
                // exactly this form.
                gameObject.name = "PrimaryQuality_" + current;
                gameObject.transform.parent = aQualitySelectRoot.transform;
                gameObject.transform.localScale = Vector3.one;
                gameObject.transform.localPosition = Vector3.zero;
                CommonAPI.ReplaceAllFonts(gameObject);
                commonScreenObject.findChild(gameObject, "Quality_Icon").GetComponent<UISprite>().spriteName = ingredientByRefId.getAssetName();
                commonScreenObject.findChild(gameObject, "Quality_bg").GetComponent<UISprite>().spriteName = "item-box";
                commonScreenObject.findChild(gameObject, "Quality_base").gameObject.SetActive(false);
                commonScreenObject.findChild(gameObject, "Quality_overlay").gameObject.SetActive(true);
                commonScreenObject.findChild(gameObject, "None_img").gameObject.SetActive(false);

                this.ingredientQualityObjList.Add(current, gameObject);
                // An empty list of taken ingredients is passed, so availability here ignores what
                // other slots of the same dish already claim; checkAvailability applies that
                // adjustment.
                List<IngredientQuality> list = player.getIngredientAvailableQuality(text, new Dictionary<int, Hashtable>());
                if (list.Count > 0)
                {
                    gameObject.GetComponent<UIButton>().isEnabled = true;
                    commonScreenObject.findChild(gameObject, "Quality_bg").GetComponent<UISprite>().color = Color.white;
                    GameObject gameObject3 = commonScreenObject.findChild(gameObject, "QualityList/QLv_Epic").gameObject;
                    // Sub-buttons are renamed with the slot key so checkAvailability can find them
                    // by "QLv_Epic_" plus the index.
                    gameObject3.name = gameObject3.name + "_" + current;
                    gameObject3 = commonScreenObject.findChild(gameObject, "QualityList/QLv_Good").gameObject;
                    gameObject3.name = gameObject3.name + "_" + current;
                    gameObject3 = commonScreenObject.findChild(gameObject, "QualityList/QLv_Okay").gameObject;
                    gameObject3.name = gameObject3.name + "_" + current;
                    checkAvailability(current, true);
                }
                else
                {
                    gameObject.GetComponent<UIButton>().isEnabled = true;
                }
            }
            else
            {
				num2++;
				GameObject gameObject;
				gameObject = (UnityEngine.Object.Instantiate(this.baseSecondaryButtonUIObj) as GameObject);
				gameObject.name = "SecondaryIng_" + current;
				gameObject.transform.parent = aSecondaryRoot.transform;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = Vector3.zero;
				commonScreenObject.findChild(gameObject, "Quality_Icon").GetComponent<UISprite>().spriteName = ingredientByRefId.getAssetName();
				CommonAPI.ReplaceAllFonts(gameObject);
				// Counts how many times each secondary ingredient appears in this dish, so a dish
				// needing the same item twice greys the second icon out unless the player holds at
				// least two.
				if (dictionary2.ContainsKey(text))
				{
					dictionary2[text]++;
				}
				else
				{
					dictionary2.Add(text, 1);
				}
				if (player.getPlayerIngredientCount(text, IngredientQuality.None) >= dictionary2[text])
				{
					commonScreenObject.findChild(gameObject, "Secondary_bg").GetComponent<UISprite>().color = Color.white;
					commonScreenObject.findChild(gameObject, "Quality_overlay").gameObject.SetActive(false);
				}
				else
				{
					commonScreenObject.findChild(gameObject, "Quality_overlay").gameObject.SetActive(true);
				}
				if (this.currDisplay == "RESEARCH2")
				{
					commonScreenObject.findChild(gameObject, "Secondary_bg").GetComponent<UISprite>().width = 68;
				}
            }
		}
		// Empty placeholder slots are named with -1, which never matches a real ingredient key,
		// and are kept out of ingredientQualityObjList.
		while (num < 3)
		{
			num++;
			GameObject gameObject;
			gameObject = (UnityEngine.Object.Instantiate(this.baseQualityButtonUIObj) as GameObject);
			gameObject.name = "PrimaryQuality_-1";
            gameObject.transform.parent = aQualitySelectRoot.transform;
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localPosition = Vector3.zero;
            CommonAPI.ReplaceAllFonts(gameObject);
			gameObject.GetComponent<UIButton>().isEnabled = false;
			commonScreenObject.findChild(gameObject, "Quality_Icon").GetComponent<UISprite>().spriteName = string.Empty;
			commonScreenObject.findChild(gameObject, "Quality_bg").GetComponent<UISprite>().spriteName = "item-box";

			commonScreenObject.findChild(gameObject, "Quality_base").gameObject.SetActive(false);
			commonScreenObject.findChild(gameObject, "Quality_overlay").gameObject.SetActive(true);
			commonScreenObject.findChild(gameObject, "None_img").gameObject.SetActive(true);
		}
		UIGrid component = aQualitySelectRoot.GetComponent<UIGrid>();
		component.enabled = true;
		component.Reposition();
		UIGrid component2 = aSecondaryRoot.GetComponent<UIGrid>();
		component2.enabled = true;
		component2.Reposition();
        // The primary grid is shifted right when there are no secondary ingredients so the row
        // stays centred.
        if (this.currDisplay == "KITCHEN")
        {
            if (aSecondaryRoot.transform.childCount == 0)
            {
				component.transform.localPosition = new Vector3(88, -190, 0);
            }
			else
			{
				component.transform.localPosition = new Vector3(25, -190, 0);
			}
		}    
		this.updateIngredientQualityList();
	}

	public IngredientV3 getIngredientByIndex(int aIndex)
	{
		Dictionary<int, Hashtable> ingredientList = this.displayDish.getIngredientList();
		if (ingredientList.ContainsKey(aIndex))
		{
			Hashtable hashtable = ingredientList[aIndex];
			string text = hashtable["refId"].ToString();
			IngredientV3 ingredientByRefId = this.gameData.getIngredientByRefId(text);
			return ingredientByRefId;
		}
		return new IngredientV3();
	}

	public void openIngredientQualityList(int tIndex, bool ui)
	{
		if (this.getIngredientByIndex(tIndex).checkStockAmt(IngredientQuality.None, 1))
		{
			foreach (GameObject current in this.ingredientQualityObjList.Values)
			{
				QualityListTweenController component = this.commonScreenObject.findChild(current, "QualityList").GetComponent<QualityListTweenController>();
				if (CommonAPI.parseInt(current.name.Split(new char[]
				{
					'_'
				})[1]) == tIndex)
				{
					if (!component.isShown())
					{
						this.checkAvailability(tIndex, false);
					}
					component.toggleTween();
				}
				else if (component.isShown())
				{
					component.toggleTween();
				}
			}
		}
	}

	/// <summary>
	/// With autoChoose, picks the best quality still in stock after subtracting what other slots of
	/// the same ingredient already use, e.g. 2 High held and 2 other slots on High leaves High
	/// disabled and falls to Mid.
	/// </summary>
	private void checkAvailability(int tIndex, bool autoChoose = false)
	{
		Dictionary<int, Hashtable> ingredientList = this.displayDish.getIngredientList();
		// The key is read before the ContainsKey check, so a missing tIndex throws here rather
		// than being skipped.
		string text = ingredientList[tIndex]["refId"].ToString();
		if (ingredientList.ContainsKey(tIndex))
		{
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			foreach (Hashtable current in ingredientList.Values)
			{
				if (current["refId"].ToString() == text && CommonAPI.parseInt(current["index"].ToString()) != tIndex)
				{
					IngredientQuality ingredientQuality = CommonAPI.convertStringToIngredientQuality(current["quality"].ToString());
					switch (ingredientQuality)
					{
					case IngredientQuality.High:
						num++;
						break;
					case IngredientQuality.Mid:
						num2++;
						break;
					case IngredientQuality.Low:
						num3++;
						break;
					}
				}
			}
			PlayerV3 player = this.game.getPlayer();
			// Strictly greater than the count claimed by other slots means at least one unit is
			// left for this slot.
			bool isEnabled = player.getPlayerIngredientCount(text, IngredientQuality.High) > num;
			bool isEnabled2 = player.getPlayerIngredientCount(text, IngredientQuality.Mid) > num2;
			bool isEnabled3 = player.getPlayerIngredientCount(text, IngredientQuality.Low) > num3;
			this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "QualityList/QLv_Epic_" + tIndex.ToString()).GetComponent<UIButton>().isEnabled = isEnabled;
			this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "QualityList/QLv_Good_" + tIndex.ToString()).GetComponent<UIButton>().isEnabled = isEnabled2;
			this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "QualityList/QLv_Okay_" + tIndex.ToString()).GetComponent<UIButton>().isEnabled = isEnabled3;
			if (autoChoose)
			{
				this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_base").gameObject.SetActive(true);
				this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_overlay").gameObject.SetActive(false);
				UISprite component = this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_base").GetComponent<UISprite>();
				UILabel component2 = this.commonScreenObject.findChild(component.gameObject, "Quality_label").GetComponent<UILabel>();
				if (isEnabled)
				{
					ingredientList[tIndex]["quality"] = IngredientQuality.High;
					component.spriteName = "qualitybase-epic";
					component2.color = CommonAPI.getIngredientQualityColor(IngredientQuality.High);
					component2.text = this.gameData.getTextByRefId("qualityHigh");
					this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_bg").GetComponent<UISprite>().spriteName = "item-box-selected";
				}
				else if (isEnabled2)
				{
					ingredientList[tIndex]["quality"] = IngredientQuality.Mid;
					component.spriteName = "qualitybase-good";
					component2.color = CommonAPI.getIngredientQualityColor(IngredientQuality.Mid);
					component2.text = this.gameData.getTextByRefId("qualityMid");
					this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_bg").GetComponent<UISprite>().spriteName = "item-box-selected";
				}
				else if (isEnabled3)
				{
					ingredientList[tIndex]["quality"] = IngredientQuality.Low;
					component.spriteName = "qualitybase-okay";
					component2.color = CommonAPI.getIngredientQualityColor(IngredientQuality.Low);
					component2.text = this.gameData.getTextByRefId("qualityLow");
					this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_bg").GetComponent<UISprite>().spriteName = "item-box-selected";
				}
				else
				{
					component2.text = string.Empty;
					this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_base").gameObject.SetActive(false);
					this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_overlay").gameObject.SetActive(true);
				}
				component2.gameObject.SetActive(true);
				this.commonScreenObject.tweenAlpha(component2.GetComponent<TweenAlpha>(), 0f, 1f, 0.2f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
		}
	}

    /// <summary>
    /// sQuality takes the button codes "EPIC", "GOOD" and "OKAY"; any other value still shows the
    /// base and label but leaves the stored quality unchanged.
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
	/// The single-root overload is used by the non-kitchen screens; slots that already have a
	/// quality set are shown disabled so they cannot be changed.
	/// </summary>
	public void makeIngredientQualityList(GameObject aQualitySelectRoot)
	{
		while (aQualitySelectRoot.transform.childCount > 0)
		{
			GameObject gameObject = aQualitySelectRoot.transform.GetChild(0).gameObject;
			if (gameObject != null)
			{
				UnityEngine.Object.DestroyImmediate(gameObject);
			}
		}
		Dictionary<int, Hashtable> dictionary = new Dictionary<int, Hashtable>();
		dictionary = this.displayDish.getIngredientList();
		this.ingredientQualityObjList = new Dictionary<int, GameObject>();
		foreach (int current in dictionary.Keys)
		{
			Hashtable hashtable = dictionary[current];
			string text = hashtable["refId"].ToString();
			string text2 = hashtable["quality"].ToString();
			IngredientV3 ingredientByRefId = this.gameData.getIngredientByRefId(text);
			if (ingredientByRefId.getIngredientType() == "PRIMARY")
			{
				IngredientQuality ingredientQuality = CommonAPI.convertStringToIngredientQuality(text2);
				bool flag = false;
				if (ingredientQuality != IngredientQuality.None)
				{
					flag = true;
				}
				GameObject gameObject = UnityEngine.Object.Instantiate(this.baseQualityButtonObj) as GameObject;
				gameObject.name = "IngredientQualityObj_" + current;
				gameObject.transform.parent = aQualitySelectRoot.transform;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = Vector3.zero;
				CommonAPI.ReplaceAllFonts(gameObject);
				commonScreenObject.findChild(gameObject, "Quality_Icon").GetComponent<UISprite>().spriteName = ingredientByRefId.getAssetName();
				if (flag)
				{
					gameObject.GetComponent<UIButton>().isEnabled = false;
				}
				else
				{
					gameObject.GetComponent<UIButton>().isEnabled = true;
				}
				this.ingredientQualityObjList.Add(current, gameObject);
			}
		}
		UIGrid component = aQualitySelectRoot.GetComponent<UIGrid>();
		component.enabled = true;
		component.Reposition();
		this.updateIngredientQualityList();
	}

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
					GameObject gameObject = this.ingredientQualityObjList[current];
					this.commonScreenObject.findChild(gameObject, "Quality_label").GetComponent<UILabel>().text = ingredientList[current]["quality"].ToString();
				}
			}
			updateLabQualityCheck();
			updateLabV2RecipeDetails();
		}
	}

	/// <summary>
	/// Cycles this slot to the next available quality in list order, wrapping to the first; if the
	/// current quality is no longer available it jumps to the first entry. Other slots are passed
	/// so their claimed stock is excluded.
	/// </summary>
	public void toggleIngredientQualityList(int tIndex)
	{
		if (this.getIngredientByIndex(tIndex).checkStockAmt(IngredientQuality.None, 1))
		{
			Dictionary<int, Hashtable> ingredientList = this.displayDish.getIngredientList();
			if (ingredientList.ContainsKey(tIndex))
			{
				IngredientQuality ingredientQuality = CommonAPI.convertStringToIngredientQuality(ingredientList[tIndex]["quality"].ToString());
				Dictionary<int, Hashtable> dictionary = new Dictionary<int, Hashtable>();
				foreach (int current in ingredientList.Keys)
				{
					if (current != tIndex)
					{
						dictionary.Add(current, ingredientList[current]);
					}
				}
				List<IngredientQuality> list = this.game.getPlayer().getIngredientAvailableQuality(ingredientList[tIndex]["refId"].ToString(), dictionary);
				// When no quality is available the stored quality is kept and still redrawn as
				// selected.
				if (list.Count > 0)
				{
					if (list.Contains(ingredientQuality))
					{
						int num = list.IndexOf(ingredientQuality) + 1;
						if (num < list.Count)
						{
							ingredientList[tIndex]["quality"] = list[num];
						}
						else
						{
							ingredientList[tIndex]["quality"] = list[0];
						}
					}
					else
					{
						ingredientList[tIndex]["quality"] = list[0];
					}
				}
				IngredientQuality ingredientQuality2 = CommonAPI.convertStringToIngredientQuality(ingredientList[tIndex]["quality"].ToString());
				this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_bg").GetComponent<UISprite>().spriteName = "item-box-selected";
				UISprite component = this.commonScreenObject.findChild(this.ingredientQualityObjList[tIndex], "Quality_base").GetComponent<UISprite>();
				UILabel component2 = this.commonScreenObject.findChild(component.gameObject, "Quality_label").GetComponent<UILabel>();
				switch (ingredientQuality2)
				{
				case IngredientQuality.High:
					component.spriteName = "qualitybase-epic";
					break;
				case IngredientQuality.Mid:
					component.spriteName = "qualitybase-good";
					break;
				case IngredientQuality.Low:
					component.spriteName = "qualitybase-okay";
					break;
				}
				component2.color = CommonAPI.getIngredientQualityColor(ingredientQuality2);
				component2.text = this.gameData.getTextByRefId(CommonAPI.getIngredientQualityTextRefId(ingredientQuality2));
			}
			this.updateIngredientQualityList();
		}
	}

	/// <summary>
	/// Primary ingredients are checked by quality and secondary ones ignoring quality; a primary
	/// failure is reported ahead of any secondary result.
	/// </summary>
	public string checkQualityList()
	{
		List<Hashtable> playerIngredientCheckList = this.displayDish.getPlayerIngredientCheckList();
		List<Hashtable> list = new List<Hashtable>();
		List<Hashtable> list2 = new List<Hashtable>();
		foreach (Hashtable current in playerIngredientCheckList)
		{
			string text = current["refId"].ToString();
			IngredientV3 ingredientByRefId = this.gameData.getIngredientByRefId(text);
			if (ingredientByRefId.getIngredientType() == "PRIMARY")
			{
				list.Add(current);
			}
			else
			{
				list2.Add(current);
			}
		}
		PlayerV3 player = this.game.getPlayer();
		string result = player.checkPlayerHasIngredients(list, false);
		string result2 = player.checkPlayerHasIngredients(list2, true);
		if (result != "PASS")
		{
			return result;
		}
		return result2;
	}

	public Recipe getSelectedRecipe()
	{
		List<Recipe> filteredRecipeList = this.game.getPlayer().getFilteredRecipeList(this.filterList, true, false, true);
		if (filteredRecipeList.Count > 0)
		{
			// Unlike showRecipeDetails this only checks that the list is non-empty, not that
			// displayIndex is inside it.
			return filteredRecipeList[this.displayIndex];
		}
		return new Recipe();
	}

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

	public void SetLabNotif(bool value)
	{
		commonScreenObject.findChild(labButton.gameObject, "NotifIcon").GetComponent<UISprite>().alpha = value ? 1f : 0f;
	}
}
