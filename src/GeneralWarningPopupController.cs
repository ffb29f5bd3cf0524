/*
 * Shows one modal warning or confirmation popup and carries out the player's answer.
 * setGeneralWarningPopup stores the popup type and its parameter string, fills the title, message
 * and buttons from gameData text lookups, slides popupBase into view and shows the mask. A click
 * on a button name, an Enter or Escape key in Update, or the end of the countdown in doTimer all
 * go through processClick. processClick dispatches on the clicked button and the stored type to
 * settings, start-screen or main-game controllers, and then asks viewController to close the
 * popup. closeGeneralWarningPopup slides the popup out and destroys this gameObject, so each
 * instance serves one popup. Awake must resolve every reference before setGeneralWarningPopup is
 * called, and the two sliding flags keep keyboard input and repeated tweens out while a slide is
 * running.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;
public class GeneralWarningPopupController : MonoBehaviour {
    /// <summary>
    /// Scene-wide controllers resolved in Awake by GameObject name; if any named object is missing
    /// from the scene, GetComponent is called on null and Awake throws.
    /// </summary>
    private GameV3 game;
    private GameDataV3 gameData;
    private HellGateV3ProtoController mainController;
    private AudioController audioController;
    private CommonScreenObject commonScreenObject;
    private ViewController viewController;

    // Reference
    private GameObject popupBase;
    /// <summary>
    /// Child of popupBase that holds the title, message and timer labels; the two buttons are
    /// looked up under popupBase itself instead.
    /// </summary>
    private GameObject widget;
    private UILabel title;
    private UISprite img;
    private UILabel message;
    /// <summary>
    /// Left is always set up as the accept button and right as the reject button, except in the
    /// single-option layout, where only the right button shows and carries the accept sprite.
    /// </summary>
    private GameObject button_left;
    private GameObject button_right;
    private Color hoverColor;
    /// <summary>
    /// Shows the whole-second countdown that doTimer writes for settingTimedConfirm.
    /// </summary>
    private UILabel timerLabel;

    /// <summary>
    /// Set true when doTimer starts; either answer to settingTimedConfirm clears it, so a countdown
    /// still running when the player answers does not click a second time at its end.
    /// </summary>
    private bool allowTimerEndClick;

    // Popup
    private GameObject popupMask;
    /// <summary>
    /// True from the start of the slide-out tween until destroyGeneralWarningPopup runs; it blocks
    /// keyboard input and a second close tween.
    /// </summary>
    private bool popupSlidingOut;
    /// <summary>
    /// True from the start of the slide-in tween until finishSlideIn runs; it blocks keyboard input
    /// and stops a second setGeneralWarningPopup call from restarting the tween.
    /// </summary>
    private bool popupSlidingIn;

    /// <summary>
    /// Written only by setGeneralWarningPopup and read by processClick, so the click handler knows
    /// which question was on screen.
    /// </summary>
    private GeneralWarningPopupType currType;
    /// <summary>
    /// Format depends on the type: a facility name ("Range" or "Pit") or a station slot index for
    /// the cancel types, a resource name for NotEnoughResource, "buttonName@bool" for
    /// shortcutsConfirm, and a value passed straight to revertDropdownSetting for
    /// settingTimedConfirm.
    /// </summary>
    private string currParams;

	// Use this for initialization
	void Awake()
    {
        game = GameObject.Find("Game").GetComponent<GameV3>();
        gameData = game.getGameData();
        mainController = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
        viewController = GameObject.Find("ViewController").GetComponent<ViewController>();

        // popupBase is the part that slides in and out; the mask found below is a sibling under
        // this gameObject, so it does not move with the tween.
        popupBase = commonScreenObject.findChild(gameObject, "PopupBase").gameObject;

        widget = commonScreenObject.findChild(popupBase, "GeneralWarningPopup_widget").gameObject;

        // Reference
        title = commonScreenObject.findChild(widget, "Popup_title").GetComponent<UILabel>();
        message = commonScreenObject.findChild(widget, "Popup_label").GetComponent<UILabel>();
        // The buttons sit directly under popupBase, not under the widget, so they are searched
        // from popupBase.
        button_left = commonScreenObject.findChild(popupBase, "Button_Left").gameObject;
        button_right = commonScreenObject.findChild(popupBase, "Button_Right").gameObject;
        timerLabel = commonScreenObject.findChild(widget, "Timer_label").GetComponent<UILabel>();

        allowTimerEndClick = false;

        // Popup
        popupMask = commonScreenObject.findChild(gameObject, "PopupMask").gameObject;
        popupSlidingOut = false;
        popupSlidingIn = false;

        // None matches no case in either switch, so a click before setGeneralWarningPopup only
        // plays the click sound.
        currType = GeneralWarningPopupType.None;
        currParams = string.Empty;
    }

    /// <summary>
    /// aGameObjectName is matched exactly against "Button_Right" and "Button_Left"; any other name
    /// does nothing beyond the sound. The result depends on currType, so setGeneralWarningPopup
    /// must have run first. Most branches end with viewController.closeGeneralWarningPopup, but the
    /// left-button quit case and types that match no case make no close call.
    /// </summary>
    public void processClick(string aGameObjectName) {

        // Runs on every call, including calls from the Enter and Escape keys and from the end of
        // the countdown.
        audioController.playClickAudio();

        switch (aGameObjectName) {
            // Right is the reject or dismiss answer; for NotEnoughResource it is the only button
            // shown.
            case "Button_Right": {
                    switch (currType) {
                        case GeneralWarningPopupType.NotEnoughResource:
                        case GeneralWarningPopupType.cancelStationProcess:
                        case GeneralWarningPopupType.cancelStationMaintenace:
                        case GeneralWarningPopupType.cancelStationBuffDebuff:
                        case GeneralWarningPopupType.cancelFacBuffDebuff:
                        case GeneralWarningPopupType.backToMenu:
                        // For these types, reject only closes the popup. cancelStationBuffDebuff
                        // in addition cancels the pending station module, but only while the main
                        // game state is StationModule.
                        case GeneralWarningPopupType.quit: {
                            viewController.closeGeneralWarningPopup();
                            if (currType == GeneralWarningPopupType.cancelStationBuffDebuff) {
                                if(mainController.getGameState() == GameState.StationModule) {
                                    mainController.cancelAddStationModule();
                                }
                            }
                            break;
                        }
                        // Here the right answer stores tutorialSkip as true. It marks tutorial set
                        // "2" complete and starts the SKIP_TUTORIAL transition only if "2" is not
                        // already complete, so a repeat answer does not add the set twice.
                        case GeneralWarningPopupType.skipTutorial: {
                            viewController.closeGeneralWarningPopup();
                            CommonAPI.setPlayerPrefsBool("tutorialSkip", true);
                            if (!game.getPlayer().getCompletedTutorialList().Contains("2")) {
                                game.getPlayer().addCompletedTutorialSet("2");
                                viewController.showScreenTransition("SKIP_TUTORIAL", "Images/masking/cutscene-masking", false, 0, string.Empty);
                            }

                            break;
                        }
                        // saveOverwrite and loadConfirm pass false to the settings panel on reject
                        // and true on accept. Panel_Settings must exist, or GetComponent is called
                        // on null.
                        case GeneralWarningPopupType.saveOverwrite: {
                            GameObject.Find("Panel_Settings").GetComponent<SettingsController>().saveConfirm(false);
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                        case GeneralWarningPopupType.newGameSaveOverwrite: {
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                        case GeneralWarningPopupType.loadConfirm: {
                            GameObject.Find("Panel_Settings").GetComponent<SettingsController>().loadConfirm(false);
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                        case GeneralWarningPopupType.resetConfirm: {
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                        // The settings panel reverts the key page first, then receives the button
                        // name in front of '@' so that the click which raised this popup still
                        // goes ahead. For example, "Button_X@true" splits to "Button_X".
                        case GeneralWarningPopupType.shortcutsConfirm: {
                            GameObject.Find("Panel_Settings").GetComponent<SettingsController>().revertKeyCodePage();
                            string[] tempString = currParams.Split(new char[] { '@' });
                            string buttonName = tempString[0];
                            GameObject.Find("Panel_Settings").GetComponent<SettingsController>().processClickName(buttonName);
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                        // The countdown also ends here: doTimer was started with "Button_Right",
                        // so letting 15 seconds pass reverts the setting just as a click on no
                        // would.
                        case GeneralWarningPopupType.settingTimedConfirm: {
                            allowTimerEndClick = false;
                            GameObject.Find("Panel_Settings").GetComponent<SettingsController>().revertDropdownSetting(currParams);
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                    }
                    break;
                }
            // Left is the accept answer, and Enter in Update also maps to it.
            case "Button_Left": {
                    switch (currType) {
                        case GeneralWarningPopupType.cancelStationProcess:
                        case GeneralWarningPopupType.cancelStationMaintenace:
                        // currParams chooses the action: "Range" or "Pit" replaces that facility's
                        // effect, and any other value is parsed as a station slot index and the
                        // pending station is placed there.
                        case GeneralWarningPopupType.cancelFacBuffDebuff: {
                            // "Range" and "Pit" replace a facility effect; a station's slot
                            // index places the pending station there.
                            switch (currParams) {
                                case "Range":
                                    mainController.replaceFacEffect(FacilityType.Range);
                                    break;
                                case "Pit":
                                    mainController.replaceFacEffect(FacilityType.Pit);
                                    break;
                                default:
                                    mainController.handlePlaceStation(CommonAPI.parseInt(currParams));
                                    break;
                            }
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                        // In the StationModule game state, the parsed index receives the station
                        // module. In any other state, it is treated as a slot index for placing a
                        // station, as in the cases above.
                        case GeneralWarningPopupType.cancelStationBuffDebuff: {
                            GameState tempGameState = mainController.getGameState();
                            if (currType == GeneralWarningPopupType.cancelStationBuffDebuff && tempGameState == GameState.StationModule) {
                                mainController.AddStationModule(CommonAPI.parseInt(currParams));
                                viewController.closeGeneralWarningPopup();
                            } else {
                                mainController.handlePlaceStation(CommonAPI.parseInt(currParams));
                                viewController.closeGeneralWarningPopup();
                            }
                            break;
                        }
                        // The accept answer stores tutorialSkip as false and opens tutorial "2"
                        // before closing.
                        case GeneralWarningPopupType.skipTutorial: {
                            CommonAPI.setPlayerPrefsBool("tutorialSkip", false);
                            viewController.showTutorial("2");
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                        case GeneralWarningPopupType.saveOverwrite: {
                            GameObject.Find("Panel_Settings").GetComponent<SettingsController>().saveConfirm(true);
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                        // Panel_StartScreen must exist here, or GetComponent is called on null.
                        case GeneralWarningPopupType.newGameSaveOverwrite: {
                            GameObject.Find("Panel_StartScreen").GetComponent<StartScreenScript>().startingGame();
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                        case GeneralWarningPopupType.loadConfirm: {
                            GameObject.Find("Panel_Settings").GetComponent<SettingsController>().loadConfirm(true);
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                        case GeneralWarningPopupType.resetConfirm: {
                            GameObject.Find("Panel_Settings").GetComponent<SettingsController>().resetDefault();
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                        case GeneralWarningPopupType.shortcutsConfirm: {
                            GameObject.Find("Panel_Settings").GetComponent<SettingsController>().saveKeyList();                            
                            string[] tempString = currParams.Split(new char[] { '@' });
                            string buttonName = tempString[0];
                            GameObject.Find("Panel_Settings").GetComponent<SettingsController>().processClickName(buttonName);
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                        case GeneralWarningPopupType.settingTimedConfirm: {
                            allowTimerEndClick = false;
                            viewController.closeGeneralWarningPopup();
                            break;
                        }
                        // The popup is closed before the MAIN_MENU transition starts.
                        case GeneralWarningPopupType.backToMenu: {
                            viewController.closeGeneralWarningPopup();
                            viewController.showScreenTransition("MAIN_MENU", "Images/masking/cutscene-masking", false, 0, string.Empty);
                            break;
                        }
                        // The settings panel is preferred when both panels exist. If neither is
                        // found nothing happens, and this case makes no close call of its own.
                        case GeneralWarningPopupType.quit: {
                            GameObject tempGO = GameObject.Find("Panel_Settings");
                            if(tempGO != null) {
                                tempGO.GetComponent<SettingsController>().quitButtonAction();
                            } else {
                                tempGO = GameObject.Find("Panel_StartScreen");
                                if(tempGO != null) {
                                    tempGO.GetComponent<StartScreenScript>().exitGame();
                                }
                            }                                                       
                            break;
                        }
                    }

                break;
            }
        }

    }

    /// <summary>
    /// Keyboard shortcuts work only while no slide tween is running, which keeps a key press from
    /// hitting a popup that is half in or half out.
    /// </summary>
    void Update() {
        if (!popupSlidingIn && !popupSlidingOut) {
            // ENTER
            if (Input.GetKeyDown(KeyCode.Return)) {
                // Enter always sends the accept click; for NotEnoughResource the left switch has
                // no case, so Enter only plays the sound there.
                processClick("Button_Left");
            }

            // ESCAPE
            if (Input.GetKeyDown(KeyCode.Escape)) {
                // Escape sends the reject click only when the left button is visible, so
                // single-option popups such as NotEnoughResource ignore Escape.
                if (button_left.activeSelf == true) { processClick("Button_Right"); }
            }
        }
    }

    /// <summary>
    /// Can be called again on a live popup: the new type and parameters replace the old ones and
    /// the text is rewritten, but the slide-in tween is not restarted while one is running. The
    /// mask is shown on every call.
    /// </summary>
    public void setGeneralWarningPopup(GeneralWarningPopupType aType, string aParams = "") {
        currType = aType;
        currParams = aParams;
        string[] parameters = currParams.Split(new char[] { '_' });

        string messageText = string.Empty;

        // Each case picks the one- or two-button layout, sets the title and message from text
        // reference ids, then sets the button sprites and labels. A type with no case keeps the
        // previous texts and only slides in.
        switch (aType) {
            case GeneralWarningPopupType.cancelStationProcess: {
                    // The layout is set before the button texts, because setUpDoubleOption
                    // re-enables the left button that setUpSingleOption may have hidden.
                    setUpDoubleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("WARNING");

                    // Set message
                    messageText = gameData.getTextByRefId("cancelStationWarningText");
                    message.text = messageText;

                    // Buttons
                    button_left.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_left.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("yes");
                    button_right.GetComponent<UIButton>().normalSprite = "button-reject";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("no");

                    break;
                }
            case GeneralWarningPopupType.cancelStationMaintenace: {
                    setUpDoubleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("warningMessage01");

                    // Set message
                    messageText = gameData.getTextByRefId("cancelMaintenanceWarningText");
                    message.text = messageText;

                    // Buttons
                    button_left.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_left.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("proceed");
                    button_right.GetComponent<UIButton>().normalSprite = "button-reject";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("cancel");

                    break;
                }
            case GeneralWarningPopupType.cancelFacBuffDebuff: {
                    setUpDoubleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("warningMessage01");

                    // Set message
                    messageText = gameData.getTextByRefId("cancelBuffDebuffWarningText");
                    message.text = messageText;

                    // Buttons
                    button_left.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_left.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("yes");
                    button_right.GetComponent<UIButton>().normalSprite = "button-reject";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("no");

                    break;
                }
            case GeneralWarningPopupType.cancelStationBuffDebuff: {
                    setUpDoubleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("warningMessage01");

                    // Set message
                    messageText = gameData.getTextByRefId("cancelBuffDebuffWarningText");
                    message.text = messageText;

                    // Buttons
                    button_left.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_left.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("yes");
                    button_right.GetComponent<UIButton>().normalSprite = "button-reject";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("no");

                    break;
                }
            // aParams is substituted for the "[resourceName]" placeholder in the message. With
            // only one button, the right button gets the accept sprite and the "okay..." label.
            case GeneralWarningPopupType.NotEnoughResource: {
                    setUpSingleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("warningMessage01");

                    // Set message
                    messageText = gameData.getTextByRefIdWithDynText("notEnoughWarningText", "[resourceName]", aParams);
                    message.text = messageText;

                    // Buttons
                    button_right.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("okay...");

                    break;
                }
            case GeneralWarningPopupType.skipTutorial: {
                    setUpDoubleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("tutorialText");

                    // Set message
                    messageText = gameData.getTextByRefId("tutorialWarningText");
                    message.text = messageText;

                    // Buttons
                    button_left.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_left.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("yes");
                    button_right.GetComponent<UIButton>().normalSprite = "button-reject";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("no");

                    break;
                }
            case GeneralWarningPopupType.saveOverwrite: {
                    // Only saveOverwrite and loadConfirm change this object's local z; x and y are
                    // kept, and every other type leaves the position alone.
                    this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, -600);

                    setUpDoubleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("warningMessage01");

                    // Set message
                    messageText = gameData.getTextByRefId("saveOverwriteWarningText");
                    message.text = messageText;

                    // Buttons
                    button_left.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_left.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("yes");
                    button_right.GetComponent<UIButton>().normalSprite = "button-reject";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("no");

                    break;
                }
            case GeneralWarningPopupType.newGameSaveOverwrite: {
                    setUpDoubleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("warningMessage01");

                    // newGameSaveOverwrite, resetConfirm, shortcutsConfirm and settingTimedConfirm
                    // always, and quit only when Panel_StartScreen exists, raise this UIPanel to
                    // depth 100 on the "StartScreenMenu" sorting layer with sorting order on. This
                    // needs a UIPanel on this gameObject.
                    UIPanel popupPanel = this.gameObject.GetComponent<UIPanel>();
                    popupPanel.depth = 100;
                    popupPanel.sortingLayerName = "StartScreenMenu";
                    popupPanel.useSortingOrder = true;

                    // Set message
                    messageText = gameData.getTextByRefId("newGameOverwriteWarningText");
                    message.text = messageText;

                    // Buttons
                    button_left.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_left.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("yes");
                    button_right.GetComponent<UIButton>().normalSprite = "button-reject";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("no");

                    break;
                }
            case GeneralWarningPopupType.loadConfirm: {
                    this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, -600);

                    setUpDoubleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("warningMessage01");

                    // Set message
                    messageText = gameData.getTextByRefId("loadConfirmWarningText");
                    message.text = messageText;

                    // Buttons
                    button_left.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_left.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("yes");
                    button_right.GetComponent<UIButton>().normalSprite = "button-reject";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("no");

                    break;
                }
            case GeneralWarningPopupType.resetConfirm: {
                    setUpDoubleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("warningMessage02");

                    UIPanel popupPanel = this.gameObject.GetComponent<UIPanel>();
                    popupPanel.depth = 100;
                    popupPanel.sortingLayerName = "StartScreenMenu";
                    popupPanel.useSortingOrder = true;

                    // Set message
                    messageText = gameData.getTextByRefId("resetConfirmWarningText");
                    message.text = messageText;

                    // Buttons
                    button_left.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_left.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("yes");
                    button_right.GetComponent<UIButton>().normalSprite = "button-reject";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("no");

                    break;
                }
            case GeneralWarningPopupType.shortcutsConfirm: {
                    setUpDoubleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("warningMessage02");

                    UIPanel popupPanel = this.gameObject.GetComponent<UIPanel>();
                    popupPanel.depth = 100;
                    popupPanel.sortingLayerName = "StartScreenMenu";
                    popupPanel.useSortingOrder = true;

                    // currParams must contain '@' followed by a boolean, or indexing [1] throws
                    // IndexOutOfRangeException and bool.Parse throws FormatException. For example,
                    // "Button_X@True" sets estimate to true and adds the second warning text after
                    // a blank line.
                    string[] tempString = currParams.Split(new char[] { '@' });
                    bool estimate = bool.Parse(tempString[1]);

                    // Set message
                    messageText = gameData.getTextByRefId("shortcutsConfirmWarningText01");
                    if (estimate) messageText += "\n\n" + gameData.getTextByRefId("shortcutsConfirmWarningText02");
                    message.text = messageText;

                    // Buttons
                    button_left.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_left.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("yes");
                    button_right.GetComponent<UIButton>().normalSprite = "button-reject";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("no");

                    break;
                }
            case GeneralWarningPopupType.settingTimedConfirm: {

                    setUpDoubleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("warningMessage02");

                    UIPanel popupPanel = this.gameObject.GetComponent<UIPanel>();
                    popupPanel.depth = 100;
                    popupPanel.sortingLayerName = "StartScreenMenu";
                    popupPanel.useSortingOrder = true;

                    // Set message
                    messageText = gameData.getTextByRefId("settingConfirmWarningText");
                    message.text = messageText;
                    // Only this type moves the message label.
                    message.transform.localPosition = new Vector3(0, -50, 0);

                    // Starts a 15-second countdown that sends Button_Right, which reverts the
                    // setting, unless the player answers first and clears allowTimerEndClick.
                    StartCoroutine(doTimer(15, "Button_Right"));

                    // Buttons
                    button_left.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_left.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("yes");
                    button_right.GetComponent<UIButton>().normalSprite = "button-reject";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("no");

                    break;
                }
            case GeneralWarningPopupType.backToMenu: {
                    setUpDoubleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("warningMessage01");

                    // Set message
                    message.text = gameData.getTextByRefId("backToMenuWarningText");

                    // Buttons
                    button_left.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_left.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("yes");
                    button_right.GetComponent<UIButton>().normalSprite = "button-reject";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("no");

                    break;
                }
            case GeneralWarningPopupType.quit: {
                    setUpDoubleOption();

                    // Set title
                    title.text = gameData.getTextByRefId("warningMessage01");

                    // GameObject.Find returns null when nothing matches, and Unity's
                    // object-to-bool conversion turns that into false, so the panel settings apply
                    // only on the start screen.
                    if (GameObject.Find("Panel_StartScreen")) {
                        UIPanel popupPanel = this.gameObject.GetComponent<UIPanel>();
                        popupPanel.depth = 100;
                        popupPanel.sortingLayerName = "StartScreenMenu";
                        popupPanel.useSortingOrder = true;
                    }

                    // Set message
                    message.text = gameData.getTextByRefId("quitWarningText");

                    // Buttons
                    button_left.GetComponent<UIButton>().normalSprite = "button-accept";
                    button_left.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("yes");
                    button_right.GetComponent<UIButton>().normalSprite = "button-reject";
                    button_right.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("no");

                    break;
                }
        }

        // popupBase tweens from (0, 900, -500) to the origin over 0.4 seconds. finishSlideIn, the
        // only code shown that clears popupSlidingIn, is named as the end target on this
        // gameObject.
        if (!popupSlidingIn) {
            popupSlidingIn = true;
            commonScreenObject.tweenPosition(
                popupBase.GetComponent<TweenPosition>(),
                new Vector3(0, 900, -500),
                Vector3.zero,
                0.4f,
                0f,
                UITweener.Style.Once,
                gameObject,
                "finishSlideIn",
                true);
        }

        showGeneralMask();


    }

    /// <summary>
    /// Counts down in 0.1-second steps of WaitForSeconds, which follows Time.timeScale. The label
    /// shows the remaining time rounded up, so with 15 it reads "15" until 14.0 is reached, then
    /// "14", and so on. The loop stops early if timerLabel has been destroyed. At the end it sends
    /// aClickOnEnd only if no answer has cleared allowTimerEndClick.
    /// </summary>
    public IEnumerator doTimer(float aDuration, string aClickOnEnd) {
        allowTimerEndClick = true;
        while (aDuration > 0 && timerLabel != null) {
            timerLabel.text = Mathf.CeilToInt(aDuration).ToString();
            yield return new WaitForSeconds(0.1f);
            aDuration -= 0.1f;
        }

        if (this.gameObject != null && allowTimerEndClick) {
            processClick(aClickOnEnd);
        }
    }


    /// <summary>
    /// The guard makes repeated close calls during the slide-out do nothing. The tween runs the
    /// slide-in path in reverse and names destroyGeneralWarningPopup as its end target, so this
    /// object is destroyed once the popup is off screen.
    /// </summary>
    public void closeGeneralWarningPopup() {
        if (!popupSlidingOut) {
            popupSlidingOut = true;
            commonScreenObject.tweenPosition(
                popupBase.GetComponent<TweenPosition>(),
                Vector3.zero,
                new Vector3(0, 900, -500),
                0.4f,
                0f,
                UITweener.Style.Once,
                gameObject,
                "destroyGeneralWarningPopup",
                true);
        }
    }

    /// <summary>
    /// Clears the flag before commonScreenObject destroys this whole gameObject, mask included.
    /// </summary>
    private void destroyGeneralWarningPopup() {
        popupSlidingOut = false;
        commonScreenObject.destroyPrefabImmediate(gameObject);
    }

    private void finishSlideIn() {
        popupSlidingIn = false;
    }

    /// <summary>
    /// Hides the accept button and centres the remaining button at x 0, at the same height the
    /// two-button layout uses.
    /// </summary>
    private void setUpSingleOption() {
        button_left.SetActive(false);
        button_right.transform.localPosition = new Vector3(0, -130, 0);
    }

    /// <summary>
    /// Shows the left button again and moves the right button 140 units to the right to make room
    /// for it.
    /// </summary>
    private void setUpDoubleOption() {
        button_left.SetActive(true);
        button_right.transform.localPosition = new Vector3(140, -130, 0);
    }

    /// <summary>
    /// Half alpha dims what lies behind the popup. The BoxCollider is switched on together with it
    /// and switched off again in hideGeneralMask.
    /// </summary>
    private void showGeneralMask() {
        popupMask.GetComponent<UITexture>().alpha = 0.5f;
        popupMask.GetComponent<BoxCollider>().enabled = true;
    }

    private void hideGeneralMask() {
        popupMask.GetComponent<UITexture>().alpha = 0f;
        popupMask.GetComponent<BoxCollider>().enabled = false;
    }

}
