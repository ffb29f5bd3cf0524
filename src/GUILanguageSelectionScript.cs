/*
 * Runs a language-picker panel. Awake caches shared services, fills the title and button labels
 * with localized text, and builds a hidden loading-screen prefab. Language clicks only move the
 * highlight and record the pending choice, which ChangeButton then commits. A new language is
 * stored globally, saved to player prefs, and a transition to the main menu is started. Choosing
 * the current language again, or pressing close, slides the panel out and destroys it.
 */
using UnityEngine;
using System.Collections;

public class GUILanguageSelectionScript : MonoBehaviour {

	private GameDataV3 gamedata;
	private CommonScreenObject commonScreenObject;
	private AudioController audioController;
	
	public UILabel title;
	public UILabel buttonText;
	public UIButton englishButton;
	public UIButton simChiButton;
	public UIButton tradChiButton;
	public UIButton germanButton;
	public TweenPosition panelTween;
	
	/// <summary>
	/// Pending choice; it only becomes the active language when ChangeButton calls changeLanguage.
	/// </summary>
	private LanguageType selectedLang;
	private GameObject loadingscreen;
	
	void Awake() {
		gamedata = GameObject.Find("Game").GetComponent<GameV3>().getGameData();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		
		title.text = CommonAPI.toUpper(gamedata.getTextByRefId("startScreenText03"));
		buttonText.text = CommonAPI.toUpper(gamedata.getTextByRefId("generalPopup01"));
		
		loadingscreen = commonScreenObject.createPrefab(GameObject.Find("NGUICameraGUI"), "Panel_LoadingScreen", "Prefabs/Loading/Panel_LoadingScreen");
		loadingscreen.SetActive(false);
	}
	
	/// <summary>
	/// Highlights whichever language is currently active, so the panel opens with that button
	/// marked.
	/// </summary>
	public void setReference() {		
		selectLanguage(Constants.LANGUAGE);
	}
	
	// select language to display
	public void selectLanguage (LanguageType aLang){
		// All four highlights are switched off first, so exactly one stays on afterwards; a value
		// matching no case leaves none lit.
		selectedLang = aLang;
		commonScreenObject.findChild(englishButton.gameObject, "Highlight").gameObject.SetActive(false);
		commonScreenObject.findChild(simChiButton.gameObject, "Highlight").gameObject.SetActive(false);
		commonScreenObject.findChild(tradChiButton.gameObject, "Highlight").gameObject.SetActive(false);
		commonScreenObject.findChild(germanButton.gameObject, "Highlight").gameObject.SetActive(false);
		
		switch (aLang){
		case LanguageType.kLanguageTypeEnglish:
			commonScreenObject.findChild(englishButton.gameObject, "Highlight").gameObject.SetActive(true);
			break;
		case LanguageType.kLanguageTypeSimChinese:
			commonScreenObject.findChild(simChiButton.gameObject, "Highlight").gameObject.SetActive(true);
			break;
		case LanguageType.kLanguageTypeTradChinese:
			commonScreenObject.findChild(tradChiButton.gameObject, "Highlight").gameObject.SetActive(true);
			break;
		case LanguageType.kLanguageTypeGermany:
			commonScreenObject.findChild(germanButton.gameObject, "Highlight").gameObject.SetActive(true);
			break;
		}
	}
	
	public void processClick(GameObject clickObj){
		// Dispatch is by the clicked GameObject's name, so scene button names must match these
		// strings exactly; any other name does nothing.
		switch(clickObj.name) {
		case "English":
			audioController.playClickAudio();
			selectLanguage (LanguageType.kLanguageTypeEnglish);
			break;
		case "SimChi":
			audioController.playClickAudio();
			selectLanguage (LanguageType.kLanguageTypeSimChinese);
			break;
		case "TradChi":
			audioController.playClickAudio();
			selectLanguage (LanguageType.kLanguageTypeTradChinese);
			break;
		case "German":
			audioController.playClickAudio();
			selectLanguage (LanguageType.kLanguageTypeGermany);
			break;
		case "LanguageClose_button":
			// Disabling the close button before the half-second slide-out keeps a repeated click
			// from starting a second close.
			clickObj.GetComponent<UIButton>().enabled = false;
			panelSlideOut();
			audioController.playNoClickAudio();
			break;
		case "ChangeButton":
			audioController.playClickAudio();
			changeLanguage();
			break;
		}
	}
	
	private void changeLanguage (){
		// Only a real change writes the setting and reopens the main menu; confirming the language
		// already in use just closes the panel.
		if (Constants.LANGUAGE != selectedLang){
			Constants.LANGUAGE = selectedLang;
			CommonAPI.setPlayerPrefsString("language", selectedLang.ToString());
			GameObject.Find("ViewController").GetComponent<ViewController>().showScreenTransition("MAIN_MENU", "Images/masking/cutscene-masking", false, 0.0f, string.Empty);
		}
		else
			panelSlideOut();
	}
	
	// Slide back off screen
	private void panelSlideOut(){
		panelTween.PlayReverse();
		StartCoroutine(closePanel());
	}
	
	// Close panel
	private IEnumerator closePanel(){
		// Waits half a second so the reversed tween can play before the whole panel object is
		// destroyed.
		yield return new WaitForSeconds (0.5f);	
		DestroyImmediate(gameObject);
	}

}
