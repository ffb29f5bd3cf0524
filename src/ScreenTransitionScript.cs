/*
 * Runs a masked screen transition: the mask shrinks, spinning if asked, the requested screen
 * action runs, then the mask grows back and the transition view is closed. showTransition caches
 * scene references and starts doTransition; overwriteTransition reuses those references to start a
 * new screen. currentTransition holds the latest request. An older coroutine therefore skips its
 * tween and close steps once overwritten, but still runs its own screen action. For LOAD_GAME, the
 * grow-back waits until completeLoad is called.
 */
using UnityEngine;
using System.Collections;

public class ScreenTransitionScript : MonoBehaviour {

	private GameV3 game;
	private GameDataV3 gameData;
	private CommonScreenObject commonScreenObject;
	private AudioController audioController;
	private ViewController viewController; 
	private GameObject overHudPanel;
	private HellGateV3ProtoController hellGateController;
	private UITexture maskTexture;
	/// <summary>
	/// Name of the most recently requested transition; each doTransition compares its own aScreen
	/// against it before tweening or closing.
	/// </summary>
	private string currentTransition;
	/// <summary>
	/// Set by completeLoad and reset to false only in showTransition; doTransition polls it for
	/// LOAD_GAME.
	/// </summary>
	private bool loadComplete;

