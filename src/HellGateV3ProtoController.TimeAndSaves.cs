/*
 * Runs the game clock and the save/load flow, along with a few debug and menu helpers. doTimer is
 * a coroutine that ticks every 0.1 seconds. It advances a fractional time value, and each time the
 * whole-number part moves it either starts the day-end sequence or calls passTime. passTime
 * advances stations, deities, ranges, research and the pit in a fixed order, then refreshes the
 * HUD. Loading happens in two steps: loadAction tears down the live scene and reads a save slot,
 * and loadCompleteAction rebuilds the level, deities and timer from the game's player.
 * loadFromStartScreen links the two steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class HellGateV3ProtoController : MonoBehaviour
{
	/// <summary>
	/// Loops until the state reads GameOver, checking the state again after each 0.1 second wait.
	/// isTimerPlaying stays true for the whole run, so loadCompleteAction never starts a second
	/// copy.
	/// </summary>
	public IEnumerator doTimer ()
	{
		isTimerPlaying = true;
		GameState currGameState = this.getGameState ();
		while (currGameState != GameState.GameOver) {
			// Time freezes while paused and in the Result, Showdown, Cutscene and StarchShop
			// states. The loop itself keeps polling.
			if (!paused && currGameState != GameState.Result && currGameState != GameState.Showdown && currGameState != GameState.Cutscene && currGameState != GameState.StarchShop) {
				// Each tick adds 0.1 × speed, so at speed 1 it takes ten ticks (about one second)
				// to add 1.0 to time.
				float toAdd = 0.1f * speed;
				time += toAdd;

				hudTimerController.updateStageTimer (player, toAdd);

				if (currGameState == GameState.Sort) {
					if (isWashing) {
						// Washing runs at half the clock rate, scaled up by the upgrade value. For
						// example, speed 1 with upgrade 0.5 gives 0.1 × 0.5 × 1.5 = 0.075 dirt
						// removed per tick.
						float washAdjustedElapsed = toAdd * 0.5f * (1 + player.getUpgradeValueByType (UpgradeType.WashingSpeed));
						bool doneWashing = infoRootScript.getCurrentSinner ().reduceDirt (washAdjustedElapsed);
						infoRootScript.updateSinnerDirt ();

						if (doneWashing) {
							audioController.playWashCompleteAudio ();
						}
					}
				} else {
					// Leaving the pit (Sort) drops any washing in progress without finishing it.
					isWashing = false;
				}

				// A turn passes when floor(time) moves past turns. At speed 2, time 4.95 becomes
				// 5.15, so elapsed = 5 − 4 = 1. While turns is still 0 the block also runs every
				// tick with elapsed 0.
				if (Mathf.FloorToInt (time) != turns || turns == 0) {
					int elapsed = Mathf.FloorToInt (time) - turns;

					turns += elapsed;

					/* PREVIOUS - for checking new phase */
					DayPhase currPhase = player.getCurrentPhase ();
					// The phase is read again after adding the cycle time, so addedTimePhase is
					// the phase the clock has just moved into.
					player.addCycleTime (elapsed);
					/* LATER - for checking new phase */
					DayPhase addedTimePhase = player.getCurrentPhase ();

					// Clock event on meal phase change
					pantheonRootScript.setMealPhase (addedTimePhase);
					
					if (currGameState == GameState.Tutorial) {
						if (this.tutorialWaitEvent == "SERVICE_START" && player.checkIsMealPhase ()) {
							GameObject.Find ("Panel_Tutorial").GetComponent<TutorialScript> ().goToNextTutorial ();
						}
					}

					// The day ends only once the phase is None and no deity order is still open.
					// That tick starts the day-end sequence from step 0 and skips passTime.
					if (addedTimePhase == DayPhase.None && !pantheonRootScript.checkHasOrder()) {
						this.endWashing ();
						this.dayEndSequence = 0;
						this.doDayEndSequence (0);
					} else {
						this.passTime (elapsed);
					}
				}
			}

			yield return new WaitForSeconds (0.1f);

			currGameState = this.getGameState ();
		}

		isTimerPlaying = false;
	}

	/// <summary>
	/// Advances every timed system by elapsed turns, then refreshes the UI. Passing
	/// suppressTimerUpdate as true skips the event-top update, and with it the phase-change music
	/// and HUD swap. wasAnythingDone tracks whether any station, deity, dish or research produced a
	/// result, so the open menu is refreshed only then.
	/// </summary>
	private void passTime (int elapsed, bool suppressTimerUpdate = false)
	{
		GameState currentGameState = getGameState();
		bool wasAnythingDone = false;

		// Each string returned here is shown as one event line stamped with the current turn.
		List<string> stationEvents = fieldRootScript.passTimeOnStations (elapsed);
		foreach (string s in stationEvents) {
			wasAnythingDone = true;
			this.eventRootScript.addV3EventScroll (turns, s);
		}

		if (currentGameState == GameState.Tutorial) {
			if (this.tutorialWaitEvent == "FIRST_PROCESS" && stationEvents.Count > 0) {
				GameObject.Find ("Panel_Tutorial").GetComponent<TutorialScript> ().goToNextTutorial ();
			}
		}

		List<string> godEvents = pantheonRootScript.passTimeOnDeityList (elapsed);
		pantheonRootScript.doRandomDeityAnim ();
		foreach (string s in godEvents) {
			wasAnythingDone = true;
			this.eventRootScript.addV3EventScroll (turns, s);
		}

		List<Recipe> recipeList = new List<Recipe>();
		List<int> cookFinishedList = new List<int>();
		// A range that is being rebuilt counts down its build time instead of cooking. For
		// example, 3 turns left with elapsed 5 clamps to 0. The range still skips cooking on the
		// tick its rebuild finishes.
		foreach (KeyValuePair<int, Range> kvp in this.player.getRangeList())
		{
			// Check if range is being rebuilt
			if (kvp.Value.getBuildTimeLeft() > 0)
			{
				int timeToAdd = kvp.Value.getBuildTimeLeft();
				int newRemaining = timeToAdd - elapsed;
				if (newRemaining <= 0)
				{
					newRemaining = 0;
				}

				kvp.Value.setBuildTimeLeft(newRemaining);

				// Skip Pass the time on cooking if the range is being rebuilt
				continue;
			}

			Dish newDish = this.player.passTimeOnCooking (kvp.Key, elapsed);

			// An empty dish id means no dish finished on this range during this pass.
			if (newDish.getDishId () != string.Empty) {
				this.eventRootScript.addDishDone (newDish);
				wasAnythingDone = true;

				/* First time the recipe is cooked, add to a list to be fed into the cook completed branches */
				Recipe dishRecipe = this.gameData.getRecipeByRefId(newDish.getRecipeRefId());
				// A made count of 1 means this is the first time the recipe was cooked.
				if (dishRecipe.getMadeCount() == 1)
				{
					recipeList.Add(dishRecipe);
				}

                /* Add to a list for cook finished event */
                cookFinishedList.Add(kvp.Key);

				this.checkAchievement ();
			}
		}

        // Finished dishes are cleared after the loop, using the keys of every range that completed
        // one.
        this.player.clearCompletedDishes(cookFinishedList);

		this.fieldRootScript.updateCookingProgress (true);

		if (cookFinishedList.Count > 0) {
			if (this.tutorialWaitEvent == "COOK_FINISH") {
				GameObject.Find ("Panel_Tutorial").GetComponent<TutorialScript> ().goToNextTutorial ();
			}
		}

		Recipe recipeResearched = this.player.passTimeOnResearch (elapsed);
		// An empty ref id means no research finished. A finished recipe is added to the shop as a
		// new DISH item and turns on the kitchen notification.
		if (recipeResearched.getRecipeRefId () != string.Empty) {
			this.eventRootScript.addResearchDone (recipeResearched);
			this.player.addNewShopItem (recipeResearched.getRecipeRefId(),"DISH");
			this.infoRootScript.SetKitchenNotif (true);
			wasAnythingDone = true;
			this.eventRootScript.addV3EventScroll (turns, "Research Completed! Recipe: "+recipeResearched.getRecipeName() +" learnt!");

			this.checkAchievement ();
		}

		this.fieldRootScript.updateResearchProgress (true);

		this.eventRootScript.checkDishDoneSlideIn ();

		string pitEvent = this.player.passTimeOnPit (elapsed);
		if (pitEvent != string.Empty) {
			// The pit event is split on '#'. More than one part means the fuel ran out, and the
			// second part is the starch item's ref id. A single part means fuel remains, so only
			// particles are shown.
			string[] temp = pitEvent.Split (new char[]{ '#' });
			if (temp.Length > 1) { //fuel depleted
				StarchItem starchItem = gameData.getStarchItemByRefId (temp [1]);
				this.eventRootScript.addV3EventScroll (turns, starchItem.getName () + " depleted.");
			} else { //fuel still has uses left
				fieldRootScript.ShowPitSinnerAddParticles ();
			}
							
		}

		this.fieldRootScript.updatePitDisplay ();
		this.infoRootScript.updateChapterInfo ();

		if (!suppressTimerUpdate) {
			// This returns true when the event top moved into a new phase. Reaching phase None
			// fades the music out; any other phase switches to the field music set.
			bool newPhase = this.eventRootScript.updateV3EventTop (turns, this.getGameState ().ToString (), false);

			if (newPhase) {
				if (player.getCurrentPhase () == DayPhase.None) {
					audioController.fadeoutBGM (0.0025f);
				} else if (player.checkIsMealPhase ()) {
					audioController.changeBGMBySet ("field");
				} else {
					audioController.changeBGMBySet ("field");
				}
				this.hudTimerController.doPhaseChange (player);
			}
		}

		this.infoRootScript.updatePlayerInfo ();
		if (wasAnythingDone) {
			this.infoRootScript.refreshOpenMenu ();
		}
		
		this.updateGameState();
	}

    /// <summary>
    /// Opens the settings panel under aParent on page aFirstPage. Camera pan and zoom stay off and
    /// the game stays paused until dismissSettings turns the camera back on.
    /// </summary>
    private void showSettings(GameObject aParent, string aFirstPage)
    {
		viewController.disableCamPan ();
		viewController.disableCamZoom ();

		this.setPause (true,false,false,true);
        GameObject settingsObject = commonScreenObject.createPrefab(aParent, "Panel_Settings", "Prefabs/V3/Settings/Panel_Settings");
        settingsObject.GetComponent<SettingsController>().setReference(aFirstPage);

        updateGameState();
    }

    private void dismissSettings(bool forceClose = false)
    {
		viewController.enableCamPan();
		viewController.enableCamZoom();

        // Does nothing if no settings panel exists. forceClose is passed on to the panel's own
        // close routine.
        if ( GameObject.Find("Panel_Settings") != null )
        {
            GameObject.Find("Panel_Settings").GetComponent<SettingsController>().closeSettings(forceClose);
		}
	}

	public void storePageButtonAction ()
	{
		// Opens the game's fixed store page in the system browser.
		string storePageLink = "http://store.steampowered.com/app/664320/";
		Application.OpenURL(storePageLink);
	}

	/* 
	 * V3 SAVE/LOAD 
	 */
	private void autoSave()
	{
		/* Default save slot is slot 0 */
		GameObject.Find ("DynamicDataController").GetComponent<DynamicDataController> ().saveData ("save0");
		// The auto-save writes to slot 0, the same "save" + index file name that loadAction reads.
		this.showSaveSlideIn ();
	}

	public void showSaveSlideIn ()
	{
		eventRootScript.showSaveSlideIn ();
	}

	/// <summary>
	/// Starts a load from the title screen. It sets loadFromStartScreen so that loadAction closes
	/// the start screen and loadCompleteAction plays the unlock slide-in.
	/// </summary>
	public void setLoadLevel ()
	{
		this.loadFromStartScreen = true;

		// make sure camera panel in title screen is still enabled;
        this.commonScreenObject.findChild(SceneCamera.gameObject, "Camera").gameObject.SetActive(true);

        this.showSettings (GameObject.Find("Panel_StartScreenOverlay").gameObject, "LOAD");
	}

	/// <summary>
	/// aLoadOverwrite of -1 means the slot comes from the open settings panel, so that panel must
	/// exist. Any other value names the slot directly. Station loop audio, deity orders, the
	/// world-event banner and the info window are all reset before the file is read.
	/// </summary>
	public void loadAction (int aLoadOverwrite = -1)
	{
		CommonAPI.resetGlobalLighting();

		int loadSourceSlot = aLoadOverwrite;
		if (aLoadOverwrite == -1) {
			loadSourceSlot = GameObject.Find ("Panel_Settings").GetComponent<SettingsController> ().getCurrentSlotIndex ();
		}

		if (this.loadFromStartScreen) {
			this.viewController.closeStartScreen ();
		}

		CommonAPI.debug ("LOAD ACTION");
		Dictionary<int, StationSlotV3> currentStationList = player.getStationSlotList ();
		foreach (int i in currentStationList.Keys) {
			audioController.stopAllStationLoopAudio (currentStationList [i].getStation().getId());
		}
		pantheonRootScript.clearCurrentDeityOrders ();
		
		/* Revert WorldEvent back to inactive state */
		TweenPosition currWorldEventTP = commonScreenObject.findChild(this.worldEventHud,"WorldEvent_bg").GetComponent<TweenPosition>();
		this.infoRootScript.cancelScrollText ();
		// Slides the world-event banner right by its own width plus 10 over 0.4 seconds, moving it
		// off its shown position.
		this.commonScreenObject.tweenPosition (currWorldEventTP, currWorldEventTP.transform.localPosition, new Vector3(currWorldEventTP.GetComponent<UISprite> ().width + 10f, 0, 0), 0.4f, 0f, UITweener.Style.Once);
		
		if (!this.infoRootScript.isListExpanded ()) {
			this.infoRootScript.expandIngList ();
		}
		
		this.infoRootScript.closeInfoWindow ();
		
		this.setGameState (GameState.Idle, true);
		
		GameObject.Find ("DynamicDataController").GetComponent<DynamicDataController> ().getDynDataFromFile ("save" + loadSourceSlot);
	}

	/// <summary>
	/// Rebuilds the scene from loaded data. The player reference is fetched again from the game
	/// first, because every later step reads it. The method ends with speed 1, the game paused,
	/// settings force-closed, and the timer coroutine running.
	/// </summary>
	public void loadCompleteAction ()
	{
		this.loadRefresh = true;

		this.player = this.game.getPlayer ();

		this.LoadLogoDesign (commonScreenObject.findChild(this.infoRootScript.gameObject, "ChapterInfo_root/ChapterPanel/ChapterIcon/Chapter_logoCanvas").gameObject , true, 3, null);

		this.loadPlayerLevel (player.getCurrentLevel ());
		this.loadDeity ();

		//Display timer and pit particles based on saved
		fieldRootScript.forceGlobalMenuTimer ();
		this.fieldRootScript.updatePitDisplay ();

		this.infoRootScript.UpdateShopNotif ();
		bool hasNewSTATIONItems = this.player.hasNewShopItemsInCategory ("STARCHITEM-STATION");
		bool hasNewFACItems = this.player.hasNewShopItemsInCategory ("STARCHITEM-FACILITY");

		this.infoRootScript.SetStarchItemNewItems (hasNewSTATIONItems || hasNewFACItems);

		this.infoRootScript.SetKitchenNotif (this.player.hasNewShopItemsInCategory ("DISH"));
		this.infoRootScript.SetLabNotif (this.player.hasNewShopItemsInCategory ("RECIPE"));

		if (!this.isTimerPlaying) {
			StartCoroutine (this.doTimer ());
		}

		// The unlock slide-in only plays for loads started from the title screen. The flag is
		// cleared here so later loads skip it.
		if ( this.loadFromStartScreen )
		{
			this.eventRootScript.checkUnlockedSlideIn (0f);
			this.loadFromStartScreen = false;
		}

		this.updateGameState ();
		this.dismissSettings (true);
		this.setSpeed (1);
		this.setPause (true,false,true,true);

		this.dayStartSequence = 8;
	}

	/// <summary>
	/// Rebuilds the level for aLevel. This covers shop "new" markers, the stage timer, the field
	/// layout with its saved station positions, the pit, audio and the world-event HUD.
	/// </summary>
	private void loadPlayerLevel (LevelV3 aLevel)
	{
		// Secondary ingredients are shown once the level index reaches the SECONDARY_UNLOCK
		// constant.
		this.infoRootScript.ShowSecondaryIng ((aLevel.getLevelIndex () >= this.gameData.getIntConstantByRefID ("SECONDARY_UNLOCK")));

		List<string> originalShopStationList = this.player.getCurrentLevel ().getShopStationList ();
		List<string> originalShopFacilityList = this.player.getCurrentLevel ().getShopFacilityList ();
		List<string> alreadyPresentStations = new List<string>();
        foreach (StationV3 s in player.getStationList().Values)
        {
            alreadyPresentStations.Add(s.getRefId()); 
        }
        // Owned facilities come from an '@'-separated ref id string.
        List<string> alreadyPresentFacilities = CommonAPI.convertStringToListString(this.player.getFacilityRefIdString(),'@');

		// After the FAVORSHOP_UNLOCK stage is completed, shop stations and facilities the player
		// does not already own are flagged as new. For example, shop stations [A, B, C] with [A]
		// owned marks B and C as new STATION items.
		if (this.player.checkStageCompleted (this.gameData.getConstantByRefID ("FAVORSHOP_UNLOCK"))) {
			bool hasStationNewItem = false;
			List<string> newAppearShopStationList = new List<string> ();
			for (int i = 0; i < originalShopStationList.Count; i++) {
				if (!alreadyPresentStations.Contains (originalShopStationList [i])) {
					newAppearShopStationList.Add (originalShopStationList [i]);
					this.player.addNewShopItem (originalShopStationList [i],"STATION");
					hasStationNewItem = true;
				}
			}
			originalShopStationList = newAppearShopStationList;
            newAppearShopStationList = null;

			bool hasFacNewItem = false;
			List<string> newAppearShopFacilityList = new List<string> ();
			for (int i = 0; i < originalShopFacilityList.Count; i++) {
				if (!alreadyPresentFacilities.Contains (originalShopFacilityList [i])) {
					hasFacNewItem = true;
					newAppearShopFacilityList.Add (originalShopFacilityList [i]);
					this.player.addNewShopItem (originalShopFacilityList [i],"FACILITY");
				}
			}
			originalShopFacilityList = newAppearShopFacilityList;
            newAppearShopFacilityList = null;

			this.infoRootScript.UpdateShopNotif ();
		}

		this.loadPlayerStage (this.player.getCurrentStage ());

		StageGridController stageGrid = GameObject.Find("StageRoot").GetComponent<StageGridController> ();

		// Station positions are copied before the layout is cleared and recreated, so they can be
		// reapplied afterwards.
		Dictionary<int, Vector3> loadedStationPos = new Dictionary<int, Vector3> ();
		foreach ( KeyValuePair<int,Vector3> kvp in stageGrid.getStationPosList() )
		{
			loadedStationPos.Add (kvp.Key, kvp.Value);
		}

		this.fieldRootScript.updatePlayer ();
		this.fieldRootScript.clearLevelLayout ();
		this.fieldRootScript.createLevelLayout (aLevel);
		stageGrid.forceStationPos (loadedStationPos);
		this.fieldRootScript.upgradeRange ();
		
		this.upgradePit (player.getFacilityByFacilityType(FacilityType.Pit), false);

		audioController.changeBGMBySet("field");
		
		// Pause state picks the audio: paused stops the pit loop and turns the music low-pass on,
		// while running plays the loop and turns it off.
		if (this.paused) {
			audioController.stopPitLoopAudio ();
			audioController.setBgmLowPassFilter (Constants.LOW_PASS_ON);
		} else {
			audioController.playPitLoopAudio();
			audioController.setBgmLowPassFilter (Constants.LOW_PASS_OFF);
		}

		WorldEvent currWorldEvent = this.player.getCurrWorldEvent ();
		this.infoRootScript.setTextScrollForceCancel (false);
		// The world-event HUD is set up only when an event exists and its ref id is non-empty.
		if (currWorldEvent != null) {
			if (currWorldEvent.getWorldEventRefId () != string.Empty) {
				setupWorldEventHUD (this.player.getCurrWorldEvent ());
			}
		}
	}

	/// <summary>
	/// Resets the stage timer wedges, sets the needles from the player's saved time, and rebuilds
	/// the deity order pool from the stage's minimum and maximum order levels.
	/// </summary>
	private void loadPlayerStage (StageV3 aStage)
	{
		this.hudTimerController.setStageTimer ();
		this.hudTimerController.forceTimer (this.player);

		this.infoRootScript.updatePlayerInfo ();

		this.gameData.makeStageOrderList(aStage.getDeityOrderLevelMin(), aStage.getDeityOrderLevelMax());
	}
	
	private void loadDeity ()
	{
		this.pantheonRootScript.updatePlayer ();
		this.pantheonRootScript.loadPantheon ();
	}

    /// <summary>
    /// Fills the deity debug dropdown, keyed by deity name, so names must be unique or
    /// Dictionary.Add throws. The first deity becomes currentDeity. With an empty list the dropdown
    /// stays empty and currentDeity keeps its old value.
    /// </summary>
    public void setDeityDropdown()
	{
        deityDropList.Clear();
        deityDropdown.items.Clear();
        deityDropdown.itemData.Clear();
        List<DeityV3> deityList = gameData.getDeityList ();
        if (deityList.Count > 0)
        {
            foreach (DeityV3 d in deityList)
            {
                deityDropList.Add(d.getName(),d);
                deityDropdown.AddItem(d.getName());
            }
            deityDropdown.value = deityList[0].getName();
            currentDeity = deityList[0];
        }
    }

    public void chooseDeity ()
	{
        // Looks up the deity by the dropdown's selected name.
        currentDeity = deityDropList[deityDropdown.value];
    }

	private void addExpToCurrDeity ()
	{
		int deityIndex = pantheonRootScript.getDeityIndex(currentDeity);
        // Adds the fixed Constants.DEBUG_GODEXP experience to whichever deity is selected.
        pantheonRootScript.addExpToDeity(deityIndex, Constants.DEBUG_GODEXP);
    }

	private void addCompleteOrderCountToCurrDeity ()
	{
		int oldCount = currentDeity.getCompletedOrderCount ();
		this.currentDeity.setCompletedOrderCount (oldCount +1);
	}

	/// <summary>
	/// Builds the ingredient debug dropdown with "All" first. Each PRIMARY ingredient gets one
	/// entry per quality, such as "Name Low", "Name Mid" and "Name High". Other ingredients get one
	/// entry with quality None.
	/// </summary>
	public void setIngredientDropdown ()
	{
		ingList.Clear ();
		ingDropdown.items.Clear ();
		ingDropdown.itemData.Clear ();
		List<IngredientV3> ingredientList = this.gameData.getIngredientList ();
		List<IngredientQuality> qualityList = new List<IngredientQuality>();
		qualityList.Add (IngredientQuality.Low);
		qualityList.Add (IngredientQuality.Mid);
		qualityList.Add (IngredientQuality.High);
		ingDropdown.AddItem ("All");
		if (ingredientList.Count > 0) {
			foreach (IngredientV3 i in ingredientList) {
				if (i.getIngredientType () == "PRIMARY") {
					foreach (IngredientQuality q in qualityList) {
						ingList.Add (i.getIngredientName () + " " + q.ToString (), new KeyValuePair<IngredientV3, IngredientQuality> (i, q));
						ingDropdown.AddItem (i.getIngredientName () + " " + q.ToString ());
					}
				} else {
					ingList.Add (i.getIngredientName (), new KeyValuePair<IngredientV3, IngredientQuality> (i, IngredientQuality.None));
					ingDropdown.AddItem (i.getIngredientName ());
				}
			}
			ingDropdown.value = "All";
			// An empty IngredientV3 stands for the "All" choice. addIngredient tests for it by its
			// empty ref id.
			this.currentIng = new IngredientV3 ();
			this.currentQuality = IngredientQuality.None;
		}
	}

	public void chooseIngredient ()
	{
		if (ingDropdown.value != "All") {
			currentIng = ingList [ingDropdown.value].Key;
			currentQuality = ingList [ingDropdown.value].Value;
		} else {
			this.currentIng = new IngredientV3 ();
			this.currentQuality = IngredientQuality.None;
		}
	}

	public void addIngredientWithAnim (IngredientV3 aIngredient, IngredientQuality aQuality, int aAddCount)
	{
		this.player.addIngredient (aIngredient, aQuality, aAddCount);
		this.infoRootScript.showAddIngredientAnim (aIngredient, aQuality , aAddCount);
	}

	/// <summary>
	/// Adds 5 of the selected ingredient and quality. If "All" is selected, it instead adds 5 of
	/// every ingredient, covering each quality for primaries.
	/// </summary>
	private void addIngredient ()
	{
		if (currentIng.getIngredientRefId () != string.Empty) {
			addIngredientWithAnim (currentIng, currentQuality, 5);
		} else {
			this.addAllIngredient ();
		}
	}

	/// <summary>
	/// For example, two PRIMARY ingredients and one other produce 2 × 3 + 1 = 7 add calls of 5
	/// each, each with its own add animation.
	/// </summary>
	private void addAllIngredient () {
			List<IngredientV3> ingredientList = this.gameData.getIngredientList ();
			List<IngredientQuality> qualityList = new List<IngredientQuality>();
			qualityList.Add (IngredientQuality.Low);
			qualityList.Add (IngredientQuality.Mid);
			qualityList.Add (IngredientQuality.High);
			if (ingredientList.Count > 0) {
				foreach (IngredientV3 i in ingredientList) {
					if (i.getIngredientType () == "PRIMARY") {
						foreach (IngredientQuality q in qualityList) {
							addIngredientWithAnim (i, q, 5);
						}
					} else {
						addIngredientWithAnim (i, IngredientQuality.None, 5);
					}
				}
			}
		}

	/// <summary>
	/// Both overloads pass straight through to the stats and achievements component. This one
	/// rechecks every achievement; the other checks one condition with a count and parameter.
	/// </summary>
	public void checkAchievement ()
	{
		this.steamStatsAndAchievements.checkAchievementStatus ();
	}

	public void checkAchievement (string successCondition, int count, string param)
	{
		this.steamStatsAndAchievements.checkAchievementStatus (successCondition, count, param);
	}
}
