/*
 * Manages the HUD, the paged side-menu lists and the sinner info window. HUD panels are moved by
 * tweening each one between a fixed shown local position and a fixed hidden one. A clicked slot on
 * the current list page becomes an absolute index, and the action is picked from currDisplay and
 * the current tab. Main and topping lists page with wraparound. The sinner window is built and
 * then refreshed from currSinner. showSinnerInfo must run before updateSinnerInfo and
 * updateSinnerDirt, because it sets the hasWash and currInfoObj fields they read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class InfoRootV3Script : MonoBehaviour
{
	/// <summary>
	/// Each known element name tweens one panel from its current local position to its shown or
	/// hidden target, and any other name does nothing. The shown targets match those showHud uses
	/// and the hidden targets match clearHud, so toggling single panels stays consistent with those
	/// two methods.
	/// </summary>
	public void showHideHUDElements(string aElem, bool isShow)
	{
		string elemName = aElem;
		switch (elemName)
		{
		case "CHAPTER":
		{
			// The chapter panel is found under this object. The timer, objective and pantheon
			// panels are found under scene roots looked up by name with GameObject.Find on every
			// call.
			TweenPosition chapterPanelTween = commonScreenObject.findChild(base.gameObject, "ChapterInfo_root/ChapterPanel").GetComponent<TweenPosition>();
			if (isShow)
			{
				commonScreenObject.tweenPosition(chapterPanelTween, chapterPanelTween.transform.localPosition, Vector3.zero, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
			else
			{
				commonScreenObject.tweenPosition(chapterPanelTween, chapterPanelTween.transform.localPosition, new Vector3(-500f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
			break;
		}
		case "INGREDIENT":
		{
			TweenPosition ingListTween = ingListObj.GetComponent<TweenPosition>();
			if (isShow)
			{
				commonScreenObject.tweenPosition(ingListTween, ingListObj.transform.localPosition, Vector3.zero, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
			else
			{
				commonScreenObject.tweenPosition(ingListTween, ingListObj.transform.localPosition, new Vector3(0f, 100f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
			break;
		}
		case "TIMER":
		{
			TweenPosition timerTween = commonScreenObject.findChild(GameObject.Find("Event_root"), "Timer_root/Timer_panel").GetComponent<TweenPosition>();
			if (isShow)
			{
				commonScreenObject.tweenPosition(timerTween, timerTween.transform.localPosition, new Vector3(-35f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
			else
			{
				commonScreenObject.tweenPosition(timerTween, timerTween.transform.localPosition, new Vector3(500f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
			break;
		}
		case "OBJECTIVE":
		{
			TweenPosition objectiveTween = commonScreenObject.findChild(GameObject.Find("Event_root"), "Objective_root/Objective_panel").GetComponent<TweenPosition>();
			if (isShow)
			{
				commonScreenObject.tweenPosition(objectiveTween, objectiveTween.transform.localPosition, new Vector3(0f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
			else
			{
				commonScreenObject.tweenPosition(objectiveTween, objectiveTween.transform.localPosition, new Vector3(500f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
			break;
		}
		case "PANTHEON":
		{
			TweenPosition pantheonTween = commonScreenObject.findChild(GameObject.Find("Pantheon_root"), "PantheonGrid").GetComponent<TweenPosition>();
			if (isShow)
			{
				// The pantheon grid keeps its current x and moves only on y, between 0 (shown) and
				// -300 (hidden).
				commonScreenObject.tweenPosition(pantheonTween, pantheonTween.transform.localPosition, new Vector3(pantheonTween.transform.localPosition.x, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
			else
			{
				commonScreenObject.tweenPosition(pantheonTween, pantheonTween.transform.localPosition, new Vector3(pantheonTween.transform.localPosition.x, -300f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
			break;
		}
		}
	}

	/// <summary>
	/// Closes the info window, hides all five HUD panels, pauses the scrolling text and shows
	/// instruction in the global warning label. Unlike showHideHUDElements, each tween starts from
	/// the panel's fixed shown position rather than its current position.
	/// </summary>
	public void clearHud(string instruction)
	{
		closeInfoWindow();
		TweenPosition chapterPanelTween = commonScreenObject.findChild(base.gameObject, "ChapterInfo_root/ChapterPanel").GetComponent<TweenPosition>();
		TweenPosition timerTween = commonScreenObject.findChild(GameObject.Find("Event_root"), "Timer_root/Timer_panel").GetComponent<TweenPosition>();
		TweenPosition objectiveTween = commonScreenObject.findChild(GameObject.Find("Event_root"), "Objective_root/Objective_panel").GetComponent<TweenPosition>();
		TweenPosition pantheonTween = commonScreenObject.findChild(GameObject.Find("Pantheon_root"), "PantheonGrid").GetComponent<TweenPosition>();
		TweenPosition ingListTween = ingListObj.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(chapterPanelTween, Vector3.zero, new Vector3(-500f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		commonScreenObject.tweenPosition(timerTween, new Vector3(-35f, 0f, 0f), new Vector3(500f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		commonScreenObject.tweenPosition(objectiveTween, new Vector3(0f, 0f, 0f), new Vector3(500f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		commonScreenObject.tweenPosition(pantheonTween, new Vector3(pantheonTween.transform.localPosition.x, 0f, 0f), new Vector3(pantheonTween.transform.localPosition.x, -300f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		commonScreenObject.tweenPosition(ingListTween, new Vector3(0f, 0f, 0f), new Vector3(0f, 100f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		textScrollScript.pauseText(true);
		commonScreenObject.findChild(base.gameObject, "GlobalWarningLabel").GetComponent<UILabel>().text = instruction;
	}

	/// <summary>
	/// Reverses clearHud: the same five panels tween from their fixed hidden positions to their
	/// shown ones, scrolling text resumes and the warning label is emptied.
	/// </summary>
	public void showHud()
	{
		closeInfoWindow();
		TweenPosition chapterPanelTween = commonScreenObject.findChild(base.gameObject, "ChapterInfo_root/ChapterPanel").GetComponent<TweenPosition>();
		TweenPosition timerTween = commonScreenObject.findChild(GameObject.Find("Event_root"), "Timer_root/Timer_panel").GetComponent<TweenPosition>();
		TweenPosition objectiveTween = commonScreenObject.findChild(GameObject.Find("Event_root"), "Objective_root/Objective_panel").GetComponent<TweenPosition>();
		TweenPosition pantheonTween = commonScreenObject.findChild(GameObject.Find("Pantheon_root"), "PantheonGrid").GetComponent<TweenPosition>();
		TweenPosition ingListTween = ingListObj.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(chapterPanelTween, new Vector3(-500f, 0f, 0f), Vector3.zero, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		commonScreenObject.tweenPosition(timerTween, new Vector3(500f, 0f, 0f), new Vector3(-35f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		commonScreenObject.tweenPosition(objectiveTween, new Vector3(500f, 0f, 0f), new Vector3(0f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		commonScreenObject.tweenPosition(pantheonTween, new Vector3(pantheonTween.transform.localPosition.x, -300f, 0f), new Vector3(pantheonTween.transform.localPosition.x, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		commonScreenObject.tweenPosition(ingListTween, new Vector3(0f, 100f, 0f), Vector3.zero, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		textScrollScript.unpauseText();
		commonScreenObject.findChild(base.gameObject, "GlobalWarningLabel").GetComponent<UILabel>().text = string.Empty;
	}

	/// <summary>
	/// The close button slides from x 200 to 0; hideGlobalCloseButton runs the same tween the other
	/// way.
	/// </summary>
	public void showGlobalCloseButton()
	{
		TweenPosition closeButtonTween = commonScreenObject.findChild(base.gameObject, "GlobalClose_root/GlobalCloseButton").GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(closeButtonTween, new Vector3(200f, 0f, 0f), new Vector3(0f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
	}

	public void hideGlobalCloseButton()
	{
		TweenPosition closeButtonTween = commonScreenObject.findChild(base.gameObject, "GlobalClose_root/GlobalCloseButton").GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(closeButtonTween, new Vector3(0f, 0f, 0f), new Vector3(200f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
	}

	/// <summary>
	/// aIndex is the 1-based slot on the current page. With listPage 2, pageItemNum 6 and aIndex 3,
	/// startIndex is 6 and listIndex is 8. Each case fetches the list for the current display and
	/// returns the name at listIndex. An index past the end breaks out of the switch, and an
	/// unknown display does the same, so the result is an empty string.
	/// </summary>
	public string getListItemTooltip(int aIndex)
	{
		PlayerV3 player = game.getPlayer();
		int startIndex = (listPage - 1) * pageItemNum;
		int listIndex = startIndex + aIndex - 1;
		switch (currDisplay)
		{
		case "KITCHEN":
		{
			// KITCHEN and RESEARCH2 call getFilteredRecipeList with different flag arguments, so
			// the same listIndex can name different recipes.
			List<Recipe> filteredRecipeList = player.getFilteredRecipeList(filterList, true, false, true);
			if (filteredRecipeList.Count <= listIndex)
			{
				break;
			}
			Recipe recipe = filteredRecipeList[listIndex];
			return recipe.getRecipeName();
		}
		case "TRIBUTE":
		{
			List<Dish> dishList = player.getDishList(false, true);
			if (dishList.Count <= listIndex)
			{
				break;
			}
			Dish dish = dishList[listIndex];
			return dish.getDishName();
		}
		// The current tab decides between facilities and stations. Either way, refIds come from
		// the current level's shop list and are resolved through a dictionary keyed by refId.
		case "STATION_SHOP":
			if (tabList[currTabIndex] == "FACILITIES")
			{
				List<string> shopFacilityList = player.getCurrentLevel().getShopFacilityList();
				if (shopFacilityList.Count > listIndex)
				{
					Dictionary<string, Facility> facilityListByRefId = gameData.getFacilityListByRefId(shopFacilityList);
					Facility facility = facilityListByRefId[shopFacilityList[listIndex]];
					return facility.getName();
				}
			}
			else
			{
				List<string> shopStationList = player.getCurrentLevel().getShopStationList();
				if (shopStationList.Count > listIndex)
				{
					Dictionary<string, BaseStationV3> stationListByRefId = gameData.getStationListByRefId(shopStationList);
					BaseStationV3 baseStation = stationListByRefId[shopStationList[listIndex]];
					return baseStation.getName();
				}
			}
			break;
		case "RESEARCH2":
		{
			List<Recipe> filteredRecipeList = player.getFilteredRecipeList(filterList, false, true, true);
			if (filteredRecipeList.Count <= listIndex)
			{
				break;
			}
			Recipe recipe = filteredRecipeList[listIndex];
			return recipe.getRecipeName();
		}
		case "BAR":
		{
			List<Dish> dishList = player.getDishList(false, true);
			if (dishList.Count <= listIndex)
			{
				break;
			}
			Dish dish = dishList[listIndex];
			return dish.getDishName();
		}
		// The BOOST tab reads FACILITY starch items, POWER UPS reads STATION starch items, and any
		// other tab reads the player's own stations.
		case "INVENTORY":
			if (tabList[currTabIndex] == "BOOST")
			{
				List<StarchItem> starchItemListByType = gameData.getStarchItemListByType("FACILITY", player.getCurrentLevel().getLevelIndex(), true, false);
				if (starchItemListByType.Count > listIndex)
				{
					StarchItem starchItem = starchItemListByType[listIndex];
					return starchItem.getName();
				}
			}
			else if (tabList[currTabIndex] == "POWER UPS")
			{
				List<StarchItem> starchItemListByType = gameData.getStarchItemListByType("STATION", player.getCurrentLevel().getLevelIndex(), true, false);
				if (starchItemListByType.Count > listIndex)
				{
					StarchItem starchItem = starchItemListByType[listIndex];
					return starchItem.getName();
				}
			}
			else
			{
				// The station dictionary is keyed by the 1-based index as a string, so listIndex 0
				// looks up "1". A slot whose refId is empty gets no tooltip.
				Dictionary<string, StationV3> stationList = player.getStationList();
				StationV3 currStation = stationList[(listIndex + 1).ToString()];
				if (currStation.getRefId() != string.Empty)
				{
					return currStation.getName();
				}
			}
			break;
		}
		return string.Empty;
	}

	/// <summary>
	/// Uses the same page arithmetic as getListItemTooltip, but stores the absolute index in
	/// displayIndex for the detail methods called below. The display and tab branches mirror those
	/// in navigateList.
	/// </summary>
	public void selectListItem(int aIndex)
	{
		int startIndex = (listPage - 1) * pageItemNum;
		displayIndex = startIndex + aIndex - 1;
		switch (currDisplay)
		{
		case "KITCHEN":
			showRecipeDetails();
			break;
		case "TRIBUTE":
			showDishDetails(true);
			break;
		case "STATION_SHOP":
			if (tabList[currTabIndex] == "FACILITIES")
			{
				showFacilityDetails();
			}
			else
			{
				showStationDetails();
			}
			break;
		case "RESEARCH2":
			showLabV2RecipeDetails();
			break;
		case "BAR":
			showDishDetails(true);
			break;
		case "INVENTORY":
			if (tabList[currTabIndex] == "BOOST")
			{
				showPowerUpsDetails("FACILITY");
			}
			else if (tabList[currTabIndex] == "POWER UPS")
			{
				showPowerUpsDetails("STATION");
			}
			else
			{
				showInventoryStationDetails();
			}
			break;
		}
	}

	/// <summary>
	/// Converts a topping slot on listToppingPage into currToppingIndex; only TRIBUTE acts on it.
	/// The bonus is ceil(effectFloat × dishScore) + effectInt. For example, 0.25 × 10 = 2.5 rounds
	/// up to 3, and with effectInt 3 the bonus is 6. That bonus is passed to
	/// CreateDishHighlightList before the dish details are redrawn.
	/// </summary>
	public void selectToppingListItem(int aIndex)
	{
		int startIndex = (listToppingPage - 1) * pageToppingItemNum;
		currToppingIndex = startIndex + aIndex - 1;
		switch (currDisplay)
		{
		case "TRIBUTE":
		{
			updateToppingDisplay();
			StarchItem starchItem = getPlayerToppingList()[currToppingIndex];
			int scoreBonus = Mathf.CeilToInt(starchItem.getEffectFloat() * getSelectedDish().getDishScore()) + starchItem.getEffectInt();
			CreateDishHighlightList(scoreBonus);
			showDishDetails(true);
			break;
		}
		}
	}

	/// <summary>
	/// Only the four dish and recipe list displays are refreshed. The page and slot are rebuilt
	/// from displayIndex: with displayIndex 8 and pageItemNum 6, aIndex is 3 and listPage is 2.
	/// selectListItem then recomputes displayIndex as 6 + 3 - 1 = 8.
	/// </summary>
	public void refreshOpenMenu()
	{
		if (currDisplay == "KITCHEN" || currDisplay == "TRIBUTE" || currDisplay == "RESEARCH2" || currDisplay == "BAR")
		{
			int savedDisplayIndex = displayIndex;
			int aIndex = savedDisplayIndex % pageItemNum + 1;
			listPage = savedDisplayIndex / pageItemNum + 1;
			if (currDisplay == "TRIBUTE")
			{
				// On TRIBUTE the highlight list is rebuilt with a zero bonus before the page is
				// redrawn.
				CreateDishHighlightList(0);
			}
			// A flip of 0 redraws the page computed above without moving it, then the saved slot
			// is reselected.
			navigateList(0);
			selectListItem(aIndex);
		}
	}

	/// <summary>
	/// aFlip is the page delta, and 0 only redraws. Going past the last page wraps to 1, and going
	/// below 1 wraps to the last page. With 3 pages, page 3 plus 1 gives 4, which becomes 1. After
	/// updating the page label, the page is drawn by the display- and tab-specific method.
	/// </summary>
	public void navigateList(int aFlip)
	{
		listPage += aFlip;
		int listPageTotal = getListPageTotal();
		if (listPage > listPageTotal)
		{
			listPage = 1;
		}
		else if (listPage < 1)
		{
			listPage = listPageTotal;
		}
		updatePageNum(listPage, listPageTotal);
		switch (currDisplay)
		{
		case "KITCHEN":
			showRecipeListPage();
			break;
		case "TRIBUTE":
			showDishListPage();
			break;
		case "STATION_SHOP":
			if (tabList[currTabIndex] == "FACILITIES")
			{
				showFacilityShopPage();
			}
			else
			{
				showStationShopPage();
			}
			break;
		case "RESEARCH2":
			showLabV2ListPage();
			break;
		case "BAR":
			showDishListPage();
			break;
		case "INVENTORY":
			if (tabList[currTabIndex] == "POWER UPS")
			{
				showStationPowerUpListPage("STATION", true);
			}
			else if (tabList[currTabIndex] == "BOOST")
			{
				showStationPowerUpListPage("FACILITY", true);
			}
			else
			{
				showInventoryListPage();
			}
			break;
		}
	}

	/// <summary>
	/// Both numbers are clamped to at least 1, so an empty list reads "1/1". The label is looked up
	/// inside currInfoObj, so an info window must already exist.
	/// </summary>
	private void updatePageNum(int aPage, int aMax)
	{
		UILabel pageNumLabel = commonScreenObject.findChild(currInfoObj, "PageNum_label").GetComponent<UILabel>();
		pageNumLabel.text = Mathf.Max(1, aPage) + "/" + Mathf.Max(1, aMax);
	}

	/// <summary>
	/// Wraps listToppingPage the same way navigateList wraps listPage. On TRIBUTE it selects the
	/// first topping of the new page: page 2 with 4 per page gives currToppingIndex 4. No page
	/// label is updated here.
	/// </summary>
	public void navigateToppingList(int aFlip)
	{
		listToppingPage += aFlip;
		int toppingListPageTotal = getToppingListPageTotal();
		if (listToppingPage > toppingListPageTotal)
		{
			listToppingPage = 1;
		}
		else if (listToppingPage < 1)
		{
			listToppingPage = toppingListPageTotal;
		}
		switch (currDisplay)
		{
		case "TRIBUTE":
			currToppingIndex = (listToppingPage - 1) * pageToppingItemNum;
			updateToppingDisplay();
			showDishDetails(true);
			break;
		}
	}

	/// <summary>
	/// The float cast makes the division round up instead of truncating. For example, 13 items at 6
	/// per page gives 2.17, so 3 pages; 0 items gives 0 pages.
	/// </summary>
	public int getListPageTotal()
	{
		return Mathf.CeilToInt((float)listItemNum / pageItemNum);
	}

	public int getToppingListPageTotal()
	{
		return Mathf.CeilToInt((float)listToppingItemNum / pageToppingItemNum);
	}

	/// <summary>
	/// An empty id on currSinner counts as no sinner; showSinnerInfo uses the same test to decide
	/// whether to pick a new one.
	/// </summary>
	public bool checkIsNewSinner()
	{
		if (currSinner.getId() == string.Empty)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Rechecks the wash unlock and can resync the character controller with currSinner. It then
	/// picks a new sinner when there is none or a refId is forced. If a sinner exists after that,
	/// it builds the window when another display is showing, refreshes it, opens it and marks the
	/// pit button active. If the id is still empty, nothing is shown.
	/// </summary>
	public void showSinnerInfo(string aForceSinnerRefId = "", bool refreshSinner = false)
	{
		PlayerV3 player = game.getPlayer();
		// hasWash is cached in a field here; updateSinnerDirt reads it later without rechecking
		// the level.
		hasWash = player.checkLevel(gameData.getIntConstantByRefID("WASH_UNLOCK"));
		if (refreshSinner)
		{
			CharacterController sinnerController = commonScreenObject.findChild(GameObject.Find("SinnerRoom").gameObject, "Common Potato").GetComponent<CharacterController>();
			sinnerController.setReferenceAbsolute(currSinner);
		}
		// A non-empty aForceSinnerRefId always replaces the current sinner, even when one already
		// exists.
		if (currSinner.getId() == string.Empty || aForceSinnerRefId != string.Empty)
		{
			showNewSinner(aForceSinnerRefId);
		}
		if (currSinner.getId() != string.Empty)
		{
			// The window is only rebuilt when another display is showing. While SINNER is already
			// open, the existing window and its layout are reused and only refreshed.
			if (currDisplay != "SINNER")
			{
				closeInfoWindow();
				// The new window is instantiated from baseInfoObj, parented under SideMenu_root
				// and placed at x -500, which is the same x the chapter panel uses when hidden.
				currInfoObj = UnityEngine.Object.Instantiate(baseInfoObj) as GameObject;
				currInfoObj.name = "InfoObj";
				currInfoObj.transform.parent = commonScreenObject.findChild(base.gameObject, "SideMenu_root").transform;
				currInfoObj.transform.localScale = Vector3.one;
				currInfoObj.transform.localPosition = new Vector3(-500f, 0f, 0f);
				CommonAPI.ReplaceAllFonts(currInfoObj);
				UILabel titleLabel = commonScreenObject.findChild(currInfoObj, "Title_bg/Kitchen_title").GetComponent<UILabel>();
				titleLabel.text = gameData.getTextByRefId("pitTitle");
				commonScreenObject.findChild(currInfoObj, "SinnerPortrait/Report_button/Report_label").GetComponent<UILabel>().text = gameData.getTextByRefId("sendToGodButton1");
				commonScreenObject.findChild(currInfoObj, "SinnerPortrait/Report_button/Report_label_1").GetComponent<UILabel>().text = gameData.getTextByRefId("sendToGodButton2");
				GameObject toolbar = commonScreenObject.findChild(currInfoObj, "Toolbar_root").gameObject;
				List<GameObject> activeTools = new List<GameObject>();
				if (hasWash)
				{
					GameObject washTool = commonScreenObject.findChild(toolbar, "Tool_1").gameObject;
					washTool.SetActive(true);
					// The wash button is enabled only while dirt is above 0; updateSinnerDirt
					// applies the same rule on later updates.
					if (currSinner.getDirt() > 0f)
					{
						washTool.GetComponent<UIButton>().isEnabled = true;
					}
					else
					{
						washTool.GetComponent<UIButton>().isEnabled = false;
					}
					activeTools.Add(washTool);
				}
				else
				{
					commonScreenObject.findChild(toolbar, "Tool_1").gameObject.SetActive(false);
				}
				if (player.checkLevel(gameData.getIntConstantByRefID("HEAVEN_UNLOCK")))
				{
					GameObject heavenTool = commonScreenObject.findChild(toolbar, "Tool_2").gameObject;
					heavenTool.SetActive(true);
					activeTools.Add(heavenTool);
				}
				else
				{
					commonScreenObject.findChild(toolbar, "Tool_2").gameObject.SetActive(false);
				}
				// Two active tools are placed at x 90 and -90, and a single tool is centred. With
				// no tools, the toolbar is hidden and the background is shortened to 575.
				if (activeTools.Count > 1)
				{
					activeTools[0].transform.localPosition = new Vector3(90f, 0f, 0f);
					activeTools[1].transform.localPosition = new Vector3(-90f, 0f, 0f);
				}
				else if (activeTools.Count > 0)
				{
					activeTools[0].transform.localPosition = Vector3.zero;
				}
				else
				{
					commonScreenObject.findChild(currInfoObj, "Toolbar_root").gameObject.SetActive(false);
					commonScreenObject.findChild(currInfoObj, "panel_bg").GetComponent<UISprite>().height = 575;
				}
			}
			updateSinnerInfo();
			openInfoWindow("SINNER");
			pitButton.normalSprite = "sort-buttonactive";
		}
	}

	/// <summary>
	/// Fills the name and description and shows the physical stats once their level unlock is
	/// reached. Otherwise it hides them and moves the sin stats up to y -455. When the toolbar is
	/// active, it also moves the toolbar to y -580 and sets the background height to 660. It
	/// depends on the toolbar's active state set in showSinnerInfo.
	/// </summary>
	public void updateSinnerInfo()
	{
		PlayerV3 player = game.getPlayer();
		commonScreenObject.findChild(currInfoObj, "SinnerName").GetComponent<UILabel>().text = currSinner.getName();
		commonScreenObject.findChild(currInfoObj, "SpeechBubble/SinnerText").GetComponent<UILabel>().text = currSinner.getDesc();
		GameObject physStats = commonScreenObject.findChild(currInfoObj, "SinnerPhysStats").gameObject;
		if (player.checkLevel(gameData.getIntConstantByRefID("PHYS_STAT_UNLOCK")))
		{
			physStats.SetActive(true);
			commonScreenObject.findChild(currInfoObj, "SinnerPhysStats/Height_icon/Stat_label").GetComponent<UILabel>().text = currSinner.getHeight().ToString();
			commonScreenObject.findChild(currInfoObj, "SinnerPhysStats/Weight_icon/Stat_label").GetComponent<UILabel>().text = currSinner.getWeight().ToString();
			commonScreenObject.findChild(currInfoObj, "SinnerPhysStats/Age_icon/Stat_label").GetComponent<UILabel>().text = currSinner.getAge().ToString();
			commonScreenObject.findChild(currInfoObj, "SinnerPhysStats/Height_icon/Stat_unit").GetComponent<UILabel>().text = gameData.getTextByRefId("heightUnit");
			commonScreenObject.findChild(currInfoObj, "SinnerPhysStats/Weight_icon/Stat_unit").GetComponent<UILabel>().text = gameData.getTextByRefId("weightUnit");
			commonScreenObject.findChild(currInfoObj, "SinnerPhysStats/Age_icon/Stat_unit").GetComponent<UILabel>().text = gameData.getTextByRefId("ageUnit");
		}
		else
		{
			physStats.SetActive(false);
			commonScreenObject.findChild(currInfoObj, "SinnerStat").localPosition = new Vector3(183f, -455f, 0f);
			if (commonScreenObject.findChild(currInfoObj, "Toolbar_root").gameObject.activeSelf)
			{
				commonScreenObject.findChild(currInfoObj, "Toolbar_root").localPosition = new Vector3(183f, -580f, 0f);
				commonScreenObject.findChild(currInfoObj, "panel_bg").GetComponent<UISprite>().height = 660;
			}
		}
		// Stat bars and dirt are refreshed on every call, not only when the window is built.
		updateSinnerStatDisplay();
		updateSinnerDirt();
		// The report button is shown only while a sinner event is active, which is marked by a
		// non-empty event refId.
		if (player.getCurrSinnerEvent().getSinnerEventRefId() != string.Empty)
		{
			commonScreenObject.findChild(currInfoObj, "SinnerPortrait/Report_button").gameObject.SetActive(true);
		}
		else
		{
			commonScreenObject.findChild(currInfoObj, "SinnerPortrait/Report_button").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Each stat is shown as text and as a bar filled to value / 100, so a malice of 45 gives a
	/// fillAmount of 0.45.
	/// </summary>
	private void updateSinnerStatDisplay()
	{
		commonScreenObject.findChild(currInfoObj, "SinnerStat/Malice/value").GetComponent<UILabel>().text = currSinner.getMalice().ToString();
		commonScreenObject.findChild(currInfoObj, "SinnerStat/Malice/fill").GetComponent<UISprite>().fillAmount = currSinner.getMalice() / 100f;
		commonScreenObject.findChild(currInfoObj, "SinnerStat/Pride/value").GetComponent<UILabel>().text = currSinner.getPride().ToString();
		commonScreenObject.findChild(currInfoObj, "SinnerStat/Pride/fill").GetComponent<UISprite>().fillAmount = currSinner.getPride() / 100f;
		commonScreenObject.findChild(currInfoObj, "SinnerStat/Greed/value").GetComponent<UILabel>().text = currSinner.getGreed().ToString();
		commonScreenObject.findChild(currInfoObj, "SinnerStat/Greed/fill").GetComponent<UISprite>().fillAmount = currSinner.getGreed() / 100f;
		commonScreenObject.findChild(currInfoObj, "SinnerStat/Apathy/value").GetComponent<UILabel>().text = currSinner.getApathy().ToString();
		commonScreenObject.findChild(currInfoObj, "SinnerStat/Apathy/fill").GetComponent<UISprite>().fillAmount = currSinner.getApathy() / 100f;
	}

	/// <summary>
	/// Once the event duration has passed, the event sinner is used directly. Otherwise a sinner is
	/// generated, forced to aForceSinnerRefId when that is given. If an event is active, the
	/// generated sinner is compared with the event sinner on each field named in the event's
	/// display data. It is swapped for the event sinner only when every named field matches. An
	/// empty display list leaves isMatch true, so the swap happens; unknown entries do not affect
	/// the match.
	/// </summary>
	private void showNewSinner(string aForceSinnerRefId = "")
	{
		PlayerV3 player = game.getPlayer();
		CharacterController sinnerController = commonScreenObject.findChild(GameObject.Find("SinnerRoom").gameObject, "Common Potato").GetComponent<CharacterController>();
		if (player.passSinnerEventDuration())
		{
			currSinner = player.getEventSinner();
			sinnerController.setReferenceAbsolute(currSinner);
		}
		else
		{
			currSinner = generateSinner(aForceSinnerRefId);
			if (player.getCurrSinnerEvent().getSinnerEventRefId() != string.Empty)
			{
				// For example, with display data of NAME and SIN_STATS, equal names but a
				// different malice set isMatch to false, so the generated sinner is kept.
				bool isMatch = true;
				SinnerV3 eventSinner = player.getEventSinner();
				List<string> displayDataList = player.getCurrSinnerEvent().getDisplayDataList();
				using (List<string>.Enumerator enumerator = displayDataList.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						string displayData = enumerator.Current;
						switch (displayData)
						{
						case "NAME":
							if (eventSinner.getName() != currSinner.getName())
							{
								isMatch = false;
							}
							break;
						case "DESC":
							if (eventSinner.getDesc() != currSinner.getDesc())
							{
								isMatch = false;
							}
							break;
						case "SIN_STATS":
							if (eventSinner.getMalice() != currSinner.getMalice() || eventSinner.getPride() != currSinner.getPride() || eventSinner.getGreed() != currSinner.getGreed() || eventSinner.getApathy() != currSinner.getApathy())
							{
								isMatch = false;
							}
							break;
						case "PHYS_STATS":
							if (eventSinner.getHeight() != currSinner.getHeight() || eventSinner.getWeight() != currSinner.getWeight() || eventSinner.getAge() != currSinner.getAge())
							{
								isMatch = false;
							}
							break;
						case "IMAGE":
							// IMAGE compares the physical stats, the hair refId, the eye, mouth
							// and face-hair indexes, and the dirt.
							if (eventSinner.getHeight() != currSinner.getHeight() || eventSinner.getWeight() != currSinner.getWeight() || eventSinner.getAge() != currSinner.getAge() || eventSinner.getHair().getHairRefId() != currSinner.getHair().getHairRefId() || eventSinner.getEyeIndex() != currSinner.getEyeIndex() || eventSinner.getMouthIndex() != currSinner.getMouthIndex() || eventSinner.getFaceHairIndex() != currSinner.getFaceHairIndex() || eventSinner.getDirt() != currSinner.getDirt())
							{
								isMatch = false;
							}
							break;
						}
					}
				}
				if (isMatch)
				{
					currSinner = eventSinner;
				}
			}
			// In this branch the controller receives whichever sinner won the comparison; in the
			// other branch it was already set above.
			sinnerController.setReferenceAbsolute(currSinner);
		}
	}

	/// <summary>
	/// Passes the current dirt to the sinner's character controller. When wash is unlocked, the
	/// wash button is enabled only while dirt is above 0. It reads hasWash as last set by
	/// showSinnerInfo, and the toolbar inside currInfoObj.
	/// </summary>
	public void updateSinnerDirt()
	{
		CharacterController sinnerController = commonScreenObject.findChild(GameObject.Find("SinnerRoom").gameObject, "Common Potato").GetComponent<CharacterController>();
		sinnerController.updateDirt(false, currSinner.getDirt());
		GameObject toolbar = commonScreenObject.findChild(currInfoObj, "Toolbar_root").gameObject;
		if (hasWash)
		{
			UIButton washButton = commonScreenObject.findChild(toolbar, "Tool_1").GetComponent<UIButton>();
			if (currSinner.getDirt() <= 0f)
			{
				washButton.isEnabled = false;
			}
			else
			{
				washButton.isEnabled = true;
			}
		}
	}
}
