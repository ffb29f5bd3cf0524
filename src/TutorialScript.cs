/*
 * Runs one numbered tutorial set over the hell gate screen. setTutorial must be called first: it
 * finds the scene controllers, loads that set's entries and shows entry 1. Showing an entry runs a
 * scripted game action chosen by the entry's ref id, then lays out the dimming mask, highlight
 * frame and character texture. It then types the text with a coroutine, or shows it at once, and
 * finishTypewriter enables the next button or the arrows. Click, press and tooltip handlers
 * advance the index or skip the typing. When the index passes the last key, the set is recorded as
 * complete and the tutorial view closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialScript : MonoBehaviour {

	private GameV3 game;
	private PlayerV3 player;
	private GameDataV3 gameData;
	private CommonScreenObject commonScreenObject;
	private ViewController viewController;
	private AudioController audioController;
	private HellGateV3ProtoController hellGateController;

	public GameObject blackMask;
	public GameObject frameMask;
	public GameObject uiArrow; //For a screen element
	public UILabel tutorialLabel;
	public UITexture vegTexture;
	public UIButton nextButton;
	public UILabel nextInstruction;

	private string tutorialSet;
	/// <summary>
	/// Keyed by order index starting at 1. The first missing key ends the set, so keys must run
	/// consecutively.
	/// </summary>
	private Dictionary<int, Tutorial> tutorialList;
	private int currTutorialIndex;
	/// <summary>
	/// True while the typewriter is still revealing text. A mask click only requests a skip during
	/// this window.
	/// </summary>
	private bool lineIsAnimating;
	/// <summary>
	/// Set by a mask click so the typewriter shows the whole line on its next step. It is cleared
	/// whenever a new entry is shown.
	/// </summary>
	private bool isForceJump;
	/// <summary>
	/// When true, finishTypewriter shows the field arrow and disables the mask collider even if the
	/// entry does not ask for the arrow, letting clicks reach the field.
	/// </summary>
	private bool allowFreeClicks;

	/// <summary>
	/// While true, left clicks are ignored and only a right click on the field arrow advances.
	/// </summary>
	private bool detectRightClick;
	/// <summary>
	/// True while the arrow is held during the rinse step. Only then does the hold timer count
	/// down.
	/// </summary>
	private bool isWashing;

	/// <summary>
	/// Seconds of washing still required. While above zero, clicks are ignored and presses drive
	/// the washing instead.
	/// </summary>
	private float holdTimer;

	/// <summary>
	/// Scales the delay between typewriter steps. Zero shows the text at once.
	/// </summary>
	private float textSpeedMult;

	public void setTutorial(string aSet){
		game = GameObject.Find ("Game").GetComponent<GameV3> ();
		player = game.getPlayer ();
		gameData = game.getGameData ();
		commonScreenObject = GameObject.Find ("CommonScreenObject").GetComponent<CommonScreenObject> ();
		viewController = GameObject.Find ("ViewController").GetComponent<ViewController> ();
		audioController = GameObject.Find ("AudioController").GetComponent<AudioController> ();
		hellGateController = GameObject.Find ("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController> ();

		tutorialSet = aSet;
		tutorialList = gameData.getTutorialListBySet (tutorialSet);
		currTutorialIndex = 1;
		lineIsAnimating = false;
		isForceJump = false;
		allowFreeClicks = false;
		detectRightClick = false;
		isWashing = false;

		holdTimer = 0.0f;

		// Cutscene setting 0 turns typing off, 1 makes each step 1.4 times the base delay, 3 makes
		// it 0.6 times, and any other value, such as 2, keeps 1.0.
		int cutsceneLevel = gameData.getSettingsByPlayerPrefName ("cutscene").getAssignedInt ();
		textSpeedMult = 1.0f;
		switch(cutsceneLevel){
		case 0:
			textSpeedMult = 0.0f;
			break;
		case 1:
			textSpeedMult = 1.4f;
			break;
		case 3:
			textSpeedMult = 0.6f;
			break;
		}

		nextButton.GetComponentInChildren<UILabel> ().text = gameData.getTextByRefId ("next");

		showCurrentTutorial ();
	}

	public void processClick(GameObject clickObj, bool isRightClick){
		string buttonName = clickObj.name;
		// Nothing is handled while a hold step runs. A right click advances only from the field
		// arrow, and only during a right-click step. A left click is ignored during such a step;
		// otherwise it advances from either arrow or the next button, and on the mask it only asks
		// a running typewriter to skip.
		if(holdTimer <= 0.0f){
			if (isRightClick) {
				switch (buttonName) {
				case "TutorialFieldArrowObj":
					if(detectRightClick){
						audioController.playClickAudio ();
						goToNextTutorial ();
					}
					break;
				}
			} else{
				if(!detectRightClick){
					switch(buttonName){
					case "TutorialFieldArrowObj":
					case "Tutorial_arrow":
					case "TutorialNext_button":
						audioController.playClickAudio ();
						goToNextTutorial ();
						break;
					case "Tutorial_blackMask":
						if(lineIsAnimating){
							isForceJump = true;
						}
						break;
					}
				}
			}
		}
	}

	public void processPress(bool isOver, GameObject pressObj){
		string buttonName = pressObj.name;
		// Acts only during a hold step. With isOver true on the arrow, washing starts and the hold
		// timer can count down. With isOver false on any object, washing stops.
		if(holdTimer > 0.0f){
			if(isOver){
				switch(buttonName){
				case "Tutorial_arrow":
					audioController.playClickAudio ();
					InfoRootV3Script infoScript = GameObject.Find ("Info_root").GetComponent<InfoRootV3Script> ();
					infoScript.startWashingAnim ();
					isWashing = true;
					break;
				}
			} else{
				InfoRootV3Script infoScript = GameObject.Find ("Info_root").GetComponent<InfoRootV3Script> ();
				infoScript.endWashingAnim ();
				isWashing = false;
			}
		}
	}

	public void processTooltip(GameObject hoverObj){
		string buttonName = hoverObj.name;
		// Hovering either arrow shows a tooltip only on steps 201 (the pit tooltip) and 208 (the
		// slot 1 station tooltip with its saved shortcut key name). Other steps show nothing.
		Tutorial currTutorial = tutorialList [currTutorialIndex];
		switch(buttonName){
		case "TutorialFieldArrowObj":
		case "Tutorial_arrow":
			switch(currTutorial.getTutorialRefId()){
			case "201":
				PitTooltip.Show(player.getFacilityByFacilityType(FacilityType.Pit), "A");
				break;
			case "208":
				FieldRootV3Script fieldScript = GameObject.Find ("Field_root").GetComponent<FieldRootV3Script> ();
				StationTooltip.Show (fieldScript.getStationByIndex (1), CommonAPI.formatKeycodeName (PlayerPrefs.GetString ("shortcutStation1")), TooltipDirection.TooltipDirectionNone);
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Polls every 0.1 s and subtracts 0.1 only while washing. The 2.0 s set by step 806 therefore
	/// needs about 20 washing polls, after which the coroutine advances the tutorial itself.
	/// </summary>
	IEnumerator passTimeOnHoldTimer(){
		while (holdTimer > 0.0f) {
			if(isWashing){
				holdTimer -= 0.1f;
			}
			yield return new WaitForSeconds (0.1f);
		}
		goToNextTutorial ();
	}

	public void goToSpecificTutorialIndex(string aRefId){
		// Finds the entry by ref id and jumps to its order index. If nothing matches, the current
		// entry is simply shown again.
		foreach(int idx in tutorialList.Keys){
			if(tutorialList[idx].getTutorialRefId() == aRefId){
				currTutorialIndex = tutorialList [idx].getTutorialOrderIndex ();
				break;
			}
		}
		showCurrentTutorial ();
	}

	public void goToNextTutorial(){
		// Moving past the last key makes showCurrentTutorial end the set.
		currTutorialIndex++;
		showCurrentTutorial ();
	}

	private void showCurrentTutorial(){
		// An existing entry gets its scripted action and display setup. A missing key falls to the
		// set-completion branch.
		if(tutorialList.ContainsKey(currTutorialIndex)){
			CommonAPI.debug("showCurrentTutorial "+currTutorialIndex);
			Tutorial currTutorial = tutorialList[currTutorialIndex];
			// Clears a skip request left from the previous line, so the new line types normally.
			isForceJump = false;
			
			FieldRootV3Script fieldScript = GameObject.Find ("Field_root").GetComponent<FieldRootV3Script> ();

			// Cases match the entry's ref id, not its index. Ref ids without a case only get the
			// display setup below.
			switch(currTutorial.getTutorialRefId()){
			case "202":
				//Go to the pit
				hellGateController.processClickName("ThePit","PIT_9001");
				break;
			case "208":
				//Add the starter station in slot 1, allow sorting
				hellGateController.setAllowTutorialSorting(1);
				// The station is created for the player first, then placed through the controller
				// by its id into the numbered field slot.
				StationV3 startStation = player.addStation(gameData.getStationByRefId("10101"), 0.0f, 0.0f);
				hellGateController.placeStationInSlot(startStation.getId(), 1, "TUTORIAL");
				break;
			case "209":
				//Click the first station, add starters in slots 2 to 4, allow clicks
				hellGateController.processClickName("StationObj_1", "STATION1");

				StationV3 stationStart2 = player.addStation(gameData.getStationByRefId("10102"), 0.0f, 0.0f);
				hellGateController.placeStationInSlot(stationStart2.getId(), 2, "TUTORIAL");
				StationV3 stationStart3 = player.addStation(gameData.getStationByRefId("10103"), 0.0f, 0.0f);
				hellGateController.placeStationInSlot(stationStart3.getId(), 3, "TUTORIAL");
				StationV3 stationStart4 = player.addStation(gameData.getStationByRefId("10104"), 0.0f, 0.0f);
				hellGateController.placeStationInSlot(stationStart4.getId(), 4, "TUTORIAL");

				allowFreeClicks = true;
				hellGateController.setAllowTutorialSorting(2);
				break;
			case "211":
				//Go to each individual deity with adding their potatoe
				hellGateController.setAllowTutorialSorting(3);
				break;
			case "212":
				//Continue
				hellGateController.setAllowTutorialSorting(4);
				break;
			case "213":
				//Close deity info window, disallow clicks
				allowFreeClicks = false;
				hellGateController.setAllowTutorialSorting(-1);
				InfoRootV3Script closeInfoScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
				closeInfoScript.closeInfoWindow();
				break;
			case "214":
				//Show timer, do startTimerForTutorial, setPause, wait for unpause
				InfoRootV3Script timerInfoScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
				timerInfoScript.showHideHUDElements("TIMER", true);
				hellGateController.startTimerForTutorial();
				hellGateController.setPause(true, false, true, true);
				// The controller is told which game event the tutorial is waiting for. Later steps
				// clear this with an empty string.
				hellGateController.setTutorialWaitEvent("UNPAUSE");
				break;
			case "215":
				//Unpause timer, do update game state, wait for first processed sinner event
				hellGateController.setPause(false, false, false, true);
				hellGateController.updateGameState();
				hellGateController.setTutorialWaitEvent("FIRST_PROCESS");
				break;
			case "216":
				//Clear wait event, wait to pause the timer
				hellGateController.setTutorialWaitEvent(string.Empty);
				// Lets the game keep running for 0.75 s after the first processed event before
				// pausing it again.
				StartCoroutine(delayedPause(0.75f, true, false));
				break;
			case "217":
				//Add ingredient list HUD
				InfoRootV3Script ingredientInfoScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
				ingredientInfoScript.showHideHUDElements("INGREDIENT", true);
				break;
			case "219":
				//Start the service, wait to enter the kitchen, force allow sinner info clicks
				InfoRootV3Script sinnerFinalInfoScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
				sinnerFinalInfoScript.showSinnerInfo(string.Empty, false);
				hellGateController.setPause(false, false, false, true);
				hellGateController.updateGameState();
				hellGateController.setTutorialWaitEvent("SERVICE_START");
				allowFreeClicks = true;
				hellGateController.setAllowTutorialSorting(0);
				break;
			case "220":
				//Stop event waiting, close the sinner info, pause the timer, disallow clicks
				hellGateController.setTutorialWaitEvent(string.Empty);
				InfoRootV3Script closeSinnerInfoScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
				closeSinnerInfoScript.closeInfoWindow();
				hellGateController.setPause(true, false, false, true);
				hellGateController.updateGameState();
				allowFreeClicks = false;
				hellGateController.setAllowTutorialSorting(-1);
				break;
			case "221":
				//Show the pantheon HUD, force a deity game action
				InfoRootV3Script pantheonInfoScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
				pantheonInfoScript.showHideHUDElements("PANTHEON", true);
				PantheonRootV3Script pantheonScript = GameObject.Find("Pantheon_root").GetComponent<PantheonRootV3Script>();
				pantheonScript.forceDeityOrder(pantheonScript.getDeity(5), "10101", "DISH", "10000");
				break;
			case "222":
				//Click on the stove
				hellGateController.processClickName("Stove", "STOVE");
				break;
			case "223":
				//Click on potato soup, allow free clicks
				hellGateController.processClickName("KitchenItem_4", "SOUP");
				allowFreeClicks = true;
				break;
			case "224":
				//Click on cook, pause timer, disallow free clicks
				hellGateController.processClickName("Kitchen_button", "COOK");
				hellGateController.setPause(true, false, false, true);
				hellGateController.updateGameState();
				allowFreeClicks = false;
				break;
			case "226":
				//Unpause timer, clear sinner info, allow free clicks, wait for food completion
				hellGateController.setPause(false, false, false, true);
				hellGateController.updateGameState();
				InfoRootV3Script waitCookSinnerInfoScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
				waitCookSinnerInfoScript.showSinnerInfo(string.Empty, false);
				allowFreeClicks = true;
				hellGateController.setAllowTutorialSorting(0);
				hellGateController.setTutorialWaitEvent("COOK_FINISH");
				break;
			case "227":
				//Stop event waiting, pause the timer, close the info window, disallow clicks
				hellGateController.setTutorialWaitEvent(string.Empty);
				hellGateController.setPause(true, false, false, true);
				hellGateController.updateGameState();
				InfoRootV3Script closeCookSinnerInfoScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
				closeCookSinnerInfoScript.closeInfoWindow();
				allowFreeClicks = false;
				hellGateController.setAllowTutorialSorting(-1);
				break;
			case "229":
				//Click on a deity to force the demand
				hellGateController.processClickName("DeityObj_5", "DEITY");
				break;
			case "230":
				//Go to the kitchen (which will force the dish to be the pumpkin that the deity asked for), close the info window
				hellGateController.processClickName("Kitchen_button", "TRIBUTE");
				InfoRootV3Script stopDeityInfoScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
				stopDeityInfoScript.closeInfoWindow();
				break;
			case "231":
				//Show the objective HUD
				InfoRootV3Script objectiveInfoScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
				EventTextScript eventTextScript = GameObject.Find("Event_root").GetComponent<EventTextScript>();
				eventTextScript.updateV3EventTop (0, GameState.Idle.ToString (), false);
				objectiveInfoScript.showHideHUDElements("OBJECTIVE", true);
				break;
			case "302":
				//Go to the shop
				hellGateController.processClickName("ShopButton", "SHOP");
				break;
			case "303":
				//Allow free clicks
				allowFreeClicks = true;
				break;
			case "307":
				//Disallow free clicks
				allowFreeClicks = false;
				break;
			case "401":
				//Wear out the station sent over from the shop
				StationV3 firstStation = fieldScript.getStationByIndex(1); //Sent over in the reward list of the previous tutorial
				// Subtracts the station's full maximum durability, wearing out a fully maintained
				// station. The grid refresh then shows the change.
				firstStation.reduceDurability(firstStation.getMaxDurability());
				fieldScript.updateStationGrid();
				break;
			case "406":
				//Allow free clicks
				allowFreeClicks = true;
				break;
			case "407":
				//Disallow free clicks, allow right click
				allowFreeClicks = false;
				detectRightClick = true;
				break;
			case "408":
				//Restore default click detection, right click the station to show its info
				detectRightClick = false;
				hellGateController.processRightClickName("StationObj_1", "STATION_MENU");
				break;
			case "409":
				//Show the maintenance panel
				hellGateController.processClickName("MaintenanceButton", "MAINTENANCE");
				break;
			case "410":
				//Maintenance the station (which should be the first gotten from the Shop)
				StationV3 maintainStation = fieldScript.getStationByIndex(1);
				maintainStation.resetDurability();
				maintainStation.setUnderMaintenance(false);
				fieldScript.updateStationGrid();
				break;
			case "412":
				//Go to the shop
				hellGateController.processClickName("ShopButton", "SHOP");
				break;
			case "413":
				//Go to the Facilities HUD tab
				hellGateController.processClickName("SideMenuTabItem_2", "FAC_TAB");
				break;
			case "414":
				//Go category inside the lab
				hellGateController.processClickName("Kitchen_button", "BUY_LAB");
				break;
			case "415":
				//Show the lab panel
				hellGateController.processClickName("LabButton", "LAB");
				break;
			case "503":
				//Force the ingredient list open
				InfoRootV3Script sinnerInfoScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
				// Checked first so an already expanded list is left alone.
				if(!sinnerInfoScript.isListExpanded()){
					sinnerInfoScript.expandIngList();
				}
				break;
			case "507":
				//Go to the shop
				hellGateController.processClickName("ShopButton", "SHOP");
				break;
			case "508":
				//Go to the Facilities HUD tab
				hellGateController.processClickName("SideMenuTabItem_2", "FAC_TAB");
				break;
			case "509":
				//Go category inside the kitchen
				hellGateController.processClickName("Kitchen_button", "BUY_BAR");
				break;
			case "510":
				//Show the bar panel, add bar favor
				hellGateController.processClickName("BarButton", "BAR");
				InfoRootV3Script addFavorScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
				addFavorScript.AddBarFavor (10);
				break;
			case "603":
				//Through the toggle, exit the sinner event view
				hellGateController.processClickName("SinnerEvent_button", "SINNEREVENT_CLOSE");
				break;
			case "604":
				//Go to the pit
				hellGateController.processClickName("ThePit", "PIT");
				break;
			case "704":
				//Go into the pit, allow clicks
				hellGateController.processClickName("ThePit", "PIT");
				allowFreeClicks = true;
				break;
			case "706":
				//Disallow clicks
				allowFreeClicks = false;
				break;
			case "804":
				//Go to the rinsing minigame
				hellGateController.processClickName("ThePit", "PIT_9005");
				break;
			case "806":
				//Start the hold timer, call the wait (with timer) function
				holdTimer = 2.0f;
				StartCoroutine(passTimeOnHoldTimer());
				break;
			case "807":
				//Disable the hold timer, stop washing, clean the sinner
				holdTimer = 0.0f;
				InfoRootV3Script finishWashingScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
				finishWashingScript.endWashingAnim();
				isWashing = false;
				// Dirt of zero leaves the current sinner clean, and updateSinnerDirt then
				// refreshes its display.
				finishWashingScript.getCurrentSinner().setDirt(0.0f);
				finishWashingScript.updateSinnerDirt();
				break;
			}

			//Field arrow turn off
			fieldScript.hideTutorialArrow ();
			//UI button arrow turn off
			uiArrow.SetActive(false);

			//Display set up
			if(currTutorial.checkShowFrame()){
				// Framed steps dim the screen at half alpha and show the highlight frame. The mask
				// collider stays on until finishTypewriter decides whether clicks may pass.
				blackMask.GetComponent<UISprite>().alpha = 0.5f;
				blackMask.GetComponent<BoxCollider>().enabled = true;
				frameMask.SetActive(true);
				
				string frameAnchor = currTutorial.getFrameAnchor ();
				Vector2 frameScale = currTutorial.getFrameScale ();
				Vector2 frameRelativePos = currTutorial.getFrameRelativePos ();
				if(frameAnchor != string.Empty){
					// The frame is parented to the anchor only to place it relative to that
					// object. It is then reparented here; Unity keeps its world position, so the
					// anchor-relative spot becomes a local position in this object.
					frameMask.transform.parent = GameObject.Find (frameAnchor).transform;
					frameMask.transform.localPosition = new Vector3(frameRelativePos.x, frameRelativePos.y, 0.0f);
					frameMask.transform.parent = transform;
					Vector3 frameTemp = frameMask.transform.localPosition;
					// A fixed z of -40 is applied after reparenting, so the anchor's depth does
					// not carry over.
					frameTemp.z = -40.0f;
					frameMask.transform.localPosition = frameTemp;
					// Scale is reset because reparenting changes local scale to preserve world
					// scale.
					frameMask.transform.localScale = Vector3.one;
					frameMask.GetComponent<UISprite>().SetDimensions((int)frameScale.x, (int)frameScale.y);
				} else{
					// Without an anchor, the relative position is used directly in this object's
					// space.
					frameMask.transform.localPosition = new Vector3 (frameRelativePos.x, frameRelativePos.y, -40.0f);
					frameMask.transform.localScale = Vector3.one;
					frameMask.GetComponent<UISprite>().SetDimensions((int)frameScale.x, (int)frameScale.y);
				}
			} else{
				// Unframed steps keep a nearly invisible mask that still catches clicks.
				blackMask.GetComponent<UISprite>().alpha = 0.01f;
				blackMask.GetComponent<BoxCollider>().enabled = true;
				frameMask.SetActive(false);
			}

			string charaPath = currTutorial.getCharaTexturePath ();
			// An empty path keeps the previous character texture.
			if(charaPath != string.Empty){
				vegTexture.mainTexture = commonScreenObject.loadTexture ("Images/tutorial/" + charaPath);
			}
			// The Vector2 text position becomes a local position with z of 0.
			tutorialLabel.transform.localPosition = (Vector3)currTutorial.getTextPos ();

			// A zero multiplier from the cutscene setting skips the typewriter.
			if(textSpeedMult > 0.0f){
				StartCoroutine (typewriterText (currTutorial));
			} else{
				showTextWithoutTypewriter (currTutorial);
			}
		} else{
			//Need to end the tutorial set
			player.addCompletedTutorialSet (tutorialSet);
			// Raises the saved highest completed set number only when this set is higher. For
			// example, finishing set 3 after set 5 keeps 5.
			if (CommonAPI.getPlayerPrefsInt ("tutorialCompletedIndex", 0) < CommonAPI.parseInt (tutorialSet)) {
				CommonAPI.setPlayerPrefsInt ("tutorialCompletedIndex", CommonAPI.parseInt (tutorialSet));
			}
			InfoRootV3Script infoScript = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
			infoScript.closeInfoWindow();
			
			frameMask.SetActive(false);
			// Fades the mask from its current alpha to 0 over 0.3 s.
			commonScreenObject.tweenAlpha (blackMask.GetComponent<TweenAlpha> (), blackMask.GetComponent<UISprite>().alpha, 0.0f, 0.3f, 0.0f, UITweener.Style.Once, null, string.Empty, true);
			
			//Field arrow turn off
			FieldRootV3Script fieldScript = GameObject.Find ("Field_root").GetComponent<FieldRootV3Script> ();
			fieldScript.hideTutorialArrow ();
			//UI button arrow turn off
			uiArrow.SetActive(false);
			//Continue rest of tutorial clean up
			tutorialLabel.alpha = 0.0f;
			// Set 2 ends with a screen transition. Every other set tells the hell gate controller
			// that the set is finished.
			switch(tutorialSet){
			case "2":
				viewController.showScreenTransition ("TUTORIAL1_END", "Images/masking/cutscene-masking", false, 0.0f, string.Empty);
				break;
			default:
				hellGateController.finishTutorialSet();
				break;
			}
			// The tutorial view closes after either branch.
			viewController.closeTutorial (0.3f);
		}
	}

	/// <summary>
	/// Reveals the line one step at a time by inserting the [00] tag at the reveal point, so the
	/// label always holds the whole line with the tag marking how far it has been revealed.
	/// </summary>
	IEnumerator typewriterText(Tutorial aCurrTutorial){
		string displayLineText = doTextReplace (aCurrTutorial.getTutorialText ());
		int chunkDisplayChar = 0;

		tutorialLabel.text = string.Empty;
		// The next instruction label gets the full line behind a [00] prefix, and the next button
		// stays disabled until finishTypewriter runs.
		nextInstruction.text = "[00]" + displayLineText;
		nextButton.isEnabled = false;

		audioController.playTextTypeAudio ();

		// An empty line skips the loop and finishes at once.
		if(displayLineText.Length > 0){
			lineIsAnimating = true;
			while(lineIsAnimating){
				// A skip request shows the full line and sets -1 as the end signal.
				if(isForceJump){
					if(tutorialLabel != null){
						tutorialLabel.text = displayLineText;
					}
					chunkDisplayChar = -1;
				} else{
					// Advances one character, then past spaces and whole bracketed tags, so each
					// step reveals a visible character. For "a [c]b", the index goes from 0 to 1,
					// skips the space to 2, then skips "[c]" to 5, giving "a [c][00]b". The first
					// character therefore shows immediately.
					chunkDisplayChar++;
					while(chunkDisplayChar < displayLineText.Length && displayLineText[chunkDisplayChar].ToString() == " "){ //Skip past extra spaces
						chunkDisplayChar++;
					}
					while(chunkDisplayChar < displayLineText.Length && displayLineText[chunkDisplayChar].ToString() == "["){ //Skip past no-text tags
						string currChar = string.Empty;
						while(currChar != "]"){
							currChar = displayLineText[chunkDisplayChar].ToString();
							chunkDisplayChar++;
						}
						while(chunkDisplayChar < displayLineText.Length && displayLineText[chunkDisplayChar].ToString() == " "){ //Skip past extra spaces
							chunkDisplayChar++;
						}
					}
					if(tutorialLabel != null){
						string tempString = displayLineText.Insert (chunkDisplayChar, "[00]");
						tutorialLabel.text = tempString;
					}
				}
				// The loop ends after a skip or once the index passes the last character. The
				// final wait still runs before finishing.
				if(chunkDisplayChar == -1 || chunkDisplayChar >= displayLineText.Length){
					lineIsAnimating = false;
				}
				// Each step waits Constants.TEXT_SPEED times the multiplier, for example 1.4 times
				// longer at cutscene level 1.
				yield return new WaitForSeconds (Constants.TEXT_SPEED * textSpeedMult);
			}
		}
		finishTypewriter (aCurrTutorial);
	}

	private void showTextWithoutTypewriter(Tutorial aCurrTutorial){
		string tempString = doTextReplace (aCurrTutorial.getTutorialText ());
		tutorialLabel.text = tempString;
		finishTypewriter (aCurrTutorial);
	}

	private void forceTypewriterEnd(){
		isForceJump = true;
	}

	private void finishTypewriter(Tutorial aCurrTutorial){
		audioController.stopTextTypeAudio ();
		// An empty next instruction enables the next button. Otherwise the instruction is shown
		// and the button stays disabled, leaving advancing to the arrows.
		string newNextInstruction = doTextReplace (aCurrTutorial.getNextInstruction ());
		if(newNextInstruction == string.Empty){
			nextInstruction.text = string.Empty;
			nextButton.isEnabled = true;
		} else{
			nextInstruction.text = newNextInstruction;
			nextButton.isEnabled = false;
		}
		
		//Field arrow turn on
		FieldRootV3Script fieldScript = GameObject.Find ("Field_root").GetComponent<FieldRootV3Script> ();
		// When the arrow is shown, the mask collider is turned off so clicks reach the field. When
		// hidden, the collider is turned back on.
		if(aCurrTutorial.checkShowFieldArrow () || allowFreeClicks){
			fieldScript.showTutorialArrow (aCurrTutorial.getFieldArrowAnchor (), aCurrTutorial.getFieldArrowHitBoxScale (), aCurrTutorial.getFieldArrowHitBoxOffset ());
			blackMask.GetComponent<BoxCollider>().enabled = false;
		} else{
			fieldScript.hideTutorialArrow ();
			blackMask.GetComponent<BoxCollider>().enabled = true;
		}
		
		//UI Button arrow turn on
		if(aCurrTutorial.checkShowUIArrow ()){
			string uiArrowAnchor = aCurrTutorial.getUIArrowAnchor();
			// Anchored UI arrows are placed after 0.4 s by delayedUIArrow. Unanchored ones use the
			// relative position in this object's space right away.
			if(uiArrowAnchor != string.Empty){
				StartCoroutine(delayedUIArrow(aCurrTutorial, 0.4f));
			} else{
				uiArrow.SetActive(true);
				Vector2 uiArrowPos = aCurrTutorial.getUIArrowRelativePos();
				uiArrow.transform.localPosition = new Vector3(uiArrowPos.x, uiArrowPos.y, 0.0f);
				uiArrow.transform.localScale = Vector3.one;
				BoxCollider uiArrowBox = uiArrow.GetComponent<BoxCollider>();
				uiArrowBox.size = aCurrTutorial.getUIArrowHitBoxScale();
				uiArrowBox.center = aCurrTutorial.getUIArrowHitBoxOffset();
				uiArrowBox.enabled = true;
			}
		} else{
			uiArrow.SetActive(false);
		}
	}

	/// <summary>
	/// Fills the player-specific placeholders, then turns named colour tags into label markup, with
	/// [colorEnd] closing them. For example, "[colorRed]Hi[colorEnd]" becomes
	/// "[c][FF4842]Hi[-][/c]".
	/// </summary>
	private string doTextReplace(string aText){
		string filteredRestaurantName = player.getRestaurantName ();
		string filteredInstagram = player.getRestaurantInstagram ();
		aText = aText.Replace("[playerName]", player.getPlayerName());
		aText = aText.Replace("[restaurantName]", filteredRestaurantName);
		aText = aText.Replace("[restaurantInstagram]", filteredInstagram);
		aText = aText.Replace("[batpigName]", player.getPetName ());

		aText = aText.Replace ("[colorRed]", "[c][FF4842]");
		aText = aText.Replace ("[colorBlue]", "[c][1FC0C6]");
		aText = aText.Replace ("[colorGreen]", "[c][56AE59]");
		aText = aText.Replace ("[colorYellow]", "[c][FFD84A]");
		aText = aText.Replace ("[colorOrange]", "[c][FA9532]");
		//Deity colors
		aText = aText.Replace ("[colorMalice]", "[c][3E7EBA]");
		aText = aText.Replace ("[colorPride]", "[c][ED1C24]");
		aText = aText.Replace ("[colorGreed]", "[c][EDC01A]");
		aText = aText.Replace ("[colorApathy]", "[c][78C043]");
		//Quality colors
		aText = aText.Replace ("[colorHigh]", "[c][F59231]");
		aText = aText.Replace ("[colorMid]", "[c][2ECBF7]");
		aText = aText.Replace ("[colorLow]", "[c][4DCF5A]");
		aText = aText.Replace ("[colorEnd]", "[-][/c]");
		return aText;
	}

	/// <summary>
	/// Waits, then applies the given pause and unpause permission and refreshes the game state, as
	/// the step cases do directly.
	/// </summary>
	IEnumerator delayedPause(float aDelay, bool aPause, bool aAllowUnpause){
		yield return new WaitForSeconds(aDelay);
		hellGateController.setPause(aPause, false, aAllowUnpause, true);
		hellGateController.updateGameState();
	}

	IEnumerator delayedUIArrow(Tutorial aCurrTutorial, float aDelay){
		yield return new WaitForSeconds (aDelay);
		string uiArrowAnchor = aCurrTutorial.getUIArrowAnchor();
		Vector2 uiArrowPos = aCurrTutorial.getUIArrowRelativePos();
		uiArrow.SetActive(true);
		// Uses the same placement as the frame: parent to the anchor to set the relative position,
		// then return to this object keeping the world position.
		uiArrow.transform.parent = GameObject.Find (uiArrowAnchor).transform;
		uiArrow.transform.localPosition = new Vector3(uiArrowPos.x, uiArrowPos.y, 0.0f);
		uiArrow.transform.parent = transform; //Fix scaling
		uiArrow.transform.localScale = Vector3.one;
		BoxCollider uiArrowBox = uiArrow.GetComponent<BoxCollider>();
		uiArrowBox.size = aCurrTutorial.getUIArrowHitBoxScale();
		uiArrowBox.center = aCurrTutorial.getUIArrowHitBoxOffset();
		uiArrowBox.enabled = true;
	}
}
