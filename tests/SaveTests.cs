// Save, load and Continue, achievements.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives a real game run through clicks, keys and waits, and compares text snapshots of player and
/// scene state taken before a save and after a load.
/// </summary>
public class SaveTests {
	/// <summary>
	/// Shared path prefix of the global menu. The PLAY and SETTINGS commands are built as "click
	/// &lt;path&gt; &lt;click script&gt;".
	/// </summary>
	const string HUD = "Info_root/GlobalMenu_root/GlobalMenuPanel/";
	const string PLAY = "click " + HUD + "Button_Play ProtoV3ClickScript";
	const string SETTINGS = "click " + HUD + "Settings_button ProtoV3ClickScript";
	const string SAVE_PAGE = "click Panel_Settings/Settings_bg/Save_button SettingsClickScript";
	const string LOAD_PAGE = "click Panel_Settings/Settings_bg/Load_button SettingsClickScript";
	const string SLOT_BUTTON = "click SaveButton SettingsClickScript";
	/// <summary>
	/// YES is the popup's left button and NO its right one. The tests use left to confirm a load
	/// and right to decline an overwrite.
	/// </summary>
	const string YES = "click Panel_GeneralWarningPopup/PopupBase/Button_Left GeneralWarningPopupClickScript";
	const string NO = "click Panel_GeneralWarningPopup/PopupBase/Button_Right GeneralWarningPopupClickScript";

	// The first day once its deity cutscene is over (the day starts paused with the pit open).
	static GameRun toDay() {
		GameRun run = GameRun.toFirstDay();
		run.run("wait 20");
		run.talkUntil(null);
		return run;
	}

	// The middle of the first day: two sinners from station 1 cooked into a dish, station 2's output
	// in stock, a sinner in station 3, deity orders open and the next sinner in the pit.
	static GameRun toMidDay() {
		GameRun run = toDay();
		// Order matters. Station 1 is clicked twice with play waits so two sinners are sorted
		// before the stove cooks them. The pit then feeds station 2. The final one-second wait
		// leaves station 3's sinner unfinished, which the save test checks and the Continue test
		// relies on.
		run.run("click StationObj_1 ProtoV3ClickScript", PLAY, "wait 10", "click StationObj_1 ProtoV3ClickScript", "wait 10",
			"click StoveButton ProtoV3ClickScript", "click Kitchen_button ProtoV3ClickScript", PLAY, "wait 10",
			"click DishDoneObj/dishDoneContinue_button ProtoV3ClickScript", "click PitButton ProtoV3ClickScript", "click StationObj_2 ProtoV3ClickScript",
			PLAY, "wait 8", "click StationObj_3 ProtoV3ClickScript", "wait 1");
		return run;
	}

	/// <summary>
	/// Name, crimes, the four stats as malice/pride/greed/apathy, and dirt. A sinner that comes
	/// back different in any of these changes the snapshot.
	/// </summary>
	static string sinner(SinnerV3 aSinner) {
		return aSinner.getName() + " " + aSinner.getCrimeListString() + " " + aSinner.getMalice() + "/" + aSinner.getPride() + "/" + aSinner.getGreed() + "/" + aSinner.getApathy() + " " + aSinner.getDirt();
	}

