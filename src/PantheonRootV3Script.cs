/*
 * Runs the pantheon of deities for the current stage. It builds the deity set from the stage's
 * refId-to-cooldown map, spawns one UI prefab per deity under a grid, and on each time tick
 * advances order patience or cooldowns, creating or failing orders. After each tick it refreshes
 * every label, bar, button and model animation. setPantheon must run first, because it resolves
 * the game, player, data, screen helper and audio objects. deityList and deityObjList share
 * deity-index keys, and each spawned object is named "DeityObj_<index>" so later code can parse
 * the index back out and find "OrderButton_<index>" and "DrinkButton_<index>" children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PantheonRootV3Script : MonoBehaviour {
	private GameV3 game;
	private PlayerV3 player;
	private GameDataV3 gameData;
	private CommonScreenObject commonScreenObject;
	private AudioController audioController;

	/// <summary>
	/// Parent of every spawned deity display; displayPantheon shifts it and calls Reposition to lay
	/// the children out.
	/// </summary>
	public UIGrid pantheonGrid;
	/// <summary>
	/// Prefab cloned once per deity by displayPantheon.
	/// </summary>
	public Object deityObj;
	/// <summary>
	/// Animator controller handed to each deity model in generateDeityModel.
	/// </summary>
	public RuntimeAnimatorController charController;

	/// <summary>
	/// Deities of the current stage keyed by getDeityIndex; makePantheon replaces the whole
	/// dictionary rather than editing it.
	/// </summary>
	private Dictionary<int, DeityV3> deityList;
	/// <summary>
	/// Display objects keyed by the same index as deityList; null until the first displayPantheon,
	/// and rebuilt from scratch on every display.
	/// </summary>
	private Dictionary<int, GameObject> deityObjList;

	private bool isMealPhase;

	/// <summary>
	/// Must be called before any other method, since every other member reads the references
	/// resolved here by scene object name. It also resets deityList to empty while leaving
	/// deityObjList as it was.
	/// </summary>
	public void setPantheon() {
		game = GameObject.Find("Game").GetComponent<GameV3>();
		player = game.getPlayer();
		gameData = game.getGameData();

		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();

		deityList = new Dictionary<int, DeityV3>();
		isMealPhase = false;
	}

	public void setMealPhase(DayPhase aMealPhase) {
		// Only Lunch and Dinner count as meal phases; every other DayPhase clears the flag.
		if (aMealPhase == DayPhase.Lunch || aMealPhase == DayPhase.Dinner) {
			isMealPhase = true;
		} else {
			isMealPhase = false;
		}
	}
	/* PANTHEON */
	// Call every time the stage changes
	public List<string> updateDeityList() {
		// makePantheon must run before displayPantheon, because the display is built from the
		// deityList that makePantheon has just replaced. The returned list holds intro cutscene
		// refIds for new or re-tiered deities.
		List<string> introCutsceneList = makePantheon();
		displayPantheon();
		return introCutsceneList;
	}

	public void setDeityList(Dictionary<int, DeityV3> aDeityList) {
		// Clear empties the old dictionary instance before the reference is swapped, so any other
		// holder of that instance sees it empty. The new dictionary is stored by reference, not
		// copied, and the display is not rebuilt here; loadPantheon does that.
		deityList.Clear();
		deityList = aDeityList;
	}
	/// <summary>
	/// Returns the live dictionary, so changes made by the caller affect this pantheon directly.
	/// </summary>
	public Dictionary<int, DeityV3> getDeityList() {
		return deityList;
	}

	private List<string> makePantheon() {
		// The previous dictionary is kept only to tell which deities are new to the pantheon and
		// which are returning.
		Dictionary<int, DeityV3> prevDeityList = deityList;
		List<string> introCutsceneList = new List<string>();
		deityList = new Dictionary<int, DeityV3>();

		// Maps each deity refId to its starting order cooldown; it is indexed with the refId at
		// the setOrderCooldown call below.
		Dictionary<string, int> stageDeities = player.getCurrentStage().getDeityList();
		List<DeityV3> chosenDeityList = gameData.getDeityByStageList(stageDeities);

		foreach (DeityV3 d in chosenDeityList) {
			string dId = d.getRefId();
			player.addUnlockedDeity(dId);
			d.setOrderCooldown(stageDeities[dId]);
			// Add throws if two chosen deities share a deity index.
			deityList.Add(d.getDeityIndex(), d);

			//INTRO CUTSCENE
			if(!prevDeityList.ContainsValue(d)) {
				string introCutsceneRefId = d.getDeityTier().getIntroCutsceneRefId();
				if(introCutsceneRefId != string.Empty) {
					CommonAPI.debug("NEW DEITY INTRO CUTSCENE " + d.getName() + " " + introCutsceneRefId);
					introCutsceneList.Add(introCutsceneRefId);
				}
			} else {
				// For a returning deity, the level is recomputed from its exp. If that level falls
				// outside its current tier's range, the tier is switched and the new tier's
				// cutscene is queued, so a level-up between stages plays once here.
				int deityLevel = gameData.getDeityLevelByExpAndSet(d.getExp(), d.getDeityLevelSetId());
				if (!d.getDeityTier().checkLevelRange(deityLevel)) {
					d.setDeityTier(gameData.getDeityTierByLevel(d.getRefId(), deityLevel));

					string introCutsceneRefId = d.getDeityTier().getIntroCutsceneRefId();
					if (introCutsceneRefId != string.Empty) {
						CommonAPI.debug("LEVEL UP DEITY INTRO CUTSCENE " + d.getName() + " " + introCutsceneRefId);
						introCutsceneList.Add(introCutsceneRefId);
					}
				}
			}
		}

		return introCutsceneList;
	}

	public void loadPantheon() {
		displayPantheon();
	}

	/// <summary>
	/// Clears the current order of every deity in the list; the display is not refreshed here.
	/// </summary>
	public void clearCurrentDeityOrders () {
		foreach(int index in deityList.Keys) {
			deityList[index].clearCurrentOrder();
		}
	}

	/* DISPLAYING */
	private void displayPantheon() {
		// Old displays are handed to clearPrefabList with zero delay before new ones are made, so
		// no duplicate objects stay under the grid.
		if(deityObjList != null && deityObjList.Count > 0) {
			List<GameObject> tempObjList = new List<GameObject>();
			foreach(int i in deityObjList.Keys) {
				tempObjList.Add(deityObjList[i]);
			}
			commonScreenObject.clearPrefabList(tempObjList, 0.0f);
		}

		deityObjList = new Dictionary<int, GameObject>();
		// Set Pantheon positioning here
		if (deityList.Count > 2) {
			pantheonGrid.transform.localPosition = new Vector3(200f, 0f, 0f);
		} else {
			pantheonGrid.transform.localPosition = Vector3.zero;
		}
		// Stops every coroutine on this behaviour, including expression animations and exp bar
		// fills that target the displays being replaced.
		StopAllCoroutines();
		foreach(int index in deityList.Keys) {
			DeityV3 deity = deityList[index];

			int dInd = deity.getDeityIndex();

			// Each clone is parented to the grid with local position and scale reset, so the
			// grid's Reposition controls the layout.
			GameObject deityObjInst = Instantiate(deityObj) as GameObject;
			deityObjInst.transform.parent = pantheonGrid.gameObject.transform;
			deityObjInst.transform.localPosition = Vector3.zero;
			deityObjInst.transform.localScale = Vector3.one;
			// The "_<index>" suffix is parsed back with Split('_')[1] by setDeityOrderDisplay,
			// showOrder and the order makers, so the name format must stay.
			deityObjInst.name = "DeityObj_" + dInd;

			CommonAPI.ReplaceAllFonts(deityObjInst);

			// Buttons get the index as a suffix so updateDeityStats and the order display can find
			// this deity's own button by path.
			commonScreenObject.findChild(deityObjInst, "Deity_bg/DrinkButton").gameObject.name = "DrinkButton_" + dInd;
			if (commonScreenObject.findChild(deityObjInst, "Deity_bg/Order_root/OrderButton") != null) {
				commonScreenObject.findChild(deityObjInst, "Deity_bg/Order_root/OrderButton").gameObject.name = "OrderButton_" + dInd;
			}

			generateDeityModel(deityObjInst, deity);

			if (deity.checkHasOrder()) {
				DeityOrder dOrder = deity.getOrder();
				// Uses the dictionary key in the path; this matches the renamed button because
				// makePantheon keys each deity by its own deity index.
				setDeityOrderDisplay(dOrder, commonScreenObject.findChild(deityObjInst, "Deity_bg/Order_root/OrderButton_" + index).gameObject, CommonAPI.parseInt(deityObjInst.name.Split('_')[1]));
			}

			updateDeityStats(deityObjInst, deity);

			deityObjList.Add(dInd, deityObjInst);
		}

		// Enabling the grid and calling Reposition lays out the newly parented children.
		pantheonGrid.enabled = true;
		pantheonGrid.Reposition();
	}

	/// <summary>
	/// Each deity falls into one of three cases: with an order, its patience is advanced; in a meal
	/// phase without an order, its cooldown is advanced; otherwise its cooldown is refilled.
	/// Returns human-readable log lines for orders failed or received.
	/// </summary>
	public List<string> passTimeOnDeityList(int aElapsed) {
		List<string> deityOrderLogList = new List<string>();
		StageV3 currStage = player.getCurrentStage();

		foreach(int index in deityList.Keys) {
			DeityV3 deity = deityList[index];
			if(deity.checkHasOrder()) {
				DeityOrder currentOrder = deity.getOrder();
				
				bool orderIsActive = deity.passTimeOnOrder(aElapsed);
				if (!orderIsActive) {
					// The penalty is charged per unserved serving. For example, 3 required, 1
					// submitted and a penalty of 5 gives (3 - 1) * 5 = 10 favor.
					int favorPenalty = (currentOrder.getReqCount() - currentOrder.getSubmitCount()) * currentOrder.getPenalty();
					
					player.tryUseFavor(favorPenalty, true, false);
					GameObject.Find("Info_root").GetComponent<InfoRootV3Script>().showReduceFavor(favorPenalty);

					deityOrderLogList.Add(deity.getName() + " Order failed. " + favorPenalty + " Favor lost.");
					showDeityComment(index, gameData.getRandomTextFromSetList(deity.getOrderFailComment()), true);
					audioController.PlayRequestFailedAudio (deity.getPantheonRefId ());
					// Patience 0 plays the assertive angry expression on the failed deity's model.
					SetDeityPatience (deityObjList [index], deity, 0);
					// After a failure, the next order waits twice the stage cooldown; a stage
					// cooldown of 30 gives 60.
					deity.setOrderCooldownTime(currStage.getDeityOrderCooldownTime() * 2);
				}
			}else if (player.checkIsMealPhase()) {
				//process the passage of time in deity's order cooldown
				bool cooldownIsOver = deity.passTimeOnDeityCooldown(aElapsed);
				if (cooldownIsOver) {
					// makeDeityOrder only builds the order and its display; setOrder on the next
					// line is what attaches it to the deity.
					DeityOrder dOrder = makeDeityOrder(deity);
					deity.setOrder(dOrder);
					// Deity index 5 gets an extra debug line with the order text.
					if (deity.getDeityIndex() == 5) {
						CommonAPI.debug("TUTORIAL setOrder: " + getDeityOrderString(dOrder));
					}
					deityOrderLogList.Add("Received Order from " + deity.getName() + ": " + getDeityOrderString(dOrder));
				}
			}else{
				// Outside meal phases, a cooldown that has run down to 0 is refilled from the
				// stage's per-deity value, but only for deities the stage lists.
				if (deity.getOrderCooldownTime() == 0 && currStage.getDeityList().ContainsKey(deity.getRefId())) {
					deity.setOrderCooldownTime(currStage.getDeityList()[deity.getRefId()]);
				}
			}
		}

		// Refreshes every display after each tick; this needs deityObjList to hold a display for
		// every key of deityList.
		updateAllDeityStats();
		return deityOrderLogList;
	}

	/// <summary>
	/// Linear search matching by refId rather than by reference; returns -1 when no deity matches.
	/// </summary>
	public int getDeityIndex(DeityV3 aDeity) {
		foreach (int index in deityList.Keys) {
			if (deityList[index].getRefId() == aDeity.getRefId()) {
				return index;
			}
		}

		return -1;
	}

	/// <summary>
	/// A missing index yields a fresh DeityV3 instead of null.
	/// </summary>
	public DeityV3 getDeity(int aIndex) {
		if (deityList.ContainsKey(aIndex)) {
			return deityList[aIndex];
		}
		return new DeityV3();
	}

	/// <summary>
	/// Looks up deityObjList with each deityList key, so it throws if the display has not been
	/// built since deityList last changed.
	/// </summary>
	public void updateAllDeityStats() {
		foreach(int index in deityList.Keys) {
			DeityV3 deity = deityList[index];
			GameObject deityDisp = deityObjList[index];
			updateDeityStats(deityDisp, deity);
		}
	}

	/// <summary>
	/// Redraws one deity's name, level, exp bar, drink button, patience state, order panel and
	/// sinner event button. Child lookups use fixed paths under "Deity_bg", and the drink button is
	/// found by the "DrinkButton_&lt;index&gt;" name set in displayPantheon.
	/// </summary>
	private void updateDeityStats(GameObject dObj, DeityV3 deity) {
		UILabel nameLabel = commonScreenObject.findChild(dObj, "Deity_bg/DeityName_label").GetComponent<UILabel>();
		UILabel levelLabel = commonScreenObject.findChild(dObj, "Deity_bg/DeityLevel_label").GetComponent<UILabel>();
		UISprite expBar = commonScreenObject.findChild(dObj, "Deity_bg/ExpBar_bg/ExpBar_fg").GetComponent<UISprite>();
		UISprite patienceBar = commonScreenObject.findChild(dObj, "Deity_bg/PatienceBar_bg/PatienceBar_fg").GetComponent<UISprite>();
		
		UIButton drinkButton = commonScreenObject.findChild(dObj, "Deity_bg/DrinkButton_" + deity.getDeityIndex()).GetComponent<UIButton>();
		GameObject drinkTooltip = commonScreenObject.findChild(dObj, "Deity_bg/DrinkTooltip").gameObject;
		
		nameLabel.text = deity.getName();
		// The localized level text has "[level]" replaced by the level computed from exp and the
		// deity's level set.
		levelLabel.text = gameData.getTextByRefIdWithDynText("levelShortSub", "[level]", gameData.getDeityLevelByExpAndSet(deity.getExp(), deity.getDeityLevelSetId()).ToString());

		updateExpBarDisplay(expBar, deity);
		
		UIButton blessingButton = commonScreenObject.findChild(dObj, "Deity_bg/Blessing_button").GetComponent<UIButton>();
		// The blessing button is disabled on every refresh.
		blessingButton.isEnabled = false;

		if (deity.checkHasOrder()) {
			DeityOrder orderScript = deity.getOrder();
			
			UILabel orderTimerLabel = commonScreenObject.findChild(dObj, "Deity_bg/Order_root/OrderButton_" + deity.getDeityIndex() + "/Order_label").GetComponent<UILabel>();
			float orderTimerLeft = 0f;
			// Patience is a 0 to 1 ratio of time left; the thresholds below and the percent in
			// getDeityOrderString both read it that way.
			orderTimerLeft = orderScript.getTimePatience();

			Color bgColor = Color.white;
			// A Bar facility counts as owned when its facility refId is non-empty; without one the
			// drink button and tooltip are hidden.
			if (player.getFacilityByFacilityType(FacilityType.Bar).getFacilityRefId() != string.Empty) {
				drinkButton.gameObject.SetActive(true);

				// The drink button works only once patience has fallen to 0.90 or below and at
				// least one is owned. For example, at 0.95 it is greyed and the tooltip shows.
				if(orderTimerLeft <= 0.90f && player.getOwnedVovka() > 0) {
					drinkButton.isEnabled = true;
					drinkButton.defaultColor = Color.white;
					drinkTooltip.SetActive(false);
				} else {
					drinkButton.isEnabled = false;
					drinkButton.defaultColor = Color.grey;
					drinkTooltip.SetActive(true);
				}
				drinkButton.UpdateColor(true);
			} else {
				drinkButton.gameObject.SetActive(false);
				drinkTooltip.SetActive(false);
			}
			
			// Re-resolves the audio controller if the reference was lost, since SetDeityPatience
			// below uses it.
			if(audioController == null) {
				audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
			}
			
			// Patience bands: above 0.75 up to 1 gives 100, above 0.5 gives 75, above 0.33 gives
			// 50, above 0.15 gives 33, and above 0 gives 15. The level check means the expression
			// coroutine starts only when a band is first entered; 0.4, for example, sets 50 once.
			// Exactly 0 matches no band.
			if(orderTimerLeft > 0.75f && orderTimerLeft <= 1.0f && deity.GetPatienceLevel() != 100) {
				SetDeityPatience(dObj, deity, 100);
			}

			if(orderTimerLeft > 0.5f && orderTimerLeft <= 0.75f && deity.GetPatienceLevel() != 75) {
				SetDeityPatience(dObj, deity, 75);
			}else if(orderTimerLeft > 0.33f && orderTimerLeft <= 0.5f && deity.GetPatienceLevel() != 50) {
				SetDeityPatience(dObj, deity, 50);
			}else if(orderTimerLeft > 0.15f && orderTimerLeft <= 0.33f && deity.GetPatienceLevel() != 33) {
				SetDeityPatience(dObj, deity, 33);
			}else if(orderTimerLeft > 0f && orderTimerLeft <= 0.15f && deity.GetPatienceLevel() != 15) {
				SetDeityPatience(dObj, deity, 15);
			}

			// The looping pulse starts below 0.3, a cut-off separate from the bands above.
			if(orderTimerLeft < 0.3f) {
				showLowPatienceAnim(dObj);
			}else{
				stopLowPatienceAnim(dObj);
			}
			updatePatienceBarDisplay(patienceBar, orderTimerLeft);

			// The deity background colour is set to white in both branches.
			UIButton orderBgWidget = dObj.GetComponent<UIButton>();
			orderBgWidget.defaultColor = bgColor;
			orderBgWidget.UpdateColor(true);

			showOrder(dObj);
		} else {
			// With no order, the patience bar is empty, the order panel is hidden and any drink
			// button is greyed out.
			updatePatienceBarDisplay(patienceBar, 0);

			Color bgColor = Color.white;
			UIButton orderBgWidget = dObj.GetComponent<UIButton>();
			orderBgWidget.defaultColor = bgColor;
			orderBgWidget.UpdateColor(true);

			hideOrder(dObj);
			if (player.getFacilityByFacilityType(FacilityType.Bar).getFacilityRefId() != string.Empty) {
				drinkButton.gameObject.SetActive(true);
				drinkButton.isEnabled = false;
				drinkButton.defaultColor = Color.grey;
				drinkButton.UpdateColor(true);
				drinkTooltip.SetActive(true);
			} else {
				drinkButton.gameObject.SetActive(false);
				drinkTooltip.SetActive(false);
			}
			stopLowPatienceAnim(dObj);
		}

		// Only the deity whose refId equals the player's sinner event deity shows the event
		// button.
		if(player.getSinnerEventDeity() == deity.getRefId()) {
			showSinnerEventButton(dObj);
		}else{
			hideSinnerEventButton(dObj);
		}
	}

	/// <summary>
	/// Stores the level on the deity, cancels any running expression coroutine, and starts a
	/// 3-second animation and expression for the new level. It records that coroutine so it can be
	/// cancelled later. A level outside 100, 75, 50, 33, 15 and 0 starts nothing and records null.
	/// </summary>
	public void SetDeityPatience(GameObject dObj, DeityV3 aDeity, int patienceLevel) {
		aDeity.SetPatienceLevel(patienceLevel);

		CharacterModelScript modelScript = dObj.GetComponentInChildren<CharacterModelScript>();
		float animDuration = 3f;

		if(aDeity.CheckAnimExpPlaying()) {
			StopCoroutine(aDeity.GetCurrAnimExp());
		}

		Coroutine c = null;
		if(patienceLevel == 100) {
			c = StartCoroutine(doDeityAnimationExpression(aDeity, modelScript, ModelAnim.friendly, "HAPPY", animDuration));
		}else if(patienceLevel == 75) {
			c = StartCoroutine(doDeityAnimationExpression(aDeity, modelScript, ModelAnim.friendly, string.Empty, animDuration));
		}else if(patienceLevel == 50) {
			c = StartCoroutine(doDeityAnimationExpression(aDeity, modelScript, ModelAnim.wondering, string.Empty, animDuration));
		}else if(patienceLevel == 33) {
			c = StartCoroutine(doDeityAnimationExpression(aDeity, modelScript, ModelAnim.sigh, "SAD", animDuration));
		}else if(patienceLevel == 15) {
			c = StartCoroutine(doDeityAnimationExpression(aDeity, modelScript, ModelAnim.wondering, "ANGRY", animDuration));
		}else if(patienceLevel == 0) {
			c = StartCoroutine(doDeityAnimationExpression(aDeity, modelScript, ModelAnim.assertive, "ANGRY", animDuration));
		}
		aDeity.SetCurrAnimExp(c);

		// Only level 33 plays the low patience sound and sets the played flag; every other level
		// clears the flag.
		if(patienceLevel == 33)
		{
			audioController.playPatienceLowAudio();
			audioController.setIfPlayed(true);
		}else{
			audioController.setIfPlayed(false);
		}
	}

	/// <summary>
	/// Compares the level before and after adding exp. addExpFromFavor returns the amount actually
	/// added, and that amount is what is shown. On a level-up, only the upgrade for the final level
	/// is looked up, so a jump from 3 to 5 checks level 5 alone; the particles play even if no
	/// upgrade exists.
	/// </summary>
	public void addExpToDeityFromFavor(int dInd, int favorAmt) {
		if (deityList.ContainsKey(dInd)) {
			int prevLevel = gameData.getDeityLevelByExpAndSet(deityList[dInd].getExp(), deityList[dInd].getDeityLevelSetId());
			int finalAddAmt = deityList[dInd].addExpFromFavor(favorAmt);
			showExpAdd(dInd, finalAddAmt);

			int newLevel = gameData.getDeityLevelByExpAndSet(deityList[dInd].getExp(), deityList[dInd].getDeityLevelSetId());
			if(newLevel > prevLevel) {
				Upgrade newUpgrade = gameData.getUpgradeByDeityRefIdAndLevel(deityList[dInd].getRefId(), newLevel);
				// An empty upgrade refId means this level grants no blessing.
				if(newUpgrade.getUpgradeRefId() != string.Empty) {
					Upgrade upgradeAdded = player.addUpgrade(newUpgrade);
					GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().ShowGodBlessing(deityList[dInd], upgradeAdded);
				}

				commonScreenObject.findChild(deityObjList[dInd], "Deity_bg/LevelUp_particles").GetComponentInChildren<ParticleSystem>().Play(true);
			}
		}
	}

	/// <summary>
	/// Same level-up flow as addExpToDeityFromFavor, except the given amount is added and shown as
	/// it is.
	/// </summary>
	public void addExpToDeity(int dInd, int addAmt) {
		if (deityList.ContainsKey(dInd)) {
			int prevLevel = gameData.getDeityLevelByExpAndSet(deityList[dInd].getExp(), deityList[dInd].getDeityLevelSetId());
			deityList[dInd].addExp(addAmt);
			showExpAdd(dInd, addAmt);
			
			int newLevel = gameData.getDeityLevelByExpAndSet(deityList[dInd].getExp(), deityList[dInd].getDeityLevelSetId());
			if(newLevel > prevLevel) {
				Upgrade newUpgrade = gameData.getUpgradeByDeityRefIdAndLevel(deityList[dInd].getRefId(), newLevel);
				if(newUpgrade.getUpgradeRefId() != string.Empty) {
					Upgrade upgradeAdded = player.addUpgrade(newUpgrade);
					GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().ShowGodBlessing(deityList[dInd], upgradeAdded);
				}

				commonScreenObject.findChild(deityObjList[dInd], "Deity_bg/LevelUp_particles").GetComponentInChildren<ParticleSystem>().Play(true);
			}
		}
	}
	
	/// <summary>
	/// Shows "+&lt;amount&gt;" followed by the localized exp text, then replays the fade and rise
	/// tweens so repeated gains restart the effect.
	/// </summary>
	public void showExpAdd(int dInd, int addAmt) {
		UILabel expAddLabel = commonScreenObject.findChild(deityObjList[dInd], "Deity_bg/ExpBar_bg/ExpBar_label").GetComponent<UILabel>();
		expAddLabel.text = "+" + addAmt + gameData.getTextByRefId("xpText");
		
		//play fader
		commonScreenObject.playTween(expAddLabel.GetComponent<TweenAlpha>(), true);
		commonScreenObject.playTween(expAddLabel.GetComponent<TweenPosition>(), true);
	}

	/// <summary>
	/// The ratio is turned into a percent string by CommonAPI.convertRatioToPercent2DP, then shown
	/// with the fade and rise tweens.
	/// </summary>
	public void showPatienceAdd(int dInd, float addPercent) {
		UILabel patienceAddLabel = commonScreenObject.findChild(deityObjList[dInd], "Deity_bg/PatienceBar_bg/PatienceBar_label").GetComponent<UILabel>();
		patienceAddLabel.text = "+" + CommonAPI.convertRatioToPercent2DP(addPercent) + "%";
		
		//play fader
		commonScreenObject.playTween(patienceAddLabel.GetComponent<TweenAlpha>(), true);
		commonScreenObject.playTween(patienceAddLabel.GetComponent<TweenPosition>(), true);
	}

	public void showSinnerEventButton(GameObject dObj) {
		GameObject showButton = commonScreenObject.findChild(dObj, "Deity_bg/DeitySinnerEvent_button").gameObject;

		// Tweens in only when the button is fully collapsed (scale x exactly 0), so repeated
		// refreshes do not restart it.
		if(showButton.transform.localScale.x == 0f) {
			commonScreenObject.tweenScale(showButton.GetComponent<TweenScale>(), Vector3.zero, Vector3.one, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		}
	}

	public void showLowPatienceAnim(GameObject dObj) {
		TweenScale ts = commonScreenObject.findChild(dObj, "Deity_bg/PatienceBar_bg").GetComponent<TweenScale>();

		// Starts a looping pulse from 1 to 1.1 over 0.8 seconds, unless a looping pulse is already
		// running.
		if(!ts.enabled || ts.style != UITweener.Style.Loop) {
			commonScreenObject.tweenScale(ts, Vector3.one, new Vector3(1.1f, 1.1f, 1f), 0.8f, 0f, UITweener.Style.Loop, null, string.Empty, true);
		}
	}

	public void stopLowPatienceAnim(GameObject dObj) {
		TweenScale ts = commonScreenObject.findChild(dObj, "Deity_bg/PatienceBar_bg").GetComponent<TweenScale>();

		// The tween is not disabled; its style is switched to Once so the current pass finishes
		// and then stops.
		if(ts.enabled && ts.style != UITweener.Style.Once) {
			ts.style = UITweener.Style.Once;
		}
	}

	public void hideSinnerEventButton(GameObject dObj) {
		GameObject showButton = commonScreenObject.findChild(dObj, "Deity_bg/DeitySinnerEvent_button").gameObject;

		// Acts only when the button is fully shown (scale x exactly 1), so a button that is still
		// tweening is left alone.
		if(showButton.transform.localScale.x == 1f) {
			commonScreenObject.tweenScale(showButton.GetComponent<TweenScale>(), Vector3.zero, Vector3.one, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, false);
		}
	}

	/* DEITY ORDERS */
	public bool checkHasOrder() {
		// True as soon as any deity in the list has an order; false for an empty list.
		foreach(int index in deityList.Keys) {
			if(deityList[index].checkHasOrder()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The selected deity plays joyfuljump with no timeout. The others return to idle only when no
	/// expression coroutine is stored for them, so patience expressions are not cut short.
	/// </summary>
	public void updateSelectedDeityAnim(int aSelectedIndex) {
		foreach(int index in deityList.Keys) {
			DeityV3 deity = deityList[index];
			GameObject deityDisp = deityObjList[index];

			if(index == aSelectedIndex) {
				showDeityAnimation(deity, index, ModelAnim.joyfuljump, 0f);
			}else{
				if(deity.GetCurrAnimExp() == null) {
					showDeityAnimation(deity, index, ModelAnim.idle, 0f);
				}
			}
		}
	}

	/// <summary>
	/// The deity's current tier selects the cutscene model. The eye, mouth and facial hair
	/// materials are loaded from Resources on each call and shared by every deity model.
	/// </summary>
	private void generateDeityModel(GameObject dObj, DeityV3 deity) {
		DeityTier deityGraphics = deity.getDeityTier();
		CutsceneModel modelData = gameData.getCutsceneModelByRefId(deityGraphics.getModelRefId());

		GameObject modelRoot = commonScreenObject.findChild(dObj, "Deity_bg/GodModel_root").gameObject;
		GameObject modelObj = commonScreenObject.findChild(modelRoot, "GodModel").gameObject;

		Material eyeMat = Resources.Load("Models/Gods/Common/Materials/potatogod-eyes_mat") as Material;
		Material mouthMat = Resources.Load("Models/Gods/Common/Materials/potatogod-mouth_mat") as Material;
		Material hairMat = Resources.Load("Models/Gods/Common/Materials/potatogod-facialhair_mat") as Material;

		int idleVar = modelData.getIdleVar();

		modelObj.GetComponent<CharacterModelScript>().setModel("GodModel_" + deity.getDeityIndex(), modelData, charController, eyeMat, mouthMat, hairMat, "DEITY", idleVar);
	}

	/*ANIMATIONS*/
	public void doRandomDeityAnim() {
		// Runs with a 30% chance per call. It picks only among deities whose model is in idle or
		// idleNeutral, so no running animation is interrupted. It then plays one of four moods for
		// a random 0.8 to 1.5 seconds.
		if(deityObjList != null && deityList != null && CommonAPI.randomizeChance(0.3f)) {
			List<int> availableIndexList = new List<int>();
			foreach(int index in deityObjList.Keys) {
				GameObject deityObj = deityObjList[index];
				if(deityObj.GetComponentInChildren<CharacterModelScript>().getCurrAnim() == ModelAnim.idle || deityObj.GetComponentInChildren<CharacterModelScript>().getCurrAnim() == ModelAnim.idleNeutral) {
					availableIndexList.Add(index);
				}
			}
			if(availableIndexList.Count > 0) {
				int aIndex = availableIndexList[CommonAPI.chooseRandomIndex(availableIndexList.Count)];
				List<ModelAnim> animList = new List<ModelAnim>();
				animList.Add(ModelAnim.thinking);
				animList.Add(ModelAnim.excited);
				animList.Add(ModelAnim.happy);
				animList.Add(ModelAnim.sad);
				showDeityAnimation(deityList[aIndex], aIndex, animList[CommonAPI.chooseRandomIndex(animList.Count)], Random.Range(0.8f, 1.5f));
			}
		}
	}

	/// <summary>
	/// Cancels the deity's stored coroutine first. A positive duration runs the animation for that
	/// long and then returns to idle; zero or less sets the animation with no timeout.
	/// </summary>
	public void showDeityAnimation(DeityV3 deity, int dInd, ModelAnim aAnim, float aDuration) {
		if(deityObjList.ContainsKey(dInd)) {
			CharacterModelScript modelScript = deityObjList[dInd].GetComponentInChildren<CharacterModelScript>();

			if(deity.GetCurrAnimExp() != null) {
				StopCoroutine(deity.GetCurrAnimExp());
				deity.SetCurrAnimExp(null);
			}

			if(aDuration > 0) {
				deity.SetCurrAnimExp(StartCoroutine(doDeityAnimation(modelScript, aAnim, aDuration)));
			}else{
				modelScript.doAnim(aAnim);
			}
		}
	}

	/// <summary>
	/// endAnim is called before idle so the timed animation is closed before the model switches
	/// back.
	/// </summary>
	private IEnumerator doDeityAnimation(CharacterModelScript dModelScript, ModelAnim aAnim, float aDuration) {
		dModelScript.doAnim(aAnim);
		yield return new WaitForSeconds(aDuration);
		dModelScript.endAnim(aAnim);
		dModelScript.doAnim(ModelAnim.idle);
	}

	/// <summary>
	/// Clears the deity's stored coroutine at the end, so other code can tell no expression is
	/// playing.
	/// </summary>
	private IEnumerator doDeityAnimationExpression(DeityV3 deity, CharacterModelScript dModel, ModelAnim aAnim, string aExp, float aDuration) {
		dModel.doAnim(aAnim);
		dModel.setExpression(aExp);
		yield return new WaitForSeconds(aDuration);
		dModel.doAnim(ModelAnim.idle);
		dModel.setExpression(string.Empty);
		deity.SetCurrAnimExp(null);
	}

	/// <summary>
	/// Runs only while the order panel is below full scale, so an order that is already shown is
	/// not re-animated. The panel fades and scales in over 0.4 seconds, and the uppercase alert
	/// label grows in over 3 seconds.
	/// </summary>
	private void showOrder(GameObject dObj) {
		TweenScale ts = commonScreenObject.findChild(dObj, "Deity_bg/Order_root").GetComponent<TweenScale>();
		TweenAlpha ta = commonScreenObject.findChild(dObj, "Deity_bg/Order_root").GetComponent<TweenAlpha>();

		string[] dSplit = dObj.name.Split('_');

		if(ts.transform.localScale.x < 1f) {
			commonScreenObject.tweenAlpha(ta, ta.value, 1f, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			commonScreenObject.tweenScale(ts, ts.value, Vector3.one, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);

			TweenScale alertAnim = commonScreenObject.findChild(ts.gameObject, "OrderButton_" + dSplit[1] + "/OrderAlert_label").GetComponent<TweenScale>();
			alertAnim.GetComponent<UILabel>().text = CommonAPI.toUpper(gameData.getTextByRefId("deityOrderUI007"));
			
			commonScreenObject.tweenScale(alertAnim, Vector3.zero, Vector3.one, 3f, 0f, UITweener.Style.Once, null, string.Empty, true);
		}
	}

	/// <summary>
	/// Tweens from the current values to hidden on every call, with no check for whether the panel
	/// is already hidden.
	/// </summary>
	private void hideOrder(GameObject dObj) {
		TweenScale ts = commonScreenObject.findChild(dObj, "Deity_bg/Order_root").GetComponent<TweenScale>();
		TweenAlpha ta = commonScreenObject.findChild(dObj, "Deity_bg/Order_root").GetComponent<TweenAlpha>();

		commonScreenObject.tweenAlpha(ta, ta.value, 0f, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		commonScreenObject.tweenScale(ts, ts.value, Vector3.zero, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
	}

	/// <summary>
	/// Resolves the deity's display and its "OrderButton_&lt;index&gt;" child, then passes the
	/// index parsed from the display's name.
	/// </summary>
	public void setDeityOrderDisplay(DeityOrder dORder, int deityIndex) {
		GameObject dispRoot = deityObjList[deityIndex];
		setDeityOrderDisplay(dORder, commonScreenObject.findChild(dispRoot, "Deity_bg/Order_root/OrderButton_" + deityIndex).gameObject, CommonAPI.parseInt(dispRoot.name.Split('_')[1]));
	}

	/// <summary>
	/// Every label and the sprite are blanked first, so requirement types missing from this order
	/// leave nothing from the previous order. Each requirement key then fills its own parts, and
	/// the main text is built in the dictionary's key order.
	/// </summary>
	private void setDeityOrderDisplay(DeityOrder dOrder, GameObject orderDisplayRoot, int dIndex) {
		string orderString = string.Empty;
		UILabel orderScoreLabel = commonScreenObject.findChild(orderDisplayRoot, "OrderScore_label").GetComponent<UILabel>();
		UILabel orderScoreSuperscriptLabel = commonScreenObject.findChild(orderScoreLabel.gameObject, "OrderScore_superscript").GetComponent<UILabel>();
		UILabel orderScoreReqLabel = commonScreenObject.findChild(orderDisplayRoot, "OrderReq_label").GetComponent<UILabel>();
		UILabel orderIngCountLabel = commonScreenObject.findChild(orderDisplayRoot, "IngCount_label").GetComponent<UILabel>();
		UILabel orderIngLabel = commonScreenObject.findChild(orderDisplayRoot, "Ing_label").GetComponent<UILabel>();
		orderScoreReqLabel.text = string.Empty;
		orderScoreLabel.text = string.Empty;
		orderScoreSuperscriptLabel.text = string.Empty;
		orderIngCountLabel.text = string.Empty;
		orderIngLabel.text = string.Empty;

		UISprite orderImg = commonScreenObject.findChild(orderDisplayRoot, "OrderImg").GetComponent<UISprite>();
		orderImg.spriteName = string.Empty;
		foreach(string rqKey in dOrder.getOrderList().Keys) {
			switch(rqKey) {
			case "DISH":
				Recipe recipe = gameData.getRecipeByRefId(dOrder.getOrderString(rqKey));
				orderImg.spriteName = recipe.getAssetName();
				// A dish order uses a larger 120-unit icon and the recipe name; an ingredient
				// order uses a 60-unit icon.
				orderImg.width = 120;
				orderImg.height = 120;
				orderString += recipe.getRecipeName();
				break;
			case "INGREDIENT":
				IngredientV3 ingredient = gameData.getIngredientByRefId(dOrder.getOrderString(rqKey));
				orderImg.spriteName = ingredient.getAssetName();
				orderImg.width = 60;
				orderImg.height = 60;
				// The "[ingredient]" slot is filled with an empty string, so the ingredient
				// appears only through the icon.
				orderString += gameData.getTextByRefIdWithDynText("deityOrderUI005", "[ingredient]", string.Empty) + "\n";
				break;
			case "INGREDIENT_COUNT":
				// The localized text is split on '#': the part before it goes into the main text
				// and the part after it is the unit word. For Simplified and Traditional Chinese
				// the count and word share one label.
				string[] ingWords = gameData.getTextSplitByRefIdWithString("deityOrderUI004", "#");
				orderString += ingWords[0] + "\n";
				if (Constants.LANGUAGE == LanguageType.kLanguageTypeSimChinese || Constants.LANGUAGE == LanguageType.kLanguageTypeTradChinese) {
					orderIngCountLabel.text = string.Empty;
					orderIngLabel.text = dOrder.getOrderInt(rqKey).ToString() + " " + ingWords[1];
				} else {
					orderIngCountLabel.text = dOrder.getOrderInt(rqKey).ToString();
					orderIngLabel.text = ingWords[1];
				}
				break;
			case "SCORE_MIN":
				orderScoreReqLabel.text = gameData.getTextByRefId("minPreamble");
				commonScreenObject.SetRankText(dOrder.getOrderInt(rqKey), orderScoreLabel, orderScoreSuperscriptLabel);
				// When the minimum score is the only requirement, it gets its own sentence and a
				// larger label at a separate position (font 50); alongside other requirements it
				// uses font 35.
				if(dOrder.getOrderList().Count == 1) {
					orderString += gameData.getTextByRefId("deityOrderUI006");
					orderScoreLabel.transform.localPosition = new Vector3(-85f, 70f, -250f);
					orderScoreLabel.fontSize = 50;
				}
				else {
					orderScoreLabel.transform.localPosition = new Vector3(-76f, 32.6f, -250f);
					orderScoreLabel.fontSize = 35;
				}
				break;
			}
		}
		
		commonScreenObject.findChild(orderDisplayRoot, "Order_label").GetComponent<UILabel>().text = orderString;
		// Shows progress as "submitted/required", for example "1/3".
		commonScreenObject.findChild(orderDisplayRoot, "OrderCount_label").GetComponent<UILabel>().text = dOrder.getSubmitCount() + "/" + dOrder.getReqCount();
	}

	/// <summary>
	/// Builds an English line for the order log, joining requirements with " and ". Patience is
	/// floored to a whole percent, so 0.876 shows 87%, and the time bonus is added only when above
	/// 0.
	/// </summary>
	public string getDeityOrderString(DeityOrder dOrder) {
		string oString = string.Empty;

		foreach(string rqKey in dOrder.getOrderList().Keys) {
			if(oString != string.Empty) {
				oString += " and ";
			}

			switch(rqKey) {
			case "DISH":
				Recipe recipe = gameData.getRecipeByRefId(dOrder.getOrderString(rqKey));
				oString += "Dish: " + recipe.getRecipeName();
				break;
			case "INGREDIENT":
				IngredientV3 igr = gameData.getIngredientByRefId(dOrder.getOrderString(rqKey));
				oString += "Dish containing " + igr.getIngredientName();
				break;
			case "SCORE_MIN":
				oString += "Score at least " + dOrder.getOrderInt(rqKey);
				break;
			case "INGREDIENT_COUNT":
				oString += "Dish using at least " + dOrder.getOrderInt(rqKey) + " ingredients";
				break;
			}
		}

		oString += " (Servings: " + dOrder.getSubmitCount() + "/" + dOrder.getReqCount() + ")";
		oString += " (Patience: " + Mathf.FloorToInt(dOrder.getTimePatience() * 100f) + "%)";
		if(dOrder.getTimeBonus() > 0) {
			oString += " (+" + dOrder.getTimeBonus() + ")";
		}

		return oString;
	}
	
	/*DEV*/
	public void forceDeityOrder(DeityV3 aDeity, string aRefId, string aReqType, string aParam) {
		BaseDeityOrder baseOrder = gameData.getBaseDeityOrderByRefId(aRefId);
		string newOrderIndex = aDeity.getNextOrderIndex();
		Dictionary<string, string> orderList = new Dictionary<string, string>();
		
		string[] rqSplit = aReqType.Split('@');
		string[] reqSplit = aParam.Split('@');
		
		for(int i = 0; i < rqSplit.Length; ++i) {
			string type = rqSplit[i];
			string subVal = reqSplit[i];
			
			switch(type) {
			case "DISH":
				Recipe targetDish = gameData.getRecipeByRefId(subVal);
				orderList.Add(type, targetDish.getRecipeRefId());
				break;
			case "INGREDIENT":
				IngredientV3 targetIngredient = gameData.getIngredientByRefId(subVal);
				orderList.Add(type, targetIngredient.getIngredientRefId());
				break;
			case "SCORE_MIN":
				orderList.Add(type, subVal);
				break;
			case "INGREDIENT_COUNT":
				orderList.Add(type, subVal);
				break;
			}
		}
		// The last argument is the template's time duration scaled by the player's GodPatience
		// upgrade value and rounded; for example, 1.5 * 40 gives 60.
		DeityOrder setOrder = new DeityOrder(newOrderIndex, orderList, baseOrder.getBaseFavor(), baseOrder.getOrderPenalty(), baseOrder.getCount(), baseOrder.getDuration(), baseOrder.getTimeDuration(), Mathf.RoundToInt(player.getUpgradeValueByType(UpgradeType.GodPatience) * baseOrder.getTimeDuration()));
		
		// The display is updated before setOrder, then every deity display is refreshed so the new
		// order shows at once.
		GameObject dispRoot = deityObjList[aDeity.getDeityIndex()];
		setDeityOrderDisplay(setOrder, commonScreenObject.findChild(dispRoot, "Deity_bg/Order_root/OrderButton_" + aDeity.getDeityIndex()).gameObject, CommonAPI.parseInt(dispRoot.name.Split('_')[1]));
		aDeity.setOrder(setOrder);
		updateAllDeityStats();
	}

	/// <summary>
	/// Creates an order only when the deity has none; otherwise it returns the existing order
	/// unchanged. The new order is shown on the deity's display but not attached to the deity,
	/// which is left to the caller.
	/// </summary>
	public DeityOrder makeDeityOrder(DeityV3 aDeity) {
		if (!aDeity.checkHasOrder()) {
			StageV3 currStage = player.getCurrentStage();
			DayPhase currPhase = player.getCurrentPhase();
			
			// The template comes from the stage's order level range, with the deity's previous
			// order refId passed to the lookup.
			BaseDeityOrder baseOrder = gameData.getOrderByLevelRange(currStage.getDeityOrderLevelMin(), currStage.getDeityOrderLevelMax(), aDeity.getPrevOrderRefId());
			string newOrderIndex = aDeity.getNextOrderIndex();
			
			// Each requirement value is the template's int. For DISH and INGREDIENT it is passed
			// to the random recipe or ingredient pickers (the recipe picker also gets the current
			// phase). For SCORE_MIN and INGREDIENT_COUNT it is stored as text.
			Dictionary<string, int> rqList = baseOrder.getRequirementList();
			Dictionary<string, string> orderList = new Dictionary<string, string>();
			foreach(string key in rqList.Keys) {
				switch(key) {
				case "DISH":
					Recipe targetDish = gameData.getRandomOrderRecipe(rqList[key], currPhase);
					orderList.Add(key, targetDish.getRecipeRefId());
					break;
				case "INGREDIENT":
					IngredientV3 targetIngredient = gameData.getRandomOrderIngredient(rqList[key]);
					orderList.Add(key, targetIngredient.getIngredientRefId());
					break;
				case "SCORE_MIN":
					orderList.Add(key, rqList[key].ToString());
					break;
				case "INGREDIENT_COUNT":
					orderList.Add(key, rqList[key].ToString());
					break;
				}
			}
			DeityOrder makeOrder = new DeityOrder(newOrderIndex, orderList, baseOrder.getBaseFavor(), baseOrder.getOrderPenalty(), baseOrder.getCount(), baseOrder.getDuration(), baseOrder.getTimeDuration(), Mathf.RoundToInt(player.getUpgradeValueByType(UpgradeType.GodPatience) * baseOrder.getTimeDuration()));
			// Stores this template's refId so the next lookup for this deity receives it.
			aDeity.setPrevOrderRefId(baseOrder.getRefId());
			
			GameObject dispRoot = deityObjList[aDeity.getDeityIndex()];
			setDeityOrderDisplay(makeOrder, commonScreenObject.findChild(dispRoot, "Deity_bg/Order_root/OrderButton_" + aDeity.getDeityIndex()).gameObject, CommonAPI.parseInt(dispRoot.name.Split('_')[1]));
			return makeOrder;
		}
		return aDeity.getOrder();
	}
	
	/// <summary>
	/// The comment bubble appears only when the deity has a display and the text is non-empty; the
	/// angry effect follows showAngry regardless.
	/// </summary>
	public void showDeityComment(int dInd, string dComment, bool showAngry) {
		if(deityObjList.ContainsKey(dInd) && dComment != string.Empty) {
			GameObject dObj = deityObjList[dInd];

			TweenScale commentAnim = commonScreenObject.findChild(dObj, "Deity_bg/Comment_bg").GetComponent<TweenScale>();
			UILabel commentLabel = commentAnim.GetComponentInChildren<UILabel>();
			commentLabel.text = dComment;

			commonScreenObject.playTween(commentAnim, true);
		}

		if (showAngry) {
			showDeityAngry(dInd);
		}
	}
	
	public void showDeityAngry(int dInd) {
		if(deityObjList.ContainsKey(dInd)) {
			GameObject dObj = deityObjList[dInd];

			TweenScale angryAnim = commonScreenObject.findChild(dObj, "Deity_bg/Angry_root").GetComponent<TweenScale>();
			commonScreenObject.playTween(angryAnim, true);
		}
	}

	/// <summary>
	/// Lists every upgrade tied to this deity's refId, one per line and coloured "FA9532", or the
	/// localized "none" text when there are none. It then scales the panel from its current scale
	/// up to full size. dInd must also be a key of deityList.
	/// </summary>
	public void showDeityBlessings(int dInd) {
		if(deityObjList.ContainsKey(dInd)) {
			GameObject dObj = deityObjList[dInd];
			
			TweenScale bAnim = commonScreenObject.findChild(dObj, "Deity_bg/Blessing_button/Blessing_bg").GetComponent<TweenScale>();
			UILabel titleLabel = commonScreenObject.findChild(bAnim.gameObject, "Blessing_title").GetComponent<UILabel>();
			titleLabel.text = gameData.getTextByRefId("deityInfoUI001");

			UILabel blessingLabel = commonScreenObject.findChild(bAnim.gameObject, "Blessing_label").GetComponent<UILabel>();
			List<Upgrade> blessingList = player.getUpgradeListByDeityRefId(deityList[dInd].getRefId());
			string blessingString = string.Empty;
			if(blessingList.Count > 0) {
				foreach(Upgrade blessing in blessingList) {
					if(blessingString != string.Empty) {
						blessingString += "\n";
					}

					blessingString += blessing.getUpgradeDescWithColor("FA9532");
				}
			}else{
				blessingString = gameData.getTextByRefId("none");
			}
			blessingLabel.text = blessingString;

			commonScreenObject.tweenScale(bAnim, bAnim.transform.localScale, Vector3.one, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true); 
		}
	}
	
	public void hideDeityBlessings() {
		if(deityObjList != null) {
			foreach(int index in deityObjList.Keys) {
				GameObject dObj = deityObjList[index];

				TweenScale bAnim = commonScreenObject.findChild(dObj, "Deity_bg/Blessing_button/Blessing_bg").GetComponent<TweenScale>();

				// Only panels with any visible scale are tweened, so closed panels are left alone.
				if(bAnim.transform.localScale.x > 0) {
					commonScreenObject.tweenScale(bAnim, Vector3.zero, bAnim.transform.localScale, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, false); 
				}
			}
		}
	}

	private void updateExpBarDisplay(UISprite barSprite, DeityV3 deity) {
		float improvement = gameData.getExpPercentage(deity.getExp(), deity.getDeityLevelSetId()) / 100f;
		// Exp percentage is on a 0 to 100 scale while fillAmount is 0 to 1; it is divided by
		// 100 before it is compared or assigned.
		if(improvement > barSprite.fillAmount) {
			// A rise is animated over one second, for example 0.4 to 0.7. A drop, such as 0.9 to
			// 0.1 after a level-up, is applied at once.
			StartCoroutine(fillBarDisplay(barSprite, improvement, 1f));
		}else{
			barSprite.fillAmount = improvement;
		}
	}

	private void updatePatienceBarDisplay(UISprite barSprite, float targetPatience) {
		// Patience is applied without animation because it is redrawn on every tick.
		barSprite.fillAmount = targetPatience;
	}

	/// <summary>
	/// Moves the fill in ten equal steps, each time/10 seconds apart, and clamps any overshoot to
	/// the target. From 0.4 to 0.7 over 1 second, for example, it adds 0.03 every 0.1 seconds.
	/// </summary>
	private IEnumerator fillBarDisplay(UISprite barSprite, float targetFillAmount, float time) {
		float fillDiff = targetFillAmount - barSprite.fillAmount;
		float aFill = fillDiff / 10f;
		if(fillDiff != 0) {
			for(int i = 0; i < 10; ++i) {
				barSprite.fillAmount += aFill;
				if((aFill > 0 && barSprite.fillAmount > targetFillAmount) ||
				   (aFill < 0 && barSprite.fillAmount < targetFillAmount)) {
					barSprite.fillAmount = targetFillAmount;
				}
				yield return new WaitForSeconds(time / 10f);
			}
		}
	}

	/* UBER CALLS */
	public void updatePlayer() {
		// Re-reads the player from the game so later calls use the current player object.
		player = game.getPlayer();
	}
}
