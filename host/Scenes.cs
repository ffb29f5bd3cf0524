// What the Unity editor's scenes and prefabs would hold: for each scene the objects it has at load
// (path, then the scripts and components on it), and for each prefab the scripts on its root.
// Content the code makes or looks up below these is made blank on demand by the engine stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes {
	public const string SPLASH = "SplashScreen";
	public const string GAME = "HellGateV3Proto";
	public const string TOOLS = "SentenceGenerator";
	public const string CUSTOMIZER = "CharacterCustomizer";

	// The objects every game scene holds: managers and cameras.
	private static readonly string[] MANAGERS = {
		"Game GameV3",
		"CommonScreenObject CommonScreenObject",
		"ViewController ViewController",
		"AudioController AudioController",
		"JsonFileController JsonFileController",
		"RefDataController RefDataController",
		"DynamicDataController DynamicDataController",
		"SteamStatsAndAchievements SteamStatsAndAchievements",
		"ChromaController ChromaController",
		"PositionObj",
		"Directional light Light",
		"NGUICameraGUI UIRoot Camera",
		"BackgroundCollider BoxCollider",
		"Scene_Root/NGUICameraScene Camera UIDraggableCamera GUICameraController",
		"Scene_Root/NGUICameraScene/Camera Camera GlowPrePass",
	};

	private static readonly Dictionary<string, string[]> SCENES = new Dictionary<string, string[]> {
		{ SPLASH, new string[] {
			"CommonScreenObject CommonScreenObject",
			"SplashScreenController SplashScreenController",
			"ScreenBlackCover UITexture TweenAlpha",
		} },
		{ GAME, new string[] {
			"Panel_HellFieldProtoV3 HellGateV3ProtoController",
			"Panel_HellFieldProtoV3/Field_bg/Info_root InfoRootV3Script",
			"Field_root FieldRootV3Script",
			"Pantheon_root PantheonRootV3Script",
			"Event_root EventTextScript",
			"Scene_Root/StageRoot StageGridController",
			// A press on the field's background pans the scene camera.
			"BackgroundCollider ProtoV3ClickScript",
			"NGUICameraGUI/Panel_OverHUD UIPanel",
			"SinnerRoom",
			"NGUICameraGUI/Panel_StartScreenOverlay UIPanel",
			"Deity_DropDown UIPopupList",
			"Ing_DropDown UIPopupList",
			// The world event banner and the popup its button shows on hover.
			"Panel_HellFieldProtoV3/worldEventHud/WorldEvent_bg/WorldEvent_label UILabel",
			"Panel_HellFieldProtoV3/worldEventHud/WorldEvent_bg/WorldEvent_button ProtoV3ClickScript",
			"Panel_HellFieldProtoV3/worldEventHud/WorldEvent_bg/WorldEvent_button/WorldEventPopup_bg/WorldEventPopup_title UILabel",
			"Panel_HellFieldProtoV3/worldEventHud/WorldEvent_bg/WorldEvent_button/WorldEventPopup_bg/WorldEventPopup_label UILabel",
			"Panel_HellFieldProtoV3/worldEventHud/WorldEvent_bg/WorldEvent_button/WorldEventPopup_bg/WorldEventPopup_duration UILabel",
		} },
		// The managers load the reference data; when it is loaded RefDataController fills the game
		// panel's debug dropdowns and the start screen opens over the tools.
		{ TOOLS, new string[] {
			"Panel_HellFieldProtoV3 HellGateV3ProtoController",
			"Deity_DropDown UIPopupList",
			"Ing_DropDown UIPopupList",
			"SentenceGeneratorController SentenceGeneratorController",
			"NGUICameraGUI/tab_search GenButtonClickScript",
			"NGUICameraGUI/tab_generate GenButtonClickScript",
			"NGUICameraGUI/tab_event GenButtonClickScript",
		} },
		// No managers: the customizer reads the hair table from the data file itself.
		{ CUSTOMIZER, new string[] {
			"Game GameV3",
			"CommonScreenObject CommonScreenObject",
			"CustomizeController CharacterCustomizeScript",
			"Canvas",
			"Canvas/Hair UI.Button CustomizeButtonClickScript",
			"Canvas/Hair/Text UI.Text",
		} },
	};

	// Scene content that is more than objects and scripts.
	private static readonly Dictionary<string, Action> SETUP = new Dictionary<string, Action> {
		{ SPLASH, () => {
			SplashScreenController splash = GameObject.Find("SplashScreenController").GetComponent<SplashScreenController>();
			splash.zalleliaSplashObj = video("Prefabs/Splash/ZalleliaSplashVideo");
			splash.daylightSplashObj = video("Prefabs/Splash/DaylightSplashVideo");
		} },
		{ GAME, () => {
			FieldRootV3Script fieldRoot = GameObject.Find("Field_root").GetComponent<FieldRootV3Script>();
			fieldRoot.stageRoot = GameObject.Find("StageRoot");
			// The stage's pit and stove are the field's pit and stove models, and the stage lies on
			// its x-z plane facing the scene camera, which pans over it.
			fieldRoot.pitModel = fieldRoot.stageRoot.transform.Find("ThePit").gameObject;
			fieldRoot.stoveModel = fieldRoot.stageRoot.transform.Find("Stove").gameObject;
			fieldRoot.stageRoot.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
			GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().overHudPanel = GameObject.Find("Panel_OverHUD").GetComponent<UIPanel>();
			GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().SceneCamera = GameObject.Find("NGUICameraScene").GetComponent<Camera>();
			// The starch shop's three item slots, each buy button with its caption.
			GameObject shopPrefab = (GameObject)Resources.Load("Prefabs/V3/StarchShopObjNEW");
			StarchShopScript shop = shopPrefab.GetComponent<StarchShopScript>();
			shop.pageRoot = shopPrefab.transform.Find("pageRoot").gameObject;
			for (int i = 0; i < 3; i++) {
				shop.pageRoot.transform.Find("ShopItem_" + i + "/Buy_button/Buy_label").GetComponent<UILabel>();
			}
			// The showdown's three judges and their score boards.
			GameObject showdownPrefab = (GameObject)Resources.Load("Prefabs/V3/Showdown/ShowdownObj");
			CookingShowdownScript showdown = showdownPrefab.GetComponent<CookingShowdownScript>();
			showdown.judgeRoot = showdownPrefab.transform.Find("judgeRoot").gameObject;
			showdown.judgePosTweenList = new List<TweenPosition>();
			showdown.judgeScoreObjList = new List<GameObject>();
			for (int i = 1; i <= 3; i++) {
				showdown.judgePosTweenList.Add(showdown.judgeRoot.transform.Find("Judge_" + i).GetComponent<TweenPosition>());
				showdown.judgeScoreObjList.Add(showdown.judgeRoot.transform.Find("JudgeScore_" + i).gameObject);
			}
			// The player's two catchphrase buttons show only when a choice is offered.
			Transform phrases = showdownPrefab.transform.Find("playerPosTween").GetComponent<TweenPosition>().transform.Find("PlayerText_bg");
			phrases.Find("Catchphrase_1").gameObject.SetActive(false);
			phrases.Find("Catchphrase_2").gameObject.SetActive(false);
			// The name popups' fields run their check at each change.
			Transform startInput = ((GameObject)Resources.Load("Prefabs/V3/Panel_StartInputPopup")).transform;
			startInput.Find("nameInput").GetComponent<UIInput>().onChange.Add(new EventDelegate(startInput.GetComponent<StartInputPopupScript>(), "checkInput"));
			startInput.Find("restaurantInput").GetComponent<UIInput>().onChange.Add(new EventDelegate(startInput.GetComponent<StartInputPopupScript>(), "checkInput"));
			Transform namePopup = ((GameObject)Resources.Load("Prefabs/V3/Panel_NamePopup")).transform;
			namePopup.Find("nameFieldLabel").GetComponent<UIInput>().onChange.Add(new EventDelegate(namePopup.GetComponent<NamePopupScript>(), "checkName"));
			// The logo designer's second colour swatch.
			((GameObject)Resources.Load("Prefabs/V3/LogoDesignV3Obj")).transform.Find("Logo_root/Logo_bg/LogoTools_root/ColorPicker/colorSelect_2").GetComponent<UISprite>().color = Color.red;
		} },
		{ TOOLS, () => {
			// The search panel's table dropdown shows its selection in its label.
			Transform dropdown = ((GameObject)Resources.Load("Prefabs/Panel_Search")).transform.Find("SearchRoot/TableDropdown_bg");
			dropdown.GetComponent<UIPopupList>().onChange.Add(new EventDelegate(dropdown.Find("TableDropdown_label").GetComponent<UILabel>(), "SetCurrentSelection"));
		} },
		{ CUSTOMIZER, () => {
			CharacterCustomizeScript customize = GameObject.Find("CustomizeController").GetComponent<CharacterCustomizeScript>();
			customize.WeightSlider = slider("Canvas/WeightSlider", customize);
			customize.HeightSlider = slider("Canvas/HeightSlider", customize);
			customize.AgeSlider = slider("Canvas/AgeSlider", customize);
		} },
	};

	// A customizer slider: a change calls onSliderChange.
	private static UnityEngine.UI.Slider slider(string aPath, CharacterCustomizeScript aCustomize) {
		UnityEngine.UI.Slider slider = makePath(aPath).AddComponent<UnityEngine.UI.Slider>();
		slider.onValueChanged.AddListener(delegate { aCustomize.onSliderChange(); });
		return slider;
	}

	// A splash video prefab: its texture's material plays a movie.
	private static GameObject video(string aPath) {
		Resources.prefabComponents[aPath] = new Type[] { typeof(UITexture), typeof(AudioSource), typeof(VideoController) };
		GameObject prefab = (GameObject)Resources.Load(aPath);
		prefab.GetComponent<UITexture>().material = new Material { mainTexture = new MovieTexture() };
		return prefab;
	}

	// Prefab path -> the scripts on the prefab's root ("path>child" for a child).
	private static readonly Dictionary<string, string[]> PREFABS = new Dictionary<string, string[]> {
		{ "Prefabs/Loading/Panel_LoadingScreen", new string[] { "GUILoadingController" } },
		{ "Prefabs/Loading/Panel_StartScreen", new string[] { "StartScreenScript" } },
		{ "Prefabs/V3/Settings/Panel_Settings", new string[] { "SettingsController" } },
		{ "Prefabs/V3/Settings/SettingKeyCodeObj>Setting_button/Setting_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/Settings/Panel_Language", new string[] { "GUILanguageSelectionScript" } },
		{ "Prefabs/GeneralPopup/GeneralWarningPopup", new string[] { "GeneralWarningPopupController" } },
		{ "Prefabs/Panel_IntroScene", new string[] { "ComicSceneController" } },
		{ "Prefabs/V3/Cutscene/CameraTargetDialogue", new string[] { "CutsceneController" } },
		{ "Prefabs/V3/Panel_NamePopup>nameFieldLabel", new string[] { "UILabel", "UIInput" } },
		{ "Prefabs/V3/Tutorial/Panel_Tutorial>Tutorial_arrow", new string[] { "TutorialClickScript" } },
		{ "Prefabs/V3/CameraTargetTransition>Panel_ScreenTransition", new string[] { "ScreenTransitionScript" } },
		{ "Prefabs/V3/CameraTargetTransition>Panel_ScreenTransition/Mask_texture", new string[] { "UITexture", "TweenRotation", "TweenScale" } },
		{ "Prefabs/Panel_Generator", new string[] { "GenerateController" } },
		{ "Prefabs/Panel_Generator>GenerateRoot/GenerateResultText", new string[] { "UILabel" } },
		{ "Prefabs/Panel_Search", new string[] { "SearchController" } },
		{ "Prefabs/Panel_Search>SearchRoot/InputText", new string[] { "UIInput" } },
		{ "Prefabs/Panel_Search>SearchRoot/TableDropdown_bg", new string[] { "UIPopupList" } },
		{ "Prefabs/Panel_Search>SearchRoot/TableDropdown_bg/TableDropdown_label", new string[] { "UILabel" } },
		{ "Prefabs/Panel_Search>SearchRoot/ResultGrid", new string[] { "UIGrid" } },
		{ "Prefabs/Panel_Event", new string[] { "EventController" } },
		{ "Prefabs/Panel_Event>EventRoot/GenerateResultText", new string[] { "UILabel" } },
		// The day report's title and its starch reward, labels the code finds among the children.
		{ "Prefabs/V3/ResultObj>Result_bg/Result_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/ResultObj>Reward_bg/RewardStarch_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/StarchShopObjNEW", new string[] { "StarchShopScript" } },
		{ "Prefabs/V3/Showdown/ShowdownObj", new string[] { "CookingShowdownScript" } },
		{ "Fields/slideReward>Showdown-rewardparticles/Showdown-rewardparticles_glow", new string[] { "ParticleSystem" } },
		{ "Prefabs/V3/LogoDesignV3Obj", new string[] { "LogoDesignerScript" } },
		{ "Prefabs/V3/LogoDesignV3Obj>Logo_root/Logo_bg/canvas_root/logoCanvas", new string[] { "UISprite" } },
		{ "Prefabs/V3/LogoDesignV3Obj>Logo_root/Logo_bg/canvas_root/logoCanvas_mask/canvas_bg", new string[] { "UISprite" } },
		{ "Prefabs/V3/LogoDesignV3Obj>Logo_root/Logo_bg/LogoTools_root/ColorPicker/colorIcon", new string[] { "UISprite" } },
		{ "Prefabs/V3/LogoDesignV3Obj>Logo_root/Logo_bg/LogoTools_root/ColorPicker/colorSelect_1", new string[] { "UISprite" } },
		{ "Prefabs/V3/LogoDesignV3Obj>Logo_root/Logo_bg/LogoTools_root/ColorPicker/colorSelect_2", new string[] { "UISprite" } },
		{ "Prefabs/V3/LogoDesignV3Obj>Logo_root/Logo_bg/LogoTools_root/ScaleSlider_root/ScaleSlider", new string[] { "UISlider", "LogoDesignClickScript" } },
		{ "Prefabs/V3/LogoItemPlacedObj", new string[] { "UISprite", "BoxCollider", "LogoDesignClickScript" } },
		{ "Prefabs/V3/LogoItemPlacedObj>outline", new string[] { "UISprite" } },
		{ "Prefabs/V3/LogoTextPlacedObj", new string[] { "UILabel", "UIInput", "BoxCollider", "InputValidator", "LogoDesignClickScript" } },
		{ "Prefabs/V3/LogoTextPlacedObj>outline", new string[] { "UISprite" } },
		{ "Prefabs/V3/ProgressionObj", new string[] { "ProgressionScript" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/PlayerName_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/ShopName_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/Progression_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/Progression_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/LevelProg_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/LevelProg_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/GameProg_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/GameProg_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/ResearchProg_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/ResearchProg_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/DishProg_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/DishProg_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/HeavenProg_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/HeavenProg_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/SinnerProg_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/SinnerProg_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/OrderProg_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/OrderProg_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/BaaleyProg_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/BaaleyProg_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/ProgressionObj>Progression_root/Starch_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/DishDoneObj>dishDone_bg/dishDone_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/DishDoneObj>dishDone_bg/dishDone_dishName", new string[] { "UILabel" } },
		{ "Prefabs/V3/GodBlessingObj>blessing_bg/blessing_godName", new string[] { "UILabel" } },
		{ "Prefabs/V3/GodBlessingObj>blessing_bg/blessing_desc_1", new string[] { "UILabel" } },
		{ "Prefabs/V3/StationBasePrefab", new string[] { "GridClickScript" } },
		// The logo reward popup's two sticker images.
		{ "Prefabs/V3/LogoRewardObj>LogoReward_bg/LogoReward_images/LogoReward_image1", new string[] { "UISprite" } },
		{ "Prefabs/V3/LogoRewardObj>LogoReward_bg/LogoReward_images/LogoReward_image2", new string[] { "UISprite" } },
		// The wanted sinner's room: its model is the child the pit's room names.
		{ "Prefabs/SinnerRoom>Common Potato", new string[] { "CharacterController" } },
		// The reward, penalty and wanted-sinner result popups: title, amount and text.
		{ "Prefabs/V3/RewardObj>Reward_bg/Reward_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/RewardObj>Reward_bg/RewardStarch_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/RewardObj>Reward_bg/Reward_desc", new string[] { "UILabel" } },
		{ "Prefabs/V3/PenaltyObj>Reward_bg/Reward_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/PenaltyObj>Reward_bg/RewardStarch_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/PenaltyObj>Reward_bg/Reward_desc", new string[] { "UILabel" } },
		{ "Prefabs/V3/WantedResultObj>Result_bg/Reward_title", new string[] { "UILabel" } },
		{ "Prefabs/V3/WantedResultObj>Result_bg/Reward_desc", new string[] { "UILabel" } },
		{ "Prefabs/V3/WantedResultObj>Result_bg/RewardStarch_label", new string[] { "UILabel" } },
		{ "Prefabs/V3/WantedResultObj>Result_bg/RewardFavor_label", new string[] { "UILabel" } },
		// The pit window's wash tool is held (OnPress) through the HUD click script.
		{ "Fields/baseInfoObj>Toolbar_root/Tool_1", new string[] { "ProtoV3ClickScript" } },
		// A station model's sorting cloud puffs from its child emitters.
		{ "Fields/baseStationModelObj>Cloud/Puff", new string[] { "ParticleSystem" } },
	};

	// Prefab path -> what its root does not hold: the popups name each label "x_part" and read
	// the part, and their roots hold no label; a placed logo part is a sprite or a text field.
	private static readonly Dictionary<string, string[]> PREFAB_LACKS = new Dictionary<string, string[]> {
		{ "Prefabs/V3/DishDoneObj", new string[] { "UILabel" } },
		{ "Prefabs/V3/GodBlessingObj", new string[] { "UILabel" } },
		{ "Prefabs/V3/LogoItemPlacedObj", new string[] { "UILabel", "UIInput" } },
		{ "Prefabs/V3/LogoTextPlacedObj", new string[] { "UISprite" } },
	};

	// Objects the code makes at run time and looks for by name (a station's open menu, a placement
	// preview, the progression popup, the open side-menu panel, the level's station bases, the
	// cutscene's choice buttons): no prefab holds them, so a lookup finds them only once made. Also
	// a station's numbered output emitters, which the code probes until one is missing.
	private static readonly string[] MADE_BY_CODE = { "MenuObj_", "PlacedStation_", "ProgressionObj", "Ingredient_particle (", "KitchenObj", "LabObj", "TributeObj", "BarObj", "InfoObj", "StationShopObj", "InventoryMenuObj", "StationBase_", "ChoiceButton_" };

	// "Script.field" -> the name (or path) of the object wired to it, where the code's clicks or
	// lookups go by that name.
	private static readonly Dictionary<string, string> FIELD_OBJECTS = new Dictionary<string, string> {
		{ "TutorialScript.nextButton", "TutorialNext_button" },
		{ "TutorialScript.uiArrow", "Tutorial_arrow" },
		{ "TutorialScript.blackMask", "Tutorial_blackMask" },
		{ "CutsceneController.nextLineCollider", "NextLineCollider" },
		{ "CutsceneController.skipButton", "Skip_button" },
		{ "CutsceneController.autoButton", "Auto_button" },
		{ "CutsceneController.logButton", "Log_button" },
		{ "StarchShopScript.prevButton", "ShopPrev_button" },
		{ "StarchShopScript.nextButton", "ShopNext_button" },
		{ "StarchShopScript.closeButton", "StarchShopContinue_button" },
		{ "StartScreenScript.moreGamesTween", "Panel_MoreGames" },
		{ "StartScreenScript.HPWIS_Button", "Panel_MoreGames/MoreGamesBase/HPWIS_button" },
		{ "StartScreenScript.HPAWS_Button", "Panel_MoreGames/MoreGamesBase/HPAWS_button" },
		{ "StartInputPopupScript.confirmButton", "startInput_bg/submit_button" },
		{ "StartInputPopupScript.logoCanvas", "startInput_bg/startInput_logoCanvas" },
	};

	public static void register() {
		Transform.madeByCode = new List<string>(MADE_BY_CODE);
		foreach (KeyValuePair<string, string> field in FIELD_OBJECTS) {
			Resources.fieldObjects[field.Key] = field.Value;
		}
		foreach (KeyValuePair<string, string[]> scene in SCENES) {
			string[] objects = scene.Value;
			string sceneName = scene.Key;
			bool withManagers = scene.Key != SPLASH && scene.Key != CUSTOMIZER;
			SceneManager.sceneBuilders[scene.Key] = () => {
				if (withManagers) {
					build(MANAGERS);
				}
				build(objects);
				Action setup;
				if (SETUP.TryGetValue(sceneName, out setup)) {
					setup();
				}
			};
		}
		foreach (KeyValuePair<string, string[]> prefab in PREFABS) {
			Resources.prefabComponents[prefab.Key] = Array.ConvertAll(prefab.Value, typeNamed);
		}
		foreach (KeyValuePair<string, string[]> prefab in PREFAB_LACKS) {
			Resources.prefabLacks[prefab.Key] = Array.ConvertAll(prefab.Value, typeNamed);
		}
	}

	private static void build(string[] aObjects) {
		foreach (string line in aObjects) {
			string[] parts = line.Split(' ');
			string path = parts[0];
			int first = 1;
			// "Directional light" is one name with a space.
			if (parts.Length > 1 && parts[1] == "light") {
				path += " light";
				first = 2;
			}
			GameObject obj = makePath(path);
			for (int i = first; i < parts.Length; i++) {
				obj.AddComponent(typeNamed(parts[i]));
			}
		}
	}

	private static GameObject makePath(string aPath) {
		string[] names = aPath.Split('/');
		GameObject obj = GameObject.Find(names[0]) ?? new GameObject(names[0]);
		for (int i = 1; i < names.Length; i++) {
			obj = obj.transform.Find(names[i]).gameObject;
		}
		return obj;
	}

	public static Type typeNamed(string aName) {
		return typeof(GameV3).Assembly.GetType(aName) ?? typeof(GameObject).Assembly.GetType(aName) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + aName);
	}
}
