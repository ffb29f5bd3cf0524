using System.Globalization;
using UnityEngine;
using Xunit;

// Between days and the ending: the starch shop, the progression view, the logo
// designer and the cooking showdown, and the rules they rest on.
public class StarchTests {
	const string SHOP = "StarchShopObj/";
	const string LOGO = "LogoDesignObj/Logo_root/Logo_bg/";
	const string CANVAS = LOGO + "canvas_root/logoCanvas";
	const string SLIDES = "ShowdownObj/slideRoot/";

	// The first day of the last level ("106", which ends in showdown "1"), set through the game's
	// level setter on the running first day: the day start goes through the level intro to the
	// starch shop.
	static GameRun toLastLevelShop() {
		GameRun run = GameRun.toFirstDay();
		run.hellGate.setPlayerLevel(run.game.getGameData().getLevelByRefId("106"), true);
		run.hellGate.startNewDay();
		run.talkUntil("StarchShopObj");
		return run;
	}

	// From the shop: the day of the last level with its objective met and 5 of every ingredient in
	// every quality (the debug buttons), run out to its result; completing the objective ends the
	// last stage, and the level's showdown starts.
	static GameRun toShowdown() {
		GameRun run = toLastLevelShop();
		run.run("click " + SHOP + "StarchShopContinue_button StarchShopClickScript", "wait 3");
		run.talkUntil(null);
		run.run("wait 3", "click SinnerEventObj/SinnerEvent_button ProtoV3ClickScript", "wait 2",
			"click Info_root/AddFavor_button ProtoV3ClickScript", "click Info_root/AddIng_button ProtoV3ClickScript", "key C", "wait 60",
			"click ResultCompleteObjective_button ProtoV3ClickScript", "wait 3", "click ResultObj/Reward_bg/RewardContinue_button ProtoV3ClickScript", "wait 5");
		run.talkUntil("ShowdownObj");
		return run;
	}

	// Plays the running showdown to its end as a player would: the second catchphrase, recipe
	// aLunchItem and aDinnerItem of the list (their best qualities are picked for them; at lunch
	// the first two are stepped aLunchQualitySteps times), Space to go on, and the bat-pig hit
	// while it faces the opponent until aLunchHits / aDinnerHits hits. Choices wait for the
	// emcee's line to end. Returns what the show printed, with the judges' final scores.
	static string playShowdown(GameRun run, int aLunchItem, int aDinnerItem, int aLunchHits, int aDinnerHits, int aLunchQualitySteps = 0) {
		string shown = string.Empty;
		int[] hits = new int[2];
		int round = -1;
		for (int step = 0; step < 3000 && GameObject.Find("ShowdownObj") != null; step++) {
			bool typing = GameObject.Find("ShowdownObj").GetComponent<CookingShowdownScript>().emceeLabel.text.Contains("[00]");
			GameObject pig = GameObject.Find(SLIDES + "slideDishes(Clone)/Minigame_model");
			if (!typing && GameObject.Find("ShowdownObj/playerPosTween/PlayerText_bg/Catchphrase_2") != null) {
				run.run("wait 0.2", "click ShowdownObj/playerPosTween/PlayerText_bg/Catchphrase_2 ShowdownClickScript");
			} else if (!typing && GameObject.Find(SLIDES + "slideSelection(Clone)/Info_bg/ShowdownSelect_button") != null) {
				round++;
				string selection = SLIDES + "slideSelection(Clone)/";
				run.run("wait 0.2", "click " + selection + "ShowdownList_root/ShowdownItem_" + (round == 0 ? aLunchItem : aDinnerItem) + " ShowdownClickScript");
				for (int i = 0; round == 0 && i < aLunchQualitySteps; i++) {
					run.run("click " + selection + "Info_bg/Ingredient_root/QualitySelect_root/PrimaryQuality_1 ShowdownClickScript",
						"click " + selection + "Info_bg/Ingredient_root/QualitySelect_root/PrimaryQuality_2 ShowdownClickScript");
				}
				shown += run.run("show " + selection + "Info_bg", "click " + selection + "Info_bg/ShowdownSelect_button ShowdownClickScript");
			} else if (pig != null && round >= 0 && round < 2 && hits[round] < (round == 0 ? aLunchHits : aDinnerHits) && facesOpponent(pig)) {
				// A hit sends the pig off towards the opponent.
				TweenPosition flight = pig.GetComponent<TweenPosition>();
				float before = flight.from.x;
				run.run("click " + SLIDES + "slideDishes(Clone)/Minigame_model ShowdownClickScript", "wait 0.05");
				if (flight.from.x > 1000f && before <= 1000f) {
					hits[round]++;
				}
			} else if (step % 10 == 0) {
				// While the prompt shows, the judges' scores are final (during a roll it is off).
				if (GameObject.Find("ShowdownObj").GetComponent<CookingShowdownScript>().continueLabel.text != string.Empty) {
					shown += "judges";
					for (int i = 1; i <= 3; i++) {
						shown += " " + GameObject.Find("ShowdownObj/judgeRoot/JudgeScore_" + i).GetComponent<UILabel>().text;
					}
					shown += "\n";
				}
				shown += run.run("key Space", "show ShowdownObj/emceeLabel", "show " + SLIDES);
			} else {
				run.run("wait 0.05");
			}
		}
		Assert.Equal(new int[] { aLunchHits, aDinnerHits }, hits);
		return shown;
	}

