/*
 * Runs the starch shop screen. Awake finds the scene controllers, fills the stage label, dresses
 * the shopkeeper, starts the scrolling background and builds the category tabs. Each tab maps to
 * an item type, whose list comes from gameData filtered by the current level index. The shop shows
 * that list three items per page. currTabIndex, currPage and currDisplayIndex are shared state
 * that the click, tooltip, select and buy paths all read to turn a slot number into a list index.
 * Purchases spend starch through the player and then redraw the page. The "new" badges on tabs and
 * items are recomputed from each item's new flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarchShopScript : MonoBehaviour
{
	private GameV3 game;

	private PlayerV3 player;

	private GameDataV3 gameData;

	private CommonScreenObject commonScreenObject;

	private AudioController audioController;

	private ViewController viewController;

	private HellGateV3ProtoController hellGateController;

	public TweenPosition bgTween;

	public UILabel starchLabel;

	public UILabel starchPop;

	public UILabel stageLabel;

	public GameObject tabRoot;

	/// <summary>
	/// Keyed by tab index 1 to 4, but only tabs whose type has items at the current level are
	/// added, so its keys can have gaps.
	/// </summary>
	private Dictionary<int, UIButton> tabList;

	/// <summary>
	/// Parallels tabList; maps a tab index to the item type string passed to
	/// getStarchItemListByType.
	/// </summary>
	private Dictionary<int, string> tabTypeList;

	private int currTabIndex;

	/// <summary>
	/// Index into the whole item list of the current tab, not a slot on the page.
	/// </summary>
	private int currDisplayIndex;

	public GameObject pageRoot;

	/// <summary>
	/// One-based page number; getPageFirstIndex converts it to a list offset.
	/// </summary>
	private int currPage;

	/// <summary>
	/// Cached item count of the current tab, refreshed only by updatePageList; getListPageTotal
	/// reads this cached value.
	/// </summary>
	private int listItemNum;

	/// <summary>
	/// Slots per page; it must match the ShopItem_0..ShopItem_2 children under pageRoot, since both
	/// the slot-to-index math and the redraw loop use it.
	/// </summary>
	private const int pageItemNum = 3;

	public UILabel pageNumLabel;

	public UIButton prevButton;

	public UIButton nextButton;

	public UIButton closeButton;

	public RuntimeAnimatorController shopkeeperAnimator;

	public CharacterModelScript shopkeeperModel;

	public TweenScale shopkeeperBubbleTween;

	public UnityEngine.Object bgStripBase;

	public GameObject bgRoot;

	private List<GameObject> bgStripList;

	/// <summary>
	/// Set by dismissShop so repeated continue clicks start the exit transition only once.
	/// </summary>
	private bool isClosed;

	private void Awake()
	{
		game = GameObject.Find("Game").GetComponent<GameV3>();
		player = game.getPlayer();
		gameData = game.getGameData();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		hellGateController = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();
		// An empty next-stage reference marks the level's last stage, which uses a different text
		// that only fills the circle name.
		if (player.getCurrentStage().getNextStageRefId() == string.Empty)
		{
			stageLabel.text = gameData.getTextByRefIdWithDynText("chapterInfoLastDay", "[circleName]", CommonAPI.convertIntToRoman(player.getCurrentLevel().getLevelIndex()));
		}
		else
		{
			List<string> aKeyList = new List<string>();
			List<string> aValueList = new List<string>();
			aKeyList.Add("[circleName]");
			aKeyList.Add("[partNum]");
			aValueList.Add(CommonAPI.convertIntToRoman(player.getCurrentLevel().getLevelIndex()));
			aValueList.Add(player.getCurrentStage().getStageLevel().ToString());
			stageLabel.text = gameData.getTextByRefIdWithDynTextList("chapterInfo", aKeyList, aValueList);
		}
		Material eyesMaterial = Resources.Load("Models/Gods/Common/Materials/potatogod-eyes_mat") as Material;
		Material mouthMaterial = Resources.Load("Models/Gods/Common/Materials/potatogod-mouth_mat") as Material;
		Material facialHairMaterial = Resources.Load("Models/Gods/Common/Materials/potatogod-facialhair_mat") as Material;
		// The three face materials are loaded first because setModel takes them along with the
		// cutscene model and animator.
		shopkeeperModel.setModel("Shopkeeper", gameData.getCutsceneModelByRefId("70507"), shopkeeperAnimator, eyesMaterial, mouthMaterial, facialHairMaterial);
		StartCoroutine(doBgAnimation());
		// makeTabList ends by selecting tab 1, which fills the first page and sets a shopkeeper
		// line through selectCurrentItem.
		makeTabList();
		// Shown last so the welcome line replaces the affordability line set during the first
		// selection.
		showShopkeeperMessage(gameData.getRandomTextFromSet("STARCH_SHOP_WELCOME"));
	}

	public void processClick(GameObject clickObj)
	{
		string[] nameParts;
		int buySlot;
		int pageFirstIndex;
		int firstIndex;
		int nameIndex;
		switch (clickObj.name)
		{
		case "Buy_button":
			audioController.playClickAudio();
			// The buy button's parent is named ShopItem_<slot>, so the part after the underscore
			// is the slot; for example, page 2 slot 1 gives (2-1)*3+1 = list index 4.
			buySlot = CommonAPI.parseInt(clickObj.transform.parent.name.Split('_')[1]);
			pageFirstIndex = getPageFirstIndex(currPage);
			firstIndex = pageFirstIndex + buySlot;
			StarchItem buyItem = gameData.getStarchItemListByType(tabTypeList[currTabIndex], player.getCurrentLevel().getLevelIndex())[firstIndex];
			// selectCurrentItem clears the new flag, so the flag is saved and restored. That lets
			// buyCurrentItem still see a first purchase and call setFirstOwned.
			bool buyItemWasNew = buyItem.checkIsNew();
			selectCurrentItem(firstIndex);
			buyItem.setIsNew(buyItemWasNew);
			buyCurrentItem();
			buyItem.setIsNew(false);
			// buyCurrentItem already refreshes the page; this second refresh redraws it once the
			// new flag is cleared.
			updatePageList(false);
			break;
		case "ShopPrev_button":
			audioController.playClickAudio();
			navigateList(-1);
			break;
		case "ShopNext_button":
			audioController.playClickAudio();
			navigateList(1);
			break;
		case "StarchShopContinue_button":
			audioController.playNoClickAudio();
			dismissShop();
			break;
		default:
			// Names without an underscore leave nameParts[1] absent, but only the "ShopItem" and "Tab"
			// branches read it.
			nameParts = clickObj.name.Split('_');
			switch (nameParts[0])
			{
			case "ShopItem":
				audioController.playClickAudio();
				// Uses the same slot-to-index mapping as the buy button; the redraw keeps the
				// chosen selection instead of jumping to the page's first item.
				nameIndex = CommonAPI.parseInt(nameParts[1]);
				pageFirstIndex = getPageFirstIndex(currPage);
				firstIndex = pageFirstIndex + nameIndex;
				selectCurrentItem(firstIndex);
				updatePageList(false);
				break;
			case "Tab":
				audioController.playClickAudio();
				nameIndex = CommonAPI.parseInt(nameParts[1]);
				selectStarchShopTab(nameIndex);
				break;
			}
			break;
		}
	}

	public void processTooltip(GameObject hoverObj)
	{
		string[] nameParts = hoverObj.name.Split('_');
		switch (nameParts[0])
		{
		case "ShopItem":
		{
			List<StarchItem> starchItemListByType = gameData.getStarchItemListByType(tabTypeList[currTabIndex], player.getCurrentLevel().getLevelIndex());
			int slot = CommonAPI.parseInt(nameParts[1]);
			int pageFirstIndex = getPageFirstIndex(currPage);
			int firstIndex = pageFirstIndex + slot;
			// The last page can have empty slots, so hovering past the end of the list shows
			// nothing.
			if (starchItemListByType.Count > firstIndex)
			{
				StarchItem starchItem = starchItemListByType[firstIndex];
				string starchItemFlavor = starchItem.getStarchItemFlavor();
				if (starchItemFlavor != string.Empty)
				{
					// Wraps the flavor text in NGUI colour and italic markup; items with empty
					// flavor get no tooltip.
					CustomTooltip.Show("[808080][i]" + starchItemFlavor + "[/i][-]", true, TooltipDirection.TooltipDirectionNone);
				}
			}
			break;
		}
		}
	}

	private void makeTabList()
	{
		tabList = new Dictionary<int, UIButton>();
		tabTypeList = new Dictionary<int, string>();
		// The order of these calls fixes which tab index belongs to which item type.
		makeTab(1, gameData.getTextByRefId("powerups"), "STATION");
		makeTab(2, gameData.getTextByRefId("boosts"), "FACILITY");
		makeTab(3, gameData.getTextByRefId("toppings"), "TOPPING");
		makeTab(4, gameData.getTextByRefId("logoItems"), "LOGO");
		selectStarchShopTab(1);
	}

	public void selectStarchShopTab(int aIndex)
	{
		currTabIndex = aIndex;
		updateTabList();
		currPage = 1;
		updatePageList(true);
		updatePageNav();
	}

	private void makeTab(int aIndex, string aText, string aType)
	{
		// A tab is shown and registered only when its type has items for the current level;
		// otherwise it is hidden and left out of both dictionaries.
		if (gameData.getStarchItemListByType(aType, player.getCurrentLevel().getLevelIndex()).Count > 0)
		{
			GameObject tabObject = commonScreenObject.findChild(tabRoot, "Tab_" + aIndex).gameObject;
			if (tabObject != null)
			{
				tabObject.SetActive(true);
				tabObject.GetComponentInChildren<UILabel>().text = aText;
				tabObject.transform.parent = tabRoot.transform;
				tabList.Add(aIndex, tabObject.GetComponent<UIButton>());
				tabTypeList.Add(aIndex, aType);
			}
			return;
		}
		// Empty tab types end here, so their indices never appear in tabList or tabTypeList.
		GameObject hiddenTabObject = commonScreenObject.findChild(tabRoot, "Tab_" + aIndex).gameObject;
		if (hiddenTabObject != null)
		{
			hiddenTabObject.SetActive(false);
		}
	}

	public void updateTabList()
	{
		Dictionary<int, UIButton>.KeyCollection.Enumerator tabEnumerator = tabList.Keys.GetEnumerator();
		while (tabEnumerator.MoveNext())
		{
			int tabIndex = tabEnumerator.Current;
			List<StarchItem> starchItemListByType = gameData.getStarchItemListByType(tabTypeList[tabIndex], player.getCurrentLevel().getLevelIndex());
			// The tab badge is hidden first, then lit if any item of that type still has its new
			// flag.
			UISprite tabNewBadge = commonScreenObject.findChild(tabList[tabIndex].gameObject, "Tab_new").GetComponent<UISprite>();
			tabNewBadge.alpha = 0f;
			foreach (StarchItem item in starchItemListByType)
			{
				if (item.checkIsNew())
				{
					tabNewBadge.alpha = 1f;
					break;
				}
			}
			// The active tab is disabled so it can't be clicked again. Its label and badge are
			// moved to other local offsets than those of the inactive tabs.
			if (tabIndex == currTabIndex)
			{
				tabList[tabIndex].isEnabled = false;
				commonScreenObject.findChild(tabList[tabIndex].gameObject, "Tab_label").transform.localPosition = new Vector3(-108f, 0f, 0f);
				tabNewBadge.transform.localPosition = new Vector3(-204f, 36f, 0f);
			}
			else
			{
				tabList[tabIndex].isEnabled = true;
				commonScreenObject.findChild(tabList[tabIndex].gameObject, "Tab_label").transform.localPosition = new Vector3(-96f, 0f, 0f);
				tabNewBadge.transform.localPosition = new Vector3(-150f, 36f, 0f);
			}
		}
	}

	/// <summary>
	/// Redraws the starch total and all three slots of currPage. With resetDisplay true it also
	/// selects the page's first item, which sets a shopkeeper line and clears that item's new flag.
	/// </summary>
	private void updatePageList(bool resetDisplay = true)
	{
		int starch = player.getStarch();
		starchLabel.text = gameData.getTextByRefIdWithDynText("starchUnit", "[starch]", CommonAPI.formatNumber(starch));
		List<StarchItem> starchItemListByType = gameData.getStarchItemListByType(tabTypeList[currTabIndex], player.getCurrentLevel().getLevelIndex());
		// listItemNum is updated here, so page navigation sees the current tab's count only after
		// this runs.
		listItemNum = starchItemListByType.Count;
		int pageFirstIndex = getPageFirstIndex(currPage);
		if (resetDisplay)
		{
			selectCurrentItem(pageFirstIndex);
		}
		for (int i = 0; i < pageItemNum; i++)
		{
			UIButton itemButton = commonScreenObject.findChild(pageRoot.gameObject, "ShopItem_" + i).GetComponent<UIButton>();
			UILabel nameLabel = commonScreenObject.findChild(itemButton.gameObject, "ShopItem_name").GetComponent<UILabel>();
			UILabel descLabel = commonScreenObject.findChild(itemButton.gameObject, "ShopItem_desc").GetComponent<UILabel>();
			UISprite newBadge = commonScreenObject.findChild(itemButton.gameObject, "ShopItem_new").GetComponent<UISprite>();
			UISprite imageBg = commonScreenObject.findChild(itemButton.gameObject, "ShopItem_imageBg").GetComponent<UISprite>();
			UISprite itemImage = commonScreenObject.findChild(imageBg.gameObject, "ShopItem_image").GetComponent<UISprite>();
			UISprite logoImage = commonScreenObject.findChild(itemButton.gameObject, "ShopItem_image_logo").GetComponent<UISprite>();
			UISprite ownedBg = commonScreenObject.findChild(imageBg.gameObject, "ShopItem_ownedBg").GetComponent<UISprite>();
			UILabel ownCountLabel = ownedBg.GetComponentInChildren<UILabel>();
			UIButton buyButton = commonScreenObject.findChild(itemButton.gameObject, "Buy_button").GetComponent<UIButton>();
			// Slots past the end of the list fall to the blank branch below, which disables the
			// card and hides its buy button.
			if (pageFirstIndex + i < starchItemListByType.Count)
			{
				StarchItem starchItem = starchItemListByType[pageFirstIndex + i];
				// Logo items are priced by their logo part's unlock value, not the item price, and
				// show no owned count.
				if (starchItem.getItemType() == "LOGO")
				{
					nameLabel.text = starchItem.getName();
					descLabel.text = starchItem.getDesc();
					imageBg.alpha = 1f;
					itemImage.alpha = 0f;
					ownCountLabel.text = string.Empty;
					ownedBg.alpha = 0f;
					LogoPart logoPartByRefId = gameData.getLogoPartByRefId(starchItem.getAssetName());
					logoImage.alpha = 1f;
					logoImage.spriteName = logoPartByRefId.getAssetName();
					int unlockValue = logoPartByRefId.getUnlockValue();
					// A logo the player already owns keeps a disabled button labelled "purchased"
					// instead of a price.
					if (player.CheckOwnLogoPart(logoPartByRefId))
					{
						newBadge.alpha = 0f;
						buyButton.gameObject.SetActive(true);
						buyButton.isEnabled = false;
						UILabel[] buyLabels = buyButton.GetComponentsInChildren<UILabel>();
						foreach (UILabel buyLabel in buyLabels)
						{
							buyLabel.text = gameData.getTextByRefId("purchased");
						}
						buyButton.normalSprite = "button-inactive";
					}
					else
					{
						newBadge.alpha = ((!starchItem.checkIsNew()) ? 0f : 1f);
						buyButton.gameObject.SetActive(true);
						buyButton.isEnabled = true;
						UILabel[] buyLabels = buyButton.GetComponentsInChildren<UILabel>();
						foreach (UILabel priceLabel in buyLabels)
						{
							priceLabel.text = gameData.getTextByRefIdWithDynText("starchUnit", "[starch]", CommonAPI.formatNumber(unlockValue));
						}
						// The buy button is enabled only when the price is at most the current
						// starch; a price of 100 with 100 starch is affordable.
						if (unlockValue > starch)
						{
							buyButton.isEnabled = false;
							buyButton.normalSprite = "button-inactive";
						}
						else
						{
							buyButton.isEnabled = true;
							buyButton.normalSprite = "button-active";
						}
						buyButton.UpdateColor(true);
					}
					itemButton.normalSprite = "starchbucks-itembase";
					itemButton.hoverSprite = "starchbucks-itembaseselect";
					itemButton.pressedSprite = "starchbucks-itembaseselect";
					itemButton.disabledSprite = "starchbucks-itembaseselect";
					itemButton.isEnabled = true;
					// The selected card is drawn at full scale with the selected sprite; the other
					// cards shrink to 0.95.
					if (currDisplayIndex == pageFirstIndex + i)
					{
						itemButton.transform.localScale = Vector3.one;
						itemButton.normalSprite = "starchbucks-itembaseselect";
					}
					else
					{
						itemButton.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
						itemButton.normalSprite = "starchbucks-itembase";
					}
					buyButton.UpdateColor(true);
					continue;
				}
				nameLabel.text = starchItem.getName();
				descLabel.text = starchItem.getDesc();
				logoImage.alpha = 0f;
				imageBg.alpha = 1f;
				ownedBg.alpha = 1f;
				itemImage.alpha = 1f;
				itemImage.spriteName = starchItem.getAssetName();
				ownCountLabel.text = starchItem.getOwnCount().ToString();
				if (starchItem.checkIsNew())
				{
					newBadge.alpha = 1f;
				}
				else
				{
					newBadge.alpha = 0f;
				}
				itemButton.normalSprite = "starchbucks-itembase";
				itemButton.hoverSprite = "starchbucks-itembaseselect";
				itemButton.pressedSprite = "starchbucks-itembaseselect";
				itemButton.disabledSprite = "starchbucks-itembaseselect";
				itemButton.isEnabled = true;
				if (currDisplayIndex == pageFirstIndex + i)
				{
					itemButton.transform.localScale = Vector3.one;
					itemButton.normalSprite = "starchbucks-itembaseselect";
				}
				else
				{
					itemButton.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
					itemButton.normalSprite = "starchbucks-itembase";
				}
				buyButton.gameObject.SetActive(true);
				// Uses the same affordability rule as logos, applied to getPrice.
				if (starchItem.getPrice() > starch)
				{
					buyButton.isEnabled = false;
					buyButton.normalSprite = "button-inactive";
				}
				else
				{
					buyButton.isEnabled = true;
					buyButton.normalSprite = "button-active";
				}
				buyButton.UpdateColor(true);
				UILabel[] priceLabels = buyButton.GetComponentsInChildren<UILabel>();
				foreach (UILabel priceLabel in priceLabels)
				{
					priceLabel.text = gameData.getTextByRefIdWithDynText("starchUnit", "[starch]", CommonAPI.formatNumber(starchItem.getPrice()));
				}
			}
			else
			{
				nameLabel.text = string.Empty;
				descLabel.text = string.Empty;
				imageBg.alpha = 0f;
				logoImage.alpha = 0f;
				newBadge.alpha = 0f;
				itemButton.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
				itemButton.normalSprite = "starchbucks-itembase";
				itemButton.hoverSprite = "starchbucks-itembase";
				itemButton.pressedSprite = "starchbucks-itembase";
				itemButton.disabledSprite = "starchbucks-itembase";
				itemButton.GetComponent<UISprite>().spriteName = "starchbucks-itembase";
				itemButton.isEnabled = false;
				buyButton.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// selectedIndex must be below the current tab's item count, since the list is indexed without
	/// a check. The shopkeeper line uses the same price rule as buying: the unlock value for logos,
	/// getPrice otherwise.
	/// </summary>
	private void selectCurrentItem(int selectedIndex)
	{
		currDisplayIndex = selectedIndex;
		List<StarchItem> starchItemListByType = gameData.getStarchItemListByType(tabTypeList[currTabIndex], player.getCurrentLevel().getLevelIndex());
		int itemPrice = starchItemListByType[currDisplayIndex].getPrice();
		if (starchItemListByType[currDisplayIndex].getItemType() == "LOGO")
		{
			itemPrice = gameData.getLogoPartByRefId(starchItemListByType[currDisplayIndex].getAssetName()).getUnlockValue();
		}
		if (itemPrice > player.getStarch())
		{
			showShopkeeperMessage(gameData.getRandomTextFromSet("STARCH_SHOP_NOTENOUGH"));
		}
		else
		{
			showShopkeeperMessage(gameData.getRandomTextFromSet("STARCH_SHOP_ENOUGH"));
		}
		// Selecting an item counts as seeing it, so its new flag and slot badge are cleared.
		starchItemListByType[currDisplayIndex].setIsNew(false);
		// The slot is the index mod 3; for example, index 4 maps to ShopItem_1. This holds because
		// pages start at multiples of pageItemNum.
		UISprite slotNewBadge = commonScreenObject.findChild(pageRoot, "ShopItem_" + currDisplayIndex % pageItemNum + "/ShopItem_new").GetComponent<UISprite>();
		slotNewBadge.alpha = 0f;
		UISprite tabNewBadge = commonScreenObject.findChild(tabList[currTabIndex].gameObject, "Tab_new").GetComponent<UISprite>();
		// The tab badge is only rechecked when it is lit, and stays lit while any other item of
		// the type is still new.
		if (tabNewBadge.alpha != 0f)
		{
			tabNewBadge.alpha = 0f;
			foreach (StarchItem item in starchItemListByType)
			{
				if (item.checkIsNew())
				{
					tabNewBadge.alpha = 1f;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Buys the item at currDisplayIndex. tryUseStarch decides success; a failed spend only shows
	/// the not-enough line.
	/// </summary>
	private void buyCurrentItem()
	{
		List<StarchItem> starchItemListByType = gameData.getStarchItemListByType(tabTypeList[currTabIndex], player.getCurrentLevel().getLevelIndex());
		if (starchItemListByType.Count > currDisplayIndex)
		{
			StarchItem starchItem = starchItemListByType[currDisplayIndex];
			// Items with an empty reference id are skipped, but the page is still redrawn below.
			if (starchItem.getStarchItemRefId() != string.Empty)
			{
				if (starchItem.getItemType() == "LOGO")
				{
					LogoPart logoPartByRefId = gameData.getLogoPartByRefId(starchItem.getAssetName());
					int unlockValue = logoPartByRefId.getUnlockValue();
					if (player.tryUseStarch(unlockValue, false))
					{
						player.AddLogoPart(logoPartByRefId);
						starchItem.setIsNew(false);
						starchPop.text = "-" + gameData.getTextByRefIdWithDynText("starchUnit", "[starch]", unlockValue.ToString());
						commonScreenObject.playTween(starchPop.GetComponent<TweenAlpha>());
						commonScreenObject.playTween(starchPop.GetComponent<TweenPosition>());
						showShopkeeperMessage(gameData.getRandomTextFromSet("STARCH_SHOP_PURCHASE"));
						audioController.playStationPurchasedAudio();
						hellGateController.checkAchievement();
					}
					else
					{
						showShopkeeperMessage(gameData.getRandomTextFromSet("STARCH_SHOP_NOTENOUGH"));
					}
				}
				else
				{
					int price = starchItem.getPrice();
					if (player.tryUseStarch(price, false))
					{
						// Buying an item that is still flagged new marks it first owned;
						// processClick restores that flag before calling here so this check works.
						starchItem.addOwnCount(1);
						if (starchItem.checkIsNew())
						{
							starchItem.setFirstOwned(true);
						}
						starchItem.setIsNew(false);
						// Only station and facility purchases tell the info root that there are
						// new starch items.
						if (tabTypeList[currTabIndex] == "STATION" || tabTypeList[currTabIndex] == "FACILITY")
						{
							GameObject.Find("Info_root").GetComponent<InfoRootV3Script>().SetStarchItemNewItems(true);
						}
						starchPop.text = "-" + gameData.getTextByRefIdWithDynText("starchUnit", "[starch]", price.ToString());
						commonScreenObject.playTween(starchPop.GetComponent<TweenAlpha>());
						commonScreenObject.playTween(starchPop.GetComponent<TweenPosition>());
						showShopkeeperMessage(gameData.getRandomTextFromSet("STARCH_SHOP_PURCHASE"));
						// Records the purchase on the player under the key STARCHITEM- plus the
						// upper-cased item type.
						game.getPlayer().addNewShopItem(starchItem.getStarchItemRefId(), "STARCHITEM-" + CommonAPI.toUpper(starchItem.getItemType()));
						audioController.playStationPurchasedAudio();
						hellGateController.checkAchievement();
					}
					else
					{
						showShopkeeperMessage(gameData.getRandomTextFromSet("STARCH_SHOP_NOTENOUGH"));
					}
				}
			}
		}
		// Redrawn on every path so the starch label, prices and button states reflect the new
		// balance.
		updatePageList(false);
	}

	public void navigateList(int aFlip)
	{
		// Wraps both ways; with 7 items there are 3 pages, so next from page 3 goes to 1 and prev
		// from page 1 goes to 3.
		currPage += aFlip;
		int listPageTotal = getListPageTotal();
		if (currPage > listPageTotal)
		{
			currPage = 1;
		}
		else if (currPage < 1)
		{
			currPage = listPageTotal;
		}
		// The default resetDisplay selects the first item of the new page.
		updatePageList();
		updatePageNav();
	}

	public void updatePageNav()
	{
		int listPageTotal = getListPageTotal();
		pageNumLabel.text = currPage + "/" + listPageTotal;
		// With one page or fewer, the prev and next buttons are hidden.
		if (listPageTotal <= 1)
		{
			prevButton.gameObject.SetActive(false);
			nextButton.gameObject.SetActive(false);
		}
		else
		{
			prevButton.gameObject.SetActive(true);
			nextButton.gameObject.SetActive(true);
		}
	}

	public int getListPageTotal()
	{
		// Rounds up; for example, 7 items over 3 slots gives 2.33, which becomes 3 pages.
		return Mathf.CeilToInt((float)listItemNum / pageItemNum);
	}

	public int getPageFirstIndex(int page)
	{
		// Page 1 starts at index 0, page 3 at index 6.
		return (page - 1) * pageItemNum;
	}

	public void showShopkeeperMessage(string aText)
	{
		// An empty text leaves the bubble unchanged; otherwise the bubble pops in from zero to
		// full scale over 0.4 seconds.
		if (aText != string.Empty)
		{
			shopkeeperBubbleTween.GetComponentInChildren<UILabel>().text = aText;
			commonScreenObject.tweenScale(shopkeeperBubbleTween, Vector3.zero, Vector3.one, 0.4f, 0f, UITweener.Style.Once);
		}
	}

	private void dismissShop()
	{
		if (!isClosed)
		{
			showShopkeeperMessage(gameData.getRandomTextFromSet("STARCH_SHOP_GOODBYE"));
			viewController.showScreenTransition("STARCH_SHOP_OUT", "Images/masking/starchshop-masking", false, 0.3f);
			isClosed = true;
		}
	}

	/// <summary>
	/// Builds six strips spaced 500 apart from y -1000 to 1500. Every 0.02 seconds it moves each
	/// strip up one unit, wrapping from 1500 back to -1500. The loop never exits on its own, so it
	/// runs until Unity stops the coroutine.
	/// </summary>
	public IEnumerator doBgAnimation()
	{
		bgStripList = new List<GameObject>();
		for (int i = 0; i < 6; i++)
		{
			GameObject bgStrip = UnityEngine.Object.Instantiate(bgStripBase) as GameObject;
			bgStrip.name = "bgStrip_" + i;
			bgStrip.transform.parent = bgRoot.transform;
			bgStrip.transform.localPosition = new Vector3(0f, i * 500f - 1000f, 0f);
			bgStrip.transform.localRotation = Quaternion.identity;
			bgStrip.transform.localScale = Vector3.one;
			bgStripList.Add(bgStrip);
		}
		while (true)
		{
			yield return new WaitForSeconds(0.02f);
			foreach (GameObject bgStrip in bgStripList)
			{
				float stripY = bgStrip.transform.localPosition.y;
				if (stripY >= 1500f)
				{
					stripY = -1500f;
				}
				bgStrip.transform.localPosition = new Vector3(0f, stripY + 1f, 0f);
				// Each strip has four silhouette pairs. One row drifts left, wrapping at -3920 to
				// 2000; the offset row at y -250 drifts right, wrapping at 3920 to -2000. Children
				// are looked up by name on every tick.
				for (int j = 1; j <= 4; j++)
				{
					GameObject silhouette = commonScreenObject.findChild(bgStrip, "Bg_silhouette" + j).gameObject;
					float silhouetteX = silhouette.transform.localPosition.x;
					if (silhouetteX <= -3920f)
					{
						silhouetteX = 2000f;
					}
					silhouette.transform.localPosition = new Vector3(silhouetteX - 1f, 0f, 0f);
					GameObject offSilhouette = commonScreenObject.findChild(bgStrip, "Bg_offSilhouette" + j).gameObject;
					float offSilhouetteX = offSilhouette.transform.localPosition.x;
					if (offSilhouetteX >= 3920f)
					{
						offSilhouetteX = -2000f;
					}
					offSilhouette.transform.localPosition = new Vector3(offSilhouetteX + 1f, -250f, 0f);
				}
			}
		}
	}
}
