/*
 * Checks the kitchen, the lab, the deities' orders and tributes, and the bar on level 101's first
 * day. Each test drives the side-menu panels with clicks and reads the results from PlayerV3, the
 * deities and the printed panels. Helpers put ingredients, facilities, recipes and upgrades
 * straight into the player's state, so each test holds exactly the stock its numbers need. Many
 * asserts are worked formulas for durations, scores, favor and bar conversion. Every test ends by
 * asserting that EngineLoop.errors is empty, so an error logged anywhere in the run fails it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The kitchen, the lab, the deities' orders and tributes, the bar: on the first day of level 101.
public class KitchenTests {
	/// <summary>
	/// These path prefixes build on the side-menu root. Each click constant ends with the script
	/// the runner clicks on that object.
	/// </summary>
	const string SIDE = "Info_root/SideMenu_root/";
	const string KITCHEN = SIDE + "KitchenObj/Bottom_root/Kitchen_Bottom_bg/";
	const string COOK = "click " + KITCHEN + "Kitchen_button ProtoV3ClickScript";
	const string RESEARCH = SIDE + "LabObj/Bottom_root/Research_Bottom_bg/Research_root/";
	/// <summary>
	/// The tribute and bar panels also name their action button Kitchen_button, each under its own
	/// panel.
	/// </summary>
	const string PRESENT = "click " + SIDE + "TributeObj/Bottom_root/Tribute_Bottom_bg/Kitchen_button ProtoV3ClickScript";
	const string CONVERT = "click " + SIDE + "BarObj/Bottom_root/Bar_Bottom_bg/Kitchen_button ProtoV3ClickScript";
	const string STOVE = "click StoveButton ProtoV3ClickScript";
	const string POPUP_CONTINUE = "click DishDoneObj/dishDone_bg/dishDoneContinue_button ProtoV3ClickScript";

	// The day's first steps leave the pit open; a click on the background closes it and time runs.
	static GameRun toRunningDay() {
		GameRun run = GameRun.toFirstDay();
		run.run("click BackgroundCollider ProtoV3ClickScript");
		return run;
	}

	static void give(GameRun run, string aRefId, IngredientQuality aQuality, int aCount) {
		// Stock goes straight into the player's inventory, taken from the game data by ref id,
		// with no UI step. aCount units are added at the given quality.
		run.game.getPlayer().addIngredient(run.game.getGameData().getIngredientByRefId(aRefId), aQuality, aCount);
	}

	// The first day with the lab, recipes aRecipes to research and aCount of each Brimstone Stew
	// ingredient; the pit is closed and the lab opened.
	static GameRun toLab(int aCount, params string[] aRecipes) {
		GameRun run = GameRun.toFirstDay();
		GameDataV3 data = run.game.getGameData();
		// Facility 2001 gives the player a lab, so the LabButton click at the end opens it.
		run.game.getPlayer().addFacility(data.getFacilityByRefId("2001"));
		foreach (string refId in aRecipes) {
			run.game.getPlayer().addRecipe(data.getRecipeByRefId(refId));
		}
		// Two High ingredients (the research-time test counts on them) and one of no quality,
		// aCount of each. The lab test checks that the no-quality one is used up when research
		// starts.
		give(run, "30101", IngredientQuality.High, aCount);
		give(run, "30104", IngredientQuality.High, aCount);
		give(run, "30201", IngredientQuality.None, aCount);
		// The background click closes the pit first, as toRunningDay does; then the lab opens.
		run.run("click BackgroundCollider ProtoV3ClickScript", "click LabButton ProtoV3ClickScript");
		return run;
	}

	static PantheonRootV3Script pantheon {
		// Pantheon_root is looked up on every use, because each test's run builds new objects.
		get { return GameObject.Find("Pantheon_root").GetComponent<PantheonRootV3Script>(); }
	}

	[Fact]
	public void cookTakesTheChosenStockAndServesTheDishAfterTheCookTimeWithAFirstTimePopup() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			give(run, "30101", IngredientQuality.Mid, 2);
			give(run, "30101", IngredientQuality.High, 1);
			// Prefix of one root's quality selector; each use appends the root's number and the
			// list entry.
			string quality = KITCHEN + "QualitySelect_root/PrimaryQuality_";
			// The stove click opens the kitchen, and KitchenItem_1 selects its first recipe.
			string kitchen = run.run(STOVE, "click " + SIDE + "KitchenObj/SideMenu_Top_bg/KitchenItem_1 ProtoV3ClickScript", "show " + KITCHEN);
			Assert.Contains("Name_base/DishName: Wrath Root Mash", kitchen);
			Assert.Contains("Duration: 8", kitchen);
			// The best quality in stock is chosen for each root; the one High goes to the first.
			Assert.Contains("PrimaryQuality_1/Quality_base/Quality_label: High", kitchen);
			Assert.Contains("PrimaryQuality_2/Quality_base/Quality_label: Mid", kitchen);
			// Root 2 cannot take Epic because none is in stock, so the click only prints disabled.
			Assert.Contains("disabled", run.run("click " + quality + "2/QualityList/QLv_Epic_2 ProtoV3ClickScript"));
			// The QLv_Good entry sets root 1 to Mid, as the label shows, so both roots use Mid and
			// the one High stays in stock.
			Assert.Contains("PrimaryQuality_1/Quality_base/Quality_label: Mid", run.run("click " + quality + "1/QualityList/QLv_Good_1 ProtoV3ClickScript", "show " + KITCHEN));
			// Cook starts the dish, and the stove click closes the kitchen. The 8-turn dish is not
			// yet done after 5 seconds.
			run.run(COOK, STOVE, "wait 5");
			Assert.Equal(0, player.getPlayerIngredientCount("30101", IngredientQuality.Mid));
			Assert.Equal(1, player.getPlayerIngredientCount("30101", IngredientQuality.High));
			Assert.Null(GameObject.Find("DishDoneObj"));
			string popup = run.run("wait 4", "show DishDoneObj");
			Assert.Contains("dishDone_title: New dish!", popup);
			Assert.Contains("dishDone_dishName: Wrath Root Mash", popup);
			// The only dish in stock, which is the one just cooked.
			Dish dish = player.getDishList(true, true)[0];
			Assert.Equal("10001", dish.getRecipeRefId());
			// Two Mid roots: (50/100)^1.2 of the way from 12 to 32.
			Assert.Equal(21, dish.getTotalDishScore());
			Assert.Empty(EngineLoop.errors);
		}
	}

	[Fact]
	public void labResearchesTheChosenRecipeWhichTheKitchenThenOffers() {
		using (GameRun run = toLab(1, "20001")) {
			PlayerV3 player = run.game.getPlayer();
			string lab = run.run("show " + RESEARCH);
			Assert.Contains("Name_base/DishName: Brimstone Stew", lab);
			// 20 turns, 20% more for each of the two primaries: 28; two High ingredients cut 40%.
			Assert.Contains("Duration: 16", lab);
			// The label shows the cut as 12 turns off the 28: 28 - 12 = 16.
			Assert.Contains("TimeBonus: (-12 )", lab);
			run.run("click " + RESEARCH + "Kitchen_button ProtoV3ClickScript");
			// Starting the research sets it as the current one and spends its ingredients at once.
			Assert.Equal("20001", player.getCurrentResearch().getRecipeRefId());
			Assert.Equal(0, player.getPlayerIngredientCount("30201", IngredientQuality.None));
			// 17 seconds outlast the 16-turn research; when it ends, the current research's ref id
			// goes back to empty.
			run.run("wait 17");
			Assert.True(player.getRecipeByRefId("20001").checkIsResearched());
			Assert.Equal("", player.getCurrentResearch().getRecipeRefId());
			// The researched stew now appears in the kitchen, as its fifth entry.
			Assert.Contains("DishName: Brimstone Stew", run.run(STOVE, "click " + SIDE + "KitchenObj/SideMenu_Top_bg/KitchenItem_5 ProtoV3ClickScript", "show " + KITCHEN));
			Assert.Empty(EngineLoop.errors);
		}
	}

	[Fact]
	public void aMealPhaseOrderTakesTheDishItAsksForForFavorAndDeityExperience() {
		using (GameRun run = toRunningDay()) {
			PlayerV3 player = run.game.getPlayer();
			foreach (string refId in new string[] { "30101", "30102", "30103", "30104" }) {
				give(run, refId, IngredientQuality.High, 2);
			}
			// After 10 seconds the day is still in Prep, which brings no meal order; lunch is
			// reached 25 seconds later.
			run.run("wait 10");
			DeityV3 ira = pantheon.getDeity(1);
			Assert.False(ira.checkHasOrder());
			run.run("wait 25");
			Assert.Equal(DayPhase.Lunch, player.getCurrentPhase());
			DeityOrder order = ira.getOrder();
			Assert.NotEqual("", order.getDeityOrderId());
			// The ingredient's lead-in, then the ingredient count's: each once.
			Assert.Contains("OrderButton_1/Order_label: Made with\\nAny dish with\\n", run.run("show Pantheon_root/pantheonGrid/DeityObj_1"));
			// The kitchen lists the recipes in the order the stage unlocked them.
			List<Recipe> recipes = player.getFilteredRecipeList(new List<string>(), true);
			string wanted = order.getOrderString("DISH"), ingredient = order.getOrderString("INGREDIENT");
			// Kitchen entries are numbered from 1, hence the + 1 on the list index. A dish order
			// is matched by ref id. An ingredient order is matched by the first recipe that uses
			// the ingredient and has at least two ingredients.
			int item = 1 + recipes.FindIndex(r => wanted != "" ? r.getRecipeRefId() == wanted : r.checkContainsIngredient(ingredient) && r.getIngredientCount() >= 2);
			// Opens the kitchen, picks the entry, cooks, closes the kitchen, waits out the cook
			// and closes the new-dish popup.
			run.run(STOVE, "click " + SIDE + "KitchenObj/SideMenu_Top_bg/KitchenItem_" + item + " ProtoV3ClickScript", COOK, STOVE, "wait 9", POPUP_CONTINUE);
			int favor = player.getFavor();
			// A deity's click opens the tribute panel, whose button reads Present while a fitting
			// dish is in stock.
			string tribute = run.run("click DeityObj_1 ProtoV3ClickScript", "show " + SIDE + "TributeObj/Bottom_root");
			Assert.Contains("Kitchen_button: Present", tribute);
			run.run(PRESENT);
			Assert.True(player.getFavor() > favor);
			// Deity experience is the favor gained plus one.
			Assert.Equal(player.getFavor() - favor + 1, ira.getExp());
			Assert.Equal(1, ira.getCompletedOrderCount());
			Assert.False(ira.checkHasOrder());
			// The tribute uses up the served dish.
			Assert.Empty(player.getDishList(true, true));
			Assert.Empty(EngineLoop.errors);
		}
	}

	[Fact]
	public void barTurnsDishesIntoVovkaAndADrinkBuysADeityMorePatience() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			// Facility 3001 gives the player the bar with its drink buttons.
			player.addFacility(run.game.getGameData().getFacilityByRefId("3001"));
			give(run, "30101", IngredientQuality.High, 4);
			// Two cooks on two ranges make two Wrath Root Mash from the four High roots.
			run.run("click BackgroundCollider ProtoV3ClickScript", STOVE, COOK, COOK, "wait 9", POPUP_CONTINUE);
			Assert.Equal(2, player.getDishList(true, true).Count);
			// Each Wrath Root Mash of score 32 gives floor(2 + 9.6^0.6) = 5 bar favor; 8 make a Vovka.
			run.run("click BarButton ProtoV3ClickScript", CONVERT, "wait 2");
			Assert.Equal(5, player.getBarFavor());
			Assert.Equal(0, player.getOwnedVovka());
			// 5 + 5 = 10 bar favor passes 8: one Vovka, and 10 - 8 = 2 left over.
			run.run(CONVERT);
			Assert.Equal(2, player.getBarFavor());
			Assert.Equal(1, player.getOwnedVovka());
			// The count is drawn when the bar opens.
			Assert.Contains("BaaleyCount_label: 1", run.run("click BarButton ProtoV3ClickScript", "click BarButton ProtoV3ClickScript", "show " + SIDE + "BarObj"));
			// The click closes the bar; in 30 seconds Ira's order has arrived and lost some
			// patience.
			run.run("click BarButton ProtoV3ClickScript", "wait 30");
			DeityOrder order = pantheon.getDeity(1).getOrder();
			Assert.True(order.getTimePatience() < 0.9f);
			run.run("click DrinkButton_1 ProtoV3ClickScript");
			Assert.Equal(0, player.getOwnedVovka());
			// Half the order's 60 turns more.
			Assert.Equal(30, order.getBarTimeBonus());
			// A drink also sets the chance that the order fails; the failed-drink test forces it
			// to 100.
			Assert.Equal(20, order.getBarFailChance());
			// No Vovka left: the drink is refused.
			Assert.Contains("disabled", run.run("click DrinkButton_1 ProtoV3ClickScript"));
			Assert.Empty(EngineLoop.errors);
		}
	}

	[Fact]
	public void cookTimeTakesTheUpgradeAndRangeModule_kitchenFiltersAndRefusesMissingStockAndABusyStove() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			GameDataV3 data = run.game.getGameData();
			// Deity 701's level-2 upgrade shortens cook time by 10%, and module 6101 on the range
			// by 30%.
			player.addUpgrade(data.getUpgradeByDeityRefIdAndLevel("701", 2));
			Facility range = player.getFacilityByFacilityType(FacilityType.Range);
			range.setFacilityModule(data.getStarchItemByRefId("6101"));
			give(run, "30101", IngredientQuality.High, 6);
			// Opens the filter and picks ingredient 30102, which shows Vanity Fries first. The
			// player holds only 30101, so its stock is short.
			string filtered = run.run(STOVE, "click " + SIDE + "KitchenObj/Filter_root/FilterPopup/filter_title ProtoV3ClickScript",
				"click " + SIDE + "KitchenObj/Filter_root/FilterPopup/filterItem_30102 ProtoV3ClickScript", "show " + KITCHEN);
			Assert.Contains("DishName: Vanity Fries", filtered);
			Assert.Contains("WarningLabel: Not enough ingredients!", filtered);
			// With too little stock, the cook button does not react.
			Assert.Contains("inactive", run.run(COOK));
			// A second click on the filter title clears the filter and selects Wrath Root Mash
			// again; then it is cooked.
			run.run("click " + SIDE + "KitchenObj/Filter_root/FilterPopup/filter_title ProtoV3ClickScript", COOK);
			// 8 turns less the upgrade's 10% and the module's 30%: 8 - round(3.2).
			Assert.Equal(5, player.getCookTimeLeft(0));
			Assert.Equal(4, range.getModuleLifespan());
			// The second cook takes the other range. With both busy, no inactive range is left,
			// which reads as -1.
			run.run(COOK);
			Assert.True(player.isCooking() && player.GetInActiveRange() == -1);
			// While every range is busy, the kitchen shows the dish being cooked and refuses a new
			// one.
			string busy = run.run(STOVE, "show " + KITCHEN);
			Assert.Contains("WarningLabel: Cooking Wrath Root Mash...", busy);
			Assert.Contains("inactive", run.run(COOK));
			// Both dishes are done on the same turn; only the recipe's first dish gets the popup.
			run.run(STOVE, "wait 6");
			Assert.Equal(2, player.getDishList(true, true).Count);
			Assert.Contains("dishDone_dishName: Wrath Root Mash", run.run("show DishDoneObj"));
			run.run(POPUP_CONTINUE, "wait 2");
			Assert.Null(GameObject.Find("DishDoneObj"));
			Assert.Empty(EngineLoop.errors);
		}
	}

	[Fact]
	public void tributeFavorGrowsWithScoreMealPhaseAndToppingAndALevelUpGrantsTheDeitysBlessing() {
		using (GameRun run = toRunningDay()) {
			PlayerV3 player = run.game.getPlayer();
			GameDataV3 data = run.game.getGameData();
			give(run, "30101", IngredientQuality.High, 4);
			// Two Mash dishes of score 32: one for each forced order below.
			run.run(STOVE, COOK, COOK, "wait 9", POPUP_CONTINUE);
			DeityV3 ira = pantheon.getDeity(1);
			// Order 10101 (base favor 20) for a Wrath Root Mash of score 32, served at once (patience
			// 1): round(20 * 62^1.5 / 1000) = 10, doubled by the patience. Prep is no meal phase.
			Assert.Equal(DayPhase.Prep, player.getCurrentPhase());
			// This puts order 10101, asking for dish 10001, on Ira without waiting for a meal
			// phase.
			pantheon.forceDeityOrder(ira, "10101", "DISH", "10001");
			int favor = player.getFavor();
			run.run("click DeityObj_1 ProtoV3ClickScript", PRESENT);
			Assert.Equal(favor + 20, player.getFavor());
			// 20 favor plus one gives 21 experience.
			Assert.Equal(21, ira.getExp());
			// At lunch, with a topping (level 3 offers them): score 32 + ceil(3.2) + 3 = 39 gives 11,
			// the recipe's lunch bonus 1 more, doubled.
			player.setCurrentLevel(data.getLevelByRefId("103"));
			StarchItem topping = data.getStarchItemByRefId("6201");
			topping.addOwnCount(1);
			run.run("click BackgroundCollider ProtoV3ClickScript", "wait 15");
			Assert.Equal(DayPhase.Lunch, player.getCurrentPhase());
			pantheon.forceDeityOrder(ira, "10101", "DISH", "10001");
			favor = player.getFavor();
			run.run("click DeityObj_1 ProtoV3ClickScript", "click " + SIDE + "TributeObj/Bottom_root/Tribute_Bottom_bg/Topping_root/Topping_bg/ToppingButton_2 ProtoV3ClickScript", PRESENT);
			Assert.Equal(favor + 24, player.getFavor());
			// The topping is used up, and experience again grows by favor plus one: 24 + 1 = 25.
			Assert.Equal(0, topping.getOwnCount());
			// 21 + 25 exp passes level 2 (30): Ira's blessing, a 10% shorter cook time.
			Assert.Equal(0.1f, player.getUpgradeValueByType(UpgradeType.CookTime));
			string blessing = run.run("show GodBlessingObj");
			Assert.Contains("blessing_godName: Ira", blessing);
			Assert.Contains("blessing_desc_1: Cooking time -10%.", blessing);
			Assert.Empty(EngineLoop.errors);
		}
	}

	[Fact]
	public void anExpiredOrderCostsItsPenalty_withoutADishTheTributeOpensTheKitchen() {
		using (GameRun run = toRunningDay()) {
			PlayerV3 player = run.game.getPlayer();
			// 35 seconds reach Lunch, when Ira has an order whose patience has begun to run down.
			run.run("wait 35");
			DeityV3 ira = pantheon.getDeity(1);
			DeityOrder order = ira.getOrder();
			Assert.True(order.getTimePatience() < 1f);
			// With no fitting dish, the tribute button reads Go to kitchen instead of Present.
			Assert.Contains("Kitchen_button: Go to kitchen", run.run("click DeityObj_1 ProtoV3ClickScript", "show " + SIDE + "TributeObj/Bottom_root"));
			// The same button then opens the kitchen panel.
			Assert.Contains("KitchenObj/SideMenu_Top_bg/Title_base/Kitchen_title: Kitchen", run.run(PRESENT, "show " + SIDE));
			int favor = player.getFavor();
			// Waiting one turn past the order's time left makes it expire, as a failed order.
			run.run(STOVE, "wait " + (order.getTimeLeft() + 1));
			Assert.False(ira.checkHasOrder());
			Assert.Equal(1, ira.getFailedOrderCount());
			// An expired order takes its penalty off the player's favor.
			Assert.Equal(favor - order.getPenalty(), player.getFavor());
			// The next order waits twice the stage's cooldown (+1).
			Assert.Equal(31, ira.getOrderCooldownTime());
			Assert.Empty(EngineLoop.errors);
		}
	}

	[Fact]
	public void aFailedDrinkEndsTheOrderWithoutPenalty() {
		using (GameRun run = GameRun.toFirstDay()) {
			PlayerV3 player = run.game.getPlayer();
			player.addFacility(run.game.getGameData().getFacilityByRefId("3001"));
			// One Vovka and a 40-second wait are enough for Ira's first order to arrive.
			player.setOwnedVovka(1);
			run.run("click BackgroundCollider ProtoV3ClickScript", "wait 40");
			DeityV3 ira = pantheon.getDeity(1);
			// A fail chance of 100 makes the drink fail.
			ira.getOrder().setBarFailChance(100);
			int favor = player.getFavor();
			run.run("click DrinkButton_1 ProtoV3ClickScript");
			Assert.Equal(0, player.getOwnedVovka());
			Assert.False(ira.checkHasOrder());
			Assert.Equal(1, ira.getFailedOrderCount());
			// A failed drink removes the order but takes no favor, unlike an expiry. The cooldown
			// is still the doubled one.
			Assert.Equal(favor, player.getFavor());
			Assert.Equal(31, ira.getOrderCooldownTime());
			Assert.Empty(EngineLoop.errors);
		}
	}

	[Fact]
	public void labRefusesTooManySecondariesMissingStockAndASecondResearch() {
		// All three recipes are offered, with two of each Brimstone Stew ingredient.
		using (GameRun run = toLab(2, "20001", "20002", "20003")) {
			string item = "click " + SIDE + "LabObj/SideMenu_Top_bg/KitchenItem_";
			// Recipe 2 lacks stock, and recipe 3 needs more secondary ingredients than the lab
			// allows. Either way the research button does not react.
			Assert.Contains("WarningLabel: Not enough ingredients!", run.run(item + "2 ProtoV3ClickScript", "show " + RESEARCH));
			Assert.Contains("WarningLabel: Upgrade the laboratory to use more secondary ingredients.", run.run(item + "3 ProtoV3ClickScript", "show " + RESEARCH));
			Assert.Contains("inactive", run.run("click " + RESEARCH + "Kitchen_button ProtoV3ClickScript"));
			// Recipe 1 starts. Reopening the lab then shows that only one research may run at a
			// time.
			run.run(item + "1 ProtoV3ClickScript", "click " + RESEARCH + "Kitchen_button ProtoV3ClickScript");
			Assert.Contains("WarningLabel: A research is already running.", run.run("click LabButton ProtoV3ClickScript", "show " + RESEARCH));
			Assert.Empty(EngineLoop.errors);
		}
	}
}
