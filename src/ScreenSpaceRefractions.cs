using UnityEngine;

/// <summary>
/// Refraction effect on an image holder; ObjectName names the object whose view it draws.
/// </summary>
public class ScreenSpaceRefractions : MonoBehaviour {
	public string ObjectName;
}
