/*
 * Checks how the game starts: the start screen's menu and version text, a new game opening on
 * level 101, and the reference data loading in each of four languages. Each test drives a GameRun
 * and checks the text that its show and click commands print.
 */
using System;
using System.IO;
using Xunit;

public class StartTests {
	[Fact]
	public void bootShowsStartScreenWithContinueOnlyWhenASaveExists() {
		using (GameRun run = GameRun.toStartScreen()) {
			string screen = run.run("show Panel_StartScreen");
			Assert.Contains("GameStart_button/Menu_label: New Game", screen);
			Assert.Contains("versionLabel: V1.0.6", screen);
			// The Continue button refuses the click here, and the printed result names it as
			// disabled.
			Assert.Contains("disabled", run.run("click Panel_StartScreen/StartMenu_root/GameContinue_button"));
		}
	}

	[Fact]
	public void newGameWithTutorialFinishedBeforeSkipsToLevel101() {
		using (GameRun run = GameRun.toFirstDay()) {
			Assert.Equal("101", run.game.getPlayer().getCurrentLevel().getLevelRefId());
			Assert.Equal("Hellfire Grill", run.game.getPlayer().getRestaurantName());
		}
	}

	// Each language's reference data file loads through RefDataController, every table's coroutine
	// completes (the start screen opens) and the texts are that language's.
	[Fact]
	public void eachLanguageFileLoadsItsTables() {
		string[] languages = { "kLanguageTypeEnglish", "kLanguageTypeGermany", "kLanguageTypeSimChinese", "kLanguageTypeTradChinese" };
		string[] newGame = { "New Game", "Neues Spiel", "新游戏", "新遊戲" };
		for (int i = 0; i < languages.Length; i++) {
			// Each language gets its own new temp directory, whose prefs file selects it, so no
			// language setting carries over from the run before.
			string dataDir = Path.Combine(Path.GetTempPath(), "hgtest-lang-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataDir);
			File.WriteAllText(Path.Combine(dataDir, "playerprefs.txt"), "language=s:" + languages[i] + "\n");
			using (GameRun run = GameRun.toStartScreen(dataDir)) {
				Assert.Contains("GameStart_button/Menu_label: " + newGame[i], run.run("show Panel_StartScreen"));
				GameDataV3 data = run.game.getGameData();
				// Finding level 101 by its ref id shows that the level table loaded, not just the
				// UI texts.
				Assert.Equal("101", data.getLevelByRefId("101").getLevelRefId());
				Assert.NotEmpty(data.getStarchItemListByType("ALL", 99));
			}
		}
	}
}
