// Test helper: a run of the game from host/'s scene list in a fresh data folder, driven by the
// host's typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun : IDisposable {
	public readonly string dataDir;
	public readonly StringWriter output = new StringWriter();
	public readonly Runner runner;
	private readonly TextWriter consoleOut = Console.Out;

	public GameRun(string aScene = Scenes.SPLASH, string aDataDir = null) {
		dataDir = aDataDir ?? Path.Combine(Path.GetTempPath(), "hgtest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Console.SetOut(output);
		runner = new Runner(output);
		// Each start is a new process to the game's statics: the language is read again, from this
		// data folder, as Constants' initializer reads it.
		Application.persistentDataPath = dataDir;
		Constants.LANGUAGE = CommonAPI.convertStringToLanguageType(PlayerPrefs.GetString("language", LanguageType.kLanguageTypeEnglish.ToString()));
		runner.start(aScene, dataDir);
	}

	// Runs the typed lines and returns what they printed.
	public string run(params string[] aLines) {
		int from = output.GetStringBuilder().Length;
		foreach (string line in aLines) {
			runner.execute(line);
		}
		return output.ToString().Substring(from);
	}

	// The start screen, reached from the splash scene (Esc skips the videos).
	public static GameRun toStartScreen(string aDataDir = null) {
		GameRun game = new GameRun(Scenes.SPLASH, aDataDir);
		game.run("key Escape", "wait 10");
		return game;
	}

	// A new game with the tutorial finished before (skipped at stage 10000): its first day at
	// level "101", running.
	public static GameRun toFirstDay(string aDataDir = null) {
		GameRun run = toStartScreen(aDataDir);
		PlayerPrefs.SetInt("tutorialCompletedIndex", 8);
		PlayerPrefs.SetInt("tutorialSkip", 1);
		run.run("send Panel_StartScreen startGame", "wait 5", "key Escape", "wait 5");
		run.talkUntil("Panel_StartInputPopup");
		run.run("type Panel_StartInputPopup/restaurantInput Hellfire Grill", "send Panel_StartInputPopup ProcessConfirmation", "wait 2");
		run.talkUntil("Panel_NamePopup");
		run.run("send Panel_NamePopup processNameConfirmation", "wait 2");
		run.talkUntil("Panel_GeneralWarningPopup");
		run.run("click Panel_GeneralWarningPopup/PopupBase/Button_Right GeneralWarningPopupClickScript", "wait 10");
		run.talkUntil(null);
		return run;
	}

	// Goes through the running cutscene (Space, the first choice where there is one) until the
	// object aShown appears, or with null until the cutscene ends.
	public void talkUntil(string aShown) {
		HashSet<string> chosen = new HashSet<string>();
		for (int i = 0; i < 60; i++) {
			// Between two queued cutscenes only the screen transition is up.
			if (aShown != null ? GameObject.Find(aShown) != null : GameObject.Find("CameraTargetDialogue") == null && GameObject.Find("CameraTargetTransition") == null) {
				return;
			}
			Transform choice = null;
			foreach (GameObject root in EngineLoop.RootObjects()) {
				foreach (Transform t in root.GetComponentsInChildren<Transform>()) {
					// A chosen line's buttons stay; each choice is taken once.
					if (choice == null && t.name.StartsWith("ChoiceButton_") && !chosen.Contains(t.name.Substring(0, t.name.LastIndexOf('_')))) {
						choice = t;
					}
				}
			}
			if (choice != null) {
				chosen.Add(choice.name.Substring(0, choice.name.LastIndexOf('_')));
			}
			run(choice != null ? "click " + Runner.pathOf(choice) + " CutsceneClickScript" : "key Space", "wait 1");
		}
	}

	public GameV3 game {
		get { return GameObject.Find("Game").GetComponent<GameV3>(); }
	}

	public HellGateV3ProtoController hellGate {
		get { return GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>(); }
	}

	public void Dispose() {
		Console.SetOut(consoleOut);
	}
}
