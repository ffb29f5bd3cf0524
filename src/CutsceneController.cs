using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ModelEnum;

public class CutsceneController : MonoBehaviour
{
	private GameV3 game;
	private PlayerV3 player;
	private GameDataV3 gameData;
	private CommonScreenObject commonScreenObject;
	private ViewController viewController;
	private AudioController audioController;

	private bool allowClick = true;
	private string clickCheckRefId = string.Empty;

	public Object charaBase;
	public Object choiceButtonBase;

	private const int bubbleNormalWidth = 614;
	private const int bubbleShortWidth = 307;
	private const int bubbleMinHeight = 300;
	
	private const float bubbleBorderYIn = 120f;
	private const float bubbleBorderYOut = 65f;
	private const float bubbleBorderXIn = 55f;
	private const float bubbleBorderXOut = 55f;
	
	private const float choiceWidth = 480f;
	private const float choiceHeight = 80f;

	public GameObject dialoguePanel;
	public TweenScale itemTween;
	public GameObject modelRoot;
	public GameObject lightRoot;
	public TweenAlpha fadeAlpha;
	public UITexture bgTexture;

	public BoxCollider nextLineCollider;

	public RuntimeAnimatorController charController;
	public UIButton skipButton;
	public UIButton autoButton;
	public UIButton logButton;
	public Object logBase;
	public UILabel continueLabel;
	public UITexture blackMask;
	public UITexture flashScreen;

	public Camera cutsceneCamera;

	private string setId;
	private Dictionary<string, CutsceneLine> dialogueList;
	private string currentLineRefId;
	private CutsceneLine currentLine;

	private bool isForceJump = false;
	private List<string> speakerPosList;

	private bool fadeShown = false;
	private Dictionary<string, GameObject> modelList;

	private float autoProceedTimer = 0;
	private bool isAutoProceed = false;
	private float autoProceedMult;
	private string autoLineRefId = string.Empty;

	private float textSpeedMult;

	private bool autoProceedState;

	private int linesStarted;
	private int linesEnded;
	private bool isAllLinesStarted;
	private GameObject logPanel;
	private List<string> logList;
	private List<int> logPageSplitList;
	private int logOffset;

	private Coroutine camFlash;
	private List<Coroutine> typewriterList = new List<Coroutine>();
	private bool veggilAlive;

	private void Awake()
	{
		// Taller screens need a bigger camera view, so the background is scaled up with it to keep
		// filling the frame.
		bgTexture.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		
		float cAspectRatio = (float) Screen.width/Screen.height;

		if (cAspectRatio > 2f)
		{
			cutsceneCamera.orthographicSize = 1.2f;
		}
		else if (cAspectRatio > 1.7f)
		{
			cutsceneCamera.orthographicSize = 1.5f;
		}
		else if (cAspectRatio > 1.5f)
		{
			cutsceneCamera.orthographicSize = 1.7f;
		}
		else
		{
			cutsceneCamera.orthographicSize = 2.25f;
			bgTexture.transform.localScale = new Vector3(1.7f, 1.7f, 1f);
		}
	}

	private void Update()
	{
		// Space acts like the next-line click, but not while the log is open; there it closes the
		// log.
		if (nextLineCollider.enabled && logPanel == null)
		{
			if (Input.GetKeyDown(KeyCode.Space))
			{
				audioController.playClickAudio();
				doClick();
			}
		}

		if (logPanel != null)
		{
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
			{
				closeCutsceneLog();
			}
		}
	}

	public void processClick(GameObject clickObj)
	{
		string clickObjName = clickObj.name;

		if (logPanel != null)
		{
			switch (clickObjName)
			{
				case "CloseLog_button":
					audioController.playNoClickAudio();
					closeCutsceneLog();
					break;
				case "Log_upArrow":
					audioController.playClickAudio();
					offsetLog(-1);
					break;
				case "Log_downArrow":
					audioController.playClickAudio();
					offsetLog(1);
					break;
			}
		}
		else
		{
			switch (clickObjName)
			{
				case "NextLineCollider":
					audioController.playClickAudio();
					doClick();
					break;
				case "Skip_button":
					audioController.playNoClickAudio();
					skipCutscene();
					break;
				case "Log_button":
					audioController.playClickAudio();
					showCutsceneLog();
					break;
				case "Auto_button":
					audioController.playNoClickAudio();
					toggleAuto();
					break;
				default:
					// Choice buttons are named "ChoiceButton_<animRefId>_<index>"; the anim id and
					// index are read back from the name.
					string[] clickSplit = clickObjName.Split('_');
					switch (clickSplit[0])
					{
						case "ChoiceButton":
							string animRefId = clickSplit[1];
							int choice = CommonAPI.parseInt(clickSplit[2]);

							audioController.playClickAudio();

							doChoiceClick(animRefId, choice);
							break;
					}
					break;
			}
		}
	}

	private IEnumerator clickTimer()
	{
		allowClick = false;
		yield return new WaitForSeconds(0.3f);
		allowClick = true;
	}

	private void setNextLineCollider(bool aShow)
	{
		if (nextLineCollider != null)
		{
			nextLineCollider.enabled = aShow;
		}
		if (continueLabel != null)
		{
			continueLabel.gameObject.SetActive(aShow);
		}
	}

	private void doClick()
	{
		// Clicks are dropped while the fade tween runs, and clickTimer drops any click within 0.3
		// s of the last.
		if (nextLineCollider.enabled == false || fadeAlpha.enabled)
		{
			return;
		}
		else
		{
			if (allowClick)
			{
				StartCoroutine(clickTimer());
			}
			else
			{
				return;
			}
		}

		// clickCheckRefId is set to the shown line's id in showLine and cleared on use. A click
		// that arrives after the line has changed, or a second click on the same line, is ignored
		// until the id is set again.
		if (clickCheckRefId != currentLine.getCutsceneLineRefId())
		{
			return;
		}
		clickCheckRefId = string.Empty;

		setNextLineCollider(false);

		if (!checkLineDisplayComplete())
		{
			forceTypewriterEnd();
			
			// Re-arms the click so the next press, once typing has been forced to end, advances
			// the line.
			clickCheckRefId = currentLineRefId;
		}
		else
		{
			setNextLineCollider(true);

			// A scene-change line takes two clicks. The first fades to black and hides every
			// bubble; the second, with fadeShown set, takes the else branch and moves on.
			if (currentLine.checkIsSceneChange() && !fadeAlpha.enabled && !fadeShown)
			{
				fadeShown = true;
				
				commonScreenObject.tweenAlpha(fadeAlpha, 0f, 1f, 0.8f, 0f, UITweener.Style.Once, null, string.Empty, true);

				foreach(string key in modelList.Keys)
				{
					GameObject textBubbleRoot = commonScreenObject.findChild(modelList[key], "TextBubble_root").gameObject;
					TweenScale bubbleTween = commonScreenObject.findChild(textBubbleRoot, "TextBubble_bg").GetComponent<TweenScale>();
					
					hideBubble(bubbleTween);
				}
				clickCheckRefId = currentLineRefId;
			}
			else
			{
				// Clears a fade left at full alpha so the next line is not drawn under black.
				if (fadeAlpha.GetComponent<UITexture>().alpha > 0f)
				{
					fadeAlpha.enabled = false;
					fadeAlpha.GetComponent<UITexture>().alpha = 0f;
				}

				currentLineRefId = getCutsceneNextLineRefId(currentLineRefId);
				showLine(false);
			}
		}
	}

	public void skipToNextLine()
	{
		if (!checkLineDisplayComplete())
		{
			forceTypewriterEnd();
		}

		currentLineRefId = getCutsceneNextLineRefId(currentLineRefId);
		showLine(false);
	}

	private void doChoiceClick(string animRefId, int choice)
	{
		if (checkLineDisplayComplete())
		{
			CutsceneAnim clickedAnim = currentLine.getLineAnimByRefId(animRefId);
			if (clickedAnim.getCutsceneAnimRefId() == animRefId)
			{
				List<Hashtable> animChoiceList = clickedAnim.getChoiceList();

				// choice is the trailing number in the button name set in showHideChoices,
				// "ChoiceButton_<animRefId>_<index>". It indexes this anim's choice list directly.
				currentLineRefId = animChoiceList[choice]["nextRefId"].ToString();

				string choiceLine = gameData.getTextByRefId(animChoiceList[choice]["text"].ToString());
				// The chosen answer goes into the log as bare text, with no speaker prefix.
				logList.Add(choiceLine);

				showLine(false);
			}
		}
	}

