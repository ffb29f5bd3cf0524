/*
 * Queues strings and scrolls them one at a time right to left across a banner. addScrollText
 * appends to a list and starts the showScrollText coroutine when none is running. That coroutine
 * opens the banner, takes each string from the front and moves the label left until it has cleared
 * the banner, then closes the banner. Shared flags let callers pause, hide or cancel the scroll.
 * Text added during a cancel restarts the coroutine once the cancel finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TextScrollScript : MonoBehaviour {

	private GameV3 game;
	private PlayerV3 player;
	private GameDataV3 gameData;
	private CommonScreenObject commonScreenObject;

	public GameObject textObj;
	public TweenScale bgTween;

	List<string> scrollList;
	bool isScrolling;
	bool isPaused;
	bool isForceCancel;
	/// <summary>
	/// Set when text arrives while a cancelled run is still winding down, so the queue resumes
	/// after that run ends.
	/// </summary>
	bool isRestartPending;

	void Awake () {

		game = GameObject.Find("Game").GetComponent<GameV3>();
		player = game.getPlayer();
		gameData = game.getGameData();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		scrollList = new List<string> ();
		isScrolling = false;
		isPaused = false;
		isForceCancel = false;
	
	}

	public void addScrollText(string aText) {
		scrollList.Add (aText);
		if (!isScrolling) {
			StartCoroutine(showScrollText());
		} else if (isForceCancel) {
			isRestartPending = true;
		}
	}

	public IEnumerator showScrollText() {
		isScrolling = true;
		commonScreenObject.tweenScale(bgTween, bgTween.transform.localScale, Vector3.one, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		int scrollWidth = 0;
		while (scrollList.Count > 0 && !isForceCancel) {
			yield return new WaitForSeconds(0.5f);
			scrollWidth = bgTween.GetComponent<UISprite>().width;
			textObj.transform.localPosition = new Vector3(scrollWidth/2f, bgTween.transform.localPosition.y, 0f);
			UILabel textLabel = textObj.GetComponent<UILabel>();
			textLabel.text = scrollList[0];
			float textLength = textLabel.localSize.x;
			// With a banner 800 wide and text 300 wide, the label starts at x 400 and stops past
			// -700, fully beyond the left edge.
			float endX = (scrollWidth/-2f)-textLength;
			scrollList.RemoveAt(0);
			// At 5 units per 0.01 s wait, that 1100-unit run takes at least 220 steps. While
			// paused, the loop keeps waiting but does not move the label.
			while (textObj.transform.localPosition.x > endX && !isForceCancel) {
				if (!isPaused) {
					Vector3 newPos = textObj.transform.localPosition;
					newPos.x -= 5f;
					textObj.transform.localPosition = newPos;
				}
				yield return new WaitForSeconds(0.01f);
			}
		}
		commonScreenObject.tweenScale(bgTween, bgTween.transform.localScale, new Vector3(1f,0f,1f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
		// Parks the label until the next string is placed at the banner's right edge.
		textObj.transform.localPosition = new Vector3(1200f, bgTween.transform.localPosition.y, 0f);
		isScrolling = false;
		// Resetting the cancel here lets later text scroll again. cancelText keeps queued strings
		// for the next run.
		isForceCancel = false;
		if (isRestartPending) {
			isRestartPending = false;
			StartCoroutine(showScrollText());
		}
	}

	public void pauseText(bool hideDisplay) {
		isPaused = true;
		// Hiding only applies during a scroll, and unpauseText restores scale and alpha under the
		// same condition.
		if (hideDisplay && isScrolling) {
			commonScreenObject.tweenScale(bgTween, bgTween.transform.localScale, new Vector3(1f,0f,1f), 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			textObj.GetComponent<UILabel>().alpha = 0f;
		}
	}

	public void unpauseText() {
		isPaused = false;
		if (isScrolling) {
			commonScreenObject.tweenScale(bgTween, bgTween.transform.localScale, Vector3.one, 0.4f, 0f, UITweener.Style.Once, null, string.Empty, true);
			textObj.GetComponent<UILabel>().alpha = 1f;
		}
	}

	public void cancelText() {
		isForceCancel = true;
	}

	public void clearScrollList() {
		isForceCancel = true;
		scrollList.Clear ();
	}

	public void setForceCancel(bool aBool) {
		isForceCancel = aBool;
	}
}
