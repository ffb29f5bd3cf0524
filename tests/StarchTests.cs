using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StarchTests {
	static void log(string s) { System.IO.File.AppendAllText("/tmp/starchlog/log" + System.Diagnostics.Process.GetCurrentProcess().Id + ".txt", s + "\n"); }
	const string D = "LogoDesignObj/Logo_root/Logo_bg/";

	const string SLIDES = "ShowdownObj/slideRoot/";

	// Plays the running showdown to its end as a player would: the second catchphrase, the
	// selected dish each round, Space to go on, and the bat-pig hit while it faces the opponent
	// until aLunchHits / aDinnerHits hits are made. Returns the hits made in each round.
	static int[] playShowdown(GameRun run, int aLunchHits, int aDinnerHits) {
		int[] hits = new int[2];
		int round = -1;
		for (int step = 0; step < 4000 && GameObject.Find("ShowdownObj") != null; step++) {
			GameObject phrase = GameObject.Find("ShowdownObj/playerPosTween/PlayerText_bg/Catchphrase_2");
			GameObject select = GameObject.Find(SLIDES + "slideSelection(Clone)/Info_bg/ShowdownSelect_button");
			GameObject pig = GameObject.Find(SLIDES + "slideDishes(Clone)/Minigame_model");
			bool typing = GameObject.Find("ShowdownObj").GetComponent<CookingShowdownScript>().emceeLabel.text.Contains("[00]");
			if (phrase != null && !typing) {
				run.run("wait 0.2", "click ShowdownObj/playerPosTween/PlayerText_bg/Catchphrase_2 ShowdownClickScript");
			} else if (select != null && !typing) {
				round++;
				log(run.run("wait 0.2", "show " + SLIDES + "slideSelection(Clone)/Info_bg"));
				run.run("click " + SLIDES + "slideSelection(Clone)/Info_bg/ShowdownSelect_button ShowdownClickScript");
			} else if (pig != null && round >= 0 && round < 2 && hits[round] < (round == 0 ? aLunchHits : aDinnerHits) && isFacingOpponent(pig)) {
				// A hit sends the pig off towards the opponent.
				TweenPosition flight = pig.GetComponent<TweenPosition>();
				float before = flight.from.x;
				run.run("click " + SLIDES + "slideDishes(Clone)/Minigame_model ShowdownClickScript", "wait 0.05");
				if (flight.from.x > 1000f && before <= 1000f) {
					hits[round]++;
				}
			} else if (step % 10 == 0) {
				log(run.run("key Space", "show ShowdownObj/emceeLabel"));
			} else {
				run.run("wait 0.05");
			}
		}
		return hits;
	}

	static bool isFacingOpponent(GameObject aPig) {
		float yaw = aPig.GetComponentInChildren<TweenRotation>().transform.localRotation.eulerAngles.y;
		return yaw >= 150f && yaw <= 180f;
	}

	[Fact]
	public void explore3() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			HellGateV3ProtoController hg = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();
			System.IO.StringWriter err = new System.IO.StringWriter(); Console.SetError(err);
			hg.setPlayerLevel(run.game.getGameData().getLevelByRefId("106"), true);
			hg.startNewDay();
			log(run.run("wait 10"));
			run.talkUntil("StarchShopObj");
			log(run.run("click StarchShopObj/StarchShopContinue_button StarchShopClickScript", "wait 3"));
			run.talkUntil(null);
			log(run.run("wait 3", "click SinnerEventObj/SinnerEvent_button ProtoV3ClickScript", "wait 2", "click Info_root/AddFavor_button ProtoV3ClickScript", "click Info_root/AddIng_button ProtoV3ClickScript", "key C", "wait 60", "show ResultObj"));
			log("STATE " + hg.getGameState() + " cycle " + player.getCurrentCycle() + " favor " + player.getFavor());
			log(run.run("click ResultCompleteObjective_button ProtoV3ClickScript", "wait 3", "show ResultObj", "click ResultObj/Reward_bg/RewardContinue_button ProtoV3ClickScript", "wait 5"));
			run.talkUntil(null);
			log(run.run("wait 5", "show ShowdownObj"));
			int[] hits = playShowdown(run, 2, 2);
			log("HITS " + hits[0] + " " + hits[1] + " starch " + player.getStarch());
			log(run.run("wait 3", "show"));
			log("STATE " + hg.getGameState());
			log(err.ToString());
			foreach (Exception e in EngineLoop.errors) log("ERR " + e);
		}
	}

	//[Fact]
	public void explore2() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			HellGateV3ProtoController hg = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();
			hg.setPlayerLevel(run.game.getGameData().getLevelByRefId("102"), true);
			hg.startNewDay();
			System.IO.StringWriter err = new System.IO.StringWriter(); Console.SetError(err);
			log(run.run("wait 10"));
			log("STATE " + hg.getGameState() + " " + (GameObject.Find("CameraTargetDialogue") != null));
			run.talkUntil("Panel_StartInputPopup");
			log(run.run("send Panel_StartInputPopup ProcessConfirmation", "wait 2"));
			run.talkUntil("StarchShopObj");
			log(run.run("wait 2", "show StarchShopObj"));
			log(run.run("click StarchShopObj/tabRoot/Tab_4 StarchShopClickScript", "show StarchShopObj/pageRoot"));
			log("STARCH " + player.getStarch());
			player.addStarch(60, false);
			log(run.run("click StarchShopObj/pageRoot/ShopItem_0/Buy_button StarchShopClickScript", "show StarchShopObj"));
			log("STARCH " + player.getStarch());
			log(run.run("click StarchShopObj/pageRoot/ShopItem_0/Buy_button StarchShopClickScript", "show StarchShopObj"));
			log(run.run("click StarchShopObj/StarchShopContinue_button StarchShopClickScript", "wait 5", "show Info_root"));
			log("STATE " + hg.getGameState());
			log(err.ToString());
			foreach (Exception e in EngineLoop.errors) log("ERR " + e);
		}
	}

	//[Fact]
	public void explore() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			log(run.run("click Info_root/ChapterInfo_root/ChapterPanel ProtoV3ClickScript", "wait 2",
				"click ProgressionObj/Progression_root/ShopName_label/Progression_banner/Progression_logoCanvas ProtoV3ClickScript", "wait 1",
				"click " + D + "LogoItems_root/LogoItem_3 LogoDesignClickScript"));
			GameObject canvas = GameObject.Find(D + "canvas_root/logoCanvas");
			foreach (Transform t in canvas.GetComponentsInChildren<Transform>()) log("child " + Runner.pathOf(t) + " " + t.localPosition + " " + t.localEulerAngles);
			log(run.run("click " + D + "LogoTools_root/ColorPicker/colorSelect_2 LogoDesignClickScript", "click " + D + "LogoTools_root/rotateRight_button LogoDesignClickScript"));
			foreach (Transform t in canvas.GetComponentsInChildren<Transform>()) log("child " + Runner.pathOf(t) + " " + t.localPosition + " " + t.localEulerAngles);
			log(run.run("press " + D + "canvas_root/logoCanvas/LogoPlacedItem_1", "drag " + D + "canvas_root/logoCanvas/LogoPlacedItem_1 1000 560", "release " + D + "canvas_root/logoCanvas/LogoPlacedItem_1"));
			foreach (Transform t in canvas.GetComponentsInChildren<Transform>()) log("child " + Runner.pathOf(t) + " " + t.localPosition + " " + t.localEulerAngles);
			log(run.run("click " + D + "LogoItems_root/LogoItem_1 LogoDesignClickScript", "type " + D + "canvas_root/logoCanvas/LogoPlacedText_2 Hot Pot", "click " + D + "LogoSave_button LogoDesignClickScript", "wait 1"));
			foreach (string s in player.getLogoDesign()) log("design " + s);
			foreach (Exception e in EngineLoop.errors) log("ERR " + e);
		}
	}
}
