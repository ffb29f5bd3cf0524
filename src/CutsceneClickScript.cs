/*
 * Forwards a click on this object to the dialogue camera's CutsceneController.
 */
using UnityEngine;

public class CutsceneClickScript : MonoBehaviour {

	public void OnClick()
	{
		GameObject.Find("CameraTargetDialogue").GetComponentInChildren<CutsceneController>().processClick(this.gameObject);
	}
}
