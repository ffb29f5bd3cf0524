/*
 * Drives the title screen. Awake finds shared scene objects, fills every menu label from localized
 * text, enables the continue button only when a save slot exists, slides the main buttons in from
 * an offset and sets up the mascot models. The public methods are button handlers: some play a
 * click sound and then open a popup, a settings or language panel, a screen transition or the
 * more-games panel, while others only open an external page. Several act only when the active
 * scene is named "HellGateV3Proto". The more-games open and close handlers share the mask and the
 * enabled state of two buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartScreenScript : MonoBehaviour {
    /// <summary>
    /// Found by name in Awake. Every child lookup, tween and prefab creation in this class goes
    /// through it.
    /// </summary>
    private CommonScreenObject commonScreenObject;
    public UILabel versionLabel;
    public GameObject demoRoot;
    public UISprite blankMask;
    /// <summary>
    /// Moved between (0,1500,0) and the origin by gamePanelSlideIn and gamePanelSlideOut.
    /// </summary>
    public TweenPosition moreGamesTween;
    /// <summary>
    /// Enabled only while the more-games panel is open; moreGameCloseButtonAction disables them
    /// again.
    /// </summary>
    public UIButton HPWIS_Button, HPAWS_Button;
    public CharacterModelScript modelScript;
    public RuntimeAnimatorController charController;
    /// <summary>
    /// Given a fixed local pose in Awake after the character model is set.
    /// </summary>
    public Transform leftLeg;

    private GameV3 game;
    private GameDataV3 gamedata;
    private UIButton gameStartButton;
    private UIButton loadGameButton;
    private UIButton languageButton;
    private UIButton settingsButton;
    private UIButton quitButton;
    private UIButton storePageButton;
    private UILabel moregameslabel, discordlabel;
    /// <summary>
    /// Assigned in Awake only if it is still null, then used by startGame to read the save
    /// directory.
    /// </summary>
    private JsonFileController jsonFileController;

    /// <summary>
    /// Their outline sizes and Animator offsets are set at the end of Awake.
    /// </summary>
    public GameObject commonPotato1, commonPotato3;

    void Awake() {
        // These lookups need objects with exactly these names in the scene when Awake runs. If
        // GameObject.Find returns null, the chained GetComponent call throws.
        commonScreenObject = GameObject.Find("CommonScreenObject")
                .GetComponent<CommonScreenObject>();
        game = GameObject.Find("Game").GetComponent<GameV3>();
        // Supplies every localized string and the cutscene model used below.
        gamedata = game.getGameData();
        if(jsonFileController == null) {
            jsonFileController = GameObject.Find("JsonFileController").GetComponent<JsonFileController>();
        }

        commonScreenObject.findChild(gameObject, "CopyrightText").GetComponent<UILabel>().text =
                gamedata.getTextByRefId("copyrightTextZallelia");

        // get button
        gameStartButton = commonScreenObject.findChild(gameObject,
                "StartMenu_root/GameStart_button").GetComponent<UIButton>();

        // Button paths are relative to this object, so renaming a child in the hierarchy breaks
        // these lookups.
        loadGameButton = commonScreenObject.findChild(gameObject,
                "StartMenu_root/GameContinue_button").GetComponent<UIButton>();

        languageButton = commonScreenObject.findChild(gameObject,
                "StartMenu_root/GameLanguage_button").GetComponent<UIButton>();

        settingsButton = commonScreenObject.findChild(gameObject,
                "StartMenu_root/GameSetttings_button").GetComponent<UIButton>();

        // This button is found and labeled here, but it is hidden further down, so its text is set
        // and never shown.
        storePageButton = commonScreenObject.findChild(gameObject,
                "StartMenu_root/GameStorePage_button").GetComponent<UIButton>();

        quitButton = commonScreenObject.findChild(gameObject,
                "StartMenu_root/GameExit_button").GetComponent<UIButton>();

        // set text
        commonScreenObject.findChild(gameStartButton.gameObject,
                "Menu_label").GetComponent<UILabel>().text = 
                gamedata.getTextByRefId("startScreenText01");

        // Each main button holds a child named Menu_label. Texts startScreenText01 to 06 go to
        // start, continue, language, settings, quit and store, in that order.
        commonScreenObject.findChild(loadGameButton.gameObject,
                "Menu_label").GetComponent<UILabel>().text = 
                gamedata.getTextByRefId("startScreenText02");

        commonScreenObject.findChild(languageButton.gameObject,
                "Menu_label").GetComponent<UILabel>().text = 
                gamedata.getTextByRefId("startScreenText03");

        commonScreenObject.findChild(settingsButton.gameObject,
                "Menu_label").GetComponent<UILabel>().text = 
                gamedata.getTextByRefId("startScreenText04");

        commonScreenObject.findChild(quitButton.gameObject,
                "Menu_label").GetComponent<UILabel>().text = 
                gamedata.getTextByRefId("startScreenText05");

        commonScreenObject.findChild(storePageButton.gameObject,
                "Menu_label").GetComponent<UILabel>().text = 
                gamedata.getTextByRefId("startScreenText06");

        commonScreenObject.findChild(gameObject,
                "ExtraMenu_root/MoreGames_button/Menu_label").GetComponent<UILabel>().text = 
                gamedata.getTextByRefId("startScreenText07");

        // The Discord button's label child has its own name, so it is reached by a full path
        // rather than the Menu_label pattern.
        commonScreenObject.findChild(gameObject,
                "ExtraMenu_root/Discord_button/Discord_label").GetComponent<UILabel>().text = 
                gamedata.getTextByRefId("startScreenText08");

        commonScreenObject.findChild(gameObject,
                "StartMenu_root/HPSPY_button/Menu_label").GetComponent<UILabel>().text = 
                gamedata.getTextByRefId("wishlistNow");
    
        // The more-games panel title reuses the same text id as the more-games button, so both
        // always match.
        commonScreenObject.findChild(gameObject,
                "Panel_MoreGames/MoreGamesBase/MoreGamesTitle/MoreGamesTitleLabel").GetComponent<UILabel>().text = 
                gamedata.getTextByRefId("startScreenText07");

        // The version text comes from this literal, not from game data.
        versionLabel.text = "V1.0.6";

        // checkSaveFile reads the save directory and reports whether any of slots 0 to 3 exists.
        // The continue button's state and label color follow that result.
        if(checkSaveFile()) {
            enableButton(loadGameButton);
        } else {
            disableButton(loadGameButton);
        }

        // hide store page button
        storePageButton.gameObject.SetActive(false);

        // hide demo root
        demoRoot.SetActive(false);

        // set button animation
        Vector3 yOffset = new Vector3(1000, 0, 0);

        // Each tween runs from the button's scene position minus 1000 on x to the scene position
        // itself, so the layout in the scene is where the buttons come to rest. The fifth argument
        // rises by 0.1 per button: 1.0 for start, then load, settings, language, and 1.4 for quit.
        commonScreenObject.tweenPosition(gameStartButton.GetComponent<TweenPosition>(),
                gameStartButton.transform.localPosition - yOffset,
                gameStartButton.transform.localPosition,
                0.4f, 1.0f, UITweener.Style.Once, null, string.Empty, true);
        // ResetToBeginning snaps the tween to its from value, so the button starts offset instead
        // of at its final spot.
        gameStartButton.GetComponent<TweenPosition>().ResetToBeginning();

        commonScreenObject.tweenPosition(loadGameButton.GetComponent<TweenPosition>(),
                loadGameButton.transform.localPosition - yOffset,
                loadGameButton.transform.localPosition,
                0.4f, 1.1f, UITweener.Style.Once, null, string.Empty, true);
        loadGameButton.GetComponent<TweenPosition>().ResetToBeginning();

        commonScreenObject.tweenPosition(settingsButton.GetComponent<TweenPosition>(),
                settingsButton.transform.localPosition - yOffset,
                settingsButton.transform.localPosition,
                0.4f, 1.2f, UITweener.Style.Once, null, string.Empty, true);
        settingsButton.GetComponent<TweenPosition>().ResetToBeginning();

        commonScreenObject.tweenPosition(languageButton.GetComponent<TweenPosition>(),
                languageButton.transform.localPosition - yOffset,
                languageButton.transform.localPosition,
                0.4f, 1.3f, UITweener.Style.Once, null, string.Empty, true);
        languageButton.GetComponent<TweenPosition>().ResetToBeginning();

        commonScreenObject.tweenPosition(quitButton.GetComponent<TweenPosition>(),
                quitButton.transform.localPosition - yOffset,
                quitButton.transform.localPosition,
                0.4f, 1.4f, UITweener.Style.Once, null, string.Empty, true);
        quitButton.GetComponent<TweenPosition>().ResetToBeginning();

        // The mask starts clear so the screen is not dimmed until the more-games panel opens.
        disableMask();

        // setup spud
        CutsceneModel model = gamedata.getCutsceneModelByRefId("70501");
        // The model with ref id "70501" is applied in "CUTSCENE" mode. The expression is set only
        // after setModel so that it acts on the loaded model.
        modelScript.setModel(modelScript.gameObject.name, model, charController, null, null, null, "CUTSCENE", 1);
        modelScript.setExpression("START_HAPPY");

        // fix leg issue
        leftLeg.localPosition = new Vector3(0.23f, 0.9f, -0.49f);
        // These assignments run after setModel, so they replace whatever pose that call left on
        // the leg. Moving them above it would let setModel overwrite them.
        leftLeg.localRotation = Quaternion.Euler(new Vector3(0, -75f, -90f));


        // Reading .material gives each renderer its own material instance, so these outline values
        // affect only this model. The limbs get 0.01 and the body 0.08.
        commonScreenObject.findChild(commonPotato1, "Spud_Normal/Arm_L_Group_Normal/Arm_L_Normal").GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.01f);
        commonScreenObject.findChild(commonPotato1, "Spud_Normal/Arm_R_Group_Normal/Arm_R_Normal").GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.01f);
        commonScreenObject.findChild(commonPotato1, "Spud_Normal/Leg_L_Group_Normal/Leg_L_Normal").GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.01f);
        commonScreenObject.findChild(commonPotato1, "Spud_Normal/Leg_R_Group_Normal/Leg_R_Normal").GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.01f);
        commonScreenObject.findChild(commonPotato1, "Spud_Normal/Body_Normal").GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.08f);

        // The same setup for the second model, except its body outline is 0.1.
        commonScreenObject.findChild(commonPotato3, "Spud_Normal/Arm_L_Group_Normal/Arm_L_Normal").GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.01f);
        commonScreenObject.findChild(commonPotato3, "Spud_Normal/Arm_R_Group_Normal/Arm_R_Normal").GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.01f);
        commonScreenObject.findChild(commonPotato3, "Spud_Normal/Leg_L_Group_Normal/Leg_L_Normal").GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.01f);
        commonScreenObject.findChild(commonPotato3, "Spud_Normal/Leg_R_Group_Normal/Leg_R_Normal").GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.01f);
        commonScreenObject.findChild(commonPotato3, "Spud_Normal/Body_Normal").GetComponent<SkinnedMeshRenderer>().material.SetFloat("_OutlineSize", 0.1f);

        // The two Animators receive different animOffset values, 0.3 and 0.7.
        commonPotato1.GetComponent<Animator>().SetFloat("animOffset", 0.3f);
        commonPotato3.GetComponent<Animator>().SetFloat("animOffset", 0.7f);
    }

    /// <summary>
    /// Only the slot 0 key is checked here. If that key exists, the overwrite warning popup is
    /// shown and nothing else happens; otherwise startingGame runs at once.
    /// </summary>
    public void startGame() {
        Dictionary<string, string> saveFileDir = 
                jsonFileController.loadSaveFileDir(GameObject.Find("Game").GetComponent<GameV3>());

        GameObject.Find("AudioController").GetComponent<AudioController>().playClickAudio();

        if(saveFileDir.ContainsKey("save0Load")) {
            GameObject.Find("ViewController").GetComponent<ViewController>().showGeneralWarningPopup(
                    GeneralWarningPopupType.newGameSaveOverwrite, string.Empty, null);
            return;
        }

        startingGame();
    }

    /// <summary>
    /// Starts the intro transition with a masking image, and only in the named scene. In any other
    /// scene the call does nothing.
    /// </summary>
    public void startingGame() {
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "HellGateV3Proto") {
            GameObject.Find("ViewController").GetComponent<ViewController>().showScreenTransition(
                    "INTRO_SCENE", "Images/masking/cutscene-masking", false, 0f, string.Empty);
        }
    }

    /// <summary>
    /// Hands loading to the scene's HellGateV3ProtoController, then stops the timer loop audio.
    /// Nothing happens outside the named scene.
    /// </summary>
    public void loadGame() {
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "HellGateV3Proto") {
            GameObject.Find("AudioController").GetComponent<AudioController>().playClickAudio();
            GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().setLoadLevel();
            GameObject.Find("AudioController").GetComponent<AudioController>().stopTimerOutLoopAudio();
        }
    }

    /// <summary>
    /// Creates the settings prefab under Panel_StartScreenOverlay and tags it with the "OPTION"
    /// reference before stopping the timer loop audio.
    /// </summary>
    public void optionButtonAction() {
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "HellGateV3Proto") {
			GameObject.Find ("AudioController").GetComponent<AudioController> ().playClickAudio ();
			GameObject newPanel = commonScreenObject.createPrefab (GameObject.Find ("Panel_StartScreenOverlay").gameObject, 
				                      "Panel_Settings", "Prefabs/V3/Settings/Panel_Settings");

			newPanel.GetComponent<SettingsController> ().setReference ("OPTION");
			GameObject.Find ("AudioController").GetComponent<AudioController> ().stopTimerOutLoopAudio ();
		}
    }

    /// <summary>
    /// Same flow as the settings handler, but builds the language panel, whose setReference takes
    /// no argument.
    /// </summary>
    public void languageButtonAction() {
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "HellGateV3Proto") {
			GameObject.Find ("AudioController").GetComponent<AudioController> ().playClickAudio ();
			GameObject newPanel = commonScreenObject.createPrefab (GameObject.Find ("Panel_StartScreenOverlay").gameObject, 
				                      "Panel_Language", "Prefabs/V3/Settings/Panel_Language");

			newPanel.GetComponent<GUILanguageSelectionScript> ().setReference ();
			GameObject.Find ("AudioController").GetComponent<AudioController> ().stopTimerOutLoopAudio ();
		}
    }

    /// <summary>
    /// Only asks for confirmation through the quit popup; exitGame performs the quit.
    /// </summary>
    public void exitButton() {
        GameObject.Find("ViewController").GetComponent<ViewController>().showGeneralWarningPopup(
                GeneralWarningPopupType.quit, string.Empty, null);
    }

    public void exitGame() {
        // Application.Quit is ignored when running inside the Unity editor.
        Application.Quit();
    }

    /// <summary>
    /// Builds the keys "save0Load" to "save3Load" and returns true at the first one found. An empty
    /// directory returns false.
    /// </summary>
    private bool checkSaveFile () {
		Dictionary<string, string> saveFileDir = GameObject.Find("JsonFileController")
				.GetComponent<JsonFileController>().loadSaveFileDir(GameObject.Find("Game").GetComponent<GameV3>());
		for(int i = 0 ; i < 4 ; i++){
			if(saveFileDir.ContainsKey ("save"+i+"Load")){
				return true;
			}
		}
		return false;
    }

    public void merchButtonAction() {
        string url = "http://store.example/?utm_source=hpwth-game&utm_medium=merchandise-button&utm_campaign=ingame-merch-promo";

        // If no SteamStatsAndAchievements object is in the scene, this handler does nothing. The
        // web, social and store-page handlers use Application.OpenURL directly instead.
        GameObject requestObject = GameObject.Find("SteamStatsAndAchievements");
        if (requestObject != null) {
            requestObject.GetComponent<SteamStatsAndAchievements>().openOverlayURL(url, false);
        }
    }

    public void discordButtonAction() {
        string url = "https://discord.me/examplegame";
        GameObject requestObject = GameObject.Find("SteamStatsAndAchievements");
        if (requestObject != null) {
            requestObject.GetComponent<SteamStatsAndAchievements>().openOverlayURL(url, false);
        }
    }

    public void webButtonAction() {
        Application.OpenURL("https://www.studio.example/?utm_source=hpwth-game&utm_medium=ingame-link&utm_campaign=ingame-link");
    }

    public void fbButtonAction() {
        Application.OpenURL("https://www.facebook.com/examplegame/");
    }

    public void tweetButtonAction() {
        Application.OpenURL("https://twitter.com/examplegame");
    }

    public void hpawsButtonAction() {
        string url = "http://store.steampowered.com/app/HPAWS_APP_ID/";

        GameObject requestObject = GameObject.Find("SteamStatsAndAchievements");
        if (requestObject != null) {
            requestObject.GetComponent<SteamStatsAndAchievements>().openOverlayURL(url, false);
        }
    }

    public void hpwisButtonAction() {
        string url = "http://store.steampowered.com/app/HPWIS_APP_ID/";

        GameObject requestObject = GameObject.Find("SteamStatsAndAchievements");
        if (requestObject != null) {
            requestObject.GetComponent<SteamStatsAndAchievements>().openOverlayURL(url, false);
        }
    }

    public void storePageButtonAction() {
        string url = "http://store.steampowered.com/app/STORE_PAGE_APP_ID/";
        Application.OpenURL(url);
    }

    public void spyPageButtonAction() {
        string url = "http://store.steampowered.com/app/SPY_APP_ID/";

        GameObject requestObject = GameObject.Find("SteamStatsAndAchievements");
        if (requestObject != null) {
            requestObject.GetComponent<SteamStatsAndAchievements>().openOverlayURL(url, false);
        }
    }

    public void moreGameButtonAction() {
        GameObject.Find("AudioController").GetComponent<AudioController>().playClickAudio();
        // Opening enables the two game buttons, tints the mask and slides the panel in. The close
        // handler reverses all three steps.
        HPWIS_Button.isEnabled = true;
        HPAWS_Button.isEnabled = true;
        enableMask();
        gamePanelSlideIn();
    }

    public void moreGameCloseButtonAction() {
        GameObject.Find("AudioController").GetComponent<AudioController>().playClickAudio();
        HPWIS_Button.isEnabled = false;
        HPAWS_Button.isEnabled = false;
        disableMask();
        gamePanelSlideOut();
    }

    /// <summary>
    /// Besides disabling input, this recolors the button's Menu_label to a fixed hex color.
    /// enableButton restores it to white, so the two must stay paired.
    /// </summary>
    private void disableButton(UIButton aButton) {
        aButton.isEnabled = false;
        commonScreenObject.findChild(aButton.gameObject, "Menu_label").GetComponent<UILabel>().color =
                CommonAPI.hexToColor("2D2D2DFF");
    }

    private void enableButton(UIButton aButton) {
        aButton.isEnabled = true;
        commonScreenObject.findChild(aButton.gameObject, "Menu_label").GetComponent<UILabel>().color =
                Color.white;
    }

    /// <summary>
    /// The mask is never hidden. Only its color changes between this tint and Color.clear.
    /// </summary>
    private void enableMask() {
        blankMask.color = CommonAPI.hexToColor("00000080");
    }

    private void disableMask() {
        blankMask.color = Color.clear;
    }

    /// <summary>
    /// Slides from (0,1500,0) to the origin. Because the from value is passed on every call, a
    /// repeated click restarts the slide from the top.
    /// </summary>
    private void gamePanelSlideIn() {
        commonScreenObject.tweenPosition(moreGamesTween, new Vector3(0, 1500, 0), 
                Vector3.zero, 
                0.4f, 0.0f, UITweener.Style.Once, null, string.Empty, true);
    
    }

    /// <summary>
    /// The exact reverse of gamePanelSlideIn, using the same 0.4 and 0.0 arguments.
    /// </summary>
    private void gamePanelSlideOut() {
        commonScreenObject.tweenPosition(moreGamesTween, Vector3.zero,
                new Vector3(0, 1500, 0), 
                0.4f, 0.0f, UITweener.Style.Once, null, string.Empty, true);
    }
}
