// Test helper: a run of the game from host/'s scene list in a fresh data folder, driven by the
// host's typed commands.
using System;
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

	public GameV3 game {
		get { return GameObject.Find("Game").GetComponent<GameV3>(); }
	}

	public void Dispose() {
		Console.SetOut(consoleOut);
	}
}
