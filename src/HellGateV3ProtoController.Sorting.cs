/*
 * Handles the sorting phase's player actions. Right clicks on station objects open or close
 * station menus. Stations are placed into field slots from the inventory or the shop. Modules are
 * fitted to stations and facilities. Sinners leave the pit either into a station or to heaven, and
 * each departure can raise a random choice event before the next sinner. Cutscenes are queued and
 * played one after another. Control passes between these methods through shared fields:
 * placeStation and placeType for placement, eventObj and currChoiceEvent for the choice popup, and
 * cutsceneQueue and callOnCutsceneEnd for cutscenes. Between sorts, tryOpenPit is the single point
 * that brings up the next sinner or a choice event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class HellGateV3ProtoController : MonoBehaviour
{
	/// <summary>
	/// Only the GameObject's name is used, so the name-based handler below can also be driven
	/// directly with a name.
	/// </summary>
	public void processRightClick(GameObject clickObj) {
		string clickName = clickObj.name;
		processRightClickName(clickName);
	}

	/// <summary>
	/// In the tutorial state the clicked name is ignored and only tutorialOverwrite is acted on;
	/// any value other than "STATION_MENU" does nothing. Outside the tutorial, the name is split on
	/// '_' and only names whose first part is "StationObj" are handled, with the second part parsed
	/// as the station index, e.g. "StationObj_3" targets station 3.
	/// </summary>
	public void processRightClickName(string clickName, string tutorialOverwrite = "") {
		GameState state = getGameState();
		if(state == GameState.Tutorial) {
			switch(tutorialOverwrite) {
				case "STATION_MENU":
					// The tutorial path always reopens the menu of station index 1, whatever was
					// clicked.
					int station_index = 1;
					audioController.playClickAudio();
					fieldRootScript.closeStationMenu();
					fieldRootScript.openStationMenu(station_index);
					break;
			}
		} else {
			// A name without '_' gives a one-element array; names[1] is only read in the
			// "StationObj" case.
			string[] names = clickName.Split('_');
			switch(names[0]) {
				case "StationObj":
					int station_index = CommonAPI.parseInt(names[1]);
					// Game states not listed here, such as Choice, Popup or Cutscene, ignore
					// station clicks entirely.
					switch(state) {
						case GameState.Sort:
						case GameState.Kitchen:
						case GameState.Research:
						case GameState.Bar:
						case GameState.Tribute:
						case GameState.StationShop:
						case GameState.Inventory:
						case GameState.Idle:
							// Closing before opening means any open menu is replaced by the
							// clicked station's; when checkReopenStationMenu returns false, the
							// menu is only closed and the no-click sound plays.
							if(fieldRootScript.checkReopenStationMenu(station_index)) {
								audioController.playClickAudio();
								fieldRootScript.closeStationMenu();
								fieldRootScript.openStationMenu(station_index);
							} else {
								audioController.playNoClickAudio();
								fieldRootScript.closeStationMenu();
							}
							break;
					}
					break;
				default:
					break;
			}
		}
	}
	
	/// <summary>
	/// The branch depends on where the station sits now. isWorldStation returns its current slot
	/// index, or a negative value when it is not on the field. Example: a station at slot 2 placed
	/// into slot 5 resets both stations and swaps them. A station not on the field resets and
	/// replaces the occupant of slot 5. Placing into its own slot resets it and rebuilds its model.
	/// aPlaceType then picks the follow-up UI and whether favor is charged.
	/// </summary>
	public void placeStationInSlot(string aStationId, int aIndex, string aPlaceType) {
		StationV3 temp_player_station = player.getStationById(aStationId);
		BaseStationV3 temp_game_station = gameData.getStationByRefId(temp_player_station.getRefId());
		StationV3 new_slot_station = fieldRootScript.getStationByIndex(aIndex);
		StationSlotV3 new_slot_ref = fieldRootScript.getStationSlotByIndex(aIndex);
		int stn_index = fieldRootScript.isWorldStation(temp_player_station.getId());
		if(stn_index != aIndex) {
			if(stn_index >= 0) {
				// Both stations lose running work before moving: loop audio, sorting, maintenance,
				// their module and choice event effects. Neither carries progress into its new
				// slot.
				audioController.stopAllStationLoopAudio(temp_player_station.getId());
				audioController.stopAllStationLoopAudio(new_slot_station.getId());
				temp_player_station.cancelSorting();
				temp_player_station.setUnderMaintenance(false);
				temp_player_station.removeStationModule();
				temp_player_station.clearAllChoiceEventEffects();
				new_slot_station.cancelSorting();
				new_slot_station.setUnderMaintenance(false);
				new_slot_station.removeStationModule();
				new_slot_station.clearAllChoiceEventEffects();
				fieldRootScript.swapStations(stn_index, aIndex);
				//station swap here means moving positions
			} else {
				// Only the displaced occupant is reset here; the incoming station is handed to the
				// slot as it is, and setReplaceModel marks the slot's model to be rebuilt.
				audioController.stopAllStationLoopAudio(new_slot_station.getId());
				new_slot_station.cancelSorting();
				new_slot_station.setUnderMaintenance(false);
				new_slot_station.removeStationModule();
				new_slot_station.clearAllChoiceEventEffects();

				new_slot_ref.setStation(temp_player_station);
				new_slot_ref.setReplaceModel(true);
			}
		} else {
			//place where already is
			audioController.stopAllStationLoopAudio(new_slot_station.getId());
			// Re-placing a station onto its own slot still clears its sorting, maintenance, module
			// and choice event effects.
			new_slot_station.cancelSorting();
			new_slot_station.setUnderMaintenance(false);
			new_slot_station.removeStationModule();
			new_slot_station.clearAllChoiceEventEffects();
			new_slot_ref.setReplaceModel(true);
		}
		
		switch(aPlaceType) {
			case "INVENTORY":
				audioController.playClickAudio();
				//open inventory view
				infoRootScript.showHud();
				infoRootScript.showInventory(InventoryTab.Stations);
				setGameState(GameState.Inventory, true);
				infoRootScript.hideGlobalCloseButton();
				break;
			case "SHOP":
				audioController.playClickAudio();
				infoRootScript.showHud();
				// Cost is the build cost scaled by the StationCost upgrade multiplier and rounded,
				// e.g. 200 × 0.9 gives 180. If tryUseFavor fails, no deduction is shown, but the
				// shop still reopens and the purchase sound still plays.
				int cost = Mathf.RoundToInt(temp_game_station.getBuildCost() * player.getUpgradeMultMinusByType(UpgradeType.StationCost));
				bool used = player.tryUseFavor(cost);
				if(used) {
					infoRootScript.showReduceFavor(cost);
				}
				infoRootScript.showStationShop();
				setGameState(GameState.StationShop, true);
				audioController.playStationPurchasedAudio();
				infoRootScript.hideGlobalCloseButton();
				break;
			// "TUTORIAL" and unknown place types open no UI and charge nothing.
			case "TUTORIAL":
				break;
			default:
				break;
		}
		// placeType is cleared so a later handlePlaceStation call cannot reuse it; placeStation is
		// cleared by handlePlaceStation itself.
		placeType = string.Empty;
		
		infoRootScript.updatePlayerInfo();
		updateGameState();
		fieldRootScript.updateStationGrid();
		fieldRootScript.updateAllStationAura(paused);
	}
	
	/// <summary>
	/// placeStation is read here as a module's ref id, the same field that holds a station id
	/// during placement. If tryUseItem fails, the method returns before touching the station or the
	/// UI. Otherwise it ends in the Starches inventory tab, the same view cancelAddStationModule
	/// returns to.
	/// </summary>
	public void AddStationModule(int stationIndex) {
		StationV3 stationObj = fieldRootScript.getStationByIndex(stationIndex);
		StarchItem moduleObj = gameData.getStarchItemByRefId(placeStation);
		StarchItem prevModule = stationObj.getStationModule();

		bool used = moduleObj.tryUseItem();
		if(!used) {
			return;
		}

		stationObj.setStationModule(moduleObj);
		fieldRootScript.showStationModuleParticles(stationIndex);
		// prevModule was read before setStationModule; an empty ref id on it is taken to mean the
		// station had no module, which selects the "Used" rather than the "Replaced" log text.
		if(prevModule.getStarchItemRefId() != string.Empty) {
			eventRootScript.addV3EventScroll(turns, "Replaced Module: " + prevModule.getName() + " with " + moduleObj.getName() + " on " + stationObj.getName());
		} else {
			eventRootScript.addV3EventScroll(turns, "Used Module: " + moduleObj.getName() + " on " + stationObj.getName());
		}
		
		infoRootScript.showHud();
		infoRootScript.hideGlobalCloseButton();
		infoRootScript.updatePlayerInfo();
		placeType = string.Empty;
		fieldRootScript.updateStationGrid();
		infoRootScript.showInventory(InventoryTab.Starches);
		setGameState(GameState.Inventory, true);
		infoRootScript.selectTab(2, true);
		updateGameState();
	}

	/// <summary>
	/// Fits the module selected in the info UI to the facility of the given type, but only when
	/// tryUseItem succeeds. Particles are shown only for Range and Pit. The power-up list page is
	/// reopened with its flag set from the inverse of checkOwnCount(1).
	/// </summary>
	public void replaceFacEffect(FacilityType facilityType) {
		Facility temp_fac = player.getFacilityByFacilityType(facilityType);
		StarchItem temp_module_picked = infoRootScript.getSelectedModule();
		bool used = temp_module_picked.tryUseItem();
		if(used) {
			audioController.playPowerUpAudio();
			if(facilityType == FacilityType.Range) {
				fieldRootScript.showStoveModuleParticles();
			} else if(facilityType == FacilityType.Pit) {
				fieldRootScript.showPitModuleParticles();
			}
			
			temp_fac.setFacilityModule(temp_module_picked);
			
			if(temp_module_picked.checkOwnCount(1)) {
				infoRootScript.showStationPowerUpListPage("FACILITY", false);
			} else {
				infoRootScript.showStationPowerUpListPage("FACILITY", true);
			}
		}
		// The game state and station grid are refreshed even when no item could be used.
		updateGameState();
		fieldRootScript.updateStationGrid();
	}

	/// <summary>
	/// Returns to the same inventory view as a successful AddStationModule without consuming any
	/// item.
	/// </summary>
	public void cancelAddStationModule() {
		infoRootScript.showHud();
		infoRootScript.hideGlobalCloseButton();
		infoRootScript.showInventory(InventoryTab.Starches);
		setGameState(GameState.Inventory, true);
		infoRootScript.selectTab(2, true);
		updateGameState();
	}
	
	/// <summary>
	/// placeStation and placeType must already be set by the caller; both are emptied by the end of
	/// this call.
	/// </summary>
	public void handlePlaceStation(int stationIndex) {
		placeStationInSlot(placeStation, stationIndex, placeType);
		placeStation = string.Empty;
	}

	/// <summary>
	/// A random choice event is only tried when no sinner is forced, the info UI reports a new
	/// sinner, and no popup is already showing. A returned event with an empty ref id means none
	/// was rolled. When an event does show, the sinner info is not opened; dismissChoiceEvent later
	/// calls tryOpenPit(false) to continue.
	/// </summary>
	private void tryOpenPit(bool hasPopup, string aForceSinnerRefId = "") {
		bool eventActivated = false;
		if(aForceSinnerRefId == string.Empty && infoRootScript.checkIsNewSinner() && !hasPopup) {
			//random event
			ChoiceEvent temp_ce = randomizeChoiceEvent();
			if(temp_ce.getChoiceEventRefId() != string.Empty) {
				setGameState(GameState.Choice, true);
				showChoiceEvent(temp_ce);
				eventActivated = true;
			}
		}
		if(!eventActivated) {
			infoRootScript.showSinnerInfo(aForceSinnerRefId, loadRefresh);
			// loadRefresh reaches showSinnerInfo once and is then cleared, so it affects only the
			// first sinner shown after it is set.
			if(loadRefresh) {
				loadRefresh = false;
			}

			// The pit is found by the object name "ThePit"; if it is missing, the highlight step
			// is skipped.
			GameObject pit_obj = GameObject.Find("ThePit");
			if(pit_obj != null) {
				foreach(GlowObject game_obj in pit_obj.GetComponentsInChildren<GlowObject>()) {
					game_obj.setColor(Color.cyan);
					game_obj.enableHighlight();
				}
			}

			// During the tutorial the game state is left unchanged.
			if(getGameState() != GameState.Tutorial) {
				setGameState(GameState.Sort, true);
			}
		}
	}
	
	//sort selected sinner to station
	private bool sortSinnerToStation(SinnerV3 aSinner, StationV3 aStation, int aStationIndex, string aForceNextSinner = "") {
		// Sorting needs the station off cooldown and with durability above zero; otherwise false
		// is returned. The breakdown sound plays only when durability is exactly zero, so a
		// station still cooling down fails silently.
		if(aStation.checkCooldown() && aStation.getDurability() > 0) {
			bool shownEvent = false;
			SinnerEvent eventObj = player.getCurrSinnerEvent();
			// Sorting the wanted sinner of the current sinner event counts as a failure: penalty
			// favor is taken, a deity comment and popup are shown, and the event is finished.
			// Sorting still goes ahead afterwards, and shownEvent keeps the game paused in the
			// Popup state at the end.
			if(eventObj.getSinnerEventRefId() != string.Empty && aSinner.getId() == player.getEventSinner().getId()) {
				//wanted sinner false
				DeityV3 deityRefObj = gameData.getDeityByRefId(player.getSinnerEventDeity());
				int reducedFavorAmt = eventObj.getPenaltyFavor();
				player.tryUseFavor(reducedFavorAmt, true);
				infoRootScript.showReduceFavor(reducedFavorAmt);
				int temp_deity_index = pantheonRootScript.getDeityIndex(deityRefObj);
				pantheonRootScript.showDeityComment(temp_deity_index, gameData.getRandomTextFromSet("SINNER_EVENT_SORT_FAIL"), true);
				eventRootScript.addV3EventScroll(turns, "Wanted Sinner sorted! " + reducedFavorAmt + " favor lost.");
				finishSinnerEvent();
				infoRootScript.updatePlayerInfo();
				setPause(true);
				shownEvent = true;
				//pop up
				showWantedSinnerResultPopup(eventObj, false, gameData.getTextByRefId("penaltyText02"), new List<Hashtable>());
			}
			IngredientV3 temp_ingredient = gameData.getIngredientByRefId(aStation.getOutputIngredientRefId());
			// A PROCESS_SPEED module value above zero marks an active speed module. Each sort uses
			// up one unit of its lifespan, and when reduceModuleLifespan reports true, "depleted"
			// is appended to the log line.
			float temp_process_spd_mult = aStation.getStationModuleValue("PROCESS_SPEED");
			StarchItem temp_station_module = aStation.getStationModule();
			if(temp_process_spd_mult > 0f) {
				bool used = aStation.reduceModuleLifespan();
				string lifespan_text = string.Empty;
				if(used) {
					lifespan_text = temp_station_module.getName() + " depleted.";
				}
				eventRootScript.addV3EventScroll(turns, temp_station_module.getName() + " activated on " + aStation.getName() + ". Processing speed increased by " + CommonAPI.convertRatioToPercent2DP(temp_process_spd_mult) + "% " + lifespan_text);
			}
			// A positive STATION_TIME effect lengthens processing and a negative one shortens it.
			// One use of the effect is consumed per sort, even when its value is zero.
			float temp_duration_mult = aStation.getChoiceEventEffect("STATION_TIME");
			if(temp_duration_mult > 0) {
				eventRootScript.addV3EventScroll(turns, aStation.getName() + " processing duration +" + CommonAPI.convertRatioToPercent2DP(temp_duration_mult) + "%.");
			} else if(temp_duration_mult < 0) {
				eventRootScript.addV3EventScroll(turns, aStation.getName() + " processing duration " + CommonAPI.convertRatioToPercent2DP(temp_duration_mult) + "%.");
			}
			aStation.reduceCountOnChoiceEventEffect("STATION_TIME");

			// The speed factor is the ProcessTime upgrade plus the module speed minus the duration
			// effect, e.g. 0.1 + 0.2 − 0.15 = 0.15.
			aStation.sortSinnerToStationRT(aSinner, player.getUpgradeValueByType(UpgradeType.ProcessTime) + temp_process_spd_mult - temp_duration_mult);
			aSinner.setStationId(aStation.getId());
			CommonAPI.debug("SORTED " + aSinner.getName() + " (" + aSinner.getId() + ")");
			CommonAPI.debug("reducePitCapacity");
			// Each sorted sinner frees one unit of pit capacity.
			player.reducePitCapacity(1);
			fieldRootScript.updatePitDisplay();
			
			fieldRootScript.animatePitSinner(aStationIndex, paused);
			
			player.addDayStat("SORTED");
			player.addTotalStat("SORTED");
			checkAchievement();
			
			// With sinners left, the next one is opened. shownEvent is passed so a choice event
			// cannot stack over the wanted-sinner popup. Otherwise the game goes Idle, except in
			// the tutorial, and is unpaused only if it was paused and no popup was shown.
			if(player.checkPitHasSinner()) {
				CommonAPI.debug("PIT HAS SINNER");
				infoRootScript.clearCurrentSinner();
				tryOpenPit(shownEvent, aForceNextSinner);
			} else {
				CommonAPI.debug("PIT EMPTY");
				infoRootScript.closeInfoWindow();
				infoRootScript.clearCurrentSinner();
				if(getGameState() != GameState.Tutorial) {
					setGameState(GameState.Idle, true);
				}
				if(paused && !shownEvent) {
					setPause(false, true, true);
				}
			}
			// Popup is set after the Sort or Idle state chosen above, so it takes over while the
			// wanted-sinner popup is visible.
			if(shownEvent) {
				setGameState(GameState.Popup, false);
				setPause(true);
			}
			updateGameState();
			return true;
		}
		if(aStation.getDurability() == 0) {
			//no durability
			audioController.playStationBreakdownAudio();
		}
		return false;
	}
	
	/// <summary>
	/// Max cooldown and capacity come from the facility's effect values; with setFull, current
	/// capacity is also raised to the new maximum.
	/// </summary>
	public void upgradePit(Facility aFacility, bool setFull) {
		player.setPitCooldownMax(aFacility.getEffectByKey("PIT_COOLDOWN"));
		player.setPitCapacityMax(aFacility.getEffectByKey("PIT_CAPACITY"));
		if(setFull) {
			player.setPitCapacity(player.getPitCapacityMax());
		}
		
		fieldRootScript.upgradePit();
	}

	/// <summary>
	/// startWashing and endWashing form a pair around isWashing.
	/// </summary>
	public void startWashing() {
		setPause(false, false, true);
		//update ui
		infoRootScript.startWashingAnim();
		//mark isWashing on
		isWashing = true;
	}

	/// <summary>
	/// Without a prior startWashing, or on a repeated call, endWashing does nothing; otherwise it
	/// hands pause handling to revertPause.
	/// </summary>
	public void endWashing() {
		if(isWashing) {
			revertPause(false, true);
			//update ui
			infoRootScript.endWashingAnim();
			//mark isWashing off
			isWashing = false;
		}
	}
	
	/// <summary>
	/// Sending the wanted sinner of the current event to heaven applies the same penalty path as
	/// sorting it, with its own text. It then returns early and skips the stat-based favor
	/// calculation. Both paths reduce pit capacity, record SORTED and HEAVEN stats, and open the
	/// next sinner with hasPopup true, so no choice event appears over the popup.
	/// </summary>
	public void sendSinnerToHeaven(SinnerV3 aSinner) {
		viewController.disableCamPan();
		viewController.disableCamZoom();
		SinnerEvent eventObj = player.getCurrSinnerEvent();
		if(eventObj.getSinnerEventRefId() != string.Empty && aSinner.getId() == player.getEventSinner().getId()) {
			//wanted sinner false
			setPause(true);
			DeityV3 deityRefObj = gameData.getDeityByRefId(player.getSinnerEventDeity());
			int reduceFavorAmt = eventObj.getPenaltyFavor();
			player.tryUseFavor(reduceFavorAmt, true);
			infoRootScript.showReduceFavor(reduceFavorAmt);
			int temp_deity_index = pantheonRootScript.getDeityIndex(deityRefObj);
			pantheonRootScript.showDeityComment(temp_deity_index, gameData.getRandomTextFromSet("SINNER_EVENT_SORT_FAIL"), true);
			eventRootScript.addV3EventScroll(turns, "Wanted Sinner sent to heaven! " + reduceFavorAmt + " favor lost.");
			finishSinnerEvent();
			infoRootScript.updatePlayerInfo();
			//pop up
			showWantedSinnerResultPopup(eventObj, false, gameData.getTextByRefId("penaltyText03"), new List<Hashtable>());
			infoRootScript.updatePlayerInfo();
			player.reducePitCapacity(1);
			fieldRootScript.updatePitDisplay();
			player.addDayStat("SORTED");
			player.addTotalStat("SORTED");
			player.addTotalStat("HEAVEN");
			checkAchievement();
			if(player.checkPitHasSinner()) {
				infoRootScript.clearCurrentSinner();
				tryOpenPit(true);
			} else {
				infoRootScript.closeInfoWindow();
				infoRootScript.clearCurrentSinner();
				setGameState(GameState.Idle, true);
			}
			setGameState(GameState.Popup, false);
			updateGameState();
			return;
		}
		// The four stats are summed and compared strictly above Constants.HEAVEN_STAT, e.g. malice
		// 5, pride 3, apathy 2 and greed 4 give 14.
		int temp_stat = 0;
		temp_stat += aSinner.getMalice();
		temp_stat += aSinner.getPride();
		temp_stat += aSinner.getApathy();
		temp_stat += aSinner.getGreed();
		eventRootScript.addV3EventScroll(turns, aSinner.getName() + " sent to heaven");
		//clearly bad, lose favors
		if(temp_stat > Constants.HEAVEN_STAT) {
			// Penalty: base = (levelIndex × 15 + stageLevel) × 0.5, then base^1.35 − 50, floored.
			// Example: level index 4 and stage level 10 give base 35; 35^1.35 ≈ 121.5, minus 50 is
			// 71.5, floored to 71.
			float tempFavorCost = (float) ((player.getCurrentLevel().getLevelIndex() * 15 + player.getCurrentStage().getStageLevel()) * 0.5f);
			tempFavorCost = Mathf.Pow(tempFavorCost, 1.35f) - 50f;
			int tempFavorAdd = Mathf.FloorToInt(tempFavorCost);
			
			player.tryUseFavor(tempFavorAdd, true);
			infoRootScript.showReduceFavor(tempFavorAdd);
			
			//show penalty popup
			penaltyObj = commonScreenObject.createPrefab(overHudPanel.gameObject, "PenaltyObj", "Prefabs/V3/PenaltyObj");
			tryShowPenalty(tempFavorAdd, gameData.getTextByRefId("penaltyText04"));
		} else {
			audioController.playSendToHeavenAudio();
			// Reward uses the same base with exponent 1.45 and offset 60: base 35 gives 35^1.45 ≈
			// 173.3, minus 60 is 113.3, floored to 113.
			float tempFavor = (float) ((player.getCurrentLevel().getLevelIndex() * 15 + player.getCurrentStage().getStageLevel() * 1) * 0.5f);
			tempFavor = Mathf.Pow(tempFavor, 1.45f) - 60f;
			int tempFavorAdd = Mathf.FloorToInt(tempFavor);
			player.addFavor(tempFavorAdd, true);
			infoRootScript.showAddFavor(tempFavorAdd);
			//show reward popup
			List<Hashtable> rewards = new List<Hashtable>();
			Hashtable rewardObj = new Hashtable();
			rewardObj.Add("type", "FAVOR");
			rewardObj.Add("amt", tempFavorAdd.ToString());
			rewards.Add(rewardObj);
			showRewardPopup(gameData.getTextByRefId("rewardTextHeader"), gameData.getTextByRefId("rewardText02"), rewards);
		}
		// Both branches pause and end in the Popup state, so the next step waits for the popup to
		// be closed.
		setPause(true);
		infoRootScript.updatePlayerInfo();
		player.reducePitCapacity(1);
		fieldRootScript.updatePitDisplay();
		player.addDayStat("SORTED");
		player.addTotalStat("SORTED");
		player.addTotalStat("HEAVEN");
		checkAchievement();
		if(player.checkPitHasSinner()) {
			infoRootScript.clearCurrentSinner();
			tryOpenPit(true);
		} else {
			infoRootScript.closeInfoWindow();
			infoRootScript.clearCurrentSinner();
			setGameState(GameState.Idle, true);
		}
		setGameState(GameState.Popup, false);
		updateGameState();
	}
	
	/// <summary>
	/// Events are only drawn once the unlock level is reached and the cooldown has passed. The new
	/// cooldown is rolled before the event is picked; the +1 makes the maximum inclusive, because
	/// integer Random.Range excludes its upper bound. Otherwise an empty ChoiceEvent is returned,
	/// which tryOpenPit reads as no event.
	/// </summary>
	private ChoiceEvent randomizeChoiceEvent() {
		//if unlocked, check if passed max sinner count
		if(player.checkLevel(gameData.getIntConstantByRefID("CHOICE_EVENT_UNLOCK"))) {
			if(player.passChoiceEventCooldown()) {
				//randomize
				int temp_level = player.getCurrentLevel().getLevelIndex();
				player.setChoiceEventCooldown(UnityEngine.Random.Range(gameData.getIntConstantByRefID("CHOICE_EVENT_COOLDOWN_MIN"), gameData.getIntConstantByRefID("CHOICE_EVENT_COOLDOWN_MAX") + 1));
				return gameData.getRandomChoiceEvent(temp_level);
			}
		}
		return new ChoiceEvent();
	}
	
	/// <summary>
	/// The event is kept in currChoiceEvent and its prefab in eventObj; selectChoiceEventResult and
	/// dismissChoiceEvent both depend on these being set here first.
	/// </summary>
	private void showChoiceEvent(ChoiceEvent aEvent) {
		//disable cam pan
		viewController.disableCamPan();
		viewController.disableCamZoom();
		infoRootScript.closeInfoWindow();
		setPause(true);
		
		currChoiceEvent = aEvent;
		ChoiceEventResult temp_cher1 = gameData.getChoiceEventResultByRefId(currChoiceEvent.getChoice(1));
		ChoiceEventResult temp_cher2 = gameData.getChoiceEventResultByRefId(currChoiceEvent.getChoice(2));
		eventObj = commonScreenObject.createPrefab(overHudPanel.gameObject, "ChoiceEventObj", "Prefabs/V3/ChoiceEventObj", Vector3.zero, Vector3.one, Vector3.zero);
		GameObject choiceObj = commonScreenObject.findChild(eventObj, "ChoiceEvent_choice").gameObject;
		UILabel choiceTitle = commonScreenObject.findChild(choiceObj, "ChoiceEvent_title").GetComponent<UILabel>();
		choiceTitle.text = currChoiceEvent.getChoiceEventTitle();
		//set banner
		string temp_banner = string.Empty;
		// Integer Random.Range(1, 4) yields 1, 2 or 3, so one of the three banners is always set.
		switch(UnityEngine.Random.Range(1, 4)) {
			case 1:
				temp_banner = "banner-hellcourtroom";
				break;
			case 2:
				temp_banner = "banner-judgepodiumwithgavel";
				break;
			case 3:
				temp_banner = "banner-potatobegging";
				break;
		}
		if(temp_banner != string.Empty) {
			UITexture tempTexture = commonScreenObject.findChild(choiceObj, "ChoiceEvent_banner").GetComponent<UITexture>();
			tempTexture.mainTexture = commonScreenObject.loadTexture("Images/banner/" + temp_banner);
		}
		
		UILabel choiceLabel = commonScreenObject.findChild(choiceObj, "ChoiceEvent_label").GetComponent<UILabel>();
		choiceLabel.text = currChoiceEvent.getChoiceEventText();
		UIButton yesButton = commonScreenObject.findChild(choiceObj, "Choice1_button").GetComponent<UIButton>();
		// Choice1_button is labelled yes and Choice2_button no, matching getChoice(1) and
		// getChoice(2).
		yesButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("yes");
		UIButton noButton = commonScreenObject.findChild(choiceObj, "Choice2_button").GetComponent<UIButton>();
		noButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("no");

		// Anchors are refreshed after text and texture changes so the widgets reposition to their
		// new content.
		foreach(UIWidget widgetObj in choiceObj.GetComponentsInChildren<UIWidget>()){
			widgetObj.UpdateAnchors();
		}
	}
	
	/// <summary>
	/// aIndex selects choice 1 or 2. One result of that choice is drawn at random, displayed and
	/// counted, and each of its rewards is applied as an effect on a facility or on randomly picked
	/// stations. The return value tells the caller whether the current sinner should be sorted.
	/// </summary>
	private bool selectChoiceEventResult(int aIndex) {
		ChoiceEventResult temp_cher = gameData.getChoiceEventResultByRefId(currChoiceEvent.getChoice(aIndex));
		//find choice and result invisible reference on event object, hide yes/no result and show only result
		GameObject choiceObj = commonScreenObject.findChild(eventObj, "ChoiceEvent_choice").gameObject;
		GameObject resultObj = commonScreenObject.findChild(eventObj, "ChoiceEvent_result").gameObject;
		UILabel resultTitle = commonScreenObject.findChild(resultObj, "ChoiceEvent_title").GetComponent<UILabel>();
		resultTitle.text = gameData.getTextByRefId("sinnerEffectResultTitle");
		UILabel resultText1 = commonScreenObject.findChild(resultObj, "ChoiceEvent_text").GetComponent<UILabel>();
		resultText1.text = temp_cher.getChoiceText();
		
		int temp_index = temp_cher.getRandomResultIndex();
		//set banner texture
		string temp_banner = temp_cher.getResultImage(temp_index);
		if(temp_banner != string.Empty) {
			UITexture tempTexture = commonScreenObject.findChild(resultObj, "ChoiceEvent_banner").GetComponent<UITexture>();
			tempTexture.mainTexture = commonScreenObject.loadTexture("Images/banner/" + temp_banner);
		}

		UILabel resultText2 = commonScreenObject.findChild(resultObj, "ChoiceEvent_result").GetComponent<UILabel>();
		string temp_txt = temp_cher.getResultText(temp_index);
		resultText2.text = temp_txt;
		temp_cher.addResultCount(temp_index);
		bool temp_sort = temp_cher.getResultSortSinner(temp_index);
		string temp_choice_txt = string.Empty;
		bool isPositiveEffect = false;
		List<Hashtable> rewards = temp_cher.getResultRewardList(temp_index);
		foreach(Hashtable rewardObj in rewards) {
			// Each reward is shallow-copied, so the effect added to facilities or stations is a
			// separate table from the result definition's own.
			Hashtable tempReward = new Hashtable();
			foreach(string key in rewardObj.Keys) {
				tempReward.Add(key, rewardObj[key]);
			}
			CommonAPI.debug("reward " + CommonAPI.convertHashtableToString(tempReward));
			string temp_type = tempReward["type"].ToString();
			// Missing keys default to mult 0, count 1 and instance 0.
			float temp_mult = 0;
			if(tempReward.ContainsKey("mult")) {
				temp_mult = CommonAPI.parseFloat(tempReward["mult"].ToString());
			} else {
				CommonAPI.debug("NO MULT");
			}
			int temp_count = 1;
			if(tempReward.ContainsKey("count")) {
				temp_count = CommonAPI.parseInt(tempReward["count"].ToString());
			} else {
				CommonAPI.debug("NO COUNT");
			}
			int temp_instance = 0;
			if(tempReward.ContainsKey("instance")) {
				temp_instance = CommonAPI.parseInt(tempReward["instance"].ToString());
			} else {
				CommonAPI.debug("NO INSTANCE");
			}
			CommonAPI.debug("RESULT " + temp_type + " " + temp_mult + " " + temp_count + " " + temp_instance);
			
			// Placeholders pair with textValueList by position: signed percent, count, then target
			// name. A positive mult gets an explicit "+"; a negative one carries its own sign.
			List<string> textAttrList = new List<string>();
			List<string> textValueList = new List<string>();
			textAttrList.Add("[effectMult]");
			textAttrList.Add("[effectCount]");
			textAttrList.Add("[targetName]");
			//just to get text
			if(temp_mult > 0) {
				textValueList.Add("+" + CommonAPI.convertRatioToPercent2DP(temp_mult).ToString());
			} else {
				textValueList.Add(CommonAPI.convertRatioToPercent2DP(temp_mult).ToString());
			}
			textValueList.Add(temp_count.ToString());
			
			// A positive mult is the helpful direction for COOK_SCORE, and a negative mult for the
			// three time effects. When mult is exactly zero, the effect is still added but no text
			// is produced.
			switch(temp_type) {
				case "COOK_SCORE":
					Facility tempFacCookSt = player.getFacilityByFacilityType(FacilityType.Range);
					tempFacCookSt.addChoiceEventEffect(tempReward);
					if(temp_choice_txt != string.Empty) {
						temp_choice_txt = temp_choice_txt + "\n\n";
					}
					textValueList.Add(tempFacCookSt.getName());
					if(temp_mult > 0) {
						temp_choice_txt += gameData.getTextByRefIdWithDynTextList("sinnerEffectDishScoreTextUp", textAttrList, textValueList);
						isPositiveEffect = true;
					} else if(temp_mult < 0) {
						temp_choice_txt += gameData.getTextByRefIdWithDynTextList("sinnerEffectDishScoreTextDown", textAttrList, textValueList);
					}
					break;
				case "COOK_TIME":
					Facility tempFacCookDur = player.getFacilityByFacilityType(FacilityType.Range);
					tempFacCookDur.addChoiceEventEffect(tempReward);
					if(temp_choice_txt != string.Empty) {
						temp_choice_txt = temp_choice_txt + "\n\n";
					}
					textValueList.Add(tempFacCookDur.getName());
					if(temp_mult > 0) {
						temp_choice_txt += gameData.getTextByRefIdWithDynTextList("sinnerEffectCookDurationText", textAttrList, textValueList);
					} else if(temp_mult < 0) {
						temp_choice_txt += gameData.getTextByRefIdWithDynTextList("sinnerEffectCookDurationText", textAttrList, textValueList);
						isPositiveEffect = true;
					}
					break;
				case "RESEARCH_TIME":
					Facility tempFacLabDur = player.getFacilityByFacilityType(FacilityType.Laboratory);
					tempFacLabDur.addChoiceEventEffect(tempReward);
					if(temp_choice_txt != string.Empty) {
						temp_choice_txt = temp_choice_txt + "\n\n";
					}
					textValueList.Add(tempFacLabDur.getName());
					if(temp_mult > 0) {
						temp_choice_txt += gameData.getTextByRefIdWithDynTextList("sinnerEffectLabDurationText", textAttrList, textValueList);
					} else if(temp_mult < 0) {
						temp_choice_txt += gameData.getTextByRefIdWithDynTextList("sinnerEffectLabDurationText", textAttrList, textValueList);
						isPositiveEffect = true;
					}
					break;
				case "STATION_TIME":
					//get station and add choice effect
					List<StationV3> tempEqpList = player.getEquippedStationList();
					// instance stations are picked at random from the equipped list; each station's
					// name goes to the [targetName] slot of its own line.
					List<int> rndStIndexList = CommonAPI.getRandomIntList(tempEqpList.Count, temp_instance);
					
					// Inserting at index 2 on each pass shifts earlier station names past the
					// three placeholders, where they are no longer matched.
					foreach(int tempStInt in rndStIndexList) {
						tempEqpList[tempStInt].addChoiceEventEffect(tempReward);
						if(temp_choice_txt != string.Empty) {
							temp_choice_txt = temp_choice_txt + "\n\n";
						}
						textValueList.Insert(2, tempEqpList[tempStInt].getName());
						if(temp_mult > 0) {
							temp_choice_txt += gameData.getTextByRefIdWithDynTextList("sinnerEffectProcessDurationText", textAttrList, textValueList);
						} else if(temp_mult < 0) {
							temp_choice_txt += gameData.getTextByRefIdWithDynTextList("sinnerEffectProcessDurationText", textAttrList, textValueList);
							isPositiveEffect = true;
						}
					}
					break;
				case "STATION_QUALITY_UP":
					// Quality up is always marked positive and quality down never is, whatever the
					// sign of mult.
					List<StationV3> tempEqpListQu = player.getEquippedStationList(false);
					List<int> rndStIndexListQu = CommonAPI.getRandomIntList(tempEqpListQu.Count, temp_instance);
					
					foreach(int tempStInt in rndStIndexListQu) {
						tempEqpListQu[tempStInt].addChoiceEventEffect(tempReward);
						if(temp_choice_txt != string.Empty) {
							temp_choice_txt = temp_choice_txt + "\n\n";
						}
						textValueList.Insert(2, tempEqpListQu[tempStInt].getName());
						temp_choice_txt += gameData.getTextByRefIdWithDynTextList("sinnerEffectQualityIncText", textAttrList, textValueList);
						isPositiveEffect = true;
					}
					break;
				case "STATION_QUALITY_DOWN":
					List<StationV3> tempEqpListQd = player.getEquippedStationList(false);
					List<int> rndStIndexListQd = CommonAPI.getRandomIntList(tempEqpListQd.Count, temp_instance);
					
					foreach(int tempStInt in rndStIndexListQd) {
						tempEqpListQd[tempStInt].addChoiceEventEffect(tempReward);
						if(temp_choice_txt != string.Empty) {
							temp_choice_txt = temp_choice_txt + "\n\n";
						}
						textValueList.Insert(2, tempEqpListQd[tempStInt].getName());
						temp_choice_txt += gameData.getTextByRefIdWithDynTextList("sinnerEffectQualityDecText", textAttrList, textValueList);
					}
					break;
			}
		}
		// The effect label turns blue when any applied effect helped. When none applied, the
		// "none" text is shown in green. Harmful-only effects keep the prefab's default colour.
		UILabel resultText3 = commonScreenObject.findChild(resultObj, "ChoiceEvent_effect").GetComponent<UILabel>();
		if(temp_choice_txt != string.Empty) {
			resultText3.text = temp_choice_txt;
			// isPositiveEffect, set for the effects that help the player, selects the blue colour.
			if(isPositiveEffect) {
				resultText3.color = new Color(28/255f, 82/255f, 161/255f, 1f);
			}
		} else {
			resultText3.text = gameData.getTextByRefId("sinnerEffectNoneText");
			resultText3.color = new Color(23/255f, 113/255f, 42/255f, 1f);
		}

		foreach(UIWidget widgetObj in resultObj.GetComponentsInChildren<UIWidget>()){
			widgetObj.UpdateAnchors();
		}
		
		// Both choice buttons are disabled so a second choice cannot be applied. The choice panel
		// slides up to y 1200 while the result panel slides to the centre.
		UIButton noButton = commonScreenObject.findChild(choiceObj, "Choice1_button").GetComponent<UIButton>();
		noButton.isEnabled = false;
		UIButton yesButton = commonScreenObject.findChild(choiceObj, "Choice2_button").GetComponent<UIButton>();
		yesButton.isEnabled = false;
		commonScreenObject.tweenPosition(choiceObj.GetComponent<TweenPosition>(), new Vector3(0, 1200, 0), choiceObj.transform.localPosition, 0.4f, 0f, UITweener.Style.Once);
		commonScreenObject.tweenPosition(resultObj.GetComponent<TweenPosition>(), resultObj.transform.localPosition, Vector3.zero, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		
		fieldRootScript.updateStationGrid();
		return temp_sort;
	}
	
	/// <summary>
	/// Once eventObj is null, further calls only re-enable the camera. The prefab is destroyed
	/// after 0.5 s, after the 0.3 s fade and 0.4 s slide have finished. Flow then continues with
	/// the next pit sinner, or goes Idle with the pause reverted.
	/// </summary>
	private void dismissChoiceEvent() {
		//set cam pan and target reassign
		viewController.enableCamPan();
		viewController.enableCamZoom();
		//end the event
		if(eventObj != null) {
			//find choice and result invisible reference on event object, destroy choice obj and just dismiss result
			TweenAlpha tAlpha = commonScreenObject.findChild(eventObj, "ChoiceEvent_mask").GetComponent<TweenAlpha>();
			commonScreenObject.tweenAlpha(tAlpha, tAlpha.GetComponent<UISprite>().alpha, 0.0f, 0.3f, 0f, UITweener.Style.Once, null, string.Empty, true);
			GameObject resultObj = commonScreenObject.findChild(eventObj, "ChoiceEvent_result").gameObject;
			commonScreenObject.tweenPosition(resultObj.GetComponent<TweenPosition>(), new Vector3(0, 1200, 0), resultObj.transform.localPosition, 0.4f, 0f, UITweener.Style.Once);
			UIButton resultButton = commonScreenObject.findChild(resultObj, "ChoiceContinue_button").GetComponent<UIButton>();
			resultButton.isEnabled = false;
			commonScreenObject.destroyPrefabDelay(eventObj, 0.5f);
			eventObj = null;
			
			infoRootScript.clearCurrentSinner();
			if(player.checkPitHasSinner()) {
				tryOpenPit(false);
			} else {
				setGameState(GameState.Idle, true);
				revertPause(false, true);
			}
			
			//select the next sinner or clock back day
			updateGameState();
		}
	}
	
	//WORLD CUTSCENE
	private void queueCutscene(string aCutsceneSet) {
		// Empty set ids are never queued.
		if(aCutsceneSet != string.Empty) {
			CommonAPI.debug("QUEUE CUTSCENE " + aCutsceneSet);
			cutsceneQueue.Enqueue(aCutsceneSet);
		}
	}
	
	/// <summary>
	/// Loop audio of every slotted station is stopped first. One set is dequeued per call: with
	/// showTransit its id goes to the screen transition, otherwise it is shown at once. endCutscene
	/// calls back here with the same callback name, so the queue drains one set at a time until it
	/// is empty and endCutsceneQueue runs.
	/// </summary>
	private void showCutsceneQueue(string aCallOnCutsceneEnd = "", bool showTransit = true) {
		Dictionary<int, StationSlotV3> playerStations = player.getStationSlotList();
		foreach(int i in playerStations.Keys) {
			audioController.stopAllStationLoopAudio(playerStations[i].getStation().getId());
		}
		callOnCutsceneEnd = aCallOnCutsceneEnd;
		CommonAPI.debug("TRY SHOW CUTSCENE " + callOnCutsceneEnd);
		if(cutsceneQueue.Count > 0) {
			//dequeue
			string cutsceneSetId = cutsceneQueue.Dequeue();
			CommonAPI.debug("SHOW CUTSCENE " + cutsceneSetId);
			setGameState(GameState.Cutscene, true);
			updateGameState();
			setPause(true);
			if(showTransit) {
				viewController.showScreenTransition("CUTSCENE_START", "Images/masking/cutscene-masking", false, 0f, cutsceneSetId);
			} else {
				showCutscene(cutsceneSetId);
			}
		} else {
			endCutsceneQueue();
			isCutscene = false;
		}
	}

	/// <summary>
	/// Only "DAY_START", "STAGE_END" and "SHOWDOWN_END" trigger follow-up actions; any other value
	/// just leaves the game Idle.
	/// </summary>
	public void endCutsceneQueue() {
		CommonAPI.debug("END CUTSCENE QUEUE " + callOnCutsceneEnd);
		setGameState(GameState.Idle, true);
		updateGameState();

		switch(callOnCutsceneEnd) {
			case "DAY_START":
				doDayStartActions();
				break;
			case "STAGE_END":
				doStageEndActions();
				break;
			case "SHOWDOWN_END":
				startNextLevel();
				doDayEndSequence(0);
				break;
		}
	}
	
	/// <summary>
	/// The dialogue prefab is created unparented far off-screen. endCutscene finds it by the name
	/// "CameraTargetDialogue", so that name must stay the same. The DEITY_VISIT achievement is
	/// checked once per set shown.
	/// </summary>
	public void showCutscene(string aCutsceneSet) {
		GameObject targetNotifyObj = commonScreenObject.createPrefab(null, "CameraTargetDialogue", "Prefabs/V3/Cutscene/CameraTargetDialogue", new Vector3(-10000, -10000, -10000), Vector3.one, Vector3.zero);
		targetNotifyObj.GetComponentInChildren<CutsceneController>().setCutscene(aCutsceneSet, gameData.getCutsceneListBySetId(aCutsceneSet));
		checkAchievement("DEITY_VISIT", 1, aCutsceneSet);
	}
	
	public void endCutscene() {
		GameObject targetNotifyObj = GameObject.Find("CameraTargetDialogue");
		// If no dialogue object exists, destruction is skipped and the queue still advances.
		if(targetNotifyObj != null) {
			commonScreenObject.destroyPrefabImmediate(targetNotifyObj);
		}
		showCutsceneQueue(callOnCutsceneEnd, true);
	}
}
