using UnityEngine;

/// <summary>
/// The glow pre-pass camera, a child of the scene camera: it follows the scene camera's zoom.
/// </summary>
public class GlowPrePass : MonoBehaviour {
	public void updateCamera() {
		GetComponent<Camera>().orthographicSize = transform.parent.GetComponent<Camera>().orthographicSize;
	}
}
