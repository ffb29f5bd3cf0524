/*
 * Builds and fills the side-menu panels for the lab, bar and tribute views. Each show method
 * replaces currInfoObj with a fresh copy of baseSideMenuTopObj under SideMenu_root, attaches a
 * view-specific bottom prefab as currDetailObj, slides the panel in, opens the info window under a
 * display key and then calls its info method. The lab view lists the player's filtered recipes
 * nine per page, builds a preview Dish for the recipe at displayIndex and works out its research
 * time. The bar view turns favor into drinks plus a meter remainder, and coroutines sharing
 * barAnim, drinksGained and barRemainder animate it. The tribute view stores the deity and records
 * which dishes meet its order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class InfoRootV3Script : MonoBehaviour {

//======================= Lab Utility Functions =======================

	public void showLabV2() {
		// Runs while currInfoObj still refers to the previous panel, before it is replaced below.
		closeInfoWindow();
		currInfoObj = Instantiate(baseSideMenuTopObj) as GameObject;
		currInfoObj.name = "LabObj";
		// Setting transform.parent keeps the world transform, so scale and position are reset
		// afterwards to sit at the root's origin at unit size.
		currInfoObj.transform.parent = commonScreenObject.findChild(this.gameObject, "SideMenu_root").transform;
		currInfoObj.transform.localScale = Vector3.one;
		currInfoObj.transform.localPosition = Vector3.zero;
		CommonAPI.ReplaceAllFonts(currInfoObj);

		GameObject s = commonScreenObject.findChild(currInfoObj, "Bottom_root").gameObject;
		// currDetailObj becomes the research bottom panel; the detail, update and quality-check
		// methods below all look up Research_root inside it.
		currDetailObj = commonScreenObject.createPrefab(s, "Research_Bottom_bg", "Prefabs/V3/SideMenu/ResearchBottomObj");
		// Slides the panel from x = -500 to its resting place over 0.4 seconds, playing once.
		commonScreenObject.tweenPosition(currInfoObj.GetComponent<TweenPosition>(), new Vector3(-500, 0, 0), Vector3.zero, 0.4f, 0, UITweener.Style.Once);
		
		// The key matches the one showLabV2Info compares currDisplay against when deciding whether
		// to reopen the filter popup.
		openInfoWindow("RESEARCH2");
		setTopMenuAssets();
		
		//highlight labButton
		labButton.normalSprite = "research-buttonactive";
		
		showLabV2Info();
	}
	
	public void showLabV2Info() {
		UILabel kitchenTitle = commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/Title_base/Kitchen_title").GetComponent<UILabel>();
		kitchenTitle.text = gameData.getTextByRefId("labTitle");

		UIButton refreshButton = commonScreenObject.findChild(currInfoObj, "Refresh_button").GetComponent<UIButton>();
		refreshButton.isEnabled = false;

		commonScreenObject.findChild(currInfoObj, "Lab_filler").gameObject.SetActive(true);

		UILabel labInstructionLabel = commonScreenObject.findChild(currInfoObj, "Lab_label").GetComponent<UILabel>();
		labInstructionLabel.text = gameData.getTextByRefId("labInstruction");
		labInstructionLabel.gameObject.SetActive(true);

		List<IngredientV3> ingredientList = gameData.getIngredientList();
		
		// Every later filtered recipe lookup reads filterList, so this makes the list and detail
		// code use the lab's filters.
		filterList = filterListLab;
		
		UILabel filterTitle = commonScreenObject.findChild(currInfoObj, "Filter_root/FilterPopup/filter_title").GetComponent<UILabel>();
		filterTitle.text = gameData.getTextByRefId("filters");

		// The filter popup is reopened only when the lab is the current display and
		// filterOpenedLab is set.
		if (currDisplay == "RESEARCH2" && filterOpenedLab) {
			openFilter();
		}
		
		// Fills the nine list slots and then the detail panel for the recipe at displayIndex.
		showLabV2ListPage();
		
		//setup tabList
		tabList = new Dictionary<int, string>();
		// tabList is replaced with an empty dictionary before setTabList fills it.
		setTabList(1);
	}

	public void showLabV2ListPage() {
		PlayerV3 player = game.getPlayer();
		
		List<Recipe> recipeList = game.getPlayer().getFilteredRecipeList(filterList, false);
		// listItemNum and pageItemNum drive getListPageTotal; nine matches the slots KitchenItem_1
		// to KitchenItem_9.
		listItemNum = recipeList.Count;
		pageItemNum = 9;

		//PagePrev_button and PageNext_button are only visible when dish list spans multiple pages
		if (getListPageTotal() < 2){
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PagePrev_button").GetComponent<UIButton>().gameObject.SetActive(false);
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PageNext_button").GetComponent<UIButton>().gameObject.SetActive(false);
		} else {
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PagePrev_button").GetComponent<UIButton>().gameObject.SetActive(true);
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PageNext_button").GetComponent<UIButton>().gameObject.SetActive(true);
		}
		
		// The page's first index: on listPage 2 this is 9, so the slots show recipes 9 to 17 and
		// the detail panel opens on recipe 9.
		int startNum = (listPage-1) * pageItemNum;
		displayIndex = startNum;

		for (int i = 0; i < pageItemNum; i++) {
			GameObject btnObj = commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1)).gameObject;

			// Slots past the end of the list are blanked and disabled instead of hidden, so the
			// grid keeps its nine boxes.
			if (((startNum + i)) < recipeList.Count) {
				Recipe recipe = recipeList[startNum + i];

				commonScreenObject.findChild(btnObj, "Slot_icon").GetComponent<UISprite>().spriteName = recipe.getAssetName();
				commonScreenObject.findChild(btnObj, "Slot_icon_mod").GetComponent<UISprite>().spriteName = "";

				//set listItem availability
				btnObj.GetComponent<UIButton>().isEnabled = true;
				commonScreenObject.findChild(btnObj, "None_img").gameObject.SetActive(false);
				
				//check if recipe was just added to shop
				if (player.checkNewShopItem(recipe.getRecipeRefId(), "RECIPE")) {
					commonScreenObject.findChild(btnObj, "NotifIcon").GetComponent<UISprite>().alpha = 1f;
				} else {
					commonScreenObject.findChild(btnObj, "NotifIcon").GetComponent<UISprite>().alpha = 0f;
				}
			} else {
				//no recipe
				commonScreenObject.findChild(btnObj, "Slot_icon").GetComponent<UISprite>().spriteName = "";
				commonScreenObject.findChild(btnObj, "Slot_icon_mod").GetComponent<UISprite>().spriteName = "";
				
				//set listItem availability
				btnObj.GetComponent<UIButton>().isEnabled = false;
				commonScreenObject.findChild(btnObj, "None_img").gameObject.SetActive(true);
				// Filled slots get their normal sprite in showLabV2RecipeDetails; only empty ones
				// are set here.
				btnObj.GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";
				commonScreenObject.findChild(btnObj, "NotifIcon").GetComponent<UISprite>().alpha = 0f;
			}
		}
		
		//show recipe info
		showLabV2RecipeDetails();
	}
	
	/// <summary>
	/// Re-fetches the list with the same filterList, so displayIndex points at the same recipe the
	/// list page drew.
	/// </summary>
	private void showLabV2RecipeDetails() {
		PlayerV3 player = game.getPlayer();		
		List<Recipe> recipeList = game.getPlayer().getFilteredRecipeList(filterList, false);
		
		GameObject detailPanel = commonScreenObject.findChild(currDetailObj, "Research_root").gameObject;

		UILabel dishName = commonScreenObject.findChild(detailPanel, "Name_base/DishName").GetComponent<UILabel>();

		UILabel durationLabel = commonScreenObject.findChild(detailPanel, "Duration").GetComponent<UILabel>();

		UILabel timeBonusLabel = commonScreenObject.findChild(detailPanel, "TimeBonus").GetComponent<UILabel>();
		
		UISprite phaseIcon = commonScreenObject.findChild(detailPanel, "ItemPanel/PhaseIcon").GetComponent<UISprite>();

		UILabel dishLowScore = commonScreenObject.findChild(detailPanel, "Rank_base/RankLow").GetComponent<UILabel>();
		UILabel dishLowScoreSup = commonScreenObject.findChild(dishLowScore.gameObject, "RankLow_superscript").GetComponent<UILabel>();

		UILabel dishHighScore = commonScreenObject.findChild(detailPanel, "Rank_base/RankHigh").GetComponent<UILabel>();
		UILabel dishHighScoreSup = commonScreenObject.findChild(dishHighScore.gameObject, "RankHigh_superscript").GetComponent<UILabel>();

		// Both Chinese languages get fixed, different font sizes for the duration and rank labels.
		if (Constants.LANGUAGE == LanguageType.kLanguageTypeSimChinese || Constants.LANGUAGE == LanguageType.kLanguageTypeTradChinese) {
			durationLabel.fontSize = 26;
			dishLowScore.fontSize = 42;
			dishHighScore.fontSize = 42;
		}
		
		GameObject qualityRoot = commonScreenObject.findChild(detailPanel, "QualitySelect_root").gameObject;
		qualityRoot.SetActive(true);
		
		GameObject secRoot = commonScreenObject.findChild(detailPanel, "Secondary_root").gameObject;
		secRoot.SetActive(true);
		
		GameObject itemRoot = commonScreenObject.findChild(detailPanel, "ItemPanel/ModelRoot").gameObject;
		// Restarts the model's rotation tween each time a recipe is shown.
		itemRoot.GetComponent<TweenRotation>().ResetToBeginning();
		
		UILabel noneLabel = commonScreenObject.findChild(currDetailObj, "None_label").GetComponent<UILabel>();
		
		// An empty list hides the detail panel and leaves only the warning text below.
		if (recipeList.Count > 0) {
			detailPanel.gameObject.SetActive(true);
			
			for (int i = 0; i < pageItemNum; i++) {
				// Maps displayIndex to its slot on the page: displayIndex 11 gives slot 2, which
				// is KitchenItem_3.
				if (i == displayIndex % pageItemNum) {
					//highlight
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1)).GetComponent<UIButton>().normalSprite = "itembox-selected";
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1) + "/NotifIcon").GetComponent<UISprite>().alpha = 0;
					
					// Viewing the selected recipe clears its new flag before the lab-wide
					// notification is recomputed below, so that flag no longer counts.
					player.removeNewShopItem(recipeList[displayIndex].getRecipeRefId(), "RECIPE");
				} else {
					//no highlight
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1)).GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";
				}
			}
			SetLabNotif(player.hasNewShopItemsInCategory("RECIPE"));
			Recipe displayRecipe = recipeList[displayIndex];
			
			// displayDish is the preview dish for the selected recipe; updateLabV2RecipeDetails
			// later finds the recipe again through its recipe ref id.
			displayDish = new Dish(player.getNextDishId(), displayRecipe.getRecipeRefId(), displayRecipe.getRecipeName(), displayRecipe.getRecipeDesc());
			displayDish.setIngredientListFromRecipe(displayRecipe.getIngredientList());

			makeIngredientQualityList(qualityRoot, secRoot);

			dishName.text = displayRecipe.getRecipeName();
			
			//set DISH rank texts.
			commonScreenObject.SetRankText(displayRecipe.getScoreMin(), dishLowScore, dishLowScoreSup);
			// The colors are looked up from the rank text that SetRankText has just written, under
			// the keys gradTop, gradBot and effect, and applied to both label and superscript.
			Dictionary<string, Color> lowRankColors = CommonAPI.convertRankToEffectColor(dishLowScore.text);
			dishLowScore.gradientTop = lowRankColors["gradTop"];
			dishLowScoreSup.gradientTop = lowRankColors["gradTop"];
			dishLowScore.gradientBottom = lowRankColors["gradBot"];
			dishLowScoreSup.gradientBottom = lowRankColors["gradBot"];
			dishLowScore.effectColor = lowRankColors["effect"];
			dishLowScoreSup.effectColor = lowRankColors["effect"];
			
			commonScreenObject.SetRankText(displayRecipe.getScoreMax(), dishHighScore, dishHighScoreSup);
			Dictionary<string, Color> highRankColors = CommonAPI.convertRankToEffectColor(dishHighScore.text);
			dishHighScore.gradientTop = highRankColors["gradTop"];
			dishHighScoreSup.gradientTop = highRankColors["gradTop"];
			dishHighScore.gradientBottom = highRankColors["gradBot"];
			dishHighScoreSup.gradientBottom = highRankColors["gradBot"];
			dishHighScore.effectColor = highRankColors["effect"];
			dishHighScoreSup.effectColor = highRankColors["effect"];

			List<DayPhase> preferenceList = displayRecipe.getMealPreference();
			phaseIcon.gameObject.SetActive(true);
			// No preference hides the icon, two use the combined icon, and otherwise the first
			// entry picks lunch or dinner; any other phase leaves the sprite as it was.
			if (preferenceList.Count == 0) {
				phaseIcon.gameObject.SetActive(false);	
			}
			else if (preferenceList.Count == 2) {
				phaseIcon.spriteName = "lunchdinner-icon";
			} else {
				switch (preferenceList[0]) {
				case DayPhase.Lunch:
					phaseIcon.spriteName = "lunch-icon";
					break;
				case DayPhase.Dinner:
					phaseIcon.spriteName = "dinner-icon";
					break;
				}
			}

			int baseResearchTime = displayRecipe.getResearchTime();
			int changeValue = 0;

			int primaryIngCount = 0;
			Dictionary<int, Hashtable> ingList = displayDish.getIngredientList();
			foreach (Hashtable ing in ingList.Values) {
				if (gameData.getIngredientByRefId(ing["refId"].ToString()).getIngredientType() == "PRIMARY") {
					primaryIngCount++;
				}
			}

			// Each primary ingredient adds 20% of the recipe's time, rounded up: a base of 10 with
			// 2 primary ingredients becomes 14.
			baseResearchTime = Mathf.CeilToInt(baseResearchTime + (primaryIngCount * 0.2f * baseResearchTime));

			int highCount = displayDish.getIngredientQualityCount(IngredientQuality.High);
			int midCount = displayDish.getIngredientQualityCount(IngredientQuality.Mid);
			int lowCount = displayDish.getIngredientQualityCount(IngredientQuality.Low);
			// The quality adjustment starts from the primary-weighted base, so the primary
			// surcharge stays in the final time.
			researchTime = baseResearchTime;
			
			// Each high-quality ingredient beyond the low ones cuts 20% of the time, and each low
			// one beyond the high ones adds 20%; mid-quality ones have no effect.
			if (highCount != lowCount) {
				float comparisonValue = (highCount-lowCount) * -1f * 0.2f;
				// Increases round up and decreases round down, so both move the time away from the
				// base: 10 with 1 low ingredient gives +2, so 12.
				if (comparisonValue > 0) {
					changeValue = Mathf.CeilToInt(researchTime * comparisonValue);
				} else {
					changeValue = Mathf.FloorToInt(researchTime * comparisonValue);
				}
				researchTime += changeValue;
			}

			// The laboratory's RESEARCH_TIME effect is a fraction of the quality-adjusted time,
			// applied with the same rounding: 8 with -0.25 loses 2 and becomes 6, and 0 leaves the
			// time unchanged.
			float facilityResearchTime = player.getFacilityByFacilityType(FacilityType.Laboratory).getChoiceEventEffect("RESEARCH_TIME");
			if (facilityResearchTime > 0) {
				changeValue = Mathf.CeilToInt(researchTime * facilityResearchTime);
			} else {
				changeValue = Mathf.FloorToInt(researchTime * facilityResearchTime);
			}
			researchTime += changeValue;
			
			durationLabel.text = researchTime.ToString();

			// The shown bonus is the final time minus the primary-weighted base, so it holds only
			// the quality and facility changes: base 14 with 2 high and 0 low shows (-6).
			changeValue = researchTime - baseResearchTime;

			timeBonusLabel.gameObject.SetActive(true);
			if (changeValue < 0) {
				// A negative value already carries its minus sign, so only the positive branch
				// adds a plus.
				timeBonusLabel.text = "(" + changeValue.ToString() + " )";
				// A shorter time is shown in cyan, a longer one in red, and no change hides the
				// label.
				timeBonusLabel.color = Color.cyan;
			} else if (changeValue > 0) {
				timeBonusLabel.text = "(+" + changeValue.ToString() + " )";
				timeBonusLabel.color = Color.red;
			} else {
				timeBonusLabel.gameObject.SetActive(false);
			}

			// Any existing ItemModel is removed before the new one of the same name is created, so
			// ModelRoot keeps a single model.
			if (itemRoot.transform.childCount != 0) {
				commonScreenObject.destroyPrefabImmediate(commonScreenObject.findChild(itemRoot, "ItemModel").gameObject);
			}
			commonScreenObject.createPrefab(itemRoot, "ItemModel", "Models/Dishes/" + displayRecipe.getAssetName());
			
			noneLabel.text = "";
		} else {
			detailPanel.gameObject.SetActive(false);
			
			// The empty-list message depends on filterOpenedLab: one text when a filter is open,
			// another when it is not.
			if (filterOpenedLab) {
				noneLabel.text = gameData.getTextByRefId("filterWarningText");
			} else {
				noneLabel.text = gameData.getTextByRefId("researchDoneWarningText");
			}
		}
	}

	/// <summary>
	/// Recomputes only the name, phase icon, duration and bonus for the current displayDish,
	/// leaving the list, highlights, quality panels and model as they are; showLabV2RecipeDetails
	/// must have set displayDish first.
	/// </summary>
	private void updateLabV2RecipeDetails() {
		PlayerV3 player = game.getPlayer();		
		List<Recipe> recipeList = player.getFilteredRecipeList(filterList, false);
		
		GameObject detailPanel = commonScreenObject.findChild(currDetailObj, "Research_root").gameObject;
		
		UILabel dishName = commonScreenObject.findChild(detailPanel, "Name_base/DishName").GetComponent<UILabel>();
		
		UILabel durationLabel = commonScreenObject.findChild(detailPanel, "Duration").GetComponent<UILabel>();

		UISprite phaseIcon = commonScreenObject.findChild(detailPanel, "ItemPanel/PhaseIcon").GetComponent<UISprite>();

		Recipe displayRecipe = player.getRecipeByRefId(displayDish.getRecipeRefId());

		dishName.text = displayRecipe.getRecipeName();
		List<DayPhase> preferenceList = displayRecipe.getMealPreference();
		phaseIcon.gameObject.SetActive(true);
		if (preferenceList.Count == 0) {
			phaseIcon.gameObject.SetActive(false);	
		}
		else if (preferenceList.Count == 2) {
			phaseIcon.spriteName = "lunchdinner-icon";
		} else {
			switch (preferenceList[0]) {
			case DayPhase.Lunch:
				phaseIcon.spriteName = "lunch-icon";
				break;
			case DayPhase.Dinner:
				phaseIcon.spriteName = "dinner-icon";
				break;
			}
		}
		
		GameObject itemRoot = commonScreenObject.findChild(detailPanel, "ItemPanel/ModelRoot").gameObject;
		
		UILabel timeBonusLabel = commonScreenObject.findChild(detailPanel, "TimeBonus").GetComponent<UILabel>();
		int baseResearchTime = displayRecipe.getResearchTime();
		int changeValue = 0;

		int primaryIngCount = 0;
		// Primary and quality counts are read from displayDish at call time, so this reflects its
		// current ingredient state.
		Dictionary<int, Hashtable> ingList = displayDish.getIngredientList();
		foreach (Hashtable ing in ingList.Values) {
			if (gameData.getIngredientByRefId(ing["refId"].ToString()).getIngredientType() == "PRIMARY") {
				primaryIngCount++;
			}
		}
		
		baseResearchTime = Mathf.CeilToInt(baseResearchTime + (primaryIngCount * 0.2f * baseResearchTime));
		
		int highCount = displayDish.getIngredientQualityCount(IngredientQuality.High);
		int midCount = displayDish.getIngredientQualityCount(IngredientQuality.Mid);
		int lowCount = displayDish.getIngredientQualityCount(IngredientQuality.Low);
		// The same formula as in showLabV2RecipeDetails; the two copies have to change together or
		// the shown times will disagree.
		researchTime = baseResearchTime;
		
		if (highCount != lowCount) {
			float comparisonValue = (highCount-lowCount) * -1 * 0.2f;
			if (comparisonValue > 0) {
				changeValue = Mathf.CeilToInt(researchTime * comparisonValue);
			} else {
				changeValue = Mathf.FloorToInt(researchTime * comparisonValue);
			}
			researchTime += changeValue;
		}
		
		float facilityResearchTime = player.getFacilityByFacilityType(FacilityType.Laboratory).getChoiceEventEffect("RESEARCH_TIME");
		if (facilityResearchTime > 0) {
			changeValue = Mathf.CeilToInt(researchTime * facilityResearchTime);
		} else {
			changeValue = Mathf.FloorToInt(researchTime * facilityResearchTime);
		}
		researchTime += changeValue;
		
		durationLabel.text = researchTime.ToString();
		
		changeValue = researchTime - baseResearchTime;
		
		timeBonusLabel.gameObject.SetActive(true);
		if (changeValue < 0) {
			timeBonusLabel.text = "(" + changeValue.ToString() + " )";
			timeBonusLabel.color = Color.cyan;
		} else if (changeValue > 0) {
			timeBonusLabel.text = "(+" + changeValue.ToString() + " )";
			timeBonusLabel.color = Color.red;
		} else {
			timeBonusLabel.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Checks run in order and the first failing one hides the research button and shows its
	/// warning; the button shows only when all pass.
	/// </summary>
	public void updateLabQualityCheck() {
		PlayerV3 player = game.getPlayer();
		
		GameObject detailPanel = commonScreenObject.findChild(currDetailObj, "Research_root").gameObject;
		UIButton createButton = commonScreenObject.findChild(detailPanel, "Kitchen_button").GetComponent<UIButton>();
		UILabel warningText = commonScreenObject.findChild(detailPanel, "WarningLabel").GetComponent<UILabel>();
		
		// Both INCOMPLETE and INSUFFICIENT results below show the same not-enough-ingredients
		// warning.
		string checkString = checkQualityList();

		int secondaryCount = commonScreenObject.findChild(detailPanel, "Secondary_root").transform.childCount;
		
		// More secondary ingredient entries than the laboratory's SEC_SLOT_NUMBER effect allows
		// asks for a facility upgrade.
		if (secondaryCount > player.getFacilityByFacilityType(FacilityType.Laboratory).getEffectByKey("SEC_SLOT_NUMBER")) {
			createButton.gameObject.SetActive(false);
			warningText.gameObject.SetActive(true);
			warningText.text = gameData.getTextByRefId("facilityUpgradeWarningText");
		}  else if (checkString == "INCOMPLETE") {
			createButton.gameObject.SetActive(false);
			warningText.gameObject.SetActive(true);
			warningText.text = gameData.getTextByRefId("notEnoughIngWarningText");
		}  else if (checkString == "INSUFFICIENT") {
			createButton.gameObject.SetActive(false);
			warningText.gameObject.SetActive(true);
			warningText.text = gameData.getTextByRefId("notEnoughIngWarningText");
		} else if (player.getCurrentResearch().getRecipeRefId() != "") {
			createButton.gameObject.SetActive(false);
			warningText.gameObject.SetActive(true);
			warningText.text = gameData.getTextByRefId("researchOngoingWarningText");
		} else {
			createButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("research");
			createButton.gameObject.SetActive(true);
			warningText.gameObject.SetActive(false);
		}
	}

//======================= Bar Utility Functions =======================

	public void showBar() {
		closeInfoWindow();
		currInfoObj = Instantiate(baseSideMenuTopObj) as GameObject;
		currInfoObj.name = "BarObj";
		currInfoObj.transform.parent = commonScreenObject.findChild(this.gameObject, "SideMenu_root").transform;
		currInfoObj.transform.localScale = Vector3.one;
		currInfoObj.transform.localPosition = Vector3.zero;
		CommonAPI.ReplaceAllFonts(currInfoObj);

		GameObject s = commonScreenObject.findChild(currInfoObj, "Bottom_root").gameObject;
		// currDetailObj becomes the bar bottom panel for this view.
		currDetailObj = commonScreenObject.createPrefab(s, "Bar_Bottom_bg", "Prefabs/V3/SideMenu/BarBottomObj");
		commonScreenObject.tweenPosition(currInfoObj.GetComponent<TweenPosition>(), new Vector3(-500, 0, 0), Vector3.zero, 0.4f, 0, UITweener.Style.Once);
		
		// The bar opens under the display key BAR.
		openInfoWindow("BAR");
		setTopMenuAssets();
		
		//highlight barButton
		barButton.normalSprite = "bar-buttonactive";
		
		showBarInfo();
	}
	
	public void showBarInfo() {
		UILabel kitchenTitle = commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/Title_base/Kitchen_title").GetComponent<UILabel>();
		kitchenTitle.text = gameData.getTextByRefId("barTitle");

		UIButton refreshButton = commonScreenObject.findChild(currInfoObj, "Refresh_button").GetComponent<UIButton>();
		refreshButton.isEnabled = false;
		
		// The bar view hides the filter controls entirely.
		commonScreenObject.findChild(currInfoObj, "Filter_root").gameObject.SetActive(false);
		
		//setup tabList
		tabList = new Dictionary<int, string>();
		setTabList(1);
	}

	/// <summary>
	/// With no meter animation running this starts one, which does the calculation itself;
	/// otherwise it only adds to drinksGained and barRemainder, which the running loop picks up.
	/// </summary>
	public void AddBarFavor(int favorAmount) {
		if (barAnim == null) {
			StartCoroutine (AddBarFavorAnim (favorAmount));
		} else {
			AddBarFavorCalc (favorAmount);
		}
	}

	void AddBarFavorCalc( int favorAmount) {
		PlayerV3 player = game.getPlayer();
		
		//original do not touch
		favorAmount = Mathf.FloorToInt (2f + Mathf.Pow (favorAmount * 0.3f, 0.6f));
		
		// Uses the favor stored before this gain: stored 8 plus 3 with 5 required gives 11, so 2
		// drinks and a remainder of 0.2.
		int favorTemp = player.getBarFavor() + favorAmount;
		int favorRequired = player.getFacilityByFacilityType(FacilityType.Bar).getEffectByKey("FAVOR");
		
		drinksGained += Mathf.FloorToInt ((float)favorTemp / (float)favorRequired);
		
		// barRemainder is replaced, not added, while drinksGained accumulates across calls.
		barRemainder = (float)(favorTemp % favorRequired)/(float)favorRequired;

		// Stored only after the sums above, which need the value from before this gain.
		player.addBarFavor(favorAmount);
	}

	/// <summary>
	/// Each pending drink fills the meter to full, empties it, counts down and plays particles;
	/// once no drinks remain the meter fills to the remainder.
	/// </summary>
	IEnumerator AddBarFavorAnim(int favorAmount) {
		PlayerV3 player = game.getPlayer();
		UISprite baaleyMeter = commonScreenObject.findChild (currInfoObj, "BaaleyMeter").GetComponent<UISprite>();
		UILabel baaleyCountText = commonScreenObject.findChild (currInfoObj, "BaaleyCount/BaaleyCount_label").GetComponent<UILabel>();
		float animSpeed = 3.5f;
		
		audioController.playBarLoopAudio();
		AddBarFavorCalc (favorAmount);
		while (drinksGained > 0 || barRemainder > 0) {
			if (drinksGained > 0) {
				// Only the last pending drink's fill clears barAnim and stops the loop audio when
				// it ends.
				bool resetAfter = drinksGained <= 1;
				yield return barAnim = StartCoroutine (PlayBaaleyMeterAnim (baaleyMeter, 1, animSpeed, resetAfter));
				// Emptied after each full fill so the next fill starts from zero.
				baaleyMeter.fillAmount = 0;
				
				drinksGained--;
				
				// Shows owned drinks minus those still pending: owning 7 with 2 pending shows 6
				// after the first one finishes.
				baaleyCountText.text = (player.getOwnedVovka() - drinksGained).ToString ();
				PlayBaaleyParticles ();
			}
			else {
				// The remainder fill is held in barAnim until it ends, so favor arriving during it
				// joins this loop; favor arriving after it starts a new coroutine.
				float remainderTarget = barRemainder;
				barRemainder = 0;
				yield return barAnim = StartCoroutine (PlayBaaleyMeterAnim (baaleyMeter, remainderTarget, animSpeed, true));
			}
		}
	}
	
	/// <summary>
	/// Moves the fill toward the target by animSpeed times the frame time each frame and snaps it
	/// once within 0.01; a fill already at or above the target skips the loop and is set straight
	/// to it.
	/// </summary>
	IEnumerator PlayBaaleyMeterAnim(UISprite baaleyMeter, float baaleyValue, float animSpeed, bool resetAfter = true) {
		float currValue = baaleyMeter.fillAmount;
		while (currValue < baaleyValue) {
			currValue = Mathf.Lerp (currValue, baaleyValue, animSpeed * Time.deltaTime);
			if (baaleyValue - currValue <= 0.01f) {
				currValue = baaleyValue;
			}
			baaleyMeter.fillAmount = currValue;
			yield return null;
		}
		
		baaleyMeter.fillAmount = baaleyValue;
		if (resetAfter) {
			// Clearing barAnim lets the next AddBarFavor call start a new coroutine.
			barAnim = null;
			audioController.stopBarLoopAudio();
		}
	}

	public void PlayBaaleyParticles() {
		GameObject baaleyParticlesObj = commonScreenObject.findChild (currInfoObj, "BaaleyCount/baaleyParticles").gameObject;
		// The sparkle system is the first child of the first particle system, which is itself the
		// first child of baaleyParticles.
		ParticleSystem baaleyParticles = baaleyParticlesObj.transform.GetChild (0).GetComponent<ParticleSystem> ();
		ParticleSystem baaleySparkles = baaleyParticles.transform.GetChild (0).GetComponent<ParticleSystem> ();

		// Stopping before playing restarts both systems from the beginning for every drink.
		if (baaleyParticles.isPlaying) {
			baaleyParticles.Stop();
		}
		if (baaleySparkles.isPlaying) {
			baaleySparkles.Stop();
		}
		if (!baaleyParticles.isPlaying) {
			baaleyParticles.Play();
		}
		if (!baaleySparkles.isPlaying) {
			baaleySparkles.Play();
		}
		audioController.playBaaleyPlusAudio ();
	}

//======================= Dish Info Utility Functions =======================	
	
	public bool showDishMenu(DeityV3 aDeity) {
		string deityRefId = aDeity.getRefId();
		
		// Only a non-empty deity that differs from the one already shown rebuilds the panel;
		// otherwise nothing changes and false is returned.
		if (deityRefId != "" && deityRefId != currDeityRefId) {
			closeInfoWindow();
			currInfoObj = Instantiate(baseSideMenuTopObj) as GameObject;
			currInfoObj.name = "TributeObj";
			currInfoObj.transform.parent = commonScreenObject.findChild(this.gameObject, "SideMenu_root").transform;
			currInfoObj.transform.localScale = Vector3.one;
			currInfoObj.transform.localPosition = Vector3.zero;
			CommonAPI.ReplaceAllFonts(currInfoObj);

			GameObject s = commonScreenObject.findChild(currInfoObj, "Bottom_root").gameObject;
			// currDetailObj becomes the tribute bottom panel for this view.
			currDetailObj = commonScreenObject.createPrefab(s, "Tribute_Bottom_bg", "Prefabs/V3/SideMenu/TributeBottomObj");
			commonScreenObject.tweenPosition(currInfoObj.GetComponent<TweenPosition>(), new Vector3(-500, 0, 0), Vector3.zero, 0.4f, 0, UITweener.Style.Once);
			
			openInfoWindow("TRIBUTE");
			setTopMenuAssets();
			
			showDishInfo(aDeity);
			
			return true;
		}

		return false;
	}
	
	public void showDishInfo(DeityV3 aDeity) {
		PlayerV3 player = game.getPlayer();

		UILabel kitchenTitle = commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/Title_base/Kitchen_title").GetComponent<UILabel>();
		kitchenTitle.text = gameData.getTextByRefId("tributeTitle");

		UIButton refreshButton = commonScreenObject.findChild(currInfoObj, "Refresh_button").GetComponent<UIButton>();
		refreshButton.isEnabled = false;
		
		// Stored before CreateDishHighlightList, which looks the deity up through currDeityRefId.
		currDeityRefId = aDeity.getRefId();
		
		CreateDishHighlightList ();
		
		commonScreenObject.findChild(currInfoObj, "Filter_root").gameObject.SetActive(false);
		
		//setup tabList
		tabList = new Dictionary<int, string>();
		setTabList(1);
	}

	/// <summary>
	/// Rebuilds highlightDishIndexList as indices into getDishList(false, true), keeping those
	/// dishes for which checkOrder passes with toppingBonus; the list stays empty when the deity's
	/// ref id or order id is empty.
	/// </summary>
	void CreateDishHighlightList(int toppingBonus = 0) {
		List<Dish> dishList = game.getPlayer().getDishList(false, true);

		highlightDishIndexList.Clear ();
		
		DeityV3 deity = gameData.getDeityByRefId(currDeityRefId);
		DeityOrder reqOrder = deity.getOrder();
		
		for (int i = 0; i < dishList.Count; i++) {
			if (deity.getRefId() != "" && reqOrder.getDeityOrderId() != "") {
				if (checkOrder(reqOrder, dishList [i], toppingBonus)) {
					highlightDishIndexList.Add (i);
				}
			}
		}
	}
}
