using UnityEngine;

/// <summary>
/// Loading screen (prefab Panel_LoadingScreen). RefDataController reports how much of the reference
/// data is loaded; once all of it is, the loading screen closes and the start screen opens.
/// </summary>
public class GUILoadingController : MonoBehaviour {
	private bool isLoading;
	private float maxProgress;

	public void startProgess() {
		isLoading = true;
		maxProgress = 0;
	}

	public void updateMaxProgress(float aProgress) {
		maxProgress = aProgress;
	}

	void Update() {
		if(isLoading && maxProgress >= 1 && !GameObject.Find("RefDataController").GetComponent<RefDataController>().checkShowLoadingScreen()) {
			isLoading = false;
			ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
			viewController.closeLoadingScreen();
			viewController.showStartScreen();
		}
	}
}
