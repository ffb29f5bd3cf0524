public partial class InfoRootV3Script : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Resolved in setInfoRoot from the scene object named "Game"; every player and facility query
    /// in this class goes through it.
    /// </summary>
    private GameV3 game;

    private GameDataV3 gameData;

    /// <summary>
    /// Helper used for child lookup by path, tweens and prefab creation; it must be resolved before
    /// any of the show or filter methods run.
    /// </summary>
    private CommonScreenObject commonScreenObject;

    private AudioController audioController;

    public UnityEngine.Object baseInfoObj;

    public UnityEngine.Object baseKitchenObj;

    public UnityEngine.Object baseSideMenuTopObj;

    public UnityEngine.Object baseLabObj;

    public TextScrollScript textScrollScript;

    public UILabel addFavor;

    public UILabel minusFavor;

    private UILabel favorAmountLabel;

    private UILabel chapterLabel;

    private UILabel chapterTitle;

    private UIButton pitButton;

    private UIButton inventoryButton;

    private UIButton stoveButton;

    private UIButton barButton;

    private UIButton labButton;

    private UIButton shopButton;

    private UnityEngine.GameObject ingListObj;

    private bool listExpanded;

    private SinnerV3 currSinner;

    private UnityEngine.GameObject currInfoObj;

    private UnityEngine.GameObject currDetailObj;

    /// <summary>
    /// Key of the side panel now showing, compared against "KITCHEN", "RESEARCH2", "TRIBUTE",
    /// "BAR", "STATION_SHOP" and "INVENTORY"; it picks the list renderer in updateTabList and which
    /// filter flag the filter methods read or write.
    /// </summary>
    private string currDisplay;

    /// <summary>
    /// Open state of the filter popup, kept apart for the kitchen and the second lab panel so each
    /// panel remembers its own popup state.
    /// </summary>
    private bool filterOpenedStove;

    private bool filterOpenedLab;

    private UnityEngine.GameObject filterPopup;

    /// <summary>
    /// Filter tags kept for the kitchen; showKitchenInfo makes filterList refer to this same list,
    /// so edits through filterList land here.
    /// </summary>
    private System.Collections.Generic.List<string> filterListStove;

    private System.Collections.Generic.List<string> filterListLab;

    /// <summary>
    /// Tags currently in force for the panel showing, passed to the recipe query. It holds a
    /// reference to a per-panel list, not a copy, so clearing it also empties that panel's stored
    /// list.
    /// </summary>
    private System.Collections.Generic.List<string> filterList;

    private UIGrid tabGrid;

    /// <summary>
    /// Maps the 1-based tab key to an internal tab name, which updateTabList compares against
    /// "FACILITIES", "POWER UPS" and "BOOST".
    /// </summary>
    private System.Collections.Generic.Dictionary<int, string> tabList;

    /// <summary>
    /// Same keys as tabList, holding the text shown on each tab button.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, string> tabTextList;

    /// <summary>
    /// Key into tabList for the selected tab; tab objects are named "SideMenuTabItem_" plus this
    /// key so updateTabList can match them.
    /// </summary>
    private int currTabIndex;

    /// <summary>
    /// 1-based page of the item list; the filter methods and updateTabList(true) reset it to 1.
    /// </summary>
    private int listPage;

    private int pageItemNum;

    private int listItemNum;

    /// <summary>
    /// List index of the first item on the current page; with nine items per page, page 3 gives 18.
    /// </summary>
    private int displayIndex;

    private bool hasWash;

    private string currDeityRefId;

    private Recipe displayResearch;

    private int researchTime;

    private Dish displayDish;

    private System.Collections.Generic.Dictionary<int, UnityEngine.GameObject> ingredientQualityObjList;

    public UnityEngine.Object baseQualityButtonObj;

    public UnityEngine.Object baseQualityButtonUIObj;

    public UnityEngine.Object baseSecondaryButtonUIObj;

    public UnityEngine.Object baseIngredientAddPop;

    private UnityEngine.Coroutine barAnim;

    private int drinksGained;

    private float barRemainder;

    private System.Collections.Generic.List<int> highlightDishIndexList = new System.Collections.Generic.List<int>();

    private bool toppingDisplayOpen;

    private UnityEngine.GameObject toppingRoot;

    /// <summary>
    /// Starts at -1, which lies outside any list index.
    /// </summary>
    private int currToppingIndex;

    private int listToppingPage;

    private int pageToppingItemNum;

    private int listToppingItemNum;

    private System.Collections.Generic.List<UnityEngine.GameObject> popList;

    private int popCount;

    private bool isPopAnimating;

    /// <summary>
    /// Has to run before any other method here, because it looks up the scene objects by name and
    /// caches the labels and buttons. GameObject.Find returns null when the name is missing, so the
    /// GetComponent call that follows would throw. The rest of the body resets all panel, filter,
    /// tab, paging and pop state to its starting values.
    /// </summary>
    public void setInfoRoot()
    {
        this.game = UnityEngine.GameObject.Find("Game").GetComponent<GameV3>() as GameV3;
        this.gameData = this.game.getGameData();
        
        this.commonScreenObject = UnityEngine.GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>() as CommonScreenObject;
        this.audioController = UnityEngine.GameObject.Find("AudioController").GetComponent<AudioController>() as AudioController;

        this.chapterLabel = this.commonScreenObject.findChild(this.gameObject, "ChapterInfo_root/ChapterPanel/ChapterLabel").GetComponent<UILabel>() as UILabel;
        this.chapterTitle = this.commonScreenObject.findChild(this.gameObject, "ChapterInfo_root/ChapterPanel/ChapterName").GetComponent<UILabel>() as UILabel;

        this.favorAmountLabel = this.commonScreenObject.findChild(this.gameObject, "GlobalMenu_root/GlobalMenuPanel/FavorBg/FavorLabel").GetComponent<UILabel>() as UILabel;

        this.pitButton = this.commonScreenObject.findChild(this.gameObject, "GlobalMenu_root/GlobalMenuPanel/PitButton").GetComponent<UIButton>() as UIButton;
        this.inventoryButton = this.commonScreenObject.findChild(this.gameObject, "GlobalMenu_root/GlobalMenuPanel/InventoryButton").GetComponent<UIButton>() as UIButton;
        this.stoveButton = this.commonScreenObject.findChild(this.gameObject, "GlobalMenu_root/GlobalMenuPanel/StoveButton").GetComponent<UIButton>() as UIButton;
        this.labButton = this.commonScreenObject.findChild(this.gameObject, "GlobalMenu_root/GlobalMenuPanel/LabButton").GetComponent<UIButton>() as UIButton;
        this.barButton = this.commonScreenObject.findChild(this.gameObject, "GlobalMenu_root/GlobalMenuPanel/BarButton").GetComponent<UIButton>() as UIButton;
        this.shopButton = this.commonScreenObject.findChild(this.gameObject, "GlobalMenu_root/GlobalMenuPanel/ShopButton").GetComponent<UIButton>() as UIButton;

        this.ingListObj = this.commonScreenObject.findChild(this.gameObject, "Ingredient_root/Ingredient_panel").gameObject;

        // Placeholder instance, so currSinner is never null before a sinner is shown.
        this.currSinner = new SinnerV3();

        this.currInfoObj = null;
        this.currDetailObj = null;

        this.currDisplay = string.Empty;

        this.filterOpenedStove = false;
        this.filterOpenedLab = false;

        this.filterPopup = null;

        this.filterListStove = new System.Collections.Generic.List<string>();
        this.filterListLab = new System.Collections.Generic.List<string>();
        // Until a panel assigns its own list, filterList is a separate empty list.
        filterList = new System.Collections.Generic.List<string>();

        this.tabGrid = null;
        this.tabList = new System.Collections.Generic.Dictionary<int, string>();
        this.tabTextList = new System.Collections.Generic.Dictionary<int, string>();
        // Tab keys start at 1, matching the keys that showKitchenInfo builds.
        this.currTabIndex = 1;

        this.listPage = 1;
        this.pageItemNum = 0;
        this.listItemNum = 0;

        this.displayIndex = 0;

        this.currDeityRefId = string.Empty;

        this.displayResearch = new Recipe();
        this.researchTime = 0;

        this.displayDish = new Dish();

        this.ingredientQualityObjList = new System.Collections.Generic.Dictionary<int, UnityEngine.GameObject>();

        this.currToppingIndex = -1;
        this.listExpanded = true;

        this.toppingDisplayOpen = false;
        this.listToppingItemNum = 0;
        this.listToppingPage = 1;
        this.pageToppingItemNum = 0;

        this.popList = new System.Collections.Generic.List<UnityEngine.GameObject>();
        this.popCount = 0;
        this.isPopAnimating = false;
    }

    /// <summary>
    /// Fills the chapter header from the player's current level and stage. The level index passes
    /// through convertIntToRoman before it goes into the text template.
    /// </summary>
    public void updateChapterInfo()
    {
        PlayerV3 player = this.game.getPlayer();
        System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();

        // An empty next-stage ref id marks the final stage. That case uses a template with only
        // the circle placeholder; every other stage also fills in the part number.
        if (player.getCurrentStage().getNextStageRefId() == string.Empty)
        {
            this.chapterLabel.text = this.gameData.getTextByRefIdWithDynText("chapterInfoLastDay", "[circleName]", CommonAPI.convertIntToRoman(player.getCurrentLevel().getLevelIndex()));
        }
        else
        {
            // keys and values pair up by position, so "[circleName]" takes the first value and
            // "[partNum]" takes the second.
            keys.Add("[circleName]");
            keys.Add("[partNum]");

            values.Add(CommonAPI.convertIntToRoman(player.getCurrentLevel().getLevelIndex()));
            values.Add(player.getCurrentStage().getStageLevel().ToString());

            this.chapterLabel.text = this.gameData.getTextByRefIdWithDynTextList("chapterInfo", keys, values);
        }

        this.chapterTitle.text = player.getCurrentStage().getStageName();
    }

    /// <summary>
    /// Idle and every state without its own case get identical rules, while Maintenance and
    /// PlaceStation disable all six buttons. The bar, lab and stove buttons turn on only when the
    /// player's facility of that type has a non-empty ref id. The shop turns on once the stage
    /// named by the FAVORSHOP_UNLOCK constant is complete. Inventory is always enabled outside the
    /// two locked states.
    /// </summary>
    public void updateHUDButtons(GameState aGameState)
    {
        PlayerV3 player = this.game.getPlayer();
        switch (aGameState)
        {
            case GameState.Idle:
                this.pitButton.isEnabled = player.checkPitHasSinner();
                this.barButton.isEnabled = player.getFacilityByFacilityType(FacilityType.Bar).getFacilityRefId() != string.Empty ? true : false;
                this.labButton.isEnabled = player.getFacilityByFacilityType(FacilityType.Laboratory).getFacilityRefId() != string.Empty ? true : false;
                this.stoveButton.isEnabled = player.getFacilityByFacilityType(FacilityType.Range).getFacilityRefId() != string.Empty ? true : false;
                this.shopButton.isEnabled = player.checkStageCompleted(gameData.getConstantByRefID("FAVORSHOP_UNLOCK"));
                this.inventoryButton.isEnabled = true;
                break;
            case GameState.Maintenance:
                this.pitButton.isEnabled = false;
                this.barButton.isEnabled = false;
                this.labButton.isEnabled = false;
                this.stoveButton.isEnabled = false;
                this.shopButton.isEnabled = false;
                this.inventoryButton.isEnabled = false;
                break;
            case GameState.PlaceStation:
                this.pitButton.isEnabled = false;
                this.barButton.isEnabled = false;
                this.labButton.isEnabled = false;
                this.stoveButton.isEnabled = false;
                this.shopButton.isEnabled = false;
                this.inventoryButton.isEnabled = false;
                break;
            default:
                this.pitButton.isEnabled = player.checkPitHasSinner();
                this.barButton.isEnabled = player.getFacilityByFacilityType(FacilityType.Bar).getFacilityRefId() != string.Empty ? true : false;
                this.labButton.isEnabled = player.getFacilityByFacilityType(FacilityType.Laboratory).getFacilityRefId() != string.Empty ? true : false;
                this.stoveButton.isEnabled = player.getFacilityByFacilityType(FacilityType.Range).getFacilityRefId() != string.Empty ? true : false;
                this.shopButton.isEnabled = player.checkStageCompleted(gameData.getConstantByRefID("FAVORSHOP_UNLOCK"));
                this.inventoryButton.isEnabled = true;
                break;
        }
    }

    /// <summary>
    /// Needs currInfoObj to contain Filter_root/FilterPopup, and it stores that popup for
    /// closeFilter and filterAction. At or above the SECONDARY_UNLOCK level index, the popup slides
    /// from x -78 to 0 and every filter item becomes clickable. Below that level it slides only to
    /// -40. Children at an even child index are hidden and the rest move to a fixed x, and that
    /// parity counts every child of the popup, not just filter items. Finally, tags already in
    /// filterList get their selected look back.
    /// </summary>
    public void openFilter()
    {
        this.filterPopup = this.commonScreenObject.findChild(this.currInfoObj, "Filter_root/FilterPopup").gameObject;
        if (this.game.getPlayer().getCurrentLevel().getLevelIndex() >= gameData.getIntConstantByRefID("SECONDARY_UNLOCK"))
        {
            UnityEngine.Vector3 startPos = new UnityEngine.Vector3(-78f, 0f, 0f);
            UnityEngine.Vector3 endPos = UnityEngine.Vector3.zero;
            this.commonScreenObject.tweenPosition(this.filterPopup.GetComponent<TweenPosition>() as TweenPosition, startPos, endPos, 0.2f, 0f, UITweener.Style.Once, null, string.Empty, true);

            if (this.currDisplay == "KITCHEN")
            {
                this.filterOpenedStove = true;
            }
            else if (this.currDisplay == "RESEARCH2")
            {
                this.filterOpenedLab = true;
            }

            for (int i = 0; i < filterPopup.transform.childCount; i++)
            {
                UnityEngine.Transform child = filterPopup.transform.GetChild(i);
                
                // Only children named with a "filterItem" prefix before the first underscore are
                // touched; "filter_title" splits to "filter" and is skipped.
                if (child.name.Split(new char[] { '_' })[0] == "filterItem")
                {
                    child.GetComponent<UnityEngine.BoxCollider>().enabled = true;
                }
            }
        }
        else
        {
            UnityEngine.Vector3 startPos = new UnityEngine.Vector3(-78f, 0f, 0f);
            UnityEngine.Vector3 endPos = new UnityEngine.Vector3(-40f, 0f, 0f);
            this.commonScreenObject.tweenPosition(this.filterPopup.GetComponent<TweenPosition>() as TweenPosition, startPos, endPos, 0.2f, 0f, UITweener.Style.Once, null, string.Empty, true);
            
            if (this.currDisplay == "KITCHEN")
            {
                this.filterOpenedStove = true;
            }
            else if (this.currDisplay == "RESEARCH2")
            {
                this.filterOpenedLab = true;
            }

            for (int i = 0; i < filterPopup.transform.childCount; i++)
            {
                UnityEngine.Transform child = filterPopup.transform.GetChild(i);
                if (child.name.Split(new char[] { '_' })[0] == "filterItem")
                {
                    if (i % 2 == 0)
                    {
                        child.gameObject.SetActive(false);
                    }
                    else
                    {
                        child.GetComponent<UnityEngine.BoxCollider>().enabled = true;
                        child.transform.localPosition = new UnityEngine.Vector3(58.38281f, child.transform.localPosition.y, child.transform.localPosition.z);
                    }
                }
            }            
        }

        // Each tag must have a matching child named "filterItem_" plus the tag, or findChild has
        // nothing to return.
        if (this.filterList.Count > 0)
        {
            for (int i = 0; i < this.filterList.Count; i++)
            {
                UnityEngine.GameObject filterItem = this.commonScreenObject.findChild(filterPopup, "filterItem_" + this.filterList[i]).GetComponent<UISprite>().gameObject;
                UISprite filterSprite = filterItem.GetComponent<UISprite>() as UISprite;

                filterSprite.spriteName = "filters-selected";
                (this.commonScreenObject.findChild(filterSprite.gameObject, "filter_overlay")).gameObject.SetActive(false);                
            }
        }        
    }    

    /// <summary>
    /// Needs filterPopup set by an earlier openFilter. The popup slides from wherever it sits back
    /// to x -78, so this works for both the 0 and the -40 layouts. The current panel's open flag is
    /// cleared, and every filter item loses its collider and goes back to the unselected sprite
    /// with its overlay shown.
    /// </summary>
    public void closeFilter()
    {
        UnityEngine.Vector3 startPos = new UnityEngine.Vector3(-78f, 0f, 0f);
        UnityEngine.Vector3 endPos = this.filterPopup.transform.localPosition;
        this.commonScreenObject.tweenPosition(this.filterPopup.GetComponent<TweenPosition>() as TweenPosition, endPos, startPos, 0.2f, 0f, UITweener.Style.Once, null, string.Empty, true);

        if (this.currDisplay == "KITCHEN")
        {
            this.filterOpenedStove = false;
        }
        else if (this.currDisplay == "RESEARCH2")
        {
            this.filterOpenedLab = false;
        }
        
        for (int i = 0; i < filterPopup.transform.childCount; i++)
        {
            UnityEngine.Transform child = filterPopup.transform.GetChild(i);
            if (child.name.Split(new char[] { '_' })[0] == "filterItem")
            {
                child.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                child.GetComponent<UISprite>().spriteName = "filters-notselected";
                (this.commonScreenObject.findChild(child.gameObject, "filter_overlay")).gameObject.SetActive(true);
            }
        }

        // Clearing here also empties the panel's stored list, such as filterListStove, which
        // filterList refers to. The list then goes back to page 1 and is redrawn unfiltered.
        this.filterList.Clear();
        this.listPage = 1;

        switch (currDisplay)
        {
            case "KITCHEN":
                this.showRecipeListPage();
                break;
            case "RESEARCH2":
                this.showLabV2ListPage();
                break;
        }
    }    

    /// <summary>
    /// When currDisplay is neither "KITCHEN" nor "RESEARCH2", both checks are false and nothing
    /// happens.
    /// </summary>
    public void toggleFilter()
    {
        if (this.IsFilterOpened())
        {
            this.closeFilter();
        }
        else if (this.IsFilterClosed())
        {
            this.openFilter();
        }
    }

    public bool IsFilterOpened()
    {
        return (this.currDisplay == "KITCHEN" && this.filterOpenedStove) || (this.currDisplay == "RESEARCH2" && this.filterOpenedLab);
    }

    public bool IsFilterClosed()
    {
        return (this.currDisplay == "KITCHEN" && !this.filterOpenedStove) || (this.currDisplay == "RESEARCH2" && !this.filterOpenedLab);
    }

    /// <summary>
    /// filterItemName must contain an underscore; the tag is the part after the first one, and a
    /// name without one makes the [1] index throw. The tag's membership in filterList is flipped
    /// and the item's look is set to match.
    /// </summary>
    public void filterAction(string filterItemName)
    {
        string tag = filterItemName.Split(new char[] { '_' })[1];
        UnityEngine.GameObject filterItem = this.commonScreenObject.findChild(this.filterPopup, filterItemName).gameObject;
        if (this.filterList.Contains(tag))
        {
            this.filterList.Remove(tag);

            filterItem.GetComponent<UISprite>().spriteName = "filters-notselected";
            (this.commonScreenObject.findChild(filterItem, "filter_overlay")).gameObject.SetActive(true);
        }
        else
        {
            this.filterList.Add(tag);

            filterItem.GetComponent<UISprite>().spriteName = "filters-selected";
            (this.commonScreenObject.findChild(filterItem, "filter_overlay")).gameObject.SetActive(false);
        }

        // Page 1 is forced because the filtered count changes and the old page could lie past the
        // new last page.
        this.listPage = 1;

        switch (currDisplay)
        {
            case "KITCHEN":
                this.showRecipeListPage();
                break;
            case "RESEARCH2":
                this.showLabV2ListPage();
                break;
        }
    }

    /// <summary>
    /// Entering shows the hover sprite with no overlay. Leaving restores the selected or unselected
    /// look from filterList, the same look that filterAction and closeFilter give.
    /// </summary>
    public void filterHover(UnityEngine.GameObject filterItem, bool isOver)
    {
        if (isOver == true)
        {
            filterItem.GetComponent<UISprite>().spriteName = "bottompanel-primaryingredientboxhover";
            (this.commonScreenObject.findChild(filterItem, "filter_overlay")).gameObject.SetActive(false);
        }
        else
        {
            if (this.filterList.Contains(filterItem.name.Split(new char[] { '_' })[1]))
            {
                filterItem.GetComponent<UISprite>().spriteName = "filters-selected";
                (this.commonScreenObject.findChild(filterItem, "filter_overlay")).gameObject.SetActive(false);
            }
            else
            {
                filterItem.GetComponent<UISprite>().spriteName = "filters-notselected";
                (this.commonScreenObject.findChild(filterItem, "filter_overlay")).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Rebuilds the tab buttons from tabList, then selects aTab and redraws through
    /// updateTabList(true). Old tabs are destroyed first so updateTabList does not meet stale
    /// children. One or two tabs are 185 wide with the notification icon at x 175; three or more
    /// are 125 wide with it at x 115. An empty tabList hides the grid but still sets the index and
    /// redraws.
    /// </summary>
    public void setTabList(int aTab = 1)
    {
        this.tabGrid = this.commonScreenObject.findChild(this.currInfoObj, "Tab_root").GetComponent<UIGrid>() as UIGrid;

        foreach (UnityEngine.Transform child in this.tabGrid.GetChildList())
        {
            this.commonScreenObject.destroyPrefabImmediate(child.gameObject);
        }

        this.listToppingPage = 1;

        if (this.tabList.Count > 0)
        {
            int width = 185;
            int pos = 175;
            if(this.tabList.Count > 2)
            {
                width = 125;
                pos = 115;
            }

            this.tabGrid.gameObject.SetActive(true);
            // The grid spreads the tabs over 360 units, so two tabs give cells 180 apart and three
            // give 120.
            this.tabGrid.cellWidth = 360f / this.tabList.Count;
            foreach (System.Collections.Generic.KeyValuePair<int, string> tabRefId in this.tabList)
            {
                // The key in the object name is what updateTabList parses back to find the
                // selected tab.
                UnityEngine.GameObject tabButton = this.commonScreenObject.createPrefab(this.tabGrid.gameObject, "SideMenuTabItem_" + tabRefId.Key, "Prefabs/V3/SideMenuTabButtonObj");
                tabButton.GetComponent<UISprite>().width = width;

                if (this.currDisplay == "KITCHEN")
                {
                    this.commonScreenObject.findChild(tabButton, "activeButton").gameObject.SetActive(true);
                }

                this.commonScreenObject.findChild(tabButton, "NotifIcon").localPosition = new UnityEngine.Vector3(pos, 18f, 0f);
                this.commonScreenObject.findChild(tabButton, "TabLabel").GetComponent<UILabel>().text = this.tabTextList[tabRefId.Key];
            }
            this.tabGrid.Reposition();
        }
        else
        {
            this.tabGrid.gameObject.SetActive(false);
        }

        this.currTabIndex = aTab;
        this.updateTabList(true);
    }

    /// <summary>
    /// The tab whose key equals currTabIndex shows the active sprite and is disabled so it can't be
    /// clicked again; the others are enabled. The renderer is then chosen by currDisplay.
    /// STATION_SHOP and INVENTORY index tabList with currTabIndex, so that key must exist there or
    /// the lookup throws.
    /// </summary>
    private void updateTabList(bool resetList)
    {
        foreach (UnityEngine.Transform child in this.tabGrid.GetChildList())
        {
            // Reads the key back from "SideMenuTabItem_<key>"; for example "SideMenuTabItem_2"
            // gives 2.
            int currIndex = CommonAPI.parseInt(child.gameObject.name.Split(new char[] { '_' })[1]);
            if (currIndex == this.currTabIndex)
            {
                child.GetComponent<UIButton>().normalSprite = "tab-active";
                child.GetComponent<UIButton>().isEnabled = false;
            }
            else
            {
                child.GetComponent<UIButton>().normalSprite = "tab-inactive";
                child.GetComponent<UIButton>().isEnabled = true;
            }
        }

        if (resetList)
        {
            this.listPage = 1;
        }

        switch (this.currDisplay)
        {
            case "KITCHEN":
                this.showRecipeDetails();
                break;
            case "TRIBUTE":
                this.showDishListPage();
                break;
            case "BAR":
                this.showDishListPage();
                break;
            case "RESEARCH2":
                this.showLabV2ListPage();
                break;
            case "STATION_SHOP":
                if(this.tabList[this.currTabIndex] == "FACILITIES") showFacilityShopPage();
                else showStationShopPage();
                break;
            case "INVENTORY":
                this.UpdateInventoryTabs();
                if (this.tabList[this.currTabIndex] == "POWER UPS")
                {
                    this.showStationPowerUpListPage("STATION", true);
                }
                else if (this.tabList[this.currTabIndex] == "BOOST")
                {
                    this.showStationPowerUpListPage("FACILITY", true);
                }
                else
                {
                    this.showInventoryListPage();
                }
                break;
        }
        // Runs after the renderer, which sets listItemNum and pageItemNum, so the page count
        // matches the list just drawn.
        int totalPages = this.getListPageTotal();
        this.updatePageNum(this.listPage, totalPages);
    }

    /// <summary>
    /// Passing false for resetList keeps the current page, as showKitchen does when it jumps to a
    /// stove tab.
    /// </summary>
    public void selectTab(int index, bool resetList = true)
    {
        this.currTabIndex = index;
        this.updateTabList(resetList);
    }

    public int getCurrTabIndex()
    {
        return this.currTabIndex;
    }

    /// <summary>
    /// Throws if currTabIndex is not a key of tabList, for example while tabList is empty.
    /// </summary>
    public string getCurrTab()
    {
        return this.tabList[this.currTabIndex];
    }

    public void SetKitchenNotif(bool value)
    {
        // Alpha 0 hides the icon without deactivating its object.
        this.commonScreenObject.findChild(this.stoveButton.gameObject, "NotifIcon").GetComponent<UISprite>().alpha = value ? 1 : 0;
    }

    #region Kitchen
    /// <summary>
    /// The current panel is closed first, then the kitchen top panel is built under SideMenu_root.
    /// Its scale and position are reset because reparenting keeps its world transform. The bottom
    /// detail prefab goes under Bottom_root, and the panel slides in from x -500 over 0.4 seconds.
    /// showKitchenInfo, with its check of currDisplay, runs after openInfoWindow("KITCHEN").
    /// </summary>
    public void showKitchen()
    {
        this.closeInfoWindow();

        this.currInfoObj = UnityEngine.Object.Instantiate(this.baseSideMenuTopObj) as UnityEngine.GameObject;
        this.currInfoObj.name = "KitchenObj";
        this.currInfoObj.transform.parent = this.commonScreenObject.findChild(this.gameObject, "SideMenu_root").transform;
        this.currInfoObj.transform.localScale = UnityEngine.Vector3.one;
        this.currInfoObj.transform.localPosition = UnityEngine.Vector3.zero;
        CommonAPI.ReplaceAllFonts(this.currInfoObj);

        this.currDetailObj = this.commonScreenObject.createPrefab(this.commonScreenObject.findChild(this.currInfoObj, "Bottom_root").gameObject, "Kitchen_Bottom_bg", "Prefabs/V3/SideMenu/KitchenBottomObj");

        UnityEngine.Vector3 startPos = new UnityEngine.Vector3(-500f, 0f, 0f);
        UnityEngine.Vector3 endPos = UnityEngine.Vector3.zero;

        this.commonScreenObject.tweenPosition(this.currInfoObj.GetComponent<TweenPosition>() as TweenPosition, startPos, endPos, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);

        this.openInfoWindow("KITCHEN");
        this.setTopMenuAssets();
        this.stoveButton.normalSprite = "stovecook-buttonactive";

        this.showKitchenInfo();

        // showKitchenInfo has already selected tab 1. A GetInActiveRange result of 0 or more
        // selects the tab one above it, so 1 gives stove tab 2, while -1 gives 0 and leaves tab 1
        // in place.
        int firstIndex = this.game.getPlayer().GetInActiveRange() + 1; 
        
        if (firstIndex > 0)
            this.selectTab(firstIndex, false);
        // If a "Stove" object exists, every GlowObject under it gets a cyan highlight.
        UnityEngine.GameObject stove = UnityEngine.GameObject.Find("Stove");
        if (stove != null)
        {
            GlowObject[] temp = stove.GetComponentsInChildren<GlowObject>();
            foreach (GlowObject child in temp)
            {
                child.setColor(UnityEngine.Color.cyan);
                child.enableHighlight();
            }
        }

    }

    /// <summary>
    /// filterList must point at filterListStove before openFilter runs, because openFilter marks
    /// the selected items from filterList. If the kitchen filter was left open, the popup is
    /// reopened to match. The stove tabs are rebuilt from scratch on each call, one per SLOT_NUMBER
    /// of the Range facility: a value of 3 gives keys 1 to 3 named "Stove 1" to "Stove 3".
    /// </summary>
    public void showKitchenInfo()
    {
        PlayerV3 player = this.game.getPlayer();

        UILabel titleLabel = this.commonScreenObject.findChild(this.currInfoObj, "SideMenu_Top_bg/Title_base/Kitchen_title").GetComponent<UILabel>() as UILabel;
        titleLabel.text = this.gameData.getTextByRefId("kitchenTitle");

        UIButton refreshButton = this.commonScreenObject.findChild(this.currInfoObj, "Refresh_button").GetComponent<UIButton>() as UIButton;
        refreshButton.isEnabled = false;

        System.Collections.Generic.List<IngredientV3> ingredientList = this.gameData.getIngredientList();

        this.filterList = this.filterListStove;

        UILabel filterTitle = this.commonScreenObject.findChild(this.currInfoObj, "Filter_root/FilterPopup/filter_title").GetComponent<UILabel>() as UILabel;
        filterTitle.text = this.gameData.getTextByRefId("filters");

        if (this.currDisplay == "KITCHEN" && this.filterOpenedStove == true) { this.openFilter(); }

        this.showRecipeListPage();

        this.tabList = new System.Collections.Generic.Dictionary<int, string>();
        this.tabTextList = new System.Collections.Generic.Dictionary<int, string>();
        for (int i = 1; i <= player.getFacilityByFacilityType(FacilityType.Range).getEffectByKey("SLOT_NUMBER"); i++)
        {
            string tabText = this.gameData.getTextByRefIdWithDynText("kitchenTabTitle", "[stoveNum]", i.ToString());
            this.tabList.Add(i, "Stove " + (i));
            this.tabTextList.Add(i, tabText);
        }
        this.setTabList();
    }

    /// <summary>
    /// Draws one page of the filtered recipe list into the nine fixed slots KitchenItem_1 to
    /// KitchenItem_9, all of which must exist under SideMenu_Top_bg. Prev and next buttons show
    /// only when there are at least two pages.
    /// </summary>
    public void showRecipeListPage()
    {
        PlayerV3 player = this.game.getPlayer();
        System.Collections.Generic.List<Recipe> recipeList = this.game.getPlayer().getFilteredRecipeList(this.filterList, true, false, true);

        this.listItemNum = recipeList.Count;
        this.pageItemNum = 9;

        int totalPages = this.getListPageTotal();
        if (totalPages < 2)
        {
            this.commonScreenObject.findChild(this.currInfoObj, "SideMenu_Top_bg/PagePrev_button").gameObject.SetActive(false);
            this.commonScreenObject.findChild(this.currInfoObj, "SideMenu_Top_bg/PageNext_button").gameObject.SetActive(false);
        }
        else
        {
            this.commonScreenObject.findChild(this.currInfoObj, "SideMenu_Top_bg/PagePrev_button").gameObject.SetActive(true);
            this.commonScreenObject.findChild(this.currInfoObj, "SideMenu_Top_bg/PageNext_button").gameObject.SetActive(true);
        }

        // Page 3 gives 18, so the slots show recipes 18 to 26 of the filtered list.
        int recipeIndex = (this.listPage - 1) * this.pageItemNum;
        this.displayIndex = recipeIndex;

        for (int i = 0; i < this.pageItemNum; i++)
        {
            UnityEngine.GameObject currKitchenBtn = this.commonScreenObject.findChild(this.currInfoObj, "SideMenu_Top_bg/KitchenItem_" + (i + 1)).gameObject;
            // The notification icon is cleared first, so an empty slot never keeps the icon left
            // from a previous page.
            this.commonScreenObject.findChild(currKitchenBtn, "NotifIcon").GetComponent<UISprite>().alpha = 0;
            if (recipeIndex + i < recipeList.Count)
            {
                Recipe currRecipe = recipeList[recipeIndex + i];

                this.commonScreenObject.findChild(currKitchenBtn, "Slot_icon").GetComponent<UISprite>().spriteName = currRecipe.getAssetName();
                this.commonScreenObject.findChild(currKitchenBtn, "Slot_icon_mod").GetComponent<UISprite>().spriteName = string.Empty;
                currKitchenBtn.GetComponent<UIButton>().isEnabled = true;
                this.commonScreenObject.findChild(currKitchenBtn, "None_img").gameObject.SetActive(false);
                
                //Recipe dish draws notif
                if (player.checkNewShopItem(currRecipe.getRecipeRefId(), "DISH"))
                {
                    this.commonScreenObject.findChild(currKitchenBtn, "NotifIcon").GetComponent<UISprite>().alpha = 1;
                }
                else
                {
                    this.commonScreenObject.findChild(currKitchenBtn, "NotifIcon").GetComponent<UISprite>().alpha = 0;
                }
            }
            else
            {
                // Slots past the end of the list are disabled, show None_img and get the
                // non-highlight sprite.
                this.commonScreenObject.findChild(currKitchenBtn, "Slot_icon").GetComponent<UISprite>().spriteName = string.Empty;
                this.commonScreenObject.findChild(currKitchenBtn, "Slot_icon_mod").GetComponent<UISprite>().spriteName = string.Empty;
                currKitchenBtn.GetComponent<UIButton>().isEnabled = false;
                this.commonScreenObject.findChild(currKitchenBtn, "None_img").gameObject.SetActive(true);
                currKitchenBtn.GetComponent<UIButton>().normalSprite = "itembox-nonhighlight";
            }
        }

        // The page indicator and the recipe detail view are refreshed only after every slot is
        // filled.
        this.updatePageNum(this.listPage, this.getListPageTotal());
        this.showRecipeDetails();
    }

    #endregion
}
