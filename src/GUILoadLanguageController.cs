/*
 * Fades a loading overlay in, reloads reference data from file, then fades the overlay out and
 * asks the view controller to close it.
 */
using UnityEngine;

public class GUILoadLanguageController : MonoBehaviour {
	private CommonScreenObject commonScreenObject;
	
	private bool loaded;

	private TweenAlpha tAlpha;
	
	void Awake () {
		//General object
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		loaded = false;
		tAlpha = GetComponentInChildren<TweenAlpha>();
	}

	public void setReference(){
		// Passes this object and "loadLang" with the fade-in to pair it with loading.
		// finishLoading does the same with "close".
		commonScreenObject.tweenAlpha(tAlpha, 0f, 1f, 1f, 0f, UITweener.Style.Once, this.gameObject, "loadLang", true);
	}
	
	public void loadLang(){
		GameObject.Find("RefDataController").GetComponent<RefDataController>().getRefDataFromFile(true);
	}

	public void finishLoading(){
		commonScreenObject.tweenAlpha(tAlpha, 1f, 0f, 1f, 0f, UITweener.Style.Once, this.gameObject, "close", true);
	}
	
	public void close(){
		GameObject.Find ("ViewController").GetComponent<ViewController>().closeLoadingLanguage();
	}
}
