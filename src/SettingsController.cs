/*
 * Runs a settings screen with three sliding panels: a main menu, a shared save/load slot panel and
 * a tabbed options panel. The string currentSettingsPage tracks which panel is showing, using the
 * values "MAIN", "SAVE", "LOAD", "OPTION" and "WARNING". Clicks arrive through processClick or
 * processClickName and are routed by GameObject name. Names such as "Tab_3", "SlotObj_1" or
 * "Setting_musicVol" are split on '_' to recover an index or a player-pref name. Option tabs are
 * built once from the distinct pages of the game's Settings entries, and each tab rebuild creates
 * slider, dropdown or key-code prefabs keyed by player-pref name. Slider and dropdown changes
 * write straight into Settings, while key bindings wait in tempKeyList until saveKeyList commits
 * them.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class SettingsController : MonoBehaviour {
	private CommonScreenObject commonScreenObject;
	private JsonFileController jsonFileController;
	private AudioController audioController;
	private GameV3 game;
	private GameDataV3 gameData;

	private float defaultBgmVol = 0.6f;
	private float defaultSfxVol = 0.6f;
	/// <summary>
	/// Page now showing. While a save or load confirmation popup is up this is "WARNING", which
	/// makes closeSettings do nothing.
	/// </summary>
	private string currentSettingsPage;
	/// <summary>
	/// Page the screen was opened on. closeSettings closes the whole screen only from this page;
	/// from any other page it returns to MAIN.
	/// </summary>
	private string firstSettingsPage;
	private HellGateV3ProtoController mainController;
	private ViewController viewController;
	
	public GameObject settingsRoot;
	public GameObject saveLoadRoot;
	public GameObject optionsRoot;
	public UIGrid optionsTabGrid;
	public UnityEngine.Object tabObj;
	public UILabel optionsTabTitle;
	public GameObject optionsObjRoot;
	public UnityEngine.Object settingsGridDefault;
	public UnityEngine.Object settingsGridKeyCode;
	public UnityEngine.Object settingSlider;
	public UnityEngine.Object settingDropdown;
	public UnityEngine.Object settingKeyCode;
	public UnityEngine.Object settingHeading;
	public GameObject navigationRoot;
	public UILabel warningLabel;

	/// <summary>
	/// Every Settings entry from game data. Tabs come from its distinct getSettingPage values, in
	/// enumeration order.
	/// </summary>
	private Dictionary<string, Settings> settingsList;
	/// <summary>
	/// Pending key bindings keyed by player-pref name. KeyCode.None marks a binding that was
	/// cleared because another setting took its key.
	/// </summary>
	private Dictionary<string, KeyCode> tempKeyList;
	/// <summary>
	/// Player-pref name of the key-code button waiting for a key press. Empty means none is armed,
	/// and Update scans keys only while this is non-empty.
	/// </summary>
	private string currSelection = string.Empty;

	public GameObject tabRoot;
	/// <summary>
	/// Tab buttons keyed by tab index, which starts at 1; tabTypeList below maps the same index to
	/// the page string.
	/// </summary>
	private Dictionary<int, UIButton> tabList;
	private Dictionary<int, string> tabTypeList;

	/// <summary>
	/// -1 means the resolution dropdown has not reported a change since the grid was last built.
	/// That first change is treated as the initial entry and raises no confirmation popup.
	/// </summary>
	private int prevResIndex = -1;
	private int currTabIndex;
	
	/// <summary>
	/// currPage is 1-based and wraps in navigateList; totalPages is set by displaySettingsMenu.
	/// </summary>
	private int currPage;
	private int totalPages;
	/// <summary>
	/// Shortcut-tab pages only: one entry per page, each an '@'-joined list of category text ids.
	/// </summary>
	private List<string> pageHeadingList;
	/// <summary>
	/// Settings on the current tab, keyed by player-pref name.
	/// </summary>
	private Dictionary<string, Settings> currDispList;
	/// <summary>
	/// Controls created for the current tab, keyed by player-pref name; on non-shortcut tabs,
	/// headings are added under their object names as well.
	/// </summary>
	private Dictionary<string, GameObject> currDispObjList;
	/// <summary>
	/// Top-level prefabs created by the last rebuild; they are destroyed at the start of the next
	/// one.
	/// </summary>
	private List<GameObject> currDispChunkList;

	/// <summary>
	/// 99 means no slot is chosen, and setSlotReference then picks a default slot.
	/// </summary>
	private int currentSlotIndex;
	/// <summary>
	/// Slot index (0 to 3) to its slot GameObject, rebuilt by setSlotReference.
	/// </summary>
	private Dictionary<int, GameObject> slotObjList;
	
	public UILabel debugLabel;

	/// <summary>
	/// backgroundEffects value when the screen opened; closeSettings compares against it to decide
	/// whether field particles need an update.
	/// </summary>
	private int prevBgFxIndex = -1;
	private bool isManualChange = true;

	/// <summary>
	/// Looks up scene components by fixed object names, so every named object must exist when this
	/// component wakes. Starts on MAIN with no slot chosen.
	/// </summary>
	void Awake () {
		game = GameObject.Find("Game").GetComponent<GameV3>();
		gameData = game.getGameData();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		if(jsonFileController == null) {
			jsonFileController = GameObject.Find("JsonFileController").GetComponent<JsonFileController>();
		}
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		mainController = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		
		currentSettingsPage = "MAIN";
		firstSettingsPage = "MAIN";
		currentSlotIndex = 99;
		slotObjList = new Dictionary<int, GameObject>();
		
		commonScreenObject.findChild(settingsRoot, "Settings_bg/Save_button/buttonText").GetComponent<UILabel>().text = gameData.getTextByRefId("settingsMainText01");
		commonScreenObject.findChild(settingsRoot, "Settings_bg/Load_button/buttonText").GetComponent<UILabel>().text = gameData.getTextByRefId("settingsMainText02");
		commonScreenObject.findChild(settingsRoot, "Settings_bg/Options_button/buttonText").GetComponent<UILabel>().text = gameData.getTextByRefId("settingsMainText03");
		commonScreenObject.findChild(settingsRoot, "Settings_bg/Quit_button/buttonText").GetComponent<UILabel>().text = gameData.getTextByRefId("settingsMainText04");
		commonScreenObject.findChild(settingsRoot, "Settings_bg/BackToStart_button/buttonText").GetComponent<UILabel>().text = gameData.getTextByRefId("settingsMainText05");
		
		debugLabel.text = string.Empty;
		
		pageHeadingList = new List<string>();
		
		settingsList = gameData.getSettingsList();
		tempKeyList = new Dictionary<string, KeyCode>();
		
		// settingsList and tempKeyList must be set first, because makeTabList selects tab 1 and
		// builds its controls at once.
		makeTabList();
		prevBgFxIndex = gameData.getSettingsByPlayerPrefName("backgroundEffects").getAssignedInt();
	}

	/// <summary>
	/// While a key-code button is armed, checks every KeyCode value each frame for a key pressed in
	/// that frame.
	/// </summary>
	void Update () {
		if(currSelection != string.Empty) {
			foreach(KeyCode kcode in Enum.GetValues(typeof(KeyCode))) {
				if (Input.GetKeyDown(kcode)) {
					// Mouse codes and Backslash are never bound, so a mouse click on the UI does
					// not rebind the armed setting.
					if(kcode.ToString().Contains("Mouse") || kcode == KeyCode.Backslash) {
						continue;
					}
					// On success the button is disarmed and redrawn. On rejection it stays armed
					// and plays the negative click.
					if(changeKeyCodeSetting(currSelection, kcode)) {
						audioController.playClickAudio();
						currSelection = string.Empty;
						updateSettingsMenuDisplay();
					} else {
						audioController.playNoClickAudio();
					}
				}
			}
		}
	}

	/// <summary>
	/// Opens the screen on a given page; that page also becomes the one from which closing exits.
	/// Any other string only records the page names.
	/// </summary>
	public void setReference (string firstPage) {
		currentSettingsPage = firstPage;
		firstSettingsPage = firstPage;

		switch(currentSettingsPage) {
		case "SAVE":
			showSavePanel();
			break;
		case "LOAD":
			showLoadPanel();
			break;
		case "OPTION":
			showOptionPanel();
			break;
		case "MAIN":
			gotoMain();
			break;
		}
	}

	/// <summary>
	/// Any name other than "CLOSE" is looked up with GameObject.Find, so it must name an active
	/// scene object, because processClick reads its name.
	/// </summary>
	public void processClickName (string clickName) {
		if(clickName == "CLOSE") {
			closeSettings(false);
		} else {
			processClick(GameObject.Find(clickName));
		}
	}

	/// <summary>
	/// Matches the clicked object's exact name first. Unmatched names fall to the default branch,
	/// which dispatches on the part before the first '_'.
	/// </summary>
	public void processClick(GameObject clickObj){
		string objName = clickObj.name;
		
		switch(objName) {
		case "SaveButton":
			audioController.playClickAudio();
			saveButtonAction();
			break;
		case "Save_button":		
			audioController.playClickAudio();
			showSavePanel();
			break;
		case "Load_button":		
			audioController.playClickAudio();
			showLoadPanel();
			break;
		case "Options_button":
			audioController.playClickAudio();
			showOptionPanel();
			break;
		case "Reset_button":
			audioController.playClickAudio();
			viewController.showGeneralWarningPopup(GeneralWarningPopupType.resetConfirm);
			break;
		case "BackToStart_button":
			audioController.playClickAudio();
			viewController.showGeneralWarningPopup(GeneralWarningPopupType.backToMenu);
			break;
		case "Quit_button":
			audioController.playNoClickAudio();
			viewController.showGeneralWarningPopup(GeneralWarningPopupType.quit);
			break;
		case "PageL_button":
			audioController.playClickAudio();
			navigateList(-1);
			break;
		case "PageR_button":
			audioController.playClickAudio();
			navigateList(1);
			break;
		case "Setting_button":
			audioController.playClickAudio();
			// The parent is the "Setting_<playerPrefName>" object from makeKeyCodeSetting, so
			// "Setting_shortcutPanU" yields "shortcutPanU". Only the text between the first and
			// second underscore is used.
			string[] origParent = clickObj.transform.parent.name.Split('_');
			string origName = origParent[1];
			
			// Clicking the armed button again disarms it.
			if(currSelection != origName) {
				currSelection = origName;
			} else {
				currSelection = string.Empty;
			}
			updateSettingsMenuDisplay();
			break;
		default:	// Setting Slots
			// "SlotObj_2" selects slot 2; "Tab_3" selects tab 3.
			string[] buttonName = objName.Split('_');
			switch(buttonName[0]) {
			case "SlotObj":
				audioController.playClickAudio();
				setCurrentSlotObj(CommonAPI.parseInt(buttonName[1]));
				break;
			case "Tab":
				audioController.playClickAudio();
				// Leaving the shortcuts tab with unsaved binding edits shows a confirm popup
				// instead. The popup payload is the clicked tab name, '@', and the upper-cased
				// empty-binding flag, such as "Tab_2@" followed by "TRUE" or "FALSE".
				if(tabTypeList[currTabIndex] == "settingsShortcuts" && checkHasEditedKeyCode()) {
					string obj = clickObj.name + "@" + CommonAPI.toUpper(checkHasEmptyKeyCode().ToString());
					viewController.showGeneralWarningPopup(GeneralWarningPopupType.shortcutsConfirm, obj);
				} else {
					int index = CommonAPI.parseInt(buttonName[1]);
					selectSettingsTab(index);
				}
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Expects "&lt;prefix&gt;_&lt;playerPrefName&gt;". Names without an underscore, or settings
	/// not on the current tab, show no tooltip.
	/// </summary>
	public void processTooltip(string objectName) {
		string[] buttonName = objectName.Split('_');
		if(buttonName.Length > 1 && currDispList.ContainsKey(buttonName[1])) {
			CustomTooltip.Show(currDispList[buttonName[1]].getSettingDesc(), true);
		}
	}
	
	/// <summary>
	/// On hover-in, tweens the slider's TweenColors from white to a tan base colour over 0.2 s; on
	/// hover-out it runs the same tweens back.
	/// </summary>
	public void processHover(GameObject hoverObj, bool isOver) {
		if(isOver) {
			switch(hoverObj.name) {
			case "Setting_slider":
				Color baseColor = new Color(0.88235f, 0.78431f, 0.58824f);
				TweenColor[] textColors = hoverObj.GetComponentsInChildren<TweenColor>();
				for(int i = 0; i < textColors.Length; i++) {
					commonScreenObject.tweenColor(textColors[i], Color.white, baseColor, 0.2f);
				}
				commonScreenObject.tweenColor(hoverObj.GetComponent<TweenColor>(), Color.white, baseColor, 0.2f);
				break;
			case "Slider_thumb":
				Color baseThumbColor = new Color(0.88235f, 0.78431f, 0.58824f);
				commonScreenObject.tweenColor(hoverObj.GetComponent<TweenColor>(), Color.white, baseThumbColor, 0.2f);
				break;
			}
		} else {
			switch(hoverObj.name) {
			case "Setting_slider":
				Color baseColor = new Color(0.88235f, 0.78431f, 0.58824f);
				TweenColor[] textColors = hoverObj.GetComponentsInChildren<TweenColor>();
				for(int i = 0; i < textColors.Length; i++) {
					commonScreenObject.tweenColor(textColors[i], baseColor, Color.white, 0.2f);
				}
				commonScreenObject.tweenColor(hoverObj.GetComponent<TweenColor>(), baseColor, Color.white, 0.2f);
				break;
			case "Slider_thumb":
				Color baseThumbColor = new Color(0.88235f, 0.78431f, 0.58824f);
				commonScreenObject.tweenColor(hoverObj.GetComponent<TweenColor>(), baseThumbColor, Color.white, 0.2f);
				break;
			}
		}
	}
	
	public void quitButtonAction(){
		Application.Quit();
	}
	
	/// <summary>
	/// On SAVE, a slot already in the save directory needs overwrite confirmation. On LOAD, the
	/// game loads directly only if the screen was opened on LOAD; otherwise it asks first.
	/// </summary>
	public void saveButtonAction(){
		if(currentSettingsPage == "SAVE"){	// In Save Page
			Dictionary<string, string> saveFiles = jsonFileController.loadSaveFileDir(GameObject.Find("Game").GetComponent<GameV3>());
			// Directory keys take the form "save<slot>Load", so slot 2 is "save2Load". Here the
			// page switches to WARNING and the panel hides until saveConfirm brings it back.
			if(saveFiles.ContainsKey("save"+currentSlotIndex + "Load")){	// If Selected Save File Exist
				currentSettingsPage = "WARNING";
				savePanelSlideOut();
				viewController.showGeneralWarningPopup(GeneralWarningPopupType.saveOverwrite);
			} else { 	// Else Save to Empty File
				saveData();
			}
		} else if(currentSettingsPage == "LOAD"){	// In Load Page
			if(firstSettingsPage == "LOAD") {
				loadData();
			} else {
				currentSettingsPage = "WARNING";
				savePanelSlideOut();
				viewController.showGeneralWarningPopup(GeneralWarningPopupType.loadConfirm);
			}
		}
	}
	
	/// <summary>
	/// Updates the outline camera and plays the no-click sound in every case, including while a
	/// warning is up.
	/// </summary>
	public void closeSettings(bool forceClose = false) {
		viewController.updateOutlineCamera();
		audioController.playNoClickAudio();
		if(currentSettingsPage == "WARNING"){
			return;
		} else if(currentSettingsPage == firstSettingsPage || forceClose) {
			bool forceClosePopup = true;
			switch(currentSettingsPage) {
			case "SAVE":
				savePanelSlideOut();
				break;
			case "LOAD":
				savePanelSlideOut();
				break;
			case "OPTION":
				// Unsaved shortcut edits show a confirm popup with a "CLOSE@..." payload, and the
				// screen stays open.
				if(tabTypeList.ContainsKey(currTabIndex) && tabTypeList[currTabIndex] == "settingsShortcuts" && checkHasEditedKeyCode()) {
					string obj = "CLOSE@" + CommonAPI.toUpper(checkHasEmptyKeyCode().ToString());
					viewController.showGeneralWarningPopup(GeneralWarningPopupType.shortcutsConfirm, obj);
					forceClosePopup = false;
				} else {
					optionPanelSlideOut();
				}
				break;
			case "MAIN":
				mainPanelSlideOut();
				break;
			}
			
			// 0.4 s matches the duration of every slide tween.
			if(forceClosePopup){
				// Destroy object on inactive animation completion
				commonScreenObject.destroyPrefabDelay(base.gameObject, 0.4f);
				

				// Game state is restored only when the screen was opened on MAIN. Field particles
				// are refreshed only if backgroundEffects changed since Awake; then camera pan and
				// zoom are re-enabled and the prior game state and pause are reverted.
				if(firstSettingsPage == "MAIN") {
					if(prevBgFxIndex != gameData.getSettingsByPlayerPrefName("backgroundEffects").getAssignedInt()) {
						FieldRootV3Script mainscript = GameObject.Find("Field_root").GetComponent< FieldRootV3Script>();
						mainscript.updateBgParticles();
					}
					viewController.enableCamPan();
					viewController.enableCamZoom();
					mainController.backGameState();

					mainController.revertPause(false, true);

				}
			}
		} else {
			gotoMain();
		}
	}

	/// <summary>
	/// Hides the current panel, shows MAIN, forces GameState.Settings and forgets the chosen slot.
	/// </summary>
	public void gotoMain() {
		switch(currentSettingsPage) {
		case "SAVE":
			savePanelSlideOut();
			break;
		case "LOAD":
			savePanelSlideOut();
			break;
		case "OPTION":
			// Same unsaved-shortcuts guard as closeSettings; it returns before any panel or state
			// changes.
			if(tabTypeList.ContainsKey(currTabIndex) && tabTypeList[currTabIndex] == "settingsShortcuts" && checkHasEditedKeyCode()) {
				string obj = "CLOSE@" + CommonAPI.toUpper(checkHasEmptyKeyCode().ToString());
				viewController.showGeneralWarningPopup(GeneralWarningPopupType.shortcutsConfirm, obj);
				return;
			}
			optionPanelSlideOut();
			break;
		}
		mainPanelSlideIn();
		if(mainController.getGameState() != GameState.Settings) {
			mainController.setGameState(GameState.Settings, false);
		}
		currentSettingsPage = "MAIN";
		currentSlotIndex = 99;
		clearSaveSlotObjects();
	}

	///////////////////
	////Save/Load
	///////////////////

	
	private void showSavePanel(){
		// SAVE and LOAD share saveLoadRoot, so only the labels and slot states differ between
		// them.
		switch(currentSettingsPage) {
		case "OPTION":
			optionPanelSlideOut();
			break;
		case "MAIN":
			mainPanelSlideOut();
			break;
		}
		savePanelSlideIn();
		// Must be set before setSaveReference, because setSlotReference reads the page to decide
		// which slots are enabled and which slot is the default.
		currentSettingsPage = "SAVE";
		setSaveReference();
	}
	
	private void setSaveReference () {
		commonScreenObject.findChild(saveLoadRoot, "SaveLoad_bg/SaveTitle/SaveLabel").GetComponent<UILabel>().text = gameData.getTextByRefId("settingsMainText01");
		commonScreenObject.findChild(saveLoadRoot, "SaveLoad_bg/SaveButton/SaveButtonLabel").GetComponent<UILabel>().text = gameData.getTextByRefId("saveMenuText01");
		setSlotReference();
	}
	
	private void showLoadPanel(){
		switch(currentSettingsPage) {
		case "OPTION":
			optionPanelSlideOut();
			break;
		case "MAIN":
			mainPanelSlideOut();
			break;
		}
		savePanelSlideIn();
		currentSettingsPage = "LOAD";
		setLoadReference();
	}

	private void setLoadReference () {
		commonScreenObject.findChild(saveLoadRoot, "SaveLoad_bg/SaveTitle/SaveLabel").GetComponent<UILabel>().text = gameData.getTextByRefId("settingsMainText02");
		commonScreenObject.findChild(saveLoadRoot, "SaveLoad_bg/SaveButton/SaveButtonLabel").GetComponent<UILabel>().text = gameData.getTextByRefId("saveMenuText02");
		setSlotReference();
	}

	private void clearSaveSlotObjects() {
		slotObjList.Clear();
	}

	/// <summary>
	/// Rebuilds the four fixed slots 0 to 3 from the save directory and re-highlights the chosen
	/// slot.
	/// </summary>
	private void setSlotReference() {
		clearSaveSlotObjects();
		gameData = game.getGameData();
		UIGrid saveGrid = commonScreenObject.findChild(saveLoadRoot, "SaveLoad_bg/SaveGrid").GetComponent<UIGrid>();
		Dictionary<string, string> saveFiles = jsonFileController.loadSaveFileDir(GameObject.Find("Game").GetComponent<GameV3>());
		for(int i = 0; i < 4; i++) {
			GameObject slotObj = commonScreenObject.findChild(saveGrid.gameObject, "SlotObj_"+i).gameObject;
			if(saveFiles.ContainsKey("save"+i+"Load")){
				// Slot 0 is never writable from the save page and gets its own label; other slots
				// read "<text> i".
				if(currentSettingsPage == "SAVE" && i == 0){
					slotObj.GetComponent<UIButton>().isEnabled = false;
				} else {
					slotObj.GetComponent<UIButton>().isEnabled = true;
				}
				
				// Fields: 0 player name, 1 restaurant name, 2 '@'-joined logo design, 3 level ref
				// id, 4 stage ref id, and optionally 5 date and 6 time.
				string[] split = saveFiles["save"+i+"Load"].Split('|');
				commonScreenObject.findChild(slotObj, "NameBase").gameObject.SetActive(true);
				commonScreenObject.findChild(slotObj, "ChapterBase").gameObject.SetActive(true);
				commonScreenObject.findChild(slotObj, "LogoDesign").gameObject.SetActive(true);
				commonScreenObject.findChild(slotObj, "TimeBase").gameObject.SetActive(true);
				commonScreenObject.findChild(slotObj, "EmptyBase").gameObject.SetActive(false);
				if(i == 0){
					commonScreenObject.findChild(slotObj, "SlotLabel").GetComponent<UILabel>().text = gameData.getTextByRefId("saveMenuText03");
				} else {
					commonScreenObject.findChild(slotObj, "SlotLabel").GetComponent<UILabel>().text = gameData.getTextByRefId("saveMenuText04") + " " + i;
				}
				commonScreenObject.findChild(slotObj, "NameBase/PlayerName").GetComponent<UILabel>().text = split[0];
				commonScreenObject.findChild(slotObj, "NameBase/RestaurantName").GetComponent<UILabel>().text = split[1];

				LevelV3 level = gameData.getLevelByRefId(split[3]);
				StageV3 stage = gameData.getStageByRefId(split[4]);

				commonScreenObject.findChild(slotObj, "ChapterBase/ChapterString").GetComponent<UILabel>().text = createChapterInfo(stage, level);
				commonScreenObject.findChild(slotObj, "ChapterBase/ChapterName").GetComponent<UILabel>().text = stage.getStageName();

				// Only entries with exactly seven fields show a date and time; any other count
				// shows zeros.
				if(split.Length == 7){
					commonScreenObject.findChild(slotObj, "TimeBase/Date").GetComponent<UILabel>().text = split[5];
					commonScreenObject.findChild(slotObj, "TimeBase/Time").GetComponent<UILabel>().text = split[6];
				} else {
					commonScreenObject.findChild(slotObj, "TimeBase/Date").GetComponent<UILabel>().text = "00/00/00";
					commonScreenObject.findChild(slotObj, "TimeBase/Time").GetComponent<UILabel>().text = "00:00";
				}

				// Empty slots below are disabled only on the load page, because saving into an
				// empty slot is allowed.
				List<string> logoDesign = CommonAPI.convertStringToListString(split[2], '@');
				mainController.LoadLogoDesign(commonScreenObject.findChild(slotObj, "LogoDesign/SaveSlot" + i + "_logoCanvas").gameObject, true, 2, logoDesign);
			} else {
				if(currentSettingsPage == "LOAD"){
					slotObj.GetComponent<UIButton>().isEnabled = false;
				} else {
					slotObj.GetComponent<UIButton>().isEnabled = true;
				}
				
				commonScreenObject.findChild(slotObj, "NameBase").gameObject.SetActive(false);
				commonScreenObject.findChild(slotObj, "ChapterBase").gameObject.SetActive(false);
				commonScreenObject.findChild(slotObj, "LogoDesign").gameObject.SetActive(false);
				commonScreenObject.findChild(slotObj, "TimeBase").gameObject.SetActive(false);
				commonScreenObject.findChild(slotObj, "EmptyBase").gameObject.SetActive(true);
				commonScreenObject.findChild(slotObj, "SlotLabel").GetComponent<UILabel>().text = string.Empty;
				commonScreenObject.findChild(slotObj, "EmptyBase/EmptySlotLabel").GetComponent<UILabel>().text = gameData.getTextByRefId("saveMenuText05");
			}
			slotObjList.Add(i, slotObj);
		}
		saveGrid.Reposition();
		// With no choice yet, save defaults to slot 1 because slot 0 is disabled there, and load
		// defaults to slot 0. Otherwise the previous choice is kept, for example after saveData
		// refreshes the slots.
		if(currentSlotIndex == 99) {
			if(currentSettingsPage == "SAVE"){
				setCurrentSlotObj(1);
			} else if(currentSettingsPage == "LOAD") {
				setCurrentSlotObj(0);
			}
		} else {
			setCurrentSlotObj(currentSlotIndex);
		}
	}

	/// <summary>
	/// Uses the "chapterInfoLastDay" template when the stage has no next stage. Otherwise
	/// "chapterInfo" fills [circleName] with the Roman form of the level index and [partNum] with
	/// the stage level, such as level 3 and part 2.
	/// </summary>
	string createChapterInfo(StageV3 aStage, LevelV3 aLevel) {
		string toReturn = string.Empty;
		if(aStage.getNextStageRefId() == string.Empty) {
			toReturn = gameData.getTextByRefIdWithDynText("chapterInfoLastDay",
			                                              "[circleName]",
			                                              CommonAPI.convertIntToRoman(aLevel.getLevelIndex()));
		} else {
			List<string> keyList = new List<string>();
			List<string> valueList = new List<string>();
			
			keyList.Add("[circleName]");
			keyList.Add("[partNum]");
			
			valueList.Add(CommonAPI.convertIntToRoman(aLevel.getLevelIndex()));
			valueList.Add(aStage.getStageLevel().ToString());
			
			toReturn = gameData.getTextByRefIdWithDynTextList("chapterInfo", keyList, valueList);
		}
		return toReturn;
	}

	/// <summary>
	/// Stores the index even if it is outside 0 to 3, in which case nothing is highlighted;
	/// saveData uses the stored index as-is.
	/// </summary>
	private void setCurrentSlotObj(int index) {
		currentSlotIndex = index;
		
		foreach(KeyValuePair<int, GameObject> entry in slotObjList) {
			commonScreenObject.findChild(entry.Value, "Highlight").gameObject.SetActive(index == entry.Key);
		}
	}
	
	///////////////////
	////Save/Load/
	///////////////////
	
	public void saveConfirm(bool saving){
		// Callback from the overwrite popup: brings the save panel back and leaves WARNING, then
		// saves only if confirmed.
		savePanelSlideIn();
		currentSettingsPage = "SAVE";
		if(saving) {
			saveData();
		}
	}
	
	/// <summary>
	/// Callback from the load popup: on cancel the panel slides back in; on confirm it stays hidden
	/// while the load transition starts.
	/// </summary>
	public void loadConfirm(bool loading){
		if(!loading){
			savePanelSlideIn();
		}
		currentSettingsPage = "LOAD";
		if(loading) {
			loadData();
		}
	}

	private void saveData(){
		DynamicDataController dynamicController = GameObject.Find("DynamicDataController").GetComponent<DynamicDataController>();
		// Writes under "save<slot>", then rebuilds the slots so the new entry appears before the
		// save notice shows.
		dynamicController.saveData("save" + currentSlotIndex);
		setSlotReference();
		mainController.showSaveSlideIn();
	}
	
	/// <summary>
	/// Loading starts with a "LOAD_GAME" screen transition; the slot remains available through
	/// getCurrentSlotIndex.
	/// </summary>
	private void loadData(){
		viewController.showScreenTransition("LOAD_GAME",
		                                    "Images/masking/cutscene-masking",
		                                    false, 0f);
	}
	
	public int getCurrentSlotIndex(){
		return currentSlotIndex;
	}


	///////////////////
	////Tabs/settingsList
	///////////////////
	
	private void makeTabList() {
		// Makes one tab per distinct setting page, numbered from 1 in order of first appearance,
		// with each page string used as its own text id.
		tabList = new Dictionary<int, UIButton>();
		tabTypeList = new Dictionary<int, string>();

		List<string> tabTypes = new List<string>();

		foreach(Settings setting in settingsList.Values) {
			if(!tabTypes.Contains(setting.getSettingPage())) {
				tabTypes.Add(setting.getSettingPage());
			}
		}

		int counter = 1;
		foreach(string tabType in tabTypes) {
			makeTab(counter, gameData.getTextByRefId(tabType), tabType);
			counter++;
		}
		optionsTabGrid.Reposition();
		// settingsList needs at least one setting here, because tab 1 is selected immediately.
		selectSettingsTab(1);
	}

	/// <summary>
	/// Resets to page 1, then rebuilds with isTabChange true, which reloads pending bindings on the
	/// shortcuts tab.
	/// </summary>
	public void selectSettingsTab(int aIndex) {
		currTabIndex = aIndex;
		currPage = 1;
		updateTabList();
		// Sets totalPages, which setupNavigation reads next, so the order of these calls matters.
		displaySettingsMenu(true);
		setupNavigation();
	}

	public void setupNavigation() {
		if(totalPages > 1) {
			navigationRoot.SetActive(true);
			updatePageNum(currPage, totalPages);
		} else {
			navigationRoot.SetActive(false);
		}
	}

	/// <summary>
	/// Wraps around: with 3 pages, +1 from page 3 goes to 4 and then to 1, and -1 from page 1 goes
	/// to 3.
	/// </summary>
	public void navigateList(int aFlip) {
		currPage += aFlip;
		if(currPage > totalPages) {
			currPage = 1;
		} else if(currPage < 1) {
			currPage = totalPages;
		}
		displaySettingsMenu(false);

		updatePageNum(currPage, totalPages);
	}

	/// <summary>
	/// Each number is shown as at least 1, so 0 pages displays "1/1".
	/// </summary>
	private void updatePageNum(int aPage, int aMax) {
		UILabel pageNum = commonScreenObject.findChild(navigationRoot, "PageNum_label").GetComponent<UILabel>();
		pageNum.text = Mathf.Max(1, aPage) + "/" + Mathf.Max(1, aMax);
	}

	/// <summary>
	/// Destroys the previous controls, resets the display maps and collects the current tab's
	/// settings; then it builds either paged shortcut grids or a single grid.
	/// </summary>
	private void displaySettingsMenu(bool isTabChange) {
		if(currDispChunkList != null) {
			commonScreenObject.clearPrefabList(currDispChunkList);
		}
		currDispList = new Dictionary<string, Settings>();
		currDispObjList = new Dictionary<string, GameObject>();
		currDispChunkList = new List<GameObject>();

		string currTabType = tabTypeList[currTabIndex];
		optionsTabTitle.text = gameData.getTextByRefId(currTabType);

		List<Settings> dispList = new List<Settings>();
		List<string> dispCategoryList = new List<string>();
		Dictionary<string, int> categoryHeightList = new Dictionary<string, int>();

		foreach(Settings set in settingsList.Values) {
			if(set.getSettingPage() == currTabType) {
				dispList.Add(set);

				// Categories that are empty or "empty" get no heading, but they are still counted
				// in categoryHeightList.
				string category = set.getSettingCategory();
				if(category != string.Empty && category != "empty" &&
				   !dispCategoryList.Contains(category)) {
					dispCategoryList.Add(category);
				}
				if(categoryHeightList.ContainsKey(category)) {
					categoryHeightList[category]++;
				} else {
					categoryHeightList.Add(category, 1);
				}

				// Each player-pref name on a tab must be unique, because Dictionary.Add throws on
				// a duplicate.
				currDispList.Add(set.getPlayerPrefName(), set);
			}
		}

		if(currTabType == "settingsShortcuts") {
			currSelection = string.Empty;
			
			// Pages are measured in units: a category costs 2 for its heading plus one per pair of
			// settings, which sit in two columns, and a page holds at most 17 units.
			int MAX_PAGE_HEIGHT = 17;
			if(isTabChange) {
				tempKeyList = new Dictionary<string, KeyCode>();
				setTempKeyList();
			}
			// The split is computed once and reused; other tabs reset pageHeadingList to empty, so
			// it is recomputed the next time the shortcuts tab opens.
			if(pageHeadingList == null || pageHeadingList.Count == 0) {
				string headingStr = string.Empty;
				int height = 0;
				foreach(string dispCategory in dispCategoryList) {
					int buttonHeight = 2;
					int numList = 0;
					foreach(Settings set in dispList) {
						if(set.getSettingCategory() == dispCategory) {
							numList++;
						}
					}
					buttonHeight += Mathf.CeilToInt((float)numList / 2.0f);
					// A 5-setting category costs 2 + ceil(5/2) = 5. With 15 units used, 20 exceeds
					// 17, so the page so far is closed and a new one starts with this category at
					// height 5.
					if((height + buttonHeight) > MAX_PAGE_HEIGHT) {
						pageHeadingList.Add(headingStr);
						headingStr = dispCategory;
						height = buttonHeight;
					} else {
						if(headingStr != string.Empty) {
							headingStr += "@";
						}
						headingStr += dispCategory;
						height += buttonHeight;
					}
				}
				pageHeadingList.Add(headingStr);
			}

			totalPages = pageHeadingList.Count;

			// Headings sit at y = 350 - yValue * 42. After a first category of 5 settings (5
			// units), the second heading is at 350 - 5*42 = 140.
			int yValue = 0;
			float catGap = 42;

			foreach(string cat in pageHeadingList[currPage-1].Split('@')) {
				GameObject heading = commonScreenObject.createPrefab(optionsObjRoot, 
				                                                     "Heading_" + cat, 
				                                                     "Prefabs/V3/Settings/SettingHeadingObj", 
				                                                     new Vector3(-5f, 
				            350f - (yValue * catGap), 0f), 
				                                                     Vector3.one, Vector3.zero);
				heading.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId(cat);
				currDispChunkList.Add(heading);
				yValue += 2;

				// The grid is a child of its heading, one gap below it.
				GameObject grid = commonScreenObject.createPrefab(heading, "Settings_" + cat, "Prefabs/V3/Settings/SettingsGridObjKeyCode", 
				                                                  new Vector3(0, -catGap, 0), Vector3.one, Vector3.zero);
				currDispChunkList.Add(grid);

				int numList = 0;
				foreach(Settings disp in dispList) {
					if(disp.getSettingCategory() == cat) {
						makeKeyCodeSetting(disp, grid);
						numList++;
					}
				}
				yValue += Mathf.CeilToInt((float)numList / 2.0f);
			}

			// Warns whenever any pending binding is None, including on pages not shown.
			if(checkHasEmptyKeyCode()) {
				warningLabel.text = gameData.getTextByRefId("shortcutsConfirmWarningText02");
			} else {
				warningLabel.text = string.Empty;
			}
		} else {
			// Non-shortcut tabs are a single page with one grid; headings are placed inline before
			// each category's first setting.
			pageHeadingList = new List<string>();
			totalPages = 1;

			GameObject grid = commonScreenObject.createPrefab(optionsObjRoot, 
			                                                  "Settings_grid", 
			                                                  "Prefabs/V3/Settings/SettingsGridObjDefault", 
			                                                  new Vector3(-5f, 340f, 0f), 
			                                                  Vector3.one, Vector3.zero);
			currDispChunkList.Add(grid);

			// The BGM low-pass filter is off on the audio and general tabs and on for every other
			// tab.
			if(currTabType == "settingsAudio" || currTabType == "settingsGeneral") {
				audioController.fadeBgmLowPassFilter(Constants.LOW_PASS_OFF);
			} else {
				audioController.fadeBgmLowPassFilter(Constants.LOW_PASS_ON);
			}
            
            int headingCounter = 1;
			// Resetting here makes the resolution dropdown's first change after this rebuild count
			// as the initial entry.
			prevResIndex = -1;
            foreach(Settings disp in dispList){
				string cat = disp.getSettingCategory();
                // Removing the category ensures its heading appears only once, before its first
                // setting; headings are numbered "Heading_1", "Heading_2", and so on.
                if(dispCategoryList.Contains(cat)) {
					GameObject heading = commonScreenObject.createPrefab(grid, "Heading_" + headingCounter, "Prefabs/V3/Settings/SettingHeadingObj");
					heading.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId(cat);
					headingCounter++;
					dispCategoryList.Remove(cat);
					currDispObjList.Add(heading.name, heading);
				}
                
                // Types look like "SLIDER" or "DROPDOWN@LENGTH"; any other type creates no
                // control.
                string[] settingType = disp.getSettingType().Split('@');
                switch (settingType[0]) {
                case "SLIDER":
                    makeSliderSetting(disp, grid);
                    break;
                case "DROPDOWN":
                    makeDropdownSetting(disp, grid);
                    break;
                }
            }
			grid.GetComponent<UIGrid>().Reposition();
			warningLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Redraws existing controls without rebuilding them, so currDispObjList must already match the
	/// current tab.
	/// </summary>
	private void updateSettingsMenuDisplay() {
		string currTabType = tabTypeList[currTabIndex];
		if(currTabType == "settingsShortcuts") {
			foreach(string setName in currDispObjList.Keys) {
				UIButton button = commonScreenObject.findChild(currDispObjList[setName], "Setting_button").GetComponent<UIButton>();
				UILabel label = commonScreenObject.findChild(currDispObjList[setName], "Setting_button/Setting_label").GetComponent<UILabel>();

				label.text = CommonAPI.formatKeycodeName(tempKeyList[setName].ToString());

				// Sprite order: armed shows editing with a blank label; changeable bindings show
				// empty when None, edited when different from the assigned key, and default
				// otherwise; unchangeable bindings show disabled.
				if(setName == currSelection) {
					button.normalSprite = "options-keyboardshortcutsediting";
					label.text = string.Empty;
				} else if(currDispList[setName].getCanBeChanged()) {
					if(tempKeyList[setName] == KeyCode.None) {
						button.normalSprite = "options-keyboardshortcutsempty";
					} else if(tempKeyList[setName] != currDispList[setName].getAssignedKey()) {
						button.normalSprite = "options-keyboardshortcutsedited";
					} else {
						button.normalSprite = "options-keyboardshortcutsdefault";
					}
				} else {
					button.normalSprite = "options-keyboardshortcutsdisabled";
				}
			}

			if(checkHasEmptyKeyCode()) {
				warningLabel.text = gameData.getTextByRefId("shortcutsConfirmWarningText02");
			} else {
				warningLabel.text = string.Empty;
			}
		} else {
			// Pushes each setting's stored value back into its slider or dropdown; every key in
			// currDispList needs a matching control.
			foreach(string setName in currDispList.Keys) {
				string[] settingType = currDispList[setName].getSettingType().Split('@');
	            switch (settingType[0]) {
				case "SLIDER":
					updateSliderValue(currDispList[setName], currDispObjList[setName]);
				    break;
				case "DROPDOWN":
					updateDropdownValue(currDispList[setName], currDispObjList[setName]);
				    break;
				}
			}
			warningLabel.text = string.Empty;
		}
	}

	///////////////////
	////KeyCode
	///////////////////
	
	private void makeKeyCodeSetting(Settings setting, GameObject parentGrid) {
		// tempKeyList must already hold this setting, as setTempKeyList does on tab change.
		string playerPrefName = setting.getPlayerPrefName();
		GameObject settingObj = commonScreenObject.createPrefab(parentGrid, "Setting_" + playerPrefName, "Prefabs/V3/Settings/SettingKeyCodeObj");
		
		commonScreenObject.findChild(settingObj, "Setting_title").GetComponent<UILabel>().text = setting.getSettingName();

		UILabel settingButtonLabel = commonScreenObject.findChild(settingObj, "Setting_button").GetComponentInChildren<UILabel>();
		settingButtonLabel.text = CommonAPI.formatKeycodeName(tempKeyList[playerPrefName].ToString());

		UIButton settingButton = commonScreenObject.findChild(settingObj, "Setting_button").GetComponent<UIButton>();
		// Unchangeable bindings get a disabled button, so they can never be armed.
		if(!setting.getCanBeChanged()) {
			settingButton.normalSprite = "options-keyboardshortcutsdisabled";
			settingButton.isEnabled = false;
		} else {
			if(tempKeyList[playerPrefName] == KeyCode.None) {
				settingButton.normalSprite = "options-keyboardshortcutsempty";
			} else {
				settingButton.normalSprite = "options-keyboardshortcutsdefault";
			}
			settingButton.isEnabled = true;
		}

      	currDispObjList.Add(playerPrefName, settingObj);
	}
	

	
	/// <summary>
	/// Rejects a key that is the default key of another setting that cannot be changed.
	/// </summary>
	public bool changeKeyCodeSetting(string aSettingName, KeyCode aNewCode) {
		foreach(Settings setting in currDispList.Values) {
			if(setting.getSettingName() != aSettingName && setting.getDefaultKey() == aNewCode && !setting.getCanBeChanged()) {
				CommonAPI.debug(aSettingName + " changeKeyCodeSetting FAILED " + aNewCode);
				return false;
			}
		}

		// Any other pending binding that uses the key is cleared to None, so a key is never bound
		// twice. Binding W to zoom-in while pan-up holds W leaves pan-up empty and shows the
		// warning.
		List<string> toRemove = new List<string>();
		foreach(string playerPrefName in tempKeyList.Keys) {
			if(playerPrefName != aSettingName && tempKeyList[playerPrefName] == aNewCode){
				toRemove.Add(playerPrefName);
			}
		}
		
		foreach(string playerPrefName in toRemove) {
			tempKeyList[playerPrefName] = KeyCode.None;
		}
		
		// Only tempKeyList changes; Settings stay untouched until saveKeyList. It returns true
		// even when the name has no pending entry.
		if(tempKeyList.ContainsKey(aSettingName)) {
			tempKeyList[aSettingName] = aNewCode;
		}

		CommonAPI.debug(aSettingName + " changeKeyCodeSetting SUCCESS " + aNewCode);
		return true;
	}

	/// <summary>
	/// Compares each displayed setting's assigned key with its pending key; every displayed setting
	/// needs an entry in tempKeyList.
	/// </summary>
	public bool checkHasEditedKeyCode() {
		foreach(string playerPrefName in currDispList.Keys) {
			if(currDispList[playerPrefName].getAssignedKey() != tempKeyList[currDispList[playerPrefName].getPlayerPrefName()]) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks every pending entry, not only those displayed on the current page.
	/// </summary>
	public bool checkHasEmptyKeyCode() {
		if(tempKeyList.ContainsValue(KeyCode.None)) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Commits pending bindings to Settings and pushes the whole pending map to the main
	/// controller. Afterwards the buttons redraw with the default sprite.
	/// </summary>
	public void saveKeyList() {
		GUICameraController cameraControl = GameObject.Find("NGUICameraScene").GetComponent<GUICameraController>();
		foreach(string playerPrefName in currDispList.Keys) {
			currDispList[playerPrefName].setAssignedKey(tempKeyList[currDispList[playerPrefName].getPlayerPrefName()]);

			string compareName = currDispList[playerPrefName].getPlayerPrefName();
			// These six camera pan and zoom bindings also go to GUICameraController.
			if(compareName == "shortcutPanU" ||
			   compareName == "shortcutPanD" ||
			   compareName == "shortcutPanL" ||
			   compareName == "shortcutPanR" ||
			   compareName == "shortcutZoomIn" ||
			   compareName == "shortcutZoomOut") {
				cameraControl.updateKeyBind(compareName, tempKeyList[currDispList[playerPrefName].getPlayerPrefName()]);
			}
		}
		GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().updateKeyBindings(tempKeyList);
		currSelection = string.Empty;
		updateSettingsMenuDisplay();
	}
	
	/// <summary>
	/// Discards pending edits by reloading each displayed setting's assigned key, then re-sends the
	/// bindings to the camera and main controller. Entries for settings not displayed are kept.
	/// </summary>
	public void setTempKeyList() {
		GUICameraController cameraControl = GameObject.Find("NGUICameraScene").GetComponent<GUICameraController>();
		foreach(string playerPrefName in currDispList.Keys) {
			if(tempKeyList.ContainsKey(currDispList[playerPrefName].getPlayerPrefName())) {
				tempKeyList[currDispList[playerPrefName].getPlayerPrefName()] = currDispList[playerPrefName].getAssignedKey();
			} else {
				tempKeyList.Add(currDispList[playerPrefName].getPlayerPrefName(), currDispList[playerPrefName].getAssignedKey());
			}
		
			string compareName = currDispList[playerPrefName].getPlayerPrefName();
			if(compareName == "shortcutPanU" ||
			   compareName == "shortcutPanD" ||
			   compareName == "shortcutPanL" ||
			   compareName == "shortcutPanR" ||
			   compareName == "shortcutZoomIn" ||
			   compareName == "shortcutZoomOut") {
				cameraControl.updateKeyBind(compareName, tempKeyList[currDispList[playerPrefName].getPlayerPrefName()]);
			}
		}
		GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().updateKeyBindings(tempKeyList);
	}

	///////////////////
	////Sliders/settingsList
	///////////////////

	private void makeSliderSetting(Settings setting, GameObject parentGrid) {
		// The initial value is set before the onChange delegate is registered, so setting it here
		// does not call saveSliderValue.
		GameObject settingObj = commonScreenObject.createPrefab(parentGrid, "Setting_" + setting.getPlayerPrefName(), "Prefabs/V3/Settings/SettingSliderObj");

		commonScreenObject.findChild(settingObj, "Setting_label").GetComponent<UILabel>().text = setting.getSettingName();
		UISlider settingSlider = commonScreenObject.findChild(settingObj, "Setting_slider").GetComponent<UISlider>();
		float value = setting.getAssignedFloat();
		settingSlider.value = value;
		
		// The closure captures the object name "Setting_<playerPrefName>", which saveSliderValue
		// splits to find the setting.
		EventDelegate.Add(settingSlider.onChange, () => { saveSliderValue(settingObj.name); });

      	currDispObjList.Add(setting.getPlayerPrefName(), settingObj);
	}

	public void updateSliderValue(Settings setting, GameObject settingObj) {
		UISlider settingSlider = commonScreenObject.findChild(settingObj, "Setting_slider").GetComponent<UISlider>();
		float value = setting.getAssignedFloat();
		settingSlider.value = value;
	}
	
	/// <summary>
	/// Applies immediately with no confirmation. musicVol and soundVol also update the audio, and
	/// soundVol plays a click as a preview.
	/// </summary>
	public void saveSliderValue(string objName) {
		string[] splitName = objName.Split('_');
		string settingPlayerPrefName = splitName[1];
		CommonAPI.debug("saveSliderValue " + settingPlayerPrefName);

		currDispList[settingPlayerPrefName].setAssignedFloat(currDispObjList[settingPlayerPrefName].GetComponentInChildren<UISlider>().value);
		switch(currDispList[settingPlayerPrefName].getPlayerPrefName()) {
		case "musicVol":
			audioController.setBgmVolume(currDispList[settingPlayerPrefName].getAssignedFloat());
			break;
		case "soundVol":
			audioController.setSfxVolume(currDispList[settingPlayerPrefName].getAssignedFloat());
			audioController.playClickAudio();
			break;
		}
	}
	
	///////////////////
	////Dropdown List/settingsList
	///////////////////
	
	private void makeDropdownSetting(Settings setting, GameObject parentGrid) {
		// Fills the options list, swaps in the language's font, selects the stored index and
		// registers the change handler.
		GameObject settingObj = commonScreenObject.createPrefab(parentGrid, "Setting_" + setting.getPlayerPrefName(), "Prefabs/V3/Settings/SettingDropdownObj");
		commonScreenObject.findChild(settingObj, "Setting_label").GetComponent<UILabel>().text = setting.getSettingName();
		
		List<string> dropDownList = getDropdownListValues(setting);
		UIPopupList settingDropList = commonScreenObject.findChild(settingObj, "Setting_dropDown").GetComponent<UIPopupList>();
		settingDropList.items = dropDownList;
		settingDropList.separatePanel = false;

		string langFontPath = CommonAPI.GetLanguageFontPath();
		// Takes the font name's first word and strips the third '/' segment of the language path.
		// For example, path "a/b/c/" with font "cFoo Bold" loads "a/b/c/Foo"; the path needs at
		// least three segments.
		string trueTypeFontSearchFilter = settingDropList.trueTypeFont.name.Split(' ')[0].Replace(langFontPath.Split('/')[2], string.Empty);
		settingDropList.trueTypeFont = Resources.Load(langFontPath + trueTypeFontSearchFilter, typeof(Font)) as Font;

		int value = setting.getAssignedInt();
		CommonAPI.debug(settingObj.name + " makeDropdownSetting " + value);
		// A stored index beyond the list shows item 0 without writing it back; an empty list only
		// logs an error.
		if(dropDownList.Count > value) {
			settingDropList.Set(dropDownList[value]);
		} else if (dropDownList.Count > 0) {
			value = 0;
			settingDropList.Set(dropDownList[value]);
		} else {
			CommonAPI.debugError("setting " + settingObj.name + " dropdown List is empty");
		}

		EventDelegate.Add(settingDropList.onChange, () => { saveDropdownValue(settingObj.name); });

		currDispObjList.Add(setting.getPlayerPrefName(), settingObj);
	}

	public void updateDropdownValue(Settings setting, GameObject settingObj) {
		UIPopupList settingDropList = commonScreenObject.findChild(settingObj, "Setting_dropDown").GetComponent<UIPopupList>();

		int value = setting.getAssignedInt();

		List<string> dropDownList = getDropdownListValues(setting);
		// The stored value must be a valid index here, because unlike makeDropdownSetting there is
		// no fallback.
		settingDropList.Set(dropDownList[value]);
	}

	/// <summary>
	/// The suffix after '@' picks the list, and no suffix means TOGGLE with 2 items. A list
	/// position is the int value stored in Settings.
	/// </summary>
	private List<string> getDropdownListValues(Settings setting) {
		string settingOptionType = "TOGGLE";
		string[] settingType = setting.getSettingType().Split('@');
		if(settingType.Length > 1) {
			settingOptionType = settingType[1];
		}

		List<string> toReturn = new List<string>();
		switch(settingOptionType) {
		case "TOGGLE":
			toReturn = makeDropdownOptions("settingsOptionsToggle", 2);
			break;
		case "LENGTH":
			toReturn = makeDropdownOptions("settingsOptionsLength", 3);
			break;
		case "SPEED":
			toReturn = makeDropdownOptions("settingsOptionsSpeed", 4);
			break;
		// Other suffixes are built per player-pref name; unknown names give an empty list.
		default:
			switch(setting.getPlayerPrefName()) {
			case "resolution":
				List<Resolution> resList = CommonAPI.getResolutionList();
				foreach(Resolution res in resList) {
					// CommonAPI's list already holds only resolutions of 1280 or wider, so this
					// check keeps every entry and a dropdown index matches updateResAndWindow's.
					if(res.width >= 1280) {
						toReturn.Add(res.width + "x" + res.height);
					}
				}
				break;
			case "quality":
				// Built from Unity's quality level names, so an index matches the level order that
				// QualitySettings.SetQualityLevel expects.
				foreach(string name in QualitySettings.names) {
					string textRef = gameData.getTextByRefId(name + "Text");
					toReturn.Add(textRef);
				}
				break;
			}
			break;
		}

		return toReturn;
	}
	
	public void saveDropdownValue(string objName) {
		string[] splitName = objName.Split('_');
		string settingPlayerPrefName = splitName[1];
		CommonAPI.debug("saveDropdownValue " + settingPlayerPrefName);
		
		Settings setting = currDispList[settingPlayerPrefName];
		List<string> dropDownList = getDropdownListValues(setting);
		string settingValue = currDispObjList[settingPlayerPrefName].GetComponentInChildren<UIPopupList>().value;
		// Maps the shown text back to its list position. Text not in the list gives -1, which is
		// stored as-is.
		int index = dropDownList.IndexOf(settingValue);
		switch(setting.getPlayerPrefName()) {
		case "resolution":			
			// The first change after a rebuild applies silently. A later change to a different
			// index keeps the old index in prevResIndex and shows a timed confirmation that
			// revertDropdownSetting can undo.
			bool isSettingEntry = prevResIndex < 0 ? true : false;
			prevResIndex = setting.getAssignedInt();
			setting.setAssignedInt(index);
			updateResAndWindow();
			if(!isSettingEntry && prevResIndex != index) {
				viewController.showGeneralWarningPopup(GeneralWarningPopupType.settingTimedConfirm, "resolution");
			}
			break;
		// Both resolution and windowed go through updateResAndWindow, which reads the two stored
		// values together.
		case "windowed":
			setting.setAssignedInt(index);
			updateResAndWindow();
			break;
		case "quality":
			setting.setAssignedInt(index);
			QualitySettings.SetQualityLevel(index);
			break;
		default:
			setting.setAssignedInt(index);
			break;
		}
	}

	/// <summary>
	/// The stored resolution index indexes CommonAPI's list directly.
	/// </summary>
	public void updateResAndWindow() {
		List<Resolution> resList = CommonAPI.getResolutionList();
		int resPref = gameData.getSettingsByPlayerPrefName("resolution").getAssignedInt();
		int windowPref = gameData.getSettingsByPlayerPrefName("windowed").getAssignedInt();
		// A nonzero "windowed" value is passed as Unity's fullscreen argument, so 0 gives windowed
		// mode.
		bool windowToggle = windowPref == 0 ? false : true; 
		Screen.SetResolution(resList[resPref].width,resList[resPref].height, windowToggle);
	}

	/// <summary>
	/// Only resolution can be reverted, and only when prevResIndex is a valid option index; the
	/// menu is then redrawn from the restored value.
	/// </summary>
	public void revertDropdownSetting(string aSettingName) {
		if(aSettingName == "resolution" && prevResIndex >= 0) {
			Settings setting = gameData.getSettingsByPlayerPrefName(aSettingName);
			List<string> dropDownList = getDropdownListValues(setting);
			if(prevResIndex < dropDownList.Count) {
				setting.setAssignedInt(prevResIndex);
				updateSettingsMenuDisplay();
			}
		}
	}

	/// <summary>
	/// Drops unsaved binding edits and disarms any button.
	/// </summary>
	public void revertKeyCodePage() {
		setTempKeyList();
		currSelection = string.Empty;
		updateSettingsMenuDisplay();
	}

	/// <summary>
	/// Text ids run from prefix1 to prefix&lt;count&gt;; for example, ("settingsOptionsSpeed", 4)
	/// gives Speed1 through Speed4.
	/// </summary>
	private List<string> makeDropdownOptions(string textRefPrefix, int count) {
		List<string> toReturn = new List<string>();
		for(int i = 1; i <= count; i++) {
			toReturn.Add(gameData.getTextByRefId(textRefPrefix + i));
		}
		return toReturn;
	}
	
	
	///////////////////
	////Tabs/settingsList
	///////////////////

	private void makeTab(int aIndex, string aText, string aType) {
		GameObject tab = commonScreenObject.createPrefab(optionsTabGrid.gameObject, 
		                                                 "Tab_" + aIndex, 
		                                                 "Prefabs/V3/Settings/TabObj");

		tab.GetComponentInChildren<UILabel>().text = aText;
		// The prefab is created under the tab grid and then moved under tabRoot.
		tab.transform.parent = tabRoot.transform;
		tabList.Add(aIndex, tab.GetComponent<UIButton>());
		tabTypeList.Add(aIndex, aType);
	}

	/// <summary>
	/// The current tab is disabled so it cannot be clicked again, and its label moves to x -108;
	/// other tabs are enabled with the label at -96.
	/// </summary>
	public void updateTabList() {
		foreach(int i in tabList.Keys) {
			if(i == currTabIndex) {
				tabList[i].isEnabled = false;
				commonScreenObject.findChild(tabList[i].gameObject, "Tab_label").transform.localPosition = new Vector3(-108, 0, 0);
			} else {
				tabList[i].isEnabled = true;
				commonScreenObject.findChild(tabList[i].gameObject, "Tab_label").transform.localPosition = new Vector3(-96, 0, 0);
			}
		}
	}

	/// <summary>
	/// Resets every setting on the current tab straight into Settings, including key bindings,
	/// which bypass the pending list.
	/// </summary>
	public void resetDefault() {
		currSelection = string.Empty;
		foreach(Settings settings in currDispList.Values) {
			settings.resetToDefault();
		}

		// Reloads pending bindings from the reset values so the redraw shows the defaults.
		if(tabTypeList.ContainsKey(currTabIndex) && tabTypeList[currTabIndex] == "settingsShortcuts") {
			setTempKeyList();
		}
		updateSettingsMenuDisplay();
	}

	///////////////////
	////Show/Hide Panels
	///////////////////
	
	private void showOptionPanel(){
		// Built controls persist from Awake, so the options panel reopens on the last selected
		// tab.
		switch(currentSettingsPage) {
		case "SAVE":
			savePanelSlideOut();
			break;
		case "MAIN":
			mainPanelSlideOut();
			break;
		}
		optionPanelSlideIn();
		currentSettingsPage = "OPTION";
		setOptionsReference();
	}

	private void setOptionsReference () {
		commonScreenObject.findChild(optionsRoot, "Options_bg/OptionsTitle/OptionsLabel").GetComponent<UILabel>().text = gameData.getTextByRefId("settingsMainText03");
		commonScreenObject.findChild(optionsRoot, "Options_bg/Reset_button/Reset_label").GetComponent<UILabel>().text = gameData.getTextByRefId("logoRevertButton");
	}

	///////////////////
	////Slide//Panels
	///////////////////
	
	private void mainPanelSlideIn(){
		// Each panel slides between 1500 units above and the origin over 0.4 s; closeSettings
		// waits the same 0.4 s before destroying the screen.
		commonScreenObject.tweenPosition(settingsRoot.GetComponent<TweenPosition>(),
		                                 new Vector3(0f, 1500f, 0f),
		                                 Vector3.zero,
		                                 0.4f);
	}
	
	private void mainPanelSlideOut(){
		commonScreenObject.tweenPosition(settingsRoot.GetComponent<TweenPosition>(),
		                                 Vector3.zero,
		                                 new Vector3(0f, 1500f, 0f),
		                                 0.4f);
	}
	
	private void savePanelSlideIn(){
		commonScreenObject.tweenPosition(saveLoadRoot.GetComponent<TweenPosition>(), 
		                                 new Vector3(0f, 1500f, 0f),
		                                 Vector3.zero,
		                                 0.4f);
	}
	
	private void savePanelSlideOut(){
		commonScreenObject.tweenPosition(saveLoadRoot.GetComponent<TweenPosition>(),
		                                 Vector3.zero,
		                                 new Vector3(0f, 1500f, 0f),
		                                 0.4f);
	}
	
	private void optionPanelSlideIn(){
		commonScreenObject.tweenPosition(optionsRoot.GetComponent<TweenPosition>(), 
		                                 new Vector3(0f, 1500f, 0f),
		                                 Vector3.zero,
		                                 0.4f);
	}
	
	private void optionPanelSlideOut(){
		commonScreenObject.tweenPosition(optionsRoot.GetComponent<TweenPosition>(),
		                                 Vector3.zero,
		                                 new Vector3(0f, 1500f, 0f),
		                                 0.4f);
	}
}