	// Goes through the running cutscene: Space, and its choices once.
	static void talkToEnd(GameRun run) {
		run.talkUntil("CameraTargetDialogue");
		run.talkUntil(null);
	}

	static bool facesOpponent(GameObject aPig) {
		float yaw = aPig.GetComponentInChildren<TweenRotation>().transform.localRotation.eulerAngles.y;
		return yaw >= 150f && yaw <= 180f;
	}

	// The logo designer, opened from the progression view.
	static void openLogoDesigner(GameRun run) {
		run.run("click Info_root/ChapterInfo_root/ChapterPanel ProtoV3ClickScript", "wait 1",
			"click ProgressionObj/Progression_root/ShopName_label/Progression_banner/Progression_logoCanvas ProtoV3ClickScript", "wait 1");
	}

	// At a day start after the unlock the shop opens on its first tab; tabs and pages change
	// the items shown; a selected item is bought for its price; continue goes back to the day.
	[Fact]
	public void starchShopOpensAtDayStartSellsByTabAndPageAndContinuesTheDay() {
		using (GameRun run = toLastLevelShop()) {
			PlayerV3 player = run.game.getPlayer();
			string shop = run.run("show StarchShopObj");
			Assert.Contains("tabRoot/Tab_4: Logo items", shop);
			Assert.Contains("pageRoot/ShopItem_0/ShopItem_name: Turbo Grease", shop);
			Assert.Contains("pageNumLabel: 1/2", shop);
			Assert.Equal(GameState.StarchShop, run.hellGate.getGameState());

			run.run("click Info_root/AddFavor_button ProtoV3ClickScript");
			Assert.Contains("pageRoot/ShopItem_1/ShopItem_name: Halo", run.run("click " + SHOP + "tabRoot/Tab_4 StarchShopClickScript", "show " + SHOP + "pageRoot"));
			run.run("click " + SHOP + "tabRoot/Tab_1 StarchShopClickScript");
			string page2 = run.run("click " + SHOP + "ShopNext_button StarchShopClickScript", "show " + SHOP + "pageRoot");
			Assert.Contains("ShopItem_0/ShopItem_name: Bone Gears", page2);
			Assert.DoesNotContain("ShopItem_1/ShopItem_name", page2);
			run.run("click " + SHOP + "pageRoot/ShopItem_0 StarchShopClickScript", "click " + SHOP + "pageRoot/ShopItem_0/Buy_button StarchShopClickScript");
			Assert.Equal(4975, player.getStarch());
			Assert.Equal(1, run.game.getGameData().getStarchItemByRefId("6004").getOwnCount());
			Assert.Contains("ShopItem_imageBg/ShopItem_ownedBg: 1", run.run("show " + SHOP + "pageRoot/ShopItem_0"));
			// A slot left empty on the page before shows the logo part's own price.
			Assert.Contains("ShopItem_1/Buy_button/Buy_label: 80 $", run.run("click " + SHOP + "tabRoot/Tab_4 StarchShopClickScript", "show " + SHOP + "pageRoot"));

			run.run("click " + SHOP + "StarchShopContinue_button StarchShopClickScript", "wait 2");
			Assert.Null(GameObject.Find("StarchShopObj"));
			Assert.NotEqual(GameState.StarchShop, run.hellGate.getGameState());
			Assert.Empty(EngineLoop.errors);
		}
	}

