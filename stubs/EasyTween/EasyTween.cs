// Stand-in for the EasyTween asset's EasyTween script, written for this project: opening or
// closing its panel shows or hides the object's children at once (nothing is animated).
using UnityEngine;

public class EasyTween : MonoBehaviour {
	public void OpenCloseObjectAnimation() {
		for (int i = 0; i < transform.childCount; i++) {
			GameObject child = transform.GetChild(i).gameObject;
			child.SetActive(!child.activeSelf);
		}
	}
}