	// What a save holds, one sorted line each.
	static string snapshot(GameRun aRun) {
		PlayerV3 p = aRun.game.getPlayer();
		List<string> lines = new List<string>();
		lines.Add("player " + p.getPlayerName() + " " + p.getRestaurantName() + " " + p.getPetName() + " deities " + string.Join(",", p.getDeityList()));
		// The null-conditional lets a missing world event print as nothing. The sinner event is
		// dereferenced directly.
		lines.Add("events " + p.getCurrWorldEvent()?.getWorldEventRefId() + " " + p.getCurrSinnerEvent().getSinnerEventRefId() + " " + p.getSinnerEventCooldown() + " " + p.getChoiceEventCooldown());
		lines.Add("day " + p.getCurrentLevel().getLevelRefId() + " " + p.getCurrentStage().getStageRefId() + " favor " + p.getFavor() + " starch " + p.getStarch() + " time " + p.getCurrentCycle() + "/" + p.getCycleTime() + " pit " + p.getPitCapacity());
		foreach (StationSlotV3 slot in p.getStationSlotList().Values) {
			StationV3 s = slot.getStation();
			lines.Add("slot " + slot.getSlotIndex() + " " + s.getRefId() + " sorted " + s.getSortCount() + " durability " + s.getDurability() + " cooldown " + s.getCurrentCooldownTime() + " " + sinner(s.getProcessSinner()));
		}
		// Pairs each grid position with the scene's StationBase_ object position, so both the
		// stored layout and the placed objects must come back.
		foreach (KeyValuePair<int, Vector3> pos in GameObject.Find("StageRoot").GetComponent<StageGridController>().getStationPosList()) {
			lines.Add("position " + pos.Key + " " + pos.Value + " " + GameObject.Find("StationBase_" + pos.Key).transform.localPosition);
		}
		foreach (KeyValuePair<string, IngredientV3> ing in p.getPlayerIngredientList()) {
			foreach (KeyValuePair<IngredientQuality, int> stock in ing.Value.getStockList()) {
				// Zero stocks are left out, so a quality stored with 0 and one not stored at all
				// give the same lines.
				if (stock.Value != 0) {
					lines.Add("ingredient " + ing.Key + " " + stock.Key + " " + stock.Value);
				}
			}
		}
		foreach (Recipe r in p.getRecipeList().Values) {
			lines.Add("recipe " + r.getRecipeRefId() + " made " + r.getMadeCount() + " " + r.checkIsResearched());
		}
		foreach (Dish d in p.getDishList(true, false)) {
			lines.Add("dish " + d.getDishId() + " " + d.getRecipeRefId() + " " + d.getDishScore());
		}
		// Deities are read from the pantheon in the scene, not from the player.
		foreach (DeityV3 d in aRun.hellGate.pantheonRootScript.getDeityList().Values) {
			lines.Add("deity " + d.getRefId() + " exp " + d.getExp() + " order " + d.getOrder().getDeityOrderId() + " " + string.Join(",", d.getOrder().getOrderList()));
		}
		lines.Add("pit sinner " + sinner(aRun.hellGate.infoRootScript.getCurrentSinner()));
		lines.Add("completed objectives, stages, tutorials " + p.getCompletedMainObjectiveList().Count + " " + p.getCompletedStageList().Count + " " + p.getCompletedTutorialList().Count);
		// Sorting removes any dependence on the order the collections enumerate, while any changed
		// value still changes a line.
		lines.Sort();
		return string.Join("\n", lines);
	}

	[Fact]
	public void aSaveInTheMiddleOfTheDayLoadsBackAsSavedAndPaused() {
		using (GameRun run = toMidDay()) {
			run.run(SETTINGS, "wait 1");
			string saved = snapshot(run);
			// A non-empty process sinner id on station 3 shows the save is taken while that
			// station is working.
			Assert.NotEqual("", run.game.getPlayer().getStationSlotByIndex(3).getStation().getProcessSinner().getId());
			Assert.Contains("ingredient ", saved);
			Assert.Contains("dish ", saved);
			Assert.Contains("order 1", saved);
			// Slot 1 is empty at this point, so SLOT_BUTTON saves straight away without the
			// overwrite prompt.
			string slot = run.run(SAVE_PAGE, "wait 1", "click SlotObj_1 SettingsClickScript", SLOT_BUTTON, "wait 1", "show SlotObj_1");
			Assert.Contains("PlayerName: Spud", slot);
			Assert.Contains("RestaurantName: Hellfire Grill", slot);
			Assert.Contains("ChapterString: Circle I - Part 1", slot);
			Assert.Contains("Date: " + System.DateTime.Now.ToString("dd/MM/yy"), slot);
			Assert.True(File.Exists(Application.persistentDataPath + Constants.PATH_SAVE_DATA_NEW + "WTH_save1.txt"));
			// Two Escapes close the save page and settings. Twenty more seconds of play then make
			// the state differ, so the later equality proves the load restored it.
			run.run("key Escape", "wait 1", "key Escape", "wait 1", PLAY, "wait 20");
			Assert.NotEqual(saved, snapshot(run));
			// Saving over slot 1 asks first; No keeps the save.
			Assert.Contains("Overwrite this save slot?", run.run(SETTINGS, "wait 1", SAVE_PAGE, "wait 1", "click SlotObj_1 SettingsClickScript", SLOT_BUTTON, "wait 1", "show Panel_GeneralWarningPopup"));
			// NO keeps slot 1 as first saved. On the load page, YES confirms loading that slot.
			run.run(NO, "wait 1", "key Escape", "wait 1", LOAD_PAGE, "wait 1", "click SlotObj_1 SettingsClickScript", SLOT_BUTTON, "wait 1", YES, "wait 5");
			Assert.Equal(saved, snapshot(run));
			Assert.True(run.hellGate.isPaused());
			Assert.Null(GameObject.Find("Panel_Settings"));
			Assert.Empty(EngineLoop.errors);
		}
	}

