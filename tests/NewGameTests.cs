using UnityEngine;
using Xunit;

public class NewGameTests {
	private const string NEXT = "click Panel_Tutorial/TutorialNext_button TutorialClickScript";

	// From the start screen through the intro comic (Close key skips) into the stage cutscene.
	private static GameRun toStageCutscene(string aWait = "wait 5") {
		GameRun run = GameRun.toStartScreen();
		run.run("send Panel_StartScreen startGame", "wait 5", "key Escape", aWait);
		return run;
	}

	private static void nameAndContinue(GameRun run, string aPetName) {
		run.talkUntil("Panel_StartInputPopup");
		run.run("type Panel_StartInputPopup/nameInput Ann", "type Panel_StartInputPopup/restaurantInput Ann Diner", "send Panel_StartInputPopup ProcessConfirmation", "wait 2");
		run.talkUntil("Panel_NamePopup");
		run.run("type Panel_NamePopup/nameFieldLabel " + aPetName, "send Panel_NamePopup processNameConfirmation", "wait 2");
	}

	// Clicks Next once it is enabled (it is off while a line types and while a step waits).
	private static void next(GameRun run, int aTimes = 1) {
		for (int n = 0; n < aTimes; n++) {
			for (int i = 0; i < 20 && run.run(NEXT).Contains("disabled"); i++) {
				run.run("wait 0.5");
			}
		}
	}

	private static void waitForStep(GameRun run, string aText) {
		for (int i = 0; i < 120 && !run.run("show Panel_Tutorial").Contains(aText); i++) {
			run.run("wait 1");
		}
	}

	[Fact]
	public void newGameReachesTheFirstTutorialStepWithTheNamesSet() {
		using (GameRun run = toStageCutscene()) {
			run.talkUntil("Panel_StartInputPopup");
			// The logo designer opens from the name popup and its Save leads back to it.
			run.run("click Panel_StartInputPopup/startInput_bg/startInput_logoCanvas StartInputPopupClickScript", "wait 1");
			Assert.NotNull(GameObject.Find("LogoDesignObj"));
			run.run("click LogoDesignObj/Logo_root/Logo_bg/LogoSave_button LogoDesignClickScript", "wait 1");
			Assert.Null(GameObject.Find("LogoDesignObj"));
			nameAndContinue(run, "Bob");
			run.talkUntil("Panel_Tutorial");
			PlayerV3 player = run.game.getPlayer();
			Assert.Equal(new[] { "Ann", "Ann Diner", "Bob" }, new[] { player.getPlayerName(), player.getRestaurantName(), player.getPetName() });
			Assert.Equal("10000", player.getCurrentStage().getStageRefId());
			Assert.Contains("tutorialLabel: This is the pit.", run.run("wait 3", "show Panel_Tutorial"));
		}
	}

	[Fact]
	public void tutorialSetTwoIsFinishedAndRecorded() {
		using (GameRun run = toStageCutscene()) {
			nameAndContinue(run, "Bob");
			run.talkUntil("Panel_Tutorial");
			next(run, 7);
			run.run("wait 3", "click TutorialFieldArrowObj TutorialClickScript", "wait 3");
			// A station other than the one named is refused with its own step.
			Assert.Contains("Not that one", run.run("click StationObj_3 ProtoV3ClickScript", "wait 3", "show Panel_Tutorial"));
			run.run("click StationObj_2 ProtoV3ClickScript", "wait 3", "click StationObj_3 ProtoV3ClickScript", "wait 3", "click StationObj_4 ProtoV3ClickScript");
			next(run);
			waitForStep(run, "Press Space");
			run.run("key Space");
			waitForStep(run, "An ingredient!");
			next(run, 3);
			waitForStep(run, "Lunch time!");
			next(run, 6);
			// While the step waits for the soup, Next stays off.
			Assert.Contains("disabled", run.run(NEXT));
			waitForStep(run, "The soup is ready!");
			next(run, 5);
			run.run("wait 5");
			Assert.Equal(2, PlayerPrefs.GetInt("tutorialCompletedIndex", 0));
			Assert.True(run.game.getPlayer().checkTutorialCompleted("2"));
			Assert.Equal("101", run.game.getPlayer().getCurrentLevel().getLevelRefId());
		}
	}