	private void toggleAuto()
	{
		if (isAutoProceed)
		{
			isAutoProceed = false;
		}
		else
		{
			isAutoProceed = true;
			startAutoProceedTimer(false);
		}

		// The stored setting is inverted: 0 means auto is on and 1 means off. startCutscene reads
		// it the same way.
		int goAuto = 0;
		if (!isAutoProceed)
		{
			goAuto = 1;
		}
		gameData.getSettingsByPlayerPrefName("cutsceneAuto").setAssignedInt(goAuto);

		setAutoButtonDisplay();
	}

	private void setAutoButtonDisplay()
	{
		if (isAutoProceed)
		{		
			autoButton.normalSprite = "button-active";
			UILabel autoLabel = autoButton.GetComponentInChildren<UILabel>();
			autoLabel.color = CommonAPI.hexToColor("FFFFFF");
			autoLabel.text = gameData.getTextByRefId("cutsceneAutoOn");
		}
		else
		{
			autoButton.normalSprite = "button-inactive";
			UILabel autoLabel = autoButton.GetComponentInChildren<UILabel>();
			autoLabel.color = CommonAPI.hexToColor("505050");
			autoLabel.text = gameData.getTextByRefId("cutsceneAutoOff");
		}
	}

	public void setCutscene(string aSetId, Dictionary<string, CutsceneLine> aDialogueList)
	{
		game = GameObject.Find("Game").GetComponent<GameV3>();
		player = game.getPlayer();
		gameData = game.getGameData();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();

		setId = aSetId;
		dialogueList = aDialogueList;

		logList = new List<string>();

		continueLabel.text = gameData.getTextByRefId("cutsceneSpaceContinue");
		continueLabel.UpdateAnchors();

		skipButton.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId("cutsceneSkip");
		
		startCutscene();
	}

	public void startCutscene()
	{
		// Every set starts at its own id with "01" appended; set "30" starts at line "3001".
		currentLineRefId = setId + "01";

		isForceJump = false;
		speakerPosList = new List<string>();
		fadeShown = false;
		modelList = new Dictionary<string, GameObject>();

		autoProceedTimer = 0;

		// 0 turns auto-advance on; any other value leaves it off.
		int goAuto = gameData.getSettingsByPlayerPrefName("cutsceneAuto").getAssignedInt();
		isAutoProceed = false;
		if (goAuto == 0)
		{
			isAutoProceed = true;
		}

		// Index 0 gives 0.6, index 1 gives 1, anything above gives 1.4. The multiplier scales both
		// the line's auto time and the 1.5 s pause after it, so 1.4 waits longer.
		int autoSpeedIndex = gameData.getSettingsByPlayerPrefName("cutsceneAutoSpeed").getAssignedInt();
		autoProceedMult = 1f;
		if (autoSpeedIndex < 1)
		{
			autoProceedMult = 0.6f;
		}
		else if (autoSpeedIndex > 1)
		{
			autoProceedMult = 1.4f;
		}

		// 0 turns the typewriter off, 1 gives 1.4 (slower ticks), 3 gives 0.6 (faster ticks), and
		// any other value keeps 1.
		int speedIndex = gameData.getSettingsByPlayerPrefName("cutscene").getAssignedInt();
		textSpeedMult = 1f;
		switch (speedIndex)
		{
			case 0:
				textSpeedMult = 0f;
				break;
			case 1:
				textSpeedMult = 1.4f;
				break;
			case 3:
				textSpeedMult = 0.6f;
				break;
		}

		autoLineRefId = string.Empty;

		setAutoButtonDisplay();
		showLine(false);
	}

