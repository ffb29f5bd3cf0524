using System.IO;
using Xunit;

public class StartTests {
	[Fact]
	public void bootShowsStartScreenWithContinueOnlyWhenASaveExists() {
		using (GameRun run = GameRun.toStartScreen()) {
			string screen = run.run("show Panel_StartScreen");
			Assert.Contains("GameStart_button/Menu_label: New Game", screen);
			Assert.Contains("versionLabel: V1.0.6", screen);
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
}
