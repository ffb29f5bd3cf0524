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
			"Info_root InfoRootV3Script",
			"Field_root FieldRootV3Script",
			"Pantheon_root PantheonRootV3Script",
			"Event_root EventTextScript",
			"Scene_Root/StageRoot StageGridController",
			"Panel_OverHUD",
			"SinnerRoom",
			"NGUICameraGUI/Panel_StartScreenOverlay UIPanel",
			"Deity_DropDown UIPopupList",
			"Ing_DropDown UIPopupList",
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
			GameObject.Find("Field_root").GetComponent<FieldRootV3Script>().stageRoot = GameObject.Find("StageRoot");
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
	};

	public static void register() {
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
