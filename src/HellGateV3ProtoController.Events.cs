/*
 * Runs the daily world-event cycle, the reward, penalty, wanted-sinner and day-end popups, and the
 * pause and speed controls with their HUD. Popups are made from prefabs under overHudPanel or read
 * from shared fields (rewardObj, penaltyObj, resultObj). Each show method fills labels, starts a
 * chroma loop and plays tweens. The matching dismiss method tweens the popup out, ends the chroma
 * loop, restores the pause through revertPause and backGameState, then calls updateGameState.
 * Pause state works as a pair: setPause and setSpeed save paused into prevPausedState before
 * changing it, so revertPause can restore one step of history.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class HellGateV3ProtoController : MonoBehaviour {
	/// <summary>
	/// The order matters: the current event is passed before the cooldown, so a cooldown set here
	/// is not counted down on the same day.
	/// </summary>
	private void passDayOnWorldEvent() {
		// True means the running event changed this call; only then is a new cooldown rolled and
		// the HUD slid off screen.
		bool changedEvent = player.passCurrWorldEvent();
		player.passWorldEventCoolDown();
		// Below the unlock level the event banner is simply parked off screen and no events run.
		if(player.checkLevel(gameData.getIntConstantByRefID("WORLD_EVENT_UNLOCK"))) {
			TweenPosition worldEvtSprte = commonScreenObject.findChild(worldEventHud, "WorldEvent_bg").GetComponent<TweenPosition>();
			if(changedEvent) {
				// Unity's int Random.Range leaves out its upper bound, so the +1 makes the maximum
				// reachable; with min 3 and max 5 the call is Range(3, 6) and gives 3, 4 or 5.
				player.setWorldEventCooldown(UnityEngine.Random.Range(gameData.getIntConstantByRefID("WORLD_EVENT_COOLDOWN_MIN"), gameData.getIntConstantByRefID("WORLD_EVENT_COOLDOWN_MAX")+1));
				// Slides the banner right by its own width plus 10, which takes it off screen.
				commonScreenObject.tweenPosition(worldEvtSprte, worldEvtSprte.transform.localPosition, new Vector3(worldEvtSprte.GetComponent<UISprite>().width+10, 0, 0), 0.4f, 0, UITweener.Style.Once);
			}
			// A new event starts only when no event is running and the cooldown has run out. If
			// WORLD_EVENT_COOLDOWN_MIN is 0, the roll above can give 0, and a new event can then
			// start on the same day the old one ended.
			if(player.getWorldEventCooldown()==0 && player.getWorldEventDuration()==0) {
				WorldEvent ranEvent = gameData.getRandomWorldEventByLevel(player.getCurrentLevel().getLevelIndex());
				eventRootScript.addV3EventScroll(turns, "World Event Started: "+ranEvent.getWorldEventTitle());
				player.setCurrWorldEvent(ranEvent);
				setupWorldEventHUD(ranEvent);
			}
		}
		else {
			// The banner snaps off screen here with no tween, so it stays hidden while the level
			// is locked.
			UISprite worldEvtSprte = commonScreenObject.findChild(worldEventHud, "WorldEvent_bg").GetComponent<UISprite>();
			commonScreenObject.findChild(worldEventHud, "WorldEvent_bg").transform.localPosition = new Vector3(worldEvtSprte.width+10, 0, 0);
		}
	}
	
	/// <summary>
	/// Slides the banner back to the origin and fills the title, text, duration and up to two stat
	/// rows from the event.
	/// </summary>
	private void setupWorldEventHUD(WorldEvent ranEvent) {
		TweenPosition worldEvtSprte = commonScreenObject.findChild(worldEventHud, "WorldEvent_bg").GetComponent<TweenPosition>();
		infoRootScript.addScrollText(ranEvent.getWorldEventScroll());
		commonScreenObject.tweenPosition(worldEvtSprte, worldEvtSprte.transform.localPosition, Vector3.zero, 0.4f, 0, UITweener.Style.Once);
		// Labels are matched by GameObject name, so renaming one in the prefab silently leaves it
		// unset.
		foreach(UILabel label in worldEvtSprte.GetComponentsInChildren<UILabel>()) {
			if(label.name=="WorldEvent_label") {
				label.text = ranEvent.getWorldEventTitle();
			}
			else if(label.name=="WorldEventPopup_title") {
				label.text = ranEvent.getWorldEventTitle();
			}
			else if(label.name=="WorldEventPopup_label") {
				label.text = ranEvent.getWorldEventText();
			}
			else if(label.name=="WorldEventPopup_duration") {
				label.text = gameData.getTextByRefIdWithDynText("worldEventDuration", "[duration]", ranEvent.getEffectDuration().ToString());
			}
		}
		GameObject popupWrldEvtBg = commonScreenObject.findChild(worldEvtSprte.gameObject, "WorldEvent_button/WorldEventPopup_bg/WorldEventPopupEffect_root").gameObject;
		// Only the first two keys, in the dictionary's enumeration order, get a row. counter still
		// counts every key, so it can be larger than 2.
		Dictionary<WorldStatMult, float> statList = ranEvent.getStatMultList();
		int counter = 0;
		foreach(WorldStatMult key in statList.Keys) {
			counter++;
			// With three stat keys, counter ends at 3 and only EffectStat1_label and
			// EffectStat2_label are filled.
			if(counter<=2) {
				UILabel popupWrldEvtLabel = commonScreenObject.findChild(popupWrldEvtBg, "EffectStat"+counter+"_label").GetComponent<UILabel>();
				UISprite popupWrldEvtIcon = commonScreenObject.findChild(popupWrldEvtLabel.gameObject, "stat_icon").GetComponent<UISprite>();
				UILabel popupWrldEvtTitle = commonScreenObject.findChild(popupWrldEvtLabel.gameObject, "stat_title").GetComponent<UILabel>();
				// Each sin stat uses a 60x50 icon and each body stat a 51x50 one, and both clear
				// the text title. Dirt hides the icon with alpha 0 and shows a localized title
				// instead. A key without a case keeps whatever the prefab had.
				switch(key) {
				case WorldStatMult.Malice:
					popupWrldEvtIcon.spriteName = "malice-icon";
					popupWrldEvtIcon.alpha = 1;
					popupWrldEvtIcon.SetDimensions(60, 50);
					popupWrldEvtTitle.text = string.Empty;
					break;
				case WorldStatMult.Pride:
					popupWrldEvtIcon.spriteName = "pride-icon";
					popupWrldEvtIcon.alpha = 1;
					popupWrldEvtIcon.SetDimensions(60, 50);
					popupWrldEvtTitle.text = string.Empty;
					break;
				case WorldStatMult.Greed:
					popupWrldEvtIcon.spriteName = "greed-icon";
					popupWrldEvtIcon.alpha = 1;
					popupWrldEvtIcon.SetDimensions(60, 50);
					popupWrldEvtTitle.text = string.Empty;
					break;
				case WorldStatMult.Apathy:
					popupWrldEvtIcon.spriteName = "apathy-icon";
					popupWrldEvtIcon.alpha = 1;
					popupWrldEvtIcon.SetDimensions(60, 50);
					popupWrldEvtTitle.text = string.Empty;
					break;
				case WorldStatMult.Height:
					popupWrldEvtIcon.spriteName = "height-icon";
					popupWrldEvtIcon.alpha = 1;
					popupWrldEvtIcon.SetDimensions(51, 50);
					popupWrldEvtTitle.text = string.Empty;
					break;
				case WorldStatMult.Weight:
					popupWrldEvtIcon.spriteName = "weight-icon";
					popupWrldEvtIcon.alpha = 1;
					popupWrldEvtIcon.SetDimensions(51, 50);
					popupWrldEvtTitle.text = string.Empty;
					break;
				case WorldStatMult.Age:
					popupWrldEvtIcon.spriteName = "age-icon";
					popupWrldEvtIcon.alpha = 1;
					popupWrldEvtIcon.SetDimensions(51, 50);
					popupWrldEvtTitle.text = string.Empty;
					break;
				case WorldStatMult.Dirt:
					popupWrldEvtIcon.alpha = 0;
					popupWrldEvtIcon.SetDimensions(51, 50);
					popupWrldEvtTitle.text = gameData.getTextByRefId("dirt");
					break;
				}
				
				// Zero counts as non-negative, so it shows as "+0%". Negative values add no sign
				// here and rely on the converted number's own minus.
				string valueLabel = string.Empty;
				if(statList[key]>=0) {
					valueLabel+="+";
				}
				valueLabel = valueLabel + CommonAPI.convertRatioToPercent2DP(statList[key]).ToString() + "%"; 
				popupWrldEvtLabel.text = valueLabel;
			}
		}
		// Two or more stats place two labels at x -80 and 80, exactly one stat centres the first
		// label and hides the second, and none hides both.
		if(counter>1) {
			GameObject label1 = commonScreenObject.findChild(popupWrldEvtBg, "EffectStat1_label").gameObject;
			label1.transform.localPosition = new Vector3(-80, 0, 0);
			label1.gameObject.SetActive(true);
			GameObject label2 = commonScreenObject.findChild(popupWrldEvtBg, "EffectStat2_label").gameObject;
			label2.transform.localPosition = new Vector3(80, 0, 0);
			label2.gameObject.SetActive(true);
		}
		else if(counter>0) {
			GameObject label1 = commonScreenObject.findChild(popupWrldEvtBg, "EffectStat1_label").gameObject;
			label1.transform.localPosition = Vector3.zero;
			label1.gameObject.SetActive(true);
			commonScreenObject.findChild(popupWrldEvtBg, "EffectStat2_label").gameObject.SetActive(false);
		}
		else {
			commonScreenObject.findChild(popupWrldEvtBg, "EffectStat1_label").gameObject.SetActive(false);
			commonScreenObject.findChild(popupWrldEvtBg, "EffectStat2_label").gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// The created prefab is stored in rewardObj, which dismissReward later reads. Only the first
    /// entry of aRewardList is shown.
    /// </summary>
    private void showRewardPopup(string aTitle, string aDesc, List<Hashtable> aRewardList) {
        rewardObj = commonScreenObject.createPrefab(overHudPanel.gameObject, "RewardObj", "Prefabs/V3/RewardObj", Vector3.zero, Vector3.one, Vector3.zero);

        GameObject rewardBg = commonScreenObject.findChild(rewardObj, "Reward_bg").gameObject;
        // The Reward chroma loop started here is stopped by endCurrentLoopAnim in dismissReward.
        chromaController.loopChromaAnim("Reward", false);

        Transform treasureImage = commonScreenObject.findChild(rewardObj, "TreasureChest");
        Animator treasureAnimator = treasureImage.GetComponent<Animator>();
        treasureAnimator.Play("OpeningChest");
		
		foreach(UILabel label in rewardBg.GetComponentsInChildren<UILabel>()) {
			if(label.name=="Reward_title") {
                label.text = aTitle;
			}
            else if (label.name == "RewardTitle_shadow") {
                label.text = aTitle;
            }
			else if(label.name=="RewardStarch_label") {
				label.text = string.Empty;
                UISprite rewardIcon = commonScreenObject.findChild(label.gameObject, "RewardStarch_logo").GetComponent<UISprite>();
                // With an empty list the starch label stays empty and its alpha tween never plays.
                if (aRewardList.Count > 0) {
                    Hashtable rewardItem = aRewardList[0];
                    // amt goes through ToString and is then parsed, so an entry can hold either a
                    // number or numeric text.
                    int amt = CommonAPI.parseInt(rewardItem["amt"].ToString());

                    // Only FAVOR and STARCH set the icon, width, amount and colour. Any other type
                    // leaves the label empty, but the alpha tween below still plays.
                    switch (rewardItem["type"].ToString()) {
                        case "FAVOR":
                        rewardIcon.spriteName = "reward-favoricon";
                        rewardIcon.width = 59;
                                label.text = amt.ToString();
                        label.color = CommonAPI.hexToColor("FA9532");
                                break;
                        case "STARCH":
                        rewardIcon.spriteName = "reward-starchicon";
                        rewardIcon.width = 74;
                        label.text = amt.ToString();
                        label.color = CommonAPI.hexToColor("3FCAEF");
                                break;
                    }
                    commonScreenObject.playTween(label.GetComponent<TweenAlpha>(), true);
                }
			}
			else if(label.name=="RewardContinue_label") {
				label.text = gameData.getTextByRefId("continue");
			}
			else if(label.name=="Reward_desc") {
				label.text = aDesc;
			}
		}
		// Every tweener under Reward_bg is restarted, including the one on the starch label
		// already played above.
		foreach(UITweener tween in rewardBg.GetComponentsInChildren<UITweener>()) {
			commonScreenObject.playTween(tween, true);
		}
	}
	
	/// <summary>
	/// Freezes camera pan and zoom, then builds a reward or penalty variant of the same prefab
	/// depending on isFound. The prefab also goes into rewardObj, so it shares that field with
	/// showRewardPopup.
	/// </summary>
	private void showWantedSinnerResultPopup(SinnerEvent aSinner, bool isFound,string failMsg, List<Hashtable> aRewardList) {
		viewController.disableCamPan();
		viewController.disableCamZoom();

		if(isFound) {
			audioController.playGeneralRewardAudio();
			chromaController.loopChromaAnim("Reward", false);
		} else {
			audioController.playPenaltyAudio();
			chromaController.loopChromaAnim("Penalty", false);
		}

		rewardObj = commonScreenObject.createPrefab(overHudPanel.gameObject, "WantedResultObj", "Prefabs/V3/WantedResultObj", Vector3.zero, Vector3.one, Vector3.zero);
		GameObject rewardBg = commonScreenObject.findChild(rewardObj, "Result_bg").gameObject;
		
		// Drops the panel from y 1200 to the centre at z -200. dismissWantedSinnerResultPopup runs
		// the same path in reverse.
		commonScreenObject.tweenPosition(rewardBg.GetComponent<TweenPosition>(), new Vector3(0, 1200, -200), new Vector3(0, 0, -200), 0.4f, 0, UITweener.Style.Once);
		
		GameObject resultMask = commonScreenObject.findChild(rewardObj, "Result_mask").gameObject;
		// Fades the mask in to 0.3, the value the dismiss fades it back down from.
		commonScreenObject.tweenAlpha(resultMask.GetComponent<TweenAlpha>(), 0, 0.3f, 0.4f, 0, UITweener.Style.Once);
		
		foreach(UILabel label in rewardBg.GetComponentsInChildren<UILabel>()) {
			if(label.name=="Reward_title") {
				if(isFound) {
					label.text = gameData.getTextByRefId("rewardTextHeader");
					label.effectColor = CommonAPI.hexToColor("FA9532FF");
				} else {
					label.text = gameData.getTextByRefId("penaltyTextHeader");
					label.effectColor = CommonAPI.hexToColor("A92428FF");
				}
			}
			else if(label.name=="Reward_desc") {
				if(isFound) {
					label.text = aSinner.getSinnerEventResult();
				} else {
					label.text = failMsg;
				}
			}
			else if(label.name=="RewardStarch_label") {
				if(isFound) {
					label.text = string.Empty;
					// When several STARCH entries exist, the loop leaves the last one's amount on
					// the label.
					foreach(Hashtable rewardItem in aRewardList) {
						if(rewardItem["type"].ToString() == "STARCH") {
							label.text = rewardItem["amt"].ToString();
						}		
					}
					label.color = new Color(0.2f, 1.0f, 1.0f);
				} else {
					// On failure the starch amount is hidden by alpha rather than deactivated, so
					// the label still takes up its place.
					label.alpha = 0;
				}
			}
			else if(label.name=="RewardFavor_label") {
				if(isFound) {
					// A found sinner shifts the favor label left to x -90 beside the starch
					// amount. A failure moves it to x 10 and shows the penalty favor with a minus
					// prefix.
					label.transform.localPosition = new Vector3(-90, 0, 0);
					label.text = string.Empty;
					foreach(Hashtable rewardItem in aRewardList) {
						if(rewardItem["type"].ToString() == "FAVOR") {
							label.text = rewardItem["amt"].ToString();
						}		
					}
					label.color = new Color(1.0f, 0.972549f, 0);
				} else {
					label.transform.localPosition = new Vector3(10, 0, 0);
					label.text = "-"+aSinner.getPenaltyFavor();
					label.color = CommonAPI.hexToColor("A92428FF");
				}
			}
		}
		// Sprites are switched by alpha so the same prefab serves both outcomes. Only
		// Penalty_sprite is visible on failure, and the glows, coins, bling and label backing are
		// visible on success.
		foreach(UISprite sprite in rewardBg.GetComponentsInChildren<UISprite>()) {
			if(sprite.name=="Result_bg") {
				if(isFound) {
					sprite.spriteName = "reward-base";
				} else {
					sprite.spriteName = "penalty-base";
				}
			}
			else if(sprite.name=="Penalty_sprite") {
				if(isFound) {
					sprite.alpha = 0;
				} else {
					sprite.alpha = 1;
				}
			}
			else if(sprite.name=="Reward_glow1") {
				if(isFound) {
					sprite.alpha = 1;
				} else {
					sprite.alpha = 0;
				}
			}
			else if(sprite.name=="Reward_glow2") {
				if(isFound) {
					sprite.alpha = 1;
				} else {
					sprite.alpha = 0;
				}
			}
			else if(sprite.name=="Reward_coins") {
				if(isFound) {
					sprite.alpha = 1;
				} else {
					sprite.alpha = 0;
				}
			}
			else if(sprite.name=="Reward_bling") {
				if(isFound) {
					sprite.alpha = 1;
				} else {
					sprite.alpha = 0;
				}
			}
			else if(sprite.name=="RewardLabel_bg") {
				if(isFound) {
					sprite.alpha = 1;
				} else {
					sprite.alpha = 0;
				}
			}
			
		}
		// Only the named tweeners are played. Starch and coins play only on success, so they stay
		// still on a penalty.
		foreach(UITweener tween in rewardBg.GetComponentsInChildren<UITweener>()) {
			if(tween.name=="Reward_title") {
				commonScreenObject.playTween(tween, true);
			}
			else if(tween.name=="Reward_desc") {
				commonScreenObject.playTween(tween, true);
			}
			else if(tween.name=="Reward_image") {
				// The chest is deactivated on failure before the image tween plays, so only the
				// frame animates.
				GameObject treasureImage = commonScreenObject.findChild(tween.gameObject, "TreasureChest").gameObject;
				if(isFound) {
					treasureImage.SetActive(true);
					Animator treasureAnimator = treasureImage.GetComponent<Animator>();
					treasureAnimator.Play("OpeningChest");
				} else {
					treasureImage.SetActive(false);
				}
				commonScreenObject.playTween(tween, true);
			}
			else if(tween.name=="RewardFavor_label") {
				commonScreenObject.playTween(tween, true);
			}
			else if(tween.name=="RewardStarch_label") {
				if(isFound) {
					commonScreenObject.playTween(tween, true);
				}
			}
			else if(tween.name=="Reward_coins") {
                if (isFound) {
					commonScreenObject.playTween(tween, true);
				}
			}
		}
	}
	
	/// <summary>
	/// Gives camera control back and reverses the show animation. The prefab is destroyed after 0.5
	/// s, just after the 0.4 s tweens end.
	/// </summary>
	private void dismissWantedSinnerResultPopup() {
		viewController.enableCamPan();
		viewController.enableCamZoom();
		
		chromaController.endCurrentLoopAnim("");

		GameObject bg = commonScreenObject.findChild(rewardObj, "Result_bg").gameObject;
		commonScreenObject.tweenPosition(bg.GetComponent<TweenPosition>(), new Vector3(0, 0, -200), new Vector3(0, 1200, -200), 0.4f, 0, UITweener.Style.Once);
		
		GameObject resultMask = commonScreenObject.findChild(rewardObj, "Result_mask").gameObject;
		commonScreenObject.tweenAlpha(resultMask.GetComponent<TweenAlpha>(), 0.3f, 0, 0.4f, 0, UITweener.Style.Once);

		// backGameState and revertPause undo the popup state and the pause that were in effect
		// before the popup; updateGameState then applies the result.
		backGameState();
		revertPause(false, true);
		commonScreenObject.destroyPrefabDelay(rewardObj, 0.5f);
		updateGameState();
	}
	
	/// <summary>
	/// Does nothing unless penaltyObj has already been set; in that case it fills the penalty text
	/// into the reward-style labels and slides the panel to the centre.
	/// </summary>
	private void tryShowPenalty(int penaltyFavor, string descString) {
		if(penaltyObj!=null) {
			GameObject penaltyBg = commonScreenObject.findChild(penaltyObj, "Reward_bg").gameObject;
			foreach(UILabel label in penaltyBg.GetComponentsInChildren<UILabel>()) {
				if(label.name=="Reward_title") {
					label.text = gameData.getTextByRefId("penaltyTextHeader");
				}
                else if (label.name == "RewardTitle_shadow") {
                    label.text = gameData.getTextByRefId("penaltyTextHeader");
                }
				else if(label.name=="RewardStarch_title") {
					// The penalty reuses the starch slot to show lost favor, so its title is
					// changed to the favor text.
					label.text = gameData.getTextByRefId("favor");
				}
				else if(label.name=="RewardStarch_label") {
					label.text = "-"+penaltyFavor;
					commonScreenObject.playTween(label.GetComponent<TweenAlpha>(), true);
				}
				else if(label.name=="RewardContinue_label") {
					label.text = gameData.getTextByRefId("continue");
				}
				else if(label.name=="Reward_desc") {
					label.text = descString;
				}
			}
			audioController.playPenaltyAudio();
			chromaController.loopChromaAnim("Penalty", false);
			foreach(UITweener tween in penaltyBg.GetComponentsInChildren<UITweener>()) {
				commonScreenObject.playTween(tween, true);
			}
			
			// Tweens from wherever the panel now sits to the centre at z -200.
			TweenPosition penaltyBgPos = commonScreenObject.findChild(penaltyObj, "Reward_bg").GetComponent<TweenPosition>();
			commonScreenObject.tweenPosition(penaltyBgPos, penaltyBgPos.transform.localPosition, new Vector3(0, 0, -200), 0.4f, 0, UITweener.Style.Once);
		}
	}
	
	/// <summary>
	/// Reverts the pause before backGameState, then fades the mask and moves the panel, and
	/// destroys penaltyObj 1 s later, after the 0.4 s tween.
	/// </summary>
	private void dismissPenalty() {
        revertPause(false, true);
		backGameState();
		
		chromaController.endCurrentLoopAnim("");
		
		// The fade starts from the mask sprite's current alpha, so a fade-in still running when
		// dismissed does not jump.
		TweenAlpha mask = commonScreenObject.findChild(penaltyObj, "Result_mask").GetComponent<TweenAlpha>();
		commonScreenObject.tweenAlpha(mask, mask.GetComponent<UISprite>().alpha, 0, 0.3f, 0, UITweener.Style.Once);
		TweenPosition penaltyBgPos = commonScreenObject.findChild(penaltyObj, "Reward_bg").GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(penaltyBgPos, new Vector3(0, 1200, -200), penaltyBgPos.transform.localPosition, 0.4f, 0, UITweener.Style.Once, null, string.Empty, false);
		commonScreenObject.destroyPrefabDelay(penaltyObj, 1f);
		updateGameState();
	}

	/// <summary>
	/// Sends both the panel and the chest up to y 1500 and destroys rewardObj 1 s later. It expects
	/// the popup from showRewardPopup, which has Reward_bg rather than Result_bg.
	/// </summary>
	private void dismissReward() {
		revertPause(false, true);
		backGameState();
	
		chromaController.endCurrentLoopAnim("");

		TweenAlpha mask = commonScreenObject.findChild(rewardObj, "Result_mask").GetComponent<TweenAlpha>();
		commonScreenObject.tweenAlpha(mask, mask.GetComponent<UISprite>().alpha, 0, 0.3f, 0, UITweener.Style.Once);

		TweenPosition rewardBgPos = commonScreenObject.findChild(rewardObj, "Reward_bg").GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(rewardBgPos, rewardBgPos.transform.localPosition, new Vector3(0, 1500, -200), 0.4f, 0, UITweener.Style.Once);

		TweenPosition rewChestPos = commonScreenObject.findChild(rewardObj, "TreasureChest").GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(rewChestPos, rewChestPos.transform.localPosition, new Vector3(0, 1500, -200), 0.4f, 0, UITweener.Style.Once);

		commonScreenObject.destroyPrefabDelay(rewardObj, 1f);
		updateGameState();
	}
	
	/// <summary>
	/// Only ends the chroma loop and moves the result panel when resultObj exists. It does not
	/// destroy the object or change pause or game state.
	/// </summary>
	private void dismissResult() {
		if(resultObj!=null) {
			chromaController.endCurrentLoopAnim("");
			TweenPosition resultBgPos = commonScreenObject.findChild(resultObj, "Result_bg").GetComponent<TweenPosition>();
			commonScreenObject.tweenPosition(resultBgPos, new Vector3(0, 1200, -200), resultBgPos.transform.localPosition, 0.4f, 0, UITweener.Style.Once, null, string.Empty, false);
		}
	}
	
	/// <summary>
	/// A reward of 0 or less skips the popup and runs the day-end sequence at once. A positive
	/// reward fills resultObj's Reward_bg, and the sequence then waits for dismissDayEndReward.
	/// </summary>
	private void tryShowDayEndReward(int rewardAmt) {
		if(rewardAmt>0) {
			chromaController.loopChromaAnim("Reward", false);
			GameObject resultBg = commonScreenObject.findChild(resultObj, "Reward_bg").gameObject;
			foreach(UILabel label in resultBg.GetComponentsInChildren<UILabel>()) {
				if(label.name=="Reward_title") {
					label.text = gameData.getTextByRefId("dayEndRewardTextHeader");
				}
                else if (label.name == "RewardTitle_shadow") {
                    label.text = gameData.getTextByRefId("dayEndRewardTextHeader");
                }
				else if(label.name=="RewardStarch_label") {
					label.text = rewardAmt.ToString();
				}
				else if(label.name=="RewardContinue_label") {
					label.text = gameData.getTextByRefId("continue");
				}
			}
			foreach(UITweener tween in resultBg.GetComponentsInChildren<UITweener>()) {
				commonScreenObject.playTween(tween, true);
			}
			// Opens the chest model, plays its particle system with its children and plays the
			// chest audio together.
			commonScreenObject.findChild(resultBg, "Reward_model").GetComponent<Animator>().Play("OpeningChest");
			commonScreenObject.findChild(resultBg, "Reward_ChestParticles").GetComponent<ParticleSystem>().Play(true);
			audioController.playChestOpenAudio();
		}
		else {
			doDayEndSequence(0);
		}
	}
	
	/// <summary>
	/// doDayEndSequence(0) runs even when resultObj is null, so the day always continues.
	/// </summary>
	private void dismissDayEndReward() {
		if(resultObj!=null) {
			chromaController.endCurrentLoopAnim("Reward");
			GameObject mask = commonScreenObject.findChild(resultObj, "Result_mask").gameObject;
			commonScreenObject.tweenAlpha(mask.GetComponent<TweenAlpha>(), mask.GetComponent<UISprite>().alpha, 0, 0.3f, 0, UITweener.Style.Once);
			TweenPosition resultBgPos = commonScreenObject.findChild(resultObj, "Reward_bg").GetComponent<TweenPosition>();
			commonScreenObject.tweenPosition(resultBgPos, new Vector3(0, 1200, -200), resultBgPos.transform.localPosition, 0.4f, 0, UITweener.Style.Once, null, string.Empty, false);
		}
		doDayEndSequence(0);
	}

    /// <summary>
    /// Keeps aDayStart in isDayStart, so dismissSinnerEvent knows whether to run the day-start
    /// actions afterwards.
    /// </summary>
    private void showSinnerEvent(bool aDayStart) {
        viewController.disableCamPan();
        viewController.disableCamZoom();
        if (aDayStart) {
            audioController.playWantedSinnerAudio();
        }
        isDayStart = aDayStart;
        // The sinner's room is built or reused before the popup prefab is made.
        makeEventSinnerRoom(player.getEventSinner());
        GameObject sinnerEventObj = commonScreenObject.createPrefab(overHudPanel.gameObject, "SinnerEventObj", "Prefabs/V3/SinnerEventObj", Vector3.zero, Vector3.one, Vector3.zero);
        SinnerEventScript sinnerEventScript = sinnerEventObj.GetComponent<SinnerEventScript>();
        sinnerEventScript.setSinnerEvent();

        // Switches the game into the Popup state and pauses it as a plain (non-auto) pause. With
        // allowUnpause false the resume hint is hidden.
        setGameState(GameState.Popup, false);
        setPause(true, false, false);
    }

    private void dismissSinnerEvent() {
        viewController.enableCamPan();
        viewController.enableCamZoom();

        // Game state and pause are restored only when the popup object is found. updateGameState
        // and the day-start actions run either way.
        Transform sinnerEventObj = commonScreenObject.findChild(overHudPanel.gameObject, "SinnerEventObj");
        if (sinnerEventObj != null) {
            sinnerEventObj.GetComponent<SinnerEventScript>().dismissSinnerEvent();
            backGameState();
            revertPause(false, true);
        }
        updateGameState();

        if (isDayStart) {
            doDayStartActions();
        }
    }

	/// <summary>
	/// GameObject.Find finds only active objects, so an existing active room is reused and
	/// otherwise a new one is made at (500, 500, 0) with no parent.
	/// </summary>
	public void makeEventSinnerRoom(SinnerV3 eventSinner) {
		GameObject sinnerObj = GameObject.Find("EventSinnerRoom");
		if(sinnerObj==null) {
			sinnerObj = commonScreenObject.createPrefab(null, "EventSinnerRoom", "Prefabs/SinnerRoom", new Vector3(500, 500, 0), Vector3.one, Vector3.zero);
		}
		CharacterController sinnerController = sinnerObj.GetComponentInChildren<CharacterController>();
		sinnerController.setReferenceAbsolute(eventSinner); 
	}

	/// <summary>
	/// Finishes the sinner event on the player, removes the event room and then refreshes the deity
	/// stats, in that order.
	/// </summary>
	public void finishSinnerEvent() {
		player.finishSinnerEvent(true);

		destroyEventSinnerRoom();
		pantheonRootScript.updateAllDeityStats();
	}
	
	public void destroyEventSinnerRoom() {
		GameObject sinnerObj = GameObject.Find("EventSinnerRoom");
		if(sinnerObj!=null) {
			commonScreenObject.destroyPrefabImmediate(sinnerObj);
		}
	}
	
	public void addV3EventScroll(string aText) {
		eventRootScript.addV3EventScroll(turns, aText);
	}
	
	// All timer/speed related functions
	void setSpeed(int aSpeed) {
		CommonAPI.debug("setSpeed "+aSpeed);
		if(aSpeed>0) {
			paused = false;
			speed = aSpeed;
			eventRootScript.addV3EventScroll(turns, "Game is played at "+speed+"X speed");
			commonScreenObject.findChild(this.gameObject, "Field_bg/PauseBorder").gameObject.SetActive(false);
			pauseAnimationAndParticle(paused);
		} else { //pause
			// Saves the previous paused value before pausing, so revertPause can return to it.
			prevPausedState = paused;
			paused = true;
			eventRootScript.addV3EventScroll(turns, "Game is paused");
			GameObject pausedBorder = commonScreenObject.findChild(this.gameObject, "Field_bg/PauseBorder").gameObject;
			pausedBorder.SetActive(true);
			UILabel pausedTxt = commonScreenObject.findChild(pausedBorder, "Paused_text").GetComponent<UILabel>();
			pausedTxt.text = CommonAPI.toUpper(gameData.getTextByRefId("pauseText"));
			
			// Shows the key bound to shortcutPause in the resume hint. This path always shows the
			// hint, while setPause shows it only when allowUnpause is true.
			string keyText = CommonAPI.formatKeycodeName(keyBindings["shortcutPause"].ToString());
			
			UILabel resumeTxt = commonScreenObject.findChild(pausedBorder, "Paused_text1").GetComponent<UILabel>();
			resumeTxt.text = CommonAPI.toUpper(gameData.getTextByRefIdWithDynText("pauseResumeText","[keyName]",keyText));
            resumeTxt.gameObject.SetActive(true);
			pauseAnimationAndParticle(paused);
		}
		// Each path then refreshes the button sprites, the station auras and the game state.
		updateControlDisplay();
		fieldRootScript.updateAllStationAura(paused);
		updateGameState();
	}
	
	public int getSpeed() {
		return speed;
	}
	
	public bool isPaused() {
		return paused;
	}
	
	/// <summary>
	/// An auto-pause is ignored whenever the autoPause setting is non-zero. overrideStateChange
	/// defaults to true, so the visuals refresh even when the value does not change.
	/// </summary>
	public void setPause(bool aPause, bool isAutoPause = false, bool allowUnpause = false, bool overrideStateChange=true) {
		if(isAutoPause) {
			int autoPauseSetting = gameData.getSettingsByPlayerPrefName("autoPause").getAssignedInt();
			if(autoPauseSetting!=0) {
				return;
			}
		}
		CommonAPI.debug("setPause "+aPause);
		bool pauseChanged = paused!=aPause;
		// prevPausedState is overwritten on every call that gets this far. Calling setPause(true)
		// twice in a row leaves it true, so a later revertPause keeps the game paused.
		prevPausedState = paused;
		paused = aPause;
		if(pauseChanged || overrideStateChange) {
			pauseAnimationAndParticle(paused);
			GameObject pausedBorder = commonScreenObject.findChild(this.gameObject, "Field_bg/PauseBorder").gameObject;
			pausedBorder.SetActive(aPause);
			if(aPause) {
				UILabel pausedTxt = commonScreenObject.findChild(pausedBorder, "Paused_text").GetComponent<UILabel>();
				pausedTxt.text = CommonAPI.toUpper(gameData.getTextByRefId("pauseText"));
				
				string keyText = CommonAPI.formatKeycodeName(keyBindings["shortcutPause"].ToString());
				
				UILabel resumeTxt = commonScreenObject.findChild(pausedBorder, "Paused_text1").GetComponent<UILabel>();
				resumeTxt.text = CommonAPI.toUpper(gameData.getTextByRefIdWithDynText("pauseResumeText","[keyName]",keyText));
                resumeTxt.gameObject.SetActive(allowUnpause);
			}
			updateControlDisplay();
			fieldRootScript.updateAllStationAura(paused);
		}
		updateGameState();
	}

	/// <summary>
	/// Restores paused from prevPausedState without changing prevPausedState, so repeated calls
	/// give the same result. The animations, border and buttons are always refreshed.
	/// </summary>
	public void revertPause(bool isAutoPause, bool allowUnpause) {
		if(isAutoPause) {
			// An auto-revert obeys the same autoPause setting as setPause, so a skipped pause is
			// not undone either.
			int autoPauseSetting = gameData.getSettingsByPlayerPrefName("autoPause").getAssignedInt();
			if(autoPauseSetting!=0) {
				return;
			}
		}
		paused = prevPausedState;
		pauseAnimationAndParticle(paused);
		GameObject pausedBorder = commonScreenObject.findChild(this.gameObject, "Field_bg/PauseBorder").gameObject;
		pausedBorder.SetActive(paused);
		if(paused) {
			UILabel pausedTxt = commonScreenObject.findChild(pausedBorder, "Paused_text").GetComponent<UILabel>();
			pausedTxt.text = CommonAPI.toUpper(gameData.getTextByRefId("pauseText"));
			
			string keyText = CommonAPI.formatKeycodeName(keyBindings["shortcutPause"].ToString());
			
			UILabel resumeTxt = commonScreenObject.findChild(pausedBorder, "Paused_text1").GetComponent<UILabel>();
			resumeTxt.text = CommonAPI.toUpper(gameData.getTextByRefIdWithDynText("pauseResumeText","[keyName]",keyText));
            resumeTxt.gameObject.SetActive(allowUnpause);
		}
		updateControlDisplay();
		fieldRootScript.updateAllStationAura(paused);
		updateGameState();
	}
	
	/// <summary>
	/// Pauses or resumes every field animation and particle system in step with the paused flag.
	/// </summary>
	private void pauseAnimationAndParticle(bool isPaused) {
		if(isPaused) {
			fieldRootScript.pauseAllAnimation();
			fieldRootScript.pauseAllParticleSystem();
		} else {
			fieldRootScript.unpauseAllAnimation();
			fieldRootScript.unpauseAllParticleSystem();
		}
	}
	
	/// <summary>
	/// At most one button is marked active. When paused, only Pause is highlighted. Otherwise the
	/// Play button that matches speed 1, 2 or 4 is highlighted; with speed 2, Button_Play2 gets
	/// hud-timerplay2active. Any other speed highlights none.
	/// </summary>
	private void updateControlDisplay() {
		GameObject controlPanel = commonScreenObject.findChild(eventRootScript.gameObject, "Timer_root/Timer_panel/TimeControl_root").gameObject;
		foreach(UIButton button in controlPanel.GetComponentsInChildren<UIButton>()) {
			if(button.name=="Button_Pause") {
				if(paused) {
					button.normalSprite = "hud-timerpauseactive";
				} else {
					button.normalSprite = "hud-timerpause";
				}
			}
			else if(button.name=="Button_Play") {
				if(!paused && speed==1) {
					button.normalSprite = "hud-timerplayactive";
				} else {
					button.normalSprite = "hud-timerplay";
				}
			}
			else if(button.name=="Button_Play2") {
				if(!paused && speed==2) {
					button.normalSprite = "hud-timerplay2active";
				} else {
					button.normalSprite = "hud-timerplay2";
				}
			}
			else if(button.name=="Button_Play4") {
				if(!paused && speed==4) {
					button.normalSprite = "hud-timerplay4active";
				} else {
					button.normalSprite = "hud-timerplay4";
				}
			}
		}
	}
}
