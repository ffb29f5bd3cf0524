/*
 * Drives a side-menu panel that lists the player's dishes in pages of nine and shows the selected
 * dish's rank, meal-phase icon and 3D model. It also sets up the action button for either the
 * "TRIBUTE" (altar) display or the "BAR" display. showDishListPage fills the list slots from the
 * shared paging fields (listPage, pageItemNum, displayIndex) and then calls showDishDetails, which
 * reads those same fields, so the page must be set up before the details are drawn. In tribute
 * mode a topping strip is paged in fours by updateToppingDisplay; index 0 of the topping list is a
 * placeholder "none" entry, and the chosen topping's score bonus feeds checkOrder and addTopping.
 * The file also refreshes the shop notification icons and builds the station shop window and its
 * tabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class InfoRootV3Script : MonoBehaviour {

	/// <summary>
	/// Redraws the nine KitchenItem slots for the current listPage, adds the deity name or the bar
	/// meter depending on currDisplay, and finishes by redrawing the detail panel.
	/// </summary>
	public void showDishListPage() {
		PlayerV3 currPlayer = game.getPlayer();

		DeityV3 checkDeity = gameData.getDeityByRefId(currDeityRefId);

		// showDishDetails, checkHasDish and getSelectedDish call getDishList with the same
		// arguments, so displayIndex refers to the same list in each of them.
		List<Dish> dishList = currPlayer.getDishList(false,true);

		listItemNum = dishList.Count;
		// Page size is fixed at nine to match the slots KitchenItem_1 to KitchenItem_9; both
		// counts are set before the page-total check below.
		pageItemNum = 9;

		// With fewer than two pages there is nowhere to page to, so the prev/next buttons are
		// hidden.
		if(getListPageTotal() < 2) {
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PagePrev_button").gameObject.SetActive(false);
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PageNext_button").gameObject.SetActive(false);
		} else {
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PagePrev_button").gameObject.SetActive(true);
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PageNext_button").gameObject.SetActive(true);
		}

        // For example, listPage 2 gives startIndex 9, so the slots show dishes 9 to 17.
        // displayIndex moves to the first dish of the page, so changing pages selects that dish.
        int startIndex = (listPage-1)*pageItemNum;
        displayIndex = startIndex;

		for(int i = 0; i < pageItemNum; i ++){
			GameObject btnObj = commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1) ).gameObject;
            // Every slot's notification icon is hidden, whether or not it holds a dish.
            commonScreenObject.findChild(btnObj, "NotifIcon").GetComponent<UISprite>().alpha = 0f;

			// Slots past the end of the list are cleared and disabled; with 12 dishes on page 2,
			// slots 1 to 3 are filled and slots 4 to 9 are empty.
			if(startIndex+i < dishList.Count) {
				Dish currDish = dishList[startIndex + i];

                commonScreenObject.findChild(btnObj, "Slot_icon").GetComponent<UISprite>().spriteName = gameData.getRecipeByRefId(currDish.getRecipeRefId()).getAssetName();
                commonScreenObject.findChild(btnObj, "Slot_icon_mod").GetComponent<UISprite>().spriteName = string.Empty;
                // The invalid mark is cleared here; in tribute mode showDishDetails sets it again
                // per dish.
                commonScreenObject.findChild(btnObj, "Slot_icon_invalid").GetComponent<UISprite>().alpha = 0f;
                btnObj.GetComponent<UIButton>().isEnabled = true;

                commonScreenObject.findChild(btnObj, "None_img").gameObject.SetActive(false);

			} else {
                commonScreenObject.findChild(btnObj, "Slot_icon").GetComponent<UISprite>().spriteName = string.Empty;
                commonScreenObject.findChild(btnObj, "Slot_icon_mod").GetComponent<UISprite>().spriteName = string.Empty;
                btnObj.GetComponent<UIButton>().isEnabled = false;
                commonScreenObject.findChild(btnObj, "Slot_icon_invalid").GetComponent<UISprite>().alpha = 0f;
                commonScreenObject.findChild(btnObj, "None_img").gameObject.SetActive(true);

                // An empty slot gets the non-highlighted background for the current display, altar
                // style for tribute and item-box style otherwise.
                if (currDisplay == "TRIBUTE")
                {
                        btnObj.GetComponent<UIButton>().normalSprite = "altar-nonhighlight";
                } else
                {
                        btnObj.GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";
                }

            }
		}

        // Tribute mode resets currToppingIndex to 0, the "none" placeholder, so redrawing the list
        // always clears the topping choice. This happens before showDishDetails reads
        // currToppingIndex for the rank comparison.
        if(currDisplay == "TRIBUTE") {
            GameObject deityNameObj = commonScreenObject.findChild(currInfoObj, "DeityName").gameObject;

            deityNameObj.SetActive(true);

            commonScreenObject.findChild(deityNameObj, "DeityName_label").GetComponent<UILabel>().text = checkDeity.getName();

            currToppingIndex = 0;

            updateToppingDisplay();
        }

        if (currDisplay == "BAR")
        {
            GameObject barMeterObj = commonScreenObject.findChild(currInfoObj, "BaaleyMeter").gameObject;
            GameObject barCountObj = commonScreenObject.findChild(currInfoObj, "BaaleyCount").gameObject;

            barMeterObj.SetActive(true);
            barCountObj.SetActive(true);

            // Fill ratio is the bar favor divided by the Bar facility's FAVOR effect; for example,
            // 30 favor against an effect of 120 gives 0.25.
            float percent = (float)currPlayer.getBarFavor() / (float)currPlayer.getFacilityByFacilityType(FacilityType.Bar).getEffectByKey("FAVOR");


              // The meter coroutine and the count label are only started or set while barAnim is
              // null, so repeated calls while the handle is held don't start a second animation.
              if (barAnim == null) {
                barAnim = StartCoroutine(PlayBaaleyMeterAnim(barMeterObj.GetComponent<UISprite>(), percent, 3.5f, true));
                commonScreenObject.findChild(barCountObj, "BaaleyCount_label").GetComponent<UILabel>().text = currPlayer.getOwnedVovka().ToString();
            }
        }


		showDishDetails(true);
    }

    /// <summary>
    /// Redraws the detail panel for the dish at displayIndex: slot highlight, invalid marks, rank
    /// (with a topping comparison in tribute mode), meal-phase icon, action button and model. With
    /// no dishes it clears the panel instead.
    /// </summary>
    void showDishDetails(bool ui) {
		PlayerV3 currPlayer = game.getPlayer();

		// currDeity stays null outside tribute mode, which also turns off the invalid marking in
		// the slot loop below.
		DeityV3 currDeity = null;

		if(currDisplay == "TRIBUTE") {
			currDeity = gameData.getDeityByRefId(currDeityRefId);
		}

		List<Dish> dishList = currPlayer.getDishList(false,true);

		// Index 0 of this list is the "none" placeholder, so currToppingIndex 0 means no topping.
		List<StarchItem> toppingItemList = getPlayerToppingList();

        int startIndex = (listPage-1)*pageItemNum;

        UIButton presentButton = commonScreenObject.findChild(currDetailObj, "Kitchen_button").GetComponent<UIButton>();
        UILabel nameLabel = commonScreenObject.findChild(currDetailObj, "Name_base/DishName").GetComponent<UILabel>();
        UISprite phaseIcon = commonScreenObject.findChild(currDetailObj, "ItemPanel/PhaseIcon").GetComponent<UISprite>();
            
        GameObject itemModelRoot = commonScreenObject.findChild(currDetailObj, "ItemPanel/ModelRoot").gameObject;

        // The model's rotation tween restarts from its start on every redraw.
        itemModelRoot.GetComponent<TweenRotation>().ResetToBeginning();

        

        if(currDisplay == "TRIBUTE")
        {
			UISprite bgPanel = currDetailObj.GetComponent<UISprite>();
            
            // Once toppings are unlocked, the panel uses the tall sprite (height 374) and the
            // button moves down to -310 to make room for the topping strip. Otherwise the panel is
            // short (266), the button sits at -195 and the strip is hidden.
            if(currPlayer.checkLevel(gameData.getIntConstantByRefID("TOPPING_UNLOCK"))){
				
				bgPanel.spriteName = "altar-bottompanel";
				bgPanel.height = 374;
				
				presentButton.transform.localPosition = new Vector3(0, -310, 0);

				commonScreenObject.findChild(currDetailObj, "Topping_root").gameObject.SetActive(true);
				commonScreenObject.findChild(currDetailObj, "Topping_root/topping_label").GetComponent<UILabel>().text = gameData.getTextByRefId("addToppingText");

			} else {
				
				bgPanel.spriteName = "altar-bottompanelshort";
				bgPanel.height = 266;
				
				presentButton.transform.localPosition = new Vector3(0, -195, 0);
				commonScreenObject.findChild(currDetailObj, "Topping_root").gameObject.SetActive(false);

			}
            

        }

		if(dishList.Count > 0) {

			// Slot sprites are built by adding "-selected" or "-nonhighlight" to this base name.
			string normalSprite = "itembox";
			if(currDisplay == "TRIBUTE") {
				normalSprite = "altar";
			}

            for(int i = 0; i < pageItemNum; i ++){

                // The selected slot is displayIndex modulo the page size; for example,
                // displayIndex 11 with 9 per page highlights KitchenItem_3. This assumes
                // displayIndex lies on the current page.
                if (i == (displayIndex % pageItemNum) )
                {
                    commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1) ).GetComponent<UIButton>().normalSprite = normalSprite + "-selected";
                } else
                {
                    commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1) ).GetComponent<UIButton>().normalSprite = normalSprite + "-nonhighlight";
                }
                
				// In tribute mode, a dish whose absolute index is not in highlightDishIndexList
				// shows the invalid mark. Empty slots and other displays always have the mark
				// hidden.
				if(currDeity != null && startIndex+i < dishList.Count) {
					if(!highlightDishIndexList.Contains(startIndex + i))  {
						commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1) + "/Slot_icon_invalid" ).GetComponent<UISprite>().alpha = 1;
					}	
					else {
						commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1) + "/Slot_icon_invalid" ).GetComponent<UISprite>().alpha = 0;
					}
				
				}
				else {
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1) + "/Slot_icon_invalid" ).GetComponent<UISprite>().alpha = 0;
				}



			}

            // displayIndex indexes the whole dish list, not the page, and must be below
            // dishList.Count here.
            Dish currDish = dishList[displayIndex];
            Recipe currRecipe = gameData.getRecipeByRefId(currDish.getRecipeRefId());
            
            nameLabel.text = currDish.getDishName();

            // The base rank uses dishScore plus dishBonusScore; the topping bonus is worked out
            // separately for the comparison label.
            int dishScore = currDish.getDishScore();
            int dishBonusScore = currDish.getDishBonusScore();
            int toppingBonus = 0;

            if (currDisplay == "TRIBUTE") {

                GameObject rankRootObj = null;
                // The two-rank comparison view is used only when toppings are unlocked and a real
                // topping is chosen; index 0 is the "none" placeholder.
                if (currPlayer.checkLevel(gameData.getIntConstantByRefID("TOPPING_UNLOCK")) && currToppingIndex > 0)
                {
					commonScreenObject.findChild(currDetailObj, "Rank_base").gameObject.SetActive(false);
					rankRootObj = commonScreenObject.findChild(currDetailObj, "Rank_compare").gameObject;
					rankRootObj.SetActive(true);
                }
                else
                {
					commonScreenObject.findChild(currDetailObj, "Rank_compare").gameObject.SetActive(false);
					rankRootObj = commonScreenObject.findChild(currDetailObj, "Rank_base").gameObject;
					rankRootObj.SetActive(true);
                }
				
				UILabel windowDishRankLabel = commonScreenObject.findChild(rankRootObj, "DishRank").GetComponent<UILabel>();
				UILabel windowDishRankSuperLabel = commonScreenObject.findChild(windowDishRankLabel.gameObject, "DishRank_superscript").GetComponent<UILabel>();
				
				commonScreenObject.SetRankText(dishScore+dishBonusScore, windowDishRankLabel, windowDishRankSuperLabel);
				// The rank text chooses the colour set, and its "gradTop", "gradBot" and "effect"
				// entries are applied to both the label and its superscript.
				Dictionary<string, Color> colorDict = CommonAPI.convertRankToEffectColor(windowDishRankLabel.text);
				windowDishRankLabel.gradientTop = colorDict["gradTop"];
				windowDishRankLabel.gradientBottom = colorDict["gradBot"];
				windowDishRankLabel.effectColor = colorDict["effect"];
				windowDishRankSuperLabel.gradientTop = colorDict["gradTop"];
				windowDishRankSuperLabel.gradientBottom = colorDict["gradBot"];
				windowDishRankSuperLabel.effectColor = colorDict["effect"];
				
                if (currPlayer.checkLevel(gameData.getIntConstantByRefID("TOPPING_UNLOCK")) && currToppingIndex > 0)
                {
					UILabel windowToppingRankLabel = commonScreenObject.findChild(rankRootObj, "DishRankTopping").GetComponent<UILabel>();
					UILabel windowToppingRankSuperLabel = commonScreenObject.findChild(windowToppingRankLabel.gameObject, "DishRankTopping_superscript").GetComponent<UILabel>();
                     
					// currToppingIndex indexes the full topping list, not the current topping
					// page.
					StarchItem currTopping = toppingItemList[currToppingIndex];

                    if(currTopping.getEffectString() == "SCORE_ADD") {
                        // Only SCORE_ADD toppings change the score. For example, effect float 0.1
                        // on dishScore 45 with effect int 2 gives ceil(4.5) + 2 = 7. The bonus
                        // uses the base dishScore only, and other topping types leave toppingBonus
                        // at 0 and the topping label untouched.
                        toppingBonus = Mathf.CeilToInt(currTopping.getEffectFloat() * dishScore) + currTopping.getEffectInt();

						commonScreenObject.SetRankText(dishScore+dishBonusScore+toppingBonus, windowToppingRankLabel, windowToppingRankSuperLabel);
						Dictionary<string, Color> toppingColorDict = CommonAPI.convertRankToEffectColor(windowToppingRankLabel.text);
						windowToppingRankLabel.gradientTop = toppingColorDict["gradTop"];
						windowToppingRankLabel.gradientBottom = toppingColorDict["gradBot"];
						windowToppingRankLabel.effectColor = toppingColorDict["effect"];
						windowToppingRankSuperLabel.gradientTop = toppingColorDict["gradTop"];
						windowToppingRankSuperLabel.gradientBottom = toppingColorDict["gradBot"];
						windowToppingRankSuperLabel.effectColor = toppingColorDict["effect"];
                    }
                }
            } else
            {
				GameObject rankRootObj = commonScreenObject.findChild(currDetailObj, "Rank_base").gameObject;
				
				UILabel windowDishRankLabel = commonScreenObject.findChild(rankRootObj, "DishRank").GetComponent<UILabel>();
				UILabel windowDishRankSuperLabel = commonScreenObject.findChild(windowDishRankLabel.gameObject, "DishRank_superscript").GetComponent<UILabel>();
				
				commonScreenObject.SetRankText(dishScore+dishBonusScore, windowDishRankLabel, windowDishRankSuperLabel);
				Dictionary<string, Color> colorDict = CommonAPI.convertRankToEffectColor(windowDishRankLabel.text);
				windowDishRankLabel.gradientTop = colorDict["gradTop"];
				windowDishRankLabel.gradientBottom = colorDict["gradBot"];
				windowDishRankLabel.effectColor = colorDict["effect"];
				windowDishRankSuperLabel.gradientTop = colorDict["gradTop"];
				windowDishRankSuperLabel.gradientBottom = colorDict["gradBot"];
				windowDishRankSuperLabel.effectColor = colorDict["effect"];
            }
            
            // No preference hides the icon, two phases show the combined icon, and otherwise the
            // first entry chooses lunch or dinner. Any other value keeps the previous sprite.
            List<DayPhase> currPhase = currRecipe.getMealPreference();
            phaseIcon.gameObject.SetActive(true);

			if(currPhase.Count == 0) {
				phaseIcon.gameObject.SetActive(false);
			}
            else if(currPhase.Count == 2) {
                phaseIcon.spriteName = "lunchdinner-icon";
            } else {

                switch(currPhase[0]) {
                    case DayPhase.Lunch:
                        phaseIcon.spriteName = "lunch-icon";
                        break;
                    case DayPhase.Dinner:
                        phaseIcon.spriteName = "dinner-icon";
                        break;
                }
            }

			// The no-dish branch below may hide the button, so it is shown again once a dish
			// exists.
			if(!presentButton.gameObject.activeSelf) {
				presentButton.gameObject.SetActive(true);
			}

			switch(currDisplay){
				case "TRIBUTE":
					// currDeity was set at the top of the method for TRIBUTE, so it is not null
					// here.
					DeityOrder generatedOrder = currDeity.getOrder();

					// An empty order id means the deity has no active order, so the button is
					// disabled with the no-tribute text.
					if(generatedOrder.getDeityOrderId() != string.Empty) {
						string orderString = string.Empty;
						
						foreach(string key in generatedOrder.getOrderList().Keys) {
							orderString = orderString + key + ": " + generatedOrder.getOrderList()[key] + "\n";
						}

						// toppingBonus is passed in so that a SCORE_MIN requirement counts the
						// selected topping.
						if(checkOrder(generatedOrder, currDish, toppingBonus)) {
							presentButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("presentTributeText");
							presentButton.isEnabled = true;
						} else {
							presentButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("unsuitableTributeText");
							presentButton.isEnabled = false;
						}
					} else {
						presentButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("noTributeText");
						presentButton.isEnabled = false;
					}

				break;

				case "BAR":
					 // The bar's convert button is always enabled when a dish exists.
					 presentButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("convert");
					 presentButton.isEnabled = true;
				break;

			}


            // The old ItemModel is removed before a new one with the same name is created, so
            // findChild keeps finding a single current model.
            if(itemModelRoot.transform.childCount != 0) {
                commonScreenObject.destroyPrefabImmediate(commonScreenObject.findChild(itemModelRoot, "ItemModel").gameObject);
            }

            commonScreenObject.createPrefab(itemModelRoot, "ItemModel", "Models/Dishes/"+currRecipe.getAssetName());

            // Clearing the no-dish text undoes the empty-list branch of an earlier redraw.
            commonScreenObject.findChild(currDetailObj, "NoDish_label").GetComponent<UILabel>().text = string.Empty;

            commonScreenObject.findChild(currDetailObj, "Name_base").gameObject.SetActive(true);
            commonScreenObject.findChild(currDetailObj, "ItemPanel").gameObject.SetActive(true);

        } else {

            nameLabel.text = string.Empty;
			// Empty list: the name, rank, phase icon and model are all cleared.
			commonScreenObject.findChild(currDetailObj, "Rank_base").gameObject.SetActive(false);
            phaseIcon.gameObject.SetActive(false);

            if(commonScreenObject.findChild(currDetailObj, "ItemPanel/ModelRoot/ItemModel") != null) {
                commonScreenObject.destroyPrefabImmediate(commonScreenObject.findChild(currDetailObj, "ItemPanel/ModelRoot/ItemModel").gameObject);
            }

            if(currDisplay == "TRIBUTE") {

                // Tribute mode hides every direct child of the detail panel except NoDish_label
                // and Kitchen_button. The button moves to -250 or -195 depending on whether
                // toppings are unlocked.
                for(int i = 0; i < currDetailObj.transform.childCount; i ++){
                    GameObject childObj = currDetailObj.transform.GetChild(i).gameObject;

                    switch(childObj.name){

                        case "NoDish_label":
                            childObj.GetComponent<UILabel>().text = gameData.getTextByRefId("tributeNoDishText");
                            break;
                        case "Kitchen_button":

                            if(currPlayer.checkLevel(gameData.getIntConstantByRefID("TOPPING_UNLOCK"))) {
                                childObj.transform.localPosition = new Vector3(0, -250, 0);
                            } else {
                                childObj.transform.localPosition = new Vector3(0, -195, 0);
                            }
                            
                            break;
                        default:
                            childObj.SetActive(false);
                            break;
                    }
                }
                    
                // The button stays enabled in tribute mode with the no-dish button text even
                // though there is no dish.
                presentButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("tributeNoDishButton");
                presentButton.isEnabled = true;
                
                
            }
            else if(currDisplay == "BAR") {
                // Bar mode hides the button entirely and only shows the no-dish text.
                presentButton.gameObject.SetActive(false);

                commonScreenObject.findChild(currDetailObj, "NoDish_label").GetComponent<UILabel>().text = gameData.getTextByRefId("tributeNoDishText");

            }

        }
    }

    /// <summary>
    /// Returns true when the same dish list used by the page is non-empty, and logs the count.
    /// </summary>
    public bool checkHasDish() {
		PlayerV3 currPlayer = game.getPlayer();
		
		List<Dish> dishList = currPlayer.getDishList(false,true);

        CommonAPI.debug("checkHasDish " + dishList.Count );
		if(dishList.Count > 0) {
			return true;
		}
		
		return false;
    }

    /// <summary>
    /// Each key in the order list is one requirement, and the dish fails at the first one it
    /// doesn't meet; unknown keys are ignored. A dish with an empty id passes without any check.
    /// For example, SCORE_MIN 100 against a total score of 90 plus a topping bonus of 12 (102)
    /// passes.
    /// </summary>
    public bool checkOrder(DeityOrder deityOrder, Dish checkDish, int toppingBonus) {
		if(checkDish.getDishId() != string.Empty) {
			foreach(string key in deityOrder.getOrderList().Keys) {
				switch(key){
					case "INGREDIENT":
						Recipe recipe1 = gameData.getRecipeByRefId(checkDish.getRecipeRefId());

						if(!recipe1.checkContainsIngredient(deityOrder.getOrderString(key))) {
							return false;
						}
						break;
					case "DISH":
						if(deityOrder.getOrderString(key)!= checkDish.getRecipeRefId()) {
							return false;
						}
						break;
					case "SCORE_MIN":
						if(deityOrder.getOrderInt(key) > checkDish.getTotalDishScore() + toppingBonus) {
							return false;
						}
						break;
					case "INGREDIENT_COUNT":
						Recipe recipe2 = gameData.getRecipeByRefId(checkDish.getRecipeRefId());
						// INGREDIENT_COUNT is a minimum: the recipe needs at least the ordered
						// number of ingredients.
						if(recipe2.getIngredientCount() < deityOrder.getOrderInt(key)) {
							return false;
						}
						break;
				}
			}
		}


		return true;
    }

    /// <summary>
    /// Returns the dish at displayIndex, or a new Dish when the list is empty, so callers never get
    /// null from here.
    /// </summary>
    public Dish getSelectedDish() {
		PlayerV3 currPlayer = game.getPlayer();
		List<Dish> dishList = currPlayer.getDishList(false,true);
 
        if(dishList.Count > 0)  {
            return dishList[displayIndex];
        }

        return new Dish();
    }

    /// <summary>
    /// Looks up the deity again from currDeityRefId on each call.
    /// </summary>
    public DeityV3 getSelectedDeity() {
		DeityV3 currDeity = gameData.getDeityByRefId(currDeityRefId);
		return currDeity;
    }

    /// <summary>
    /// In tribute mode, disables every UIButton under Topping_bg, including the page arrows. It
    /// does nothing when no detail panel exists.
    /// </summary>
    private void disabelAllToppings(){
        if (currDetailObj != null)
        {
            switch (currDisplay)
            {
                case "TRIBUTE":

                    foreach (UIButton button in commonScreenObject.findChild(currDetailObj, "Topping_root/Topping_bg").GetComponentsInChildren<UIButton>())
                    {
                        button.isEnabled = false;
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Enables every topping button, then calls updateToppingDisplay, which disables empty slots
    /// and single-page arrows again.
    /// </summary>
    private void enableAllToppings(){
        if(currDetailObj != null)
        {
            switch (currDisplay)
            {
                case "TRIBUTE":

                    foreach (UIButton button in commonScreenObject.findChild(currDetailObj, "Topping_root/Topping_bg").GetComponentsInChildren<UIButton>())
                    {
                        button.isEnabled = true;
                    }

                    break;
            }

            updateToppingDisplay();
        }
    }

	/// <summary>
	/// Draws the topping strip in pages of four. Only tribute mode assigns toppingRoot; everything
	/// below looks up children under it.
	/// </summary>
	private void updateToppingDisplay() {

		PlayerV3 currPlayer = game.getPlayer();
		
		List<StarchItem> toppingItemList = getPlayerToppingList();

        toppingRoot = null;
			
		listToppingItemNum = toppingItemList.Count;
			
		if(currDisplay == "TRIBUTE") {
			toppingRoot = commonScreenObject.findChild(currDetailObj, "Topping_root").gameObject;
		}

		// Four per page, matching ToppingButton_1 to ToppingButton_4.
		pageToppingItemNum = 4;
			
		// The page arrows are disabled rather than hidden when there is only one topping page.
		if(getToppingListPageTotal() < 2) {
			commonScreenObject.findChild(toppingRoot, "Topping_bg/ToppingPagePrev_button").GetComponent<UIButton>().isEnabled = false;
			commonScreenObject.findChild(toppingRoot, "Topping_bg/ToppingPageNext_button").GetComponent<UIButton>().isEnabled = false;
		} else {
			commonScreenObject.findChild(toppingRoot, "Topping_bg/ToppingPagePrev_button").GetComponent<UIButton>().isEnabled = true;
			commonScreenObject.findChild(toppingRoot, "Topping_bg/ToppingPageNext_button").GetComponent<UIButton>().isEnabled = true;
		}
			
		// For example, listToppingPage 2 gives startIndex 4, so the buttons show toppings 4 to 7.
		int startIndex = (listToppingPage-1)*pageToppingItemNum;
			
		for(int i = 0; i < pageToppingItemNum; i ++) {
			GameObject btnObj = commonScreenObject.findChild(toppingRoot, "Topping_bg/ToppingButton_" + (i+1)).gameObject;
			UISprite itemSprite = commonScreenObject.findChild(btnObj,"Topping_sprite").GetComponent<UISprite>();
			UILabel itemLabel = commonScreenObject.findChild(btnObj,"Topping_label").GetComponent<UILabel>();
			UILabel itemAmt = commonScreenObject.findChild(btnObj,"Topping_amt").GetComponent<UILabel>();
			UISprite itemNotifIcon = commonScreenObject.findChild(btnObj, "NotifIcon").GetComponent<UISprite>();

			if(startIndex+i < toppingItemList.Count) {
				StarchItem currItem = toppingItemList[startIndex + i];
				btnObj.GetComponent<UIButton>().isEnabled = true;
				// "-999" is the id of the placeholder from getPlayerToppingList; it shows the
				// "none" text with no sprite and no count.
				if(currItem.getStarchItemRefId() != "-999") {

                    // A topping still flagged as new in the shop gets its notification icon, and
                    // its first-owned flag is cleared.
                    if (currPlayer.checkNewShopItem(currItem.getStarchItemRefId(), "STARCHITEM-TOPPING"))
                    {
                        itemNotifIcon.alpha = 1;
                        currItem.setFirstOwned(false);
                    } else
                    {
                        itemNotifIcon.alpha = 0;
                    }

                    itemSprite.alpha = 1;
					itemSprite.spriteName = currItem.getAssetName();
					itemLabel.text = string.Empty;
					itemAmt.text = currItem.getOwnCount().ToString();
				} else {
					itemSprite.alpha = 0;
                    itemNotifIcon.alpha = 0;
					itemLabel.text = gameData.getTextByRefId("none");
					itemAmt.text = string.Empty;
				}
			
			} else {
				btnObj.GetComponent<UIButton>().isEnabled = false;
				itemSprite.alpha = 1;
				itemSprite.spriteName = "altar-tributecross";
				itemLabel.text = string.Empty;
				itemAmt.text = string.Empty;
                itemNotifIcon.alpha = 0;
			}
		}

		if(toppingItemList.Count > 0) {
			for(int i = 0; i < pageToppingItemNum; i ++) {
				// The selected button is currToppingIndex modulo 4; for example, index 5
				// highlights ToppingButton_2. The selected topping's new-item mark is removed, and
				// this uses currToppingIndex directly, whichever page is shown.
				if(i == (currToppingIndex % pageToppingItemNum) ) {
					commonScreenObject.findChild(toppingRoot, "Topping_bg/ToppingButton_" + (i+1)).GetComponent<UIButton>().normalSprite = "altar-selected";
                    commonScreenObject.findChild(toppingRoot, "Topping_bg/ToppingButton_" + (i + 1) + "/NotifIcon").GetComponent<UISprite>().alpha = 0;
					currPlayer.removeNewShopItem(toppingItemList[currToppingIndex].getStarchItemRefId(), "STARCHITEM-TOPPING");
                }
				else {
					commonScreenObject.findChild(toppingRoot, "Topping_bg/ToppingButton_" + (i+1)).GetComponent<UIButton>().normalSprite = "altar-nonhighlight";
				}
			}
		}

		
	}
	
	/// <summary>
	/// Builds the topping list with the "-999" placeholder at index 0 and the toppings for the
	/// current level after it. Its count is always one more than the number of toppings.
	/// </summary>
	private List<StarchItem> getPlayerToppingList() {
		List<StarchItem> starchItemList = new List<StarchItem>();
		starchItemList.Add(new StarchItem("-999", "None", string.Empty, string.Empty, "TOPPING", 0, string.Empty, string.Empty, 0f, 0, 0));

		foreach(StarchItem si in gameData.getStarchItemListByType("TOPPING",game.getPlayer().getCurrentLevel().getLevelIndex(),true, false)) {
				starchItemList.Add(si);
		}
				
		return starchItemList;
	}

    /// <summary>
    /// True if any topping for the current level still has its first-owned flag set; the
    /// placeholder is not checked.
    /// </summary>
    private bool checkHasFirstOwnTopping(){
        foreach (StarchItem si in gameData.getStarchItemListByType("TOPPING", game.getPlayer().getCurrentLevel().getLevelIndex(), true, false))
        {
            if (si.checkFirstOwned())
            {
                return true;
            }
        }

        return false;
    }
	
	/// <summary>
	/// Returns the selected topping, or a new StarchItem when currToppingIndex is out of range.
	/// </summary>
	public StarchItem getCurrentTopping() {
		List<StarchItem> starchItemList = getPlayerToppingList();
		
		if(currToppingIndex > -1 && currToppingIndex < starchItemList.Count) {
			return starchItemList[currToppingIndex];
		}
		
		return new StarchItem();
	}

    /// <summary>
    /// aIndex is the 1-based button number on the current page; for example, page 2, button 3 gives
    /// index 4 + 2 = 6. The range check is on currToppingIndex.
    /// </summary>
    public StarchItem getToppingByIndex(int aIndex)
    {
        List<StarchItem> starchItemList = getPlayerToppingList();

        int startIndex = (listToppingPage - 1) * pageToppingItemNum;

        if (currToppingIndex > -1 && currToppingIndex < starchItemList.Count)
        {
            return starchItemList[startIndex + (aIndex-1)];
        }

        return new StarchItem();
    }
	
	/// <summary>
	/// Uses one of the selected topping through tryUseItem. On success it adds ceil(effectFloat ×
	/// total dish score) + effectInt to the selected dish's bonus; for example, 0.2 × 53 gives
	/// ceil(10.6) = 11. If the index is out of range or the item can't be used, it returns a new
	/// StarchItem.
	/// </summary>
	public StarchItem addTopping() {
		List<StarchItem> starchItemList = getPlayerToppingList();
		
		if(currToppingIndex > -1 && currToppingIndex < starchItemList.Count) {
			StarchItem currTopping = starchItemList[currToppingIndex];
			
			if(currTopping.tryUseItem(1, false, true)) {
				Dish currDish = getSelectedDish();
				
				int dishScore = currDish.getTotalDishScore();
				
				// This bonus is based on getTotalDishScore, while the preview in showDishDetails
				// uses the base dishScore.
				int addTotalBonus = Mathf.CeilToInt(currTopping.getEffectFloat() * dishScore) + currTopping.getEffectInt();
				
				currDish.addDishBonusScore(addTotalBonus);
				
				return currTopping;
			}
		}
		
		return new StarchItem();
	}

    /// <summary>
    /// Returns the tab key for currTabIndex from the tabList built in showStationShopMenu, such as
    /// "STATIONS" or "FACILITIES".
    /// </summary>
    public string getShopItemState() {
        return tabList[currTabIndex];
    }

    /// <summary>
    /// The shop button's notification shows only once the favor shop stage is completed and either
    /// stations or facilities have new items.
    /// </summary>
    public void UpdateShopNotif() {

        bool stationExistNewItem = game.getPlayer().hasNewShopItemsInCategory("STATION");
        bool facilityExistNewItem = game.getPlayer().hasNewShopItemsInCategory("FACILITY");

        if (game.getPlayer().checkStageCompleted(gameData.getConstantByRefID("FAVORSHOP_UNLOCK")))
        { 
            if (stationExistNewItem || facilityExistNewItem)
            {
                commonScreenObject.findChild(shopButton.gameObject, "NotifIcon").GetComponent<UISprite>().alpha = 1;
            } else
            {
                commonScreenObject.findChild(shopButton.gameObject, "NotifIcon").GetComponent<UISprite>().alpha = 0;
            }
        } else
        {
            commonScreenObject.findChild(shopButton.gameObject, "NotifIcon").GetComponent<UISprite>().alpha = 0;
        }        
    }

    /// <summary>
    /// Sets the per-tab notification icons and the shop button icon. Unlike UpdateShopNotif, this
    /// does not check the favor-shop stage.
    /// </summary>
    public void UpdateShopTabs() {

        GameObject tabRootObj = commonScreenObject.findChild(currInfoObj, "Tab_root").gameObject;

        UISprite stationExistNewObj = commonScreenObject.findChild(tabRootObj, "SideMenuTabItem_1/NotifIcon").GetComponent<UISprite>();

        UISprite facilityExistNewObj = null;

        // The facility tab icon is only looked up once facilities are unlocked, matching the tabs
        // that showStationShopMenu creates.
        if (game.getPlayer().checkLevel(gameData.getIntConstantByRefID("FACILITY_UNLOCK")))
        {
            facilityExistNewObj = commonScreenObject.findChild(tabRootObj, "SideMenuTabItem_2/NotifIcon").GetComponent<UISprite>();
        }

        bool stationExistNewItem = game.getPlayer().hasNewShopItemsInCategory("STATION");
        bool facilityExistNewItem = game.getPlayer().hasNewShopItemsInCategory("FACILITY");

        if (stationExistNewItem || facilityExistNewItem)
        {
            commonScreenObject.findChild(shopButton.gameObject, "NotifIcon").GetComponent<UISprite>().alpha = 1;
            
            if (stationExistNewItem)
            {
                stationExistNewObj.alpha = 1;
            }
            else
            {
                stationExistNewObj.alpha = 0;
            }

            if (facilityExistNewObj != null)
            {
                if (facilityExistNewItem)
                {
                    facilityExistNewObj.alpha = 1;
                }
                else
                {
                    facilityExistNewObj.alpha = 0;
                }
            }
        }
        else
        {
            commonScreenObject.findChild(shopButton.gameObject, "NotifIcon").GetComponent<UISprite>().alpha = 0;
            stationExistNewObj.alpha = 0;

            if (facilityExistNewObj != null)
            {
                facilityExistNewObj.alpha = 0;
            }
       }
    }


    /// <summary>
    /// Opens the station shop. It closes the current window, creates a new side menu from the
    /// template under SideMenu_root, adds the shop bottom panel as currDetailObj, and slides the
    /// menu in from x = -500 over 0.4 seconds. currInfoObj must exist before showStationShopMenu
    /// fills it.
    /// </summary>
    public void showStationShop() {

        closeInfoWindow();
        currInfoObj = GameObject.Instantiate(baseSideMenuTopObj) as GameObject;
        currInfoObj.name = "StationShopObj";
        currInfoObj.transform.parent = commonScreenObject.findChild(gameObject, "SideMenu_root").transform;
        currInfoObj.transform.localScale = Vector3.one;
        currInfoObj.transform.localPosition = Vector3.zero;
        // Fonts are replaced before the bottom panel is added, so this call only covers the
        // template part.
        CommonAPI.ReplaceAllFonts(currInfoObj);


        currDetailObj = commonScreenObject.createPrefab(commonScreenObject.findChild(currInfoObj, "Bottom_root").gameObject, "Shop_Bottom_bg", "Prefabs/V3/SideMenu/ShopBottomObj");

        commonScreenObject.tweenPosition(currInfoObj.GetComponent<TweenPosition>(), new Vector3(-500, 0, 0), Vector3.zero, 0.4f, 0, UITweener.Style.Once, null, string.Empty, true);

        openInfoWindow("STATION_SHOP");

        setTopMenuAssets();

        shopButton.normalSprite = "shop-buttonactive";
		
        showStationShopMenu();

    }

    public void showStationShopMenu() {

		UILabel winTitle = commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/Title_base/Kitchen_title").GetComponent<UILabel>();
        winTitle.text = gameData.getTextByRefId("shopTitle");
		UIButton winRefreshDishBtn = commonScreenObject.findChild(currInfoObj, "Refresh_button").GetComponent<UIButton>();

		// The shop reuses the side-menu template, whose refresh button and filter have no use
		// here.
		winRefreshDishBtn.isEnabled = false;

		commonScreenObject.findChild(currInfoObj, "Filter_root").gameObject.SetActive(false);

        // The tab dictionaries are rebuilt on every call, with matching keys for key and text; key
        // 2 is added only once facilities are unlocked.
        tabList = new Dictionary<int, string>();

        tabTextList = new Dictionary<int, string>();

        tabList.Add(1, "STATIONS");
        tabTextList.Add(1, gameData.getTextByRefId("stations"));

        if (game.getPlayer().checkLevel(gameData.getIntConstantByRefID("FACILITY_UNLOCK")))
        {
            tabList.Add(2, "FACILITIES");
            tabTextList.Add(2, gameData.getTextByRefId("facilities"));
        }

        // The first tab is selected before UpdateShopTabs runs, since that method looks up the tab
        // objects under Tab_root.
        setTabList(1);
        UpdateShopTabs();

    }

   


}
