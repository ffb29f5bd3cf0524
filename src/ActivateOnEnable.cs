/*
 * Waits until the end of the first frame after Start, then runs the linked tween's open/close
 * animation.
 */
using UnityEngine;
using System.Collections;

public class ActivateOnEnable : MonoBehaviour {

	public EasyTween EasyTweenStart;

	IEnumerator Start(){
		yield return new WaitForEndOfFrame ();
		EasyTweenStart.OpenCloseObjectAnimation ();
	}
}
