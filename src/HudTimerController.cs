/*
 * Drives the HUD clock. A stage needle sweeps up to 70 degrees across the day, and a phase needle
 * makes a full turn across the current phase over colored phase wedges. setStageTimer builds the
 * wedges from the stage's day cycle, and forceTimer sets the needles from saved player time.
 * updateStageTimer moves them each clock tick, and doPhaseChange resets the phase needle and swaps
 * sprites when a phase begins. totalPhaseElapsed and currPhaseDuration are shared state, reset on
 * each phase change and read by the per-tick update.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudTimerController: MonoBehaviour
{
	private GameV3 game;
	private CommonScreenObject commonScreenObject;
	private GameDataV3 gameData;
	private AudioController audioController;

    private UISprite timerBase;
    private UISprite timerOverlay;
    private GameObject stageNeedleRoot;
    private TweenRotation phaseNeedleRoot;
    private Transform shadowNeedle;
    private GameObject phasePanelRoot;

    private TweenRotation panelTweenRotation;
    private UILabel phaseLabel;

    /// <summary>
    /// The keys act as cumulative end times in the day. Each phase's length is its key minus the
    /// previous key.
    /// </summary>
    private Dictionary<int, DayPhase> currDayCycle;
    private int stageLength;
    private int currSectionAngle;
    private int currPhaseDuration;
    /// <summary>
    /// Fractional time spent in the current phase. It grows by each tick's elapsed value and resets
    /// to 0 on a phase change.
    /// </summary>
    private float totalPhaseElapsed;

    /// <summary>
    /// The three colors are RGBA hex strings for the Prep, Lunch and Dinner wedges.
    /// </summary>
    private const string PREP_COLOR = "2E3192FF";
    private const string LUNCH_COLOR = "F4791CFF";
    private const string DINNER_COLOR = "0FB833FF";

    /// <summary>
    /// PHASE_MAX_ANGLE is the stage needle's full sweep in degrees. PHASE_ANGLE_MOD scales each
    /// wedge's fill fraction.
    /// </summary>
    private const float PHASE_MAX_ANGLE = 70f;
    private const float PHASE_ANGLE_MOD = 0.8f;

    private void Awake()
    {
        this.game = GameObject.Find("Game").GetComponent<GameV3>();
        this.commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
        this.gameData = this.game.getGameData();
        this.audioController = GameObject.Find("AudioController").GetComponent<AudioController>();

        this.panelTweenRotation = this.commonScreenObject.findChild(this.gameObject, "Timer_panel").GetComponent<TweenRotation>();

        this.timerBase = this.commonScreenObject.findChild(this.gameObject, "Timer_panel/TimerBase").GetComponent<UISprite>();
        this.timerOverlay = this.commonScreenObject.findChild(this.timerBase.gameObject, "TimerOverlay").GetComponent<UISprite>();
        this.stageNeedleRoot = this.commonScreenObject.findChild(this.gameObject, "Timer_panel/StageNeedleRoot").gameObject;
        this.phaseNeedleRoot = this.commonScreenObject.findChild(this.gameObject, "Timer_panel/PhaseNeedleRoot").GetComponent<TweenRotation>();
        this.shadowNeedle = this.commonScreenObject.findChild(this.gameObject, "Timer_panel/ShadowNeedleRoot");
        this.phasePanelRoot = this.commonScreenObject.findChild(this.gameObject, "Timer_panel/PhasePanelRoot").gameObject;

        this.phaseLabel = this.commonScreenObject.findChild(this.gameObject, "Timer_panel/PhaseLabel").GetComponent<UILabel>();

        this.currDayCycle = new Dictionary<int, DayPhase>();
        this.stageLength = 0;
        this.currSectionAngle = 0;
        this.currPhaseDuration = 0;
        this.totalPhaseElapsed = 0f;
    }

    /// <summary>
    /// Destroys any old phase wedges, then creates one per day-cycle entry. Each wedge is rotated
    /// to where its phase starts and filled in proportion to its length. Both needles and the
    /// overlay are reset to the Prep start.
    /// </summary>
    public void setStageTimer()
    {
        PlayerV3 player = this.game.getPlayer();

        while (this.phasePanelRoot.transform.childCount != 0)
        {
            this.commonScreenObject.destroyPrefabImmediate(this.phasePanelRoot.transform.GetChild(0).gameObject);
        }

        this.currDayCycle = player.getCurrentStage().getDayCycle();
        this.stageLength = player.getCurrentStage().getDayLength();
        this.currSectionAngle = 0;

        float angle = 0f;
        float phaseAngle = 0f;

        int count = 0;
        int prevCycleTime = 0;
        GameObject phasePanelObj = null;
        foreach (KeyValuePair<int, DayPhase> pair in this.currDayCycle)
        {
            // Example with day length 100 and keys 30, 60, 100: the wedges start at 0, 21 and 42
            // degrees, and their fills are 0.24, 0.24 and 0.32 (the length fraction × 0.8).
            angle = (float)prevCycleTime / (float)this.stageLength * HudTimerController.PHASE_MAX_ANGLE;

            phaseAngle = ((float)(pair.Key - prevCycleTime) / (float)this.stageLength);
            phaseAngle *= HudTimerController.PHASE_ANGLE_MOD;
            prevCycleTime = pair.Key;

            phasePanelObj = this.commonScreenObject.createPrefab(this.phasePanelRoot, "PhasePanel_" + count, "Prefabs/V3/PhasePanel", Vector3.zero, Vector3.one, new Vector3(0f, 0f, -angle));
            switch (pair.Value)
            {
                case DayPhase.Prep:
                    phasePanelObj.GetComponent<UISprite>().color = CommonAPI.hexToColor(HudTimerController.PREP_COLOR);
                    break;
                case DayPhase.Lunch:
                    phasePanelObj.GetComponent<UISprite>().color = CommonAPI.hexToColor(HudTimerController.LUNCH_COLOR);
                    break;
                case DayPhase.Dinner:
                    phasePanelObj.GetComponent<UISprite>().color = CommonAPI.hexToColor(HudTimerController.DINNER_COLOR);
                    break;
            }

            phasePanelObj.GetComponent<UISprite>().fillAmount = phaseAngle;

            // The first entry's key is the first phase's duration. The second entry triggers an
            // upcoming-meal alert, but only when the main objective has time elapsed.
            if (count == 0)
            {
                this.currPhaseDuration = pair.Key;
            }
            else if (count == 1 && (player.getMainObjective().getTimeElapsed() > 0))
            {
                switch (pair.Value)
                {
                    case DayPhase.Lunch:
                        this.showMealtimeAlert(this.gameData.getTextByRefIdWithDynText("phaseDisplay", "[phaseName]", this.gameData.getTextByRefId("phaseLunchPrep")));
                        break;
                    case DayPhase.Dinner:
                        this.showMealtimeAlert(this.gameData.getTextByRefIdWithDynText("phaseDisplay", "[phaseName]", this.gameData.getTextByRefId("phaseDinnerPrep")));
                        break;
                }
            }

            ++count;
        }

        this.timerBase.spriteName = "timer-prepbase";
        this.timerOverlay.spriteName = "timer-overlayprep";
        this.phaseLabel.text = CommonAPI.convertDayPhaseToString(DayPhase.Prep);

        this.stageNeedleRoot.transform.localRotation = Quaternion.identity;
        this.phaseNeedleRoot.transform.localRotation = Quaternion.identity;
        this.shadowNeedle.transform.localRotation = Quaternion.identity;
        this.timerOverlay.fillAmount = 1f;

        this.totalPhaseElapsed = 0f;
    }

    /// <summary>
    /// Called once per clock tick with that tick's added time. The stage needle sits at min(70,
    /// cycle/dayLength × 70); for example, cycle 50 of 100 gives 35 degrees.
    /// </summary>
    public void updateStageTimer(PlayerV3 player, float elapsed)
    {
        DayPhase currPhase = player.getCurrentPhase();
        float stageAngleProg = ((float)player.getCycleTime() / (float)player.getCurrentStage().getDayLength());
        float stageAngle = Mathf.Min(HudTimerController.PHASE_MAX_ANGLE, stageAngleProg * HudTimerController.PHASE_MAX_ANGLE);

        this.stageNeedleRoot.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -stageAngle));

        // In phase None the phase needle and shadow are zeroed, the overlay is emptied, and no
        // phase time builds up.
        if (currPhase == DayPhase.None)
        {
            this.phaseNeedleRoot.transform.localRotation = Quaternion.identity;
            this.shadowNeedle.transform.localRotation = Quaternion.identity;
            this.timerOverlay.fillAmount = 0f;
            return;
        }

        this.totalPhaseElapsed += elapsed;

        if (this.currPhaseDuration > 0)
        {
            // The needle turns through duration + 1 units per full circle. For example, duration 9
            // with 5 elapsed gives 5/10 × 360 = 180 degrees and an overlay fill of 0.5. A duration
            // of 0 leaves the needle where it is.
            float phaseAngle = this.totalPhaseElapsed / (this.currPhaseDuration + 1) * 360f;
            this.phaseNeedleRoot.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -phaseAngle));
            this.shadowNeedle.transform.localRotation = this.phaseNeedleRoot.transform.localRotation;

            // The overlay shrinks as the needle turns, taken from the needle's angle.
            this.timerOverlay.fillAmount = 1f - (phaseAngle / 360f);
        }
    }

    /// <summary>
    /// Restarts the phase needle for the player's new phase. It also wobbles the panel from −10 to
    /// 10 degrees over 0.4 seconds and shows the phase alert.
    /// </summary>
    public void doPhaseChange(PlayerV3 player)
    {
        DayPhase currPhase = player.getCurrentPhase();
        
        this.currPhaseDuration = player.getCurrentPhaseDuration();
        this.totalPhaseElapsed = 0f;

        this.commonScreenObject.tweenRotation(this.panelTweenRotation, new Vector3(0f, 0f, -10f), new Vector3(0f, 0f, 10f), 0.4f, 0f, UITweener.Style.Once, null, "", true);
        this.phaseNeedleRoot.transform.localRotation = Quaternion.identity;
        this.shadowNeedle.transform.localRotation = Quaternion.identity;
        this.timerOverlay.fillAmount = 1f;

        // Prep shows the alert for whichever meal comes next. Lunch and Dinner announce themselves
        // and swap to their own sprites. None shows the last-order text and returns, keeping the
        // previous sprites.
        switch (currPhase)
        {
            case DayPhase.Prep:
                switch (player.getNextPhase())
                {
                    case DayPhase.Lunch:
                        this.showMealtimeAlert(this.gameData.getTextByRefIdWithDynText("phaseDisplay", "[phaseName]", this.gameData.getTextByRefId("phaseLunchPrep")));
                        break;
                    case DayPhase.Dinner:
                        this.showMealtimeAlert(this.gameData.getTextByRefIdWithDynText("phaseDisplay", "[phaseName]", this.gameData.getTextByRefId("phaseDinnerPrep")));
                        break;
                }

                this.timerBase.spriteName = "timer-prepbase";
                this.timerOverlay.spriteName = "timer-overlayprep";
                this.phaseLabel.text = CommonAPI.convertDayPhaseToString(DayPhase.Prep);
                break;
            case DayPhase.Lunch:
                string lunchText = this.gameData.getTextByRefIdWithDynText ("phaseDisplay", "[phaseName]", this.gameData.getTextByRefId ("phaseLunch"));
                this.showMealtimeAlert (lunchText);

                this.timerBase.spriteName = "timer-lunchbase";
                this.timerOverlay.spriteName = "timer-overlaylunch";
                this.phaseLabel.text = CommonAPI.convertDayPhaseToString(DayPhase.Lunch);
                break;
            case DayPhase.Dinner:
                string dinnerText = this.gameData.getTextByRefIdWithDynText("phaseDisplay", "[phaseName]", this.gameData.getTextByRefId("phaseDinner"));
                this.showMealtimeAlert(dinnerText);

                this.timerBase.spriteName = "timer-dinnerbase";
                this.timerOverlay.spriteName = "timer-overlaydinner";
                this.phaseLabel.text = CommonAPI.convertDayPhaseToString(DayPhase.Dinner);
                break;
            case DayPhase.None:
                this.showMealtimeAlert(this.gameData.getTextByRefId("phaseLastOrder"));
                this.phaseLabel.text = this.gameData.getTextByRefId("phaseLastOrder");
                return;
        }
    }

    /// <summary>
    /// Sets the clock from saved player state. doPhaseChange runs first, which also plays its
    /// alert. The elapsed time is then replaced with the player's saved progress in the phase, so
    /// the needle resumes where it was.
    /// </summary>
    public void forceTimer(PlayerV3 player)
    {
        DayPhase currPhase = player.getCurrentPhase();

        this.doPhaseChange(player);

        float stageAngleProg = ((float)player.getCycleTime() / (float)player.getCurrentStage().getDayLength());
        float stageAngle = Mathf.Min(HudTimerController.PHASE_MAX_ANGLE, stageAngleProg * HudTimerController.PHASE_MAX_ANGLE);

        this.stageNeedleRoot.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -stageAngle));

        this.currPhaseDuration = player.getCurrentPhaseDuration();
        this.totalPhaseElapsed = player.getCurrentPhaseTimeProgress();

        if (this.currPhaseDuration > 0)
        {
            float phaseAngle = this.totalPhaseElapsed / (this.currPhaseDuration + 1) * 360f;
            this.phaseNeedleRoot.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -phaseAngle));
            this.shadowNeedle.transform.localRotation = this.phaseNeedleRoot.transform.localRotation;

            this.timerOverlay.fillAmount = 1f - (this.phaseNeedleRoot.transform.localRotation.eulerAngles.z / 360f);
        }
    }

    /// <summary>
    /// Empty text shows nothing. Otherwise it plays the phase sound, sets the label text, and
    /// scales the label from 0 to 1 over 3 seconds.
    /// </summary>
    private void showMealtimeAlert(string aText)
    {
		if (aText != string.Empty) {
			this.audioController.playPhaseChangeAudio ();

            TweenScale tweenScale = this.commonScreenObject.findChild (this.gameObject, "Timer_panel/Mealtime_label").GetComponent<TweenScale> ();
			tweenScale.GetComponentInChildren<UILabel> ().text = aText;
			this.commonScreenObject.tweenScale (tweenScale, Vector3.zero, Vector3.one, 3f, 0f, UITweener.Style.Once);
		}
	}
}
