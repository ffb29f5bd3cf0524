/*
 * Turns the name of a clicked object into game actions. These include opening and closing windows,
 * cooking, presenting dishes to deities, buying stations and facilities, placing stations and
 * modules, sorting sinners and reporting them. During the tutorial a click acts only when
 * tutorialOverwrite carries the token for the expected step; outside it the current game state
 * decides what a name means, so one button can cook, research, present a dish or buy. Exact names
 * are matched first, and names of the form Prefix_index fall through to a split on '_' whose later
 * parts carry list, deity or station indexes. The placeStation and placeType fields link a start
 * click to a later drop or close click.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class HellGateV3ProtoController : MonoBehaviour
{
    /// <summary>
    /// Entry point for every click. The tutorial branch ignores a null clickName. The gameState
    /// read here drives all the branching below, even when a handler changes the state partway
    /// through. Handlers that need the state after a change call getGameState again, as the HUD
    /// update in the facility purchases and the GlobalCloseButton case do.
    /// </summary>
    public void processClickName(string clickName, string tutorialOverwrite = "")
    {
        GameState gameState = getGameState();

        // Tutorial branch. Each exact name has an inner switch on tutorialOverwrite, and a name
        // that arrives without a listed token matches no inner case. Nothing happens then, so the
        // player stays on the scripted step. None of these handlers check enableHudFeatures or
        // toggle a window closed on a second click the way the normal branch below does.
        if (gameState == GameState.Tutorial)
        {
            if (clickName != null)
            {
                switch (clickName)
                {
                    case "PitButton":
                    case "ThePit":
                        // The three pit tokens run the same sequence and differ only in the second
                        // argument given to tryOpenPit: the literal "9001", "9005" or "0". In
                        // normal play tryOpenPit is called with the single argument false.
                        switch (tutorialOverwrite)
                        {
                            case "PIT_9001":
                                audioController.playClickAudio();
                                // Tutorial steps pause with the pattern (true, false, false,
                                // true), while normal-play windows further down use (true, true,
                                // true, true). Keep the pattern of the path being edited.
                                setPause(true, false, false, true);
                                fieldRootScript.showPitScaleTween();
                                tryOpenPit(false, "9001");
                                updateGameState();
                                break;
                            case "PIT_9005":
                                audioController.playClickAudio();
                                setPause(true, false, false, true);
                                fieldRootScript.showPitScaleTween();
                                tryOpenPit(false, "9005");
                                updateGameState();
                                break;
                            case "PIT":
                                audioController.playClickAudio();
                                setPause(true, false, false, true);
                                fieldRootScript.showPitScaleTween();
                                tryOpenPit(false, "0");
                                updateGameState();
                                break;
                        }
                        break;
                    case "Stove":
                    case "StoveButton":
                        switch (tutorialOverwrite)
                        {
                            case "STOVE":
                                audioController.playClickAudio();
                                setPause(true, false, false, true);
                                infoRootScript.showKitchen();
                                fieldRootScript.showStoveScaleTween();
                                fieldRootScript.updateCookingProgress(false);
                                updateGameState();
                                //Glow On Item
                                GameObject glowObj = GameObject.Find("Stove").gameObject;
                                if (glowObj != null)
                                {
                                    GlowObject[] glowObjSet = glowObj.GetComponentsInChildren<GlowObject>();
                                    foreach (GlowObject glowObjItem in glowObjSet)
                                    {
                                        glowObjItem.setColor(Color.cyan);
                                        glowObjItem.enableHighlight();
                                    }
                                }
                                break;
                        }
                        break;
                    case "ShopButton":
                        switch (tutorialOverwrite)
                        {
                            case "SHOP":
                                audioController.playClickAudio();
                                setPause(true, false, false, true);
                                infoRootScript.showStationShop();
                                updateGameState();
                                break;
                        }
                        break;
                    case "LabButton":
                        switch (tutorialOverwrite)
                        {
                            case "LAB":
                                audioController.playClickAudio();
                                setPause(true, false, false, true);
                                infoRootScript.showLabV2();
                                updateGameState();
                                break;
                        }
                        break;
                    case "BarButton":
                        switch (tutorialOverwrite)
                        {
                            case "BAR":
                                audioController.playClickAudio();
                                setPause(true, false, false, true);
                                infoRootScript.showBar();
                                updateGameState();
                                break;
                        }
                        break;
                    case "MaintenanceButton":
                        switch (tutorialOverwrite)
                        {
                            case "MAINTENANCE":
                                // The tutorial maintenance step always targets station index 1. It
                                // skips the cooldown and durability checks that the per-station
                                // "MaintenanceButton_n" handler in the normal branch applies. The
                                // station is flagged before updateStationGrid runs, so the redrawn
                                // grid already shows it under maintenance.
                                int stationIndex = 1;//Grill
                                StationV3 selectedStation = fieldRootScript.getStationByIndex(stationIndex);

                                fieldRootScript.closeStationMenu();
                                audioController.playClickAudio();
                                selectedStation.setUnderMaintenance(true);
                                eventRootScript.addV3EventScroll(turns, "Start maintenance on " + selectedStation.getName() + ".");
                                fieldRootScript.updateStationGrid();
                                updateGameState();
                                break;
                        }
                        break;
                    case "SinnerEvent_button":
                        switch (tutorialOverwrite)
                        {
                            case "SINNEREVENT_CLOSE":
                                // The tutorial closes the sinner event by finding a child named
                                // "SinnerEventObj" under overHudPanel and calling
                                // dismissSinnerEvent on its SinnerEventScript. If the child is not
                                // there, only the state update and deity stat refresh run.
                                Transform sinnerEventObj = commonScreenObject.findChild(overHudPanel.gameObject, "SinnerEventObj");
                                if (sinnerEventObj != null)
                                {
                                    sinnerEventObj.GetComponent<SinnerEventScript>().dismissSinnerEvent();
                                }
                                updateGameState();
                                pantheonRootScript.updateAllDeityStats();
                                break;
                        }
                        break;
                    case "Kitchen_button":
                        switch (tutorialOverwrite)
                        {
                            // The tutorial cook step repeats the Kitchen-state cooking math from
                            // the normal branch. It then always closes the info window, where the
                            // normal path may reopen the kitchen on the next free slot.
                            case "COOK":
                                audioController.playClickAudio();
                                Dish currDish = infoRootScript.getCookingDish();
                                Recipe dishRecipe = gameData.getRecipeByRefId(currDish.getRecipeRefId());

                                // The slot passed to setCookDish is the kitchen's current tab
                                // index minus one, so tab 2 means slot 1. setCookDish returns the
                                // slot actually used, and -1 when the dish went to no slot. That
                                // case is reported through debugError, and the returned value is
                                // still used as the key for the cook times below.
                                int cookingSlot = player.setCookDish(currDish, true, (infoRootScript.getCurrTabIndex() - 1));
                                if (cookingSlot == -1)
                                {
                                    CommonAPI.debugError("dish not assigned to any slot");
                                }

                                int cookTimeMax = dishRecipe.getCookTime();
                                //activate range module
                                Facility range = player.getFacilityByFacilityType(FacilityType.Range);
                                StarchItem moduleStarchItem = range.getFacilityModule();
                                // The range's installed module contributes a COOK_SPEED ratio. A
                                // value above zero costs one point of module lifespan per cook and
                                // writes a log line. When reduceModuleLifespan reports depletion,
                                // the module's name plus " depleted." is appended to that line.
                                // The ratio is added to the CookTime upgrade when the duration is
                                // computed below.
                                float moduleValue = range.getFacilityModuleValue("COOK_SPEED");
                                if (moduleValue > 0f)
                                {
                                    bool moduleDepleted = range.reduceModuleLifespan(1);
                                    string showText = string.Empty;
                                    if (moduleDepleted)
                                    {
                                        showText = moduleStarchItem.getName() + " depleted.";
                                    }
                                    eventRootScript.addV3EventScroll(turns, moduleStarchItem.getName() + " activated"
                                        + " on " + range.getName()
                                        + ". Cooking speed increased by " + CommonAPI.convertRatioToPercent2DP(moduleValue) + "% "
                                        + showText);
                                }
                                //cooking duration change because of facility
                                Facility rangeEvent = player.getFacilityByFacilityType(FacilityType.Range);
                                // The COOK_TIME choice-event effect is a signed ratio of the
                                // recipe's cook time, turned into whole turns. Negative ratios use
                                // FloorToInt and positive ones CeilToInt, so the size is always
                                // rounded up: cook time 20 with -0.25 gives -5, and 20 with 0.12
                                // gives 2.4, which becomes 3. A ratio of exactly 0 takes the else
                                // branch and adds 0.
                                float timeChangeEventEffect = rangeEvent.getChoiceEventEffect("COOK_TIME");

                                int timeAddonEvent = 0;
                                if (timeChangeEventEffect < 0)
                                {
                                    timeAddonEvent = Mathf.FloorToInt((float)cookTimeMax * timeChangeEventEffect);
                                    eventRootScript.addV3EventScroll(turns, rangeEvent.getName() + " cooking duration "
                                                                            + CommonAPI.convertRatioToPercent2DP(timeChangeEventEffect) + "%.");
                                }
                                else
                                {
                                    timeAddonEvent = Mathf.CeilToInt((float)cookTimeMax * timeChangeEventEffect);
                                    eventRootScript.addV3EventScroll(turns, rangeEvent.getName() + " cooking duration "
                                                                            + "+" + CommonAPI.convertRatioToPercent2DP(timeChangeEventEffect) + "%.");
                                }
                                // Each cook uses up one count of the range's COOK_TIME
                                // choice-event effect. This runs whether or not the effect changed
                                // the duration.
                                rangeEvent.reduceCountOnChoiceEventEffect("COOK_TIME", 1);

                                // Set Cooking Time
                                int calCookingTime = cookTimeMax - Mathf.RoundToInt(cookTimeMax * (player.getUpgradeValueByType(UpgradeType.CookTime) + moduleValue)) + timeAddonEvent;
                                // The line above subtracts RoundToInt(cookTimeMax × (CookTime
                                // upgrade + module ratio)) and adds the event addon. With cook
                                // time 20, upgrade 0.1, module 0.2 and addon -5: 20 -
                                // RoundToInt(6) - 5 = 9. Large reductions can push the sum to zero
                                // or below, and the clamp keeps at least one turn.
                                calCookingTime = Mathf.Max(calCookingTime, 1);

                                // Max and remaining time are set to the same value in the chosen
                                // slot, so the cooking progress starts from a full timer when
                                // updateCookingProgress(true) redraws it.
                                player.setCookTimeMax(cookingSlot, calCookingTime);
                                player.setCookTimeLeft(cookingSlot, calCookingTime);

                                infoRootScript.updatePlayerInfo();
                                fieldRootScript.updateCookingProgress(true);

                                infoRootScript.closeInfoWindow();
                                updateGameState();
                                break;
                            // The tutorial tribute step runs the same favor math as the Tribute
                            // state in the normal branch. It uses the deity and dish already
                            // selected in the info panel.
                            case "TRIBUTE":
                                // Selected Deity
                                audioController.playClickAudio();
                                DeityV3 selectedDeity = infoRootScript.getSelectedDeity();

                                // Selected Dish
                                Dish selectedDish = infoRootScript.getSelectedDish();
                                Recipe recipe = gameData.getRecipeByRefId(selectedDish.getRecipeRefId());

                                DeityOrder order = selectedDeity.getOrder();
                                StageV3 stage = player.getCurrentStage();
                                // addTopping returns the chosen topping as a StarchItem. An empty
                                // refId means none was chosen, and then nothing is logged. The
                                // favor below is computed after this call and reads the dish score
                                // as it stands at that point.
                                StarchItem selectedTopping = infoRootScript.addTopping();
                                if (selectedTopping.getStarchItemRefId() != string.Empty)
                                {
                                    eventRootScript.addV3EventScroll(turns, "Topping: " + selectedTopping.getName() + " added to " + selectedDish.getDishName() + ". (Final Score: " + selectedDish.getTotalDishScore() + ")");
                                }

                                // Each presented dish adds one submit to the order and leaves
                                // storage, whatever favor it earns.
                                order.addSubmitCount(1); //submit count
                                selectedDish.setIsStored(false); //remove from storage

                                // Favor per dish is RoundToInt(baseFavor × (score + 30)^1.5 /
                                // 1000). Base 100 with score 70 gives 100 × 100^1.5 / 1000 = 100 ×
                                // 1000 / 1000 = 100. A score of 0 still earns base × 30^1.5 /
                                // 1000, about 16 for base 100.
                                float orderBaseFavor = order.getBaseFavor();

                                // Get Favor
                                int earnFavor = Mathf.RoundToInt(orderBaseFavor
                                                                    * Mathf.Pow(selectedDish.getTotalDishScore() + 30f,
                                                                                           1.5f)
                                                                    / 1000);

                                //Meal Preference Bonus
                                int preferenceBonusAmount = 0;
                                // A recipe that matches the meal preference of the current phase
                                // adds 10 percent, rounded: 100 favor gives a bonus of 10, so the
                                // order accumulates 110.
                                if (recipe.checkMealPreference(player.getCurrentPhase()))
                                {
                                    preferenceBonusAmount = Mathf.RoundToInt(earnFavor * 0.1f); //10perc bonus
                                }

                                // Favor from single dishes only builds up on the order. The player
                                // receives favor only when checkIsComplete is true, and then from
                                // getFinalFavor.
                                order.addFinalFavor(earnFavor + preferenceBonusAmount);

                                //update
                                pantheonRootScript.updateAllDeityStats();

                                int deityIndexP = pantheonRootScript.getDeityIndex(selectedDeity);
                                pantheonRootScript.showDeityComment(deityIndexP, gameData.getRandomTextFromSetList(selectedDeity.getOrderPassComment()), false);
                                eventRootScript.addV3EventScroll(turns, selectedDish.getDishName() + " presented to " + selectedDeity.getName() + ".");

                                // On completion the payout is finalFavor + RoundToInt(timePatience
                                // × finalFavor). With finalFavor 110 and timePatience 0.5 that is
                                // 110 + 55 = 165. The result is then scaled by
                                // getUpgradeMultAddByType for GodFavorUp. The "Favor Bonus" shown
                                // in the log comes from a separate RoundToInt of 165 ×
                                // getUpgradeValueByType, for example 33 at 0.2. It is computed
                                // before the scaling and appears only when above zero.
                                if (order.checkIsComplete())
                                {
                                    audioController.playRequestSuccessAudio(order.getDeityOrderId());
                                    pantheonRootScript.showDeityAnimation(selectedDeity, deityIndexP, ModelAnim.happy, 1.5f);
                                    int earnFavor2 = order.getFinalFavor() + Mathf.RoundToInt(order.getTimePatience() * 1f * order.getFinalFavor()); // time patience gives more booose
                                    int favorUpBonus = Mathf.RoundToInt(earnFavor2 * player.getUpgradeValueByType(UpgradeType.GodFavorUp));
                                    earnFavor2 = Mathf.RoundToInt(earnFavor2 * player.getUpgradeMultAddByType(UpgradeType.GodFavorUp));
                                    player.addFavor(earnFavor2, true);
                                    infoRootScript.showAddFavor(earnFavor2);
                                    pantheonRootScript.addExpToDeityFromFavor(deityIndexP, earnFavor2);
                                    selectedDeity.finishOrder(true);
                                    // After finishOrder(true) the deity waits for the stage's
                                    // order cooldown before it can place a new order.
                                    selectedDeity.setOrderCooldownTime(stage.getDeityOrderCooldownTime());

                                    string successMsg = string.Empty + earnFavor2;
                                    if (favorUpBonus > 0)
                                    {
                                        successMsg += " (Favor Bonus +" + favorUpBonus + ")";
                                    }
                                    eventRootScript.addV3EventScroll(turns, selectedDeity.getName() + " order complete! " + successMsg + " Favor received.");
                                }
                                else
                                {
                                    audioController.playRequestSuccessAudio(order.getDeityOrderId());
                                }
                                //update
                                infoRootScript.showDishInfo(selectedDeity);
                                infoRootScript.updatePlayerInfo();
                                pantheonRootScript.updateAllDeityStats();
                                break;
                            // The tutorial buys the fixed facility refId "2001" from game data.
                            // Its price goes through tryUseFavor and the reduction is shown. The
                            // empty-refId check on the current laboratory runs before addFacility,
                            // so it sees what the player owned before this purchase. The unlock
                            // notice therefore appears only for a first laboratory.
                            case "BUY_LAB":
                                Facility labFacility = gameData.getFacilityByRefId("2001");
                                int buildLabCost = labFacility.getPrice();
                                bool hasEnoughbuildLabCost = player.tryUseFavor(buildLabCost, false);
                                infoRootScript.showReduceFavor(buildLabCost);
                                audioController.playClickAudio();
                                if (player.getFacilityByFacilityType(FacilityType.Laboratory).getFacilityRefId() == string.Empty)
                                {
                                    eventRootScript.addUnlocked(gameData.getTextByRefIdWithDynText("featureUnlockText", "[facilityTitle]", gameData.getTextByRefId("labTitle")));
                                    eventRootScript.checkUnlockedSlideIn();
                                }
                                infoRootScript.updateHUDButtons(getGameState());
                                player.addFacility(labFacility);
                                eventRootScript.addV3EventScroll(turns, labFacility.getName() + " built!");
                                updateGameState();
                                infoRootScript.updatePlayerInfo();
                                fieldRootScript.updateStationGrid();
                                infoRootScript.showFacilityShopPage();
                                break;
                            // Same sequence as BUY_LAB for the fixed refId "3001", checked against
                            // the current Bar facility. It also refreshes deity stats at the end.
                            case "BUY_BAR":
                                Facility barFacility = gameData.getFacilityByRefId("3001");
                                int buildBarCost = barFacility.getPrice();
                                bool hasEnoughbuildBarCost = player.tryUseFavor(buildBarCost, false);
                                infoRootScript.showReduceFavor(buildBarCost);
                                audioController.playClickAudio();
                                if (player.getFacilityByFacilityType(FacilityType.Bar).getFacilityRefId() == string.Empty)
                                {
                                    eventRootScript.addUnlocked(gameData.getTextByRefIdWithDynText("featureUnlockText", "[facilityTitle]", gameData.getTextByRefId("barTitle")));
                                    eventRootScript.checkUnlockedSlideIn();
                                }
                                infoRootScript.updateHUDButtons(getGameState());
                                player.addFacility(barFacility);
                                eventRootScript.addV3EventScroll(turns, barFacility.getName() + " built!");
                                updateGameState();
                                infoRootScript.updatePlayerInfo();
                                fieldRootScript.updateStationGrid();
                                infoRootScript.showFacilityShopPage();
                                pantheonRootScript.updateAllDeityStats();
                                break;
                        }
                        break;
                }

                // Split using string[] array:
                string[] clickNameTags = clickName.Split('_');
                // Every tutorial click also reaches this switch after the exact-name switch above.
                // A name such as "DeityObj_2" splits into "DeityObj" and "2". None of the prefixes
                // here equal a name handled above, so no click runs in both switches.
                switch (clickNameTags[0])
                {
                    case "SideMenuTabItem":
                        switch (tutorialOverwrite)
                        {
                            // FAC_TAB always selects tab 2, whatever index the clicked tab name
                            // carries.
                            case "FAC_TAB":
                                audioController.playClickAudio();
                                infoRootScript.selectTab(2, true);
                                updateGameState();
                                break;
                        }
                        break;

                    case "DeityObj":
                        switch (tutorialOverwrite)
                        {
                            case "DEITY":
                                // Selected Deity
                                int deityIndex = CommonAPI.parseInt(clickNameTags[1]);
                                // The deity index comes from the part after the underscore.
                                // showDishMenu returns whether the menu was opened, and only then
                                // does the click pause and update the game state. The tutorial
                                // leaves the state for the tutorial script to manage instead of
                                // entering Tribute.
                                bool showIt = infoRootScript.showDishMenu(pantheonRootScript.getDeity(deityIndex));
                                if (showIt)
                                {
                                    audioController.playClickAudio();
                                    setPause(true, false, false, true);
                                    updateGameState();
                                }
                                break;
                        }
                        break;

                    case "KitchenItem":
                        switch (tutorialOverwrite)
                        {
                            case "SOUP":
                                audioController.playClickAudio();
                                // The SOUP step always selects list item 4, whatever index the
                                // clicked item carries.
                                infoRootScript.selectListItem(4);
                                break;
                        }
                        break;

                    case "StationBase":
                    case "StationObj":
                        // Station index from the name: "StationObj_3" and "StationBase_3" both
                        // give 3.
                        int stationIndex = -1;
                        stationIndex = CommonAPI.parseInt(clickNameTags[1]);
                        switch (tutorialOverwrite)
                        {
                            // STATION1 sorts the current sinner into the clicked station with the
                            // literal "9002" as the fourth argument. It applies none of the
                            // cooldown, maintenance or build checks used for free sorting.
                            case "STATION1":
                                SinnerV3 dragSinner = infoRootScript.getCurrentSinner();
                                StationV3 station = fieldRootScript.getStationByIndex(stationIndex);
                                sortSinnerToStation(dragSinner, station, stationIndex, "9002");
                                audioController.playClickAudio();
                                audioController.playSinnerScreamAudio(dragSinner.getId());
                                fieldRootScript.updateStationGrid();
                                updateGameState();
                                break;
                            default:
                                // allowTutorialSorting controls station clicks that come without a
                                // token. At -1 they are ignored. At 0 sorting is free, with the
                                // normal station checks. At 1 station clicks are swallowed. At 2
                                // or more only the station whose index equals the value accepts
                                // the sinner.
                                if (allowTutorialSorting > -1)
                                {
                                    switch (allowTutorialSorting)
                                    {
                                        case 0:
                                            StationV3 dragStation = fieldRootScript.getStationByIndex(stationIndex);
                                            bool sortToStation = false;
                                            // A station accepts a sinner only when both cooldown
                                            // checks pass, it is not under maintenance and its
                                            // build is complete. Any failure plays the station
                                            // error sound and sorts nothing. When
                                            // sortSinnerToStation returns false, nothing else
                                            // happens.
                                            if (dragStation.checkCooldown() && dragStation.checkCooldownTime() && !dragStation.checkUnderMaintenance() && dragStation.buildComplete())
                                            {
                                                SinnerV3 dragSinnerV3 = infoRootScript.getCurrentSinner();
                                                sortToStation = sortSinnerToStation(dragSinnerV3, dragStation, stationIndex);
                                                if (sortToStation)
                                                {
                                                    audioController.playClickAudio();
                                                    audioController.playSinnerScreamAudio(dragSinnerV3.getId());
                                                    fieldRootScript.updateStationGrid();
                                                    updateGameState();
                                                }
                                            }
                                            else
                                            {
                                                audioController.playStationErrorAudio();
                                            }
                                            break;
                                        // Value 1 accepts no station click at all.
                                        case 1:
                                            break;
                                        default:
                                            // Only the station whose index equals
                                            // allowTutorialSorting accepts the drop. With the
                                            // value 2, a click on "StationObj_2" sorts, and a
                                            // click on "StationObj_5" goes to the else branch.
                                            if (stationIndex == allowTutorialSorting)
                                            {
                                                SinnerV3 dragSinnerV3 = infoRootScript.getCurrentSinner();
                                                StationV3 sortStation = fieldRootScript.getStationByIndex(stationIndex);
                                                // Values 2 and 3 pass (9000 + value + 1) as text: 2
                                                // gives "9003" and 3 gives "9004". Values of 4 and
                                                // above use the three-argument sortSinnerToStation.
                                                if (allowTutorialSorting < 4)
                                                {
                                                    sortSinnerToStation(dragSinnerV3, sortStation, stationIndex, (9000 + allowTutorialSorting + 1).ToString());
                                                }
                                                else
                                                {
                                                    sortSinnerToStation(dragSinnerV3, sortStation, stationIndex);
                                                }
                                                audioController.playClickAudio();
                                                audioController.playSinnerScreamAudio(dragSinnerV3.getId());
                                                fieldRootScript.updateStationGrid();
                                                updateGameState();

                                                //normal tutorial start
                                                TutorialScript tutorialScript = GameObject.Find("Panel_Tutorial").GetComponent<TutorialScript>();
                                                // After a correct sort the tutorial jumps to step
                                                // (209 + value): 2 gives "211" and 3 gives "212".
                                                // The tutorial panel is looked up by its scene name
                                                // "Panel_Tutorial" on each click.
                                                tutorialScript.goToSpecificTutorialIndex((209 + allowTutorialSorting).ToString());
                                            }
                                            else
                                            {
                                                TutorialScript tutorialScript = GameObject.Find("Panel_Tutorial").GetComponent<TutorialScript>();
                                                // A click on any other station sends the tutorial to
                                                // step "210".
                                                tutorialScript.goToSpecificTutorialIndex("210");
                                            }
                                            break;
                                    }
                                }
                                break;
                        }
                        break;
                }
            }
        }
        else
        {
            // Normal play. Exact names are handled first, and anything unmatched falls to the
            // default case, which splits the name on '_' for the indexed buttons.
            switch (clickName)
            {
                case "PitButton":
                case "ThePit":
                    // While enableHudFeatures is false, the pit, shop, chapter, lab, bar,
                    // inventory, stove and settings buttons do nothing.
                    if (enableHudFeatures)
                    {
                        // A click while the pit is open (Sort) closes it like the other windows:
                        // the "no" sound and back to Idle. Otherwise the pit opens when it holds
                        // at least one sinner.
                        if (gameState != GameState.Sort)
                        {
                            if (player.getPitCapacity() > 0)
                            {
                                audioController.playClickAudio();
                                setPause(true, true, true, true);
                                fieldRootScript.showPitScaleTween();
                                tryOpenPit(false);
                                updateGameState();
                            }
                            else
                            {
                                audioController.playNoClickAudio();
                            }
                        }
                        else
                        {
                            audioController.playNoClickAudio();
                            infoRootScript.closeInfoWindow();
                            setGameState(GameState.Idle, true);
                            setPause(false, true, true, true);
                        }
                    }
                    break;

                // The exact name "MaintenanceButton" only enters Maintenance mode and shows the
                // global close button. Per-station clicks named "MaintenanceButton_n" miss this
                // case and start the actual maintenance in the default split.
                case "MaintenanceButton":
                    fieldRootScript.closeStationMenu();
                    audioController.playClickAudio();
                    infoRootScript.clearHud(gameData.getTextByRefId("maintenanceHudText"));
                    infoRootScript.showGlobalCloseButton();
                    setGameState(GameState.Maintenance, true);
                    updateGameState();
                    break;

                // Window buttons toggle. In any other state the click opens the window and sets
                // that window's state. In the window's own state a second click plays the "no"
                // sound, closes the info window, returns to Idle and unpauses. Lab, bar, inventory
                // and stove follow the same pattern.
                case "ShopButton":
                    if (enableHudFeatures)
                    {
                        if (gameState != GameState.StationShop)
                        {
                            audioController.playClickAudio();
                            setPause(true, true, true, true);
                            infoRootScript.showStationShop();
                            setGameState(GameState.StationShop, true);
                            updateGameState();
                        }
                        else
                        {
                            audioController.playNoClickAudio();
                            infoRootScript.closeInfoWindow();
                            setGameState(GameState.Idle, true);
                            setPause(false, true, true, true);
                        }
                    }
                    break;

                // Creates the progression popup from "Prefabs/V3/ProgressionObj" under this
                // controller at z -250. It shows a notice for any newly unlocked logos and enters
                // Progression with false as the second argument. Unlike the window toggles, this
                // case does not check the current state first.
                case "ChapterPanel":
                    if (enableHudFeatures)
                    {
                        audioController.playClickAudio();
                        setPause(true, false, false, true);
                        commonScreenObject.createPrefab(gameObject, "ProgressionObj", "Prefabs/V3/ProgressionObj", new Vector3(0, 0, -250), Vector3.one, Vector3.zero);
                        ShowNewLogosNotif(player.UnlockedNewLogos());
                        setGameState(GameState.Progression, false);
                        updateGameState();
                    }
                    break;

                case "Progression_close":
                    // The popup is found by the same name passed to createPrefab. If it is absent,
                    // the click does nothing. Closing uses backGameState, so the game returns to
                    // whatever state was active before Progression, not to Idle.
                    GameObject progressionObj = GameObject.Find("ProgressionObj");
                    if (progressionObj != null)
                    {
                        audioController.playNoClickAudio();
                        revertPause(false, true);
                        ProgressionScript progressionScript = progressionObj.GetComponent<ProgressionScript>();
                        progressionScript.closeProgressionPopup();
                        backGameState();
                        updateGameState();
                    }
                    break;

                case "Progression_logoCanvas":
                    audioController.playClickAudio();
                    StartLogoDesign();
                    break;

                case "ResultCompleteObjective_button":
                    // Both result buttons reset stageEndSequence to -1 first.
                    // tryMainObjectiveComplete returns a phase, or -1 when the objective is not
                    // complete; -1 leaves everything else untouched. A return of 2, for example,
                    // runs doDayEndSequence(2), while ResultContinue_button always passes 0.
                    stageEndSequence = -1;
                    int resultObjectiveCurrPhase = tryMainObjectiveComplete();
                    if (resultObjectiveCurrPhase > -1)
                    {
                        audioController.playClickAudio();
                        doDayEndSequence(resultObjectiveCurrPhase);
                    }
                    break;

                case "ResultContinue_button":
                    audioController.playClickAudio();
                    stageEndSequence = -1;
                    doDayEndSequence(0);
                    break;

                //Button in GameOver Screen
                case "ResultMainMenu_button":
                    // The result popup is destroyed before the game-over transition starts. This
                    // button plays no click sound.
                    commonScreenObject.destroyPrefab(resultObj);
                    viewController.showScreenTransition("GAME_OVER", "Images/masking/showdown-masking", false, 0f, string.Empty);
                    break;

                case "RewardContinue_button":
                    viewController.enableCamPan();
                    viewController.enableCamZoom();
                    audioController.playClickAudio();

                    // One continue button serves three popups, dismissed in fixed priority:
                    // penalty, then reward, then the day-end result. A single click dismisses only
                    // the first one that exists. Camera pan and zoom are re-enabled first in every
                    // case.
                    if (penaltyObj != null)
                    {
                        dismissPenalty();
                    }
                    else if (rewardObj != null)
                    {
                        dismissReward();
                    }
                    else if (resultObj != null)
                    {
                        dismissDayEndReward();
                    }
                    break;

                case "BlessingContinue_button":
                    audioController.playClickAudio();
                    dismissGodBlessing();
                    break;

                case "dishDoneContinue_button":
                    audioController.playClickAudio();
                    dismissDishDonePopup();
                    eventRootScript.checkDishDoneSlideIn();
                    break;

                case "WantedResultContinue_button":
                    audioController.playClickAudio();
                    // The wanted-sinner result shares rewardObj. If rewardObj is null, the click
                    // only plays the sound.
                    if (rewardObj != null)
                    {
                        dismissWantedSinnerResultPopup();
                    }
                    break;

                case "LogoRewardContinue_button":
                    audioController.playClickAudio();
                    dismissLogoReward();
                    break;

                case "ShowdownWin_continue":
                    audioController.playClickAudio();
                    // The current showdown's refId is parsed as a number to find the logo parts
                    // unlocked by mode "SHOWDOWN" with that value.
                    int currShowdownId = CommonAPI.parseInt(currShowdown.getShowdownRefId());
                    List<LogoPart> unlockedLogos = gameData.getLogoPartsByUnlockModeValue("SHOWDOWN", currShowdownId);
                    // When logos unlock, the showdown reward is dismissed with false as the third
                    // argument and the logo reward opens with the prefix "Showdown_". The case
                    // "Showdown_LogoRewardContinue_button" further down carries that prefix.
                    // Without logos, the third argument is true.
                    if (unlockedLogos.Count > 0)
                    {
                        dismissShowdownReward(currShowdown, true, false);
                        showLogoReward(unlockedLogos, "Showdown_");
                    }
                    else
                    {
                        dismissShowdownReward(currShowdown, true, true);
                    }
                    break;

                case "ShowdownLose_continue":
                    audioController.playClickAudio();
                    dismissShowdownReward(currShowdown, false, true);
                    break;

                case "Showdown_LogoRewardContinue_button":
                    dismissShowdownLogoReward(currShowdown);
                    break;

                case "DemoFeedback_button":
                    audioController.playClickAudio();
                    // Opens an external page in the system browser through Application.OpenURL.
                    // The game state and pause are left as they are.
                    Application.OpenURL("https://feedback.example/form");
                    break;

                case "DemoDiscord_button":
                    audioController.playClickAudio();
                    Application.OpenURL("https://community.example/discord");
                    break;

                case "DemoSteam_button":
                    audioController.playClickAudio();
                    storePageButtonAction();
                    break;

                case "GameEnd_mask":
                    // gameEndClicked is set on the first click and never cleared here. Repeated
                    // clicks on the end mask cannot start a second fade-out and transition.
                    if (!gameEndClicked)
                    {
                        gameEndClicked = true;
                        audioController.playClickAudio();
                        audioController.fadeoutBGM(0.01f);
                        viewController.showScreenTransition("MAIN_MENU", "Images/masking/cutscene-masking", false, 1f, string.Empty);
                    }
                    break;

                case "DemoStartMenu_button":
                    audioController.playClickAudio();
                    viewController.showScreenTransition("MAIN_MENU", "Images/masking/cutscene-masking", false, 0f, string.Empty);
                    break;

                case "DemoQuit_button":
                    audioController.playClickAudio();
                    // Application.Quit has no effect when running inside the Unity editor.
                    Application.Quit();
                    break;

                case "GameOverStartMenu_button":
                    audioController.playClickAudio();
                    viewController.showScreenTransition("MAIN_MENU", "Images/masking/cutscene-masking", false, 0f, string.Empty);
                    break;

                case "GameOverLoad_button":
                    audioController.playClickAudio();
                    // The load-game transition passes "0" as its last argument. The other
                    // transitions in this method pass an empty string.
                    viewController.showScreenTransition("LOAD_GAME", "Images/masking/cutscene-masking", false, 0f, "0");
                    break;

                // CreditsTest_button, ShowdownTest_button, CutsceneTest_button and LogoTest_button
                // are test hooks that pause the game and start content directly. They skip the
                // state checks of normal play.
                case "CreditsTest_button":
                    setPause(true, false, false, true);
                    showGameCredits(true);
                    break;

                case "ShowdownTest_button":
                    setPause(true, false, false, true);
                    // The showdown refId is read from the text of the "ShowdownTest_inputField"
                    // label. startShowdown runs only when game data returns a showdown with a
                    // non-empty refId for it.
                    string showdownRefId = GameObject.Find("ShowdownTest_inputField").GetComponent<UILabel>().text;
                    if (gameData.getShowdownByRefId(showdownRefId).getShowdownRefId() != string.Empty)
                    {
                        startShowdown(showdownRefId);
                    }
                    break;

                case "CutsceneTest_button":
                    string cutsceneSetId = GameObject.Find("CutsceneTest_inputField").GetComponent<UILabel>().text;
                    Dictionary<string, CutsceneLine> setList = gameData.getCutsceneListBySetId(cutsceneSetId);
                    // A cutscene set id with at least one line is queued on its own. Otherwise
                    // each id in game.cutsceneTestRefId is queued. The queue is shown in both
                    // cases.
                    if (setList.Count > 0)
                    {
                        queueCutscene(cutsceneSetId);
                    }
                    else
                    {
                        foreach (string testCutsceneRefId in game.cutsceneTestRefId)
                        {
                            queueCutscene(testCutsceneRefId);
                        }
                    }
                    showCutsceneQueue(string.Empty, true);
                    break;

                case "LogoTest_button":
                    setPause(true, false, false, true);
                    StartLogoDesign();
                    break;

                case "LabButton":
                    if (enableHudFeatures)
                    {
                        if (gameState != GameState.Research)
                        {
                            audioController.playClickAudio();
                            setPause(true, true, true, true);
                            infoRootScript.showLabV2();
                            setGameState(GameState.Research, true);
                            updateGameState();
                        }
                        else
                        {
                            audioController.playNoClickAudio();
                            infoRootScript.closeInfoWindow();
                            setGameState(GameState.Idle, true);
                            setPause(false, true, true, true);
                        }
                    }
                    break;

                case "BarButton":
                    if (enableHudFeatures)
                    {
                        if (gameState != GameState.Bar)
                        {
                            audioController.playClickAudio();
                            setPause(true, true, true, true);
                            infoRootScript.showBar();
                            setGameState(GameState.Bar, true);
                            updateGameState();
                        }
                        else
                        {
                            audioController.playNoClickAudio();
                            infoRootScript.closeInfoWindow();
                            setGameState(GameState.Idle, true);
                            setPause(false, true, true, true);
                        }
                    }

                    break;

                case "InventoryButton":
                    if (enableHudFeatures)
                    {
                        if (gameState != GameState.Inventory)
                        {
                            audioController.playClickAudio();
                            setPause(true, true, true, true);
                            infoRootScript.showInventory(1);
                            setGameState(GameState.Inventory, true);
                            updateGameState();
                        }
                        else
                        {
                            audioController.playNoClickAudio();
                            infoRootScript.closeInfoWindow();
                            setGameState(GameState.Idle, true);
                            setPause(false, true, true, true);
                        }
                    }
                    break;

                case "Refresh_button":
                    audioController.playClickAudio();
                    infoRootScript.navigateList(0);
                    break;

                case "filter_title":
                    audioController.playClickAudio();
                    infoRootScript.toggleFilter();
                    break;

                case "starchshop_button":
                    audioController.playClickAudio();
                    viewController.showScreenTransition("STARCH_SHOP_IN", "Images/masking/starchshop-masking", false, 0f, string.Empty);
                    break;

                case "LayoutButton":
                    fieldRootScript.closeStationMenu();
                    audioController.playClickAudio();
                    infoRootScript.clearHud(gameData.getTextByRefId("layoutHudText"));
                    infoRootScript.showGlobalCloseButton();
                    fieldRootScript.disableStationObj();
                    setGameState(GameState.Layout, true);
                    setPause(true, false, false, true);
                    updateGameState();
                    break;

                // Ends the HUD-clearing modes started by LayoutButton, the station shop, inventory
                // placement, the power-up list and MaintenanceButton, which all call
                // showGlobalCloseButton.
                case "GlobalCloseButton":
                    audioController.playNoClickAudio();

                    bool closeSource = false;
                    string closeSourceMaintainType = string.Empty;

                    GameState currGameState = getGameState();

                    switch (currGameState)
                    {
                        // Layout mode disabled the station objects when it started, so closing
                        // turns them back on. Unpausing happens only if the game is still paused.
                        case GameState.Layout:
                            closeSource = true;
                            if (paused)
                            {
                                setPause(false, true, true, true);
                            }
                            fieldRootScript.enableStationObj();
                            break;

                        // A station bought in the shop is added to the player before it is placed,
                        // so cancelling the placement removes it again with placeType "SHOP". A
                        // station taken from inventory ("INVENTORY") stays with the player. Both
                        // placement fields are cleared.
                        case GameState.PlaceStation:
                            fieldRootScript.swapStationsHoverCancel();
                            closeSource = true;
                            if (paused)
                            {
                                setPause(false, true, true, true);
                            }

                            switch (placeType)
                            {
                                case "SHOP":
                                    player.removeStation(placeStation);
                                    break;

                                default:
                                    break;
                            }

                            placeStation = string.Empty;
                            placeType = string.Empty;
                            break;

                        // In StationModule mode placeStation holds a power-up's refId, not a
                        // station id. It is cleared here, and closing returns to the inventory
                        // instead of Idle.
                        case GameState.StationModule:
                            closeSource = true;
                            closeSourceMaintainType = "STATION_MODULE";
                            placeStation = string.Empty;
                            placeType = string.Empty;
                            break;

                        case GameState.Maintenance:
                            closeSource = true;
                            break;
                    }

                    // Only the four modes above restore the HUD. In any other state closeSource
                    // stays false, the HUD is not shown, and the state still goes to Idle below.
                    if (closeSource)
                    {
                        infoRootScript.showHud();
                    }

                    // Back to the inventory scene for station shop
                    switch (closeSourceMaintainType)
                    {
                        // Closing module placement reopens the inventory on tab 2 and sets the
                        // Inventory state, so the player returns to the list the power-up came
                        // from.
                        case "STATION_MODULE":
                            infoRootScript.showInventory(1);
                            setGameState(GameState.Inventory, true);
                            infoRootScript.selectTab(2, true);
                            updateGameState();
                            break;

                        default:
                            setGameState(GameState.Idle, true);
                            updateGameState();
                            break;
                    }
                    // The close button is hidden last, after the HUD and state have been restored.
                    infoRootScript.hideGlobalCloseButton();
                    break;

                // Normal Expanding the Ingredient List
                case "IngExpandButton":
                // The expand button and every salt, pepper, honey and chilli icon or label toggle
                // the same ingredient list. The "IngPanel_n" prefix in the default split does the
                // same.
                case "saltIcon":
                case "mainLabel-salt":
                case "pepperIcon":
                case "mainLabel-pepper":
                case "honeyIcon":
                case "mainLabel-honey":
                case "chilliIcon":
                case "mainLabel-chilli":
                    if (infoRootScript.isListExpanded())
                    {
                        audioController.playNoClickAudio();
                        infoRootScript.compresIngList();
                    }
                    else
                    {
                        audioController.playClickAudio();
                        infoRootScript.expandIngList();
                    }
                    break;

                case "Stove":
                case "StoveButton":
                    if (enableHudFeatures)
                    {
                        if (gameState != GameState.Kitchen)
                        {
                            audioController.playClickAudio();
                            infoRootScript.showKitchen();
                            setGameState(GameState.Kitchen, true);
                            setPause(true, true, true, true);
                            fieldRootScript.showStoveScaleTween();
                            fieldRootScript.updateCookingProgress(false);
                            updateGameState();
                        }
                        else
                        {
                            audioController.playNoClickAudio();
                            infoRootScript.closeInfoWindow();
                            setGameState(GameState.Idle, true);
                            setPause(false, true, true, true);
                        }
                    }
                    break;

                // Acts only in the Research state. Total and remaining research time get the same
                // value from the info panel, and the game returns to Idle, unpausing if needed.
                case "Research_button":
                    if (gameState == GameState.Research)
                    {
                        audioController.playClickAudio();
                        Recipe currResearchRecipe = infoRootScript.getResearchRecipe();
                        player.setCurrentResearch(currResearchRecipe, true);
                        int resTime = infoRootScript.getResearchTime();
                        player.setResearchTimeTotal(resTime);
                        player.setResearchTimeLeft(resTime);
                        infoRootScript.updatePlayerInfo();
                        infoRootScript.closeInfoWindow();
                        fieldRootScript.updateResearchProgress(false);
                        setGameState(GameState.Idle, true);
                        updateGameState();
                        if (paused)
                        {
                            setPause(false, true, true, true);
                        }
                    }
                    break;

                case "Kitchen_button":
                    // What the confirm button does depends on the open window. It researches,
                    // cooks, presents a dish, serves at the bar, buys, or uses an inventory item
                    // in the six states listed. In any other state it does nothing.
                    switch (gameState)
                    {
                        case GameState.Research:
                            audioController.playClickAudio();
                            Dish currResearchDish = infoRootScript.getCookingDish();
                            // Research uses the player's own recipe record for the dish, and the
                            // research time is clamped to at least 1, so a time of 0 becomes 1.
                            Recipe recipeResearch = player.getRecipeByRefId(currResearchDish.getRecipeRefId());
                            player.setCurrentResearchV2(currResearchDish, recipeResearch, true);

                            int resTimeV2 = infoRootScript.getResearchTime();
                            resTimeV2 = Mathf.Max(resTimeV2, 1);
                            player.setResearchTimeTotal(resTimeV2);
                            player.setResearchTimeLeft(resTimeV2);

                            Facility labFacility = player.getFacilityByFacilityType(FacilityType.Laboratory);
                            // Each research started uses up one count of the laboratory's
                            // RESEARCH_TIME choice-event effect.
                            labFacility.reduceCountOnChoiceEventEffect("RESEARCH_TIME", 1);

                            infoRootScript.updatePlayerInfo();
                            infoRootScript.closeInfoWindow();
                            fieldRootScript.updateResearchProgress(true);
                            setGameState(GameState.Idle, true);
                            updateGameState();
                            if (paused)
                            {
                                setPause(false, true, true, true);
                            }
                            break;

                        // Normal Buttons
                        case GameState.Kitchen:
                            audioController.playClickAudio();
                            Dish currDish = infoRootScript.getCookingDish();
                            Recipe dishRecipe = gameData.getRecipeByRefId(currDish.getRecipeRefId());

                            // Same slot rule as the tutorial cook: the current tab minus one, so
                            // tab 1 is slot 0.
                            int cookingSlot = player.setCookDish(currDish, true, (infoRootScript.getCurrTabIndex() - 1));
                            if (cookingSlot == -1)
                            {
                                CommonAPI.debugError("dish not assigned to any slot");
                            }

                            int cookTimeMax = dishRecipe.getCookTime();

                            //activate range module
                            Facility range = player.getFacilityByFacilityType(FacilityType.Range);
                            StarchItem moduleStarchItem = range.getFacilityModule();
                            float moduleValue = range.getFacilityModuleValue("COOK_SPEED");
                            if (moduleValue > 0f)
                            {
                                bool moduleDepleted = range.reduceModuleLifespan(1);
                                string showText = string.Empty;
                                if (moduleDepleted)
                                {
                                    showText = moduleStarchItem.getName() + " depleted.";
                                }
                                eventRootScript.addV3EventScroll(turns, moduleStarchItem.getName() + " activated"
                                                                        + " on " + range.getName()
                                                                        + ". Cooking speed increased by " + CommonAPI.convertRatioToPercent2DP(moduleValue) + "% "
                                                                        + showText);
                            }
                            //add cooking duration change because of facility
                            Facility rangeEvent = range;
                            // rangeEvent is the same range facility as above. The module ratio and
                            // the COOK_TIME event both come from it.
                            float timeChangeEventEffect = rangeEvent.getChoiceEventEffect("COOK_TIME");

                            int timeAddonEvent = 0;
                            if (timeChangeEventEffect < 0)
                            {
                                timeAddonEvent = Mathf.FloorToInt((float)cookTimeMax * timeChangeEventEffect);
                                eventRootScript.addV3EventScroll(turns, rangeEvent.getName() + " cooking duration "
                                                                        + CommonAPI.convertRatioToPercent2DP(timeChangeEventEffect) + "%.");
                            }
                            else
                            {
                                timeAddonEvent = Mathf.CeilToInt((float)cookTimeMax * timeChangeEventEffect);
                                eventRootScript.addV3EventScroll(turns, rangeEvent.getName() + " cooking duration "
                                                                        + "+" + CommonAPI.convertRatioToPercent2DP(timeChangeEventEffect) + "%.");
                            }
                            rangeEvent.reduceCountOnChoiceEventEffect("COOK_TIME", 1);

                            // Worked example: cook time 30, CookTime upgrade 0.1, no module and
                            // event addon +3 give 30 - RoundToInt(3) + 3 = 30. With a module of
                            // 0.5 as well: 30 - RoundToInt(18) + 3 = 15.
                            int calCookingTime = cookTimeMax - Mathf.RoundToInt(cookTimeMax * (player.getUpgradeValueByType(UpgradeType.CookTime) + moduleValue)) + timeAddonEvent;
                            calCookingTime = Mathf.Max(calCookingTime, 1); //cannot be negative. floor is 1.

                            player.setCookTimeMax(cookingSlot, calCookingTime);
                            player.setCookTimeLeft(cookingSlot, calCookingTime);
                            infoRootScript.updatePlayerInfo();
                            fieldRootScript.updateCookingProgress(true);

                            //select another tab or return to idle state
                            int currTabIndexKitchen = player.GetInActiveRange() + 1;

                            // GetInActiveRange returns the next slot to fill, and +1 turns it into
                            // a tab index: slot 0 opens tab 1. A return of -1 gives 0, which
                            // closes the kitchen and goes back to Idle.
                            if (currTabIndexKitchen > 0)
                            {
                                // The window is closed and reopened, and the stove tween and
                                // progress redrawn, before the next tab is selected. The kitchen
                                // then shows the state after this dish was assigned.
                                infoRootScript.closeInfoWindow();
                                infoRootScript.showKitchen();
                                fieldRootScript.showStoveScaleTween();
                                fieldRootScript.updateCookingProgress(true);
                                infoRootScript.selectTab(currTabIndexKitchen, false);
                            }
                            else
                            {
                                infoRootScript.closeInfoWindow();
                                setGameState(GameState.Idle, true);
                                updateGameState();
                                if (paused)
                                {
                                    setPause(false, true, true, true);
                                }
                            }
                            break;

                        case GameState.Tribute:
                            // Without a dish ready to present, the tribute confirm button opens
                            // the kitchen instead, with the same steps as the Stove button.
                            if (infoRootScript.checkHasDish())
                            {
                                // Selected Deity
                                audioController.playClickAudio();
                                DeityV3 selectedDeity = infoRootScript.getSelectedDeity();

                                // Selected Dish
                                Dish selectedDish = infoRootScript.getSelectedDish();
                                Recipe recipe = gameData.getRecipeByRefId(selectedDish.getRecipeRefId());

                                DeityOrder order = selectedDeity.getOrder();
                                StageV3 stage = player.getCurrentStage();
                                StarchItem selectedTopping = infoRootScript.addTopping();
                                if (selectedTopping.getStarchItemRefId() != string.Empty)
                                {
                                    eventRootScript.addV3EventScroll(turns, "Topping: " + selectedTopping.getName() + " added to " + selectedDish.getDishName() + ". (Final Score: " + selectedDish.getTotalDishScore() + ")");
                                }

                                order.addSubmitCount(1); //submit count
                                selectedDish.setIsStored(false); //remove from storage

                                // Worked example of the per-dish favor below: base 50 and score 20
                                // give 50 × 50^1.5 / 1000 = 50 × 353.55 / 1000 = 17.68, which
                                // rounds to 18. A preferred meal adds RoundToInt(1.8) = 2, so the
                                // order accumulates 20.
                                float orderBaseFavor = order.getBaseFavor();

                                // Get Favor
                                int earnFavor = Mathf.RoundToInt(orderBaseFavor
                                                                 * Mathf.Pow(selectedDish.getTotalDishScore() + 30f,
                                                                             1.5f)
                                                                 / 1000);

                                //Meal Preference Bonus
                                int preferenceBonusAmount = 0;
                                if (recipe.checkMealPreference(player.getCurrentPhase()))
                                {
                                    preferenceBonusAmount = Mathf.RoundToInt(earnFavor * 0.1f); //10perc bonus
                                }

                                order.addFinalFavor(earnFavor + preferenceBonusAmount);

                                //update
                                pantheonRootScript.updateAllDeityStats();

                                // Pass
                                int deityIndex = pantheonRootScript.getDeityIndex(selectedDeity);
                                pantheonRootScript.showDeityComment(deityIndex, gameData.getRandomTextFromSetList(selectedDeity.getOrderPassComment()), false);
                                eventRootScript.addV3EventScroll(turns, selectedDish.getDishName() + " presented to " + selectedDeity.getName() + ".");

                                // A completed order pays out, adds experience to that deity from
                                // the same amount, and starts the stage cooldown. The order is
                                // counted for day and total statistics before the achievement
                                // check. An incomplete order only plays the success sound.
                                if (order.checkIsComplete())
                                {
                                    audioController.playRequestSuccessAudio(order.getDeityOrderId());
                                    pantheonRootScript.showDeityAnimation(selectedDeity, deityIndex, ModelAnim.happy, 1.5f);
                                    // Rounding uses RoundToInt, which rounds halves to the nearest
                                    // even number. A finalFavor of 5 with timePatience 0.5 adds
                                    // RoundToInt(2.5) = 2, not 3.
                                    int earnFavor2 = order.getFinalFavor() + Mathf.RoundToInt(order.getTimePatience() * 1f * order.getFinalFavor()); // time patience gives more booose
                                    int favorUpBonus = Mathf.RoundToInt(earnFavor2 * player.getUpgradeValueByType(UpgradeType.GodFavorUp));
                                    earnFavor2 = Mathf.RoundToInt(earnFavor2 * player.getUpgradeMultAddByType(UpgradeType.GodFavorUp));
                                    player.addFavor(earnFavor2, true);
                                    infoRootScript.showAddFavor(earnFavor2);
                                    pantheonRootScript.addExpToDeityFromFavor(deityIndex, earnFavor2);
                                    selectedDeity.finishOrder(true);
                                    selectedDeity.setOrderCooldownTime(stage.getDeityOrderCooldownTime());

                                    string successMsg = string.Empty + earnFavor2;
                                    if (favorUpBonus > 0)
                                    {
                                        successMsg += " (Favor Bonus +" + favorUpBonus + ")";
                                    }
                                    eventRootScript.addV3EventScroll(turns, selectedDeity.getName() + " order complete! " + successMsg + " Favor received.");
                                    eventRootScript.updateV3EventTop(turns, getGameState().ToString(), false);
                                    // For Achievement
                                    player.addDayStat("ORDER", 1);
                                    player.addTotalStat("ORDER", 1);
                                    checkAchievement();
                                }
                                else
                                {
                                    audioController.playRequestSuccessAudio(order.getDeityOrderId());
                                }

                                //update
                                pantheonRootScript.setDeityOrderDisplay(order, deityIndex);
                                // The order display, the dish info for the same deity and the
                                // player info are refreshed whether or not the order completed, so
                                // the submit count shows at once.
                                infoRootScript.showDishInfo(selectedDeity);
                                infoRootScript.updatePlayerInfo();
                                pantheonRootScript.updateAllDeityStats();
                            }
                            else
                            {
                                audioController.playClickAudio();
                                infoRootScript.showKitchen();
                                setGameState(GameState.Kitchen, true);
                                setPause(true, true, true, true);
                                fieldRootScript.showStoveScaleTween();
                                fieldRootScript.updateCookingProgress(false);
                                updateGameState();
                            }
                            break;

                        // At the bar the dish leaves storage, and its total score is passed
                        // directly as the favor amount: a dish scoring 85 gives 85.
                        case GameState.Bar:
                            // Selected Dish
                            audioController.playClickAudio();
                            Dish selectedDishBar = infoRootScript.getSelectedDish();
                            int quickFavorAmount = 0;

                            selectedDishBar.setIsStored(false); //remove from storage
                            quickFavorAmount = selectedDishBar.getTotalDishScore();
                            infoRootScript.AddBarFavor(quickFavorAmount);

                            infoRootScript.showBarInfo();
                            infoRootScript.updatePlayerInfo();
                            pantheonRootScript.updateAllDeityStats();

                            // For Achievement
                            checkAchievement();
                            break;

                        case GameState.StationShop:
                            bool hasEnoughFavor = false;
                            int buildCost = 0;
                            // The shop has two pages, chosen by getShopItemState: "STATIONS"
                            // places a new station on the field and "FACILITIES" replaces a
                            // facility. Any other value does nothing.
                            switch (infoRootScript.getShopItemState())
                            {
                                case "STATIONS":
                                    // Selected Station
                                    BaseStationV3 selectedStation = infoRootScript.getSelectedShopStation();
                                    // The build cost is scaled by the StationCost factor and
                                    // rounded, so a cost of 200 with a factor of 0.9 gives 180.
                                    buildCost = Mathf.RoundToInt(selectedStation.getBuildCost() * player.getUpgradeMultMinusByType(UpgradeType.StationCost));

                                    //Check Favor
                                    hasEnoughFavor = player.checkFavor(buildCost);

                                    // This branch only checks favor with checkFavor. The station
                                    // is added with the durability and build-time upgrade values,
                                    // and the game enters PlaceStation. placeStation keeps the new
                                    // id and placeType "SHOP", so GlobalCloseButton can remove the
                                    // station if placement is cancelled.
                                    if (hasEnoughFavor)
                                    {
                                        audioController.playClickAudio();
                                        //Receive Item, need to place it again
                                        StationV3 station = player.addStation(selectedStation, player.getUpgradeValueByType(UpgradeType.StationDurability), player.getUpgradeValueByType(UpgradeType.StationBuildTime));

                                        //start placing new station
                                        placeStation = station.getId();
                                        placeType = "SHOP";

                                        infoRootScript.clearHud(gameData.getTextByRefId("stationHudText"));
                                        infoRootScript.showGlobalCloseButton();
                                        setGameState(GameState.PlaceStation, true);
                                        infoRootScript.updatePlayerInfo();
                                        updateGameState();
                                    }
                                    else
                                    {
                                        audioController.playNoClickAudio();
                                        viewController.showGeneralWarningPopup(GeneralWarningPopupType.NotEnoughResource, gameData.getTextByRefId("favor"));
                                        eventRootScript.addV3EventScroll(turns, "Not enough Favor!");
                                    }
                                    break;

                                case "FACILITIES":
                                    Facility selectedFacility = infoRootScript.getSelectedFacility();
                                    buildCost = selectedFacility.getPrice();

                                    // tryUseFavor deducts the price when the player has enough and
                                    // returns false otherwise. A false result shows the resource
                                    // warning and logs "Not enough Favor!".
                                    hasEnoughFavor = player.tryUseFavor(buildCost, false);
                                    if (hasEnoughFavor)
                                    {
                                        infoRootScript.showReduceFavor(buildCost);
                                        audioController.playStationPurchasedAudio();
                                        Facility oldFacility = player.getFacilityByFacilityType(selectedFacility.getFacilityType());
                                        // The new facility takes over the old one's list of
                                        // choice-event effects, so active event effects survive an
                                        // upgrade.
                                        selectedFacility.setChoiceEventEffectList(oldFacility.getChoiceEventEffectList());

                                        switch (selectedFacility.getFacilityType())
                                        {
                                            case FacilityType.Range:
                                                // An installed range module and its remaining
                                                // lifespan move to the new range only when the old
                                                // range had one, meaning its refId is non-empty.
                                                if (oldFacility.getFacilityModule().getStarchItemRefId() != string.Empty)
                                                {
                                                    selectedFacility.setFacilityModule(oldFacility.getFacilityModule());
                                                    selectedFacility.setModuleLifespan(oldFacility.getModuleLifespan());
                                                }
                                                player.addFacility(selectedFacility);
                                                fieldRootScript.upgradeRange();
                                                fieldRootScript.updateCookingProgress(false);
                                                break;

                                            case FacilityType.Laboratory:
                                                // The first-laboratory check reads the owned
                                                // facility before addFacility replaces it, so the
                                                // unlock notice appears only for the first purchase.
                                                if (player.getFacilityByFacilityType(FacilityType.Laboratory).getFacilityRefId() == string.Empty)
                                                {
                                                    eventRootScript.addUnlocked(gameData.getTextByRefIdWithDynText("featureUnlockText", "[facilityTitle]", gameData.getTextByRefId("labTitle")));
                                                    eventRootScript.checkUnlockedSlideIn();
                                                }
                                                infoRootScript.updateHUDButtons(getGameState());
                                                player.addFacility(selectedFacility);
                                                break;

                                            case FacilityType.Bar:
                                                if (player.getFacilityByFacilityType(FacilityType.Bar).getFacilityRefId() == string.Empty)
                                                {
                                                    eventRootScript.addUnlocked(gameData.getTextByRefIdWithDynText("featureUnlockText", "[facilityTitle]", gameData.getTextByRefId("barTitle")));
                                                    eventRootScript.checkUnlockedSlideIn();
                                                }
                                                infoRootScript.updateHUDButtons(getGameState());
                                                player.addFacility(selectedFacility);
                                                break;

                                            case FacilityType.Pit:
                                                if (oldFacility.getFacilityModule().getStarchItemRefId() != string.Empty)
                                                {
                                                    selectedFacility.setFacilityModule(oldFacility.getFacilityModule());
                                                    selectedFacility.setModuleLifespan(oldFacility.getModuleLifespan());
                                                }
                                                player.addFacility(selectedFacility);
                                                // A pit upgrade keeps the old module in the same way
                                                // as the range, then calls upgradePit with the new
                                                // facility.
                                                upgradePit(selectedFacility, true);
                                                break;
                                        }
                                        updateGameState();
                                        infoRootScript.updatePlayerInfo();
                                        fieldRootScript.updateStationGrid();
                                        infoRootScript.showFacilityShopPage();
                                    }
                                    else
                                    {
                                        audioController.playNoClickAudio();
                                        viewController.showGeneralWarningPopup(GeneralWarningPopupType.NotEnoughResource, gameData.getTextByRefId("favor"));
                                        eventRootScript.addV3EventScroll(turns, "Not enough Favor!");
                                    }

                                    break;

                                default:
                                    break;
                            }
                            break;

                        case GameState.Inventory:
                            switch (infoRootScript.getInventoryTypeState())
                            {
                                case "BOOST":
                                    StarchItem selectedBoost = infoRootScript.getSelectedModule();
                                    // Boost items are installed on a facility by their effect
                                    // string: "COOK_SPEED" goes on the range, "PIT_COOLDOWN" on
                                    // the pit, and other effects do nothing.
                                    switch (selectedBoost.getEffectString())
                                    {
                                        case "COOK_SPEED":
                                            Facility rangeFacility = player.getFacilityByFacilityType(FacilityType.Range);

                                            StarchItem currMod = rangeFacility.getFacilityModule();
                                            // A facility holds one module. If one is already
                                            // installed, a warning naming the facility type
                                            // appears and no item is used.
                                            if (currMod.getStarchItemRefId() != string.Empty)
                                            {
                                                viewController.showGeneralWarningPopup(GeneralWarningPopupType.cancelFacBuffDebuff, FacilityType.Range.ToString());
                                            }
                                            else
                                            {
                                                // tryUseItem(1, false, true) uses one item and
                                                // returns whether it succeeded. Only then is the
                                                // module set and the particle effect shown.
                                                if (selectedBoost.tryUseItem(1, false, true))
                                                {
                                                    audioController.playPowerUpAudio();
                                                    fieldRootScript.showStoveModuleParticles();
                                                    rangeFacility.setFacilityModule(selectedBoost);
                                                    // checkOwnCount(1) tests whether at least one item
                                                    // remains after use. The list page is reopened with
                                                    // false when items remain and with true when none
                                                    // are left.
                                                    if (selectedBoost.checkOwnCount(1))
                                                    {
                                                        infoRootScript.showStationPowerUpListPage("FACILITY", false);
                                                    }
                                                    else
                                                    {
                                                        infoRootScript.showStationPowerUpListPage("FACILITY", true);
                                                    }
                                                }
                                            }

                                            updateGameState();
                                            fieldRootScript.updateStationGrid();

                                            break;

                                        case "PIT_COOLDOWN":
                                            Facility pitFacility = player.getFacilityByFacilityType(FacilityType.Pit);
                                            StarchItem currMod2 = pitFacility.getFacilityModule();
                                            if (currMod2.getStarchItemRefId() != string.Empty)
                                            {
                                                viewController.showGeneralWarningPopup(GeneralWarningPopupType.cancelFacBuffDebuff, FacilityType.Pit.ToString());
                                            }
                                            else
                                            {
                                                if (selectedBoost.tryUseItem(1, false, true))
                                                {
                                                    audioController.playPowerUpAudio();
                                                    fieldRootScript.showPitModuleParticles();
                                                    pitFacility.setFacilityModule(selectedBoost);

                                                    if (selectedBoost.checkOwnCount(1))
                                                    {
                                                        infoRootScript.showStationPowerUpListPage("FACILITY", false);
                                                    }
                                                    else
                                                    {
                                                        infoRootScript.showStationPowerUpListPage("FACILITY", true);
                                                    }
                                                }
                                            }
                                            break;

                                        default:
                                            break;
                                    }

                                    updateGameState();
                                    fieldRootScript.updateStationGrid();
                                    break;

                                case "POWER UPS":
                                    audioController.playClickAudio();
                                    StarchItem selectedModule = infoRootScript.getSelectedModule();
                                    // placeStation is reused to hold the power-up's refId for the
                                    // StationModule mode. The station click in that mode reads it
                                    // back through getStarchItemByRefId.
                                    placeStation = selectedModule.getStarchItemRefId();

                                    infoRootScript.clearHud(gameData.getTextByRefId("moduleHudText"));
                                    infoRootScript.showGlobalCloseButton();
                                    setGameState(GameState.StationModule, false);
                                    setPause(true, false, false, true);

                                    infoRootScript.updatePlayerInfo();
                                    updateGameState();
                                    fieldRootScript.updateStationGrid();
                                    break;

                                case "STATION":
                                    StationV3 selectedInvStationV3 = infoRootScript.getSelectedInventoryStation();

                                    audioController.playClickAudio();
                                    // Placing from the inventory sets placeType "INVENTORY", so
                                    // cancelling with GlobalCloseButton keeps the station.
                                    placeStation = selectedInvStationV3.getId();
                                    placeType = "INVENTORY";

                                    infoRootScript.clearHud(gameData.getTextByRefId("stationHudText"));
                                    infoRootScript.showGlobalCloseButton();
                                    setGameState(GameState.PlaceStation, true);
                                    setPause(true, false, false, true);

                                    infoRootScript.updatePlayerInfo();
                                    updateGameState();
                                    fieldRootScript.updateStationGrid();
                                    break;

                                default:
                                    break;
                            }
                            break;

                        default:
                            break;
                    }
                    break;

                // The close button goes back to the previous state through backGameState rather
                // than forcing Idle.
                case "InfoClose_button":
                    audioController.playNoClickAudio();
                    infoRootScript.closeInfoWindow();
                    backGameState();
                    setPause(false, true, true, true);
                    updateGameState();
                    break;

                case "BackgroundCollider":
                    GameState bgState = getGameState();
                    // Background clicks close the open window only in window states. In Idle, the
                    // placement and layout modes and the tutorial they are ignored, because clicks
                    // on the field belong to those modes.
                    if (bgState != GameState.Idle && bgState != GameState.PlaceStation
                       && bgState != GameState.Layout && bgState != GameState.Tutorial
                       && bgState != GameState.StationModule)
                    {
                        audioController.playNoClickAudio();
                        infoRootScript.closeInfoWindow();
                        backGameState();
                        setPause(false, true, true, true);
                        updateGameState();
                    }
                    break;

                case "PagePrev_button":
                    audioController.playClickAudio();
                    infoRootScript.navigateList(-1);
                    break;

                case "PageNext_button":
                    audioController.playClickAudio();
                    infoRootScript.navigateList(1);
                    break;

                case "ToppingPagePrev_button":
                    infoRootScript.navigateToppingList(-1);
                    break;

                case "ToppingPageNext_button":
                    infoRootScript.navigateToppingList(1);
                    break;

                case "Button_Pause":
                    audioController.playClickAudio();
                    // The pause button passes (true, false, true, true), a different pattern from
                    // the one the windows use.
                    setPause(true, false, true, true);
                    break;

                case "Button_Play":
                    audioController.playClickAudio();
                    // The play buttons set speed 1, 2, 4 or 8. Button_Play goes back to normal
                    // speed.
                    setSpeed(1); //resetSpeed
                    break;

                case "Button_Play2":
                    audioController.playClickAudio();
                    setSpeed(2);
                    break;

                case "Button_Play4":
                    audioController.playClickAudio();
                    setSpeed(4);
                    break;

                case "Button_Play8":
                    audioController.playClickAudio();
                    setSpeed(8);
                    break;

                case "Settings_button":
                    if (enableHudFeatures)
                    {
                        audioController.playClickAudio();
                        showSettings(overHudPanel.gameObject, "MAIN");
                    }
                    break;

                case "AddFavor_button":
                    // Test button: adds 1000 favor and 5000 starch directly, with no sound or
                    // display update.
                    player.addFavor(1000);
                    player.addStarch(5000);
                    break;

                case "AddExp_button":
                    addExpToCurrDeity();
                    break;

                case "AddIng_button":
                    addIngredient();
                    break;

                case "AddOrderCount_button":
                    addCompleteOrderCountToCurrDeity();
                    break;

                case "Choice1_button":
                    audioController.playClickAudio();
                    // Both choice buttons remove one sinner from the pit when
                    // selectChoiceEventResult returns true. On false the pit is left unchanged.
                    bool res1 = selectChoiceEventResult(1);
                    if (res1)
                    {
                        player.reducePitCapacity(1);
                        fieldRootScript.updatePitDisplay();
                    }
                    break;

                case "Choice2_button":
                    audioController.playClickAudio();
                    bool res2 = selectChoiceEventResult(2);
                    if (res2)
                    {
                        player.reducePitCapacity(1);
                        fieldRootScript.updatePitDisplay();
                    }
                    break;

                case "ChoiceContinue_button":
                    audioController.playClickAudio();
                    dismissChoiceEvent();
                    break;

                case "SinnerEvent_button":
                    audioController.playClickAudio();
                    dismissSinnerEvent();
                    pantheonRootScript.updateAllDeityStats();
                    break;

                case "DeitySinnerEvent_button":
                    SinnerEvent currSinnerEvent = player.getCurrSinnerEvent();
                    // Opens the sinner event only when one is active, meaning the current event's
                    // refId is non-empty.
                    if (currSinnerEvent.getSinnerEventRefId() != string.Empty)
                    {
                        audioController.playClickAudio();
                        showSinnerEvent(false);
                        pantheonRootScript.updateAllDeityStats();
                    }
                    break;

                case "Report_button":

                    SinnerEvent sinnerEventReport = player.getCurrSinnerEvent();
                    if (sinnerEventReport.getSinnerEventRefId() != string.Empty)
                    {
                        audioController.playClickAudio();
                        DeityV3 sinnerDeity = gameData.getDeityByRefId(player.getSinnerEventDeity());
                        // The report succeeds only if the sinner shown in the info panel has the
                        // same id as the event's sinner. A wrong report costs the event's penalty
                        // favor.
                        if (infoRootScript.getCurrentSinner().getId() == player.getEventSinner().getId())
                        {
                            string reportReward = string.Empty;
                            List<Hashtable> rewardList = new List<Hashtable>();
                            List<Hashtable> eventRewardList = sinnerEventReport.getRewardList();

                            foreach (Hashtable reward in eventRewardList)
                            {
                                string rewardType = reward["type"].ToString();
                                int minAmount = CommonAPI.parseInt(reward["min"].ToString());
                                int maxAmount = CommonAPI.parseInt(reward["max"].ToString());
                                // UnityEngine.Random.Range with integers excludes its upper bound,
                                // so maxAmount + 1 makes the amount inclusive: min 2 and max 5
                                // give 2, 3, 4 or 5.
                                int amount = UnityEngine.Random.Range(minAmount, maxAmount + 1);

                                switch (rewardType)
                                {
                                    case "INGREDIENT":
                                        string ingRefId = reward["ingredient"].ToString();
                                        IngredientV3 addIng = gameData.getIngredientByRefId(ingRefId);
                                        IngredientQuality ingQuality = CommonAPI.convertStringToIngredientQuality(reward["quality"].ToString());

                                        //Ingredient Random
                                        if (ingRefId == "0")
                                        {
                                            // Ingredient refId "0" means a random ingredient. With
                                            // a quality set, it is drawn from the PRIMARY list.
                                            // With quality None, it is drawn from the whole
                                            // ingredient list.
                                            if (ingQuality != IngredientQuality.None)
                                            {
                                                List<IngredientV3> ingListP = gameData.getIngredientListByType("PRIMARY");
                                                addIng = ingListP[UnityEngine.Random.Range(0, ingListP.Count)];
                                            }
                                            else
                                            {
                                                List<IngredientV3> ingList = gameData.getIngredientList();
                                                addIng = ingList[UnityEngine.Random.Range(0, ingList.Count)];
                                            }
                                        }

                                        // Primary ingredients always get a quality, and None
                                        // becomes Low, Mid or High with equal chance. Other
                                        // ingredients always get None.
                                        if (addIng.getIngredientType() == "PRIMARY")
                                        {
                                            if (ingQuality == IngredientQuality.None)
                                            {
                                                List<IngredientQuality> ingQualityRandomList = new List<IngredientQuality>();
                                                ingQualityRandomList.Add(IngredientQuality.Low);
                                                ingQualityRandomList.Add(IngredientQuality.Mid);
                                                ingQualityRandomList.Add(IngredientQuality.High);
                                                ingQuality = ingQualityRandomList[UnityEngine.Random.Range(0, ingQualityRandomList.Count)];
                                            }
                                        }
                                        else
                                        {
                                            ingQuality = IngredientQuality.None;
                                        }
                                        addIngredientWithAnim(addIng, ingQuality, amount);
                                        // Reward texts are joined with ", ": a primary ingredient
                                        // then starch reads like "name (Mid) x2, 30 $tarch".
                                        // Quality appears only for primary ingredients.
                                        if (reportReward != string.Empty)
                                        {
                                            reportReward += ", ";
                                        }
                                        if (addIng.getIngredientType() == "PRIMARY")
                                        {
                                            reportReward += addIng.getIngredientName() + " (" + ingQuality + ") " + "x" + amount;
                                        }
                                        else
                                        {
                                            reportReward += addIng.getIngredientName() + " " + "x" + amount;
                                        }

                                        // Each reward is also recorded as a Hashtable with "type"
                                        // and "amt", plus "name" for ingredients and experience.
                                        // The list goes to the result popup.
                                        Hashtable rewardInfo = new Hashtable();
                                        rewardInfo.Add("type", "INGREDIENT");
                                        rewardInfo.Add("name", addIng.getIngredientName());
                                        rewardInfo.Add("amt", amount.ToString());
                                        rewardList.Add(rewardInfo);
                                        break;

                                    case "STARCH":
                                        player.addStarch(amount);
                                        if (reportReward != string.Empty)
                                        {
                                            reportReward += ", ";
                                        }
                                        reportReward += amount + " $tarch";

                                        Hashtable rewardInfo2 = new Hashtable();
                                        rewardInfo2.Add("type", "STARCH");
                                        rewardInfo2.Add("amt", amount.ToString());
                                        rewardList.Add(rewardInfo2);
                                        break;

                                    case "FAVOR":
                                        player.addFavor(amount);
                                        if (reportReward != string.Empty)
                                        {
                                            reportReward += ", ";
                                        }
                                        reportReward += amount + " Favor";
                                        infoRootScript.showAddFavor(amount);

                                        Hashtable rewardInfo3 = new Hashtable();
                                        rewardInfo3.Add("type", "FAVOR");
                                        rewardInfo3.Add("amt", amount.ToString());
                                        rewardList.Add(rewardInfo3);
                                        break;

                                    case "EXP":
                                        // Experience rewards go to the deity tied to the sinner
                                        // event, found by getSinnerEventDeity, not to the deity
                                        // currently selected.
                                        pantheonRootScript.addExpToDeity(pantheonRootScript.getDeityIndex(sinnerDeity), amount);
                                        if (reportReward != string.Empty)
                                        {
                                            reportReward += ", ";
                                        }
                                        reportReward += sinnerDeity.getName() + " Exp +" + amount;

                                        Hashtable rewardInfo4 = new Hashtable();
                                        rewardInfo4.Add("type", "EXP");
                                        rewardInfo4.Add("name", sinnerDeity.getName());
                                        rewardInfo4.Add("amt", amount.ToString());
                                        rewardList.Add(rewardInfo4);
                                        break;
                                }
                            }

                            // The reporting deity comments from the success text set, the reward
                            // line is logged, and the event is finished before the result popup
                            // opens.
                            int approveDeityIndex = pantheonRootScript.getDeityIndex(sinnerDeity);
                            pantheonRootScript.showDeityComment(approveDeityIndex, gameData.getRandomTextFromSet("SINNER_EVENT_REPORT_SUCCESS"), false);
                            eventRootScript.addV3EventScroll(turns, "Sinner reported! Reward received: " + reportReward);
                            finishSinnerEvent();
                            showWantedSinnerResultPopup(sinnerEventReport, true, string.Empty, rewardList);
                        }
                        else
                        {
                            // A wrong report charges the event's penalty favor through tryUseFavor
                            // with one argument. It finishes the event and shows the result popup
                            // with the "penaltyText01" message and an empty reward list.
                            int penaltyAmount = sinnerEventReport.getPenaltyFavor();
                            player.tryUseFavor(penaltyAmount);
                            infoRootScript.showReduceFavor(penaltyAmount);

                            int rejectDeityIndex = pantheonRootScript.getDeityIndex(sinnerDeity);
                            pantheonRootScript.showDeityComment(rejectDeityIndex, gameData.getRandomTextFromSet("SINNER_EVENT_REPORT_FAIL"), true);
                            eventRootScript.addV3EventScroll(turns, "Wrong sinner reported! " + (penaltyAmount) + " favor lost.");
                            finishSinnerEvent();
                            showWantedSinnerResultPopup(sinnerEventReport, false, gameData.getTextByRefId("penaltyText01"), new List<Hashtable>());
                        }

                        // Update Favor
                        setPause(true, false, false, true);
                        // Both outcomes pause the game and refresh the player info before the pit
                        // is updated.
                        infoRootScript.updatePlayerInfo();

                        // Whether the report was right or wrong, one sinner leaves the pit.
                        player.reducePitCapacity(1);
                        fieldRootScript.updatePitDisplay();

                        // If sinners remain, the current sinner is cleared and the pit reopens for
                        // the next one. Otherwise the window closes and the state goes to Idle.
                        if (player.checkPitHasSinner())
                        {
                            infoRootScript.clearCurrentSinner();
                            tryOpenPit(true);
                        }
                        else
                        {
                            infoRootScript.closeInfoWindow();
                            infoRootScript.clearCurrentSinner();
                            setGameState(GameState.Idle, true);
                        }

                        // Popup is set last, on top of the Sort or Idle state chosen just above,
                        // so the result popup is the active state. Its continue button,
                        // "WantedResultContinue_button", is handled above.
                        setGameState(GameState.Popup, false);
                        updateGameState();
                    }

                    break;

                default:
                    // Indexed names: "KitchenItem_4" splits into "KitchenItem" and "4". The
                    // quality names "QLv_name_n" have three parts.
                    string[] clickNameTags = clickName.Split('_');

                    switch (clickNameTags[0])
                    {
                        case "Tool":
                            int toolIndex = CommonAPI.parseInt(clickNameTags[1]);
                            // Only tool index 2 acts: it sends the current sinner to heaven. Other
                            // tool indexes are ignored.
                            if (toolIndex == 2)
                            {
                                audioController.playClickAudio();
                                sendSinnerToHeaven(infoRootScript.getCurrentSinner());
                            }
                            break;

                        case "OrderButton":
                        case "DeityObj":
                            // A deity or order button opens the dish menu for that deity. The
                            // Tribute state and pause are set only when showDishMenu reports that
                            // the menu opened.
                            int deityIndex = CommonAPI.parseInt(clickNameTags[1]);
                            bool showIt = infoRootScript.showDishMenu(pantheonRootScript.getDeity(deityIndex));
                            if (showIt)
                            {
                                audioController.playClickAudio();
                                setGameState(GameState.Tribute, true); //like Open Kitchen
                                setPause(true, true, true, true);
                                updateGameState();
                            }
                            break;

                        case "DrinkButton":
                            int deityIndexBar = CommonAPI.parseInt(clickNameTags[1]);
                            // Serving needs at least one Vovka and uses one per click. Without
                            // one, only the "no" sound and a log line follow.
                            if (player.getOwnedVovka() > 0)
                            {
                                audioController.playClickAudio(); //pour drink sound effect
                                audioController.playBaaleyServeAudio();

                                player.useOwnedVovka(1);

                                DeityV3 selectedDeity = pantheonRootScript.getDeity(deityIndexBar);
                                DeityOrder order = selectedDeity.getOrder();

                                // When isBarSuccess is true, the order gains the BAR_TIME_BONUS
                                // constant as patience. The bar's FAIL_CHANCE effect is added to
                                // the order's fail chance, which raises the odds on the next
                                // drink.
                                if (order.isBarSuccess())
                                {
                                    float patienceSet = gameData.getFloatConstantByRefID("BAR_TIME_BONUS");
                                    order.addBarTimeBonus(patienceSet);
                                    order.addBarFailChance(player.getFacilityByFacilityType(FacilityType.Bar).getEffectByKey("FAIL_CHANCE"));
                                    eventRootScript.addV3EventScroll(turns, selectedDeity.getName() + "'s patience increases");
                                    pantheonRootScript.showPatienceAdd(deityIndexBar, patienceSet);
                                }
                                else
                                {
                                    selectedDeity.finishOrder(false);
                                    // A failed drink ends the order without a penalty, but with
                                    // twice the stage cooldown: a cooldown of 30 becomes 60.
                                    selectedDeity.setOrderCooldownTime(player.getCurrentStage().getDeityOrderCooldownTime() * 2);
                                    pantheonRootScript.showDeityAnimation(selectedDeity, deityIndexBar, ModelAnim.confused, 1f);
                                    audioController.playPatienceLowAudio();
                                    pantheonRootScript.showDeityComment(deityIndexBar, gameData.getRandomTextFromSetList(selectedDeity.getDrunkComment()), false);
                                    eventRootScript.addV3EventScroll(turns, selectedDeity.getName() + " had one too many and left... Order failed but no penalty");
                                }
                                pantheonRootScript.updateAllDeityStats();
                                infoRootScript.refreshOpenMenu();
                            }
                            else
                            {
                                audioController.playNoClickAudio();
                                eventRootScript.addV3EventScroll(turns, "Not enough Vovka in inventory!!!");
                            }
                            break;

                        case "KitchenItem":
                            int ingIndex = CommonAPI.parseInt(clickNameTags[1]);
                            // List items are selectable only while one of the six list windows is
                            // open. KitchenItem clicks in other states are ignored.
                            if (gameState == GameState.Kitchen || gameState == GameState.Tribute ||
                                gameState == GameState.StationShop || gameState == GameState.Research ||
                                gameState == GameState.Bar || gameState == GameState.Inventory)
                            {
                                audioController.playClickAudio();
                                infoRootScript.selectListItem(ingIndex);
                            }
                            break;

                        case "filterItem":
                            audioController.playClickAudio();
                            // The click sound plays even during a showdown or cutscene. Only the
                            // filter action is blocked there, and it receives the whole clicked
                            // name.
                            if (gameState != GameState.Showdown && gameState != GameState.Cutscene)
                            {
                                infoRootScript.filterAction(clickName);
                            }
                            break;

                        case "MaintenanceButton":
                            int maintenanceIndex = CommonAPI.parseInt(clickNameTags[1]);
                            StationV3 maintenanceStation = fieldRootScript.getStationByIndex(maintenanceIndex);
                            // Maintenance starts only when both cooldown checks pass and the
                            // station is below its maximum durability. A station at 80 of 100
                            // qualifies, one at 100 of 100 does not, and the click then does
                            // nothing.
                            if (maintenanceStation.checkCooldown() && maintenanceStation.checkCooldownTime() && maintenanceStation.getDurability() < maintenanceStation.getMaxDurability())
                            {
                                fieldRootScript.closeStationMenu();
                                audioController.playClickAudio();
                                maintenanceStation.setUnderMaintenance(true);
                                eventRootScript.addV3EventScroll(turns, "Start maintenance on " + maintenanceStation.getName() + ".");
                                fieldRootScript.updateStationGrid();
                                updateGameState();
                            }
                            break;

                        case "StationBase":
                        case "StationObj":
                            int stationIndex = CommonAPI.parseInt(clickNameTags[1]);
                            StationV3 dropStationV3 = fieldRootScript.getStationByIndex(stationIndex);
                            switch (gameState)
                            {
                                case GameState.Sort:
                                    //d&d Sort
                                    bool sortToStation = false;
                                    // Same four station conditions as free tutorial sorting. A
                                    // failure plays the station error sound.
                                    if (dropStationV3.checkCooldown() && dropStationV3.checkCooldownTime() && !dropStationV3.checkUnderMaintenance() && dropStationV3.buildComplete())
                                    {
                                        SinnerV3 dragSinnerV3 = infoRootScript.getCurrentSinner();
                                        sortToStation = sortSinnerToStation(dragSinnerV3, dropStationV3, stationIndex);
                                        if (sortToStation)
                                        {
                                            audioController.playClickAudio();
                                            audioController.playSinnerScreamAudio(dragSinnerV3.getId());
                                            fieldRootScript.updateStationGrid();
                                            updateGameState();
                                        }
                                    }
                                    else
                                    {
                                        audioController.playStationErrorAudio();
                                    }
                                    break;

                                case GameState.PlaceStation:
                                    // Getting Place Station
                                    StationV3 pStationV3 = player.getStationById(placeStation);
                                    // The station being placed is looked up by the id in
                                    // placeStation, and its base data by refId. An empty base
                                    // refId skips the drop without a warning.
                                    BaseStationV3 pStationBase = gameData.getStationByRefId(pStationV3.getRefId());

                                    if (pStationBase.getRefId() != string.Empty)
                                    {
                                        CommonAPI.debug("station index: " + stationIndex);

                                        // The drop is checked in order: maintenance on either
                                        // station, then an unfinished process on either, then
                                        // effects or a module on the target. The first failure
                                        // shows its warning with the target index. Only a drop
                                        // that passes all checks places the station and reverts
                                        // the pause.
                                        if (dropStationV3.checkUnderMaintenance() || pStationV3.checkUnderMaintenance())
                                        {
                                            viewController.showGeneralWarningPopup(GeneralWarningPopupType.cancelStationMaintenace, stationIndex.ToString());
                                        }
                                        else if (!dropStationV3.checkCooldownTime() || !pStationV3.checkCooldownTime())
                                        {
                                            viewController.showGeneralWarningPopup(GeneralWarningPopupType.cancelStationProcess, stationIndex.ToString());
                                        }
                                        else if (dropStationV3.hasChoiceEventEffect() || dropStationV3.getStationModule().getStarchItemRefId() != string.Empty)
                                        {
                                            viewController.showGeneralWarningPopup(GeneralWarningPopupType.cancelStationBuffDebuff, stationIndex.ToString());
                                        }
                                        else
                                        {
                                            handlePlaceStation(stationIndex);
                                            revertPause(true, true);
                                        }
                                    }
                                    break;

                                case GameState.StationModule:
                                    StationV3 stationV3 = fieldRootScript.getStationByIndex(stationIndex);
                                    // placeStation holds the power-up refId set by the "POWER UPS"
                                    // inventory page. The target must have a non-empty station id,
                                    // and the player must own at least one of the item.
                                    StarchItem pow = gameData.getStarchItemByRefId(placeStation);
                                    if (stationV3.getId() != string.Empty && pow.checkOwnCount(1))
                                    {
                                        audioController.playPowerUpAudio();
                                        // The power-up sound plays before this check, so it also
                                        // plays when the station already has a module and only the
                                        // warning follows.
                                        if (stationV3.getStationModule().getStarchItemRefId() != string.Empty)
                                        {
                                            viewController.showGeneralWarningPopup(GeneralWarningPopupType.cancelStationBuffDebuff, stationIndex.ToString());
                                        }
                                        else
                                        {
                                            AddStationModule(stationIndex);
                                        }
                                    }
                                    break;
                            }
                            break;

                        case "ToppingButton":
                            int toppingIndex = CommonAPI.parseInt(clickNameTags[1]);
                            // Toppings are selectable only in the Tribute state.
                            if (gameState == GameState.Tribute)
                            {
                                infoRootScript.selectToppingListItem(toppingIndex);
                            }
                            break;

                        case "PrimaryQuality":
                            int ingIndexParent = CommonAPI.parseInt(clickNameTags[1]);
                            if (gameState == GameState.Kitchen || gameState == GameState.Research)
                            {
                                // Negative ingredient indexes are ignored.
                                if (ingIndexParent >= 0)
                                {
                                    audioController.playClickAudio();
                                    infoRootScript.toggleIngredientQualityList(ingIndexParent);
                                }
                            }
                            break;

                        case "QLv":
                            // Quality clicks carry the ingredient index in the third part and the
                            // quality name in the second, which is upper-cased before
                            // selectIngredientQuality receives it. They act only in the Kitchen
                            // and Research states.
                            int ingQualityIndex = CommonAPI.parseInt(clickNameTags[2]);
                            if (gameState == GameState.Kitchen || gameState == GameState.Research)
                            {
                                audioController.playQualitySelectAudio();
                                infoRootScript.selectIngredientQuality(ingQualityIndex, CommonAPI.toUpper(clickNameTags[1]));
                            }
                            break;

                        case "IngredientQualityObj":
                            int ingQualityHolderIndex = CommonAPI.parseInt(clickNameTags[1]);
                            if (gameState == GameState.Kitchen || gameState == GameState.Research)
                            {
                                audioController.playClickAudio();
                                infoRootScript.toggleIngredientQualityList(ingQualityHolderIndex);
                            }
                            break;

                        case "RecipeTab":
                            int recipeIndex = CommonAPI.parseInt(clickNameTags[1]);
                            audioController.playClickAudio();
                            break;

                        case "SideMenuTabItem":
                            int tabIndex = CommonAPI.parseInt(clickNameTags[1]);
                            if (gameState == GameState.Kitchen || gameState == GameState.Tribute
                                                              || gameState == GameState.StationShop
                                                              || gameState == GameState.Research
                                                              || gameState == GameState.Bar
                                                              || gameState == GameState.Inventory)
                            {
                                audioController.playClickAudio();
                                // The second argument of selectTab is false only in the Kitchen.
                                // The inventory also refreshes the game state after a tab change.
                                infoRootScript.selectTab(tabIndex, !(gameState == GameState.Kitchen));
                                if (gameState == GameState.Inventory)
                                {
                                    updateGameState();
                                }
                            }
                            break;

                        case "IngPanel":
                            // Clicking the ingredient panel toggles the list like the expand
                            // button: compress with the "no" sound when expanded, expand with the
                            // click sound otherwise.
                            if (infoRootScript.isListExpanded())
                            {
                                audioController.playNoClickAudio();
                                infoRootScript.compresIngList();
                            }
                            else
                            {
                                audioController.playClickAudio();
                                infoRootScript.expandIngList();
                            }
                            break;

                        default:
                            break;
                    }

                    break;
            }
        }
    }
}
