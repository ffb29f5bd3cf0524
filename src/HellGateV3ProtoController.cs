/*
 * Routes player input and screen state for the game scene. Start finds the scene's controllers by
 * GameObject name and seeds a stack of GameState values at StartScreen. Update turns key presses
 * into the same named clicks that mouse input sends through processClickName. updateGameState
 * re-syncs HUD buttons, stations, chroma animations and audio to whatever state is on top of the
 * stack. Code that changes the state through setGameState or backGameState should call
 * updateGameState afterwards, because enableHudFeatures, which gates every HUD shortcut in Update,
 * is only recomputed there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class HellGateV3ProtoController : MonoBehaviour
{
    /// <summary>
    /// Scene singletons, looked up by GameObject name in Start; each must exist when Start runs or
    /// the GetComponent call on the failed lookup throws.
    /// </summary>
    private GameV3 game;
    private PlayerV3 player;
    private GameDataV3 gameData;
    private CommonScreenObject commonScreenObject;
    private AudioController audioController;
    private ViewController viewController;
    private SteamStatsAndAchievements steamStatsAndAchievements;
    private ChromaController chromaController;

    public Camera GUICamera;
    public Camera SceneCamera;
    public FieldRootV3Script fieldRootScript;
    public PantheonRootV3Script pantheonRootScript;
    public InfoRootV3Script infoRootScript;
    public EventTextScript eventRootScript;
    public GameObject worldEventHud;
    /// <summary>
    /// Parent that the close key searches for the blessing and dish-done popups; also the parent
    /// passed when Update opens the MAIN settings screen.
    /// </summary>
    public UIPanel overHudPanel;
    public UnityEngine.Object transitionObj;

    private GameObject resultObj;
    /// <summary>
    /// The close key checks rewardObj and penaltyObj before any other popup and picks the continue
    /// button by the object's name.
    /// </summary>
    private GameObject penaltyObj;
    private GameObject rewardObj;
    private GameObject logoRewardObj;
    private int resultStartCount;
    private int resultEndCount;
    private GameObject eventObj;
    private ChoiceEvent currChoiceEvent;
    private Showdown currShowdown;

    /// <summary>
    /// When true, updateGameState refreshes the event text at the top of the screen and may switch
    /// the background music at a phase end.
    /// </summary>
    private bool isTimerPlaying = false;
    private float time = 0;
    /// <summary>
    /// Passed to the event text update in updateGameState.
    /// </summary>
    private int turns = 0;
    /// <summary>
    /// Read by Update to toggle pause with the pause key, and by updateGameState to choose the
    /// Pause chroma loop and to mute the stove, pit and timer loops.
    /// </summary>
    private bool paused = false;
    private bool prevPausedState = false;
    private int speed = 1;

    /// <summary>
    /// The top of the stack is the current state; an empty or null stack reads as Idle.
    /// </summary>
    private Stack<GameState> stateStack;
    private int allowTutorialSorting = -1;
    /// <summary>
    /// Update compares this against "UNPAUSE" to decide whether Space advances the tutorial.
    /// </summary>
    private string tutorialWaitEvent = string.Empty;

    private bool isDayStart;
    /// <summary>
    /// Every HUD shortcut in Update, and opening settings from Idle, wait until this is above 7.
    /// </summary>
    private int dayStartSequence;
    private int dayEndSequence;
    private int stageEndSequence;

    /// <summary>
    /// Recomputed only in updateGameState; false turns off every HUD shortcut in Update, but not
    /// the close key.
    /// </summary>
    private bool enableHudFeatures = true;

    private bool isWashing;

    private Queue<string> cutsceneQueue;
    private string callOnCutsceneEnd;
    private bool isCutscene;

    private UIPopupList deityDropdown;
    private Dictionary<string, DeityV3> deityDropList;

    private DeityV3 currentDeity;

    private UIPopupList ingDropdown;
    private Dictionary<string, KeyValuePair<IngredientV3, IngredientQuality>> ingList;

    private IngredientV3 currentIng;
    private IngredientQuality currentQuality;
    private HudTimerController hudTimerController;
    private string placeStation;
    private string placeType;
    private bool mouseUnderNothing;
    private bool loadRefresh;
    private bool loadFromStartScreen;
    private float slideInDelay;
    private bool gameEndClicked;
    private bool debugMenuShown;

    /// <summary>
    /// Maps preference names such as "shortcutPause" to keys; Update checks ContainsKey before each
    /// lookup, so a missing entry just disables that shortcut.
    /// </summary>
    private Dictionary<string, KeyCode> keyBindings;

    static Dictionary<string, int> ke;
    static Dictionary<string, int> kf;
    static Dictionary<string, int> kg;
    static Dictionary<string, int> kh;
    static Dictionary<string, int> ki;
    static Dictionary<string, int> kj;
    static Dictionary<string, int> kk;
    static Dictionary<string, int> kl;
    static Dictionary<string, int> km;

    void Start()
    {
        Cursor.visible = true;
        // player and gameData come from this component, so the Game object must be present before
        // this controller starts.
        game = GameObject.Find("Game").GetComponent<GameV3>();
        player = game.getPlayer();
        gameData = game.getGameData();
        commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
        steamStatsAndAchievements = GameObject.Find("SteamStatsAndAchievements").GetComponent<SteamStatsAndAchievements>();
        chromaController = GameObject.Find("ChromaController").GetComponent<ChromaController>();

        // Fresh holders for the current choice event and showdown, so they are never null after
        // Start.
        currChoiceEvent = new ChoiceEvent();
        currShowdown = new Showdown();

        isTimerPlaying = false;
        time = 0;
        turns = 0;
        paused = false;
        prevPausedState = false;
        speed = 1;

        // Begins at StartScreen, where Update only handles the close key for the settings panel
        // and ignores every other shortcut.
        resetGameStateStartScreen();

        enableHudFeatures = true;

        isWashing = false;

        cutsceneQueue = new Queue<string>();
        callOnCutsceneEnd = string.Empty;
        isCutscene = false;

        deityDropdown = GameObject.Find("Deity_DropDown").GetComponent<UIPopupList>();
        deityDropList = new Dictionary<string, DeityV3>();

        currentDeity = null;

        ingDropdown = GameObject.Find("Ing_DropDown").GetComponent<UIPopupList>();
        ingList = new Dictionary<string, KeyValuePair<IngredientV3, IngredientQuality>>();

        currentIng = null;
        currentQuality = IngredientQuality.None;

        // The field, info and pantheon roots are initialised before the HUD timer and logo steps
        // below look up children under them.
        fieldRootScript.setFieldRoot();
        infoRootScript.setInfoRoot();

        pantheonRootScript.setPantheon();

        //INIT
        commonScreenObject.findChild(gameObject, "Field_bg/Debug_root").gameObject.SetActive(false);

        //GET HUD TIMER
        hudTimerController = commonScreenObject.findChild(eventRootScript.gameObject, "Timer_root").GetComponent<HudTimerController>();
        // Empty strings mean no station placement is in progress.
        placeStation = string.Empty;
        placeType = string.Empty;
        // Resets the player's logo design before drawing it into the chapter icon canvas; the draw
        // is skipped when that canvas is not found.
        player.ResetLogoDesign();
        var test = commonScreenObject.findChild(infoRootScript.gameObject, "ChapterInfo_root/ChapterPanel/ChapterIcon/Chapter_logoCanvas");
        if (test != null) LoadLogoDesign(test.gameObject, true, 3, null);

        debugMenuShown = false;
        // Left empty here, so no shortcut works until initKeyBindings or updateKeyBindings
        // supplies entries.
        keyBindings = new Dictionary<string, KeyCode>();
    }

    /// <summary>
    /// Rebuilds the binding table from stored preferences, one entry per shortcut name. The Clear
    /// call matters because Dictionary.Add throws on a duplicate key, so calling this a second time
    /// would otherwise fail on the first name.
    /// </summary>
    public void initKeyBindings()
    {
        keyBindings.Clear();
        keyBindings.Add("shortcutPlay1x", gameData.getKeyCodeByPrefName("shortcutPlay1x"));
        keyBindings.Add("shortcutPlay2x", gameData.getKeyCodeByPrefName("shortcutPlay2x"));
        keyBindings.Add("shortcutPlay4x", gameData.getKeyCodeByPrefName("shortcutPlay4x"));
        keyBindings.Add("shortcutPause", gameData.getKeyCodeByPrefName("shortcutPause"));
        keyBindings.Add("shortcutPit", gameData.getKeyCodeByPrefName("shortcutPit"));
        keyBindings.Add("shortcutShop", gameData.getKeyCodeByPrefName("shortcutShop"));
        keyBindings.Add("shortcutStove", gameData.getKeyCodeByPrefName("shortcutStove"));
        keyBindings.Add("shortcutStorage", gameData.getKeyCodeByPrefName("shortcutStorage"));
        keyBindings.Add("shortcutResearch", gameData.getKeyCodeByPrefName("shortcutResearch"));
        keyBindings.Add("shortcutBar", gameData.getKeyCodeByPrefName("shortcutBar"));
        keyBindings.Add("shortcutStageInfo", gameData.getKeyCodeByPrefName("shortcutStageInfo"));
        keyBindings.Add("shortcutIngredients", gameData.getKeyCodeByPrefName("shortcutIngredients"));
        keyBindings.Add("shortcutDeity1", gameData.getKeyCodeByPrefName("shortcutDeity1"));
        keyBindings.Add("shortcutDeity2", gameData.getKeyCodeByPrefName("shortcutDeity2"));
        keyBindings.Add("shortcutDeity3", gameData.getKeyCodeByPrefName("shortcutDeity3"));
        keyBindings.Add("shortcutDeity4", gameData.getKeyCodeByPrefName("shortcutDeity4"));
        keyBindings.Add("shortcutStation1", gameData.getKeyCodeByPrefName("shortcutStation1"));
        keyBindings.Add("shortcutStation2", gameData.getKeyCodeByPrefName("shortcutStation2"));
        keyBindings.Add("shortcutStation3", gameData.getKeyCodeByPrefName("shortcutStation3"));
        keyBindings.Add("shortcutStation4", gameData.getKeyCodeByPrefName("shortcutStation4"));
        keyBindings.Add("shortcutStation5", gameData.getKeyCodeByPrefName("shortcutStation5"));
        keyBindings.Add("shortcutStation6", gameData.getKeyCodeByPrefName("shortcutStation6"));
        keyBindings.Add("shortcutStation7", gameData.getKeyCodeByPrefName("shortcutStation7"));
        keyBindings.Add("shortcutStation8", gameData.getKeyCodeByPrefName("shortcutStation8"));
        keyBindings.Add("shortcutStation9", gameData.getKeyCodeByPrefName("shortcutStation9"));
        keyBindings.Add("shortcutStation10", gameData.getKeyCodeByPrefName("shortcutStation10"));
        keyBindings.Add("shortcutStation11", gameData.getKeyCodeByPrefName("shortcutStation11"));
        keyBindings.Add("shortcutStation12", gameData.getKeyCodeByPrefName("shortcutStation12"));
        keyBindings.Add("shortcutClose", gameData.getKeyCodeByPrefName("shortcutClose"));
    }

    /// <summary>
    /// Stores the caller's dictionary itself rather than a copy, so later edits the caller makes to
    /// that dictionary change the live shortcuts.
    /// </summary>
    public void updateKeyBindings(Dictionary<string, KeyCode> aKeyList)
    {
        keyBindings = aKeyList;
    }

    /// <summary>
    /// Runs every frame and reads the state once at the top. The start screen and the tutorial each
    /// handle a single key and return early. Every other state is handled only on a frame with a
    /// key press: first the HUD shortcuts when enableHudFeatures is set, then the close key, which
    /// works whatever that flag says.
    /// </summary>
    void Update()
    {
        GameState gstate = getGameState();
        if (gstate == GameState.StartScreen)
        {
            // On the start screen the close key only dismisses an open settings panel, and only
            // when no general warning popup sits over it.
            if (keyBindings.ContainsKey("shortcutClose") && keyBindings.ContainsKey("shortcutClose"))
            {
                if (Input.GetKeyDown(keyBindings["shortcutClose"]))
                {
                    if (GameObject.Find("Panel_Settings") != null && GameObject.Find("Panel_GeneralWarningPopup") == null)
                    {
                        dismissSettings(false);

                        // Clears the marker that the settings were opened from the start screen
                        // once they are dismissed.
                        if (loadFromStartScreen)
                        {
                            loadFromStartScreen = false;
                        }
                    }
                }
            }
            // Blocks every other shortcut on the start screen.
            return;
        }
        else if (gstate == GameState.Tutorial)
        {
            // During the tutorial, Space advances only when the tutorial is waiting for "UNPAUSE";
            // nothing else is read while the tutorial is up.
            if (Input.GetKeyDown(KeyCode.Space) && tutorialWaitEvent == "UNPAUSE")
            {
                TutorialScript tutorialScript = GameObject.Find("Panel_Tutorial").GetComponent<TutorialScript>();
                tutorialScript.goToNextTutorial();
            }
            return;
        }
        // Skips all of the per-key checks on frames with no key press.
        if (Input.anyKeyDown)
        {
            if (enableHudFeatures)
            {
                // The close key ends the intro comic when its panel is found.
                if (gstate == GameState.IntroScene)
                {
                    if (keyBindings.ContainsKey("shortcutClose") && Input.GetKeyDown(keyBindings["shortcutClose"]))
                    {
                        var introPanel = GameObject.Find("Panel_IntroScene");
                        if (introPanel != null)
                        {
                            introPanel.GetComponent<ComicSceneController>().endIntroScene();
                        }
                    }
                }

                // Speed and pause keys are also shut out in these states by name, which still
                // holds when enableHudFeatures has not been recomputed since the state last
                // changed.
                if (gstate != GameState.StarchShop && gstate != GameState.GameOver && gstate != GameState.Cutscene && gstate != GameState.Result && gstate != GameState.Settings)
                {
                    //PLAY 1x
                    if (keyBindings.ContainsKey("shortcutPlay1x") && Input.GetKeyDown(keyBindings["shortcutPlay1x"]) && dayStartSequence > 7)
                    {
                        // Each speed key calls setSpeed with its multiplier: 1, 2 or 4.
                        setSpeed(1);
                    }

                    //PLAY 2x
                    if (keyBindings.ContainsKey("shortcutPlay2x") && Input.GetKeyDown(keyBindings["shortcutPlay2x"]) && dayStartSequence > 7)
                    {
                        setSpeed(2);
                    }

                    //PLAY 4x
                    if (keyBindings.ContainsKey("shortcutPlay4x") && Input.GetKeyDown(keyBindings["shortcutPlay4x"]) && dayStartSequence > 7)
                    {
                        setSpeed(4);
                    }

                    //PAUSE
                    if (keyBindings.ContainsKey("shortcutPause") && Input.GetKeyDown(keyBindings["shortcutPause"]) && dayStartSequence > 7)
                    {
                        // One key toggles pause: it pauses when running and unpauses when paused.
                        if (!paused)
                            setPause(true, false, true, true);
                        else
                            setPause(false, false, true, true);
                    }
                }

                //PIT BUTTON
                if (keyBindings.ContainsKey("shortcutPit") && Input.GetKeyDown(keyBindings["shortcutPit"]) && dayStartSequence > 7)
                {
                    // Each shortcut below fires the same named click as the mouse, and only when
                    // that button is found and active. GameObject.Find skips inactive objects, so
                    // a hidden button never fires.
                    if (GameObject.Find("PitButton") != null && GameObject.Find("PitButton").activeSelf)
                    {
                        processClickName("PitButton", string.Empty);
                    }
                }

                //FAVOR SHOP
                if (keyBindings.ContainsKey("shortcutShop") && Input.GetKeyDown(keyBindings["shortcutShop"]) && dayStartSequence > 7)
                {
                    // The shop also needs the stage named by the FAVORSHOP_UNLOCK constant to be
                    // completed.
                    if (GameObject.Find("ShopButton") != null && GameObject.Find("ShopButton").activeSelf && player.checkStageCompleted(gameData.getConstantByRefID("FAVORSHOP_UNLOCK")))
                    {
                        processClickName("ShopButton", string.Empty);
                    }
                }

                //STOVE
                if (keyBindings.ContainsKey("shortcutStove") && Input.GetKeyDown(keyBindings["shortcutStove"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("StoveButton") != null && GameObject.Find("StoveButton").activeSelf)
                    {
                        processClickName("StoveButton", string.Empty);
                    }
                }

                //INVENTORY
                if (keyBindings.ContainsKey("shortcutStorage") && Input.GetKeyDown(keyBindings["shortcutStorage"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("InventoryButton") != null && GameObject.Find("InventoryButton").activeSelf)
                    {
                        processClickName("InventoryButton", string.Empty);
                    }
                }

                //LAB
                if (keyBindings.ContainsKey("shortcutResearch") && Input.GetKeyDown(keyBindings["shortcutResearch"]) && dayStartSequence > 7)
                {
                    // The lab and bar shortcuts also need that facility to have a non-empty ref
                    // id.
                    if (GameObject.Find("LabButton") != null && GameObject.Find("LabButton").activeSelf && player.getFacilityByFacilityType(FacilityType.Laboratory).getFacilityRefId() != string.Empty)
                    {
                        processClickName("LabButton", string.Empty);
                    }
                }

                //BAR
                if (keyBindings.ContainsKey("shortcutBar") && Input.GetKeyDown(keyBindings["shortcutBar"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("BarButton") != null && GameObject.Find("BarButton").activeSelf && player.getFacilityByFacilityType(FacilityType.Bar).getFacilityRefId() != string.Empty)
                    {
                        processClickName("BarButton", string.Empty);
                    }
                }

                //STATIONS
                if (keyBindings.ContainsKey("shortcutStation1") && Input.GetKeyDown(keyBindings["shortcutStation1"]) && dayStartSequence > 7)
                {
                    // Station keys 1 to 12 click StationObj_1 to StationObj_12.
                    if (GameObject.Find("StationObj_1") != null && GameObject.Find("StationObj_1").activeSelf)
                    {
                        processClickName("StationObj_1", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutStation2") && Input.GetKeyDown(keyBindings["shortcutStation2"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("StationObj_2") != null && GameObject.Find("StationObj_2").activeSelf)
                    {
                        processClickName("StationObj_2", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutStation3") && Input.GetKeyDown(keyBindings["shortcutStation3"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("StationObj_3") != null && GameObject.Find("StationObj_3").activeSelf)
                    {
                        processClickName("StationObj_3", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutStation4") && Input.GetKeyDown(keyBindings["shortcutStation4"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("StationObj_4") != null && GameObject.Find("StationObj_4").activeSelf)
                    {
                        processClickName("StationObj_4", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutStation5") && Input.GetKeyDown(keyBindings["shortcutStation5"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("StationObj_5") != null && GameObject.Find("StationObj_5").activeSelf)
                    {
                        processClickName("StationObj_5", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutStation6") && Input.GetKeyDown(keyBindings["shortcutStation6"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("StationObj_6") != null && GameObject.Find("StationObj_6").activeSelf)
                    {
                        processClickName("StationObj_6", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutStation7") && Input.GetKeyDown(keyBindings["shortcutStation7"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("StationObj_7") != null && GameObject.Find("StationObj_7").activeSelf)
                    {
                        processClickName("StationObj_7", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutStation8") && Input.GetKeyDown(keyBindings["shortcutStation8"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("StationObj_8") != null && GameObject.Find("StationObj_8").activeSelf)
                    {
                        processClickName("StationObj_8", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutStation9") && Input.GetKeyDown(keyBindings["shortcutStation9"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("StationObj_9") != null && GameObject.Find("StationObj_9").activeSelf)
                    {
                        processClickName("StationObj_9", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutStation10") && Input.GetKeyDown(keyBindings["shortcutStation10"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("StationObj_10") != null && GameObject.Find("StationObj_10").activeSelf)
                    {
                        processClickName("StationObj_10", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutStation11") && Input.GetKeyDown(keyBindings["shortcutStation11"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("StationObj_11") != null && GameObject.Find("StationObj_11").activeSelf)
                    {
                        processClickName("StationObj_11", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutStation12") && Input.GetKeyDown(keyBindings["shortcutStation12"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("StationObj_12") != null && GameObject.Find("StationObj_12").activeSelf)
                    {
                        processClickName("StationObj_12", string.Empty);
                    }
                }

                //DEITIES
                if (keyBindings.ContainsKey("shortcutDeity1") && Input.GetKeyDown(keyBindings["shortcutDeity1"]) && dayStartSequence > 7)
                {
                    // Deity keys 1 to 4 click DeityObj_1 to DeityObj_4.
                    if (GameObject.Find("DeityObj_1") != null && GameObject.Find("DeityObj_1").activeSelf)
                    {
                        processClickName("DeityObj_1", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutDeity2") && Input.GetKeyDown(keyBindings["shortcutDeity2"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("DeityObj_2") != null && GameObject.Find("DeityObj_2").activeSelf)
                    {
                        processClickName("DeityObj_2", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutDeity3") && Input.GetKeyDown(keyBindings["shortcutDeity3"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("DeityObj_3") != null && GameObject.Find("DeityObj_3").activeSelf)
                    {
                        processClickName("DeityObj_3", string.Empty);
                    }
                }
                if (keyBindings.ContainsKey("shortcutDeity4") && Input.GetKeyDown(keyBindings["shortcutDeity4"]) && dayStartSequence > 7)
                {
                    if (GameObject.Find("DeityObj_4") != null && GameObject.Find("DeityObj_4").activeSelf)
                    {
                        processClickName("DeityObj_4", string.Empty);
                    }
                }

                //CHAPTER INFO
                if (keyBindings.ContainsKey("shortcutStageInfo") && Input.GetKeyDown(keyBindings["shortcutStageInfo"]) && dayStartSequence > 7)
                {
                    // The chapter shortcut is gated on the Progression_icon being visible but
                    // clicks ChapterPanel.
                    if (GameObject.Find("Progression_icon") != null && GameObject.Find("Progression_icon").activeSelf)
                    {
                        processClickName("ChapterPanel", string.Empty);
                    }
                }

                //INGREDIENTS
                if (keyBindings.ContainsKey("shortcutIngredients") && Input.GetKeyDown(keyBindings["shortcutIngredients"]) && dayStartSequence > 7)
                {
                    // Clicks the button that expands the ingredient list.
                    if (GameObject.Find("IngExpandButton") != null && GameObject.Find("IngExpandButton").activeSelf)
                    {
                        processClickName("IngExpandButton", string.Empty);
                    }
                }
            }

            //NEW BEHAVIUOR: BACK!
            if (keyBindings.ContainsKey("shortcutClose") && Input.GetKeyDown(keyBindings["shortcutClose"]))
            {
                // The state is read again because a shortcut handled above may already have
                // changed it in this same frame. The Choice, Progression and layout branches below
                // still test the value read at the top of the frame.
                GameState gstate2 = getGameState();
                CommonAPI.debug("CLOSE " + gstate2);

                //REWARD OBJ
                if (gstate2 == GameState.Popup)
                {
                    // Popups are closed in a fixed order: reward, penalty, blessing, dish done,
                    // then the sinner event button. The reward and penalty objects use the wanted
                    // continue button when named WantedResultObj and the reward continue button
                    // otherwise.
                    if (rewardObj != null)
                    {
                        if (rewardObj.name == "WantedResultObj")
                        {
                            processClickName("WantedResultContinue_button", string.Empty);
                        }
                        else
                        {
                            processClickName("RewardContinue_button", string.Empty);
                        }
                    }
                    else if (penaltyObj != null)
                    {
                        if (penaltyObj.name == "WantedResultObj")
                        {
                            processClickName("WantedResultContinue_button", string.Empty);
                        }
                        else
                        {
                            processClickName("RewardContinue_button", string.Empty);
                        }
                    }
                    else if (commonScreenObject.findChild(overHudPanel.gameObject, "GodBlessingObj") != null) processClickName("BlessingContinue_button", string.Empty);
                    else if (commonScreenObject.findChild(overHudPanel.gameObject, "DishDoneObj") != null) processClickName("dishDoneContinue_button", string.Empty);
                    else if (GameObject.Find("SinnerEvent_button") != null) processClickName("SinnerEvent_button", string.Empty);
                }

                //SETTINGS
                else if (gstate2 == GameState.Settings && GameObject.Find("Panel_Settings") != null)
                {
                    // As on the start screen: a general warning popup over the settings takes the
                    // key itself.
                    if (GameObject.Find("Panel_GeneralWarningPopup") == null)
                    {
                        // Closes the settings panel and returns to whatever it was covering.
                        dismissSettings(false);

                        if (loadFromStartScreen)
                        {
                            loadFromStartScreen = false;
                        }
                    }
                }

                //EVENT RESULTS
                else if (gstate == GameState.Choice && !GameObject.Find("Choice1_button").GetComponent<UIButton>().isEnabled && GameObject.Find("ChoiceEvent_result").transform.localPosition.y == 0)
                {
                    // Continues a choice event only after its choices are disabled and the result
                    // panel sits at local y of 0. In other words, only after a choice has been
                    // made and its result is on screen.
                    processClickName("ChoiceContinue_button", string.Empty);
                }

                //PROGRESSIONS...!!!
                else if (gstate == GameState.Progression)
                {
                    // The close key always shuts the progression screen.
                    processClickName("Progression_close", string.Empty);
                }

                //LAYOUT ADJUST
                else if (gstate == GameState.PlaceStation || gstate == GameState.Layout || gstate == GameState.StationModule)
                {
                    // In the placement, layout and module states only Escape closes, even when the
                    // close shortcut is bound to another key.
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        processClickName("GlobalCloseButton", string.Empty);
                    }
                }

                //MAINMENU
                else
                {
                    // In most other states the close key clicks the visible info close button. The
                    // excluded states fall through, and only Idle acts on the close key after
                    // that.
                    if (gstate2 != GameState.Idle && gstate2 != GameState.GameOver && gstate2 != GameState.Showdown && gstate2 != GameState.Result && gstate2 != GameState.Maintenance && gstate2 != GameState.Cutscene && gstate2 != GameState.Logo && GameObject.Find("InfoClose_button") != null && GameObject.Find("InfoClose_button").activeSelf)
                    {
                        processClickName("InfoClose_button", string.Empty);
                    }
                    else if (gstate2 == GameState.Idle)
                    {
                        // From Idle, with no start screen panel open and the day start past 7, the
                        // close key opens the MAIN settings screen.
                        if (GameObject.Find("Panel_StartScreen") == null && dayStartSequence > 7)
                        {
                            showSettings(overHudPanel.gameObject, "MAIN");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces the whole stack with a single StartScreen entry; backGameState never pops that last
    /// entry, it swaps the stack for Idle instead.
    /// </summary>
    public void resetGameStateStartScreen()
    {
        stateStack = new Stack<GameState>();
        stateStack.Push(GameState.StartScreen);
    }

    /// <summary>
    /// Replaces the whole stack with a single Idle entry.
    /// </summary>
    public void resetGameState()
    {
        stateStack = new Stack<GameState>();
        stateStack.Push(GameState.Idle);
    }

    /// <summary>
    /// Pushes a new current state. Any state but Idle closes the station menu first. With
    /// aClearStack the stack is first reset to Idle, so setGameState(Popup, true) leaves Idle under
    /// Popup and a later backGameState returns to Idle.
    /// </summary>
    public void setGameState(GameState aState, bool aClearStack)
    {
        CommonAPI.debug("setGameState " + aState);
        if (aState != GameState.Idle)
        {
            fieldRootScript.closeStationMenu();
        }
        if (aClearStack)
        {
            resetGameState();
        }

        stateStack.Push(aState);
    }

    /// <summary>
    /// Returns the top of the stack without removing it, falling back to Idle when the stack is
    /// null or empty.
    /// </summary>
    public GameState getGameState()
    {
        if (stateStack == null || stateStack.Count <= 0) return GameState.Idle;
        return stateStack.Peek();
    }


    /// <summary>
    /// Pops back to the previous state and returns the new top. With only one entry left, it resets
    /// to Idle rather than emptying the stack. For example, a stack of just StartScreen becomes
    /// just Idle.
    /// </summary>
    public GameState backGameState()
    {
        if (stateStack.Count > 1)
        {
            stateStack.Pop();
        }
        else {
            resetGameState();
        }
        return stateStack.Peek();
    }

    /// <summary>
    /// Re-applies the current state to the HUD and field, then to enableHudFeatures, the event
    /// text, chroma animation, the selected deity highlight and looping audio. Callers invoke it
    /// after changing state or pause, since none of these follow the stack on their own.
    /// </summary>
    public void updateGameState()
    {
        GameState gstate = getGameState();
        switch (gstate)
        {
            // Sort and Maintenance hand the info root's current sinner to the stations.
            case GameState.Sort:
                infoRootScript.updateHUDButtons(gstate);
                fieldRootScript.updateStationStates(gstate, infoRootScript.getCurrentSinner(), string.Empty);
                break;
            case GameState.Maintenance:
                infoRootScript.updateHUDButtons(gstate);
                fieldRootScript.updateStationStates(gstate, infoRootScript.getCurrentSinner(), string.Empty);
                break;
            // Inventory passes a blank sinner plus the info root's inventory type state.
            case GameState.Inventory:
                infoRootScript.updateHUDButtons(gstate);
                fieldRootScript.updateStationStates(gstate, new SinnerV3(), infoRootScript.getInventoryTypeState());
                break;
            // All other states give the stations a blank sinner and no inventory type.
            default:
                infoRootScript.updateHUDButtons(gstate);
                fieldRootScript.updateStationStates(gstate, new SinnerV3(), string.Empty);
                break;
        }

        // These states turn off the HUD shortcuts in Update; every other state turns them back on.
        if (gstate == GameState.GameOver || gstate == GameState.Showdown || gstate == GameState.Result || gstate == GameState.Maintenance || gstate == GameState.Layout || gstate == GameState.PlaceStation || gstate == GameState.Cutscene || gstate == GameState.StationModule || gstate == GameState.Choice || gstate == GameState.Logo || gstate == GameState.Tutorial || gstate == GameState.StarchShop || gstate == GameState.Progression || gstate == GameState.Settings || gstate == GameState.Popup)
        {
            enableHudFeatures = false;
        }
        else {
            enableHudFeatures = true;
        }

        // The chapter info and the choice effects for the pit, range and laboratory are refreshed
        // on every call, whatever the state.
        infoRootScript.updateChapterInfo();
        infoRootScript.updateFacilityChoiceEffect(FacilityType.Pit);
        infoRootScript.updateFacilityChoiceEffect(FacilityType.Range);
        infoRootScript.updateFacilityChoiceEffect(FacilityType.Laboratory);

        //EVENT SUBTEXT UPDATE
        if (isTimerPlaying)
        {
            // Refreshes the event text from turns and the state name; a true result means a phase
            // just ended.
            bool isPhaseEnd = eventRootScript.updateV3EventTop(turns, gstate.ToString(), false);

            //BGM SWITCH
            if (isPhaseEnd == true)
            {
                // At a phase end the music fades out when there is no current phase; otherwise it
                // switches to the field music set.
                if (player.getCurrentPhase() == DayPhase.None)
                {
                    audioController.fadeoutBGM(0.0025f);
                }
                else {
                    if (player.checkIsMealPhase())
                    {
                        audioController.changeBGMBySet("field", string.Empty, string.Empty);
                    }
                    else {
                        audioController.changeBGMBySet("field", string.Empty, string.Empty);
                    }
                }

            }
        }

        // Idle ends the current looping chroma animation; the loop choice below may then start
        // another.
        if (gstate == GameState.Idle)
        {
            chromaController.endCurrentLoopAnim(string.Empty);
        }

        // Showdown wins over pause; otherwise pause wins over the day phase. Phases other than
        // Lunch, Dinner and Prep start no new loop.
        if (gstate == GameState.Showdown)
        {
            chromaController.loopChromaAnim("Showdown", true);
        }
        else
        {
            if (paused)
            {
                chromaController.loopChromaAnim("Pause", true);
            }
            else {
                switch (player.getCurrentPhase())
                {
                    case DayPhase.Lunch:
                        chromaController.loopChromaAnim("Lunch", true);
                        break;
                    case DayPhase.Dinner:
                        chromaController.loopChromaAnim("Dinner", true);
                        break;
                    case DayPhase.Prep:
                        chromaController.loopChromaAnim("Prep", true);
                        break;
                }
            }
        }

        // Highlights the deity selected in the info root, looked up by its index in the pantheon.
        DeityV3 deity = infoRootScript.getSelectedDeity();
        int index = pantheonRootScript.getDeityIndex(deity);
        pantheonRootScript.updateSelectedDeityAnim(index);

        //ADDITIONAL SETTINGS...
        if (paused || gstate == GameState.Result || gstate == GameState.Cutscene || gstate == GameState.Showdown)
        {
            // While paused or in Result, Cutscene or Showdown, the stove, pit and timer loops stop
            // and the low-pass filter fades on.
            audioController.stopStoveLoopAudio();
            audioController.stopPitLoopAudio();
            audioController.fadeBgmLowPassFilter(Constants.LOW_PASS_ON);
            audioController.stopTimerOutLoopAudio();
        }
        else {
            // The stove loop plays only while the player is cooking.
            if (player.isCooking())
            {
                audioController.playStoveLoopAudio();
            }
            else {
                audioController.stopStoveLoopAudio();
            }
            // The pit loop plays whenever the game runs, and the low-pass filter fades off.
            audioController.playPitLoopAudio();
            audioController.fadeBgmLowPassFilter(Constants.LOW_PASS_OFF);

            // The timer warning loop plays once 5 or fewer units of the current phase are left,
            // and stops above that.
            if (player.getCurrentPhaseTimeLeft() <= 5)
            {
                audioController.playTimerOutLoopAudio();
            }
            else {
                audioController.stopTimerOutLoopAudio();
            }
        }
    }

    /// <summary>
    /// Stores whether the mouse is over nothing; the value is only written here.
    /// </summary>
    public void SetMouseUnderNothing(bool value)
    {
        mouseUnderNothing = value;
    }

    /// <summary>
    /// Stores the tutorial sorting value; it starts at -1.
    /// </summary>
    public void setAllowTutorialSorting(int value)
    {
        allowTutorialSorting = value;
    }

    /// <summary>
    /// Sets the event the tutorial waits for; Update only acts on "UNPAUSE", using Space.
    /// </summary>
    public void setTutorialWaitEvent(string value)
    {
        tutorialWaitEvent = value;
    }

    /// <summary>
    /// Forwards a clicked object's name to processClickName, the same entry point the keyboard
    /// shortcuts in Update use, with an empty second argument.
    /// </summary>
    public void processClick(GameObject clickObj)
    {
        string name = clickObj.name;
        processClickName(name, string.Empty);
    }
}