	// The chapter panel shows the progression figures; its logo opens the designer.
	[Fact]
	public void chapterPanelShowsProgressionAndOpensTheLogoDesigner() {
		using (GameRun run = GameRun.toFirstDay()) {
			string view = run.run("click Info_root/ChapterInfo_root/ChapterPanel ProtoV3ClickScript", "wait 2", "show ProgressionObj");
			Assert.Equal(GameState.Progression, run.hellGate.getGameState());
			Assert.Contains("Progression_label: Circle I - Part 1", view);
			Assert.Contains("LevelProg_label: 0%", view);
			Assert.Contains("GameProg_label: 0%", view);
			// 4 of the 7 recipes are learned at the first day.
			Assert.Contains("ResearchProg_label: 57%", view);
			Assert.Contains("Starch_label: 0", view);

			run.run("click ProgressionObj/Progression_root/ShopName_label/Progression_banner/Progression_logoCanvas ProtoV3ClickScript", "wait 1");
			Assert.NotNull(GameObject.Find("LogoDesignObj"));
			Assert.Equal(GameState.Logo, run.hellGate.getGameState());
			run.run("key Escape", "wait 1", "click ProgressionObj/Progression_root/Progression_close ProtoV3ClickScript", "wait 1");
			Assert.Null(GameObject.Find("LogoDesignObj"));
			Assert.Null(GameObject.Find("ProgressionObj"));
			Assert.Empty(EngineLoop.errors);
		}
	}

	// A part and a text are placed, coloured, rotated, scaled, moved and deleted; a text the
	// check refuses blocks the save; the saved design reloads on revert; Esc closes.
	[Fact]
	public void logoDesignerPlacesEditsSavesRevertsAndCloses() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			openLogoDesigner(run);
			run.run("click " + LOGO + "LogoItems_root/LogoItem_3 LogoDesignClickScript",
				"click " + LOGO + "LogoTools_root/ColorPicker/colorSelect_2 LogoDesignClickScript",
				"click " + LOGO + "LogoTools_root/rotateRight_button LogoDesignClickScript",
				"type " + LOGO + "LogoTools_root/ScaleSlider_root/ScaleSlider 1", "drag " + LOGO + "LogoTools_root/ScaleSlider_root/ScaleSlider 0 0",
				"press " + CANVAS + "/LogoPlacedItem_1", "drag " + CANVAS + "/LogoPlacedItem_1 1000 560", "release " + CANVAS + "/LogoPlacedItem_1",
				"click " + LOGO + "LogoItems_root/LogoItem_4 LogoDesignClickScript",
				"rclick " + CANVAS + "/LogoPlacedItem_2 LogoDesignClickScript",
				"click " + LOGO + "LogoItems_root/LogoItem_1 LogoDesignClickScript",
				"type " + CANVAS + "/LogoPlacedText_3 Hot#Pot");
			Assert.Contains("itemLimitText: 2/4", run.run("click " + LOGO + "LogoSave_button LogoDesignClickScript", "show " + LOGO));
			Assert.False(GameObject.Find(LOGO + "LogoSave_button").GetComponent<UIButton>().isEnabled);
			Assert.Empty(player.getLogoDesign().FindAll(s => s.StartsWith("image")));

