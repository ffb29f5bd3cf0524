/*
 * Fills the shop's side-menu list and detail panel, first for stations and then for facilities.
 * showStationShopPage reads the current level's shop station ref ids and resolves them through
 * gameData. It fills nine slots for the current listPage, points displayIndex at that page's first
 * entry and calls showStationDetails. That method redraws the selected station's stats,
 * requirement, perks and 3D model in currDetailObj. The fields listItemNum, pageItemNum, listPage
 * and displayIndex link the list, the details and getSelectedShopStation, so pageItemNum and
 * displayIndex must be set before the details or the selection are read. showFacilityShopPage
 * pages facilities the same way and marks owned ones as purchased.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class InfoRootV3Script : MonoBehaviour 
{
	public void showStationShopPage()
	{
		PlayerV3 player = game.getPlayer();
		List<string> stationList = player.getCurrentLevel().getShopStationList();
		Dictionary<string, BaseStationV3> stationDic = gameData.getStationListByRefId(stationList);
		
		// listItemNum and pageItemNum are set here, before the page-total check, the index math
		// and the slot loop below use them.
		listItemNum = stationList.Count;
		pageItemNum = 9;
		
		// With fewer than two pages the prev and next buttons are hidden; otherwise both are
		// shown.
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
		
		// listPage counts from 1, so page 1 starts at index 0 and page 2 starts at index 9.
		// Setting displayIndex here means that opening a page always selects its first slot.
		int index = (listPage - 1) * pageItemNum;
		
		displayIndex = index;
		
		for(int i = 0; i < pageItemNum; i++)
		{
			// Slots are named KitchenItem_1 to KitchenItem_9, so i + 1 maps the loop counter onto
			// them.
			GameObject item = commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_"+(i + 1)).gameObject;
			
			// Active_base is always hidden for stations; only the facility page turns it on.
			commonScreenObject.findChild(item, "Active_base").gameObject.SetActive(false);
			
			// A slot is filled only if its position is inside the list and its ref id was resolved
			// by the lookup; otherwise it falls through to the empty-slot branch.
			if(index + i < stationList.Count && stationDic.ContainsKey(stationList[index + i]))
			{
				BaseStationV3 tempStation = stationDic[stationList[index + i]];
				
				commonScreenObject.findChild(item, "Slot_icon").GetComponent<UISprite>().spriteName = tempStation.getPrefabName(false);
								
				// Only the "Fast" and "Lucky" modes get a badge sprite; any other mode clears the
				// overlay so an earlier badge doesn't linger.
				switch(tempStation.getModePrefabName())
				{
					case "Fast":
						commonScreenObject.findChild(item, "Slot_icon_mod").GetComponent<UISprite>().spriteName ="station-fast";
						break;
					case "Lucky":
						commonScreenObject.findChild(item, "Slot_icon_mod").GetComponent<UISprite>().spriteName = "station-lucky";
						break;
					default:
						commonScreenObject.findChild(item, "Slot_icon_mod").GetComponent<UISprite>().spriteName = string.Empty;
						break;
				}
				
				item.GetComponent<UIButton>().isEnabled = true;
				commonScreenObject.findChild(item, "None_img").gameObject.SetActive(false);
				
				UISprite newItem = commonScreenObject.findChild(item, "NotifIcon").GetComponent<UISprite>();
				// The notification dot is shown through alpha, not active state, and stays visible
				// while the player still flags this station as new.
				if(player.checkNewShopItem(tempStation.getRefId(), "STATION"))
				{
					newItem.alpha = 1f;
				}
				else
				{
					newItem.alpha = 0f;
				}
			}
			else
			{
				// Empty slots are cleared and disabled. Their sprite is reset to nonhighlight
				// because showStationDetails may earlier have marked this slot as selected.
				commonScreenObject.findChild(item, "Slot_icon").GetComponent<UISprite>().spriteName = string.Empty;
				commonScreenObject.findChild(item, "Slot_icon_mod").GetComponent<UISprite>().spriteName = string.Empty;
				item.GetComponent<UIButton>().isEnabled = false;
				commonScreenObject.findChild(item, "None_img").gameObject.SetActive(true);
				item.GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";
				commonScreenObject.findChild(item, "NotifIcon").GetComponent<UISprite>().alpha = 0f;
			}
		}
		
		// Redraws the detail panel for displayIndex, which now points at the first entry of this
		// page.
		showStationDetails();
	}
	
	private void showStationDetails()
	{
		// Re-reads the list and the lookup itself, so this method depends only on displayIndex and
		// pageItemNum being set already.
		PlayerV3 player = game.getPlayer();
		List<string> stationList = player.getCurrentLevel().getShopStationList();
		Dictionary<string, BaseStationV3> stationDic = gameData.getStationListByRefId(stationList);
		
		// Switches the detail panel to the station layout by hiding the module display and showing
		// the station display.
		GameObject modDisplayRoot = commonScreenObject.findChild(currDetailObj, "ModuleDisplay_root").gameObject;		
		modDisplayRoot.SetActive(false);
		
		GameObject staDisplayRoot = commonScreenObject.findChild(currDetailObj, "StationDisplay_root").gameObject;
		staDisplayRoot.SetActive(true);
		
		currDetailObj.GetComponent<UISprite>().spriteName = "shop-bottom-empty";
		
		GameObject itemPanel = commonScreenObject.findChild(staDisplayRoot, "ItemPanel").gameObject;
		
		UIButton buyButton = commonScreenObject.findChild(currDetailObj, "Kitchen_button").GetComponent<UIButton>();
		UILabel buyLabel = commonScreenObject.findChild(buyButton.gameObject, "Kitchen_label").GetComponent<UILabel>();
		UILabel itemName = commonScreenObject.findChild(currDetailObj, "NoItem_label").GetComponent<UILabel>();
		
		UISprite resultSprite = commonScreenObject.findChild(staDisplayRoot, "resultIcon").GetComponent<UISprite>();
		UISprite modeSprite = commonScreenObject.findChild(staDisplayRoot, "modeIcon").GetComponent<UISprite>();
		
		UILabel nameLabel = commonScreenObject.findChild(staDisplayRoot, "Name_base/ItemName").GetComponent<UILabel>();
		UILabel levelLabel = commonScreenObject.findChild(staDisplayRoot, "Lv_icon/ItemLevel").GetComponent<UILabel>();
		UILabel durabilityLabel = commonScreenObject.findChild(staDisplayRoot, "Durability_icon/ItemDurability").GetComponent<UILabel>();
		UILabel cooldownLabel = commonScreenObject.findChild(staDisplayRoot, "ProcessTime_icon/ItemProcessTime").GetComponent<UILabel>();
		UILabel secondLabel = commonScreenObject.findChild(staDisplayRoot, "ProcessTime_icon/SecondsLabel").GetComponent<UILabel>();
		
		secondLabel.text = gameData.getTextByRefId("timeUnit");
		
		UILabel priceLabel = commonScreenObject.findChild(buyButton.gameObject, "FavorIcon/Favor").GetComponent<UILabel>();
		
		GameObject stationModelRoot = commonScreenObject.findChild(staDisplayRoot, "ItemPanel/ModelRoot").gameObject;
		
		// Resets the model's rotation tween so each newly selected station starts spinning from
		// its initial pose.
		stationModelRoot.GetComponent<TweenRotation>().ResetToBeginning();
				
		// With an empty lookup, the short-circuit skips stationList[displayIndex] entirely and the
		// empty-state branch below runs.
		if(stationDic.Count > 0 && stationDic.ContainsKey(stationList[displayIndex]))
		{
			for(int i = 0; i < pageItemNum; i++)
			{
				// displayIndex % pageItemNum is the slot's position on its page; for example,
				// displayIndex 11 with 9 per page gives slot 2, which is KitchenItem_3. Selecting
				// a station also clears its new flag and its dot.
				if(i == displayIndex % pageItemNum)
				{
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_"+(i + 1)).GetComponent<UIButton>().normalSprite = "itembox-selected";
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_"+(i + 1)+"/NotifIcon").GetComponent<UISprite>().alpha = 0f;
					
					player.removeNewShopItem(stationList[displayIndex], "STATION");
				}
				else
				{
					commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_"+(i + 1)).GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";
				}
			}
			
			BaseStationV3 tempStation = stationDic[stationList[displayIndex]];
			
			resultSprite.spriteName = gameData.getIngredientByRefId(tempStation.getOutputIngredientRefId()).getAssetName()+"-icon";
			nameLabel.text = tempStation.getName();
			levelLabel.text = tempStation.getLevel().ToString();
			// Upgrade values are used as fractions. For example, a cooldown of 20 with a
			// ProcessTime value of 0.15 gives RoundToInt(3.0) = 3, so 17 is shown. Durability adds
			// its share, while cost subtracts it: a cost of 250 at 0.1 shows 225.
			int cooldownDiff = Mathf.RoundToInt(player.getUpgradeValueByType(UpgradeType.ProcessTime) * (float)tempStation.getCooldownTime());
			
			cooldownLabel.text = (tempStation.getCooldownTime() - cooldownDiff).ToString();
			
			int durabilityDiff = Mathf.RoundToInt((float)tempStation.getMaxDurability() * player.getUpgradeValueByType(UpgradeType.StationDurability));
			
			durabilityLabel.text = (tempStation.getMaxDurability() + durabilityDiff).ToString();
			
			int priceDiff = Mathf.RoundToInt((float)tempStation.getBuildCost() * player.getUpgradeValueByType(UpgradeType.StationCost));
			
			priceLabel.text = (tempStation.getBuildCost() - priceDiff).ToString();
			
			// For both Chinese languages the price label is moved and enlarged.
			if(Constants.LANGUAGE == LanguageType.kLanguageTypeTradChinese || Constants.LANGUAGE == LanguageType.kLanguageTypeSimChinese)
			{
				priceLabel.transform.localPosition = new Vector3(10f,0f,0f);
				priceLabel.fontSize = 34;
			}
			
			priceLabel.transform.parent.gameObject.SetActive(true);
			
			// Returns the key of the first main-requirement entry, or an empty string if there are
			// none. That stat then picks the perk icon and the perk range's default upper bound.
			string resultType = displayStationMainRequirement(tempStation.getMainRequirement(), commonScreenObject.findChild(staDisplayRoot, "Req_root").gameObject);
			
			switch(tempStation.getModePrefabName())
			{
				case "Fast":
					modeSprite.spriteName = "station-fast";
					break;
				case "Lucky":
					modeSprite.spriteName = "station-lucky";
					break;
				default:
					modeSprite.spriteName = string.Empty;
					break;
			}
			
			Dictionary<string, int> perksRequirement = tempStation.getPerksRequirement();
			
			// When a station has perks, the model panel moves to x -100 and the mode icon to -150
			// to make room for Perks_root. Otherwise they sit at 0 and -50 and the perks are
			// hidden.
			if(perksRequirement.Count > 0)
			{
				commonScreenObject.findChild(staDisplayRoot, "Perks_root").gameObject.SetActive(true);
				itemPanel.transform.localPosition = new Vector3(-100f, itemPanel.transform.localPosition.y, itemPanel.transform.localPosition.z);
				modeSprite.transform.localPosition = new Vector3(-150f, modeSprite.transform.localPosition.y, modeSprite.transform.localPosition.z);
								
				commonScreenObject.findChild(staDisplayRoot, "Perks_root/perksTag/perksLabel").GetComponent<UILabel>().text = gameData.getTextByRefId("stationEffectUI001");
				
				if(Constants.LANGUAGE == LanguageType.kLanguageTypeSimChinese || Constants.LANGUAGE == LanguageType.kLanguageTypeTradChinese)
				{
					commonScreenObject.findChild(staDisplayRoot, "Perks_root/perksTag/perksLabel").GetComponent<UILabel>().fontSize = 17;
				}
				
				displayStationPerk(resultType, perksRequirement, tempStation.getPerksResult(), commonScreenObject.findChild(staDisplayRoot, "Perks_root").gameObject);
			}
			else
			{
				itemPanel.transform.localPosition = new Vector3(0f, itemPanel.transform.localPosition.y, itemPanel.transform.localPosition.z);
				modeSprite.transform.localPosition = new Vector3(-50f, modeSprite.transform.localPosition.y, modeSprite.transform.localPosition.z);
				commonScreenObject.findChild(staDisplayRoot, "Perks_root").gameObject.SetActive(false);
			}
			
			// The previous model is destroyed immediately, not at frame end, before a new one is
			// generated. This keeps a single ShopItemModel under the root so the findChild lookups
			// by name stay unambiguous.
			if(stationModelRoot.transform.childCount != 0)
			{
				commonScreenObject.destroyPrefabImmediate(commonScreenObject.findChild(stationModelRoot, "ShopItemModel").gameObject);
			}
			
			Vector3 modelScale = new Vector3(tempStation.getPrefabScale(), tempStation.getPrefabScale(), tempStation.getPrefabScale());
			
			GameObject itemModel = commonScreenObject.generateStationModel(stationModelRoot, "ShopItemModel", tempStation.getPrefabName(false),tempStation.getModePrefabName(), Vector3.zero, modelScale, Vector3.zero, false).gameObject;
			
			// Higher levels shrink the model. At level 1, 1.1^1.5 ≈ 1.154; after subtracting 1 and
			// flooring this gives 0, so the factor is 1.0 and the scale is 22.5. At level 5,
			// 5.5^1.5 ≈ 12.90 becomes 11 after the subtraction and floor, so the factor is 0.89
			// and the scale ≈ 20.0.
			float displayScale = 100 - Mathf.FloorToInt(-1.0f + Mathf.Pow(1.1f * tempStation.getLevel(), 1.5f));			
			displayScale = displayScale * 0.01f;
			
			stationModelRoot.transform.localScale = displayScale * new Vector3(22.5f, 22.5f, 22.5f);
			
			// Sets the outline thickness on every skinned mesh renderer of the generated model.
			foreach(SkinnedMeshRenderer renderer in itemModel.GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				renderer.material.SetFloat("_OutlineSize", 0.005f);
			}
			
			// Turning off gravity and making the body kinematic keeps the physics-enabled station
			// prefab fixed in the display panel.
			itemModel.GetComponent<Rigidbody>().useGravity = false;
			itemModel.GetComponent<Rigidbody>().isKinematic = true;
			
			itemName.text = string.Empty;
			
			// The buy label's position is reset to its default on every draw, then overridden for
			// the Chinese languages.
			buyLabel.transform.localPosition =  new Vector3(-21.8f, -1.6f, 0f);
			if(Constants.LANGUAGE == LanguageType.kLanguageTypeTradChinese || Constants.LANGUAGE == LanguageType.kLanguageTypeSimChinese)
			{
				buyLabel.transform.localPosition =  new Vector3(-22f, 0f, 0f);
				buyLabel.fontSize = 34;
			}
			
			buyLabel.text = gameData.getTextByRefId("buy");
			buyButton.disabledColor = Color.gray;
			buyButton.isEnabled = true;
		}
		else
		{
			// Empty state: removes any leftover model, shows the noItem text and disables the buy
			// button. The button uses a clear disabled color, and UpdateColor(true) applies that
			// color at once.
			if(commonScreenObject.findChild(staDisplayRoot, "ItemPanel/ModelRoot/ShopItemModel") != null)
			{
				commonScreenObject.destroyPrefabImmediate(commonScreenObject.findChild(staDisplayRoot, "ItemPanel/ModelRoot/ShopItemModel").gameObject);
			}
			
			itemName.text = gameData.getTextByRefId("noItem");
			buyButton.disabledColor = Color.clear;
			buyButton.isEnabled = false;
			buyButton.UpdateColor(true);
		}
		
		// Both are called on either path, after the selected station's new flag may have been
		// cleared above.
		UpdateShopNotif();
		UpdateShopTabs();
	}
	
	public BaseStationV3 getSelectedShopStation()
	{
		// Uses the same lookup and displayIndex check as showStationDetails. When nothing resolves
		// it returns a fresh BaseStationV3 instead of null.
		PlayerV3 player = game.getPlayer();
		List<string> stationList = player.getCurrentLevel().getShopStationList();
		Dictionary<string, BaseStationV3> stationDic = gameData.getStationListByRefId(stationList);
		
		if(stationDic.Count > 0 && stationDic.ContainsKey(stationList[displayIndex]))
		{
			return stationDic[stationList[displayIndex]];
		}
		
		return new BaseStationV3();
	}

	
	private string displayStationMainRequirement(Dictionary<string, string> mainRequirement, GameObject reqRoot)
	{
		// Clears the labels and both stat icons first, so a station with no requirements leaves
		// the block blank and the method returns an empty string.
		UILabel reqLabel = commonScreenObject.findChild(reqRoot, "Req_label").GetComponent<UILabel>();
		UILabel orLabel = commonScreenObject.findChild(reqRoot, "Or_label").GetComponent<UILabel>();
		
		UISprite statSprite = commonScreenObject.findChild(reqRoot, "stat_icon").GetComponent<UISprite>();
		UILabel statLabel = commonScreenObject.findChild(reqRoot, "stat_icon/statValue").GetComponent<UILabel>();
		
		UISprite secStatSprite = commonScreenObject.findChild(reqRoot, "secStat_icon").GetComponent<UISprite>();
		UILabel secStatLabel = commonScreenObject.findChild(reqRoot, "secStat_icon/secStatValue").GetComponent<UILabel>();
		
		reqLabel.text = string.Empty;
		orLabel.text = string.Empty;
		
		statSprite.spriteName = "none";
		statLabel.text = string.Empty;

		secStatSprite.spriteName = "none";
		secStatLabel.text = string.Empty;
		
		string resultKey = string.Empty;
		
		if(mainRequirement.Count > 0)
		{
			// index counts the entries: the first fills the primary stat and the second fills the
			// secondary stat. Later entries only update the MIN/MAX prefix.
			int index = 1;
			foreach(KeyValuePair<string, string> entry in mainRequirement)
			{
				// Each value is "MODE#number", for example "MIN#40". The first part picks the
				// prefix text and the second part is the displayed value, so every value needs at
				// least one '#'.
				string[] parseString = entry.Value.Split('#');
				switch(parseString[0])
				{
					case "MAX":
						reqLabel.text = "*"+ gameData.getTextByRefId("stationEffectUI003");
						break;
					case "MIN":
						reqLabel.text = "*" + gameData.getTextByRefId("stationEffectUI004");
						break;
				}
	
				switch(index)
				{
					case 1:
						
						resultKey = entry.Key;						
						// The icon name is the lowercased key plus "-icon"; for example, "Weight"
						// becomes "weight-icon". This first key is also the return value.
						statSprite.spriteName = CommonAPI.toLower(entry.Key+"-icon");
						statLabel.text = parseString[1];
						
						reqLabel.transform.localPosition = new Vector3(20f, 0f);
						statSprite.transform.localPosition = new Vector3(40f, 0f);
						
						break;
	
					case 2:
						
						secStatSprite.spriteName = CommonAPI.toLower(entry.Key+"-icon");
						secStatLabel.text = parseString[1];
						
						// With a second requirement, the prefix and primary icon move left, and
						// the "or" text joins the two stats.
						reqLabel.transform.localPosition = new Vector3(-45f, 0f);
						statSprite.transform.localPosition = new Vector3(-25f, 0f);
						orLabel.text = gameData.getTextByRefId("stationEffectUI005");
	
						break;
				}
				index++;
			}
		}
		
		return resultKey;
	}

	private void displayStationPerk(string mainReqStat, Dictionary<string, int> perksRequirement, Dictionary<string, string> perksResult, GameObject perkRoot)
	{
		UILabel perkLabel = commonScreenObject.findChild(perkRoot, "perksTag/perksLabel").GetComponent<UILabel>();
		
		UISprite statSprite = commonScreenObject.findChild(perkRoot, "stat_icon").GetComponent<UISprite>();
		UILabel statLabel = commonScreenObject.findChild(perkRoot, "stat_icon/statValue").GetComponent<UILabel>();
		
		// The range starts at 0 to 100; "MAX" and "MIN" entries in perksRequirement override its
		// ends. Keys other than these two are ignored.
		int minPerk = 0;
		int maxPerk = 100;
		
		foreach(KeyValuePair<string, int> entry in perksRequirement)
		{
			switch(entry.Key)
			{
				case "MAX":
					maxPerk = entry.Value;
					break;
				case "MIN":
					minPerk = entry.Value;
					break;
			}
		}
		
		char equalAbove = '≥';
		char equalBelow = '≤';
		
		// perkDefault is the top of the main stat's range: 300 for weight, 200 for height, 150 for
		// age and 100 for anything else. It decides whether a maximum is shown.
		int perkDefault = 100;
		
		switch(CommonAPI.toLower(mainReqStat))
		{
			case "weight":
				perkDefault = 300;
				break;
			case "height":
				perkDefault = 200;
				break;
			case "age":
				perkDefault = 150;
				break;
		}
		
		statSprite.spriteName = CommonAPI.toLower(mainReqStat+"-icon");
		
		statSprite.transform.localPosition = new Vector3(-24f, statSprite.transform.localPosition.y, statSprite.transform.localPosition.x);
		
		// A minimum of 0 shows "≤max". A maximum equal to the stat's default top shows "≥min".
		// Anything else shows "min-max" and moves the icon further left. For example, weight with
		// MIN 200 and MAX 300 shows "≥200", and height with MIN 150 and MAX 180 shows "150-180".
		// The first check wins when both apply.
		if(minPerk == 0)
		{
			statLabel.text = (equalBelow+maxPerk.ToString());
		}
		else if(maxPerk == perkDefault)
		{
			statLabel.text = (equalAbove+minPerk.ToString());
		}
		else
		{
			statLabel.text = minPerk+ "-" + maxPerk;
			statSprite.transform.localPosition = new Vector3(-40f, statSprite.transform.localPosition.y, statSprite.transform.localPosition.x);
		}
		
		UISprite resultPerk1 = commonScreenObject.findChild(perkRoot, "qualityPerk").GetComponent<UISprite>();
		UILabel qualityLabel = commonScreenObject.findChild(resultPerk1.gameObject, "qualityLabel").GetComponent<UILabel>();
		
		UISprite resultPerk2 = commonScreenObject.findChild(perkRoot, "secondaryPerk").GetComponent<UISprite>();
		UILabel secondaryChanceLabel = commonScreenObject.findChild(perkRoot, "secondaryPerk/secondaryChance/label").GetComponent<UILabel>();
		
		GameObject qualityChance = commonScreenObject.findChild(resultPerk1.gameObject, "qualityChance").gameObject;
		
		UISprite bonusFrame = commonScreenObject.findChild(perkRoot, "bonusFrame").GetComponent<UISprite>();
		UILabel bonusLabel = commonScreenObject.findChild(bonusFrame.gameObject, "bonusFrame_text").GetComponent<UILabel>();
		bonusLabel.text = gameData.getTextByRefId("bonusText");
		
		bool hasQuality = false;
		bool hasSecondary = false;
		
		// Defaults are applied before reading results: the quality slot shows none-cross, the
		// secondary slot shows empty-cross, and both chance badges are hidden.
		resultPerk1.spriteName = "none-cross";
		qualityLabel.text = string.Empty;
		if(Constants.LANGUAGE == LanguageType.kLanguageTypeSimChinese || Constants.LANGUAGE == LanguageType.kLanguageTypeTradChinese)
		{
			qualityLabel.transform.localPosition = new Vector3(0f, -1.2f, 0f);
		}
		// default hide no quality fail chance:
		qualityChance.SetActive(false);
		
		resultPerk2.spriteName = "empty-cross";
		commonScreenObject.findChild(resultPerk2.gameObject, "secondaryChance").gameObject.SetActive(false);
		secondaryChanceLabel.text = string.Empty;
		
		foreach(KeyValuePair<string, string> entry in perksResult)
		{
			// QUALITY values look like "HIGH#1", where a second part of "0" shows the
			// qualityChance badge. SECONDARY values are an ingredient ref id plus a fraction, so
			// "#0.25" shows "25%".
			string[] parse = entry.Value.Split('#');
			switch(entry.Key)
			{
				case "QUALITY":
					switch(parse[0])
					{
						case "HIGH":
							resultPerk1.spriteName = "qualitybase-epic";
							qualityLabel.text = gameData.getTextByRefId("qualityHigh");
							
							qualityLabel.fontSize = 25;
							qualityLabel.color = new Color(241.0f/255.0f,126.0f/255.0f,21.0f/255.0f);
							break;
							
						case "MEDIUM":
							resultPerk1.spriteName = "qualitybase-good";
							qualityLabel.text = gameData.getTextByRefId("qualityMid");
							
							qualityLabel.fontSize = 20;
							qualityLabel.color = new Color(46.0f/255.0f, 203.0f/255.0f, 247.0f/255.0f);
							break;
						case "LOW":
							resultPerk1.spriteName = "qualitybase-okay";
							qualityLabel.text = gameData.getTextByRefId("qualityLow");
							
							qualityLabel.fontSize = 25;
							qualityLabel.color = new Color(77.0f/255.0f, 207.0f/255.0f, 90.0f/255.0f);
							break;
					}
					hasQuality = true;
					if(parse[1] == "0")
					{
						qualityChance.SetActive(true);
					}
					break;
				case "SECONDARY":
					resultPerk2.spriteName = gameData.getIngredientByRefId(parse[0]).getAssetName();
					commonScreenObject.findChild(resultPerk2.gameObject, "secondaryChance").gameObject.SetActive(true);
					
					secondaryChanceLabel.text = (CommonAPI.parseFloat(parse[1]) * 100f) + "%";
					hasSecondary = true;			
					break;
			}
			
			// The layout check runs after each entry, so the last pass reflects every entry seen.
			// If neither QUALITY nor SECONDARY appears, none of these branches run and the objects
			// keep their earlier visibility.
			if(hasQuality && hasSecondary)
			{
				// With both perks, the two icons sit side by side under the small bonus frame,
				// which is 100 wide.
				resultPerk1.gameObject.SetActive(true);
				resultPerk2.gameObject.SetActive(true);
				bonusFrame.gameObject.SetActive(true);
				bonusFrame.spriteName = "station-bonus-small";
				bonusFrame.width = 100;
				
				bonusFrame.transform.localPosition = new Vector3(68.6f, -11.9f, 0f);
				bonusFrame.transform.GetChild(0).localPosition = new Vector3(20f, 20f, 0f);
				resultPerk1.transform.localPosition = new Vector3(-38.7f, resultPerk1.transform.localPosition.y, resultPerk1.transform.localPosition.z);
				resultPerk2.transform.localPosition = new Vector3(58f, resultPerk2.transform.localPosition.y, resultPerk2.transform.localPosition.z);
			}
			else if(hasQuality && !hasSecondary)
			{
				// With quality only, that icon is centered and the bonus frame is hidden.
				resultPerk2.gameObject.SetActive(false);
				bonusFrame.gameObject.SetActive(false);
				resultPerk1.gameObject.SetActive(true);
				resultPerk1.transform.localPosition = new Vector3(0f, resultPerk1.transform.localPosition.y,resultPerk1.transform.localPosition.z);
			}
			else if(hasSecondary && !hasQuality)
			{
				// With secondary only, that icon is centered under the big bonus frame, which is
				// 222 wide.
				resultPerk1.gameObject.SetActive(false);
				resultPerk2.gameObject.SetActive(true);
				resultPerk2.transform.localPosition = new Vector3(0f, resultPerk2.transform.localPosition.y,resultPerk2.transform.localPosition.z);
				bonusFrame.gameObject.SetActive(true);
				bonusFrame.spriteName = "station-bonus-big";
				bonusFrame.width = 222;

				bonusFrame.transform.localPosition = new Vector3(8.47f, -11.9f, 0f);
				bonusFrame.transform.GetChild(0).localPosition = new Vector3(77.5f, 20f, 0f);
			}
		}
	}

	/// <summary>
	/// Pages facilities in the same way as showStationShopPage. The slot icon uses the facility's
	/// asset name, and there is never a mode badge.
	/// </summary>
	public void showFacilityShopPage()
	{
		PlayerV3 player = game.getPlayer();
		List<string> facilityList = player.getCurrentLevel().getShopFacilityList();
		Dictionary<string, Facility> facilityDic = gameData.getFacilityListByRefId(facilityList);
		
		listItemNum = facilityList.Count;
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
		
		int index = (listPage - 1) * pageItemNum;
		
		displayIndex = index;
		
		for(int i = 0; i < pageItemNum; i++)
		{
			GameObject item = commonScreenObject.findChild(currInfoObj, "SideMenu_Top_bg/KitchenItem_"+(i + 1)).gameObject;
			
			if(index + i < facilityList.Count && facilityDic.ContainsKey(facilityList[index + i]))
			{
				Facility tempFacility = facilityDic[facilityList[index + i]];
				
				commonScreenObject.findChild(item, "Slot_icon").GetComponent<UISprite>().spriteName = tempFacility.getAssetName();
				commonScreenObject.findChild(item, "Slot_icon_mod").GetComponent<UISprite>().spriteName = string.Empty;
				
				commonScreenObject.findChild(item, "None_img").gameObject.SetActive(false);
				UISprite newItem = commonScreenObject.findChild(item, "NotifIcon").GetComponent<UISprite>();
				
				GameObject activeRoot = commonScreenObject.findChild(item, "Active_base").gameObject;
				
				// An owned facility stays clickable but gets a "purchased" stamp rotated 15
				// degrees. Its notification dot is hidden and its new flag is cleared right away,
				// without it being selected.
				if(player.hasFacility(tempFacility))
				{
					item.GetComponent<UIButton>().isEnabled = true;
					
					activeRoot.SetActive(true);
					activeRoot.transform.localPosition = Vector3.zero;
					activeRoot.transform.localEulerAngles = new Vector3(0f,0f,15f);
					UILabel activeLabel = commonScreenObject.findChild(activeRoot, "Active_label").GetComponent<UILabel>();
					
					activeLabel.text = gameData.getTextByRefId("purchased");
					activeLabel.color = Color.white;
					
					newItem.alpha = 0f;

					player.removeNewShopItem(tempFacility.getFacilityRefId(), "FACILITY");
				}				
				else
				{
					// Facilities the player doesn't own hide the stamp and show the dot only while
					// the player still flags them as new.
					activeRoot.SetActive(false);
					item.GetComponent<UIButton>().isEnabled = true;
					
					if(player.checkNewShopItem(tempFacility.getFacilityRefId(), "FACILITY"))
					{
						newItem.alpha = 1f;
					}
					else
					{
						newItem.alpha = 0f;
					}
				}
			}
			else
			{
				commonScreenObject.findChild(item, "Slot_icon").GetComponent<UISprite>().spriteName = string.Empty;
				commonScreenObject.findChild(item, "Slot_icon_mod").GetComponent<UISprite>().spriteName = string.Empty;

				item.GetComponent<UIButton>().isEnabled = false;
				commonScreenObject.findChild(item, "None_img").gameObject.SetActive(true);
				item.GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";
				commonScreenObject.findChild(item, "NotifIcon").GetComponent<UISprite>().alpha = 0f;
				// Empty slots here also hide Active_base, since an earlier page may have stamped
				// this slot as purchased.
				commonScreenObject.findChild(item, "Active_base").gameObject.SetActive(false);
			}
		}
		
		// Redraws the facility details for displayIndex, which points at the first entry of this
		// page.
		showFacilityDetails();
	}
}
