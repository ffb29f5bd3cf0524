/*
 * Drives the shop-facility detail view and the inventory side menu. The inventory side menu has
 * three tabs: stations, power ups and boosts. Each show method reads the player's lists, fills
 * nine list slots for the current page and then fills the bottom detail panel for the selected
 * entry. The methods share the fields displayIndex, listPage, pageItemNum, listItemNum, tabList,
 * currTabIndex, currInfoObj and currDetailObj, so the list page must be built before its detail
 * method runs. Selecting an entry clears its "new item" flag on the player, and the notification
 * refreshers then update the tab and button badges.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class InfoRootV3Script : MonoBehaviour {
	
	// ~~~~~~~~~~~~~~~~~~~
	// Facility Related
	// ~~~~~~~~~~~~~~~~~~~
	
	private void showFacilityDetails()
	{
		PlayerV3 player = game.getPlayer();
		List<string> facilityList = player.getCurrentLevel().getShopFacilityList();
		Dictionary<string, Facility> currFacilityList = gameData.getFacilityListByRefId(facilityList);
		
		// The station and module panels share the same bottom object, so the station panel is
		// hidden before the module panel is shown.
		GameObject stationObj = commonScreenObject.findChild(currDetailObj, "StationDisplay_root").gameObject;
		stationObj.SetActive(false);
		GameObject moduleObj = commonScreenObject.findChild(currDetailObj, "ModuleDisplay_root").gameObject;
		moduleObj.SetActive(true);
		
		currDetailObj.GetComponent<UISprite>().spriteName = "shop-bottom";
		
		UIButton buyButton = commonScreenObject.findChild(currDetailObj, "Kitchen_button").GetComponent<UIButton>();
		UILabel noItemsLabel = commonScreenObject.findChild(currDetailObj, "NoItem_label").GetComponent<UILabel>();
		
		UILabel moduleName = commonScreenObject.findChild(moduleObj, "Name_base/ItemName").GetComponent<UILabel>();
		UILabel moduleDesc = commonScreenObject.findChild(moduleObj, "Item_desc").GetComponent<UILabel>();
		UILabel buttonLabel = commonScreenObject.findChild(buyButton.gameObject, "Kitchen_label").GetComponent<UILabel>();
		UILabel starchLabel = commonScreenObject.findChild(buyButton.gameObject, "FavorIcon/Favor").GetComponent<UILabel>();
		
		UISprite moduleImage = commonScreenObject.findChild(moduleObj, "Module_image").GetComponent<UISprite>();
		
		// The index must be in range and its ref id must resolve in the lookup; otherwise one of
		// the two fallback branches below runs.
		if(currFacilityList.Count>0 && displayIndex < facilityList.Count && currFacilityList.ContainsKey(facilityList[displayIndex]))
		{
			for (int i = 0; i < pageItemNum; i++)
			{
				// The slot index is displayIndex modulo the page size. For example, with 9 per
				// page and displayIndex 11, slot 2 (KitchenItem_3) is highlighted.
				if (i == (displayIndex % pageItemNum)) {
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1)).GetComponent<UIButton>().normalSprite = "itembox-selected";	
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1) + "/NotifIcon").GetComponent<UISprite>().alpha = 0;
					// Viewing an item clears its "new" flag, so the notification refreshes at the
					// end of the method no longer count it.
					player.removeNewShopItem(facilityList[displayIndex], "FACILITY");
				}
				else
				{
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1)).GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";	
				}
			}
			
			Facility currFacility = currFacilityList[facilityList[displayIndex]];
			
			moduleName.text = currFacility.getName();
			moduleDesc.text = currFacility.getDesc();
			moduleImage.spriteName = currFacility.getAssetName();
			

			starchLabel.text = currFacility.getPrice().ToString();
			buyButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("buy");
			
			buyButton.disabledColor = Color.gray;
			
			// An owned facility gets a disabled button reading "purchased", with the price icon
			// hidden.
			if(player.hasFacility(currFacility))
			{
				buyButton.isEnabled = false;

				// The label is moved right to centre the shorter text once the price icon is gone.
				// Chinese text uses 40 instead of 72.
				float labelOffset = 72f;

				if(Constants.LANGUAGE == LanguageType.kLanguageTypeTradChinese || Constants.LANGUAGE == LanguageType.kLanguageTypeSimChinese)
				{
					labelOffset = 40f;
				}

				buttonLabel.transform.localPosition = new Vector3(labelOffset, buttonLabel.transform.localPosition.y, buttonLabel.transform.localPosition.z);

				buttonLabel.text = gameData.getTextByRefId("purchased");
				starchLabel.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				buyButton.isEnabled = true;

				// The label goes back to its position beside the visible price icon.
				buttonLabel.transform.localPosition = new Vector3(-21.8f, buttonLabel.transform.localPosition.y, buttonLabel.transform.localPosition.z);

				buttonLabel.text = gameData.getTextByRefId("buy");
				starchLabel.transform.parent.gameObject.SetActive(true);
			}
			
			noItemsLabel.text = string.Empty;
		}
		else if(displayIndex >= facilityList.Count)
		{
			// displayIndex is past the last facility. The fields are blanked but the module panel
			// stays visible, with a disabled "none" button.
			moduleName.text = string.Empty;
			moduleDesc.text = string.Empty;
			moduleImage.spriteName = string.Empty;
			buyButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("none");
			starchLabel.text = string.Empty;
			buyButton.isEnabled = false;
		}
		else
		{
			// The list is empty or the id did not resolve. The panel is hidden, and a clear
			// disabled colour makes the disabled button invisible. UpdateColor(true) applies that
			// colour at once instead of tweening to it.
			moduleObj.SetActive(false);
			buyButton.disabledColor = Color.clear;
			buyButton.isEnabled = false;
			buyButton.UpdateColor(true);
			noItemsLabel.text = gameData.getTextByRefId("noItem");
		}
		
		// Triggers the Notif Icon on the Shop Menu
		UpdateShopNotif();
		
		// Check for New Facilities for Notification
		UpdateShopTabs();
	}
	
	/// <summary>
	/// Returns the facility at displayIndex in the current level's shop list. When the list is
	/// empty or the id is absent from the lookup, it returns a freshly constructed Facility as a
	/// placeholder.
	/// </summary>
	public Facility getSelectedFacility()
	{
		PlayerV3 player = game.getPlayer();
		
		List<string> facilityList = player.getCurrentLevel().getShopFacilityList();
		Dictionary<string, Facility> currFacilityList = gameData.getFacilityListByRefId(facilityList);
		
		if(currFacilityList.Count>0 && currFacilityList.ContainsKey(facilityList[displayIndex]))
		{
			return currFacilityList[facilityList[displayIndex]];
		}
		else
		{
			return new Facility();
		}
	}
	
	// ~~~~~~~~~~~~~~~~~~~
	// Inventory Related
	// ~~~~~~~~~~~~~~~~~~~
	
	public string getInventoryTypeState()
	{
		// Maps the current tab number to its type string, for example 2 to "POWER UPS". An empty
		// string comes back before any tabs exist or for an unknown tab.
		if(tabList!=null && tabList.ContainsKey(currTabIndex))
		{
			return tabList[currTabIndex];
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Builds a new inventory side menu from the base prefab, replacing whatever info window is
	/// open, then shows the tab list. aTab is passed on to showInventoryMenu.
	/// </summary>
	public void showInventory(int aTab = 1)
	{
		closeInfoWindow();
		
		// currInfoObj and currDetailObj are overwritten here. Every later inventory method looks
		// up its child objects by path under these two roots.
		currInfoObj = Instantiate(baseSideMenuTopObj) as GameObject;
		currInfoObj.name = "InventoryMenuObj";
		// Parenting under SideMenu_root and then resetting scale and position places the menu at
		// the root's origin at unit scale.
		currInfoObj.transform.parent = commonScreenObject.findChild(this.gameObject, "SideMenu_root").transform;
		currInfoObj.transform.localScale = Vector3.one;
		currInfoObj.transform.localPosition = Vector3.zero;

		CommonAPI.ReplaceAllFonts(currInfoObj);
		
		currDetailObj = commonScreenObject.createPrefab(commonScreenObject.findChild(currInfoObj, "Bottom_root").gameObject, "Inventory_Bottom_bg", "Prefabs/V3/SideMenu/InventoryBottomObj");
		
		// The menu slides in from x = -500 to its resting position over 0.4 seconds.
		commonScreenObject.tweenPosition(currInfoObj.GetComponent<TweenPosition>(), new Vector3(-500, 0, 0), Vector3.zero, 0.4f);
		
		openInfoWindow("INVENTORY");
		setTopMenuAssets();
		
		// Marks the inventory button as the active menu button.
		inventoryButton.normalSprite = "storage-buttonactive";
		
		showInventoryMenu(aTab);
	}
	
	/// <summary>
	/// Sets the title, disables refresh and filtering, and rebuilds the tab dictionaries from
	/// scratch. Tab numbers are keys, so tabs 2 and 3 exist only once the player's level passes the
	/// STARCHSHOP_UNLOCK constant.
	/// </summary>
	public void showInventoryMenu(int aTab = 1)
	{
		UILabel tabTitle = commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/Title_base/Kitchen_title").GetComponent<UILabel>();
		tabTitle.text = gameData.getTextByRefId("inventoryTitle");
		
		UIButton refreshButton = commonScreenObject.findChild(currInfoObj, "Refresh_button").GetComponent<UIButton>();
		refreshButton.isEnabled = false;
		
		commonScreenObject.findChild(currInfoObj, "Filter_root").gameObject.SetActive(false);
		
		// The dictionaries are recreated rather than cleared, so tabs from a previous menu do not
		// carry over.
		tabList = new Dictionary<int, string>();
		tabTextList = new Dictionary<int, string>();
		
		tabList.Add(1, "STATION");
		tabTextList.Add(1, gameData.getTextByRefId("stations"));
		
		if(game.getPlayer().checkLevel(gameData.getIntConstantByRefID("STARCHSHOP_UNLOCK")))
		{
			tabList.Add(2, "POWER UPS");
			tabTextList.Add(2, gameData.getTextByRefId("powerups"));

			tabList.Add(3, "BOOST");
			tabTextList.Add(3, gameData.getTextByRefId("boosts"));
		}
		
		// Always opens on tab 1, the station list.
		setTabList(1);
	}
	
	/// <summary>
	/// Fills the nine slots for the current page of the player's stations, then selects the first
	/// entry of the page. The page count comes from listItemNum and pageItemNum, which are set
	/// first.
	/// </summary>
	public void showInventoryListPage()
	{
		PlayerV3 player = game.getPlayer();
		Dictionary<string, StationV3> stationList = player.getStationList();
		
		listItemNum = stationList.Count;
		pageItemNum = 9;
		
		// With fewer than two pages there is nothing to page through, so both page buttons are
		// hidden.
		if(getListPageTotal() < 2)
		{
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PagePrev_button").gameObject.SetActive(false);
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PageNext_button").gameObject.SetActive(false);
		}
		else
		{
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PagePrev_button").gameObject.SetActive(true);
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PageNext_button").gameObject.SetActive(true);
		}
		
		// For example, listPage 2 with 9 per page gives startNum 9, which becomes the selected
		// index.
		int startNum = (listPage-1)*pageItemNum; //starts at 0
		displayIndex = startNum;
		
		for (int i = 0; i < pageItemNum; i++)
		{
			GameObject menuItem = commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1)).gameObject;
			
			// Station slots never show the "new" badge.
			commonScreenObject.findChild(menuItem, "NotifIcon").GetComponent<UISprite>().alpha = 0;
			
			// Slots past the end of the list take the else branch: they are disabled, emptied and
			// marked with the None image.
			if(startNum + i < stationList.Count)
			{
				// Station keys are 1-based index strings. Position 0 is looked up as "1" and
				// position 9 as "10".
				StationV3 currStation = stationList[(startNum + i + 1).ToString()];
				BaseStationV3 baseStation = gameData.getStationByRefId(currStation.getRefId());
			
				commonScreenObject.findChild(menuItem, "Slot_icon").GetComponent<UISprite>().spriteName = baseStation.getPrefabName(false);
				
				// The mode prefab name picks an overlay icon: "Fast" and "Lucky" get their own
				// sprites and any other mode gets none.
				switch (baseStation.getModePrefabName())
				{
				case "Fast":
					commonScreenObject.findChild(menuItem, "Slot_icon_mod").GetComponent<UISprite>().spriteName = "station-fast";
					break;
				case "Lucky":
					commonScreenObject.findChild(menuItem, "Slot_icon_mod").GetComponent<UISprite>().spriteName = "station-lucky";
					break;
				default:
					commonScreenObject.findChild(menuItem, "Slot_icon_mod").GetComponent<UISprite>().spriteName = string.Empty;
					break;
				}
				
				menuItem.GetComponent<UIButton>().isEnabled = true;
				commonScreenObject.findChild(menuItem, "None_img").gameObject.SetActive(false);
				// The Active badge is shown only for stations the player has equipped.
				commonScreenObject.findChild(menuItem, "Active_base").gameObject.SetActive(player.CheckStationEquipped(currStation));
				commonScreenObject.findChild(menuItem, "Active_base/Active_label").GetComponent<UILabel>().text = gameData.getTextByRefId("activeText");
			}
			else
			{
				commonScreenObject.findChild(menuItem, "Slot_icon").GetComponent<UISprite>().spriteName = string.Empty;
				commonScreenObject.findChild(menuItem, "Slot_icon_mod").GetComponent<UISprite>().spriteName = string.Empty;
				
				menuItem.GetComponent<UIButton>().isEnabled = false;
				commonScreenObject.findChild(menuItem, "None_img").gameObject.SetActive(true);
				// The sprite is reset so a highlight left from an earlier page does not stay on an
				// empty slot.
				menuItem.GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";
				commonScreenObject.findChild(menuItem, "Active_base").gameObject.SetActive(false);
			}
		}
		
		showInventoryStationDetails();
	}
	
	/// <summary>
	/// Fills the station panel for displayIndex, which is looked up with the same 1-based key as
	/// the list. It highlights the slot, writes the stats, lays out the optional perks area and
	/// rebuilds a 3D preview of the station under ModelRoot.
	/// </summary>
	private void showInventoryStationDetails()
	{
		PlayerV3 player = game.getPlayer();
		Dictionary<string, StationV3> stationList = player.getStationList();
		
		GameObject moduleObj = commonScreenObject.findChild(currDetailObj, "ModuleDisplay_root").gameObject;
		moduleObj.SetActive(false);
		GameObject stationObj = commonScreenObject.findChild(currDetailObj, "StationDisplay_root").gameObject;
		stationObj.SetActive(true);
		
		currDetailObj.GetComponent<UISprite>().spriteName = "shop-bottom-empty";
		
		GameObject stationItemPanel = commonScreenObject.findChild(stationObj, "ItemPanel").gameObject;
		
		UIButton placeButton = commonScreenObject.findChild(currDetailObj, "Kitchen_button").GetComponent<UIButton>();
		UILabel noItemsLabel = commonScreenObject.findChild(currDetailObj, "NoItem_label").GetComponent<UILabel>();
		
		UISprite resultIcon = commonScreenObject.findChild(stationObj, "resultIcon").GetComponent<UISprite>();
		UISprite modeIcon = commonScreenObject.findChild(stationObj, "modeIcon").GetComponent<UISprite>();
		
		UILabel itemName = commonScreenObject.findChild(stationObj, "Name_base/ItemName").GetComponent<UILabel>();
		UILabel itemLevel = commonScreenObject.findChild(stationObj, "Lv_icon/ItemLevel").GetComponent<UILabel>();
		UILabel itemDurability = commonScreenObject.findChild(stationObj, "Durability_icon/ItemDurability").GetComponent<UILabel>();
		UILabel itemProcessTime = commonScreenObject.findChild(stationObj, "ProcessTime_icon/ItemProcessTime").GetComponent<UILabel>();
		UILabel itemProcessTimeUnit = commonScreenObject.findChild(stationObj, "ProcessTime_icon/SecondsLabel").GetComponent<UILabel>();
		itemProcessTimeUnit.text = gameData.getTextByRefId("timeUnit");
		
		GameObject itemMeshRoot = commonScreenObject.findChild(stationObj, "ItemPanel/ModelRoot").gameObject;
		// The preview's rotation tween restarts from its first frame on every selection.
		itemMeshRoot.GetComponent<TweenRotation>().ResetToBeginning();

		// If no station sits at displayIndex, the else branch shows the no-item text and removes
		// any leftover preview model.
		if(stationList.Count>0 && stationList.ContainsKey((displayIndex+1).ToString()))
		{
			for (int i = 0; i < pageItemNum; i++)
			{
				if (i == (displayIndex % pageItemNum)) {
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1)).GetComponent<UIButton>().normalSprite = "itembox-selected";	
				}
				else
				{
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1)).GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";	
				}
			}
			
			StationV3 currStation = stationList[(displayIndex + 1).ToString()];

			// A station whose ref id is empty is skipped, so the panel keeps whatever content it
			// last held.
			if (currStation.getRefId() != string.Empty) {
				BaseStationV3 baseStation = gameData.getStationByRefId(currStation.getRefId());

				resultIcon.spriteName = gameData.getIngredientByRefId(baseStation.getOutputIngredientRefId()).getAssetName() + "-icon";
				itemName.text = currStation.getName();
				itemLevel.text = currStation.getLevel().ToString();

				// The upgrade value is multiplied by the base cooldown, rounded, and subtracted.
				// For example, 0.1 × 30 gives 3, so 27 is shown.
				int processTimeUpgrade = Mathf.RoundToInt(player.getUpgradeValueByType(UpgradeType.ProcessTime) * currStation.getCooldownTime());
				itemProcessTime.text = (currStation.getCooldownTime() - processTimeUpgrade).ToString();

				itemDurability.text = currStation.getDurability().ToString();

				Dictionary<string, string> mainRequirement = baseStation.getMainRequirement();
				// The icon string returned for the main requirement is reused below when drawing
				// the perks.
				string mainRequirementIcon = displayStationMainRequirement(mainRequirement, commonScreenObject.findChild(stationObj, "Req_root").gameObject);
				
				switch (baseStation.getModePrefabName())
				{
				case "Fast":
					modeIcon.spriteName = "station-fast";
					break;
				case "Lucky":
					modeIcon.spriteName = "station-lucky";
					break;
				default:
					modeIcon.spriteName = string.Empty;
					break;
				}

				// Perks Panel
				Dictionary<string, int> perksRequirement = baseStation.getPerksRequirement();

				// When a station has perks, the model panel and mode icon shift left (to -100 and
				// -150) to make room for the perks area. Without perks they sit at 0 and -50 and
				// the area is hidden.
				if(perksRequirement.Count > 0)
				{
					// make visible Perks root
					commonScreenObject.findChild(stationObj, "Perks_root").gameObject.SetActive(true);
					stationItemPanel.transform.localPosition = new Vector3(-100f,stationItemPanel.transform.localPosition.y,stationItemPanel.transform.localPosition.z);
					modeIcon.transform.localPosition = new Vector3(-150f,modeIcon.transform.localPosition.y,modeIcon.transform.localPosition.z);
					commonScreenObject.findChild(stationObj, "Perks_root/perksTag/perksLabel").GetComponent<UILabel>().text = gameData.getTextByRefId("stationEffectUI001");

					if(Constants.LANGUAGE == LanguageType.kLanguageTypeSimChinese || Constants.LANGUAGE == LanguageType.kLanguageTypeTradChinese )
					{
						// A smaller font size is set for Chinese text on the perks tag.
						commonScreenObject.findChild(stationObj, "Perks_root/perksTag/perksLabel").GetComponent<UILabel>().fontSize = 17;
					}


					displayStationPerk(mainRequirementIcon,
					                   perksRequirement,
					                   baseStation.getPerksResult(),
					                   commonScreenObject.findChild(stationObj, "Perks_root").gameObject
					                   );
				}
				else
				{
					stationItemPanel.transform.localPosition = new Vector3(0f,stationItemPanel.transform.localPosition.y,stationItemPanel.transform.localPosition.z);
					modeIcon.transform.localPosition = new Vector3(-50f,modeIcon.transform.localPosition.y,modeIcon.transform.localPosition.z);

					commonScreenObject.findChild(stationObj, "Perks_root").gameObject.SetActive(false);
				}
				
				// The previous preview, named InventoryItemModel, is destroyed immediately before
				// a new one is generated, so only one model exists under the root.
				if(itemMeshRoot.transform.childCount != 0)
				{
					commonScreenObject.destroyPrefabImmediate(commonScreenObject.findChild(itemMeshRoot, "InventoryItemModel").gameObject);
				}

				Vector3 aScale = new Vector3(baseStation.getPrefabScale(), baseStation.getPrefabScale(), baseStation.getPrefabScale());
				
				GameObject stationModel = commonScreenObject.generateStationModel(itemMeshRoot, "InventoryItemModel", baseStation.getPrefabName(false), baseStation.getModePrefabName(), Vector3.zero, aScale, Vector3.zero, false).gameObject;
				// The root scale shrinks as level rises. At level 1, 1.1^1.5 − 1 ≈ 0.15 floors to
				// 0, so the factor is 1.0 and the scale is 22.5. At level 5, 5.5^1.5 − 1 ≈ 11.9
				// floors to 11, giving 0.89 and a scale of about 20.0.
				float scaleValue = 100f - (Mathf.FloorToInt(-1f + Mathf.Pow(1.1f * baseStation.getLevel(), 1.5f)));
				scaleValue *= 0.01f;
				itemMeshRoot.transform.localScale = scaleValue * new Vector3(22.5f,22.5f,22.5f);
				foreach (SkinnedMeshRenderer meshRenderer in stationModel.GetComponentsInChildren<SkinnedMeshRenderer>())
				{
					// Each skinned mesh gets a thin outline width through its material's
					// _OutlineSize property.
					meshRenderer.material.SetFloat("_OutlineSize", 0.005f);
				}
				
				// With gravity off and the body kinematic, physics does not move the preview model
				// inside the UI.
				stationModel.GetComponent<Rigidbody>().useGravity = false;
				stationModel.GetComponent<Rigidbody>().isKinematic = true;
			
				noItemsLabel.text = string.Empty;
			}
		}
		else
		{
			noItemsLabel.text = gameData.getTextByRefId("noItem");
			
			if(commonScreenObject.findChild(stationObj, "ItemPanel/ModelRoot/InventoryItemModel")!=null)
			{
				commonScreenObject.destroyPrefabImmediate(commonScreenObject.findChild(stationObj, "ItemPanel/ModelRoot/InventoryItemModel").gameObject);
			}
		}
		
		// These button settings run on every path, so the Place button stays enabled even when no
		// station is shown.
		placeButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("place");
		
		placeButton.disabledColor = Color.gray;
		placeButton.isEnabled = true;
	}
	
	/// <summary>
	/// Returns the station at displayIndex using the 1-based string key. When nothing is found, it
	/// returns a freshly constructed StationV3 as a placeholder.
	/// </summary>
	public StationV3 getSelectedInventoryStation()
	{
		PlayerV3 player = game.getPlayer();
		Dictionary<string, StationV3> stationList = player.getStationList();
		
		if(stationList.Count>0)
		{
			if(stationList.ContainsKey((displayIndex + 1).ToString()))
			{
				return stationList[(displayIndex + 1).ToString()];
			}
		}
		
		return new StationV3();
	}
	
	/// <summary>
	/// Maps the current tab to a starch item type: power ups are "STATION" items and boosts are
	/// "FACILITY" items. Any other tab leaves the type empty. The method returns the item at
	/// displayIndex from the current level's list, or a new StarchItem when the index is past the
	/// end. currTabIndex must already be a key in tabList.
	/// </summary>
	public StarchItem getSelectedModule()
	{
		string type = string.Empty;
		switch (tabList[currTabIndex]) {
		case "POWER UPS":
			type = "STATION";
			break;
		case "BOOST":
			type = "FACILITY";
			break;
		default:
			break;
		}
		
		List<StarchItem> modulesList = gameData.getStarchItemListByType(type, game.getPlayer().getCurrentLevel().getLevelIndex());
		
		if(modulesList.Count>displayIndex)
		{
			return modulesList[displayIndex];
		}
		
		return new StarchItem();
	}
	
	/// <summary>
	/// Shows or hides the badge on the inventory menu button by setting its alpha to 1 or 0.
	/// </summary>
	public void SetStarchItemNewItems(bool value)
	{
		if(value)
		{
			commonScreenObject.findChild(inventoryButton.gameObject, "NotifIcon").GetComponent<UISprite>().alpha = 1;
		}
		else
		{
			commonScreenObject.findChild(inventoryButton.gameObject, "NotifIcon").GetComponent<UISprite>().alpha = 0f;
		}	
	}
	
	/// <summary>
	/// Reads the two "new item" categories that the power-up views use. It sets the tab badges for
	/// tabs 2 and 3 and the inventory button badge, which lights if either category has new items.
	/// </summary>
	public void UpdateInventoryTabs()
	{
		PlayerV3 player = game.getPlayer();
		bool starchPowerUp = player.hasNewShopItemsInCategory("STARCHITEM-STATION");
		bool starchBoost = player.hasNewShopItemsInCategory("STARCHITEM-FACILITY");
		
		GameObject tabObj = commonScreenObject.findChild(currInfoObj, "Tab_root").gameObject;
		UISprite starchPowerUpObj = null;
		UISprite starchBoostObj = null;
		
		// The tab badges are looked up only when the starch shop is unlocked. Otherwise they stay
		// null and only the button badge is updated.
		if(player.checkLevel(gameData.getIntConstantByRefID("STARCHSHOP_UNLOCK")))
		{
			
			starchPowerUpObj = commonScreenObject.findChild(tabObj, "SideMenuTabItem_2/NotifIcon").GetComponent<UISprite>();
			starchBoostObj = commonScreenObject.findChild(tabObj, "SideMenuTabItem_3/NotifIcon").GetComponent<UISprite>();
		}
		
		if(starchPowerUp || starchBoost)
		{
			if(starchPowerUpObj != null)
			{
				if(starchPowerUp)
				{
					starchPowerUpObj.alpha = 1;
				} 
				else 
				{
					starchPowerUpObj.alpha = 0;
				}
			}
			
			if(starchBoostObj != null)
			{
				if(starchBoost)
				{
					starchBoostObj.alpha = 1;
				} 
				else 
				{
					starchBoostObj.alpha = 0;
				}
			}

			SetStarchItemNewItems(true);
		}
		else
		{
			if(starchPowerUpObj != null)
			{
				starchPowerUpObj.alpha = 0;
			}
			
			if(starchBoostObj != null)
			{
				starchBoostObj.alpha = 0;
			}

			SetStarchItemNewItems(false);
		}
	}
	
	/// <summary>
	/// Fills the nine slots with the current level's starch items of modType and then shows the
	/// details for the selection. With resetPage false, displayIndex is kept, so a selection made
	/// on this page survives a redraw.
	/// </summary>
	public void showStationPowerUpListPage (string modType, bool resetPage = true)
	{
		List<StarchItem> itemList = gameData.getStarchItemListByType(modType, game.getPlayer().getCurrentLevel().getLevelIndex());
		
		listItemNum = itemList.Count;
		pageItemNum = 9;
		
		if(getListPageTotal() < 2)
		{
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PagePrev_button").gameObject.SetActive(false);
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PageNext_button").gameObject.SetActive(false);
		}
		else
		{
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PagePrev_button").gameObject.SetActive(true);
			commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/PageNext_button").gameObject.SetActive(true);
		}
		
		// The start index uses the same formula as the station list: listPage 3 gives index 18.
		int startNum = (listPage-1)*pageItemNum; //starts at 0
		
		if(resetPage)
		{
			displayIndex = startNum;
		}
		
		for (int i = 0; i < pageItemNum; i++)
		{
			GameObject menuItem = commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1)).gameObject;
			// Starch items are never shown as equipped, so every Active badge is hidden.
			commonScreenObject.findChild(menuItem, "Active_base").gameObject.SetActive(false);
			
			if(startNum + i < itemList.Count)
			{
				StarchItem currStarchItem = itemList[startNum + i];
				
				commonScreenObject.findChild(menuItem, "Slot_icon").GetComponent<UISprite>().spriteName = currStarchItem.getAssetName();
				commonScreenObject.findChild(menuItem, "Slot_icon_mod").GetComponent<UISprite>().spriteName = string.Empty;
				
				menuItem.GetComponent<UIButton>().isEnabled = true;
				commonScreenObject.findChild(menuItem, "None_img").gameObject.SetActive(false);
				
				UISprite starNotif = commonScreenObject.findChild(menuItem, "NotifIcon").GetComponent<UISprite>();
				
				// The category key is "STARCHITEM-" plus the upper-cased type, for example
				// "STARCHITEM-STATION". It matches the categories read by UpdateInventoryTabs.
				if(game.getPlayer().checkNewShopItem(currStarchItem.getStarchItemRefId(), "STARCHITEM-" + CommonAPI.toUpper(modType)))
				{
					starNotif.alpha = 1;
				}
				else
				{
					starNotif.alpha = 0;
				}
			}
			else
			{
				commonScreenObject.findChild(menuItem, "Slot_icon").GetComponent<UISprite>().spriteName = string.Empty;
				commonScreenObject.findChild(menuItem, "Slot_icon_mod").GetComponent<UISprite>().spriteName = string.Empty;
				
				menuItem.GetComponent<UIButton>().isEnabled = false;
				commonScreenObject.findChild(menuItem, "None_img").gameObject.SetActive(true);
				menuItem.GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";
				commonScreenObject.findChild(menuItem, "NotifIcon").GetComponent<UISprite>().alpha = 0;
			}
		}
		
		showPowerUpsDetails(modType);
	}
	
	/// <summary>
	/// Fills the module panel for the starch item at displayIndex. It clears the item's "new" flag,
	/// shows its owned count and target, and sets the button text. The tab badges are refreshed
	/// afterwards.
	/// </summary>
	private void showPowerUpsDetails(string modType)
	{
		PlayerV3 player = game.getPlayer();
		List<StarchItem> itemList = gameData.getStarchItemListByType(modType, player.getCurrentLevel().getLevelIndex());
		
		GameObject stationObj = commonScreenObject.findChild(currDetailObj, "StationDisplay_root").gameObject;
		stationObj.SetActive(false);
		
		currDetailObj.GetComponent<UISprite>().spriteName = "shop-bottom";
		
		GameObject moduleObj = commonScreenObject.findChild(currDetailObj, "ModuleDisplay_root").gameObject;
		UIButton placeButton = commonScreenObject.findChild(currDetailObj, "Kitchen_button").GetComponent<UIButton>();
		UILabel noItemsLabel = commonScreenObject.findChild(currDetailObj, "NoItem_label").GetComponent<UILabel>();
		UILabel moduleName = commonScreenObject.findChild(moduleObj, "Name_base/ItemName").GetComponent<UILabel>();
		UILabel moduleDesc = commonScreenObject.findChild(moduleObj, "Item_desc").GetComponent<UILabel>();
		UILabel moduleOwnCount = commonScreenObject.findChild(moduleObj, "Item_owned").GetComponent<UILabel>();
		UILabel moduleUse = commonScreenObject.findChild(moduleObj, "Item_use").GetComponent<UILabel>();
		UISprite moduleImage = commonScreenObject.findChild(moduleObj, "Module_image").GetComponent<UISprite>();
		
		// An index past the end of the list takes the else branch, which hides the panel and makes
		// the disabled button invisible.
		if(itemList.Count > displayIndex)
		{
			moduleObj.SetActive(true);
			for (int i = 0; i < pageItemNum; i++)
			{
				if (i == (displayIndex % pageItemNum)) {
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1)).GetComponent<UIButton>().normalSprite = "itembox-selected";

					player.removeNewShopItem(itemList[displayIndex].getStarchItemRefId(), "STARCHITEM-" + CommonAPI.toUpper(modType));
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1) + "/NotifIcon").GetComponent<UISprite>().alpha = 0;
				}
				else
				{
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i+1)).GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";	
				}
			}
			
			StarchItem currStarchItem = itemList[displayIndex];
			moduleName.text = currStarchItem.getName();
			moduleDesc.text = currStarchItem.getDesc();
			moduleOwnCount.text = "x" + currStarchItem.getOwnCount().ToString();
			moduleImage.spriteName = currStarchItem.getAssetName();
			// The button reads "use" by default and switches to "replace" when the target facility
			// already holds a module.
			string useText = gameData.getTextByRefId("use");
			// Station-type items apply to stations in general. Facility-type items name the
			// facility that matches their effect.
			if(modType == "STATION") // if station type
			{
				moduleUse.text = gameData.getTextByRefId("forPreamble") + gameData.getTextByRefId("stations");
			}
			else
			{
				// getSelectedModule reads the active tab, so this lookup gives the same item as
				// displayIndex only while a power-up or boost tab is current.
				switch(getSelectedModule().getEffectString())
				{
				case "COOK_SPEED":
					Facility rangeFacility = player.getFacilityByFacilityType(FacilityType.Range);
					moduleUse.text = gameData.getTextByRefId("forPreamble") + rangeFacility.getName();
					
					StarchItem currRangeItem = rangeFacility.getFacilityModule();
					
					// A non-empty ref id on the facility's module means a module is already
					// installed.
					if(currRangeItem.getStarchItemRefId() != string.Empty)
					{
						useText = gameData.getTextByRefId("replace");
					}
					break;
				case "PIT_COOLDOWN":
					Facility pitFacility = player.getFacilityByFacilityType(FacilityType.Pit);
					moduleUse.text = gameData.getTextByRefId("forPreamble") + pitFacility.getName();
					
					StarchItem currPitItem = pitFacility.getFacilityModule();
					
					if(currPitItem.getStarchItemRefId() != string.Empty)
					{
						useText = gameData.getTextByRefId("replace");
					}
					break;
				default:
					break;
				}
			}
		

			// The colours are restored here because the empty case sets a clear disabled colour,
			// which would otherwise persist.
			placeButton.defaultColor = Color.white;
			placeButton.disabledColor = Color.gray;
			placeButton.isEnabled = true;
			placeButton.UpdateColor(true);

			noItemsLabel.text = string.Empty;
			placeButton.GetComponentInChildren<UILabel>().text = useText;
		}
		else
		{
			moduleObj.SetActive(false);
			placeButton.disabledColor = Color.clear;
			placeButton.isEnabled = false;
			placeButton.UpdateColor(true);
			noItemsLabel.text = gameData.getTextByRefId("noItem");
		}
		
		UpdateInventoryTabs();
	}
	
	/// <summary>
	/// Restyles the sprites and labels under the side menu for the current display. "TRIBUTE" gets
	/// the altar artwork and orange text; any other display gets the default artwork and blue
	/// title.
	/// </summary>
	private void setTopMenuAssets()
	{
		UISprite[] spriteList = currInfoObj.GetComponentsInChildren<UISprite>();
		
		foreach (UISprite currSprite in spriteList)
		{
			switch(currSprite.name)
			{
			case "SideMenu_Top_bg":
				switch(currDisplay)
				{
				case "TRIBUTE":
					currSprite.spriteName = "altar-toppanel";
					break;
				default:
					currSprite.spriteName = "sidemenu-top";
					break;
				}
				break;
			case "Title_base":
				switch(currDisplay)
				{
				case "TRIBUTE":
					currSprite.spriteName = "altar-header";
					break;
				default:
					currSprite.spriteName = "title-base";
					break;
				}
				break;
			case "None_img":
				switch(currDisplay)
				{
				case "TRIBUTE":
					currSprite.spriteName = "altar-none";
					break;
				default:
					currSprite.spriteName = "none-cross";
					break;
				}
				break;
			case "Slot_icon_invalid":
				switch(currDisplay)
				{
				case "TRIBUTE":
					currSprite.spriteName = "altar-tributecross";
					break;
				default:
					currSprite.spriteName = "none-cross";
					break;
				}
				break;
			default:
				// Slots are matched by the part of the name before the first underscore, so
				// KitchenItem_1 through KitchenItem_9 all get the unselected box sprite.
				string[] tempName = currSprite.name.Split('_');
				switch(tempName[0])
				{
				case "KitchenItem":
					switch(currDisplay)
					{
					case "TRIBUTE":
						currSprite.spriteName = "altar-nonhighlight";
						break;
					default:
						currSprite.spriteName = "itembox-nonhighlight";
						break;
					}
					break;
				default:
					break;
				}
				break;
			}
		}
		
		// A second pass over the labels sets the instruction text and the title colour from RGBA
		// hex strings.
		UILabel[] labelList = currInfoObj.GetComponentsInChildren<UILabel>();
		
		foreach (UILabel currLabel in labelList)
		{
			switch(currLabel.name)
			{
			case "Instruction_label":
				switch(currDisplay)
				{
				case "TRIBUTE":
					currLabel.text = gameData.getTextByRefId("tributeInstruction");
					currLabel.color = CommonAPI.hexToColor("FA9532FF");
					break;
				default:
					// Outside tribute mode, the instruction label is hidden by setting its alpha
					// to 0.
					currLabel.alpha = 0;
					break;
				}
				break;
			case "Kitchen_title":
				switch(currDisplay)
				{
				case "TRIBUTE":
					currLabel.color = CommonAPI.hexToColor("FA9532FF");
					break;
				default:
					currLabel.color = CommonAPI.hexToColor("54DFF5FF");
					break;
				}
				break;
			default:
				break;
			}
		}
	}
}