			// Saved on a system that writes decimals with a comma.
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			run.run("type " + CANVAS + "/LogoPlacedText_3 Hot Pot", "click " + CANVAS + "/LogoPlacedText_3 LogoDesignClickScript",
				"click " + LOGO + "LogoSave_button LogoDesignClickScript", "wait 1");
			CultureInfo.CurrentCulture = culture;
			Assert.Null(GameObject.Find("LogoDesignObj"));
			string[] image = player.getLogoDesign().Find(s => s.StartsWith("image~logo-pan~")).Split('~')[2].Split('#');
			// Moved off the centre, turned 45 degrees right, at the largest scale, in red.
			Assert.True(float.Parse(image[0]) > 0f && float.Parse(image[1]) > 0f);
			Assert.Equal(new string[] { "315", "2", "1", "0", "0" }, new string[] { image[2], image[3], image[4], image[5], image[6] });
			Assert.Contains("text~Hot Pot#Font~0#0#0#1.25#1#1#1", player.getLogoDesign());
			// The HUD's chapter panel shows the saved logo.
			Assert.Contains("Chapter_logoCanvas/LogoPlacedText_2_Chapter_logoCanvas: Hot Pot", run.run("show Info_root/ChapterInfo_root/ChapterPanel/ChapterIcon/Chapter_logoCanvas"));

