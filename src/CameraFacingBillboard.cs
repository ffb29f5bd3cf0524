using UnityEngine;

/// <summary>
/// Turns an info root above a model to face the scene camera.
/// </summary>
public class CameraFacingBillboard : MonoBehaviour {
	public void updateAngle() {
		transform.rotation = GameObject.Find("NGUICameraScene").transform.rotation;
	}
}
