/*
 * Plays the intro cutscene as a numbered chain of steps driven by the sequence counter. Awake sets
 * the counter to 0 and calls startNextSequence. Each case first advances the counter, then
 * schedules the next call, either as a tween's finish callback that names "startNextSequence" on
 * this game object or through the goToNext timer. The last step calls endIntroScene, which sets
 * the game state to idle and starts the screen transition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComicSceneController : MonoBehaviour {

	CommonScreenObject commonScreenObject;
	AudioController audioController;
	GameDataV3 gameData;
	public SpriteRenderer mainSprite;
	public UITexture Sprite0, Sprite1, Sprite2, Sprite3, Sprite4, Sprite5, Sprite6, Sprite7, Sprite8;
	public TweenAlpha TextBox1;
	public UILabel text1;
	public TweenAlpha TextBox2;
	public UILabel text2;

	Dictionary<int, Vector3> posSequence;
	Dictionary<int, string> textSequence;
	Dictionary<int, SpriteRenderer> spriteSequence;

	/// <summary>
	/// Index of the step that the next startNextSequence call will run; runs from 0 to 17.
	/// </summary>
	int sequence;

	/// <summary>
	/// Looks up scene objects by exact name, so objects named "CommonScreenObject",
	/// "AudioController" and "Game" must exist when this runs.
	/// </summary>
	void Awake () {
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		audioController = GameObject.Find ("AudioController").GetComponent<AudioController> ();

		gameData = GameObject.Find("Game").GetComponent<GameV3>().getGameData();

		@sequence = 0;
		startNextSequence();

	}

	/// <summary>
	/// Raises the material's _Threshold from 0 in steps of 0.02, one step every 0.02 s, until the
	/// value reaches 1.1, which is about 55 steps and a little over 1.1 s. Reading
	/// renderer.material gives this renderer its own material instance, so other users of the
	/// shared material are untouched.
	/// </summary>
	private IEnumerator playBurningAnim() {
		Material spriteMat = mainSprite.material;
		float threshold = 0.0f;
		while(threshold < 1.1f) {
			spriteMat.SetFloat("_Threshold", threshold);
			threshold += 0.02f;
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	/// <summary>
	/// Tween callbacks reach this method by its name string, so renaming it or giving it parameters
	/// would stall the chain.
	/// </summary>
	private void startNextSequence() {
		switch(@sequence) {
		case 0:
			// The counter is advanced before any callback is scheduled, so the callback always
			// lands on the following case.
			sequence++;
			audioController.fadeinBGM();
			audioController.changeBGM ("cutscene", "hpwth_cutscene_touching_v01", string.Empty);
			audioController.playStoveLoopAudio();
			commonScreenObject.tweenAlpha(Sprite0.GetComponent<TweenAlpha>(), 1, 0, 0.8f, 0.4f, UITweener.Style.Once, this.gameObject, "startNextSequence");
			mainSprite.GetComponent<TweenAlpha>().ResetToBeginning();
			break;
		case 1:
			sequence++;
			StartCoroutine(playAudio("laugh",1.7f));
			TextBox1.transform.localPosition = new Vector3(-600,400,-60);
			text1.text = gameData.getTextByRefId("introSceneText01");

			TextBox2.transform.localPosition = new Vector3(500,-400,-60);
			text2.text = gameData.getTextByRefId("introSceneText02");


			// TextBox1's fade has no callback; only TextBox2's fade, delayed by 1.8 s, moves to
			// step 2, so the second box appears after the first.
			commonScreenObject.tweenAlpha(TextBox1, 0, 1, 1.5f, 0f, UITweener.Style.Once);
			TextBox1.ResetToBeginning();

			commonScreenObject.tweenAlpha(TextBox2, 0, 1, 1.5f, 1.8f, UITweener.Style.Once, this.gameObject, "startNextSequence");
			TextBox2.ResetToBeginning();
			break;
		case 2:
			sequence++;
			commonScreenObject.tweenAlpha(TextBox1, 1, 0, 1.5f, 0f, UITweener.Style.Once);
			TextBox1.ResetToBeginning();

			// TextBox2's fade-out is delayed by 0.8 s and carries the callback, so step 3 starts
			// about 2.3 s after this step.
			commonScreenObject.tweenAlpha(TextBox2, 1, 0, 1.5f, 0.8f, UITweener.Style.Once, this.gameObject, "startNextSequence");
			TextBox2.ResetToBeginning();
			break;
		case 3:
			sequence++;
			StartCoroutine(playAudio("sad",1f));
			TextBox1.transform.localPosition = new Vector3(0,300,-60);
			text1.text = gameData.getTextByRefId("introSceneText03");
			commonScreenObject.tweenAlpha(TextBox1, 0, 1, 1.5f, 0f, UITweener.Style.Once, this.gameObject, "startNextSequence");
			TextBox1.ResetToBeginning();
			break;
		case 4:
			sequence++;
			// Started by name rather than by an IEnumerator, and it runs alongside the text fades
			// without gating progression.
			StartCoroutine("playBurningAnim");
			audioController.fadeoutBGM();
			TextBox2.transform.localPosition = new Vector3(0,-250,-60);
			text2.text = gameData.getTextByRefId("introSceneText04");
			commonScreenObject.tweenAlpha(TextBox1, 1, 0, 1.5f, 1f, UITweener.Style.Once);
			TextBox1.ResetToBeginning();

			commonScreenObject.tweenAlpha(TextBox2, 0, 1, 1.5f, 1.2f, UITweener.Style.Once, this.gameObject, "startNextSequence");
			TextBox2.ResetToBeginning();
			break;
		case 5:
			sequence++;
			audioController.stopStoveLoopAudio();
			audioController.playDingAudio();
			audioController.changeBGM("cutscene", "hpwth_cutscene_dark_v01", string.Empty);
			commonScreenObject.tweenAlpha(TextBox2, 1, 0, 1.5f, 0.8f, UITweener.Style.Once, this.gameObject, "startNextSequence");
			TextBox2.ResetToBeginning();
			break;
		case 6:
			sequence++;
			Sprite1.gameObject.SetActive(true);
			Sprite1.color = new Color(1f,1f,1f,0f);
			commonScreenObject.tweenAlpha(Sprite1.GetComponent<TweenAlpha>(), 0, 1, 1, 0.4f, UITweener.Style.Once, this.gameObject, "startNextSequence");
			Sprite1.GetComponent<TweenAlpha>().ResetToBeginning();
			break;
		case 7:
			sequence++;
			audioController.playDialogueAudio("sigh");
			Sprite1.gameObject.SetActive(false);
			Sprite2.gameObject.SetActive (true);
			// This step has no tween, so a plain one-second timer moves to step 8.
			StartCoroutine (goToNext (1f));
			break;
		case 8:
			sequence++;
			StartCoroutine(playAudio("shocked",0.4f));
			Sprite2.gameObject.SetActive (false);
			Sprite3.gameObject.SetActive (true);
			// Spins Sprite3 from 180 to 720 degrees (one and a half turns) before step 9.
			commonScreenObject.tweenRotation(Sprite3.GetComponent<TweenRotation>(), new Vector3(0,0,180), new Vector3(0,0,720), 1f, 0.4f, UITweener.Style.Once, this.gameObject, "startNextSequence");
			break;
		case 9:
			sequence++;
			audioController.playDialogueAudio("assign-scream-2");
			Sprite3.gameObject.SetActive (false);
			Sprite4.gameObject.SetActive (true);
			// Loop style shakes Sprite4 between x -15 and 15 with no end of its own; it stops only
			// when step 10 deactivates the sprite 3 s later.
			commonScreenObject.tweenPosition(Sprite4.GetComponent<TweenPosition>(), new Vector3(-15,0,-50), new Vector3(15,0,-50),0.3f,0.2f,UITweener.Style.Loop);
			StartCoroutine (goToNext (3f));
			break;
		case 10:
			sequence++;
			Sprite4.gameObject.SetActive (false);
			StartCoroutine (goToNext (0.1f));
			break;
		case 11:
			sequence++;
			audioController.playDialogueAudio("hpwth-thud");

			// The squash scale tween has no callback; the drop from y 1500 to -250 on the next
			// line drives step 12.
			commonScreenObject.tweenScale(Sprite6.GetComponent<TweenScale>(), new Vector3(1,1,1), new Vector3(1.2f,0.8f,1),1f,0f, UITweener.Style.Once);

			commonScreenObject.tweenPosition(Sprite6.GetComponent<TweenPosition>(), new Vector3(0,1500,-50), new Vector3(0,-250,-50),1f,0f,UITweener.Style.Once, this.gameObject, "startNextSequence");
			break;
		case 12:
			sequence++;
			// After a 0.5 s pause, moves Sprite6 from -250 on down to -1000.
			commonScreenObject.tweenPosition(Sprite6.GetComponent<TweenPosition>(), new Vector3(0,-250,-50), new Vector3(0,-1000,-50),1f,0.5f,UITweener.Style.Once, this.gameObject, "startNextSequence");
			break;
		case 13:
			sequence++;
			Sprite7.gameObject.SetActive(true);
			commonScreenObject.tweenAlpha(Sprite7.GetComponent<TweenAlpha>(), 0, 1, 1, 0, UITweener.Style.Once, this.gameObject, "startNextSequence");
			Sprite7.GetComponent<TweenAlpha>().ResetToBeginning();
			break;
		case 14:
			sequence++;
			audioController.playDialogueAudio("sad");
			TextBox1.transform.localPosition = new Vector3(-135,-425,-60);
			text1.text = gameData.getTextByRefId("introSceneText05");
			commonScreenObject.tweenAlpha(TextBox1, 0, 1, 1.5f, 0f, UITweener.Style.Once, this.gameObject, "startNextSequence");
			TextBox1.ResetToBeginning();
			break;
		case 15:
			sequence++;
			Sprite8.gameObject.SetActive(true);
			commonScreenObject.tweenAlpha(Sprite8.GetComponent<TweenAlpha>(), 0, 1, 1, 0, UITweener.Style.Once, this.gameObject, "startNextSequence");
			Sprite8.GetComponent<TweenAlpha>().ResetToBeginning();
			break;
		case 16:
			sequence++;
			audioController.playDialogueAudio("pleasant-3");
			TextBox2.transform.localPosition = new Vector3(450,300,-60);
			text2.text = gameData.getTextByRefId("introSceneText06");
			commonScreenObject.tweenAlpha(TextBox2, 0, 1, 1.5f, 0f, UITweener.Style.Once);
			// The 2.5 s timer, not the 1.5 s fade, decides when step 17 runs.
			StartCoroutine (goToNext (2.5f));
			TextBox2.ResetToBeginning();
			break;
		// This case does not advance the counter, so another call would run endIntroScene again.
		case 17:
			endIntroScene();
			break;
		}			
	}

	/// <summary>
	/// Waits for the given number of seconds, then runs the next step; used by the steps that have
	/// no tween callback.
	/// </summary>
	private IEnumerator goToNext(float delay) {
		yield return new WaitForSeconds (delay);
		startNextSequence ();
	}

	/// <summary>
	/// Stops looping sound effects first, then finds the panel and view controller by name to set
	/// the idle state and start the "START_GAME" transition.
	/// </summary>
	public void endIntroScene() {
		audioController.stopAllLoopSE ();
		GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>().setGameState(GameState.Idle, true);

		GameObject.Find("ViewController").GetComponent<ViewController>().showScreenTransition("START_GAME", "Images/masking/cutscene-masking");
	}

	/// <summary>
	/// Maps a short key to a dialogue clip after the delay; any other key waits and then plays
	/// nothing.
	/// </summary>
	private IEnumerator playAudio(string audio, float delay) {
		yield return new WaitForSeconds (delay);
		switch(audio) {
		case "sad": 
			audioController.playDialogueAudio("sad");
			break;
		case "laugh":
			audioController.playDialogueAudio("laugh-1");
			break;
		case "shocked":
			audioController.playDialogueAudio("shocked-3");
			break;
		}

	}
}