	[Fact]
	public void continueFromTheStartScreenResumesTheSavedDay() {
		// The data folder is kept so the second run starts on the folder where slot 2 was written.
		// The first run is disposed before it.
		string dataDir;
		string saved;
		using (GameRun run = toMidDay()) {
			dataDir = run.dataDir;
			run.run(SETTINGS, "wait 1", SAVE_PAGE, "wait 1", "click SlotObj_2 SettingsClickScript", SLOT_BUTTON, "wait 1");
			saved = snapshot(run);
		}
		using (GameRun run = GameRun.toStartScreen(dataDir)) {
			// Continue is enabled because a save exists in that folder.
			Assert.True(GameObject.Find("Panel_StartScreen/StartMenu_root/GameContinue_button").GetComponent<UIButton>().isEnabled);
			run.run("send Panel_StartScreen loadGame", "wait 1", "click SlotObj_2 SettingsClickScript", SLOT_BUTTON, "wait 5");
			Assert.Null(GameObject.Find("Panel_StartScreen"));
			Assert.Equal(saved, snapshot(run));
			Assert.True(run.hellGate.isPaused());
			// The day goes on from there: station 3 finishes its sinner.
			run.run(PLAY, "wait 8");
			// Ingredient 30103 appears once station 3 finishes the sinner it held at save time,
			// showing the loaded station carries on.
			Assert.Contains("ingredient 30103", snapshot(run));
			Assert.Empty(EngineLoop.errors);
		}
	}

	[Fact]
	public void emptySlotsCannotBeLoadedAndTheAutosaveSlotCannotBeSavedOver() {
		using (GameRun run = toDay()) {
			// Slot 0 refuses a click on the save page, and empty slot 3 refuses one on the load
			// page.
			Assert.Contains("disabled: SlotObj_0", run.run(SETTINGS, "wait 1", SAVE_PAGE, "wait 1", "click SlotObj_0 SettingsClickScript"));
			Assert.Contains("disabled: SlotObj_3", run.run("key Escape", "wait 1", LOAD_PAGE, "wait 1", "click SlotObj_3 SettingsClickScript"));
			// Still on the load page, slot 0 accepts the click.
			Assert.Contains("OnClick SlotObj_0", run.run("click SlotObj_0 SettingsClickScript"));
		}
	}

	[Fact]
	public void theTenthSortedSinnerStoresTheSortAchievementOnce() {
		using (GameRun run = toDay()) {
			string output = run.run(PLAY);
			PlayerV3 player = run.game.getPlayer();
			// The loop ends once SORTED passes 10, or after 200 rounds. Each round cycles stations
			// 1 to 4 with i % 4 + 1, so i=5 clicks station 2.
			for (int i = 0; i < 200 && player.getTotalStat("SORTED") < 11; i++) {
				// Checked before this round's clicks: the achievement must be absent from the
				// output while SORTED is below 10 and present from 10 on.
				Assert.Equal(player.getTotalStat("SORTED") >= 10, output.Contains("ACHIEVEMENT ACH_SORT_10"));
				if (run.hellGate.getGameState() == GameState.Idle) {
					output += run.run("click PitButton ProtoV3ClickScript");
				}
				output += run.run("click StationObj_" + (i % 4 + 1) + " ProtoV3ClickScript", "wait 2");
			}
			// Even after the eleventh sort, the achievement was logged exactly once.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "ACHIEVEMENT ACH_SORT_10"));
		}
	}
}
