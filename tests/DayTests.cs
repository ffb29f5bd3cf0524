/*
 * Drives a fresh game to level 101's first day through GameRun, then checks the day's phases, the
 * speed keys and buttons, the daily report, objectives and rewards, game over with its autosave,
 * and the two endings. Each test sends typed commands and reads either the text that "show" prints
 * or values taken straight from PlayerV3 and the hell gate controller. Each test opens its own run
 * in a new data folder, so the autosave it reads back is its own. Many timings rest on the speeds
 * the speed test proves: Z gives 1, X 2, C 4 and Play8 8 turns per waited second.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The day, objectives and progression, game over, credits and game end.
// Favor and dishes come from other jobs' flows: here they are added by the calls those flows make.
public class DayTests {
	/// <summary>
	/// TIMER is the timer panel's path. PLAY begins a click on a time-control button; each use
	/// appends the button name and the click script.
	/// </summary>
	private const string TIMER = "Event_root/Timer_root/Timer_panel/";
	private const string PLAY = "click " + TIMER + "TimeControl_root/";

	[Fact]
	public void dayRunsThroughItsPhasesToTheResultAndTheNextDayIsAutosaved() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			// The day starts paused with the pit open.
			Assert.Equal(1, player.getCurrentCycle());
			Assert.True(run.hellGate.isPaused());
			// Favor given straight to the player shows on the report as the day's favor. Stage
			// 10101 asks for 80, so this day does not complete its objective.
			player.addFavor(25, true);
			Assert.Contains("PhaseLabel: Prep", run.run(PLAY + "Button_Play ProtoV3ClickScript", "wait 10", "show " + TIMER));
			// At C's 4 turns a second, 10 seconds add 40 turns and pass Prep's last turn, 20.
			Assert.Contains("PhaseLabel: Lunch", run.run("key C", "wait 10", "show " + TIMER));
			// 15 more seconds add 60 turns, which reaches Dinner.
			Assert.Contains("PhaseLabel: Dinner", run.run("wait 15", "show " + TIMER));
			// 40 seconds more at the same pace carry the day past its last phase to the daily
			// report.
			string result = run.run("wait 40", "show ResultObj");
			Assert.Contains("Result_title: DAILY REPORT", result);
			Assert.Contains("Result_dayLabel: Day 1", result);
			// On day 1 the countdown reads 2 days left, and on day 2 as well. The game-over test
			// shows the third and last day as "Final day!".
			Assert.Contains("ResultMainObj_countdown: 2 days left", result);
			Assert.Contains("StatFavor_label: 25", result);
			// A day with its objective unmet pays 2 starch. The completed day in the next test
			// pays 10.
			Assert.Contains("StatStarch_label: +2", result);
			Assert.Equal(2, player.getStarch());
			// Time and its keys stand still on the result.
			int time = player.getCycleTime();
			run.run("key Z", "wait 5");
			Assert.True(run.hellGate.isPaused());
			Assert.Equal(time, player.getCycleTime());

			// Continue opens day 2 paused in Prep, with the turn count back at 0.
			string next = run.run("click ResultContinue_button ProtoV3ClickScript", "wait 10", "show Event_root");
			Assert.Contains("Turn_label: 2 days left", next);
			Assert.Contains("PhaseLabel: Prep", next);
			Assert.Equal(2, player.getCurrentCycle());
			Assert.Equal(0, player.getCycleTime());
			// The autosave is read from this run's own data folder and decrypted with the
			// dynamic-data key. The cycle is stored as a quoted string, so the match includes the
			// quotes.
			string save = CommonAPI.Decrypt(File.ReadAllText(Application.persistentDataPath + Constants.PATH_SAVE_DATA_NEW + "WTH_save0.txt"), Constants.ENCODE_KEY_DYN_DATA);
			Assert.Contains("\"currentCycle\":\"2\"", save);
		}
	}

	[Fact]
	public void completedObjectivesPayStarchAndMoveToTheNextStageThenTheNextLevel() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			// Stage 10101: earn 80 favor.
			player.addFavor(100, true);
			// At 4 turns a second, 60 seconds end the day. The 100 favor given above meets the 80
			// the stage asks for.
			string result = run.run("key C", "wait 60", "show ResultObj");
			Assert.Contains("Complete_stamp: COMPLETE", result);
			Assert.Equal(10, player.getStarch());
			// Two days left: ((1 * 15 + 1) ^ 1.15 - 6) * 2 = 36.5, down to 30.
			Assert.Contains("RewardStarch_label: 30", run.run("click ResultCompleteObjective_button ProtoV3ClickScript", "wait 2", "show ResultObj/Reward_bg"));
			// 10 starch from the completed day plus the 30 reward.
			Assert.Equal(40, player.getStarch());
			// The reward's continue moves on to stage 10102 and its objective, on day 2 of the
			// level.
			Assert.Contains("Objective_label: Cook 3 dishes", run.run("click ResultObj/Reward_bg/RewardContinue_button ProtoV3ClickScript", "wait 10", "show Event_root"));
			Assert.Equal("10102", player.getCurrentStage().getStageRefId());
			Assert.Equal(2, player.getCurrentCycle());

			// Stage 10102, the level's last: cook 3 dishes, then its end cutscene and level 102.
			player.getRecipeByRefId("10001").addMadeCount(3);
			// This ends the day, takes the objective's reward and continues; the level's end
			// cutscene follows.
			run.run("key C", "wait 60", "click ResultCompleteObjective_button ProtoV3ClickScript", "wait 2", "click ResultObj/Reward_bg/RewardContinue_button ProtoV3ClickScript", "wait 5");
			Assert.Contains("Not bad for a beginner.", run.run("show CameraTargetDialogue"));
			run.talkUntil("LevelIntro");
			Assert.Equal("102", player.getCurrentLevel().getLevelRefId());
			Assert.Equal("10201", player.getCurrentStage().getStageRefId());
			Assert.Equal(60, player.getFavor());
		}
	}

	[Fact]
	public void outOfTimeEndsInGameOverWhichLoadsTheAutosaveOrGoesToTheMenu() {
		using (GameRun run = GameRun.toFirstDay()) {
			string result = "";
			// Each pass plays a day at 8 turns a second for 30 seconds, enough to reach the
			// report, then clicks Continue. On day 3 that button is disabled, so result keeps the
			// game-over report.
			for (int day = 1; day <= 3; day++) {
				result = run.run(PLAY + "Button_Play8 ProtoV3ClickScript", "wait 30", "show ResultObj", "click ResultContinue_button ProtoV3ClickScript", "wait 5");
			}
			Assert.Contains("Result_dayLabel: Day 3", result);
			Assert.Contains("Complete_stamp: GAME OVER", result);
			Assert.Contains("disabled: ResultContinue_button", result);
			Assert.Equal(GameState.GameOver, run.hellGate.getGameState());
			// The report's main-menu button leads to the game-over panel with its two choices.
			string over = run.run("click ResultMainMenu_button ProtoV3ClickScript", "wait 5", "show Panel_GameOver");
			Assert.Contains("GameOverLoad_button/Button_label: Load Autosave", over);
			Assert.Contains("GameOverStartMenu_button/Button_label: Back to Menu", over);

			// The autosave of day 3's start resumes paused, and its time runs again.
			Assert.Contains("Turn_label: Final day!", run.run("click GameOverLoad_button ProtoV3ClickScript", "wait 5", "show Event_root"));
			PlayerV3 player = run.game.getPlayer();
			Assert.Equal(3, player.getCurrentCycle());
			Assert.True(run.hellGate.isPaused());
			// The loaded day starts at turn 0, so 5 seconds at Z's 1 turn a second give exactly 5
			// turns.
			run.run("key Z", "wait 5");
			Assert.Equal(5, player.getCycleTime());

			// A second game over, this time left through the panel's menu button.
			run.run(PLAY + "Button_Play8 ProtoV3ClickScript", "wait 30", "click ResultMainMenu_button ProtoV3ClickScript", "wait 5", "click GameOverStartMenu_button ProtoV3ClickScript", "wait 5");
			Assert.Contains("GameStart_button/Menu_label: New Game", run.run("show Panel_StartScreen"));
		}
	}

	[Fact]
	public void creditsAfterTheWinCutsceneShowTheChosenEndingThenGameEndGoesToTheMenu() {
		using (GameRun run = GameRun.toFirstDay()) {
			// What the showdown's end calls on a win: its win cutscene is set 30.
			run.hellGate.finishShowdownDisplay(run.game.getGameData().getShowdownByRefId("1"), true);
			// After the showdown's win, the waits and Spaces step through the cutscene's first
			// lines up to the choice.
			run.run("wait 3", "key Space", "wait 2", "key Space", "wait 2");
			Assert.Contains("Pull him up", run.run("show CameraTargetDialogue"));
			run.run("click ChoiceButton_30021_0 CutsceneClickScript", "wait 2", "key Space", "wait 2", "key Space", "wait 2", "key Space", "wait 2");
			string credits = run.run("show Panel_Credits");
			Assert.Contains("endingLabel: The rival chef survived and swore revenge.", credits);
			Assert.Contains("credits_0: Credits", credits);
			// The credits roll for the 280 seconds and then give way to the game-end panel. The
			// next line checks that the credits panel is gone by then.
			Assert.Contains("Thank you for playing!", run.run("wait 280", "show Panel_GameEnd"));
			Assert.Null(GameObject.Find("Panel_Credits"));
			Assert.Contains("GameStart_button/Menu_label: New Game", run.run("click Panel_GameEnd/GameEnd_mask ProtoV3ClickScript", "wait 5", "show Panel_StartScreen"));
		}
	}

	[Fact]
	public void walkingAwayShowsTheOtherEnding() {
		using (GameRun run = GameRun.toFirstDay()) {
			run.hellGate.finishShowdownDisplay(run.game.getGameData().getShowdownByRefId("1"), true);
			run.run("wait 3", "key Space", "wait 2", "key Space", "wait 2", "click ChoiceButton_30021_1 CutsceneClickScript", "wait 2", "key Space", "wait 2", "key Space", "wait 2", "key Space", "wait 2");
			Assert.Contains("endingLabel: The rival chef was never seen again.", run.run("show Panel_Credits"));
		}
	}

	[Fact]
	public void speedButtonsAndKeysSetThePaceAndPauseStopsTime() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			string[] commands = { "key Z", "key X", "key C", PLAY + "Button_Play8 ProtoV3ClickScript", "key P", "key P", PLAY + "Button_Pause ProtoV3ClickScript", PLAY + "Button_Play2 ProtoV3ClickScript" };
			// Turns expected over each 5-second wait. Z gives 5, X 10, C 20 and Play8 40. The
			// first P pauses (0), and the second resumes at Play8's pace (40). The Pause button
			// stops time again, and Play2 runs 2 turns a second (10).
			int[] turns = { 5, 10, 20, 40, 0, 40, 0, 10 };
			for (int i = 0; i < commands.Length; i++) {
				// Each step is measured as a difference, so it does not depend on the turns
				// already run.
				int before = player.getCycleTime();
				run.run(commands[i], "wait 5");
				Assert.Equal(turns[i], player.getCycleTime() - before);
			}
		}
	}

	[Fact]
	public void phasesChangeAfterTheirEndTurnAndTheDayWaitsForOpenOrders() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			run.run("key Z");
			// Short waits stop on the first turn to reach 20, Prep's last turn, which still shows
			// Prep.
			while (player.getCycleTime() < 20) {
				run.run("wait 0.1");
			}
			Assert.Contains("PhaseLabel: Prep", run.run("show " + TIMER));
			// One more second at 1 turn a second gives turn 21, which shows that a phase changes
			// only after its end turn.
			Assert.Contains("PhaseLabel: Lunch", run.run("wait 1", "show " + TIMER));
			Assert.Equal(21, player.getCycleTime());

			run.run("key C");
			// By turn 161 the last phase is over, yet the report must not open while an order is
			// still open.
			while (player.getCycleTime() < 161) {
				run.run("wait 0.1");
			}
			// Past the last phase the day goes on while a deity order is still open.
			PantheonRootV3Script pantheon = GameObject.Find("Pantheon_root").GetComponent<PantheonRootV3Script>();
			Assert.True(pantheon.checkHasOrder());
			Assert.Contains("PhaseLabel: Last order!", run.run("show " + TIMER));
			Assert.Null(GameObject.Find("ResultObj"));
			// The wait goes on until Ira's order is served or expires; only then may the day close
			// on its report.
			while (pantheon.checkHasOrder()) {
				run.run("wait 0.1");
			}
			run.run("wait 1");
			Assert.NotNull(GameObject.Find("ResultObj"));
		}
	}
}
