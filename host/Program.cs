// The start: `Host [SCENE] [--data DIR]`, then one command a line on standard input (see README).
using System;
using System.IO;

public static class Program {
	public static int Main(string[] args) {
		string scene = Scenes.SPLASH;
		string dataDir = Environment.GetEnvironmentVariable("HG_DATA_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "data");
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length) {
				dataDir = args[++i];
			} else {
				scene = args[i];
			}
		}
		Runner runner = new Runner(Console.Out);
		runner.start(scene, dataDir);
		string line;
		while ((line = Console.ReadLine()) != null && runner.execute(line)) {
		}
		return 0;
	}
}
