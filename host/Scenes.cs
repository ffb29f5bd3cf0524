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
			"NGUICameraGUI/Panel_StartScreenOverlay UIPanel",
			"Deity_DropDown UIPopupList",
			"Ing_DropDown UIPopupList",
		} },
		{ TOOLS, new string[] {
			"SentenceGeneratorController SentenceGeneratorController",
		} },
		{ CUSTOMIZER, new string[] {
			"CustomizeController CharacterCustomizeScript",
			"Canvas",
			"Hair",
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
	};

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
		{ "Prefabs/V3/Settings/Panel_Language", new string[] { "GUILanguageSelectionScript" } },
		{ "Prefabs/GeneralPopup/GeneralWarningPopup", new string[] { "GeneralWarningPopupController" } },
		{ "Prefabs/Panel_IntroScene", new string[] { "ComicSceneController" } },
		{ "Prefabs/V3/Cutscene/CameraTargetDialogue", new string[] { "CutsceneController" } },
		{ "Prefabs/V3/CameraTargetTransition>Panel_ScreenTransition", new string[] { "ScreenTransitionScript" } },
		{ "Prefabs/V3/CameraTargetTransition>Panel_ScreenTransition/Mask_texture", new string[] { "UITexture", "TweenRotation", "TweenScale" } },
	};

	public static void register() {
		foreach (KeyValuePair<string, string[]> scene in SCENES) {
			string[] objects = scene.Value;
			string sceneName = scene.Key;
			bool withManagers = scene.Key != SPLASH;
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