	public void showLine(bool isSkippedLine)
	{
		audioController.stopTextTypeAudio();

		// An empty id or one not in the set ends the cutscene. getCutsceneNextLineRefId returns
		// empty when the chain runs out.
		if (currentLineRefId != string.Empty && dialogueList.ContainsKey(currentLineRefId))
		{
			// START GAME TEMP
			bool hasPopup = false;
			switch (currentLineRefId)
			{
				case "111":
					viewController.showStartInputPopup("Dialogue_camera", -1600f);
					hasPopup = true;
					break;
				case "999":
					viewController.showStartInputPopup("Dialogue_camera", -1600f);
					hasPopup = true;
					break;
				case "998":
					viewController.showNamePopup("Dialogue_camera", "PET", gameData.getTextByRefId("namingPopup03"), gameData.getTextByRefId("defaultPetName"), gameData.getTextByRefId("generalPopup01"), -1600f);
					hasPopup = true;
					break;
				case "3085":
					veggilAlive = true;
					break;
			}
			// START GAME TEMP

			currentLine = dialogueList[currentLineRefId];

			// Arms clicks for this line only; see doClick.
			clickCheckRefId = currentLineRefId;
			if (fadeShown)
			{
				fadeAlpha.enabled = false;
				fadeAlpha.GetComponent<UITexture>().alpha = 0f;
			}
			fadeShown = false;

			isForceJump = false;
			List<CutsceneAnim> lineAnimList = currentLine.getLineAnimList();
			speakerPosList = new List<string>();

			// Stat Add
			Dictionary<string, int> statAddListDict = currentLine.getPlayerStatAdd();
			foreach (string statAddRefId in statAddListDict.Keys)
			{
				player.addTotalStat(statAddRefId, statAddListDict[statAddRefId]);
			}

			// Lighting
			List<string> lineCutsceneLightRefIdList = currentLine.getCutsceneLightRefIdList();
			// "LEVEL" is replaced by two lights worked out from the level index. Index 3 gives
			// 3*2+100 = 106, so lights "105" and "106" are loaded.
			if (lineCutsceneLightRefIdList.Count > 0 && lineCutsceneLightRefIdList[0] == "LEVEL")
			{
				lineCutsceneLightRefIdList.Clear();
				int levelRefId = player.getCurrentLevel().getLevelIndex() * 2 + 100;
				int prevLevel = levelRefId - 1;
				lineCutsceneLightRefIdList.Add(prevLevel.ToString());
				lineCutsceneLightRefIdList.Add(levelRefId.ToString());
			}

			// Lighting is reset only when this line names lights. A line with none keeps the
			// previous line's setup.
			if (lineCutsceneLightRefIdList.Count > 0)
			{
				resetLighting();
			}		

			foreach (string lightRefId in lineCutsceneLightRefIdList)
			{
				CutsceneLight lineCutsceneLight = gameData.getCutsceneLightByRefId(lightRefId);
				switch (lineCutsceneLight.getLightType())
				{
					case "DIRECTIONAL":
						Light directionalLight = GameObject.Find("Directional light").GetComponent<Light>();
						directionalLight.transform.localRotation = Quaternion.Euler(lineCutsceneLight.getLightRotation());
						directionalLight.color = CommonAPI.hexToColor(lineCutsceneLight.getLightColor());

						foreach (KeyValuePair<string, float> lightModChange in lineCutsceneLight.getLightModList())
						{
							switch (lightModChange.Key)
							{
								case "INTENSITY":
									directionalLight.intensity = lightModChange.Value;
									break;
							}
						}
						break;
					case "POINT":
						// Point lights are created fresh under lightRoot each time. resetLighting
						// removes them, which keeps them from building up across lines.
						GameObject lightObj = new GameObject("point_"+ lineCutsceneLight.getCutsceneLightRefId());

						lightObj.transform.parent = lightRoot.transform;
						lightObj.transform.localScale = Vector3.one;
						lightObj.transform.localPosition = lineCutsceneLight.getLightPos();

						Light pointLight = lightObj.AddComponent<Light>();
						pointLight.type = LightType.Point;
						pointLight.color = CommonAPI.hexToColor(lineCutsceneLight.getLightColor());

						foreach (KeyValuePair<string, float> lightModChange in lineCutsceneLight.getLightModList())
						{
							switch (lightModChange.Key)
							{
								case "INTENSITY":
									pointLight.intensity = lightModChange.Value;
									break;
								case "RANGE":
									pointLight.range = lightModChange.Value;
									break;
							}
						}
						break;
				}
			}


			string lineBgImage = currentLine.getBgImage();

			// Background Image
			if (lineBgImage == "LEVEL")
			{
				lineBgImage = "circle-" + player.getCurrentLevel().getLevelIndex() + "-bg";
			}

			if (lineBgImage == "CLEAR")
			{
				bgTexture.alpha = 0f;
			}
			else if (lineBgImage == "BLACK")
			{
				bgTexture.color = Color.black;
				bgTexture.alpha = 1f;
			}
			else if (lineBgImage != string.Empty)
			{
				string[] bgSplit = lineBgImage.Split('-');
				// A fourth "-" part reading "flashback" turns on sepia and is dropped from the
				// texture name. "a-b-c-flashback" loads "a-b-c".
				if (bgSplit.Length >= 4 && bgSplit[3] == "flashback")
				{
					cutsceneCamera.GetComponent<UnityStandardAssets.ImageEffects.SepiaTone>().enabled = true;
					lineBgImage = bgSplit[0] + "-" + bgSplit[1] + "-" + bgSplit[2];
				}
				else
				{
					cutsceneCamera.GetComponent<UnityStandardAssets.ImageEffects.SepiaTone>().enabled = false;
				}

				Texture newBgTexture = commonScreenObject.loadTexture("Images/Cutscene Bg/" + lineBgImage);
				// A missing texture leaves a black background and does not resize it.
				if (newBgTexture == null)
				{
					bgTexture.color = Color.black;
				}
				else
				{
					bgTexture.color = Color.white;
					bgTexture.mainTexture = newBgTexture;
				}

				if (newBgTexture != null)
				{
					bgTexture.width = newBgTexture.width;
					bgTexture.height = newBgTexture.height;
				}
				bgTexture.alpha = 1f;
			}

			string lineItemImage = currentLine.getItemImage();
			if (lineItemImage == "CLEAR")
			{
				commonScreenObject.tweenScale(itemTween, itemTween.transform.localScale, Vector3.zero, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
			else if (lineItemImage != string.Empty)
			{
				UISprite itemImageSprite = commonScreenObject.findChild(itemTween.gameObject, "CutsceneItem_image").GetComponent<UISprite>();
				itemImageSprite.spriteName = lineItemImage;

				// Scale starts at zero so the item always pops in, even if it was already visible.
				itemTween.transform.localScale = Vector3.zero;
				commonScreenObject.tweenScale(itemTween, itemTween.transform.localScale, Vector3.one, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);

				audioController.playDialogueAudio("item_sound");
			}

			// SFX
			audioController.stopDialogueAudio();
			if (!isSkippedLine)
			{
				string lineSfxName = currentLine.getSfx();
				if (lineSfxName != string.Empty)
				{
					audioController.playDialogueAudio(lineSfxName);
				}		
			}

			// BGM
			string lineBgmName = currentLine.getBgm();
			if (lineBgmName != string.Empty)
			{
				switch (lineBgmName)
				{
					case "MUTE":
						audioController.switchBGM("SILENT", string.Empty, string.Empty);
						break;
					case "FADEOUT":
						audioController.changeBGM("SILENT", string.Empty, string.Empty);
						break;
					default:
						audioController.changeBGM("cutscene", lineBgmName, string.Empty);
						break;
				}
			}

			// Set line movement
			if (!isSkippedLine)
			{
				string lineMovement = currentLine.getMovement();
				if (lineMovement != string.Empty)
				{
					doMovement(lineMovement);
				}

				if (checkCanSkip(currentLine))
				{
					skipButton.isEnabled = true;
				}
				else
				{
					skipButton.isEnabled = false;
				}

				if (!hasPopup)
				{
					setNextLineCollider(true);
				}
				else
				{
					setNextLineCollider(false);
				}
				
			}
			else
			{
				skipButton.isEnabled = false;
			}

			// The counters are reset before the anims are started. typewriterText adds to them
			// later, and checkLineDisplayComplete compares them.
			linesStarted = 0;
			linesEnded = 0;
			isAllLinesStarted = false;
			foreach(CutsceneAnim anim in lineAnimList)
			{
				string modelIndex = anim.getCharaId();
				
				if (anim.checkIsSpeaker())
				{
					speakerPosList.Add(modelIndex);
				}

				string[] modelIndexSplit = modelIndex.Split('_');
				string aModelRefId = anim.getModelRefId();

				if (aModelRefId == "CLEAR")
				{
					clearAnimAtPos(modelIndex);
				}
				else
				{
					CutsceneModel lineCutsceneModel = gameData.getCutsceneModelByRefId(aModelRefId);

					GameObject modelObj = showModelOnRoot(anim);
					
					// A position key keeps one model. Reusing the key replaces the entry, and
					// showModelOnRoot has already reused the existing object for it.
					if (modelList.ContainsKey(modelIndex))
					{
						modelList[modelIndex] = modelObj;
					}
					else
					{
						modelList.Add(modelIndex, modelObj);
					}

					// Show text
					string speakerName = doTextReplace(anim.getSpeakerName());
					string animLineText = doTextReplace(anim.getLineText());
					if (animLineText != string.Empty)
					{
						// Only lines with text reach the log, written as "speaker: text" after
						// name and colour substitution.
						logList.Add(speakerName + ": " + animLineText);
					}
					if (textSpeedMult > 0f && !isSkippedLine)
					{
						typewriterList.Add(StartCoroutine(typewriterText(modelObj, anim)));
					}
					else
					{
						showTextWithoutTypewriter(modelObj, anim);
					}
				
				}
			}

			// Any running flash from the last line is stopped before flashes are checked for the
			// new models.
			if (camFlash != null)
			{
				StopCoroutine(camFlash);
				flashScreen.enabled = false;
				camFlash = null;
			}
			

			foreach (KeyValuePair<string, GameObject> pair in modelList)
			{
				if (pair.Value.GetComponentInChildren<CharacterModelScript>().getCurrAnim() == ModelAnim.camera)
				{
					PlayCameraFlash();
					break;
				}
			}

			// Set only after all anims have started, so a typewriter that finishes early cannot
			// make the line count as done.
			isAllLinesStarted = true;
			startAutoProceedTimer(hasPopup);
		}
		else
		{
			// ENDS
			animateCutsceneEnd();
		}
	}

	public void showCutsceneLogoDesign()
	{
		GameObject cutscenePanelBase = commonScreenObject.createPrefab(commonScreenObject.findChild(gameObject, "Dialogue_camera").gameObject, "Panel_LogoDesigner", "Prefabs/V3/Cutscene/Panel_DialogueOverHUD");
		cutscenePanelBase.GetComponent<UIPanel>().depth = 120;

		GameObject logoDesign = commonScreenObject.createPrefab(cutscenePanelBase, "LogoDesignObj", "Prefabs/V3/LogoDesignV3Obj", new Vector3(0, 0, -1600), Vector3.one, Vector3.zero);
		logoDesign.GetComponent<LogoDesignerScript>().StartLogoDesigner(true);
	}

	private void animateCutsceneEnd()
	{
		audioController.stopDialogueAudio();

		// After a scene-change fade the cutscene ends at once; otherwise the end is left to the
		// screen transition, keyed by setId.
		if (fadeShown)
		{
			commonScreenObject.tweenAlpha(fadeAlpha, 1f, 0f, 0.3f, 0f, UITweener.Style.Once, null, string.Empty, true);
			itemTween.transform.localScale = Vector3.zero;
			blackMask.alpha = 0f;

			endCutscene();
		}
		else
		{
			if (itemTween.transform.localScale.x > 0f)
			{
				commonScreenObject.tweenScale(itemTween, itemTween.transform.localScale, Vector3.zero, 0.3f, 0f, UITweener.Style.Once, null, string.Empty, true);
			}

			viewController.showScreenTransition("CUTSCENE_END", "Images/masking/cutscene-masking", false, 0f, setId);
		}
		setNextLineCollider(false);
	}

	public void endCutscene()
	{
		resetLighting();

		switch(setId)
		{
			case "30":
				GameObject parentScreenEnd = GameObject.Find("Panel_HellFieldProtoV3");
				if (parentScreenEnd != null)
				{
					parentScreenEnd.GetComponent<HellGateV3ProtoController>().showGameCredits(veggilAlive);
				}
				break;
			case "31":
				GameObject parentScreenOver = GameObject.Find("Panel_HellFieldProtoV3");
				if (parentScreenOver != null)
				{
					parentScreenOver.GetComponent<HellGateV3ProtoController>().showGameOver();

					GameObject cameraTargetDialogue = GameObject.Find("CameraTargetDialogue");
					commonScreenObject.destroyPrefabImmediate(cameraTargetDialogue);
				}
				break;
			case "3001":
			case "3011":
				GameObject parentScreenConvo = GameObject.Find("Panel_HellFieldProtoV3");
				if (parentScreenConvo != null)
				{
					parentScreenConvo.GetComponent<HellGateV3ProtoController>().endCutscene();
				}
				break;
			default:
				GameObject parentScreen = GameObject.Find("Panel_HellFieldProtoV3");
				if (parentScreen != null)
				{
					parentScreen.GetComponent<HellGateV3ProtoController>().endCutscene();
				}
				break;
		}
	}

	private GameObject showModelOnRoot(CutsceneAnim aAnim)
	{
		CutsceneModel lineCutsceneModel = gameData.getCutsceneModelByRefId(aAnim.getModelRefId());

		GameObject modelObj = null;

		Vector3 startPos = (Vector3) aAnim.getStartPos();
		Vector3 endPos = (Vector3) aAnim.getEndPos();
		float moveDuration = aAnim.getMoveDuration();

		string charaIndex = aAnim.getCharaId();

		ModelAnim moveModelAnim = CommonAPI.convertStringToModelAnim(aAnim.getMoveAnimation());
		string moveExpr = aAnim.getMoveExpression();
		
		int depth = aAnim.getDepth();
		// Each depth step moves the model 450 back along z; depth 2 gives -900. setBubble moves
		// bubbles the opposite way (450*depth - 1650) so they stay in front.
		float depthOffset = -450f * depth;

		startPos.z = depthOffset;
		endPos.z = depthOffset;

		// A model already on this position is reused and moved, not created again.
		if (modelList.ContainsKey(charaIndex))
		{
			modelObj = modelList[charaIndex];
		}
		else if (lineCutsceneModel.getAtlasSet().Contains("SPECIAL"))
		{
			modelObj = commonScreenObject.createPrefab(modelRoot, "CutsceneAnim_" + aAnim.getCharaId(), "Models/" + lineCutsceneModel.getFolderName() + "/" + lineCutsceneModel.getMatPrefix());
		}
		else
		{
			modelObj = Instantiate(charaBase) as GameObject;
			modelObj.name = "CutsceneAnim_" + aAnim.getCharaId();
			CommonAPI.ReplaceAllFonts(modelObj);
		}

		modelObj.transform.parent = modelRoot.transform;
		modelObj.transform.localPosition = startPos;
		modelObj.transform.localScale = Vector3.one;
		modelObj.transform.localRotation = Quaternion.identity;


		CharacterModelScript modelScript = modelObj.GetComponentInChildren<CharacterModelScript>();
		if (!lineCutsceneModel.getAtlasSet().Contains("SPECIAL"))
		{
			// Plain models are set up only when first made, so reuse keeps their state.
			if (!modelList.ContainsKey(charaIndex))
			{
				modelScript.setModel(modelObj.name, lineCutsceneModel, charController, null, null, null, "CUTSCENE", 1);
			}
		}
		else
		{
			modelScript.setModel(lineCutsceneModel, "CUTSCENE");
		}

		if (moveModelAnim != ModelAnim.none)
		{
			modelScript.doAnim(moveModelAnim);	
		}

		if (moveExpr != string.Empty)
		{	
			modelScript.setExpression(moveExpr);
		}

		float delayFaceTime = 0.4f;
		bool hasRotationAnimation = modelScript.applyRotation(aAnim.getMoveFaceDirection(), aAnim.getFinalFaceDirection(), delayFaceTime, 0f);

		TweenPosition modelPosTween = modelObj.GetComponent<TweenPosition>();

		if (moveDuration > 0f)
		{
			commonScreenObject.tweenPosition(modelPosTween, startPos, endPos, moveDuration, delayFaceTime, UITweener.Style.Once, null, string.Empty, true);
		}
		else
		{
			modelPosTween.enabled = false;
		}

		// The final animation and expression wait for the longer of the move and the 0.4 s face
		// turn. A 0 s move with a rotation still waits 0.4 s.
		float finalDelay = moveDuration;
		if (hasRotationAnimation)
		{
			finalDelay = Mathf.Max(delayFaceTime, moveDuration);
		}

		if (finalDelay >= 0f)
		{
			StartCoroutine(setEndAnimAndExpressionWithDelay(modelScript, aAnim, finalDelay));
		}
		
		return modelObj;
	}

	/// <summary>
	/// Applies the anim's final animation and expression once movement is done. The model may be
	/// destroyed by then, hence the null check.
	/// </summary>
	public IEnumerator setEndAnimAndExpressionWithDelay(CharacterModelScript aModelScript, CutsceneAnim aAnim, float finalDelay)
	{
		ModelAnim finAnim = CommonAPI.convertStringToModelAnim(aAnim.getFinalAnimation());
		string finExp = aAnim.getFinalExpression();

		yield return new WaitForSeconds(finalDelay);
		if (aModelScript != null)
		{
			if (finAnim != ModelAnim.none)
			{
				aModelScript.doAnim(finAnim);	

				if (finAnim == ModelAnim.camera)
				{
					PlayCameraFlash();
				}
			}

			if (finAnim == ModelAnim.camera)
			{
				PlayCameraFlash();
			}
			
			if (finExp != string.Empty)
			{	
				aModelScript.setExpression(finExp);
			}
		}
	}

	private void showTextWithoutTypewriter(GameObject aObj, CutsceneAnim aAnim)
	{
		string displayLineText = doTextReplace(aAnim.getLineText());
		List<Hashtable> choiceList = aAnim.getChoiceList();

		GameObject textBubbleRoot = commonScreenObject.findChild(aObj, "TextBubble_root").gameObject;
		UISprite bubbleBg = commonScreenObject.findChild(textBubbleRoot, "TextBubble_bg").GetComponent<UISprite>();

		UILabel textLabel = commonScreenObject.findChild(bubbleBg.gameObject , "Text_label").GetComponent<UILabel>();
		UIGrid choiceGrid = commonScreenObject.findChild(bubbleBg.gameObject, "Choice_root").GetComponent<UIGrid>();

		while (choiceGrid.transform.childCount > 0)
		{
			commonScreenObject.destroyPrefabImmediate(choiceGrid.GetChild(0).gameObject);
		}

		bool showText = setBubble(aAnim, textBubbleRoot, textLabel, bubbleBg, choiceList, displayLineText);
		if (showText)
		{
			textLabel.text = displayLineText;
			showHideChoices(choiceGrid, aAnim);
		}
	}

	private void startAutoProceedTimer(bool aHasPopup)
	{
		// The timer is set even when auto is off, so autoLineRefId always names the current line.
		autoProceedTimer = currentLine.getAutoProceedTime() * autoProceedMult;
		autoLineRefId = currentLine.getCutsceneLineRefId();
		// Lines with choices or a popup never auto-advance; they wait for input.
		if (isAutoProceed && !currentLine.checkChoiceList() && !aHasPopup && autoProceedTimer > 0f)
		{
			StartCoroutine(doAutoProceedTimer(autoProceedTimer, autoLineRefId));
		}
	}

	/// <summary>
	/// Counts down the line's time, then keeps waiting while typing or model tweens are still
	/// running. It stops as soon as auto is turned off or another line takes over autoLineRefId, so
	/// a stale timer never advances the wrong line.
	/// </summary>
	private IEnumerator doAutoProceedTimer(float aTimer, string aRefId)
	{
		while (isAutoProceed && aRefId == autoLineRefId && (aTimer > 0f || !checkLineDisplayComplete() || !checkTweensComplete()))
		{
			// Time is taken off at the tick rate scaled by text speed. With text speed 0 the wait
			// is zero-length and each frame counts as a tick.
			aTimer -= Constants.TEXT_SPEED * textSpeedMult;

			yield return new WaitForSeconds(Constants.TEXT_SPEED * textSpeedMult);
		}

		yield return new WaitForSeconds(1.5f * autoProceedMult);

		if (isAutoProceed && aRefId == autoLineRefId)
		{
			// The advance waits for a camera flash to finish.
			while (camFlash != null)
			{
				yield return null;
			}
			currentLineRefId = getCutsceneNextLineRefId(currentLineRefId);
			showLine(false);
		}
	}

	private IEnumerator typewriterText(GameObject aObj, CutsceneAnim aAnim)
	{
		float waitTime = 0f;
		string displayLineText = doTextReplace(aAnim.getLineText());
		int chunkDisplayChar = 0;
		List<Hashtable> choiceList = aAnim.getChoiceList();

		GameObject textBubbleRoot = commonScreenObject.findChild(aObj, "TextBubble_root").gameObject;
		UISprite bubbleBg = commonScreenObject.findChild(textBubbleRoot, "TextBubble_bg").GetComponent<UISprite>();

		UILabel textLabel = commonScreenObject.findChild(bubbleBg.gameObject , "Text_label").GetComponent<UILabel>();
		UIGrid choiceGrid = commonScreenObject.findChild(bubbleBg.gameObject, "Choice_root").GetComponent<UIGrid>();

		while (choiceGrid.transform.childCount > 0)
		{
			commonScreenObject.destroyPrefabImmediate(choiceGrid.GetChild(0).gameObject);
		}

		bool showText = setBubble(aAnim, textBubbleRoot, textLabel, bubbleBg, choiceList, displayLineText);
		if (showText)
		{
			audioController.playTextTypeAudio();

			if (displayLineText.Length > 0)
			{	
				linesStarted++;
				bool lineIsAnimating = true;
				while (lineIsAnimating)
				{
					if (isForceJump)
					{
						waitTime = 0f;
					}

					if (waitTime > 0f)
					{
						// waitTime is not set above zero in this method, so this branch only runs
						// if that changes. The decrement is scaled by textSpeedMult so pauses keep
						// pace with the tick length.
						waitTime -= Constants.TEXT_SPEED * textSpeedMult;
						if (waitTime <= 0f)
						{
							audioController.playTextTypeAudio();
						}
					}
					else
					{
						if (isForceJump)
						{
							if (textLabel != null)
							{
								textLabel.text = displayLineText;
							}
							// -1 marks "force-jumped" so the end test below stops the loop after
							// the full text has been written.
							chunkDisplayChar = -1;
						}
						else
						{
							chunkDisplayChar++;
							// Spaces are stepped over so each tick reveals a visible character and
							// not a blank.
							while (chunkDisplayChar < displayLineText.Length && displayLineText[chunkDisplayChar].ToString() == " ")
							{
								chunkDisplayChar++;
							}

							// Bracketed markup such as "[c][FF4842]" from doTextReplace is stepped
							// over whole. The "[00]" tag is then never inserted inside another
							// tag, and markup never shows as text. This inner loop only stops on
							// "]", so every "[" in a line needs a closing bracket.
							while (chunkDisplayChar < displayLineText.Length && displayLineText[chunkDisplayChar].ToString() == "[")
							{
								string checkStr = string.Empty;
								while (checkStr != "]")
								{
									checkStr = displayLineText[chunkDisplayChar].ToString();
									chunkDisplayChar++;
								}

								while (chunkDisplayChar < displayLineText.Length && displayLineText[chunkDisplayChar].ToString() == " ")
								{
									chunkDisplayChar++;
								}
							}

							if (textLabel != null)
							{	
								// "[00]" is an NGUI colour tag with zero alpha. Putting it at
								// chunkDisplayChar hides every character after that point while
								// the label keeps its full layout, so wrapping does not jump as
								// text appears.
								string chunkText = displayLineText.Insert(chunkDisplayChar, "[00]");
								textLabel.text = chunkText;
							}
						}

						if (chunkDisplayChar == -1 || chunkDisplayChar >= displayLineText.Length)
						{
							lineIsAnimating = false;
						}
					}
					// Each tick is 0.05 s times textSpeedMult. With setting 1 (1.4) a tick is 0.07
					// s; with setting 3 (0.6) it is 0.03 s. Setting 0 (0) never comes here because
					// showLine then uses showTextWithoutTypewriter.
					yield return new WaitForSeconds(Constants.TEXT_SPEED * textSpeedMult);
				}
				linesEnded++;
			}

			// Waits until every bubble in the line has finished typing. Choices only appear once
			// the whole line is on screen.
			while (!checkLineDisplayComplete())
			{
				yield return new WaitForSeconds(Constants.TEXT_SPEED * textSpeedMult);
			}

			audioController.stopTextTypeAudio();
			showHideChoices(choiceGrid, aAnim);

		}
	}

	/// <summary>
	/// Styles the label and sizes, anchors and places the bubble for one anim. Returns true only
	/// when the bubble should show text, meaning a position other than "CLEAR" or "NONE".
	/// </summary>
	private bool setBubble(CutsceneAnim aAnim, GameObject textBubbleRoot, UILabel textLabel, UISprite bubbleBg, List<Hashtable> choiceList, string lineText)
	{
		string bubblePos = aAnim.getTextPosition();

		int depth = aAnim.getDepth();
		// depth 0 gives -1650 and depth 2 gives -750; the bubble moves back as its model does.
		float depthOffset = 450f * depth - 1650f;

		string style = aAnim.getLineStyle();
		string bubbleRef = string.Empty;
		float shakeOffset = 0f;

		switch(style)
		{
			case "LOUD":
				textLabel.fontSize = 30;
				textLabel.color = Color.black;
				textLabel.modifier = UILabel.Modifier.ToUppercase;
				bubbleRef = "angry";
				shakeOffset = 10f;
				break;
			case "SOFT":
				textLabel.fontSize = 20;
				textLabel.color = Color.gray;
				textLabel.modifier = UILabel.Modifier.None;
				bubbleRef = "normal";
				break;
			default:
				textLabel.fontSize = 25;
				textLabel.color = Color.black;
				textLabel.modifier = UILabel.Modifier.None;
				bubbleRef = "normal";
				break;
		}


		float lineTextBorderY = 0f;
		float choiceHeight = 0f;
		bool showText = false;

		// Position
		if (bubblePos != "CLEAR" && bubblePos != "NONE")
		{
			if (textLabel != null && lineText != string.Empty)
			{
				if (choiceList.Count > 0)
				{
					lineTextBorderY = bubbleBorderYOut;
				}
				else
				{
					// 115 plus the borders (120+65) gives exactly the 300 minimum. With 2 choices
					// the height is 65+160+120+65 = 410.
					lineTextBorderY = 115f;
				}

				textLabel.text = "[00]" + lineText;
			}

			choiceHeight = getChoiceHeight(choiceList);
			bubbleBg.height = Mathf.Max(bubbleMinHeight, Mathf.CeilToInt(lineTextBorderY + choiceHeight + bubbleBorderYIn + bubbleBorderYOut));

			// Short lines with no choices (under 15 characters) get the half-width bubble of 307.
			if (lineText.Length < 15 && choiceList.Count == 0)
			{
				bubbleBg.width = bubbleShortWidth;
			}
			else
			{
				bubbleBg.width = bubbleNormalWidth;
			}

			showText = true;
		}

		GameObject choiceRoot = commonScreenObject.findChild(bubbleBg.gameObject, "Choice_root").gameObject;
		bool forceAnim = true;
		bool pivotChanged = false;

		// An "@FAR" suffix on the position moves the bubble 600 from the centre instead of 100.
		string[] bubblePosSplit = bubblePos.Split('@');
		float offsetX = 100f;
		if (bubblePosSplit.Length > 1 && bubblePosSplit[1] == "FAR")
		{
			offsetX = 600f;
		}

		switch (bubblePosSplit[0])
		{
			case "LEFT_UP":
				// Scale pops from zero only when the pivot changes. With the same pivot the bubble
				// grows from its current scale, so a speaker keeping the same side does not
				// flicker.
				if (bubbleBg.pivot != UIWidget.Pivot.BottomRight)
				{
					pivotChanged = true;
				}

				bubbleBg.spriteName = "dialog-"+ bubbleRef + "_RD";
				bubbleBg.pivot = UIWidget.Pivot.BottomRight;
				bubbleBg.transform.localPosition = Vector3.zero;

				
				textLabel.leftAnchor.Set(0f, bubbleBorderXIn + shakeOffset);
				textLabel.rightAnchor.Set(1f, -bubbleBorderXOut - shakeOffset);
				textLabel.bottomAnchor.Set(0f, bubbleBorderYIn + choiceHeight + shakeOffset);
				textLabel.topAnchor.Set(1f, -bubbleBorderYOut - shakeOffset);
				textLabel.UpdateAnchors();
				
				textBubbleRoot.transform.localPosition = new Vector3(-offsetX, 400f, depthOffset);
				break;
			case "LEFT_MID":
				if (bubbleBg.pivot != UIWidget.Pivot.Right)
				{
					pivotChanged = true;
				}

				bubbleBg.spriteName = "dialog-"+ bubbleRef + "_RD";
				bubbleBg.pivot = UIWidget.Pivot.Right;
				bubbleBg.transform.localPosition = Vector3.zero;
				
				textLabel.leftAnchor.Set(0f, bubbleBorderXIn + shakeOffset);
				textLabel.rightAnchor.Set(1f, -bubbleBorderXOut - shakeOffset);
				textLabel.bottomAnchor.Set(0f, bubbleBorderYIn + choiceHeight + shakeOffset);
				textLabel.topAnchor.Set(1f, -bubbleBorderYOut - shakeOffset);
				textLabel.UpdateAnchors();
				
				textBubbleRoot.transform.localPosition = new Vector3(-offsetX, 300f, depthOffset);
				break;
			case "LEFT_DOWN":
				if (bubbleBg.pivot != UIWidget.Pivot.TopRight)
				{
					pivotChanged = true;
				}

				bubbleBg.spriteName = "dialog-"+ bubbleRef + "_RU";
				bubbleBg.pivot = UIWidget.Pivot.TopRight;
				bubbleBg.transform.localPosition = Vector3.zero;
				
				textLabel.leftAnchor.Set(0f, bubbleBorderXIn + shakeOffset);
				textLabel.rightAnchor.Set(1f, -bubbleBorderXOut - shakeOffset);
				textLabel.bottomAnchor.Set(0f, bubbleBorderYOut + choiceHeight + shakeOffset);
				textLabel.topAnchor.Set(1f, -bubbleBorderYIn - shakeOffset);
				textLabel.UpdateAnchors();
				
				textBubbleRoot.transform.localPosition = new Vector3(-offsetX, 250f, depthOffset);
				break;
			case "RIGHT_UP":
				if (bubbleBg.pivot != UIWidget.Pivot.BottomLeft)
				{
					pivotChanged = true;
				}

				bubbleBg.spriteName = "dialog-"+ bubbleRef + "_LD";
				bubbleBg.pivot = UIWidget.Pivot.BottomLeft;
				bubbleBg.transform.localPosition = Vector3.zero;
				
				textLabel.leftAnchor.Set(0f, bubbleBorderXIn + shakeOffset);
				textLabel.rightAnchor.Set(1f, -bubbleBorderXOut - shakeOffset);
				textLabel.bottomAnchor.Set(0f, bubbleBorderYIn + choiceHeight + shakeOffset);
				textLabel.topAnchor.Set(1f, -bubbleBorderYOut - shakeOffset);
				textLabel.UpdateAnchors();
				
				textBubbleRoot.transform.localPosition = new Vector3(offsetX, 400f, depthOffset);
				break;
			case "RIGHT_MID":
				if (bubbleBg.pivot != UIWidget.Pivot.Left)
				{
					pivotChanged = true;
				}

				bubbleBg.spriteName = "dialog-"+ bubbleRef + "_LD";
				bubbleBg.pivot = UIWidget.Pivot.Left;
				bubbleBg.transform.localPosition = Vector3.zero;
				
				textLabel.leftAnchor.Set(0f, bubbleBorderXIn + shakeOffset);
				textLabel.rightAnchor.Set(1f, -bubbleBorderXOut - shakeOffset);
				textLabel.bottomAnchor.Set(0f, bubbleBorderYIn + choiceHeight + shakeOffset);
				textLabel.topAnchor.Set(1f, -bubbleBorderYOut - shakeOffset);
				textLabel.UpdateAnchors();
				
				textBubbleRoot.transform.localPosition = new Vector3(offsetX, 300f, depthOffset);
				break;
			case "RIGHT_DOWN":
				if (bubbleBg.pivot != UIWidget.Pivot.TopLeft)
				{
					pivotChanged = true;
				}

				bubbleBg.spriteName = "dialog-"+ bubbleRef + "_LU";
				bubbleBg.pivot = UIWidget.Pivot.TopLeft;
				bubbleBg.transform.localPosition = Vector3.zero;
				
				textLabel.leftAnchor.Set(0f, bubbleBorderXIn + shakeOffset);
				textLabel.rightAnchor.Set(1f, -bubbleBorderXOut - shakeOffset);
				textLabel.bottomAnchor.Set(0f, bubbleBorderYOut + choiceHeight + shakeOffset);
				textLabel.topAnchor.Set(1f, -bubbleBorderYIn - shakeOffset);
				textLabel.UpdateAnchors();
				
				textBubbleRoot.transform.localPosition = new Vector3(offsetX, 250f, depthOffset);
				break;
			case "CLEAR":
				forceAnim = false;
				break;
			default:
				break;
		}

		// Models from this atlas set get their bubble pushed 100 further outward on its own side
		// and 45 higher.
		if (gameData.getCutsceneModelByRefId(aAnim.getModelRefId()).getAtlasSet() == "SPECIAL-VEGGIL")
		{
			float offsetVeggilX = 100;
			if (textBubbleRoot.transform.localPosition.x < 0)
			{
				offsetVeggilX = -100;
			}

			textBubbleRoot.transform.localPosition = new Vector3(textBubbleRoot.transform.localPosition.x + offsetVeggilX, textBubbleRoot.transform.localPosition.y + 45, textBubbleRoot.transform.localPosition.z);
		}

		bubbleBg.Update();

		// "NONE" leaves the bubble's scale untouched; "CLEAR" shrinks it.
		if (bubblePos != "NONE")
		{
			TweenScale bubbleTween = commonScreenObject.findChild(textBubbleRoot, "TextBubble_bg").GetComponent<TweenScale>();
			
			if (bubbleTween.enabled)
			{
				bubbleTween.enabled = false;
			}

			if (forceAnim)
			{
				showBubble(bubbleTween, pivotChanged);
			}
			else
			{
				hideBubble(bubbleTween);
			}
		}

		return showText;
	}

	private void showBubble(TweenScale aBubbleTween, bool aForceAnim)
	{
		if (aForceAnim)
		{
			commonScreenObject.tweenScale(aBubbleTween, Vector3.zero, Vector3.one, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		}
		else
		{
			commonScreenObject.tweenScale(aBubbleTween, aBubbleTween.transform.localScale, Vector3.one, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		}
	}

	private void hideBubble(TweenScale aBubbleTween)
	{
		// The tween is played backwards, shrinking from the current scale to zero.
		commonScreenObject.tweenScale(aBubbleTween, Vector3.zero, aBubbleTween.transform.localScale, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, false);
	}

	/// <summary>
	/// Snaps every running model move and turn to its end and sets isForceJump. Running typewriters
	/// see the flag on their next tick and print their full text.
	/// </summary>
	private void forceTypewriterEnd()
	{
		TweenPosition[] posTweens = modelRoot.GetComponentsInChildren<TweenPosition>();
		foreach (TweenPosition posTween in posTweens)
		{
			if (posTween.enabled)
			{
				Vector3 toPos = posTween.to;
				posTween.enabled = false;
				posTween.transform.localPosition = toPos;	
			}
		}

		TweenRotation[] rotTweens = modelRoot.GetComponentsInChildren<TweenRotation>();
		foreach (TweenRotation rotTween in rotTweens)
		{
			if (rotTween.enabled)
			{
				Vector3 toRot = rotTween.to;
				rotTween.enabled = false;
				rotTween.transform.localRotation = Quaternion.Euler(toRot);
			}
		}

		setNextLineCollider(true);
		isForceJump = true;
	}

	/// <summary>
	/// True once no model position or rotation tween is still running; auto-advance waits on this.
	/// </summary>
	private bool checkTweensComplete()
	{
		TweenPosition[] posTweens = modelRoot.GetComponentsInChildren<TweenPosition>();
		foreach (TweenPosition posTween in posTweens)
		{
			if (posTween.enabled)
			{
				return false;
			}
		}

		TweenRotation[] rotTweens = modelRoot.GetComponentsInChildren<TweenRotation>();
		foreach (TweenRotation rotTween in rotTweens)
		{
			if (rotTween.enabled)
			{
				return false;
			}
		}

		return true;
	}

	private float getLabelHeight(UILabel textLabel, string[] textSplit)
	{
		float dialogueHeight = 0f;

		textLabel.text = string.Empty;
		if (textSplit.Length > 0 && textSplit[0] != string.Empty)
		{
			textLabel.alpha = 0f;
			for (int i = 0; i < textSplit.Length; i++)
			{
				string textChunk = textSplit[i];

				textLabel.text += textChunk;
			}

			textLabel.UpdateAnchors();
			dialogueHeight = textLabel.localSize.y;
			
			textLabel.text = string.Empty;
			textLabel.alpha = 1f;
		}

		return dialogueHeight;
	}

	private float getChoiceHeight(List<Hashtable> choiceList)
	{
		// Uses the class-level 80-unit row height, so 3 choices add 240.
		float lineectHeight = choiceHeight * choiceList.Count;

		return lineectHeight;
	}

	private void showHideChoices(UIGrid choiceGrid, CutsceneAnim aAnim)
	{
		List<Hashtable> choiceList = aAnim.getChoiceList();
		if (choiceList.Count > 0)
		{
			// With choices on screen the next-line click is off; only a choice button can move the
			// line on.
			setNextLineCollider(false);

			int choiceCount = 0;
			foreach (Hashtable choiceData in choiceList)
			{
				GameObject choiceButton = Instantiate(choiceButtonBase) as GameObject;
				choiceButton.name = "ChoiceButton_" + aAnim.getCutsceneAnimRefId() + "_" + choiceCount;
				choiceButton.transform.parent = choiceGrid.transform;
				choiceButton.transform.localPosition = Vector3.zero;
				choiceButton.transform.localScale = Vector3.one;
				CommonAPI.ReplaceAllFonts(choiceButton);

				string choiceText = gameData.getTextByRefId(choiceData["text"].ToString());
				choiceButton.GetComponentInChildren<UILabel>().text = doTextReplace(choiceText);
				choiceCount++;
			}
			choiceGrid.enabled = true;
			choiceGrid.Reposition();
		}
	}

	private void clearAnimAtPos(string posIndex)
	{
		string[] posIndexSplit = posIndex.Split('_');
		if (modelList.ContainsKey(posIndex))
		{
			GameObject removeObj = modelList[posIndex];
			modelList.Remove(posIndex);
			commonScreenObject.destroyPrefabImmediate(removeObj);
		}
	}

	private string doTextReplace(string aText)
	{
		string restName = player.getRestaurantName();
		string restIG = player.getRestaurantInstagram();

		aText = aText.Replace("[playerName]", player.getPlayerName());
		aText = aText.Replace("[restaurantName]", restName);
		aText = aText.Replace("[restaurantInstagram]", restIG);
		aText = aText.Replace("[batpigName]", player.getPetName());

		//Type Colors
		aText = aText.Replace("[colorRed]", "[c][FF4842]");
		aText = aText.Replace("[colorBlue]", "[c][1FC0C6]");
		aText = aText.Replace("[colorGreen]", "[c][56AE59]");
		aText = aText.Replace("[colorYellow]", "[c][FFD84A]");
		aText = aText.Replace("[colorOrange]", "[c][FA9532]");

		//Sin Colors
		aText = aText.Replace("[colorMalice]", "[c][3E7EBA]");
		aText = aText.Replace("[colorPride]", "[c][ED1C24]");
		aText = aText.Replace("[colorGreed]", "[c][EDC01A]");
		aText = aText.Replace("[colorApathy]", "[c][78C043]");

		//Progress Colors
		aText = aText.Replace("[colorHigh]", "[c][F59231]");
		aText = aText.Replace("[colorMid]", "[c][2ECBF7]");
		aText = aText.Replace("[colorLow]", "[c][4DCF5A]");

		aText = aText.Replace("[colorEnd]", "[-][/c]");


		return aText;
	}

	/// <summary>
	/// A line counts as complete only after showLine has started all its anims (isAllLinesStarted)
	/// and every typewriter that began has ended. Returning true also clears isForceJump, so the
	/// next line types normally.
	/// </summary>
	private bool checkLineDisplayComplete()
	{
		if (isAllLinesStarted && linesEnded >= linesStarted)
		{
			isForceJump = false;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Walks the next-line chain, passing over lines whose condition fails, and returns the first
	/// line allowed. Returns empty when the chain ends or names a missing line. Unknown condition
	/// types always pass.
	/// </summary>
	public string getCutsceneNextLineRefId(string checkRefId)
	{
		bool allowLineToBeViewed = false;
		string nextRefId = string.Empty;
		if (checkRefId != string.Empty)
		{
			while(!allowLineToBeViewed)
			{
				nextRefId = dialogueList[checkRefId].getNextCutsceneLineRefId();
				if (nextRefId != string.Empty && dialogueList.ContainsKey(nextRefId))
				{
					string conditionType = dialogueList[nextRefId].getConditionType();
					float conditionValue = dialogueList[nextRefId].getConditionValue();
					string conditionString = dialogueList[nextRefId].getConditionString();

					switch (conditionType)
					{
						case "SHOWDOWN_WIN":
							// With no string, the condition is a count threshold on the player's
							// total stat. With a string, it names one showdown whose result
							// decides.
							if (conditionString == string.Empty)
							{
								int condShowdownWinCount = (int) conditionValue;
								if(player.getTotalStat("SHOWDOWN_WIN") >= condShowdownWinCount)
								{
									allowLineToBeViewed = true;
								}
							}
							else if (gameData.getShowdownByRefId(conditionString).checkIsWon())
							{
								allowLineToBeViewed = true;
							}
							break;
						case "SHOWDOWN_LOSE":
							if (conditionString == string.Empty)
							{
								int condShowdownLoseCount = (int) conditionValue;
								if(player.getTotalStat("SHOWDOWN_LOSE") >= condShowdownLoseCount)
								{
									allowLineToBeViewed = true;
								}
							}
							else if (!gameData.getShowdownByRefId(conditionString).checkIsWon())
							{
								allowLineToBeViewed = true;
							}
							break;
						case "PLAYER_STAT_MIN":
							// A missing stat name lets the line show.
							if (conditionString != string.Empty)
							{
								int condPlayerStat = (int) conditionValue;
								if(player.getTotalStat(conditionString) >= condPlayerStat)
								{
									allowLineToBeViewed = true;
								}
							}
							else
							{
								allowLineToBeViewed = true;
							}
							break;
						default:
							allowLineToBeViewed = true;
							break;
					}
				}
				else
				{
					allowLineToBeViewed = true;
				}

				checkRefId = nextRefId;
			}

		}

		return nextRefId;
	}

	private bool checkCanSkip(CutsceneLine aLine)
	{
		if (aLine.checkCanSkip())
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Runs two passes. The first looks ahead for a line that cannot be skipped. If none comes
	/// before the chain ends, the id is cleared so showLine ends the cutscene. Otherwise the second
	/// pass steps through each skippable line with isSkippedLine true, so its effects apply, and
	/// stops on the first line that cannot be skipped. The final showLine(false) then shows that
	/// line normally.
	/// </summary>
	private void skipCutscene()
	{
		if (allowClick)
		{
			StartCoroutine(clickTimer());
		}
		else
		{
			return;
		}
		
		if (clickCheckRefId != currentLine.getCutsceneLineRefId())
		{
			return;
		}

		clickCheckRefId = string.Empty;

		skipButton.isEnabled = false;

		if (checkCanSkip(currentLine))
		{
			forceTypewriterEnd();
			// Typewriters still running are stopped, so none writes an old line over the new one.
			foreach (Coroutine typewriter in typewriterList)
			{
				StopCoroutine(typewriter);
			}
			typewriterList.Clear();

			bool finishedSkipping = false;
			bool cutsceneCutoff = false;
			CutsceneLine lineToCheck = currentLine;
			string nextSkipRefId = lineToCheck.getCutsceneLineRefId();
			while (!finishedSkipping && !cutsceneCutoff)
			{
				if (checkCanSkip(lineToCheck))
				{
					nextSkipRefId = getCutsceneNextLineRefId(nextSkipRefId);
					if (nextSkipRefId != string.Empty && dialogueList.ContainsKey(nextSkipRefId))
					{
						lineToCheck = dialogueList[nextSkipRefId];
					}
					else
					{
						cutsceneCutoff = true;
					}
				}
				else
				{
					finishedSkipping = true;
				}
			}

			if (!cutsceneCutoff)
			{
				finishedSkipping = false;
				cutsceneCutoff = false;
				while (!finishedSkipping && !cutsceneCutoff)
				{
					if (checkCanSkip(currentLine))
					{
						currentLineRefId = getCutsceneNextLineRefId(currentLineRefId);
						if (currentLineRefId != string.Empty && dialogueList.ContainsKey(currentLineRefId))
						{
							currentLine = dialogueList[currentLineRefId];
							if (checkCanSkip(currentLine))
							{
								showLine(true);
							}
						}
						else
						{
							cutsceneCutoff = true;
						}
						
					}
					else
					{
						finishedSkipping = true;
					}
				}
			}
			else
			{
				currentLineRefId = string.Empty;
			}
			showLine(false);

		}
	}

	private void doMovement(string movement)
	{
		switch(movement)
		{
			case "SHAKE_X":
				commonScreenObject.tweenPosition(dialoguePanel.GetComponent<TweenPosition>(), Vector3.zero, new Vector3(30f, 0f, 0f), 0.5f, 0f, UITweener.Style.Once, null, string.Empty, true);
				break;
			case "SHAKE_Y":
				commonScreenObject.tweenPosition(dialoguePanel.GetComponent<TweenPosition>(), Vector3.zero, new Vector3(0f, 30f, 0f), 0.5f, 0f, UITweener.Style.Once, null, string.Empty, true);
				break;
			case "SHAKE_Z":
				commonScreenObject.tweenScale(dialoguePanel.GetComponent<TweenScale>(), Vector3.one, new Vector3(1.1f, 1.1f, 1f), 0.8f, 0f, UITweener.Style.Once, null, string.Empty, true);
				break;
			case "SHAKE_X_LOOP":
				commonScreenObject.tweenPosition(dialoguePanel.GetComponent<TweenPosition>(), Vector3.zero, new Vector3(30f, 0f, 0f), 0.5f, 0f, UITweener.Style.Loop, null, string.Empty, true);
				break;
			case "SHAKE_Y_LOOP":
				commonScreenObject.tweenPosition(dialoguePanel.GetComponent<TweenPosition>(), Vector3.zero, new Vector3(0f, 30f, 0f), 0.5f, 0f, UITweener.Style.Loop, null, string.Empty, true);
				break;
			case "SHAKE_Z_LOOP":
				commonScreenObject.tweenScale(dialoguePanel.GetComponent<TweenScale>(), Vector3.one, new Vector3(1.1f, 1.1f, 1f), 0.8f, 0f, UITweener.Style.Loop, null, string.Empty, true);
				break;
			case "STOP":
				dialoguePanel.GetComponent<TweenScale>().ResetToBeginning();
				dialoguePanel.GetComponent<TweenScale>().enabled = false;
				dialoguePanel.GetComponent<TweenPosition>().ResetToBeginning();
				dialoguePanel.GetComponent<TweenPosition>().enabled = false;
				break;
		}
	}

	private void showCutsceneLog()
	{
		if (logPanel == null)
		{
			logPanel = Instantiate(logBase) as GameObject;
			logPanel.transform.parent = dialoguePanel.transform.parent;
			logPanel.transform.localPosition = new Vector3(0f, 0f, -1600f);
			logPanel.transform.localScale = Vector3.one;
			logPanel.name = "Panel_CutsceneLog";

			CommonAPI.ReplaceAllFonts(logPanel);

			// Auto is paused while the log is open and put back on close.
			autoProceedState = isAutoProceed;
			isAutoProceed = false;

			commonScreenObject.findChild(logPanel, "Log_bg/Log_title").GetComponent<UILabel>().text = "Conversation Log";
			makeCutsceneLogPages();

			// The log opens on its last page, where the newest lines are.
			logOffset = logPageSplitList.Count - 1;
			offsetLog(0);

			commonScreenObject.tweenPosition(commonScreenObject.findChild(logPanel, "Log_bg").GetComponent<TweenPosition>(), new Vector3(0f, -1500f, 0f), new Vector3(0f, 0f, -100f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		}
	}

	/// <summary>
	/// Fills the label line by line and starts a new page whenever the text grows past 550 units
	/// tall. Each entry in logPageSplitList is the first log index of a page. Pages of lines 0-4
	/// and 5-9 give [0, 5].
	/// </summary>
	private void makeCutsceneLogPages()
	{
		logPageSplitList = new List<int>();
		
		commonScreenObject.findChild(logPanel, "Log_bg/Log_title").GetComponent<UILabel>().text = gameData.getTextByRefId("cutsceneConvoLog");

		UILabel logLabel = commonScreenObject.findChild(logPanel, "Log_bg/Log_label").GetComponent<UILabel>();
		logLabel.text = string.Empty;

		int count = 0;
		logPageSplitList.Add(count);
		foreach (string textLine in logList)
		{
			logLabel.text = logLabel.text + "\n\n" + textLine;
			logLabel.Update();
			
			if (logLabel.height > 550)
			{
				logLabel.text = textLine;
				logPageSplitList.Add(count);
			}
			count++;
		}
	}

	private void updateCutsceneLog()
	{
		if (logPanel != null)
		{
			UILabel logLabel = commonScreenObject.findChild(logPanel, "Log_bg/Log_label").GetComponent<UILabel>();
			logLabel.text = string.Empty;

			// A page runs from its start index up to the next page's start, or to the end of the
			// log on the last page.
			int i = logPageSplitList[logOffset];

			int iMax = logList.Count;
			if (logOffset + 1 < logPageSplitList.Count)
			{
				iMax = logPageSplitList[logOffset + 1];
			}

			for (; i < iMax; ++i)
			{
				string textLine = logList[i];
				
				if (logLabel.text != string.Empty)
				{
					logLabel.text += "\n\n";
				}
				logLabel.text += textLine;
			}
		}
	}

	private void closeCutsceneLog()
	{
		if (logPanel != null)
		{
			commonScreenObject.tweenPosition(commonScreenObject.findChild(logPanel, "Log_bg").GetComponent<TweenPosition>(), new Vector3(0f, -1500f, 0f), new Vector3(0f, 0f, -100f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, false);
			
			isAutoProceed = autoProceedState;
			if (isAutoProceed)
			{
				startAutoProceedTimer(false);
			}

			commonScreenObject.destroyPrefabDelay(logPanel, 0.5f);
		}
	}

	private void offsetLog(int offsetAmt)
	{
		UIButton offsetUpButton = commonScreenObject.findChild(logPanel, "Log_bg/Log_upArrow").GetComponent<UIButton>();
		UIButton offsetDownButton = commonScreenObject.findChild(logPanel, "Log_bg/Log_downArrow").GetComponent<UIButton>();

		logOffset += offsetAmt;
		// The offset is clamped at zero. At the other end the down arrow is disabled, which keeps
		// paging within range.
		if (logOffset <= 0)
		{
			logOffset = 0;
			offsetUpButton.isEnabled = false;
			offsetUpButton.UpdateColor(true);
		}
		else
		{
			offsetUpButton.isEnabled = true;
			offsetUpButton.defaultColor = Color.white;
			offsetUpButton.UpdateColor(true);
		}

		if (logOffset >= logPageSplitList.Count -1)
		{
			offsetDownButton.isEnabled = false;
			offsetDownButton.UpdateColor(true);
		}
		else
		{
			offsetDownButton.isEnabled = true;
			offsetDownButton.defaultColor = Color.white;
			offsetDownButton.UpdateColor(true);
		}

		UILabel pageLabel = commonScreenObject.findChild(logPanel, "Log_bg/LogPage_label").GetComponent<UILabel>();
		pageLabel.text = (logOffset + 1) + "/" + logPageSplitList.Count;

		updateCutsceneLog();
	}

	/// <summary>
	/// Parses "text#nextRefId@text#nextRefId". Parts with fewer than two "#" fields are dropped.
	/// </summary>
	private List<Hashtable> makeCutsceneChoiceList(string aChoiceListString)
	{
		List<Hashtable> choiceList = new List<Hashtable>();

		if (aChoiceListString != string.Empty)
		{
			string[] aChoiceListStringSplit = aChoiceListString.Split('@');

			foreach (string choice in aChoiceListStringSplit)
			{
				string[] choiceSplit = choice.Split('#');
				if (choiceSplit.Length >= 2)
				{
					Hashtable choiceData = new Hashtable();
					choiceData.Add("text", choiceSplit[0]);
					choiceData.Add("nextRefId", choiceSplit[1]);
					
					choiceList.Add(choiceData);
				}
			}
		}

		return choiceList;
	}

	/// <summary>
	/// Puts the directional light back to its default angle, colour and intensity and removes every
	/// point light made for lines.
	/// </summary>
	private void resetLighting()
	{
		Light directionalLight = GameObject.Find("Directional light").GetComponent<Light>();
		directionalLight.transform.localRotation = Quaternion.Euler(new Vector3(15f, -45f, 30f));
		directionalLight.color = CommonAPI.hexToColor("FBE7C9FF");
		directionalLight.intensity = 1f;
		
		while (lightRoot.transform.childCount != 0)
		{
			commonScreenObject.destroyPrefabImmediate(lightRoot.transform.GetChild(0).gameObject);
		}
	}

	void PlayCameraFlash()
	{
		if (camFlash != null)
		{
			StopCoroutine(camFlash);
			flashScreen.enabled = false;
		}

		camFlash = StartCoroutine(CameraFlash());
	}

	/// <summary>
	/// Waits 0.1 s, then flashes twice: 0.1 s on, 0.5 s off. The handle is cleared at the end so
	/// auto-advance can go on.
	/// </summary>
	IEnumerator CameraFlash()
	{
		int count = 0;
		int maxCount = 2;

		WaitForSeconds flashDuration = new WaitForSeconds(0.1f);
		WaitForSeconds flashWait = new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(0.1f);

		while (count < maxCount)
		{
			flashScreen.enabled = true;
			yield return flashDuration;
			flashScreen.enabled = false;
			yield return flashWait;
			count++;
		}

		camFlash = null;
	}
}
