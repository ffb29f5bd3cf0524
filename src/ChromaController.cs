/*
 * Declares a MonoBehaviour holding three animation-name strings, each starting empty. Its public
 * interrupt, play, stop, loop and end methods take an animation name, but their bodies and the
 * Unity lifecycle hooks are empty.
 */
using UnityEngine;

public class ChromaController : MonoBehaviour {
	private string baseLoopAnim = string.Empty;
	private string currentLoopAnim = string.Empty;
	private string currentInterruptAnim = string.Empty;

	void Awake() {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable() {
	}

	void OnApplicationQuit() {
	}
	
	private void playAnimWithCheck(string fullName) {
	}
	
	public void playInterruptChromaAnimSet(string animName) {
	}

	public void playChromaAnimSet(string animName) {
	}
	
	public void stopChromaAnimSet(string animName) {
	}

	public void loopChromaAnim(string animName, bool isBase = false) {
	}

	public void endCurrentLoopAnim(string animName) {
	}
}
