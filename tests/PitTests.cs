/*
 * Drives the game through GameRun command scripts to check the pit: sinners drawn from it,
 * stations turning them into ingredients, the wash tool, heaven rewards and penalties, and the
 * choice, wanted and world events. Tests start either from GameRun.toFirstDay or from toLevel,
 * which swaps in a later level through hellGate and then plays one day's opening with startDay.
 * Assertions read both the text that "show" commands print and the model, reached through the
 * player, the Info_root script and stations looked up by slot. toWanted builds on toLevel for the
 * two wanted-sinner tests.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

// The pit: sinners, sorting to stations, washing, heaven, and the choice, wanted and world events.
public class PitTests {
	/// <summary>
	/// Path prefix of the side menu toolbar; Tool_1 is appended and held to wash, Tool_2 is
	/// appended and clicked to send the shown sinner to heaven.
	/// </summary>
	const string TOOLS = "Info_root/SideMenu_root/InfoObj/Toolbar_root/";
	/// <summary>
	/// Report button under the sinner portrait; clicking it reports the shown sinner against the
	/// wanted event.
	/// </summary>
	const string REPORT = "Info_root/SideMenu_root/InfoObj/SinnerPortrait/Report_button";

	/// <summary>
	/// Found again on every access, so it always reads the Info_root of the scene that is loaded
	/// now, including after a new day.
	/// </summary>
	static InfoRootV3Script info {
		get { return GameObject.Find("Info_root").GetComponent<InfoRootV3Script>(); }
	}

	/// <summary>
	/// Slot indexes match the StationObj_n objects the tests click, so station(2) is the station
	/// behind StationObj_2.
	/// </summary>
	static StationV3 station(int aIndex) {
		return GameObject.Find("Field_root").GetComponent<FieldRootV3Script>().getStationByIndex(aIndex);
	}

	// The first day of a later level (its unlocks), through the game's level setter: the intro, the
	// starch shop and the logo reward are passed. Without aWanted no wanted sinner is drawn.
	static GameRun toLevel(string aLevelRefId, bool aWanted = false) {
		GameRun run = GameRun.toFirstDay();
		// The level is set only after the first day is reached, so the startDay below opens a day
		// under the new level's unlocks.
		run.hellGate.setPlayerLevel(run.game.getGameData().getLevelByRefId(aLevelRefId), false);
		if (!aWanted) {
			// A sinner event cooldown of 2 holds the wanted event back on the day startDay opens;
			// toWanted passes true to leave it to the draw.
			run.game.getPlayer().setSinnerEventCooldown(2);
		}
		startDay(run);
		return run;
	}

	static void startDay(GameRun aRun) {
		// A new day opens on the starch shop, so its Continue must be clicked before anything
		// else; the talkUntil(null) call then gets past what follows it.
		aRun.hellGate.startNewDay();
		aRun.talkUntil("StarchShopObj");
		aRun.run("click StarchShopObj/StarchShopContinue_button StarchShopClickScript", "wait 5");
		aRun.talkUntil(null);
		// The logo reward does not appear every day, so it is dismissed only when its object
		// exists.
		if (GameObject.Find("LogoRewardObj") != null) {
			aRun.run("click LogoRewardContinue_button ProtoV3ClickScript", "wait 2");
		}
	}

	[Fact]
	public void pitOpensOnASinnerThatAStationTurnsIntoAnIngredient() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			// The day starts with the pit open; its button closes and opens it like the other windows.
			run.run("click PitButton ProtoV3ClickScript", "wait 1");
			Assert.Equal(GameState.Idle, run.hellGate.getGameState());
			string pit = run.run("click PitButton ProtoV3ClickScript", "wait 1", "show Info_root/SideMenu_root");
			Assert.Equal(GameState.Sort, run.hellGate.getGameState());
			SinnerV3 sinner = info.getCurrentSinner();
			Assert.Contains("SinnerName: " + sinner.getName(), pit);
			Assert.Contains("Malice/value: " + sinner.getMalice(), pit);
			Assert.Contains("Apathy/value: " + sinner.getApathy(), pit);
			Assert.NotEqual("", sinner.getDesc());
			// The same 100 to 300 range is the clamp the world event test applies to weight.
			Assert.InRange(sinner.getWeight(), 100, 300);
			run.run("click StationObj_1 ProtoV3ClickScript", "wait 1");
			// After one sinner goes to a station the pit holds 3, and the panel has already drawn
			// the next sinner.
			Assert.Equal(3, player.getPitCapacity());
			Assert.Equal(sinner.getId(), station(1).getProcessSinner().getId());
			Assert.NotEqual(sinner.getId(), info.getCurrentSinner().getId());
			// Time runs with the pit closed: the grinder turns the sinner into fries.
			string hud = run.run("click PitButton ProtoV3ClickScript", "wait 10", "show Info_root/Ingredient_root");
			Assert.False(station(1).checkHasSortedSinner());
			Assert.Contains("mainLabel-fried: 1", hud);
			// One processed sinner costs the grinder one point of durability, leaving 11.
			Assert.Equal(11, station(1).getDurability());
			// The run must have logged no errors along the way.
			Assert.Empty(EngineLoop.errors);
		}
	}

	[Fact]
	public void busyMaintainedBrokenOrUnbuiltStationsAndAnEmptyPitRefuse() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			// Station 1 takes the first sinner here, so it is busy for the clicks that follow.
			run.run("click StationObj_1 ProtoV3ClickScript", "wait 1");
			string waiting = info.getCurrentSinner().getId();
			station(2).reduceDurability(1);
			station(2).setUnderMaintenance(true);
			station(3).setDurability(0);
			// Station 10105 is added at 0, 0 and placed in slot 5, so StationObj_5 exists but
			// holds the unbuilt station.
			StationV3 unbuilt = player.addStation(run.game.getGameData().getStationByRefId("10105"), 0f, 0f);
			run.hellGate.placeStationInSlot(unbuilt.getId(), 5, "TUTORIAL");
			run.run("click StationObj_1 ProtoV3ClickScript", "click StationObj_2 ProtoV3ClickScript",
				"click StationObj_3 ProtoV3ClickScript", "click StationObj_5 ProtoV3ClickScript", "wait 1");
			// None of the four clicks took the waiting sinner: it is still the current one and the
			// pit count stays at 3.
			Assert.Equal(waiting, info.getCurrentSinner().getId());
			Assert.Equal(3, player.getPitCapacity());
			Assert.False(station(2).checkHasSortedSinner() || station(3).checkHasSortedSinner() || unbuilt.checkHasSortedSinner());
			// Ready stations take the rest; the empty pit closes and its button is refused.
			station(2).setUnderMaintenance(false);
			station(3).resetDurability();
			run.run("click StationObj_2 ProtoV3ClickScript", "click StationObj_3 ProtoV3ClickScript", "click StationObj_4 ProtoV3ClickScript");
			// Stations 2, 3 and 4 each take one sinner, so the count goes 3, 2, 1, 0, and an empty
			// pit switches the state back to Idle.
			Assert.Equal(0, player.getPitCapacity());
			Assert.Equal(GameState.Idle, run.hellGate.getGameState());
			run.run("click PitButton ProtoV3ClickScript");
			Assert.Equal(GameState.Idle, run.hellGate.getGameState());
			// With the pit emptied, the info panel is left waiting for a new sinner.
			Assert.True(info.checkIsNewSinner());
		}
	}

	[Fact]
	public void stationResultsFollowTheStatBandsAndMaintenance() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			// Gary's malice 70 is the foot of the grinder's top band (40-100 over LOW, MID, HIGH).
			info.showSinnerInfo("9001");
			run.run("click StationObj_1 ProtoV3ClickScript", "wait 1");
			// Prue's apathy 10 fits no result of the couch crusher ("999").
			info.showSinnerInfo("9002");
			run.run("click StationObj_4 ProtoV3ClickScript", "wait 1");
			// Station 2 is worn by two points before maintenance starts, so the ten seconds below
			// can be checked to mend it fully.
			station(2).reduceDurability(2);
			station(2).setUnderMaintenance(true);
			run.run("click PitButton ProtoV3ClickScript", "wait 10");
			// The grinder gives Gary exactly one Mid 30101 and no High one.
			Assert.Equal(1, player.getPlayerIngredientCount("30101", IngredientQuality.Mid));
			Assert.Equal(0, player.getPlayerIngredientCount("30101", IngredientQuality.High));
			// Prue's sinner still leaves the couch crusher, but without any 30104 of quality None.
			Assert.False(station(4).checkHasSortedSinner());
			Assert.Equal(0, player.getPlayerIngredientCount("30104", IngredientQuality.None));
			// Maintenance ("998") mends one point a turn and ends at full durability.
			Assert.False(station(2).checkUnderMaintenance());
			Assert.Equal(station(2).getMaxDurability(), station(2).getDurability());
		}
	}

	[Fact]
	public void holdingTheWashToolLowersDirtFasterWithTheWashingUpgrade() {
		using (GameRun run = toLevel("106")) {
			PlayerV3 player = run.game.getPlayer();
			info.showSinnerInfo("9005");
			// Sinner 9005 starts at 0.9 dirt, the base both measurements subtract from.
			Assert.Equal(0.9f, info.getCurrentSinner().getDirt(), 3);
			// The tool is held for one second; the drop in dirt over that hold is the washing
			// rate.
			run.run("press " + TOOLS + "Tool_1", "wait 1", "release " + TOOLS + "Tool_1");
			float plain = 0.9f - info.getCurrentSinner().getDirt();
			// The game reports paused once the hold is over.
			Assert.True(run.hellGate.isPaused());
			player.addUpgrade(run.game.getGameData().getUpgradeByRefId("U7042"));
			// Showing 9005 again puts its dirt back at 0.9, so the upgraded hold is measured from
			// the same start.
			info.showSinnerInfo("9005");
			run.run("press " + TOOLS + "Tool_1", "wait 1", "release " + TOOLS + "Tool_1");
			float upgraded = 0.9f - info.getCurrentSinner().getDirt();
			// Half a unit of dirt a second, half again with the upgrade (a tick more or less).
			Assert.InRange(plain, 0.45f, 0.55f);
			// At 0.5 a second the plain hold removes about 0.5; half again gives about 0.75, a
			// ratio of 1.5 inside 1.3 to 1.7.
			Assert.InRange(upgraded / plain, 1.3f, 1.7f);
		}
	}

	[Fact]
	public void heavenRewardsASinnerUpTo200AndPenalisesAHeavierOne() {
		using (GameRun run = toLevel("103")) {
			PlayerV3 player = run.game.getPlayer();
			int favor = player.getFavor();
			// Level 3, stage 1: base (3 * 15 + 1) * 0.5 = 23; reward 23^1.45 - 60, penalty 23^1.35 - 50.
			info.showSinnerInfo("9001");
			string reward = run.run("click " + TOOLS + "Tool_2 ProtoV3ClickScript", "wait 1", "show RewardObj");
			Assert.Contains("Reward_title: Reward", reward);
			// 23^1.45 is about 94.3; less 60 that is 34.3, shown and paid as 34.
			Assert.Contains("RewardStarch_label: 34", reward);
			Assert.Equal(favor + 34, player.getFavor());
			run.run("click RewardObj/Reward_bg/RewardContinue_button ProtoV3ClickScript", "wait 2");
			// Continue on the reward returns the game to sorting.
			Assert.Equal(GameState.Sort, run.hellGate.getGameState());
			info.showSinnerInfo("9101");
			string penalty = run.run("click " + TOOLS + "Tool_2 ProtoV3ClickScript", "wait 1", "show PenaltyObj");
			// 23^1.35 is about 68.9; less 50 that is 18.9, taken as 18, so the fraction is dropped
			// and not rounded up.
			Assert.Contains("RewardStarch_label: -18", penalty);
			Assert.Contains("Reward_desc: Heaven does not want this one. Favor lost.", penalty);
			Assert.Equal(favor + 34 - 18, player.getFavor());
			// Each sinner sent up leaves the pit, which holds 2 after these two.
			Assert.Equal(2, player.getPitCapacity());
			// A penalty above the favor held takes it to 0.
			player.setFavor(10);
			run.run("click PenaltyObj/Reward_bg/RewardContinue_button ProtoV3ClickScript", "wait 2");
			info.showSinnerInfo("9101");
			run.run("click " + TOOLS + "Tool_2 ProtoV3ClickScript", "wait 1");
			// With favor at 10 an 18 penalty would go below zero, so favor stops at 0.
			Assert.Equal(0, player.getFavor());
		}
	}

	[Fact]
	public void choiceEventOnOpeningThePitLeavesItsEffect() {
		using (GameRun run = toLevel("105")) {
			PlayerV3 player = run.game.getPlayer();
			// An effect already held stays beside the new one.
			Hashtable held = new Hashtable() { { "type", "STATION_QUALITY_UP" }, { "mult", "0" }, { "count", "5" } };
			// The held effect goes on the range and on all five stations, six effects in all
			// before the event.
			player.getFacilityByFacilityType(FacilityType.Range).addChoiceEventEffect(held);
			for (int i = 1; i <= 5; i++) {
				station(i).addChoiceEventEffect(held);
			}
			// Clicking station 1 here brings up the choice event instead of sorting, and the state
			// switches to Choice.
			string choice = run.run("click StationObj_1 ProtoV3ClickScript", "wait 1", "show ChoiceEventObj");
			Assert.Equal(GameState.Choice, run.hellGate.getGameState());
			Assert.Contains("Choice2_button: No", choice);
			string result = run.run("click ChoiceEventObj/ChoiceEvent_choice/Choice2_button ProtoV3ClickScript", "wait 1", "show ChoiceEventObj/ChoiceEvent_result");
			Assert.Contains("ChoiceEvent_title: Result", result);
			int effects = player.getFacilityByFacilityType(FacilityType.Range).getChoiceEventEffectList().Count
				+ player.getFacilityByFacilityType(FacilityType.Laboratory).getChoiceEventEffectList().Count;
			Assert.Contains(held, player.getFacilityByFacilityType(FacilityType.Range).getChoiceEventEffectList());
			for (int i = 1; i <= 5; i++) {
				Assert.Contains(held, station(i).getChoiceEventEffectList());
				effects += station(i).getChoiceEventEffectList().Count;
				// Each station the effect lands on is named in its own line.
				if (station(i).getChoiceEventEffectList().Count > 1) {
					// Only a station holding more than the held effect got the new one, so only
					// those need a line in the result.
					Assert.Contains(station(i).getName() + ":", result);
				}
			}
			// Six of the counted effects are the held ones, so a count above 6 means the No choice
			// added at least one; the result text is the failure message.
			Assert.True(effects > 6, result);
			run.run("click ChoiceEventObj/ChoiceEvent_result/ChoiceContinue_button ProtoV3ClickScript", "wait 1");
			Assert.Null(GameObject.Find("ChoiceEventObj"));
			Assert.Equal(GameState.Sort, run.hellGate.getGameState());
			Assert.Empty(EngineLoop.errors);
		}
	}

	// The wanted sinner shows up as the second sinner of the day.
	static GameRun toWanted() {
		// True lets the wanted event be drawn on the opened day.
		GameRun run = toLevel("104", true);
		PlayerV3 player = run.game.getPlayer();
		// The drawn event, its sinner and its deity are passed back unchanged; only the last
		// argument is set.
		player.setCurrSinnerEvent(player.getCurrSinnerEvent(), player.getEventSinner(), player.getSinnerEventDeity(), 2);
		return run;
	}

	[Fact]
	public void wantedSinnerReportedPaysTheRewardsAndEndsTheEvent() {
		using (GameRun run = toWanted()) {
			PlayerV3 player = run.game.getPlayer();
			SinnerEvent wanted = player.getCurrSinnerEvent();
			Assert.Contains("banner: WANTED", run.run("show SinnerEventObj"));
			// Station 1 takes the day's first sinner, which brings up the next one, the wanted
			// sinner.
			run.run("click SinnerEventObj/SinnerEvent_button ProtoV3ClickScript", "wait 2", "click StationObj_1 ProtoV3ClickScript", "wait 1");
			Assert.Equal(player.getEventSinner().getId(), info.getCurrentSinner().getId());
			string popup = run.run("click " + REPORT + " ProtoV3ClickScript", "wait 1", "show WantedResultObj");
			Assert.Contains("Reward_title: Reward", popup);
			Assert.Contains("Reward_desc: " + wanted.getSinnerEventResult(), popup);
			Assert.True(player.getStarch() > 0);
			// Once resolved, the current event's ref id is empty, so the event no longer runs.
			Assert.Equal("", player.getCurrSinnerEvent().getSinnerEventRefId());
			run.run("click WantedResultObj/Result_bg/WantedResultContinue_button ProtoV3ClickScript", "wait 2");
			Assert.Equal(GameState.Sort, run.hellGate.getGameState());
		}
	}

	[Fact]
	public void reportingAnotherSinnerCostsTheEventPenalty() {
		using (GameRun run = toWanted()) {
			PlayerV3 player = run.game.getPlayer();
			int favor = player.getFavor();
			int penalty = player.getCurrSinnerEvent().getPenaltyFavor();
			run.run("click SinnerEventObj/SinnerEvent_button ProtoV3ClickScript", "wait 2");
			// No sinner is sorted first, so the one shown is not the wanted sinner.
			Assert.NotEqual(player.getEventSinner().getId(), info.getCurrentSinner().getId());
			string popup = run.run("click " + REPORT + " ProtoV3ClickScript", "wait 1", "show WantedResultObj");
			Assert.Contains("Reward_title: Penalty", popup);
			Assert.Contains("Reward_desc: Wrong sinner reported. The god is displeased.", popup);
			Assert.Equal(favor - penalty, player.getFavor());
			// A wrong report pays no starch: the balance is still 0.
			Assert.Equal(0, player.getStarch());
			Assert.Equal("", player.getCurrSinnerEvent().getSinnerEventRefId());
		}
	}

	[Fact]
	public void worldEventStartsWhenUnlockedAfterItsCooldownAndScalesNewSinners() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			Assert.Null(player.getCurrWorldEvent());
			run.hellGate.setPlayerLevel(run.game.getGameData().getLevelByRefId("104"), false);
			// A sinner event cooldown of 9 keeps the wanted event out of the two days below.
			player.setSinnerEventCooldown(9);
			player.setWorldEventCooldown(2);
			startDay(run);
			// With a world cooldown of 2 the first new day does not start the event; the second
			// one does.
			Assert.Null(player.getCurrWorldEvent());
			startDay(run);
			WorldEvent world = player.getCurrWorldEvent();
			Assert.NotNull(world);
			string hud = run.run("show Panel_HellFieldProtoV3/worldEventHud");
			Assert.Contains("WorldEvent_label: " + world.getWorldEventTitle(), hud);
			Assert.Contains("WorldEventPopup_label: " + world.getWorldEventText(), hud);
			Assert.Contains("WorldEventPopup_duration: Lasts " + world.getEffectDuration() + " days", hud);
			// The multipliers show as whole percentages.
			Assert.Matches(@"EffectStat1_label: [+-]\d+%", hud);
			// The same roll with and without the event: each stat grows by its multiplier.
			UnityEngine.Random.InitState(5);
			// Seeding with 5 before each call gives both sinners the same roll, so any difference
			// comes from the event alone.
			SinnerV3 scaled = info.generateSinner("");
			player.setCurrWorldEvent(null);
			UnityEngine.Random.InitState(5);
			SinnerV3 plain = info.generateSinner("");
			// For example, malice 50 with a multiplier of 0.2 gives 50 + 10 = 60; stats are
			// clamped to 0 to 100, weight to 100 to 300.
			Assert.Equal(Mathf.Clamp(plain.getMalice() + Mathf.RoundToInt(world.getStatMultByType(WorldStatMult.Malice) * plain.getMalice()), 0, 100), scaled.getMalice());
			Assert.Equal(Mathf.Clamp(plain.getPride() + Mathf.RoundToInt(world.getStatMultByType(WorldStatMult.Pride) * plain.getPride()), 0, 100), scaled.getPride());
			Assert.Equal(Mathf.Clamp(plain.getGreed() + Mathf.RoundToInt(world.getStatMultByType(WorldStatMult.Greed) * plain.getGreed()), 0, 100), scaled.getGreed());
			Assert.Equal(Mathf.Clamp(plain.getWeight() + Mathf.RoundToInt(world.getStatMultByType(WorldStatMult.Weight) * plain.getWeight()), 100, 300), scaled.getWeight());
			// Apathy is not checked on its own, but it is counted in the sums, which must differ.
			Assert.NotEqual(plain.getMalice() + plain.getPride() + plain.getGreed() + plain.getApathy(), scaled.getMalice() + scaled.getPride() + scaled.getGreed() + scaled.getApathy());
		}
	}
}
