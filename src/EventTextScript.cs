/*
 * Drives the HUD notices: the main objective label with its days-left line and clear badge, a
 * queue of dish and research completion slide-ins, a queue of unlock slide-ins, and a save banner.
 * Dish and research notices share one queue of '@'-separated strings. The head stays queued while
 * its panel is on screen and is removed only when the slide-out tween's callback fires, which then
 * shows the next one. Unlock notices are dequeued when shown and chained through a tween callback
 * the same way. player and gameData are set only by setPlayer, so checkDishDoneSlideIn relies on a
 * method that calls it having run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventTextScript : MonoBehaviour {
	private GameV3 game;
	private GameDataV3 gameData;
	private PlayerV3 player;
	public GameObject unlockRoot;

	private HellGateV3ProtoController mainController;
	private AudioController audioController;
	private CommonScreenObject commonScreenObject;
	/// <summary>
	/// Last phase recorded by updateV3EventTop; starting at None makes the first call report a
	/// change unless the player's phase is also None.
	/// </summary>
	private DayPhase prevPhase;
	/// <summary>
	/// Entries are "DISH@refId@score" or "RESEARCH@refId"; while dishDonePanelShown is true the
	/// head is the notice on screen.
	/// </summary>
	private Queue<string> dishDoneQueue;
	/// <summary>
	/// True from slide-in start until destroyDishDoneModel, so only one dish panel animates at a
	/// time.
	/// </summary>
	private bool dishDonePanelShown;
	private Queue<string> unlockedQueue;
	private bool unlockedPanelShown;
	public GameObject saveRoot;

	private UILabel mainObjLabel;
	private UILabel turnObjLabel;
	private GameObject objClear;
	/// <summary>
	/// Lets the clear animation play once per change to complete instead of on every update.
	/// </summary>
	private bool mainObjCleared;

	void Awake()
	{
		prevPhase = DayPhase.None;
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		mainController = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		dishDoneQueue = new Queue<string>();
		dishDonePanelShown = false;
		unlockedQueue = new Queue<string>();
		unlockedPanelShown = false;
		mainObjLabel = commonScreenObject.findChild(gameObject, "Objective_root/Objective_panel/Objective_label").GetComponent<UILabel>();
		turnObjLabel = commonScreenObject.findChild(gameObject, "Objective_root/Objective_panel/Turn_root/Turn_label").GetComponent<UILabel>();
		objClear = commonScreenObject.findChild(gameObject, "Objective_root/Objective_panel/Objective_clear").gameObject;
		mainObjCleared = false;
	}

	private void setPlayer() {
		game = GameObject.Find("Game").GetComponent<GameV3>();
		player = game.getPlayer();
		gameData = game.getGameData();
	}

	/// <summary>
	/// Returns true when the phase differs from the last recorded one, e.g. Day then Night gives
	/// true and records Night, and a repeat call gives false. With overridePhaseChange the change
	/// is neither reported nor recorded, so the next plain call reports it. aTurns and aState are
	/// not read.
	/// </summary>
	public bool updateV3EventTop(int aTurns, string aState, bool overridePhaseChange = false) {
		bool phaseChanged = false;
		setPlayer();
		DayPhase currPhase = player.getCurrentPhase();
		if(prevPhase != currPhase && !overridePhaseChange) {
			phaseChanged = true;
			prevPhase = currPhase;
		}
		ObjectiveV3 objective = player.getMainObjective();

		// An empty ref id means no main objective, and the labels and badge keep what they last
		// showed.
		if(objective.getObjectiveRefId() != string.Empty) {
			string objText = objective.getObjectiveName();
			if(objective.getObjectiveType() == "ORDER_COUNT") {
				// For example, a count of 3 against a requirement of 5 appends " (3/5)".
				objText += " (" + game.getObjectiveCurrentCount(objective) + "/" + objective.getReqCount() + ")";
			}
			mainObjLabel.text = objText;
			// The last day gets its own text; otherwise the [dayCount] placeholder is filled with
			// the days left.
			if(objective.getTimeLeft() == 1) {
				turnObjLabel.text = gameData.getTextByRefId("objectiveFinalDay");
			} else {
				turnObjLabel.text = gameData.getTextByRefIdWithDynText("objectiveDaysLeft", "[dayCount]", objective.getTimeLeft().ToString());
				
			}

			if(game.checkObjectiveComplete(objective)) {
				if(!mainObjCleared) {
					mainObjCleared = true;
					playObjClear();
				}
			} else {
				// Resetting the flag lets a later completion animate again; the fade-out replays
				// from the current alpha on each incomplete update.
				mainObjCleared = false;
				playObjNotClear();
			}
		}
		
		return phaseChanged;
	}

	private void playObjClear() {
		TweenAlpha tAlpha = objClear.GetComponent<TweenAlpha>();
		TweenScale tScale = objClear.GetComponent<TweenScale>();
		// The badge pulses from scale 1 to 1.05 over 1s while fading in from its current alpha
		// over 0.3s.
		commonScreenObject.tweenScale(tScale, Vector3.one, new Vector3(1.05f, 1.05f, 1f), 1f, 0f, UITweener.Style.Once, null);
		commonScreenObject.tweenAlpha(tAlpha, tAlpha.value, 1f, 0.3f, 0f, UITweener.Style.Once, null);
	}

	private void playObjNotClear() {
		TweenAlpha tAlpha = objClear.GetComponent<TweenAlpha>();
		TweenScale tScale = objClear.GetComponent<TweenScale>();
		commonScreenObject.tweenScale(tScale, tScale.value, Vector3.one, 1f, 0f, UITweener.Style.Once, null);
		commonScreenObject.tweenAlpha(tAlpha, tAlpha.value, 0f, 0.3f, 0f, UITweener.Style.Once, null);
	}

	/// <summary>
	/// Only refreshes the player references; neither argument is used.
	/// </summary>
	public void addV3EventScroll(int aTurns, string aEventText) {
		setPlayer();
	}

	public void addDishDone(Dish aDish) {
		// The score travels as text and is parsed back into the rank when the notice is shown.
		dishDoneQueue.Enqueue("DISH@" + aDish.getRecipeRefId() + "@" + aDish.getTotalDishScore());
	}

	public void addResearchDone(Recipe aRecipe) {
		dishDoneQueue.Enqueue("RESEARCH@" + aRecipe.getRecipeRefId());
	}

	/// <summary>
	/// The first pass runs outside the tutorial and scans the whole queue for a DISH not yet in the
	/// player's dish history. The first match is added to history, shown as a popup instead of a
	/// slide-in, and removed while the others keep their order. Example: [RESEARCH@a, DISH@b@3,
	/// DISH@c@2] with b new gives a popup for b, leaving [RESEARCH@a, DISH@c@2]. Otherwise, if no
	/// panel is showing, the head is shown as a slide-in.
	/// </summary>
	public void checkDishDoneSlideIn() {
		if(mainController.getGameState() != GameState.Tutorial) {
			string[] tempArr = dishDoneQueue.ToArray();

			for(int i= 0; i < tempArr.Length; i++) {
				string[] spl = tempArr[i].Split('@');
				if(spl[0] != "DISH") {
					continue;
				}
				if(!player.checkDishHistory(spl[1])) {
					player.addNewDishCooked(spl[1]);
					int rank = CommonAPI.parseInt(spl[2]);
					((HellGateV3ProtoController)mainController.GetComponent<HellGateV3ProtoController>()).showDishDonePopup(gameData.getRecipeByRefId(spl[1]), rank);
					// A Queue cannot remove a middle item, so it is rebuilt from the snapshot
					// without index i.
					dishDoneQueue.Clear();
					for(int j = 0; j < tempArr.Length; j++) {
						if(j != i) {
							dishDoneQueue.Enqueue(tempArr[j]);
						}
					}
					// Returning skips the slide-in pass for this call.
					return;
				}
			}
		}
		if(dishDoneQueue.Count != 0 && !dishDonePanelShown) {
			string[] tempArr = dishDoneQueue.Peek().Split('@');

			switch(tempArr[0]) {
			case "DISH":
				showDishDoneSlideIn(gameData.getRecipeByRefId(tempArr[1]), CommonAPI.parseInt(tempArr[2]));
				break;
			case "RESEARCH":
				showResearchDoneSlideIn(gameData.getRecipeByRefId(tempArr[1]));
				break;
			}
			
		}
	}

	private void showResearchDoneSlideIn(Recipe aRecipe) {
		if(commonScreenObject == null) {
			commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		}
		// Set before the tween starts so a check during the animation won't start a second panel.
		dishDonePanelShown = true;
		GameObject panel = commonScreenObject.findChild(gameObject, "Notif_root/DishDone_panel").gameObject;

		UILabel headerLabel = commonScreenObject.findChild(panel, "DishDone_bg/DishDone_banner/DishDone_label").GetComponent<UILabel>();
		headerLabel.text = gameData.getTextByRefId("researchDoneText");
		// Dish and research notices share this label, so each path sets its own x offset (20 here,
		// -5 for dishes).
		headerLabel.transform.localPosition = new Vector3(20f, headerLabel.transform.localPosition.y, headerLabel.transform.localPosition.z);

		UILabel rankLabel = commonScreenObject.findChild(panel, "DishDone_rank").GetComponent<UILabel>();

		// Research has no rank, so the rank text is cleared and hidden.
		rankLabel.text = string.Empty;
		rankLabel.alpha = 0f;
		
		audioController.playCookingEndAudio();
		
		UISprite modelSprite = commonScreenObject.findChild(panel, "ModelSprite").GetComponent<UISprite>();
		modelSprite.spriteName = aRecipe.getAssetName();

		commonScreenObject.findChild(panel, "DishDone_glowParticles").GetComponent<ParticleSystem>().Play();
		
		TweenPosition t = panel.GetComponent<TweenPosition>();
		// Slides in from x=250 to -165 over 0.4s, and then calls hideDishDoneSlideOut by name.
		commonScreenObject.tweenPosition(t, new Vector3(250f, 0f, 0f), new Vector3(-165f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, this.gameObject, "hideDishDoneSlideOut");
	}

	private void showDishDoneSlideIn(Recipe aRecipe, int aRank) {
		if(commonScreenObject == null) {
			commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		}
		dishDonePanelShown = true;
		GameObject panel = commonScreenObject.findChild(gameObject, "Notif_root/DishDone_panel").gameObject;

		UILabel headerLabel = commonScreenObject.findChild(panel, "DishDone_bg/DishDone_banner/DishDone_label").GetComponent<UILabel>();
		headerLabel.text = gameData.getTextByRefId("dishDoneText");
		headerLabel.transform.localPosition = new Vector3(-5f, headerLabel.transform.localPosition.y, headerLabel.transform.localPosition.z);

		UILabel rankLabel = commonScreenObject.findChild(panel, "DishDone_rank").GetComponent<UILabel>();
		UILabel superScriptLabel = commonScreenObject.findChild(rankLabel.gameObject, "DishDone_superscript").GetComponent<UILabel>();
		UILabel shadowRankLabel = commonScreenObject.findChild(rankLabel.gameObject, "DishDone_rankShadow").GetComponent<UILabel>();
		UILabel shadowSSLabel = commonScreenObject.findChild(shadowRankLabel.gameObject, "DishDone_superscriptShadow").GetComponent<UILabel>();

		// The main and shadow labels receive the same rank text.
		commonScreenObject.SetRankText(aRank, rankLabel, superScriptLabel);
		commonScreenObject.SetRankText(aRank, shadowRankLabel, shadowSSLabel);

		rankLabel.alpha = 0f;
		
		audioController.playCookingEndAudio();
		
		// The colours are chosen from the rank label's text, so this must follow SetRankText.
		Dictionary<string, Color> tempDict = CommonAPI.convertRankToEffectColor(rankLabel.text);
		
		rankLabel.gradientTop = tempDict["gradTop"];							
		rankLabel.gradientBottom = tempDict["gradBot"];							
		rankLabel.effectColor = tempDict["effect"];
		
		superScriptLabel.gradientTop = tempDict["gradTop"];							
		superScriptLabel.gradientBottom = tempDict["gradBot"];							
		superScriptLabel.effectColor = tempDict["effect"];

		shadowRankLabel.color = tempDict["effect"];
		
		shadowSSLabel.color = tempDict["effect"];

		// The label's alpha was zeroed above, and all of its tweeners are now replayed from the
		// start.
		UITweener[] tweeners = rankLabel.GetComponents<UITweener>();
		foreach(UITweener tweener in tweeners) {
			commonScreenObject.playTween(tweener);
		}

		UISprite modelSprite = commonScreenObject.findChild(panel, "ModelSprite").GetComponent<UISprite>();
		modelSprite.spriteName = aRecipe.getAssetName();
		
		commonScreenObject.findChild(panel, "DishDone_glowParticles").GetComponent<ParticleSystem>().Play();
		
		TweenPosition t = panel.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(t, new Vector3(250f, 0f, 0f), new Vector3(-165f, 0f, 0f), 0.4f, 0f, UITweener.Style.Once, this.gameObject, "hideDishDoneSlideOut");
	}

	private void hideDishDoneSlideOut() {
		if(commonScreenObject == null) {
			commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		}
		TweenPosition t = commonScreenObject.findChild(gameObject, "Notif_root/DishDone_panel").GetComponent<TweenPosition>();
		// Slides back out after a 4s delay, so a notice stays on screen for about 4s, and then
		// calls destroyDishDoneModel.
		commonScreenObject.tweenPosition(t, new Vector3(-165f, 0f, 0f), new Vector3(250f, 0f, 0f), 0.4f, 4f, UITweener.Style.Once, this.gameObject, "destroyDishDoneModel");
	}
	
	/// <summary>
	/// Ends the current notice: stops the particles, removes any spawned model, clears the flag,
	/// dequeues the head just shown and checks for the next.
	/// </summary>
	private void destroyDishDoneModel() {
		commonScreenObject.findChild(gameObject, "Notif_root/DishDone_panel/DishDone_glowParticles").GetComponent<ParticleSystem>().Stop();
		Transform itemTransform = commonScreenObject.findChild(gameObject, "Notif_root/DishDone_panel/ModelRoot/DishDoneItemModel");
		if(itemTransform != null) {
			commonScreenObject.destroyPrefabImmediate(itemTransform.gameObject);
		}
		dishDonePanelShown = false;
		dishDoneQueue.Dequeue();
		checkDishDoneSlideIn();
	}

	public void addUnlocked(string aText) {
		unlockedQueue.Enqueue(aText);
	}
	
	public void checkUnlockedSlideIn(float initialDelay = 0f) {
		setPlayer();
		// Unlock notices wait in the queue until the FAVORSHOP_UNLOCK stage is completed.
		if(player.checkStageCompleted(gameData.getConstantByRefID("FAVORSHOP_UNLOCK")) && unlockedQueue.Count != 0 && !unlockedPanelShown) {
			if(initialDelay != 0f) {
				StartCoroutine(delayUnlockSlideIn(initialDelay));
			} else {
				showUnlockSlideIn(unlockedQueue.Dequeue());
			}
		}
	}

	/// <summary>
	/// Rechecks the count after the wait because the queue may have been emptied meanwhile.
	/// </summary>
	private IEnumerator delayUnlockSlideIn(float aDelay) {
		yield return new WaitForSeconds(aDelay);
		if(unlockedQueue.Count > 0) {
			showUnlockSlideIn(unlockedQueue.Dequeue());
		}
	}
	
	private void showUnlockSlideIn(string aText) {
		if(commonScreenObject == null) {
			commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		}
		unlockedPanelShown = true;
		commonScreenObject.findChild(unlockRoot, "Unlock_bg/Unlock_banner").GetComponent<UILabel>().text = CommonAPI.toUpper(gameData.getTextByRefId("unlockedText"));
		commonScreenObject.findChild(unlockRoot, "Unlock_bg/Unlock_text").GetComponent<UILabel>().text = CommonAPI.toUpper(aText);

		audioController.playCookingEndAudio();
		
		TweenPosition t = unlockRoot.GetComponentInChildren<TweenPosition>();
		// Drops from y=150 to -90 over 3s, and then calls endUnlockSlideIn.
		commonScreenObject.tweenPosition(t, new Vector3(0f, 150f, 0f), new Vector3(0f, -90f, 0f), 3f, 0f, UITweener.Style.Once, this.gameObject, "endUnlockSlideIn");
	}
	
	/// <summary>
	/// Clears the flag and shows the next queued unlock at once, with no delay.
	/// </summary>
	private void endUnlockSlideIn() {
		unlockedPanelShown = false;
		checkUnlockedSlideIn();
	}

	public void showSaveSlideIn() {
		if(commonScreenObject == null) {
			commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		}
		audioController.playCookingEndAudio();
		commonScreenObject.findChild(saveRoot, "Save_bg/Save_banner").GetComponent<UILabel>().text = gameData.getTextByRefId("saveGameText");
		TweenPosition t = saveRoot.GetComponentInChildren<TweenPosition>();
		// There is no callback or shown flag here, so each call restarts the same tween.
		commonScreenObject.tweenPosition(t, new Vector3(0f, 150f, -20f), new Vector3(0f, -90f, -20f), 2f, 0f, UITweener.Style.Once);
	}

}
