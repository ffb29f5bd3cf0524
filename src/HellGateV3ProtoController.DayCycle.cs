/*
 * Runs the end-of-day and start-of-day flow as two step counters: doDayEndSequence moves through
 * the result screen, the day-end reward and stage-end handling, and doDayStartActions moves
 * through the level intro, cutscenes, starch shop, shop unlocks, tutorials, logo rewards, sinner
 * events and autosave before play resumes. Each call does one step and advances its counter, then
 * either calls itself again at once to skip ahead or returns after opening something else, leaving
 * the next step to whoever calls it again. doStageEndActions sits between the two and hands
 * control back to doDayEndSequence. The result screen counts its stat animations in
 * resultStartCount and resultEndCount so its buttons appear only after every count-up ends.
 * Game-over, game-end and credits screens are also built here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class HellGateV3ProtoController : MonoBehaviour {

    /// <summary>
    /// Uses stageEndSequence as its own step counter. Step 0 shows the stage-end cutscene queue;
    /// any later value picks what follows the stage: the next stage, else the level's showdown,
    /// else the next level. For example, a first call at 0 plays the cutscene and leaves the
    /// counter at 1, so the next call reaches the default branch.
    /// </summary>
    private void doStageEndActions() {
        CommonAPI.debug("doStageEndActions " + stageEndSequence);
        // A negative counter skips all stage-end handling and goes straight back to the day-end
        // sequence.
        if (stageEndSequence < 0) {
            doDayEndSequence();
            return;
        }
        StageV3 stage = player.getCurrentStage();
        switch (stageEndSequence) {
            case 0:
                // Advanced before the cutscene starts, so the call made after the cutscene lands
                // in the default branch and not here again.
                stageEndSequence++;
                queueCutscene(stage.getEndCutsceneRefId());
                showCutsceneQueue("STAGE_END", true);
                break;
            default:
                string nextStageRefId = stage.getNextStageRefId();
                // An empty next-stage id means this stage is the last one in its level, so the
                // level-level choice below is made instead.
                if (nextStageRefId != string.Empty) {
                    StageV3 nextStage = gameData.getStageByRefId(nextStageRefId);                    
                    // Only when the lookup returns a stage with a non-empty id is the player moved
                    // to it and the day-end sequence resumed.
                    if (nextStage.getStageRefId() != string.Empty) {
                        CommonAPI.debug("SET NEXT STAGE " + nextStage.getStageRefId());
                        setPlayerStage(nextStage, true);
                        doDayEndSequence();
                    }
                } else {
                    LevelV3 level = player.getCurrentLevel();
                    string showdownRefId = level.getShowdownRefId();
                    // A showdown replaces the normal flow: this branch does not call
                    // doDayEndSequence, so the day does not end here.
                    if (showdownRefId != string.Empty) {
                        startShowdown(showdownRefId);
                    } else {
                        // When called from step 2 of doDayEndSequence, dayEndSequence is already
                        // 3, so the doDayEndSequence call after this reaches its default branch
                        // and starts a new day.
                        startNextLevel();
                        doDayEndSequence();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Posts the completion message using the finished level's index, then looks up the level with
    /// the next index in the same campaign set. For example, finishing level 3 posts "Level 3
    /// completed!" and asks for index 4. If the lookup returns a level with an empty id, the
    /// player's level stays unchanged.
    /// </summary>
    private void startNextLevel() {
        LevelV3 prevLevel = player.getCurrentLevel();
        eventRootScript.addV3EventScroll(turns, "Level " + prevLevel.getLevelIndex() + " completed!");
        LevelV3 nextLevel = gameData.getLevelBySetLevel(prevLevel.getCampaignSet(), prevLevel.getLevelIndex() + 1);
        if (nextLevel.getLevelRefId() != string.Empty) {
            setPlayerLevel(nextLevel, true);
        }
    }

    public void showGameOver() {
        // Stops the music and starts the game-over audio and lighting loop before the panel is
        // built.
        audioController.fadeoutBGM(0f);
        audioController.playGameOverAudio();
        chromaController.loopChromaAnim("Penalty", false);
        // The panel is created under overHudPanel. All later lookups search inside this new
        // object.
        GameObject gameOverObj = commonScreenObject.createPrefab(overHudPanel.gameObject, "Panel_GameOver", "Prefabs/DemoEnd/Panel_GameOver");
        Light backlight = GameObject.Find("Directional light").GetComponent<Light>();
        // Tilts the scene's directional light to 80 degrees about X while the game-over panel is
        // shown.
        backlight.transform.localRotation = Quaternion.Euler(new Vector3(80f, 0f, 0f));
        CharacterModelScript[] cModels = gameOverObj.GetComponentsInChildren<CharacterModelScript>();
        foreach (CharacterModelScript cModel in cModels) {
            // Only child models named "PotatoModel" are changed; any other model keeps the setup
            // it has in the prefab.
            switch (cModel.name) {
                case "PotatoModel":
                    RuntimeAnimatorController spudGameOverAnim = Resources.Load("AnimatorController/GameOverAnim") as RuntimeAnimatorController;
                    // Sets the model with cutscene model "70501" and the loaded animator, then
                    // plays the sad animation and moves one arm group to a fixed local position.
                    cModel.setModel(cModel.name, gameData.getCutsceneModelByRefId("70501"), spudGameOverAnim, null, null, null, "OTHER", 1);
                    cModel.doAnim(ModelAnim.sad);
                    commonScreenObject.findChild(cModel.gameObject, "Spud_Normal/Arm_L_Group_Normal").localPosition = new Vector3(-0.15f, -1.95f, 0.95f);
                    break;
            }
        }
        commonScreenObject.findChild(gameOverObj, "GameOverLoad_button/Button_label").GetComponent<UILabel>().text = gameData.getTextByRefId("loadAutoText");
        commonScreenObject.findChild(gameOverObj, "GameOverStartMenu_button/Button_label").GetComponent<UILabel>().text = gameData.getTextByRefId("backToMenuText");
        // Called on every widget in the new panel so anchored layout is recomputed after the
        // labels above change text.
        UIWidget[] widgets = gameOverObj.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets) {
            widget.UpdateAnchors();
        }
    }

    public void showGameEnd() {
        chromaController.loopChromaAnim("ShowdownFire", false);
        // Cleared each time the panel is shown, so a click from an earlier showing does not count.
        gameEndClicked = false;
        CommonAPI.debug("SHOW GAME END");
        GameObject gameEndObj = commonScreenObject.createPrefab(overHudPanel.gameObject, "Panel_GameEnd", "Prefabs/DemoEnd/Panel_GameEnd");
        commonScreenObject.findChild(gameEndObj, "Chara_texture/GameEnd_label").GetComponent<UILabel>().text = gameData.getTextByRefId("gameEndText");
        // Refreshes anchors for the same reason as on the game-over panel: the label text was just
        // set.
        UIWidget[] widgets = gameEndObj.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets) {
            widget.UpdateAnchors();
        }
    }

    public void showGameCredits(bool isVeggilAlive) {
        chromaController.loopChromaAnim("Showdown", false);
        // A leftover "CameraTargetDialogue" object is removed at once if one exists, before the
        // credits start.
        GameObject cameraTargetDialogue = GameObject.Find("CameraTargetDialogue");
        if (cameraTargetDialogue != null) {
            commonScreenObject.destroyPrefabImmediate(cameraTargetDialogue);
        }
        CommonAPI.debug("SHOW GAME CREDITS");
        audioController.changeBGMBySet("credits", "hpwth_mainmenu_03_v01", string.Empty);
        // The isVeggilAlive flag is passed on unchanged; this method does not read it.
        viewController.showCredits(isVeggilAlive);
    }

    /// <summary>
    /// Driven by dayEndSequence: 0 shows the result screen, 1 dismisses it and tries the day-end
    /// reward, 2 removes the result object and runs the stage-end actions, and any higher value
    /// starts a new day. Each step except the last advances the counter first, so the next call
    /// moves on. starchReward is read only in step 1, and the calls from doStageEndActions use the
    /// default of 0.
    /// </summary>
    private void doDayEndSequence(int starchReward = 0) {
        // Camera pan and zoom are turned off on every step. Only the final branch of
        // doDayStartActions turns them back on.
        viewController.disableCamPan();
        viewController.disableCamZoom();
        CommonAPI.debug("doDayEndSequence " + dayEndSequence);
        switch (dayEndSequence) {
            case 0:
                dayEndSequence++;
                showResult();               
                break;
            case 1:
                dayEndSequence++;
                dismissResult();
                tryShowDayEndReward(starchReward);
                break;
            case 2:
                dayEndSequence++;
                if (resultObj != null) {
                    // The object is destroyed half a second later, but the field is cleared at
                    // once, so later null checks already see no result screen.
                    commonScreenObject.destroyPrefabDelay(resultObj, 0.5f);
                    resultObj = null;
                }
                doStageEndActions();
                break;
            default:
                startNewDay();
                break;
        }
    }

    public void showLevelIntro() {
        // Runs the intro as a coroutine because it waits between its fade-in and fade-out phases.
        StartCoroutine(doLevelIntro());
    }

    /// <summary>
    /// Lays the level title out one character per child label, centres the row, animates the
    /// characters in, holds, fades them out, and then continues the day-start sequence at whatever
    /// step dayStartSequence holds. The intro prefab is destroyed half a second after that call.
    /// </summary>
    private IEnumerator doLevelIntro() {
        GameObject levelIntro = commonScreenObject.createPrefab(overHudPanel.gameObject, "LevelIntro", "Prefabs/V3/LevelIntro");
        Transform textRoot = commonScreenObject.findChild(levelIntro, "LevelIntro_textRoot");
        int levelIndex = player.getCurrentLevel().getLevelIndex();
        // The text id pads the level index to two digits: level 7 reads "circleTitle07" and level
        // 12 reads "circleTitle12".
        string introTextRaw = gameData.getTextByRefId("circleTitle" + (levelIndex < 10 ? "0" : string.Empty) + levelIndex);
        char[] introText = introTextRaw.ToCharArray();
        float xOffset = 0;
        int markerIndex = 0;
        // Each child label gets one character. Children beyond the text length are hidden, and
        // characters beyond the child count are dropped. markerIndex keeps the position of the
        // last ':'. With no colon it stays 0, so every character after the first counts as past
        // the marker.
        for (int a = 0; a < textRoot.childCount; a++) {
            if (a >= introText.Length) {
                textRoot.GetChild(a).gameObject.SetActive(false);
                continue;
            }
            UILabel thisLabel = textRoot.GetChild(a).GetComponent<UILabel>();
            thisLabel.text = introText[a].ToString();
            if (introText[a] == ':') {
                markerIndex = a;
            }
            // Labels are placed left to right at the running sum of earlier widths, so xOffset
            // ends as the total width of the row.
            thisLabel.transform.localPosition = new Vector3(xOffset, 0f, 0f);
            xOffset += thisLabel.width;
        }
        // Moving the root left by half the total width centres the row. For example, a width of
        // 400 puts the root at -200.
        textRoot.transform.localPosition = new Vector3(-xOffset/2f, 0f, 0f);
        int count = 0;
        // Stops at the first hidden child; hidden children only follow the visible ones. Spaces
        // are skipped without advancing count, so they add no gap to the stagger.
        for (int a = 0; a < textRoot.childCount; a++) {
            if (!textRoot.GetChild(a).gameObject.activeSelf) {
                break;
            }
            UILabel thisLabel = textRoot.GetChild(a).GetComponent<UILabel>();
            if (thisLabel.text == " ") {
                continue;
            }
            // Characters after the marker shrink from ten times size while fading in, with an
            // extra second of delay. Those up to and including the marker only fade. For example,
            // with count 4 the delay is 1.5 s after the marker and 0.5 s before it.
            if (a > markerIndex) {
                TweenScale thisTweenScale = textRoot.GetChild(a).GetComponent<TweenScale>();
                commonScreenObject.tweenScale(thisTweenScale, new Vector3(10f, 10f, 10f), Vector3.one, 0.5f, 0.125f * count + 1f, UITweener.Style.Once, null);
                TweenAlpha thisTweenAlpha = textRoot.GetChild(a).GetComponent<TweenAlpha>();
                commonScreenObject.tweenAlpha(thisTweenAlpha, 0f, 1f, 0.5f, 0.125f * count + 1f, UITweener.Style.Once, null);
            } else {
                TweenAlpha thisTweenAlpha = textRoot.GetChild(a).GetComponent<TweenAlpha>();
                commonScreenObject.tweenAlpha(thisTweenAlpha, 0f, 1f, 0.5f, 0.125f * count, UITweener.Style.Once, null);
            }
            count++;
        }
        // The hold covers the staggered fade-in plus a pause. With 10 visible non-space characters
        // it waits 0.125*10 + 0.5 + 2.5 = 4.25 s.
        yield return new WaitForSeconds(0.125f * count + 0.5f + 2.5f);
        count = 0;
        // The fade-out uses the same skipping rules and stagger but without the extra second, so
        // characters leave in order.
        for (int a = 0; a < textRoot.childCount; a++) {
            if (!textRoot.GetChild(a).gameObject.activeSelf) {
                break; }
            UILabel thisLabel = textRoot.GetChild(a).GetComponent<UILabel>();
            if (thisLabel.text == " ") {
                continue;
            }
            TweenAlpha thisTweenAlpha = textRoot.GetChild(a).GetComponent<TweenAlpha>();
            commonScreenObject.tweenAlpha(thisTweenAlpha, 1f, 0f, 0.5f, 0.125f * count, UITweener.Style.Once, null);
            count++;
        }
        // Waits until the last character finishes fading, for example 1.75 s for 10 characters,
        // before the day-start sequence continues.
        yield return new WaitForSeconds(0.125f * count + 0.5f);
        doDayStartActions();
        commonScreenObject.destroyPrefabDelay(levelIntro, 0.5f);
    }

    /// <summary>
    /// Switches to the Result state and pauses, then builds the daily report. It fills the counters
    /// and the main-objective line, turns favor into starch, and chooses the stamp and which
    /// buttons to allow from the objective's outcome. The buttons are applied later by
    /// showResultButtons once the stat animations end.
    /// </summary>
    private void showResult() {
        CommonAPI.debug("showResult " + getGameState());
        infoRootScript.closeInfoWindow();
        setGameState(GameState.Result, true);
        setPause(true, false, false, true);
        updateGameState();
        resultObj = commonScreenObject.createPrefab(overHudPanel.gameObject, "ResultObj", "Prefabs/V3/ResultObj");
        UILabel[] dailyReportTitles = commonScreenObject.findChild(resultObj, "Result_bg/Result_title").GetComponentsInChildren<UILabel>();
        foreach (UILabel label in dailyReportTitles) {
            label.text = CommonAPI.toUpper(gameData.getTextByRefId("dailyReportUI001"));
        }        
        commonScreenObject.findChild(resultObj, "Result_bg/Result_dayLabel").GetComponent<UILabel>().text = gameData.getTextByRefIdWithDynText("dailyReportUI002", "[dayNum]", player.getCurrentCycle().ToString());

        UIButton continueObjectiveButton = commonScreenObject.findChild(resultObj, "Result_bg/ResultCompleteObjective_button").GetComponent<UIButton>();
        UIButton continueButton = commonScreenObject.findChild(resultObj, "Result_bg/ResultContinue_button").GetComponent<UIButton>();
        UIButton mainMenuButton = commonScreenObject.findChild(resultObj, "Result_bg/ResultMainMenu_button").GetComponent<UIButton>();

        ObjectiveV3 objective = player.getMainObjective();
        UILabel mainObjTitle = commonScreenObject.findChild(resultObj, "Result_bg/ResultMainObj_title").GetComponent<UILabel>();
        mainObjTitle.text = gameData.getTextByRefId("dailyReportUI003");
        UILabel mainObjLabel = commonScreenObject.findChild(mainObjTitle.gameObject, "ResultMainObj_bg/ResultMainObj_label").GetComponent<UILabel>();
        UILabel mainObjCountdown = commonScreenObject.findChild(mainObjTitle.gameObject, "ResultMainObj_bg/ResultMainObj_countdown").GetComponent<UILabel>();
        mainObjLabel.text = objective.getObjectiveName();                            
        // Shows one day fewer than getTimeLeft(), which is read before passTimeOnMainObjective
        // runs below. For example, 3 days left displays 2.
        mainObjCountdown.text = gameData.getTextByRefIdWithDynText("dailyReportUI004", "[daysLeft]", (objective.getTimeLeft() - 1).ToString());

        // Reset before any animateStat starts, so showResultButtons waits for exactly the five
        // animations started below. StartCoroutine runs each one up to its first yield at once, so
        // every increment of resultStartCount happens before the waiting loop first checks.
        resultStartCount = 0;
        resultEndCount = 0;
        GameObject statRoot = commonScreenObject.findChild(resultObj, "Result_bg/ResultStats_root").gameObject;
        showStat(commonScreenObject.findChild(statRoot, "StatSinners_bg").gameObject, gameData.getTextByRefId("dailyReportUI005"), player.getDayStat("SORTED"));
        showStat(commonScreenObject.findChild(statRoot, "StatDishes_bg").gameObject, gameData.getTextByRefId("dailyReportUI006"), player.getDayStat("DISH"));
        showStat(commonScreenObject.findChild(statRoot, "StatOrders_bg").gameObject, gameData.getTextByRefId("dailyReportUI007"), player.getDayStat("ORDER"));
        
        int favorEarned = player.getDayStat("FAVOR_EARNED");
        // Starch is a tenth of the day's favor, rounded down: 57 favor gives 5 starch and 9 gives
        // 0. The starch is added to the player here, before the label counts up to it.
        int starchGain = Mathf.FloorToInt(favorEarned/10f);
        player.addStarch(starchGain);
        commonScreenObject.findChild(statRoot, "StatFavor_title").GetComponent<UILabel>().text = gameData.getTextByRefId("dailyReportUI008");
        StartCoroutine(animateStat(commonScreenObject.findChild(statRoot, "StatFavor_title/StatFavor_label").GetComponent<UILabel>(), favorEarned));
        commonScreenObject.findChild(statRoot, "StatStarch_title").GetComponent<UILabel>().text = gameData.getTextByRefId("dailyReportUI009");
        StartCoroutine(animateStat(commonScreenObject.findChild(statRoot, "StatStarch_title/StatStarch_label").GetComponent<UILabel>(), starchGain, "+"));

        UISprite stamp = commonScreenObject.findChild(resultObj, "Result_bg/Complete_stamp").GetComponent<UISprite>();
        bool enableComplete = true;
        bool enableContinue = false;
        bool enableMenu = false;
        // Both action buttons start disabled and the menu button hidden. Their final state is
        // applied only after the animations end.
        continueObjectiveButton.isEnabled = false;
        continueButton.isEnabled = false;
        mainMenuButton.gameObject.SetActive(false);
        audioController.fadeoutBGM(0f);        
        // With an empty objective id, no time passes on the objective and no stamp is shown.
        // The complete-objective button stays on and the others stay off.
        if (objective.getObjectiveRefId() != string.Empty) {
            // The returned flag decides the failure outcome. Without it, an incomplete objective
            // ends the game; with it, the continue button is offered instead.
            bool hasinsurance = player.passTimeOnMainObjective();
            // This label may be replaced in showResultButtons when the complete-objective button
            // is not offered.
            continueButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("dailyReportUI010");
            // Outcomes: not complete without the flag gives game over with only the menu button;
            // not complete with the flag gives only continue. Complete without the flag gives only
            // the complete button; complete with the flag gives both.
            if (!game.checkObjectiveComplete(objective)) {
                enableComplete = false;
                if (!hasinsurance) {
                    // Game over is set here, during the result screen. The menu button shown later
                    // is the way out.
                    setGameState(GameState.GameOver, true);
                    stamp.spriteName = "dayend-gameover";
                    UILabel stampLabel = stamp.GetComponentInChildren<UILabel>();
                    stampLabel.text = CommonAPI.toUpper(gameData.getTextByRefId("gameOver"));
                    stampLabel.color = CommonAPI.hexToColor("C0C0C0FF");
                    chromaController.loopChromaAnim("Penalty", false);
                    audioController.playObjectiveGameOverAudio();
                    commonScreenObject.playTween(stamp.GetComponent<TweenAlpha>());
                    commonScreenObject.playTween(stamp.GetComponent<TweenScale>());
                    enableContinue = false;
                    enableMenu = true;
                } else {
                    // No stamp is shown on this path: it is made fully transparent instead of
                    // being given a sprite.
                    stamp.alpha = 0f;
                    audioController.playStageEndAudio();
                    enableContinue = true;
                }
            } else {
                enableComplete = true;
                stamp.spriteName = "dayend-complete";
                stamp.GetComponentInChildren<UILabel>().text = CommonAPI.toUpper(gameData.getTextByRefId("complete"));
                chromaController.loopChromaAnim("Fanfare", false);
                commonScreenObject.playTween(stamp.GetComponent<TweenAlpha>());
                commonScreenObject.playTween(stamp.GetComponent<TweenScale>());
                continueObjectiveButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("dailyReportUI011");
                audioController.playObjectiveCompleteAudio();
                // With no flag, the reward sprite is hidden and the label is widened and centred,
                // and the continue button stays disabled.
                if (!hasinsurance) {
                    commonScreenObject.findChild(continueObjectiveButton.gameObject, "CompleteObjective_reward").GetComponent<UISprite>().alpha = 0f;
                    UILabel completeLabel = commonScreenObject.findChild(continueObjectiveButton.gameObject, "CompleteObjective_label").GetComponent<UILabel>();
                    completeLabel.width = 200;
                    completeLabel.transform.localPosition = new Vector3(0f, completeLabel.transform.localPosition.y, completeLabel.transform.localPosition.z);
                    enableContinue = false;
                } else {
                    enableContinue = true;
                }  
            }
        } 
        // Passes the computed flags to the coroutine together with the three buttons it will lay
        // out.
        StartCoroutine(showResultButtons(enableContinue, enableComplete, enableMenu, continueButton, continueObjectiveButton, mainMenuButton));
    }

    /// <summary>
    /// Polls every 0.1 s until every started stat animation has finished, then lays out and enables
    /// the buttons. When the complete button is off, the continue button is centred and relabelled
    /// at font size 40. When continue is off, the complete button is centred. In the game-over case
    /// both are centred and disabled, and the menu button is shown.
    /// </summary>
    public IEnumerator showResultButtons(bool showContinue, bool showComplete, bool showMenu, UIButton continueButton, UIButton completeButton, UIButton menuButton) {
        while (resultEndCount < resultStartCount) {            
            yield return new WaitForSeconds(0.1f);
        }

        if (!showComplete) {
            continueButton.transform.localPosition = new Vector3(0f, continueButton.transform.localPosition.y, continueButton.transform.localPosition.z);
            UILabel continueLabel = continueButton.GetComponentInChildren<UILabel>();
            continueLabel.text = gameData.getTextByRefId("dailyReportUI012");
            continueLabel.fontSize = 40;
        }
        if (!showContinue) {
            completeButton.transform.localPosition = new Vector3(0f, completeButton.transform.localPosition.y, completeButton.transform.localPosition.z);
        }
        completeButton.isEnabled = showComplete;
        continueButton.isEnabled = showContinue;        
        if (showMenu) {
            menuButton.gameObject.SetActive(true);
            menuButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("continue");
        }
    }

    /// <summary>
    /// Sets the stat's title at once and animates its number, counting the animation toward the
    /// result-screen total.
    /// </summary>
    private void showStat(GameObject statBg, string statName, int finalAmt) {
        UILabel statTitle = commonScreenObject.findChild(statBg, "Stat_title").GetComponent<UILabel>();
        statTitle.text = statName;
        UILabel statLabel = commonScreenObject.findChild(statBg, "Stat_label").GetComponent<UILabel>();
        StartCoroutine(animateStat(statLabel, finalAmt));
    }

    /// <summary>
    /// Counts toward resultStartCount on start and resultEndCount on finish, which is what
    /// showResultButtons waits on. After a 1.4 s pause the label climbs in steps of a tenth of the
    /// final value, 0.01 s apart. For example, 57 shows 6, 11, 17 and so on. It then shows the
    /// exact value and plays the label's scale tween.
    /// </summary>
    public IEnumerator animateStat(UILabel statLabel, int finalAmt, string preamble = "") {
        float statDisp = 0f;
        statLabel.text = "0";
        resultStartCount++;
        yield return new WaitForSeconds(1.4f);
        while (statDisp < 1f) {
            statLabel.text = preamble + Mathf.RoundToInt(Mathf.Lerp(0f, finalAmt, statDisp));
            statDisp += 0.1f;
            yield return new WaitForSeconds(0.01f);
        }
        // The end count is raised before the final text is set. Both happen in the same frame, so
        // the buttons cannot appear in between.
        resultEndCount++;
        statLabel.text = preamble + finalAmt;
        commonScreenObject.playTween(statLabel.GetComponent<TweenScale>());
    }

    public void startNewDay() {
        // Restarting the counter at 0 makes the call below begin the whole day-start sequence from
        // its first step.
        dayStartSequence = 0;
        hudTimerController.setStageTimer();
        doDayStartActions();
    }

    /// <summary>
    /// Driven by dayStartSequence. Most steps advance the counter first and then either call this
    /// method again to move on at once, or return after opening a transition, cutscene queue, shop,
    /// tutorial, popup, logo reward or sinner event that leaves the next call to other code. Steps
    /// run in this order: level intro, day-start cutscenes, starch shop, day reset with quest
    /// cutscenes, shop unlocks, stage tutorials, logo rewards, the new day with a possible sinner
    /// event, autosave, then resuming play.
    /// </summary>
    public void doDayStartActions() {
        CommonAPI.debug("doDayStartActions " + dayStartSequence);
        viewController.disableCamPan();
        viewController.disableCamZoom();
        switch (dayStartSequence) {
            case 0:
                dayStartSequence++;
                // The intro plays only on the first stage of a level other than level 1, and only
                // while the main objective still has its full time. Otherwise the step is skipped
                // at once.
                if (player.getCurrentStage().getStageLevel() == 1 && player.getCurrentLevel().getLevelIndex() != 1 && player.getMainObjective().getTimeLeft() == player.getMainObjective().getObjectiveTimeLimit()) {
                    viewController.showScreenTransition("LEVELINTRO", "Images/masking/cutscene-masking", false, 0f, string.Empty);
                } else {
                    doDayStartActions();
                }
                break;
            case 1:
                dayStartSequence++;
                // Uses the same condition as step 0 to choose the second argument passed to
                // showCutsceneQueue.
                if (player.getCurrentStage().getStageLevel() == 1 && player.getCurrentLevel().getLevelIndex() != 1 && player.getMainObjective().getTimeLeft() == player.getMainObjective().getObjectiveTimeLimit()) {
                    showCutsceneQueue("DAY_START", false);
                } else {
                    showCutsceneQueue("DAY_START", true);
                }                
                break;
            case 2:
                dayStartSequence++;
                // The shop opens only when the player meets the STARCHSHOP_UNLOCK level. Otherwise
                // the step is skipped.
                if (player.checkLevel(gameData.getIntConstantByRefID("STARCHSHOP_UNLOCK"))) {
                    audioController.changeBGMBySet("starchShop", "hpwth_starchShop_v01", string.Empty);
                    viewController.showScreenTransition("STARCH_SHOP_IN", "Images/masking/starchshop-masking", false, 0f, string.Empty);
                    chromaController.loopChromaAnim("StarchShop", false);
                    setGameState(GameState.StarchShop, false);
                    setPause(true, false, false, true);
                    updateGameState();
                }  else {
                    doDayStartActions();
                }   
                break;
            case 3:
                dayStartSequence++;
                chromaController.endCurrentLoopAnim("StarchShop");
                // Backs out only when the shop state is still current, so a day without the shop
                // does not pop some other state.
                if (getGameState() == GameState.StarchShop) {
                    backGameState();
                }
                player.setCycleTime(0);
                passTime(0, true);
                pantheonRootScript.clearCurrentDeityOrders();
                // Each id returned by the deity-list update is added to the cutscene queue and
                // shown together with the day-start cutscenes.
                List<string> questAdditions = pantheonRootScript.updateDeityList();
                eventRootScript.updateV3EventTop(0, getGameState().ToString());
                if (questAdditions.Count > 0) {
                    foreach (string evt in questAdditions) {
                        cutsceneQueue.Enqueue(evt);
                    }
                }
                showCutsceneQueue("DAY_START", true);
                break;
            case 4:
                dayStartSequence++;
                // Shop unlocks are checked on the first stage of a level at full objective time,
                // or on the stage whose id matches FAVORSHOP_UNLOCK. Only stations and facilities
                // the player does not yet have are added. The unlocked notice depends on
                // hasNewShopItems, and this step always moves on at once.
                if ((player.getCurrentStage().getStageLevel() == 1 && player.getMainObjective().getTimeLeft() == player.getMainObjective().getObjectiveTimeLimit()) || player.getCurrentStage().getStageRefId() == gameData.getConstantByRefID("FAVORSHOP_UNLOCK")) {
                    List<string> stationRefIdList = player.getCurrentLevel().getShopStationList();
                    List<string> facilityRefIdList = player.getCurrentLevel().getShopFacilityList();
                    for (int a = 0; a < stationRefIdList.Count; a++) {
                        BaseStationV3 station = gameData.getStationByRefId(stationRefIdList[a]);
                        if (!player.hasBaseStation(station)) {
                            player.addNewShopItem(stationRefIdList[a], ITEMV3TYPE.STATION.ToString());
                        }
                    }
                    for (int a = 0; a < facilityRefIdList.Count; a++) {
                        Facility facility = gameData.getFacilityByRefId(facilityRefIdList[a]);
                        if (!player.hasFacility(facility)) {
                            player.addNewShopItem(facilityRefIdList[a], ITEMV3TYPE.FACILITY.ToString());
                        }
                    }
                    infoRootScript.UpdateShopNotif();
                    if (player.hasNewShopItems()) {
                        eventRootScript.addUnlocked(gameData.getTextByRefId("itemUnlockText"));
                    }
                }
                doDayStartActions();
                break;
            case 5:
                dayStartSequence++;
                string stageRefId = player.getCurrentStage().getStageRefId();
                infoRootScript.closeInfoWindow();
                audioController.changeBGMBySet("field", string.Empty, string.Empty);
                CommonAPI.debug("tutorial check " + stageRefId);
                // Each listed stage id has its own tutorial set; other stages skip this step. For
                // most of them the tutorial shows unless the set is already completed. When the
                // saved tutorialCompletedIndex is at least the set number and tutorialSkip is
                // true, the set is marked complete and the sequence continues. For example, stage
                // "10102" with index 5 and skip on marks set "3" done.
                switch (stageRefId) {
                    case "10000":
                        setPause(true, false, false, true);
                        // Stage "10000" hides four HUD groups and resets the day stats and cycle
                        // time. It then shows tutorial "2" or the skip popup, and never continues
                        // the sequence itself.
                        InfoRootV3Script infoRoot = GameObject.Find("Info_root").GetComponent<InfoRootV3Script>();
                        infoRoot.showHideHUDElements("INGREDIENT", false);
                        infoRoot.showHideHUDElements("TIMER", false);
                        infoRoot.showHideHUDElements("OBJECTIVE", false);
                        infoRoot.showHideHUDElements("PANTHEON", false);
                        pantheonRootScript.clearCurrentDeityOrders();
                        pantheonRootScript.updateDeityList();
                        player.resetDayStats();
                        player.setCycleTime(0);
                        if (CommonAPI.getPlayerPrefsInt("tutorialCompletedIndex", 0) < 2) {
                            viewController.showTutorial("2");
                        } else {
                            viewController.showGeneralWarningPopup(GeneralWarningPopupType.skipTutorial, string.Empty, null);
                        }
                        break;
                    case "10102":
                        setPause(true, false, false, true);
                        if (!player.checkTutorialCompleted("3")) {
                            if (CommonAPI.getPlayerPrefsInt("tutorialCompletedIndex", 0) < 3 || !CommonAPI.getPlayerPrefsBool("tutorialSkip", false)) {
                                viewController.showTutorial("3");
                            } else {
                                player.addCompletedTutorialSet("3");
                                doDayStartActions();
                            }
                        } else {
                            doDayStartActions();
                        }
                        break;
                    case "10201":
                        setPause(true, false, false, true);
                        if (!player.checkTutorialCompleted("4")) {
                            if (CommonAPI.getPlayerPrefsInt("tutorialCompletedIndex", 0) < 4 || !CommonAPI.getPlayerPrefsBool("tutorialSkip", false)) {
                                viewController.showTutorial("4");
                            } else {
                                player.addCompletedTutorialSet("4");
                                doDayStartActions();
                            }
                        } else {
                            doDayStartActions();
                        }
                        break;
                    case "10301":
                        setPause(true, false, false, true);
                        if (!player.checkTutorialCompleted("5")) {
                            if (CommonAPI.getPlayerPrefsInt("tutorialCompletedIndex", 0) < 5 || !CommonAPI.getPlayerPrefsBool("tutorialSkip", false)) {
                                viewController.showTutorial("5");
                            } else {
                                player.addCompletedTutorialSet("5");
                                doDayStartActions();
                            }
                        } else {
                            doDayStartActions();
                        }
                        break;
                    case "10501":
                        setPause(true, false, false, true);
                        if (!player.checkTutorialCompleted("7")) {
                            if (CommonAPI.getPlayerPrefsInt("tutorialCompletedIndex", 0) < 7 || !CommonAPI.getPlayerPrefsBool("tutorialSkip", false)) {
                                viewController.showTutorial("7");
                            } else {
                                player.addCompletedTutorialSet("7");
                                doDayStartActions();
                            }
                        } else {
                            doDayStartActions();
                        }
                        break;
                    case "10601":
                        setPause(true, false, false, true);
                        if (!player.checkTutorialCompleted("8")) {
                            if (CommonAPI.getPlayerPrefsInt("tutorialCompletedIndex", 0) < 8 || !CommonAPI.getPlayerPrefsBool("tutorialSkip", false)) {
                                viewController.showTutorial("8");
                            } else {
                                player.addCompletedTutorialSet("8");
                                doDayStartActions();
                            }
                        } else {
                            doDayStartActions();
                        }
                        break;
                    default:
                        doDayStartActions();
                        break;
                }
                break;
            case 6:
                dayStartSequence++;
                if (player.getCurrentStage().getStageLevel() == 1 && player.getMainObjective().getTimeLeft() == player.getMainObjective().getObjectiveTimeLimit()) {
                    // Logo parts unlocked by mode "LEVEL" are looked up with the current level's
                    // ref id parsed as an integer.
                    List<LogoPart> logoParts = gameData.getLogoPartsByUnlockModeValue("LEVEL", CommonAPI.parseInt(player.getCurrentLevel().getLevelRefId()));
                    if (logoParts.Count > 0) {
                        setPause(true, false, false, true);
                        showLogoReward(logoParts);
                    } else {
                        doDayStartActions();
                    }   
                } else {
                    doDayStartActions();
                }                
                // This runs after any recursive call above has returned, so the new-logos notice
                // comes after every later step that ran in the same call chain.
                ShowNewLogosNotif(player.UnlockedNewLogos());
                break;
            case 7:
                // Unlike the other steps, the counter is advanced further down, after the
                // sinner-event block, and not at the start.
                setPause(false, false, true, true);
                setGameState(GameState.Idle, true);
                player.resetDayStats();
                player.addCurrentCycle(1);
                player.setCycleTime(0);                
                // The day number in this message is read after addCurrentCycle, so it shows the
                // day that is starting.
                eventRootScript.addV3EventScroll(turns, "Day " + player.getCurrentCycle() + " Start!");
                bool hasSinnerEvent = false;
                if (player.checkLevel(gameData.getIntConstantByRefID("SINNER_EVENT_UNLOCK"))) {
                    SinnerEvent currSinnerEvent = player.getCurrSinnerEvent();
                    // A sinner event is rolled only once the player meets SINNER_EVENT_UNLOCK and
                    // passSinnerEventCoolDown returns true.
                    if (player.passSinnerEventCoolDown()) {
                        bool isTutorial = false;
                        // On stage "10401", tutorial set "6" is shown under the same
                        // completed-index and skip rules as the stage tutorials. When it shows,
                        // isTutorial limits the event roll below.
                        if (player.getCurrentStage().getStageRefId() == "10401") {
                            setPause(true, false, false, true);
                            if (!player.checkTutorialCompleted("6")) {
                                if (CommonAPI.getPlayerPrefsInt("tutorialCompletedIndex", 0) < 6 || !CommonAPI.getPlayerPrefsBool("tutorialSkip", false)) {
                                    viewController.showTutorial("6");
                                    isTutorial = true;
                                    CommonAPI.debug("isTutorial TRUE");
                                } else {
                                    player.addCompletedTutorialSet("6");
                                }
                            }
                        }                        

                        Dictionary<string, int> stageDeityList = player.getCurrentStage().getDeityList();
                        if (isTutorial) {
                            // During the tutorial the event is rolled against a one-entry deity
                            // list holding "701" instead of the stage's deity list.
                            Dictionary<string, int> tempDeityList = new Dictionary<string, int>();
                            tempDeityList.Add("701", 1);
                            currSinnerEvent = gameData.getRandomSinnerEventByLevel(player.getCurrentLevel().getLevelIndex(), tempDeityList);
                        } else {
                            currSinnerEvent = gameData.getRandomSinnerEventByLevel(player.getCurrentLevel().getLevelIndex(), stageDeityList);
                        }                        
                        // An event with an empty id means none was picked; the day then goes on
                        // without a sinner event.
                        if (currSinnerEvent.getSinnerEventRefId() != string.Empty) {
                            SinnerV3 sinner = infoRootScript.generateSinner(currSinnerEvent.getSinnerRefId());
                            // Random.Range with integers excludes its upper bound, so the +1 makes
                            // SINNER_EVENT_DURATION_MAX reachable. For example, a minimum of 2 and
                            // maximum of 4 can give 2, 3 or 4.
                            int duration = Random.Range(gameData.getIntConstantByRefID("SINNER_EVENT_DURATION_MIN"), gameData.getIntConstantByRefID("SINNER_EVENT_DURATION_MAX") + 1);
                            string deityRefId = currSinnerEvent.getDeityRefId();
                            // An event without its own deity gets "701" in the tutorial, or
                            // otherwise a key picked at random from the stage's deity list.
                            if (deityRefId == string.Empty) {
                                if (isTutorial) {
                                    deityRefId = "701";
                                } else {
                                    List<string> stageDeityString = new List<string>();
                                    foreach (string key in stageDeityList.Keys) {
                                        stageDeityString.Add(key);
                                    }
                                    deityRefId = stageDeityString[Random.Range(0, stageDeityString.Count)];
                                }
                            }
                            player.setCurrSinnerEvent(currSinnerEvent, sinner, deityRefId, duration);
                            prevPausedState = true;
                            showSinnerEvent(true);
                            hasSinnerEvent = true;

                            // The next cooldown is rolled with the same inclusive-maximum rule and
                            // set only when an event actually starts.
                            int cooldownDuration = Random.Range(gameData.getIntConstantByRefID("SINNER_EVENT_COOLDOWN_MIN"), gameData.getIntConstantByRefID("SINNER_EVENT_COOLDOWN_MAX") + 1);
                            player.setSinnerEventCooldown(cooldownDuration);
                        }
                    }
                }
                // Advanced here so that whatever continues the sequence after a sinner event lands
                // on step 8.
                dayStartSequence++;
                updateGameState();
                // When a sinner event is shown, the sequence stops here and the next call is left
                // to other code.
                if (!hasSinnerEvent) {
                    doDayStartActions();
                }
                break;
            case 8:
                dayStartSequence++;
                autoSave();
                // Adds 1.4 s to the delay used for the unlocked slide-ins in the final step, which
                // then resets it to 0.
                slideInDelay += 1.4f;
                doDayStartActions();
                break;
            // Reached on every call once step 8 has passed. It turns the camera controls back on,
            // starts the timer coroutine if it is not running, plays the queued slide-ins with the
            // built-up delay, and grows the pit by one when it holds no sinner. Outside the
            // Tutorial state it tries to open the pit and sets the pause flags. It then advances
            // world events and checks achievements.
            default:                
                viewController.enableCamPan();
                viewController.enableCamZoom();
                // The isTimerPlaying guard keeps a second timer coroutine from starting when this
                // branch runs again.
                if (!isTimerPlaying) {
                    StartCoroutine(doTimer());
                }
                eventRootScript.checkUnlockedSlideIn(slideInDelay);
                slideInDelay = 0;
                updateGameState();
                if (!player.checkPitHasSinner()) {
                    player.addPitCapacity(1);
                    fieldRootScript.updatePitDisplay();
                }
                if (getGameState() != GameState.Tutorial) {
                    tryOpenPit(false, "0");
                    setPause(true, false, true, true);
                }
                passDayOnWorldEvent();
                checkAchievement();
                break;
        }
    }

    /// <summary>
    /// Starts the timer with the same guard as the final day-start step, for tutorial flows that
    /// need it before that step runs.
    /// </summary>
    public void startTimerForTutorial() {
        if (!isTimerPlaying) {
            StartCoroutine(doTimer());
        }
    }
}
