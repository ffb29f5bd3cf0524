/*
 * Plays the game's background music and sound effects by spawning AudioSource prefabs through
 * CommonScreenObject and destroying them once they fall silent. Music is chosen by a set name plus
 * a clip name. switchBGM cuts straight to a new track, while changeBGM moves the old track to
 * prevBGM so Update can fade it out over later frames. Each effect method checks the "soundOnOff"
 * preference, spawns and plays its prefab, then calls destroyAllEffect, which destroys every
 * tracked effect object that has stopped, so finished effects are cleared on the next audio call.
 * Volumes go to two exposed mixer parameters on a curved decibel scale, and filter cutoffs are
 * stepped by coroutines that stop when a newer target is requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Key of the active music set, matched in setBGM's switch. "SILENT" is the resting value; it
    /// matches no case, so setBGM builds nothing for it.
    /// </summary>
    private string bgmName;
    /// <summary>
    /// Resource name of the track under Sound/BGM; switchBGM and changeBGM compare it so the same
    /// set can move to a different track.
    /// </summary>
    private string clipName;
    /// <summary>
    /// Track being faded out during a crossfade. Update lowers its volume and destroys it once
    /// silent, and the BGM purge never destroys it.
    /// </summary>
    private GameObject prevBGM;
    /// <summary>
    /// Object whose AudioSource carries the current music; it is shielded from destroyAllBGM and is
    /// the target of fades, stops and low-pass changes.
    /// </summary>
    private GameObject currentBGM;
    /// <summary>
    /// True while Update fades prevBGM out after changeBGM; it also makes playBGMAudio start the
    /// incoming track at volume 0.
    /// </summary>
    private bool crossfade;
    private bool weatherCrossfade;
    /// <summary>
    /// fadein and fadeout exclude each other: fadeinBGM and fadeoutBGM set one and clear the other,
    /// and Update clears the opposite flag while one is active.
    /// </summary>
    private bool fadein;
    private bool fadeout;
    /// <summary>
    /// Volume change that Update applies per frame to crossfades and fades, so a fade lasts longer
    /// at a lower frame rate; passing 0 to the fade methods selects Constants.VOLUME_INTERVAL.
    /// </summary>
    private float fadeSpeed;

    private int gemBreakNum;
    private int projNum;

    /// <summary>
    /// Last requested effect and music levels on a 0 to 1 scale, before the curve in adjustVolume;
    /// setBGM re-applies both, and fadeMax and fadeMin scale against sfxVolume.
    /// </summary>
    private float sfxVolume;
    private float bgmVolume;
    /// <summary>
    /// Latest requested cutoff targets. Each running fade coroutine compares its own target with
    /// these on every step and exits once a newer request replaces it.
    /// </summary>
    private float targetHighPassValue;
    private float targetLowPassValue;
    /// <summary>
    /// Set by the LoseFocus volume methods and cleared by either normal volume setter; read through
    /// getLoseFocus.
    /// </summary>
    private bool loseFocus;

    /* === MIXER GROUP === */
    public AudioMixer soundMixer;
    public AudioMixerGroup masterMixer;
    public AudioMixerGroup bgmMixer;
    public AudioMixerGroup prepMixer;
    public AudioMixerGroup serveMixer;
    public AudioMixerGroup sfxMixer;
    public AudioMixerGroup hudMixer;
    public AudioMixerGroup fieldMixer;

    /* === HIGH PASS FILTER === */
    private CommonScreenObject commonScreenObject;
    /// <summary>
    /// Filter on this same GameObject, fetched in Awake; doHighPassFilterFade needs it to be
    /// present.
    /// </summary>
    private AudioHighPassFilter highPassFilter;

    /* === BGM GAMEOBJECT === */
    private List<GameObject> fieldBGMList;
    /// <summary>
    /// Each of these holds only the most recently built object of its set; destroyAllBGM destroys
    /// it unless it is currentBGM or prevBGM.
    /// </summary>
    private GameObject startScreenBGM;
    private GameObject showdownBGM;
    private GameObject starchShopBGM;
    private GameObject creditsBGM;
    /// <summary>
    /// Cutscene music objects built by setBGM; destroyBgmObjList prunes entries that are silent and
    /// are neither currentBGM nor prevBGM.
    /// </summary>
    private List<GameObject> cutsceneBGMList;
    /// <summary>
    /// Counter appended to both field and cutscene object names and incremented by each. It is
    /// reset to 0 only when the cutscene list is first created, so names keep counting across both
    /// sets, e.g. _0, _1, _2.
    /// </summary>
    private int cutsceneBGMIndex;

    /* === BGM AUDIOCLIP === */
    private Dictionary<string, AudioClip> bgmClipList;

    /* === SFX GAMEOBJECT === */
    private GameObject clickAudio;
    private GameObject noClickAudio;
    private GameObject textTypeAudio;
    private GameObject dialogueAudio;
    /// <summary>
    /// Showdown effects still alive. Each is named after its clip so stopShowdownAudio can find it,
    /// and the sweep keeps only those still playing.
    /// </summary>
    private List<GameObject> showdownAudioList;

    /// <summary>
    /// Single-object fields like these hold the last spawned instance of their sound, which
    /// destroyAllEffect destroys once it stops playing.
    /// </summary>
    private GameObject gameOverAudio;
    private GameObject objectiveGameOverAudio;
    /// <summary>
    /// One looping source per station id. The sweep rebuilds this dictionary with only the playing
    /// entries, and that is what lets a stopped id be added again.
    /// </summary>
    private Dictionary<string, GameObject> stationLoopList;
    private GameObject processEndAudio;
    private GameObject stationErrorAudio;
    /// <summary>
    /// A single loop shared by every station that is under maintenance.
    /// </summary>
    private GameObject stationMaintenanceLoop;
    /// <summary>
    /// Ids currently claiming the shared maintenance loop; the loop is stopped only when this list
    /// is empty.
    /// </summary>
    private List<string> stationMaintenanceIdList;
    private List<GameObject> pillarMoveAudioList;
    private GameObject powerUpAudio;
    private List<GameObject> sinnerScreamAudioList;
    private GameObject pitLoopAudio;
    private GameObject sendToHeavenAudio;
    private GameObject wantedSinnerAudio;
    private GameObject washLoopAudio;
    private GameObject washCompleteAudio;
    private GameObject stoveLoopAudio;
    private GameObject barLoopAudio;
    private GameObject baaleyPlusAudio;
    private GameObject baaleyServeAudio;
    private GameObject cookingEndAudio;
    private GameObject newDishAudio;
    private List<GameObject> requestSuccessAudioList;
    private GameObject patienceLowAudio;
    private GameObject godLevelUpAudio;
    /// <summary>
    /// When true, playPatienceLowAudio pauses its sound right after starting it; changed only
    /// through setIfPlayed.
    /// </summary>
    private bool ifPlayed;

    private GameObject timerOutLoopAudio;
    private GameObject phaseChangeAudio;
    private GameObject stageEndAudio;
    private GameObject objectiveCompleteAudio;
    private GameObject chestOpenAudio;
    private GameObject generalRewardAudio;
    private GameObject qualitySelectAudio;
    private List<GameObject> requestFailedAudioList;
    private GameObject penaltyAudio;
    private GameObject logoObtainedAudio;

    /* === TEST === */
    private GameObject bgmTestAudio;
    /// <summary>
    /// Objects for auditioning a clip passed in by the caller; they are spawned from prefab paths
    /// and removed by the sweep once stopped.
    /// </summary>
    private GameObject sfxTestAudio;

    /// <summary>
    /// Seconds between the steps of fadeMax and fadeMin.
    /// </summary>
    private float waitTime = 0.01f;
    /// <summary>
    /// Volume step for those coroutines; at 0.05 every 0.01 s, a source climbs from 0 to 0.5 in 10
    /// steps, so at least 0.1 s.
    /// </summary>
    private float volDiff = 0.05f;

    /// <summary>
    /// CommonScreenObject must be found before setBGM runs, since every audio object is created
    /// through it; the scene needs a GameObject named "CommonScreenObject" carrying that component.
    /// </summary>
    private void Awake()
    {
        commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
        highPassFilter = gameObject.GetComponent<AudioHighPassFilter>();
        bgmName = "SILENT";
        clipName = string.Empty;
        crossfade = false;
        weatherCrossfade = false;
        fadeSpeed = Constants.VOLUME_INTERVAL;
        // bgmName is "SILENT" here, so setBGM builds nothing. It only pushes the still-zero levels
        // to the mixer as -80 dB, which the two saved-level calls below then replace.
        setBGM();
        // Saved levels default to 0.5 for effects and 0.7 for music when no preference exists.
        setSfxVolume(PlayerPrefs.GetFloat("soundVol", 0.5f));
        setBgmVolume(PlayerPrefs.GetFloat("musicVol", 0.7f));
        gemBreakNum = 1;
        projNum = 1;
        loseFocus = false;
    }

    /// <summary>
    /// Drives all music fades one step per frame. A crossfade lowers prevBGM by fadeSpeed and
    /// forces currentBGM to full volume. Once prevBGM is at 0 and currentBGM at 1 the crossfade
    /// ends and prevBGM is destroyed. Example: with a step of 0.05, an old track at 1 is silent
    /// after 20 frames.
    /// </summary>
    void Update()
    {
        if (crossfade)
        {
            if (prevBGM != null)
            {
                if (prevBGM.GetComponent<AudioSource>().volume > 0f)
                {
                    prevBGM.GetComponent<AudioSource>().volume -= fadeSpeed;
                }
                else
                {
                    prevBGM.GetComponent<AudioSource>().volume = 0f;
                }
            }

            if (currentBGM != null)
            {
                // The incoming track is not ramped; it jumps to 1 on the first crossfade frame
                // even though playBGMAudio started it at 0.
                currentBGM.GetComponent<AudioSource>().volume = 1f;
            }
            if ((prevBGM == null || prevBGM.GetComponent<AudioSource>().volume <= 0) && (currentBGM == null || currentBGM.GetComponent<AudioSource>().volume >= 1))
            {
                crossfade = false;
                // Destroyed only when both exist and differ; if both fields point at one object,
                // destroying prevBGM would remove the live track.
                if (prevBGM != null && currentBGM != null)
                {
                    if (prevBGM != currentBGM)
                    {
                        prevBGM.GetComponent<AudioSource>().Stop();
                        DestroyImmediate(prevBGM);
                    }
                }
            }
        }
        if (fadeout)
        {
            fadein = false;
            if (currentBGM != null)
            {
                // Steps down while the volume is above one step, then snaps to exactly 0 so the
                // flag can clear. Example: 0.12 with a step of 0.05 goes to 0.07, then 0.02, then
                // 0.
                if (currentBGM.GetComponent<AudioSource>().volume > fadeSpeed)
                {
                    currentBGM.GetComponent<AudioSource>().volume -= fadeSpeed;
                }
                else
                {
                    currentBGM.GetComponent<AudioSource>().volume = 0f;
                    fadeout = false;
                }
            }
            else
            {
                // With no current track there is nothing to fade, so the flag is dropped instead
                // of waiting for a track.
                fadeout = false;
            }
        }
        if (fadein)
        {
            fadeout = false;
            if (currentBGM != null)
            {
                // On the frame after the volume reaches or passes 1, it is set to exactly 1 and
                // the flag clears.
                if (currentBGM.GetComponent<AudioSource>().volume < 1f)
                {
                    currentBGM.GetComponent<AudioSource>().volume += fadeSpeed;
                }
                else
                {
                    currentBGM.GetComponent<AudioSource>().volume = 1f;
                    fadein = false;
                }
            }
            else
            {
                fadein = false;
            }
        }
    }

    /// <summary>
    /// Picks the track name for the "field" set from game state: the current level's serve track
    /// during the meal phase, its prep track otherwise. It needs a GameObject named "Game" with a
    /// GameV3 whose player has a current level.
    /// </summary>
    public string getCurrentBgm()
    {
        GameV3 game = GameObject.Find("Game").GetComponent<GameV3>();
        PlayerV3 currentPlayer = game.getPlayer();
        LevelV3 currentLevel = currentPlayer.getCurrentLevel();

        if (currentPlayer.checkIsMealPhase())
        {
            return currentPlayer.getCurrentLevel().getServeBgm();
        }
        else
        {
            return currentPlayer.getCurrentLevel().getPrepBgm();
        }
    }

    /// <summary>
    /// For the "field" set the caller's clip name is ignored and replaced by the level's current
    /// track; other sets pass it through. It ends in switchBGM, so the change is an immediate cut.
    /// </summary>
    public void switchBGMBySet(string aChangeBGM, string aClipName, string aClip2Name = "")
    {
        if (aChangeBGM == "field")
        {
            string newBgm = getCurrentBgm();
            switchBGM(aChangeBGM, newBgm, aClip2Name);
        }
        else
        {
            switchBGM(aChangeBGM, aClipName, aClip2Name);
        }
    }

    /// <summary>
    /// Cuts to a new track with no crossfade; prevBGM and the fade flags are left as they are. When
    /// music is off in PlayerPrefs nothing happens, and bgmName is not updated either.
    /// </summary>
    public void switchBGM(string aChangeBGM, string changeBGMClip, string changeBGMClip2 = "")
    {
        int musicFlag = PlayerPrefs.GetInt("musicOnOff", 1);
        if (musicFlag == 1)
        {
            CommonAPI.debug("SWITCH BGM FROM " + bgmName + "(" + clipName + ") TO " + aChangeBGM + "(" + changeBGMClip + ")");
            // Acts when the set changes, or when a non-empty clip differs from the current one.
            // Example: with field/A current, field/A and field with an empty clip do nothing,
            // while field/B and startScreen/A both switch.
            if (bgmName != aChangeBGM || (changeBGMClip != string.Empty && clipName != changeBGMClip))
            {
                if (aChangeBGM != "SILENT")
                {
                    bgmName = aChangeBGM;
                    clipName = changeBGMClip;
                    setBGM();
                    playBGMAudio();
                }
                else
                {
                    // For SILENT, setBGM builds nothing and keeps currentBGM, so stopBGMAudio
                    // halts the track that was playing.
                    bgmName = aChangeBGM;
                    clipName = changeBGMClip;
                    setBGM();
                    stopBGMAudio();
                }
            }
        }
    }

    /// <summary>
    /// Applies the same "field" substitution as switchBGMBySet but leads to changeBGM's crossfade;
    /// here the clip name is optional.
    /// </summary>
    public void changeBGMBySet(string aChangeBGM, string aClipName = "", string aClip2Name = "")
    {
        if (aChangeBGM == "field")
        {
            string newBgm = getCurrentBgm();
            changeBGM(aChangeBGM, newBgm, aClip2Name);
        }
        else
        {
            changeBGM(aChangeBGM, aClipName, aClip2Name);
        }
    }

    /// <summary>
    /// Crossfades to a new track or fades to silence. It uses the same change test as switchBGM and
    /// does nothing when music is off.
    /// </summary>
    public void changeBGM(string aChangeBGM, string changeBGMClip, string changeBGMClip2 = "")
    {
        int musicFlag = PlayerPrefs.GetInt("musicOnOff", 1);
        if (musicFlag == 1)
        {
            if (bgmName != aChangeBGM || (changeBGMClip != string.Empty && clipName != changeBGMClip))
            {
                // change BGM
                if (aChangeBGM != "SILENT")
                {
                    CommonAPI.debug("changing");
                    // Only one old track fades at a time: if a crossfade is still running, its
                    // fading track is destroyed at once so the current one can become prevBGM.
                    if (crossfade && prevBGM != null)
                    {
                        prevBGM.GetComponent<AudioSource>().volume = 0f;
                        DestroyImmediate(prevBGM);
                    }
                    // This assignment must come before setBGM replaces currentBGM. Raising
                    // crossfade first also makes playBGMAudio start the new track at 0, and
                    // holding the outgoing track in prevBGM shields it from the purge inside
                    // setBGM.
                    prevBGM = currentBGM;
                    crossfade = true;
                    fadeSpeed = Constants.VOLUME_INTERVAL;
                    bgmName = aChangeBGM;
                    clipName = changeBGMClip;
                    setBGM();
                    playBGMAudio();
                }
                else
                {
                    // Going silent cancels any crossfade and destroys its pending track, then
                    // fades the current one out. currentBGM still points at that track, so a later
                    // changeBGM crossfades from it.
                    if (crossfade && prevBGM != null)
                    {
                        prevBGM.GetComponent<AudioSource>().volume = 0f;
                        DestroyImmediate(prevBGM);
                    }
                    crossfade = false;

                    fadeSpeed = Constants.VOLUME_INTERVAL;
                    bgmName = aChangeBGM;
                    clipName = changeBGMClip;
                    fadeoutBGM();
                }
            }
        }
    }

    /// <summary>
    /// Returns true when music is off or no fade-out is in progress. It returns false only while a
    /// fade-out runs and currentBGM and prevBGM are not both present and at volume 0.
    /// </summary>
    public bool checkSilent()
    {
        int musicFlag = PlayerPrefs.GetInt("musicOnOff", 1);
        if (musicFlag == 1)
        {
            if (!fadeout || (currentBGM != null && currentBGM.GetComponent<AudioSource>().volume <= 0 && prevBGM != null && prevBGM.GetComponent<AudioSource>().volume <= 0))
            {
                return true;
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    public string getBGM()
    {
        return bgmName;
    }

    /// <summary>
    /// Builds a new music object for bgmName and makes it currentBGM without starting it; callers
    /// follow with playBGMAudio or stopBGMAudio. Names outside the switch, including "SILENT",
    /// build nothing and leave currentBGM unchanged. Each call creates a fresh object, even for the
    /// set already playing.
    /// </summary>
    public void setBGM()
    {
        switch (bgmName)
        {
            case "field":
                if (fieldBGMList == null)
                {
                    fieldBGMList = new List<GameObject>();
                }
                // Field music is routed to the prep mixer group and named with the shared counter,
                // e.g. audio_bgm_Field_3.
                GameObject fieldObj = commonScreenObject.createAudioPrefabs("audio_bgm_Field");
                loadBgmClipToObj(fieldObj, clipName);
                fieldObj.name = "audio_bgm_Field_" + cutsceneBGMIndex;
                fieldObj.GetComponent<AudioSource>().outputAudioMixerGroup = prepMixer;
                fieldBGMList.Add(fieldObj);
                cutsceneBGMIndex++;
                currentBGM = fieldObj;
                CommonAPI.debug("currentBGM.name " + currentBGM.name);
                break;
            case "startScreen":
                startScreenBGM = commonScreenObject.createAudioPrefabs("audio_bgm_StartScreen");
                // These sets keep the prefab's own clip when no clip name is given. Field and
                // cutscene always try to load one, and credits never does.
                if (clipName != string.Empty)
                {
                    loadBgmClipToObj(startScreenBGM, clipName);
                }
                currentBGM = startScreenBGM;
                break;
            case "showdown":
                showdownBGM = commonScreenObject.createAudioPrefabs("audio_bgm_Showdown");
                if (clipName != string.Empty)
                {
                    loadBgmClipToObj(showdownBGM, clipName);
                }
                currentBGM = showdownBGM;
                break;
            case "starchShop":
                starchShopBGM = commonScreenObject.createAudioPrefabs("audio_bgm_StarchShop");
                if (clipName != string.Empty)
                {
                    loadBgmClipToObj(starchShopBGM, clipName);
                }
                currentBGM = starchShopBGM;
                break;
            case "cutscene":
                if (cutsceneBGMList == null)
                {
                    cutsceneBGMList = new List<GameObject>();
                    cutsceneBGMIndex = 0;
                }
                GameObject cutsceneObj = commonScreenObject.createAudioPrefabs("audio_bgm_Cutscene");
                loadBgmClipToObj(cutsceneObj, clipName);
                cutsceneObj.name = "audio_bgm_Cutscene_" + cutsceneBGMIndex;
                cutsceneBGMList.Add(cutsceneObj);
                cutsceneBGMIndex++;
                currentBGM = cutsceneObj;
                CommonAPI.debug("currentBGM.name " + currentBGM.name);
                break;
            case "credits":
                creditsBGM = commonScreenObject.createAudioPrefabs("audio_bgm_Credits");
                currentBGM = creditsBGM;
                break;
        }
        // Volumes are re-applied and idle music purged only after currentBGM is set. The new
        // object is not playing yet, so being currentBGM is what keeps destroyAllBGM from removing
        // it.
        setSfxVolume(sfxVolume);
        setBgmVolume(bgmVolume);
        destroyAllBGM();
    }

    /// <summary>
    /// If the name cannot be loaded, the prefab's clip is left in place.
    /// </summary>
    public void loadBgmClipToObj(GameObject bgmObj, string loadClipName)
    {
        AudioClip clip = loadBgmClip(loadClipName);
        if (clip != null)
        {
            bgmObj.GetComponent<AudioSource>().clip = clip;
        }
    }

    /// <summary>
    /// Loads from Resources at Sound/BGM/&lt;name&gt; and caches the clip by name, so each clip is
    /// read once. Failed loads are not cached; an unknown name reaches Resources.Load on every call
    /// and returns null.
    /// </summary>
    public AudioClip loadBgmClip(string loadClipName)
    {
        if (bgmClipList == null)
        {
            bgmClipList = new Dictionary<string, AudioClip>();
        }

        if (!bgmClipList.ContainsKey(loadClipName))
        {
            AudioClip aClip = Resources.Load("Sound/BGM/" + loadClipName) as AudioClip;
            if (aClip != null)
            {
                bgmClipList.Add(loadClipName, aClip);
            }
        }

        if (bgmClipList.ContainsKey(loadClipName))
        {
            return bgmClipList[loadClipName];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Starts currentBGM looping. A non-empty bgmToPlay becomes the set and is built first when it
    /// differs from bgmName or no track exists, reusing the stored clipName. During a crossfade the
    /// track starts at 0; otherwise at 1. Any pending fade-out is cancelled. With music off, the
    /// current track is stopped instead.
    /// </summary>
    public void playBGMAudio(string bgmToPlay = "", bool fromSettings = false)
    {
        int musicFlag = PlayerPrefs.GetInt("musicOnOff", 1);
        if (musicFlag == 1)
        {
            if (currentBGM == null || bgmName != bgmToPlay)
            {
                if (bgmToPlay != string.Empty)
                {
                    bgmName = bgmToPlay;
                    setBGM();
                }
            }
            if (currentBGM != null)
            {
                AudioSource source = currentBGM.GetComponent<AudioSource>();
                if (crossfade)
                {
                    source.volume = 0f;
                }
                else
                {
                    source.volume = 1f;
                }
                source.loop = true;
                source.Play();
                fadeout = false;
            }
        }
        else
        {
            stopBGMAudio();
        }
    }

    /// <summary>
    /// Stops without destroying; the object stays as currentBGM and can be played again.
    /// </summary>
    public void stopBGMAudio()
    {
        if (currentBGM != null)
        {
            currentBGM.GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Only sets flags and the step; Update performs the fade. A speed of 0 selects
    /// Constants.VOLUME_INTERVAL. The step is shared, so it also sets the pace of a running
    /// crossfade.
    /// </summary>
    public void fadeinBGM(float aFadeSpeed = 0f)
    {
        fadein = true;
        fadeout = false;
        if (aFadeSpeed == 0f)
        {
            fadeSpeed = Constants.VOLUME_INTERVAL;
        }
        else
        {
            fadeSpeed = aFadeSpeed;
        }
    }

    /// <summary>
    /// Counterpart of fadeinBGM. After the fade the track stays as currentBGM at volume 0; it is
    /// neither stopped nor destroyed.
    /// </summary>
    public void fadeoutBGM(float aFadeSpeed = 0f)
    {
        fadeout = true;
        fadein = false;
        if (aFadeSpeed == 0f)
        {
            fadeSpeed = Constants.VOLUME_INTERVAL;
        }
        else
        {
            fadeSpeed = aFadeSpeed;
        }
    }

    public void stopAllLoopSE()
    {
    }

    /// <summary>
    /// Pattern used by the one-shot effects below: skip when "soundOnOff" is not 1, spawn a new
    /// prefab instance, play it, then sweep. The sweep runs after Play, so the new object survives
    /// as playing while finished objects from earlier calls are destroyed.
    /// </summary>
    public void playClickAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            clickAudio = commonScreenObject.createAudioPrefabs("audio_sfx_click");
            AudioSource loopSource = clickAudio.GetComponent<AudioSource>();
            loopSource.Play();
            destroyAllEffect();
        }
    }

    public void playNoClickAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            noClickAudio = commonScreenObject.createAudioPrefabs("audio_sfx_noClick");
            AudioSource loopSource = noClickAudio.GetComponent<AudioSource>();
            loopSource.Play();
            destroyAllEffect();
        }
    }

    /// <summary>
    /// The typewriter prefab plays with its own settings. This object is removed by
    /// stopTextTypeAudio, not by the sweep.
    /// </summary>
    public void playTextTypeAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            textTypeAudio = commonScreenObject.createAudioPrefabs("audio_sfx_typewriterLoop");
            textTypeAudio.GetComponent<AudioSource>().Play();
            destroyAllEffect();
        }
    }

    public void stopTextTypeAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            // After Stop the source no longer reports playing, so destroyEffectImmediately removes
            // it at once.
            if (textTypeAudio != null && textTypeAudio.GetComponent<AudioSource>().isPlaying)
            {
                textTypeAudio.GetComponent<AudioSource>().Stop();
                destroyEffectImmediately(textTypeAudio);
            }
        }
    }

    /// <summary>
    /// Keeps one dialogue object. A looping predecessor is stopped first, while a one-shot that is
    /// still playing is left to finish, since destroyEffectImmediately skips playing objects. A
    /// name of the form base@N picks a random variant, e.g. "x@3" plays x-1, x-2 or x-3. Names
    /// containing "Loop" loop.
    /// </summary>
    public void playDialogueAudio(string audioName)
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            if (dialogueAudio != null && dialogueAudio.GetComponent<AudioSource>().loop)
            {
                dialogueAudio.GetComponent<AudioSource>().Stop();
            }
            destroyEffectImmediately(dialogueAudio);
            dialogueAudio = commonScreenObject.createAudioPrefabs("audio_sfx_cutscene");
            string[] nameArray = audioName.Split('@');
            string newAudioName = nameArray[0];
            if (nameArray.Length > 1)
            {
                // Random.Range with int arguments excludes its maximum, so adding 1 makes N itself
                // reachable.
                int differentNameCount = CommonAPI.parseInt(nameArray[1]);
                newAudioName = newAudioName + "-" + UnityEngine.Random.Range(1, differentNameCount+1);
            }
            AudioSource dialogueSource = dialogueAudio.GetComponent<AudioSource>();
            dialogueSource.clip = commonScreenObject.loadAudioClip("SFX/" + newAudioName);
            // Contains is case-sensitive here, so a name with a lower-case "loop" plays once.
            if (audioName.Contains("Loop"))
            {
                dialogueSource.loop = true;
            }
            else
            {
                dialogueSource.loop = false;
            }
            dialogueSource.Play();
            destroyAllEffect();
        }
    }

    /// <summary>
    /// Stops the dialogue, then sweeps, and the sweep destroys the now-silent object.
    /// </summary>
    public void stopDialogueAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (dialogueAudio != null && soundFlag == 1)
        {
            if (dialogueAudio.GetComponent<AudioSource>().isPlaying)
            {
                dialogueAudio.GetComponent<AudioSource>().Stop();
                destroyAllEffect();
            }
        }
    }

    /// <summary>
    /// Several showdown sounds can play at once. Each is named audio_sfx_showdown_&lt;clip&gt;, so
    /// stopShowdownAudio can find every instance of a clip.
    /// </summary>
    public void playShowdownAudio(string audioName)
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            if (showdownAudioList == null)
            {
                showdownAudioList = new List<GameObject>();
            }
            GameObject showdownAudio = commonScreenObject.createAudioPrefabs("audio_sfx_cutscene");
            showdownAudio.name = "audio_sfx_showdown_" + audioName;
            AudioSource source = showdownAudio.GetComponent<AudioSource>();
            source.clip = commonScreenObject.loadAudioClip("SFX/" + audioName);

            if (audioName.Contains("Loop"))
            {
                source.loop = true;
            }
            else
            {
                source.loop = false;
            }
            source.Play();
            showdownAudioList.Add(showdownAudio);
            destroyAllEffect();
        }
    }

    /// <summary>
    /// Stops every instance whose name matches, duplicates included, and the sweep then destroys
    /// them. The list is created if missing, and the sweep runs even with sound off, though nothing
    /// is stopped then.
    /// </summary>
    public void stopShowdownAudio(string audioName)
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (showdownAudioList == null)
        {
            showdownAudioList = new List<GameObject>();
        }
        foreach (GameObject aObject in showdownAudioList)
        {
            if (aObject != null && aObject.name == "audio_sfx_showdown_" + audioName && soundFlag == 1)
            {
                if (aObject.GetComponent<AudioSource>().isPlaying)
                {
                    aObject.GetComponent<AudioSource>().Stop();
                }
            }
        }
        destroyAllEffect();
    }

    public void playGameOverAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            gameOverAudio = commonScreenObject.createAudioPrefabs("audio_fanfare_gameOver");
            gameOverAudio.GetComponent<AudioSource>().Play();
            destroyAllEffect();
        }
    }

    public void playObjectiveGameOverAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            objectiveGameOverAudio = commonScreenObject.createAudioPrefabs("audio_fanfare_objectiveGameOver");
            objectiveGameOverAudio.GetComponent<AudioSource>().Play();
            destroyAllEffect();
        }
    }

    /// <summary>
    /// Keeps at most one looping sound per station id. A new loop is created when the id is absent
    /// or its loop has stopped. The Add relies on the sweep having dropped a stopped entry, because
    /// Dictionary.Add throws on a key that is still present.
    /// </summary>
    public void playStationLoopAudio(string sId, string sSfx)
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            if (stationLoopList == null)
            {
                stationLoopList = new Dictionary<string, GameObject>();
            }

            if (!stationLoopList.ContainsKey(sId) || !stationLoopList[sId].GetComponent<AudioSource>().isPlaying)
            {
                GameObject loopAudio = commonScreenObject.createAudioPrefabsMultiple("audio_sfx_stationLoop", "audio_sfx_stationLoop_" + sId);
                AudioSource loopSource = loopAudio.GetComponent<AudioSource>();
                loopSource.loop = true;
                loopSource.clip = commonScreenObject.loadAudioClip("SFX/" + sSfx);
                loopSource.Play();
                stationLoopList.Add(sId, loopAudio);
            }
            destroyAllEffect();
        }
    }

    /// <summary>
    /// Stops the station's loop; the sweep that follows removes its entry so the same id can start
    /// again.
    /// </summary>
    public void stopStationLoopAudio(string sId)
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (stationLoopList != null && soundFlag == 1)
        {
            if (stationLoopList.ContainsKey(sId))
            {
                if (stationLoopList[sId].GetComponent<AudioSource>().isPlaying)
                {
                    stationLoopList[sId].GetComponent<AudioSource>().Stop();
                    destroyAllEffect();
                }
            }
        }
    }

    /// <summary>
    /// Releases both the station's own loop and its claim on the shared maintenance loop.
    /// </summary>
    public void stopAllStationLoopAudio(string sId)
    {
        stopStationLoopAudio(sId);
        stopStationMaintenanceLoopAudio(sId);
    }

    public void playProcessEndAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            processEndAudio = commonScreenObject.createAudioPrefabs("audio_sfx_processEnd");
            AudioSource swoopingSource = processEndAudio.GetComponent<AudioSource>();
            swoopingSource.Play();
            destroyAllEffect();
        }
    }

    public void playStationPurchasedAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            GameObject swooping = commonScreenObject.createAudioPrefabs("audio_sfx_purchaseStation");
            AudioSource swoopingSource = swooping.GetComponent<AudioSource>();
            swoopingSource.Play();
            destroyAllEffect();
        }
    }

    public void playStationBreakdownAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            GameObject swooping = commonScreenObject.createAudioPrefabs("audio_sfx_stationBreakdown");
            AudioSource swoopingSource = swooping.GetComponent<AudioSource>();
            swoopingSource.Play();
            destroyAllEffect();
        }
    }

    public void playMaintenanceDoneAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            GameObject swooping = commonScreenObject.createAudioPrefabs("audio_sfx_maintenanceDone");
            AudioSource swoopingSource = swooping.GetComponent<AudioSource>();
            swoopingSource.Play();
            destroyAllEffect();
        }
    }

    public void playStationErrorAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            stationErrorAudio = commonScreenObject.createAudioPrefabs("audio_sfx_stationError");
            AudioSource swoopingSource = stationErrorAudio.GetComponent<AudioSource>();
            swoopingSource.Play();
            destroyAllEffect();
        }
    }

    /// <summary>
    /// The id list is created even when sound is off, but ids are recorded only while sound is on.
    /// </summary>
    public void playStationMaintentanceLoopAudio(string sId)
    {
        if (stationMaintenanceIdList == null)
        {
            stationMaintenanceIdList = new List<string>();
        }
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            // The id is added when it is new or when the shared loop is not running, and a new loop
            // is spawned only in the latter case. An id can therefore enter the list more than once.
            if (!stationMaintenanceIdList.Contains(sId) || stationMaintenanceLoop == null || !stationMaintenanceLoop.GetComponent<AudioSource>().isPlaying)
            {
                // Only one maintenance loop plays however many stations register; later ids only
                // add themselves to the list.
                if (stationMaintenanceLoop == null || !stationMaintenanceLoop.GetComponent<AudioSource>().isPlaying)
                {
                    stationMaintenanceLoop = commonScreenObject.createAudioPrefabs("audio_sfx_stationMaintenance");
                    AudioSource loopSource = stationMaintenanceLoop.GetComponent<AudioSource>();
                    loopSource.loop = true;
                    loopSource.Play();
                }
                stationMaintenanceIdList.Add(sId);
            }
            destroyAllEffect();
        }
    }

    /// <summary>
    /// List.Remove drops only the first match, so an id registered twice needs two stops. The id is
    /// removed even with sound off, but the loop stops only when the list is empty and sound is on.
    /// Example: with ids [a, b], stopping a leaves [b] and the loop runs on; stopping b empties the
    /// list and stops it.
    /// </summary>
    public void stopStationMaintenanceLoopAudio(string sId)
    {
        if (stationMaintenanceIdList == null)
        {
            stationMaintenanceIdList = new List<string>();
        }
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);

        if (stationMaintenanceIdList.Contains(sId))
        {
            stationMaintenanceIdList.Remove(sId);
        }

        if (stationMaintenanceLoop != null && soundFlag == 1 && stationMaintenanceIdList.Count < 1)
        {
            if (stationMaintenanceLoop.GetComponent<AudioSource>().isPlaying)
            {
                stationMaintenanceLoop.GetComponent<AudioSource>().Stop();
                destroyAllEffect();
            }
        }
    }

    /// <summary>
    /// Each call adds an overlapping instance using one of three clips, pillar-move-1 to
    /// pillar-move-3, because the integer Random.Range excludes 4.
    /// </summary>
    public void playPillarMoveAudio(string aId)
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            if (pillarMoveAudioList == null)
            {
                pillarMoveAudioList = new List<GameObject>();
            }

            GameObject pillarMove = commonScreenObject.createAudioPrefabsMultiple("audio_sfx_pillarMove", "audio_sfx_pillarMove_" + aId);
            AudioSource pillarSource = pillarMove.GetComponent<AudioSource>();
            pillarSource.clip = commonScreenObject.loadAudioClip("SFX/pillar-move-" + UnityEngine.Random.Range(1, 4));
            pillarSource.Play();
            pillarMoveAudioList.Add(pillarMove);
            destroyAllEffect();
        }
    }

    public void playPowerUpAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            powerUpAudio = commonScreenObject.createAudioPrefabs("audio_sfx_powerUp");
            AudioSource powerUpSource = powerUpAudio.GetComponent<AudioSource>();
            powerUpSource.Play();
            destroyAllEffect();
        }
    }

    /// <summary>
    /// The variant is chosen by prefab name, suffix 1 to 3, not by swapping the clip.
    /// </summary>
    public void playSinnerScreamAudio(string aId)
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            if (sinnerScreamAudioList == null)
            {
                sinnerScreamAudioList = new List<GameObject>();
            }

            GameObject sinnerScream = commonScreenObject.createAudioPrefabsMultiple("audio_sfx_sinnerScream_" + UnityEngine.Random.Range(1, 4), "audio_sfx_sinnerScream_" + aId);
            AudioSource source = sinnerScream.GetComponent<AudioSource>();
            source.Play();
            sinnerScreamAudioList.Add(sinnerScream);
            destroyAllEffect();
        }
    }

    /// <summary>
    /// Does nothing new while the loop runs; a second call only sweeps. A stopped or destroyed loop
    /// is replaced by a fresh instance. The wash, stove, bar and timer loops below follow the same
    /// pattern.
    /// </summary>
    public void playPitLoopAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            if (pitLoopAudio == null || !pitLoopAudio.GetComponent<AudioSource>().isPlaying)
            {
                pitLoopAudio = commonScreenObject.createAudioPrefabs("audio_sfx_pitLoop");
                AudioSource pitSource = pitLoopAudio.GetComponent<AudioSource>();
                pitSource.loop = true;
                pitSource.Play();
            }
            destroyAllEffect();
        }
    }

    /// <summary>
    /// Stopping makes the loop silent, so the following sweep destroys it and the next play builds
    /// a new one.
    /// </summary>
    public void stopPitLoopAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (pitLoopAudio != null && soundFlag == 1)
        {
            if (pitLoopAudio.GetComponent<AudioSource>().isPlaying)
            {
                pitLoopAudio.GetComponent<AudioSource>().Stop();
                destroyAllEffect();
            }
        }
    }

    /// <summary>
    /// Range(1, 3) yields 1 or 2, choosing between two heaven clips.
    /// </summary>
    public void playSendToHeavenAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            sendToHeavenAudio = commonScreenObject.createAudioPrefabs("audio_sfx_sendToHeaven");
            AudioSource sinnerSource = sendToHeavenAudio.GetComponent<AudioSource>();
            sinnerSource.clip = commonScreenObject.loadAudioClip("SFX/hpwth-heaven-" + UnityEngine.Random.Range(1, 3));
            sinnerSource.Play();
            destroyAllEffect();
        }
    }

    /// <summary>
    /// The variant comes from one of three prefabs, suffixes 1 to 3.
    /// </summary>
    public void playWantedSinnerAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            wantedSinnerAudio = commonScreenObject.createAudioPrefabs("audio_sfx_wantedSinner_" + UnityEngine.Random.Range(1, 4));
            AudioSource sinnerSource = wantedSinnerAudio.GetComponent<AudioSource>();
            sinnerSource.Play();
            destroyAllEffect();
        }
    }

    public void playWashLoopAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            if (washLoopAudio == null || !washLoopAudio.GetComponent<AudioSource>().isPlaying)
            {
                washLoopAudio = commonScreenObject.createAudioPrefabs("audio_sfx_washLoop");
                AudioSource washSource = washLoopAudio.GetComponent<AudioSource>();
                washSource.loop = true;
                washSource.Play();
            }
            destroyAllEffect();
        }
    }

    public void stopWashLoopAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (washLoopAudio != null && soundFlag == 1)
        {
            if (washLoopAudio.GetComponent<AudioSource>().isPlaying)
            {
                washLoopAudio.GetComponent<AudioSource>().Stop();
                destroyAllEffect();
            }
        }
    }

    /// <summary>
    /// One of two completion clips, suffix 1 or 2.
    /// </summary>
    public void playWashCompleteAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            washCompleteAudio = commonScreenObject.createAudioPrefabs("audio_sfx_washComplete");
            AudioSource washSource = washCompleteAudio.GetComponent<AudioSource>();
            washSource.clip = commonScreenObject.loadAudioClip("SFX/hpwth-washing-complete-" + UnityEngine.Random.Range(1, 3));
            washSource.Play();
            destroyAllEffect();
        }
    }

    public void playStoveLoopAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            if (stoveLoopAudio == null || !stoveLoopAudio.GetComponent<AudioSource>().isPlaying)
            {
                stoveLoopAudio = commonScreenObject.createAudioPrefabs("audio_sfx_stoveLoop");
                AudioSource stoveSource = stoveLoopAudio.GetComponent<AudioSource>();
                stoveSource.loop = true;
                stoveSource.Play();
            }
            destroyAllEffect();
        }
    }

    public void stopStoveLoopAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (stoveLoopAudio != null && soundFlag == 1)
        {
            if (stoveLoopAudio.GetComponent<AudioSource>().isPlaying)
            {
                stoveLoopAudio.GetComponent<AudioSource>().Stop();
                destroyAllEffect();
            }
        }
    }

    public void playBarLoopAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            if (barLoopAudio == null || !barLoopAudio.GetComponent<AudioSource>().isPlaying)
            {
                barLoopAudio = commonScreenObject.createAudioPrefabs("audio_sfx_barLoop");
                AudioSource barSource = barLoopAudio.GetComponent<AudioSource>();
                barSource.loop = true;
                barSource.Play();
            }
            destroyAllEffect();
        }
    }

    public void stopBarLoopAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (barLoopAudio != null && soundFlag == 1)
        {
            if (barLoopAudio.GetComponent<AudioSource>().isPlaying)
            {
                barLoopAudio.GetComponent<AudioSource>().Stop();
                destroyAllEffect();
            }
        }
    }

    public void playBaaleyPlusAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            baaleyPlusAudio = commonScreenObject.createAudioPrefabs("audio_sfx_baaleyPlus");
            AudioSource baaleyPlusSource = baaleyPlusAudio.GetComponent<AudioSource>();
            baaleyPlusSource.Play();
            destroyAllEffect();
        }
    }

    public void playBaaleyServeAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            baaleyServeAudio = commonScreenObject.createAudioPrefabs("audio_sfx_baaleyServe");
            AudioSource baaleyServeSource = baaleyServeAudio.GetComponent<AudioSource>();
            // Range(1, 3) picks suffix 1 or 2 for the serve clip.
            baaleyServeSource.clip = commonScreenObject.loadAudioClip("SFX/hpwth-baaleys-serve-" + UnityEngine.Random.Range(1, 3));
            baaleyServeSource.Play();
            destroyAllEffect();
        }
    }

    public void playCookingEndAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            cookingEndAudio = commonScreenObject.createAudioPrefabs("audio_sfx_cookingEnd");
            AudioSource cookingEndSource = cookingEndAudio.GetComponent<AudioSource>();
            cookingEndSource.Play();
            destroyAllEffect();
        }
    }

    public void playNewDishAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            newDishAudio = commonScreenObject.createAudioPrefabs("audio_sfx_newDish");
            AudioSource newDishSource = newDishAudio.GetComponent<AudioSource>();
            newDishSource.Play();
            destroyAllEffect();
        }
    }

    /// <summary>
    /// Adds an overlapping instance per request id with one of three clips; instances stay in the
    /// list until the sweep finds them silent.
    /// </summary>
    public void playRequestSuccessAudio(string aId)
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            if (requestSuccessAudioList == null)
            {
                requestSuccessAudioList = new List<GameObject>();
            }

            GameObject requestSuccessAudio = commonScreenObject.createAudioPrefabsMultiple("audio_sfx_requestSuccess", "audio_sfx_requestSuccess_" + aId);
            AudioSource requestSuccessSource = requestSuccessAudio.GetComponent<AudioSource>();
            requestSuccessSource.clip = commonScreenObject.loadAudioClip("SFX/request-success-" + UnityEngine.Random.Range(1, 4));
            requestSuccessSource.Play();
            requestSuccessAudioList.Add(requestSuccessAudio);
            destroyAllEffect();
        }
    }

    /// <summary>
    /// When ifPlayed is true the sound is started and then paused at once, so it stays silent;
    /// otherwise it plays normally. The flag holds until setIfPlayed changes it.
    /// </summary>
    public void playPatienceLowAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            patienceLowAudio = commonScreenObject.createAudioPrefabs("audio_sfx_patienceLow");
            AudioSource patienceLowSource = patienceLowAudio.GetComponent<AudioSource>();
            patienceLowSource.Play();
            if(ifPlayed && patienceLowAudio.GetComponent<AudioSource>().isPlaying) {
                patienceLowSource.Pause();
            }
            destroyAllEffect();
        }
    }
    
    public void setIfPlayed(bool played) {
        ifPlayed = played;
    }

    public void playGodNewRequestAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            GameObject godNewRequestAudio = commonScreenObject.createAudioPrefabs("audio_sfx_godNewRequest");
            AudioSource godNewRequestSource = godNewRequestAudio.GetComponent<AudioSource>();
            godNewRequestSource.Play();
            destroyAllEffect();
        }
    }

    /// <summary>
    /// The id picks one of four clips; any other id leaves the prefab's own clip to play.
    /// </summary>
    public void playGodLevelUpAudio(string deityRefId)
    {

        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            godLevelUpAudio = commonScreenObject.createAudioPrefabs("audio_sfx_godLevelUp");
            AudioSource godLevelUpSource = godLevelUpAudio.GetComponent<AudioSource>();
            switch (deityRefId)
            {
                case "701":
                    godLevelUpSource.clip = commonScreenObject.loadAudioClip("SFX/hpwth_godlevel_norse_v01");
                    break;
                case "702":
                    godLevelUpSource.clip = commonScreenObject.loadAudioClip("SFX/hpwth_godlevel_greek_v01");
                    break;
                case "703":
                    godLevelUpSource.clip = commonScreenObject.loadAudioClip("SFX/hpwth_godlevel_japan_v01");
                    break;
                case "704":
                    godLevelUpSource.clip = commonScreenObject.loadAudioClip("SFX/hpwth_godlevel_egypt_v01");
                    break;
            }
            godLevelUpSource.Play();
            destroyAllEffect();
        }
    }

    public void playTimerOutLoopAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            if (timerOutLoopAudio == null || !timerOutLoopAudio.GetComponent<AudioSource>().isPlaying)
            {
                timerOutLoopAudio = commonScreenObject.createAudioPrefabs("audio_sfx_timerOutLoop");
                AudioSource timerOutLoopSource = timerOutLoopAudio.GetComponent<AudioSource>();
                timerOutLoopSource.loop = true;
                timerOutLoopSource.Play();
            }
            destroyAllEffect();
        }
    }

    public void stopTimerOutLoopAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (timerOutLoopAudio != null && soundFlag == 1)
        {
            if (timerOutLoopAudio.GetComponent<AudioSource>().isPlaying)
            {
                timerOutLoopAudio.GetComponent<AudioSource>().Stop();
                destroyAllEffect();
            }
        }
    }

    public void playPhaseChangeAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            phaseChangeAudio = commonScreenObject.createAudioPrefabs("audio_sfx_phaseChange");
            AudioSource phaseChangeSource = phaseChangeAudio.GetComponent<AudioSource>();
            phaseChangeSource.Play();
            destroyAllEffect();
        }
    }

    public void playStageEndAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            stageEndAudio = commonScreenObject.createAudioPrefabs("audio_sfx_stageEnd");
            AudioSource stageEndSource = stageEndAudio.GetComponent<AudioSource>();
            stageEndSource.Play();
            destroyAllEffect();
        }
    }

    public void playObjectiveCompleteAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            objectiveCompleteAudio = commonScreenObject.createAudioPrefabs("audio_fanfare_objectiveComplete");
            objectiveCompleteAudio.GetComponent<AudioSource>().Play();
            destroyAllEffect();
        }
    }

    public void playChestOpenAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            chestOpenAudio = commonScreenObject.createAudioPrefabs("audio_sfx_chestOpen");
            AudioSource chestOpenSource = chestOpenAudio.GetComponent<AudioSource>();
            chestOpenSource.Play();
            destroyAllEffect();
        }
    }

    public void playGeneralRewardAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            generalRewardAudio = commonScreenObject.createAudioPrefabs("audio_sfx_generalReward");
            AudioSource generalRewardSource = generalRewardAudio.GetComponent<AudioSource>();
            generalRewardSource.Play();
            destroyAllEffect();
        }
    }

    public void playQualitySelectAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            qualitySelectAudio = commonScreenObject.createAudioPrefabs("audio_sfx_qualitySelection");
            AudioSource qualitySelectSource = qualitySelectAudio.GetComponent<AudioSource>();
            qualitySelectSource.Play();
            destroyAllEffect();
        }
    }

    /// <summary>
    /// Same pattern as playRequestSuccessAudio, using the three request-failed clips.
    /// </summary>
    public void PlayRequestFailedAudio(string aId)
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            if (requestFailedAudioList == null)
            {
                requestFailedAudioList = new List<GameObject>();
            }

            GameObject requestFailedAudio = commonScreenObject.createAudioPrefabsMultiple("audio_sfx_requestFailed", "audio_sfx_requestFailed_" + aId);
            AudioSource requestFailedSource = requestFailedAudio.GetComponent<AudioSource>();
            requestFailedSource.clip = commonScreenObject.loadAudioClip("SFX/request-failed-" + UnityEngine.Random.Range(1, 4));
            requestFailedSource.Play();
            requestFailedAudioList.Add(requestFailedAudio);
            destroyAllEffect();
        }
    }

    public void playPenaltyAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            penaltyAudio = commonScreenObject.createAudioPrefabs("audio_sfx_penalty");
            AudioSource penaltySource = penaltyAudio.GetComponent<AudioSource>();
            // Reuses the three request-failed clips on the penalty prefab.
            penaltySource.clip = commonScreenObject.loadAudioClip("SFX/request-failed-" + UnityEngine.Random.Range(1, 4));
            penaltySource.Play();
            destroyAllEffect();
        }
    }

    public void playLogoObtainedAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            logoObtainedAudio = commonScreenObject.createAudioPrefabs("audio_sfx_logo");
            AudioSource logoObtainedSource = logoObtainedAudio.GetComponent<AudioSource>();
            logoObtainedSource.Play();
            destroyAllEffect();
        }
    }

    /// <summary>
    /// Auditions a caller-supplied clip through a prefab from the BGMPrefab path. It is gated on
    /// the sound flag, not the music flag, and goes through the effect sweep.
    /// </summary>
    public void playBgmTestAudio(AudioClip bgmClip)
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            bgmTestAudio = commonScreenObject.createAudioPrefabs("BGMPrefab/audio_bgm_Test");
            AudioSource audioSource = bgmTestAudio.GetComponent<AudioSource>();
            audioSource.clip = bgmClip;
            audioSource.Play();
            destroyAllEffect();
        }
    }

    public void stopBgmTestAudio()
    {
        // Stopping leaves the object in place for the next sweep to destroy.
        if (bgmTestAudio != null)
        {
            bgmTestAudio.GetComponent<AudioSource>().Stop();
        }
    }

    public void playSfxTestAudio(AudioClip sfxClip)
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if (soundFlag == 1)
        {
            sfxTestAudio = commonScreenObject.createAudioPrefabs("SFXPrefab/audio_sfx_Test");
            AudioSource audioSource = sfxTestAudio.GetComponent<AudioSource>();
            audioSource.clip = sfxClip;
            audioSource.Play();
            destroyAllEffect();
        }
    }

    public void stopSfxTestAudio()
    {
        if (sfxTestAudio != null)
        {
            sfxTestAudio.GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Sweeps the tracked effects: each single object is destroyed only if silent, and each list or
    /// dictionary is replaced by a new one holding only the entries still playing. It runs after
    /// the play and stop calls, so a finished effect lingers until the next audio call.
    /// </summary>
    public void destroyAllEffect()
    {
        destroyEffectImmediately(clickAudio);
        destroyEffectImmediately(noClickAudio);

        destroyEffectImmediately(sfxTestAudio);
        destroyEffectImmediately(bgmTestAudio);

        // The helpers return new collections, and assigning them back is needed because
        // destroySfxObjList empties the list it is given.
        stationLoopList = destroySfxObjDictionary(stationLoopList);
        destroyEffectImmediately(processEndAudio);
        destroyEffectImmediately(stationErrorAudio);
        pillarMoveAudioList = destroySfxObjList(pillarMoveAudioList);
        destroyEffectImmediately(powerUpAudio);
        destroyEffectImmediately(stationMaintenanceLoop);
        sinnerScreamAudioList = destroySfxObjList(sinnerScreamAudioList);
        destroyEffectImmediately(pitLoopAudio);
        destroyEffectImmediately(sendToHeavenAudio);
        destroyEffectImmediately(wantedSinnerAudio);
        destroyEffectImmediately(washLoopAudio);
        destroyEffectImmediately(washCompleteAudio);
        destroyEffectImmediately(stoveLoopAudio);
        destroyEffectImmediately(barLoopAudio);
        destroyEffectImmediately(baaleyPlusAudio);
        destroyEffectImmediately(baaleyServeAudio);
        destroyEffectImmediately(cookingEndAudio);
        destroyEffectImmediately(newDishAudio);
        requestSuccessAudioList = destroySfxObjList(requestSuccessAudioList);
        destroyEffectImmediately(godLevelUpAudio);

        destroyEffectImmediately(timerOutLoopAudio);
        destroyEffectImmediately(phaseChangeAudio);
        destroyEffectImmediately(stageEndAudio);
        destroyEffectImmediately(chestOpenAudio);
        destroyEffectImmediately(generalRewardAudio);
        destroyEffectImmediately(qualitySelectAudio);
        requestFailedAudioList = destroySfxObjList(requestFailedAudioList);
        destroyEffectImmediately(penaltyAudio);
        destroyEffectImmediately(logoObtainedAudio);
       
        destroyEffectImmediately(dialogueAudio);
        showdownAudioList = destroySfxObjList(showdownAudioList);
        destroyEffectImmediately(gameOverAudio);
        destroyEffectImmediately(objectiveGameOverAudio);
    }

    /// <summary>
    /// Drains the list from the front: null entries are dropped, silent objects destroyed and
    /// playing ones moved to the result. The input ends empty. Example: [null, silentA, playingB]
    /// destroys A and returns [B].
    /// </summary>
    public List<GameObject> destroySfxObjList(List<GameObject> aList)
    {
        List<GameObject> retList = new List<GameObject>();
        if (aList != null)
        {
            while (aList.Count > 0)
            {
                if (aList[0] == null)
                {
                    aList.RemoveAt(0);
                }
                else
                {
                    if (!aList[0].GetComponent<AudioSource>().isPlaying)
                    {
                        GameObject obj = aList[0];
                        aList.RemoveAt(0);
                        commonScreenObject.destroyPrefabImmediate(obj);
                    }
                    else
                    {
                        retList.Add(aList[0]);
                        aList.RemoveAt(0);
                    }
                }
            }
        }
        return retList;
    }

    /// <summary>
    /// Builds a fresh dictionary instead of removing entries while iterating, which the enumerator
    /// would reject. Null values and silent objects are left out, silent ones are also destroyed,
    /// and the input itself is not modified.
    /// </summary>
    public Dictionary<string, GameObject> destroySfxObjDictionary(Dictionary<string, GameObject> aList)
    {
        Dictionary<string, GameObject> retList = new Dictionary<string, GameObject>();
        if (aList != null)
        {
            foreach(string key in aList.Keys)
            {
                if (aList[key] == null)
                {
                }
                else
                {
                    if (!aList[key].GetComponent<AudioSource>().isPlaying)
                    {
                        GameObject obj = aList[key];
                        commonScreenObject.destroyPrefabImmediate(obj);
                    }
                    else
                    {
                        retList.Add(key, aList[key]);
                    }
                }
            }
        }
        return retList;
    }



    /// <summary>
    /// Same drain as destroySfxObjList, but currentBGM and prevBGM are kept even when silent. That
    /// is how a track just built by setBGM and not yet started, or one halted by stopBGMAudio,
    /// survives the purge.
    /// </summary>
    public List<GameObject> destroyBgmObjList(List<GameObject> aList)
    {
        List<GameObject> retList = new List<GameObject>();
        GameObject bgmPlaying = null;
        if (aList != null)
        {
            while (aList.Count > 0)
            {
                if (aList[0] == null)
                {
                    aList.RemoveAt(0);
                }
                else
                {
                    if (!aList[0].GetComponent<AudioSource>().isPlaying && aList[0] != prevBGM && aList[0] != currentBGM)
                    {
                        GameObject obj = aList[0];
                        aList.RemoveAt(0);
                        commonScreenObject.destroyPrefabImmediate(obj);
                    }
                    else
                    {
                        bgmPlaying = aList[0];
                        retList.Add(bgmPlaying);
                        aList.RemoveAt(0);
                    }
                }
            }
        }
        return retList;
    }

    /// <summary>
    /// Prunes the field and cutscene lists and the start screen, starch shop and credits objects,
    /// never touching currentBGM or prevBGM.
    /// </summary>
    public void destroyAllBGM()
    {
        fieldBGMList = destroyBgmObjList(fieldBGMList);

        destroyBGMImmediately(startScreenBGM);

        destroyBGMImmediately(starchShopBGM);

        destroyBGMImmediately(creditsBGM);

        cutsceneBGMList = destroyBgmObjList(cutsceneBGMList);
    }

    /// <summary>
    /// Same guard as destroyBGMImmediately, but Destroy defers removal to the end of the frame.
    /// </summary>
    public void destroyBGM(GameObject aObject)
    {
        if (aObject != null && currentBGM != aObject && prevBGM != aObject)
        {
            Destroy(aObject);
        }
    }

    public void destroyBGMImmediately(GameObject aObject)
    {
        if (aObject != null && currentBGM != aObject && prevBGM != aObject)
        {
            DestroyImmediate(aObject);
        }
    }

    /// <summary>
    /// A playing object is left alone so a later sweep can pick it up once it falls silent.
    /// </summary>
    public void destroyEffectImmediately(GameObject aObject)
    {
        if (aObject != null)
        {
            if (!aObject.GetComponent<AudioSource>().isPlaying)
            {
                DestroyImmediate(aObject);
            }
        }
    }

    /// <summary>
    /// Recording the target before starting the coroutine is what retires older fades: each loop
    /// runs only while targetHighPassValue equals its own argument, so the latest call wins.
    /// </summary>
    public void fadeHighPassFilter(float aValue)
    {
        targetHighPassValue = aValue;
        StartCoroutine(doHighPassFilterFade(targetHighPassValue));
    }

    /// <summary>
    /// Moves the high-pass cutoff 20 Hz every 0.01 s or slower. Example: 1000 Hz to 500 Hz takes 25
    /// steps, at least 0.25 s. A downward fade enables the filter first; on the way up, a step that
    /// passes the target is clamped to it and switches the filter off.
    /// </summary>
    public IEnumerator doHighPassFilterFade(float aValue)
    {
        if (highPassFilter.cutoffFrequency > aValue)
        {
            highPassFilter.enabled = true;
            while (targetHighPassValue == aValue && highPassFilter.cutoffFrequency > aValue)
            {
                highPassFilter.cutoffFrequency -= 20;
                // The clamp keeps the last step from passing the target; e.g. 510 Hz minus 20
                // would give 490, so it is set to 500.
                if (highPassFilter.cutoffFrequency < aValue)
                {
                    highPassFilter.cutoffFrequency = aValue;
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
        else if (highPassFilter.cutoffFrequency < aValue)
        {
            while (targetHighPassValue == aValue && highPassFilter.cutoffFrequency < aValue)
            {
                highPassFilter.cutoffFrequency += 20;
                if (highPassFilter.cutoffFrequency > aValue)
                {
                    highPassFilter.cutoffFrequency = aValue;
                    highPassFilter.enabled = false;
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    /// <summary>
    /// Sets the current track's low-pass cutoff at once. Updating targetLowPassValue also ends any
    /// running low-pass fade at its next step. Nothing happens if the track has no
    /// AudioLowPassFilter.
    /// </summary>
    public void setBgmLowPassFilter(float aValue)
    {
        if (currentBGM != null && currentBGM.GetComponent<AudioLowPassFilter>() != null)
        {
            targetLowPassValue = aValue;
            AudioLowPassFilter lowPassFilter = currentBGM.GetComponent<AudioLowPassFilter>();
            lowPassFilter.cutoffFrequency = targetLowPassValue;
        }
    }

    /// <summary>
    /// Fades in 300 Hz steps on whichever track is current when the call is made.
    /// </summary>
    public void fadeBgmLowPassFilter(float aValue)
    {
        if (currentBGM != null && currentBGM.GetComponent<AudioLowPassFilter>() != null)
        {
            targetLowPassValue = aValue;
            StartCoroutine(doBgmLowPassFilterFade(targetLowPassValue));
        }
    }

    /// <summary>
    /// The filter is captured once, so a fade keeps working on its original track if currentBGM
    /// changes, and the null checks end it when that track is destroyed. Reaching the target
    /// exactly also finishes the fade: 600 to 1500 Hz goes 900, 1200, 1500, then the filter is
    /// disabled.
    /// </summary>
    public IEnumerator doBgmLowPassFilterFade(float aValue)
    {
        AudioLowPassFilter lowPassFilter = currentBGM.GetComponent<AudioLowPassFilter>();
        if (lowPassFilter.cutoffFrequency > aValue)
        {
            lowPassFilter.enabled = true;
            while (lowPassFilter != null && targetLowPassValue == aValue && lowPassFilter.cutoffFrequency > aValue)
            {
                lowPassFilter.cutoffFrequency -= 300;
                if (lowPassFilter.cutoffFrequency <= aValue)
                {
                    lowPassFilter.cutoffFrequency = aValue;
                }
                 yield return new WaitForSeconds(0.01f);
            }
        }
        else if (lowPassFilter.cutoffFrequency < aValue)
        {
            while (lowPassFilter != null && targetLowPassValue == aValue && lowPassFilter.cutoffFrequency < aValue)
            {
                lowPassFilter.cutoffFrequency += 300;
                if (lowPassFilter.cutoffFrequency >= aValue)
                {
                    lowPassFilter.cutoffFrequency = aValue;
                    lowPassFilter.enabled = false;
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    /// <summary>
    /// Maps the 0 to 1 level to decibels on the mixer's exposed "BGMVolume" parameter as
    /// (level^0.2) * 80 - 80. Example: 0.7 gives about 0.931, so about -5.5 dB; 0.5 gives about
    /// -10.4 dB; 0 gives -80 and 1 gives 0. The value is read back only for the debug log.
    /// </summary>
    public void setBgmVolume(float aVolume)
    {
        loseFocus = false;
        bgmVolume = aVolume;
        soundMixer.SetFloat("BGMVolume", adjustVolume(bgmVolume) * 80 - 80);

        float value = 0f;
        soundMixer.GetFloat("BGMVolume", out value);
        CommonAPI.debug("setBgmVolume " + bgmVolume + " -> " + value);
    }

    /// <summary>
    /// The fifth root lifts low slider values before the linear decibel map; e.g. 0.1 becomes about
    /// 0.631, which is about -29.5 dB instead of -72 dB.
    /// </summary>
    private float adjustVolume(float aMult)
    {
        return Mathf.Pow(aMult, 0.2f);
    }

    /// <summary>
    /// Mutes music by storing 0 as the level, so the previous value is lost; a level must be passed
    /// to setBgmVolume to restore it, which also clears loseFocus.
    /// </summary>
    public void setBgmVolumeLoseFocus()
    {
        loseFocus = true;
        bgmVolume = 0;
        soundMixer.SetFloat("BGMVolume", adjustVolume(bgmVolume) * 80 - 80);
    }

    /// <summary>
    /// Same mapping onto the "SFXVolume" parameter; the default 0.5 gives about -10.4 dB.
    /// </summary>
    public void setSfxVolume(float aVolume)
    {
        loseFocus = false;
        sfxVolume = aVolume;
        soundMixer.SetFloat("SFXVolume", adjustVolume(sfxVolume) * 80 - 80);

        float value = 0f;
        soundMixer.GetFloat("SFXVolume", out value);
        CommonAPI.debug("setSfxVolume " + sfxVolume + " -> " + value);
    }

    /// <summary>
    /// Effect counterpart of setBgmVolumeLoseFocus; getSfxVolume returns 0 until a level is set
    /// again.
    /// </summary>
    public void setSfxVolumeLoseFocus()
    {
        loseFocus = true;
        sfxVolume = 0;
        soundMixer.SetFloat("SFXVolume", adjustVolume(sfxVolume) * 80 - 80);
    }

    public float getBgmVolume()
    {
        return bgmVolume;
    }

    public float getSfxVolume()
    {
        return sfxVolume;
    }

    /// <summary>
    /// Raises one source by volDiff every waitTime until it reaches the current sfxVolume, clamping
    /// the last step, and ends early if the source is destroyed. Example: from 0.2 toward 0.5 it
    /// takes about six steps.
    /// </summary>
    public IEnumerator fadeMax(AudioSource aAudio)
    {
        bool fading = true;
        while (fading && aAudio != null)
        {
            if (aAudio.volume >= sfxVolume)
            {
                fading = false;
                aAudio.volume = sfxVolume;
            }
            else
            {
                aAudio.volume += volDiff;
                if (aAudio.volume > sfxVolume)
                {
                    aAudio.volume = sfxVolume;
                    fading = false;
                }
            }
            yield return new WaitForSeconds(waitTime);
        }
    }

    /// <summary>
    /// Lowers a source toward a floor of one fifth of sfxVolume rather than to silence. Example:
    /// with sfxVolume 0.5 the floor is 0.1, so a source at 0.5 needs about eight steps.
    /// </summary>
    public IEnumerator fadeMin(AudioSource aAudio)
    {
        bool fading = true;
        while (fading && aAudio != null)
        {
            if (aAudio.volume <= 0.2f * sfxVolume)
            {
                fading = false;
                aAudio.volume = 0.2f * sfxVolume;
            }
            else
            {
                aAudio.volume -= volDiff;
                if (aAudio.volume < 0.2f * sfxVolume)
                {
                    aAudio.volume = 0.2f * sfxVolume;
                    fading = false;
                }
            }
            yield return new WaitForSeconds(waitTime);
        }
    }

    /// <summary>
    /// Stored in processEndAudio, so a ding replaces the process-end reference and is swept through
    /// that field.
    /// </summary>
    public void playDingAudio()
    {
        int soundFlag = PlayerPrefs.GetInt("soundOnOff", 1);
        if(soundFlag == 1)
        {
            processEndAudio = commonScreenObject.createAudioPrefabs("audio_sfx_ding");
            AudioSource dingSource = processEndAudio.GetComponent<AudioSource>();
            dingSource.Play();
            destroyAllEffect();
        }
    }

    /// <summary>
    /// True after a LoseFocus setter until the next normal volume set.
    /// </summary>
    public bool getLoseFocus(){
        return loseFocus;
    }
}