	[Fact]
	public void cutsceneSkipsOnlySkippableLinesAndAChoiceLeadsItsWay() {
		// Skipped while the first line still types.
		using (GameRun run = toStageCutscene("wait 2")) {
			PlayerPrefs.SetInt("tutorialCompletedIndex", 8);
			// The first line sets the level's lights: a directional one and a point light.
			Assert.Equal(1.2f, GameObject.Find("Directional light").GetComponent<Light>().intensity);
			Assert.NotNull(GameObject.Find("point_102"));
			run.run("click CameraTargetDialogue/Skip_button CutsceneClickScript");
			// No typewriter of a skipped line writes on over the line stopped on.
			for (int i = 0; i < 20; i++) {
				Assert.DoesNotContain("Welcome", run.run("wait 0.1", "show CameraTargetDialogue/modelRoot"));
			}
			Assert.NotNull(GameObject.Find("Panel_StartInputPopup"));
			// The skipped lines are in the log once each, the line stopped on too.
			string log = run.run("click CameraTargetDialogue/Log_button CutsceneClickScript", "wait 1", "show Panel_CutsceneLog");
			Assert.Contains("Log_label: Guide: Welcome to Hell, cook.\\n\\nGuide: The gods are starving and you will feed them.\\n\\n???: Me? I only made fries!\\n\\nGuide: First, tell me who you are.", log);
			Assert.DoesNotContain("who you are.\\n\\n", log);
			Assert.Contains("LogPage_label: 1/1", log);
			run.run("key Escape", "wait 1");
			Assert.Null(GameObject.Find("Panel_CutsceneLog"));
			nameAndContinue(run, "Bob");
			run.talkUntil("Panel_GeneralWarningPopup");
			run.run("click Panel_GeneralWarningPopup/PopupBase/Button_Right GeneralWarningPopupClickScript", "wait 10");
			// Set 2 at stage 10101: the line with the choice cannot be skipped.
			for (int i = 0; i < 10 && !run.run("show CameraTargetDialogue").Contains("ChoiceButton_"); i++) {
				run.run("click CameraTargetDialogue/NextLineCollider CutsceneClickScript", "wait 1");
			}
			string choices = run.run("click CameraTargetDialogue/Skip_button CutsceneClickScript", "wait 1", "show CameraTargetDialogue");
			Assert.Contains("ChoiceButton_2021_0: Excited", choices);
			string bubbles = run.run("click CameraTargetDialogue/modelRoot/CutsceneAnim_R_1/TextBubble_root/TextBubble_bg/Choice_root/ChoiceButton_2021_0 CutsceneClickScript", "wait 3", "show CameraTargetDialogue");
			Assert.Contains("Let us cook some sinners!", bubbles);
			Assert.Equal(1, run.game.getPlayer().getTotalStat("BRAVE"));
			// The next line shows only with BRAVE at 1 or more.
			Assert.Contains("Bravery will be noted.", run.run("key Space", "wait 3", "show CameraTargetDialogue"));
		}
	}

	[Fact]
	public void namesBlankOrWithAForbiddenCharacterAreRefused() {
		using (GameRun run = toStageCutscene()) {
			run.talkUntil("Panel_StartInputPopup");
			StartInputPopupScript popup = GameObject.Find("Panel_StartInputPopup").GetComponent<StartInputPopupScript>();
			popup.nameInput.value = "   ";
			run.run("type Panel_StartInputPopup/restaurantInput A#B", "send Panel_StartInputPopup checkInput");
			Assert.Equal("EMPTY", popup.inputValidation(popup.nameInput));
			Assert.Equal("FAIL", popup.inputValidation(popup.restaurantInput));
			Assert.False(popup.confirmButton.isEnabled);
			Assert.Contains("restaurantInput/warningText: This text is empty or has characters that are not allowed.", run.run("show Panel_StartInputPopup"));
			run.run("send Panel_StartInputPopup ProcessConfirmation", "wait 2");
			Assert.NotNull(GameObject.Find("Panel_StartInputPopup"));
			Assert.NotEqual("A#B", run.game.getPlayer().getRestaurantName());
			// The pet name has the same checks.
			run.run("type Panel_StartInputPopup/nameInput Ann", "type Panel_StartInputPopup/restaurantInput Ann Diner", "send Panel_StartInputPopup ProcessConfirmation", "wait 2");
			run.talkUntil("Panel_NamePopup");
			run.run("type Panel_NamePopup/nameFieldLabel Bat/pig", "send Panel_NamePopup checkName", "send Panel_NamePopup processNameConfirmation", "wait 2");
			Assert.NotNull(GameObject.Find("Panel_NamePopup"));
			Assert.Contains("warningLabel: This text is empty or has characters that are not allowed.", run.run("show Panel_NamePopup"));
		}
	}
}
