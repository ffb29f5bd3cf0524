/*
 * Plays the end-of-game credits. After setReference is called, it shows an ending picture chosen
 * by a flag, lays out every credits line as a label stacked below the panel, and after a 7-second
 * delay scrolls all the labels upward together. While the roll runs, two character figures fall
 * through the screen on the left and right, each using a model and an animation drawn without
 * repeats from pools that are rebuilt when emptied. Each fall's tween calls back into setPotatoL
 * or setPotatoR, which start the next fall only while creditsRolling is true. Once every label has
 * left the top and both falls have ended, it moves to the GAME_END screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class CreditsScript : MonoBehaviour {
	private GameV3 game;
	private GameDataV3 gameData;
	private CommonScreenObject commonScreenObject;
	private ViewController viewController;
	private AudioController audioController;
	private SteamStatsAndAchievements steamStatsController;

	private Object creditsSectionNameObj;
	private Object creditsTitleObj;
	private Object creditsTextObj;
	private Object creditsEndObj;

	/// <summary>
	/// Pools that setPotato draws from without replacement; makeModelList or makeAnimList refills
	/// each one once it runs dry.
	/// </summary>
	private List<CutsceneModel> cutsceneModelList;
	private List<ModelAnim> animList;
	private List<string> creditsTextList;
	/// <summary>
	/// Labels created by makeCreditsRollList in text order; scrollCredits moves them all by the
	/// same amount each tick.
	/// </summary>
	private List<GameObject> creditsObjList;

	private int creditsLastIndex;
	/// <summary>
	/// Vertical unit for the gaps placed before section names (3 units), titles (1 unit) and the
	/// end label (5 units).
	/// </summary>
	private float lineHeight;

	public UITexture endingTexture;
	public GameObject endingLabel;
	public UIPanel creditsPanel;

	public GameObject potatoL;
	public GameObject potatoR;
	public RuntimeAnimatorController charController;

	private bool isFadingOut;
	/// <summary>
	/// True from startCreditsRoll until every label has scrolled past the top; while it is false,
	/// the tween callbacks setPotatoL and setPotatoR start no new fall.
	/// </summary>
	private bool creditsRolling;
	/// <summary>
	/// Units moved per tick; makeCreditsRollList replaces this starting value with one computed
	/// from the total credits height.
	/// </summary>
	private float creditsSpeed = 3f;
	private float creditsInterval = 0.02f;

	void Awake() {
		game = GameObject.Find ("Game").GetComponent<GameV3> ();
		gameData = game.getGameData ();		
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>() as CommonScreenObject;
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>() as ViewController;
		audioController = GameObject.Find ("AudioController").GetComponent<AudioController> () as AudioController;
        // The Steam object may be absent from the scene, in which case the controller stays null
        // and setReference skips the achievement check.
        GameObject steam = GameObject.Find("SteamStatsAndAchievements");
        if (steam != null) {
            steamStatsController = steam.GetComponent<SteamStatsAndAchievements>() as SteamStatsAndAchievements;
        }

		creditsSectionNameObj = Resources.Load ("Prefabs/Credits/CreditsSectionNameObj");
		creditsTitleObj = Resources.Load ("Prefabs/Credits/CreditsTitleObj");
		creditsTextObj = Resources.Load ("Prefabs/Credits/CreditsTextObj");
		creditsEndObj = Resources.Load ("Prefabs/Credits/CreditsEndObj");

		makeModelList ();
		makeAnimList ();

		creditsTextList = new List<string> ();
		creditsObjList = new List<GameObject> ();
		creditsLastIndex = -1;
		lineHeight = 40f;

		isFadingOut = false;
	}

	public void setReference(bool isVeggilAlive) {
		if(steamStatsController != null)
		{
			steamStatsController.checkAchievementStatus();
		}

		DynamicDataController dynamicDataController = GameObject.Find("DynamicDataController").GetComponent<DynamicDataController>() as DynamicDataController;

		audioController.changeBGMBySet("credits", "hpwth_mainmenu_03_v01", string.Empty);

		creditsRolling = false;
		creditsTextList = gameData.getTextListByRefIdPrefix ("credits", 5);
		// The labels are built here, hidden below the panel, before the delayed roll begins.
		makeCreditsRollList ();
		setEndingImage(isVeggilAlive);
		StartCoroutine(delayCredits(7f));
	}

	private void setEndingImage(bool isVeggilAlive) {
		// The flag picks the texture, the caption text and the caption side: x 420 when true, x
		// -500 otherwise.
		if(isVeggilAlive) {
			endingTexture.mainTexture = commonScreenObject.loadTexture("Images/GameEnd/beforecredit-happyend–notext");
			endingLabel.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId ("ending01");
			endingLabel.transform.localPosition = new Vector3(420, 300, 0);
		}
		else {
			endingTexture.mainTexture = commonScreenObject.loadTexture("Images/GameEnd/beforecredit-sadend–notext");
			endingLabel.GetComponentInChildren<UILabel>().text = gameData.getTextByRefId ("ending02");
			endingLabel.transform.localPosition = new Vector3(-500, 300, 0);
		}
	}

	/// <summary>
	/// Draws a random model and a random animation and removes each from its pool, so neither
	/// repeats until its pool is rebuilt. The position tween runs once from y 900 to y -900 over 10
	/// seconds after the given delay, then invokes callFunction on this object, which is how
	/// setPotatoL and setPotatoR chain one fall after another. The rotation loops a full turn every
	/// 5 to 7 seconds, clockwise or counter-clockwise at even odds.
	/// </summary>
	public void setPotato(GameObject potatoObj, float delay, string callFunction) {
		if(cutsceneModelList.Count < 1) {
			makeModelList();
		}

		if(animList.Count < 1) {
			makeAnimList();
		}

		int randomIndex = UnityEngine.Random.Range(0, cutsceneModelList.Count);
		CutsceneModel cutsceneModel = cutsceneModelList[randomIndex];
		cutsceneModelList.RemoveAt(randomIndex);
		
		CharacterModelScript characterModelScript = potatoObj.GetComponentInChildren<CharacterModelScript>();
		characterModelScript.setModel(potatoObj.name, cutsceneModel, charController, null, null, null, "OTHER" ,1);
		
		int randomIndex2 = UnityEngine.Random.Range(0, animList.Count);
		characterModelScript.doAnim(animList[randomIndex2]);
		animList.RemoveAt(randomIndex2);

		float randomRotationZ = 360f;
		if(CommonAPI.randomizeChance(0.5f, string.Empty)) {
			randomRotationZ = -360f;
		}

		commonScreenObject.tweenPosition (potatoObj.GetComponentInChildren<TweenPosition>(), new Vector3 (0f, 900f, -250f), new Vector3 (0f, -900f, -250f), 10f, delay, UITweener.Style.Once, gameObject, callFunction, true);
		commonScreenObject.tweenRotation (potatoObj.GetComponentInChildren<TweenRotation>(), new Vector3 (0f, 0f, 0f), new Vector3 (0f, 0f, randomRotationZ), UnityEngine.Random.Range (5f, 7f), 0f, UITweener.Style.Loop, null, string.Empty, true);
	}

	/// <summary>
	/// Tween-finished callback for the left figure; it starts another fall only while the roll is
	/// running, so the chain stops after the last label leaves.
	/// </summary>
	public void setPotatoL() {
		if(creditsRolling) {
			setPotato(potatoL, 0f, "setPotatoL");
		}
	}

	public void setPotatoR() {
		if(creditsRolling) {
			setPotato(potatoR, 0f, "setPotatoR");
		}
	}

	private void makeModelList() {
		cutsceneModelList = new List<CutsceneModel>();
		List<string> exList = new List<string>();
		exList.Add("70501");
		exList.Add("7050101");
		exList.Add("70502");
		exList.Add("7050201");
		exList.Add("70505");
		exList.Add("7050501");

		// Only DEITY and JUDGE models, and CHARACTER models whose ref id is not in exList, are
		// eligible.
		foreach(CutsceneModel model in gameData.getCutsceneModelList()) {
			//CHARACTER는 주인공제외
			if(model.getAtlasSet() == "DEITY" || model.getAtlasSet() == "JUDGE" || (model.getAtlasSet() == "CHARACTER" && !exList.Contains(model.getCutsceneModelRefId()))) {
				cutsceneModelList.Add(model);
			}
		}

	}

	private void makeAnimList() {
		animList = new List<ModelAnim>();
		animList.Add(ModelAnim.angry);
		animList.Add(ModelAnim.assertive);
		animList.Add(ModelAnim.bossy);
		animList.Add(ModelAnim.clapping);
		animList.Add(ModelAnim.confused);
		animList.Add(ModelAnim.dance);
		animList.Add(ModelAnim.excited);
		animList.Add(ModelAnim.friendly);
		animList.Add(ModelAnim.godhappy);
		animList.Add(ModelAnim.happy);
		animList.Add(ModelAnim.joyfuljump);
		animList.Add(ModelAnim.mocking);
		animList.Add(ModelAnim.mockinggrin);
		animList.Add(ModelAnim.sad);
		animList.Add(ModelAnim.shocked);
		animList.Add(ModelAnim.sigh);
		animList.Add(ModelAnim.thinking);
		animList.Add(ModelAnim.wondering);
	}

	public IEnumerator delayCredits(float aDelay) {
		yield return new WaitForSeconds(aDelay);
		startCreditsRoll();
	}

	/// <summary>
	/// The right figure starts 5 seconds after the left one so the two falls are staggered.
	/// </summary>
	void startCreditsRoll() {
		creditsRolling = true;
		setPotato (potatoL, 0f, "setPotatoL");
		setPotato (potatoR, 5f, "setPotatoR");
		StartCoroutine(scrollCredits());
	}

	IEnumerator scrollCredits() {
		creditsRolling = true;
		CommonAPI.debug ("scrollCredits creditsSpeed " + creditsSpeed);
		CommonAPI.debug ("scrollCredits creditsInterval " + creditsInterval);
		// Each tick moves every label up by creditsSpeed and counts those whose y is above half
		// the panel height plus the label's own height, that is, fully past the top edge.
		while(creditsRolling) {
			int offscreenCount = 0;
			int index = 0;
			foreach(GameObject creditsObj in creditsObjList) {
				Vector3 creditsPosition = creditsObj.transform.localPosition;
				creditsPosition += new Vector3(0f, creditsSpeed, 0f);
				creditsObj.transform.localPosition = creditsPosition;
				if(creditsPosition.y > (creditsPanel.height / 2f + creditsObj.GetComponent<UILabel>().height)) {
					offscreenCount++;
				}

				index++;
			}
			
			yield return new WaitForSeconds(creditsInterval);
			
			// The loop ends only when all labels are past the top at the same time; with an empty
			// list the count 0 equals the size 0, so it ends after one tick.
			if(offscreenCount == creditsObjList.Count) {
				creditsRolling = false;
			}
		}
		
		// After the roll, the code waits 5 seconds and then polls once a second until neither
		// figure's position tween is enabled, so a figure in mid-fall finishes before the screen
		// transition.
		yield return new WaitForSeconds(3f);
		yield return new WaitForSeconds(2f);
		while (potatoL.GetComponentInChildren<TweenPosition>().enabled || potatoR.GetComponentInChildren<TweenPosition>().enabled) {
			yield return new WaitForSeconds (1f);
		}
		viewController.showScreenTransition("GAME_END", "Images/masking/cutscene-masking", false, 0f, string.Empty);
	}

	/// <summary>
	/// Each credits line is placed below the panel's bottom edge (y = -height/2) and stacked
	/// downward in text order; the tag the text contains picks the prefab and the gap before it.
	/// For example, a section name with label height 30 goes at -height/2 - 120 and lastPosY
	/// becomes 150; a following plain line of height 20 goes at -height/2 - 155 and lastPosY
	/// becomes 175.
	/// </summary>
	void makeCreditsRollList() {
		
		float startX = creditsPanel.baseClipRegion.x;
		float sizeX = creditsPanel.baseClipRegion.z;
		float sizeY = creditsPanel.height;

		float lastPosY = 0f;

		int index = 0;
		foreach(string creditsText in creditsTextList) {
			GameObject creditsObj = null;
			float nextObjPosY = 0f;
			string creditsTextWithoutTag = creditsText;
			// Tags are checked in this order, so a text with several tags uses the first match and
			// only that tag is stripped; plain text is kept unchanged.
			if(creditsText.Contains("[sectionName]")) {
				creditsObj = Instantiate(creditsSectionNameObj) as GameObject;
				nextObjPosY = lineHeight * 3;
				creditsTextWithoutTag = creditsText.Replace("[sectionName]", string.Empty);
			}
			else if(creditsText.Contains("[title]")) {
				creditsObj = Instantiate(creditsTitleObj) as GameObject;
				nextObjPosY = lineHeight;
				creditsTextWithoutTag = creditsText.Replace("[title]", string.Empty);
			}
			else if(creditsText.Contains("[creditsEnd]")) {
				creditsObj = Instantiate(creditsEndObj) as GameObject;
				nextObjPosY = lineHeight * 5;
				creditsTextWithoutTag = creditsText.Replace("[creditsEnd]", string.Empty);
			}
			else {
				creditsObj = Instantiate(creditsTextObj) as GameObject;
				nextObjPosY = 5;
			}
			
			creditsObj.name = "credits_" + index;
			creditsObj.transform.SetParent(creditsPanel.transform);

			UILabel creditsLable = creditsObj.GetComponent<UILabel>();
			creditsLable.text = creditsTextWithoutTag;
			// Labels take the clip region's width so that long lines wrap within the panel.
			creditsLable.width = Mathf.FloorToInt(sizeX);
			
			Vector3 creditsPosition = new Vector3(startX, sizeY * -0.5f - lastPosY - nextObjPosY, 0f);
			creditsObj.transform.localRotation = Quaternion.identity;
			creditsObj.transform.localScale = Vector3.one;
			creditsObj.transform.localPosition = creditsPosition;

			lastPosY += (nextObjPosY + creditsObj.GetComponent<UILabel>().height);

			creditsObjList.Add(creditsObj);
			index++;
		}

		// Scales the speed to the total stacked height so the roll time does not depend on how
		// much text there is: speed = lastPosY / 105 * 0.02 * 2. With lastPosY 2100, each tick
		// moves 0.8 units, and at 50 ticks a second the stack passes in about 52.5 seconds, plus
		// the time taken to cross the panel.
		float step = lastPosY / 105f;
		creditsSpeed = step * creditsInterval * 2f;
    }
}