	public void showTransition(string aScreen, string aTextureName, bool aRotate, float aDelay, string aParam){
		game = GameObject.Find ("Game").GetComponent<GameV3> ();
		gameData = game.getGameData ();
		commonScreenObject = GameObject.Find ("CommonScreenObject").GetComponent<CommonScreenObject> ();
		audioController = GameObject.Find ("AudioController").GetComponent<AudioController> ();
		viewController = GameObject.Find ("ViewController").GetComponent<ViewController> ();
		loadComplete = false;
		overHudPanel = GameObject.Find ("Panel_OverHUD").gameObject;
		hellGateController = GameObject.Find ("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();

		maskTexture = commonScreenObject.findChild (this.gameObject, "Mask_texture").GetComponent<UITexture> ();
		// An empty texture name keeps whatever texture the mask already has.
		if (aTextureName != string.Empty) {
			maskTexture.mainTexture = commonScreenObject.loadTexture (aTextureName);
		}

		currentTransition = aScreen;
		StartCoroutine (doTransition (currentTransition, aRotate, aDelay, aParam));
	}

	/// <summary>
	/// Relies on the references cached by showTransition, so it must follow a showTransition call
	/// on this object; the mask texture is left as it is.
	/// </summary>
	public void overwriteTransition(string aScreen, string aTextureName, bool aRotate, float aDelay, string aParam){
		currentTransition = aScreen;
		StartCoroutine (doTransition (currentTransition, aRotate, aDelay, aParam));
	}

	public IEnumerator doTransition(string aScreen, bool aRotate, float aDelay, string aParam){
		//Delay visually
		if (aDelay > 0) {
			yield return new WaitForSeconds (aDelay);
		}

		//Start OUT if has not been overwriten
		if (currentTransition == aScreen) {
			if (aRotate) {
				commonScreenObject.tweenRotation (this.gameObject.GetComponentInChildren<TweenRotation> (), Vector3.zero, new Vector3 (0, 0, 360),
					Constants.SCREEN_TRANSITION, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
			commonScreenObject.tweenScale (this.gameObject.GetComponentInChildren<TweenScale> (), maskTexture.transform.localScale, Vector3.zero,
				Constants.SCREEN_TRANSITION, 0f, UITweener.Style.Once, null, string.Empty, true);
		}
			
		// This wait runs even when the out tweens were skipped, so the screen action still runs
		// one transition duration after the delay.
		yield return new WaitForSeconds (Constants.SCREEN_TRANSITION);
		switch (aScreen) {
		case "SHOWDOWN_IN":
			GameObject showdownObj = commonScreenObject.createPrefab (overHudPanel.gameObject, "ShowdownObj", "Prefabs/V3/Showdown/ShowdownObj",
				Vector3.zero, Vector3.one, Vector3.zero);
			showdownObj.GetComponent<CookingShowdownScript> ().startShowdown (gameData.getShowdownByRefId (aParam));
			CommonAPI.resetShowdownLighting ();
			break;
		case "SHOWDOWN_OUT":
			GameObject prevObj = GameObject.Find ("ShowdownObj");
			commonScreenObject.destroyPrefab(prevObj);

			// aParam holds a ref id, an '@' and a bool string: "abc@true" gives ref id "abc" and
			// isCleared true.
			string[] result = aParam.Split ('@');
			Showdown showdown = gameData.getShowdownByRefId (result [0]);
			bool isCleared = bool.Parse (result [1]);

			hellGateController.finishShowdownDisplay (showdown, isCleared);
			CommonAPI.resetGlobalLighting ();
			break;
		case "STARCH_SHOP_IN":
			commonScreenObject.createPrefab (overHudPanel.gameObject, "StarchShopObj", "Prefabs/V3/StarchShopObjNEW",
				Vector3.zero, Vector3.one, Vector3.zero);
			break;
		case "STARCH_SHOP_OUT":
			GameObject pObj = commonScreenObject.findChild (overHudPanel.gameObject, "StarchShopObj").gameObject;
			commonScreenObject.destroyPrefabImmediate (pObj);
			hellGateController.doDayStartActions ();
			break;
		case "SKIP_TUTORIAL":
			InfoRootV3Script infoRootScript = GameObject.Find ("Info_root").GetComponent<InfoRootV3Script> ();
			infoRootScript.showHideHUDElements ("INGREDIENT", true);
			infoRootScript.showHideHUDElements ("TIMER", true);
			infoRootScript.showHideHUDElements ("OBJECTIVE", true);
			infoRootScript.showHideHUDElements ("PANTHEON", true);
			hellGateController.setTutorialSkipLevel ();
			break;
		case "TUTORIAL1_END": hellGateController.setTutorialSkipLevel (); break;
		case "CUTSCENE_START": hellGateController.showCutscene (aParam); break;
		case "CUTSCENE_END": 
			GameObject cutsceneRoot = GameObject.Find ("CameraTargetDialogue");
			if (cutsceneRoot != null) {
				cutsceneRoot.GetComponentInChildren<CutsceneController> ().endCutscene ();
			}
			break;
		case "START_GAME": hellGateController.setStartingLevel (); break;
		case "LOAD_GAME":
			// A non-empty param is parsed to an int for loadAction, and any Panel_GameOver is
			// removed; an empty param passes -1.
			if (aParam != string.Empty) {
				hellGateController.loadAction (CommonAPI.parseInt(aParam));

				GameObject prefabGameOver = GameObject.Find ("Panel_GameOver");
				if (prefabGameOver != null) {
					commonScreenObject.destroyPrefabImmediate (prefabGameOver);
				}
			} else {
				hellGateController.loadAction (-1);
			}
			break;
		case "MAIN_MENU":
			UnityEngine.SceneManagement.SceneManager.LoadScene ("HellGateV3Proto");
			break;
		case "GAME_OVER": hellGateController.showGameOver (); break;
		case "GAME_END": 
			viewController.closeCredits (); 
			hellGateController.showGameEnd (); 
			break;
		case "LEVELINTRO": hellGateController.showLevelIntro (); break;
		case "INTRO_SCENE": viewController.showIntroScene (); break;
		}
			
		// Yields every frame until completeLoad sets the flag, so the mask does not grow back
		// while loading is still running.
		if (aScreen == "LOAD_GAME") {
			while (!loadComplete) {
				yield return null;
			}
		}

		//Finish IN if has not been overwriten
		if (currentTransition == aScreen) {
			if (aRotate) {
				commonScreenObject.tweenRotation (this.gameObject.GetComponentInChildren<TweenRotation> (), new Vector3 (0, 0, 360), Vector3.zero,
					Constants.SCREEN_TRANSITION, 0f, UITweener.Style.Once, null, string.Empty, true);
			}
			commonScreenObject.tweenScale (this.gameObject.GetComponentInChildren<TweenScale> (), maskTexture.transform.localScale, Vector3.one,
				Constants.SCREEN_TRANSITION, 0f, UITweener.Style.Once, null, string.Empty, true);
		}

		yield return new WaitForSeconds (Constants.SCREEN_TRANSITION);
		// Only the latest transition closes the transition view; an overwritten coroutine ends
		// without closing it.
		if (currentTransition == aScreen) {
			viewController.closeScreenTransition (0f);
		}
	}

	public void completeLoad(){
		loadComplete = true;
	}
}