			openLogoDesigner(run);
			run.run("rclick " + CANVAS + "/LogoPlacedItem_1_logoCanvas LogoDesignClickScript");
			Assert.Contains("itemLimitText: 2/4", run.run("click " + LOGO + "LogoRevert_button LogoDesignClickScript", "show " + LOGO));
			run.run("key Escape", "wait 1");
			Assert.Null(GameObject.Find("LogoDesignObj"));
			Assert.Equal(3, player.getLogoDesign().Count);
			Assert.Empty(EngineLoop.errors);
		}
	}

	// The last level's end starts the showdown; a well cooked show (best dishes, five hits a
	// round) is won: the starch cheque and the showdown's logo part, then cutscene set 30 and the
	// credits.
	[Fact]
	public void showdownAtTheLastLevelEndIsWonForStarchAndALogoThenTheCredits() {
		using (GameRun run = toShowdown()) {
			PlayerV3 player = run.game.getPlayer();
			int starch = player.getStarch();
			string show = playShowdown(run, 2, 3, 5, 5);
			Assert.Contains("Spud wins the showdown!", show);
			Assert.Contains("Cheque_starch: 200 $", show);
			Assert.Equal(starch + 200, player.getStarch());
			Assert.True(player.CheckOwnLogoPart(run.game.getGameData().getLogoPartByRefId("LP301")));
			Assert.Equal(1, player.getTotalStat("SHOWDOWN_WIN"));
			// Cutscene set 30 plays; its end shows the credits.
			talkToEnd(run);
			Assert.NotNull(GameObject.Find("Panel_Credits"));
			Assert.Empty(EngineLoop.errors);
		}
	}

	// Rules of the showdown's scores: each judge gives ceil(score * (1 + meal bonus + taste) / 17)
	// (at most 10), the score set by the recipe's range and the qualities; the opponent's round
	// sums to its cutoff less the hits; equal totals are the player's win.
	[Fact]
	public void showdownJudgesScoreByRecipeQualityMealAndTasteAndADrawIsWon() {
		using (GameRun run = toShowdown()) {
			string show = playShowdown(run, 2, 3, 2, 2);
			// Lunch, Vanity Fries (34 at High, a lunch dish): Mammon and Lilith like one of its
			// ingredients (+0.2 each), Belphegor neither: 4, 4, 3 = 11 against 12 - 2 hits.
			Assert.Contains("Info_bg/Name_base/DishName: Vanity Fries", show);
			Assert.Contains("judges 4 4 3", show);
			// Dinner, Greed Porridge (38, a dinner dish): Mammon's dinner taste dislikes its grain
			// (-0.1): 3, 4, 4 = 11 against 14 - 2 hits.
			Assert.Contains("Info_bg/Name_base/DishName: Greed Porridge", show);
			Assert.Contains("judges 3 4 4", show);
			// 22 to 22: the draw goes to the player, shown one point ahead.
			Assert.Contains("PlayerScore_root/Score: 23", show);
			Assert.Contains("OpponentScore_root/Score: 22", show);
			Assert.Contains("Spud wins the showdown!", show);
			Assert.Equal(1, run.game.getPlayer().getTotalStat("SHOWDOWN_WIN"));
		}
	}

	// Lower qualities score lower; a lost showdown pays nothing: cutscene set 31, then game over.
	[Fact]
	public void showdownLostWithLowQualitiesAndNoHitsPaysNothingAndEndsInGameOver() {
		using (GameRun run = toShowdown()) {
			PlayerV3 player = run.game.getPlayer();
			int starch = player.getStarch();
			string show = playShowdown(run, 1, 1, 0, 0, 2);
			// Wrath Root Mash (12..32) from two Low roots: 14, and 14 * 1.4 / 17 rounds up to 2.
			Assert.Contains("PrimaryQuality_2/Quality_base/Quality_label: Low", show);
			Assert.Contains("judges 2 2 2", show);
			Assert.Contains("Chef Veggil wins the showdown!", show);
			Assert.Equal(starch, player.getStarch());
			Assert.False(player.CheckOwnLogoPart(run.game.getGameData().getLogoPartByRefId("LP301")));
			Assert.Equal(1, player.getTotalStat("SHOWDOWN_LOSE"));
			talkToEnd(run);
			Assert.Contains("GameOverLoad_button/Button_label: Load Autosave", run.run("show Panel_GameOver"));
		}
	}

	// The shop refuses a price above the starch held and a logo part already owned.
	[Fact]
	public void starchShopRefusesWhatCostsMoreThanTheStarchAndAnOwnedLogoPart() {
		using (GameRun run = toLastLevelShop()) {
			PlayerV3 player = run.game.getPlayer();
			player.addStarch(60, false);
			run.run("click " + SHOP + "tabRoot/Tab_4 StarchShopClickScript");
			Assert.Contains("disabled: StarchShopObj/pageRoot/ShopItem_1/Buy_button", run.run("click " + SHOP + "pageRoot/ShopItem_1/Buy_button StarchShopClickScript"));
			Assert.Contains("Not enough starch", run.run("click " + SHOP + "pageRoot/ShopItem_1 StarchShopClickScript", "show " + SHOP + "shopkeeperBubbleTween"));
			Assert.Equal(60, player.getStarch());

			run.run("click " + SHOP + "pageRoot/ShopItem_0/Buy_button StarchShopClickScript");
			Assert.Equal(10, player.getStarch());
			Assert.Equal(50, player.getTotalStat("STARCH_SPEND"));
			player.addStarch(100, false);
			string owned = run.run("click " + SHOP + "tabRoot/Tab_1 StarchShopClickScript", "click " + SHOP + "tabRoot/Tab_4 StarchShopClickScript",
				"show " + SHOP + "pageRoot/ShopItem_0", "click " + SHOP + "pageRoot/ShopItem_0/Buy_button StarchShopClickScript");
			Assert.Contains("Buy_button/Buy_label: Purchased", owned);
			Assert.Contains("disabled: StarchShopObj/pageRoot/ShopItem_0/Buy_button", owned);
			Assert.Equal(110, player.getStarch());
		}
	}

	// The designer holds at most 4 parts: a fifth is refused and the count flashes red.
	[Fact]
	public void logoDesignerRefusesAFifthPart() {
		using (GameRun run = GameRun.toFirstDay()) {
			openLogoDesigner(run);
			for (int i = 3; i <= 6; i++) {
				run.run("click " + LOGO + "LogoItems_root/LogoItem_" + i + " LogoDesignClickScript");
			}
			Assert.Contains("itemLimitText: 4/4", run.run("click " + LOGO + "LogoItems_root/LogoItem_1 LogoDesignClickScript", "show " + LOGO + "canvas_root"));
			Assert.Equal(4, GameObject.Find(CANVAS).transform.childCount);
			Color flash = GameObject.Find(LOGO + "canvas_root/itemLimitText").GetComponent<UILabel>().color;
			Assert.True(flash.r == 1f && flash.g == 0f && flash.b == 0f);
		}
	}
}
