using UnityEngine;

/// <summary>
/// Handles one naming step at a time; popupType decides whether the name is saved as player,
/// restaurant or pet name.
/// </summary>
public class NamePopupScript : MonoBehaviour {

	private GameV3 game;
	private PlayerV3 player;
	private GameDataV3 gameData;
	private CommonScreenObject commonScreenObject;
	private AudioController audioController;
	private ViewController viewController;

	public UILabel questionLabel;
	public UIInput nameFieldLabel;
	public UIButton confirmButton;
	public TweenPosition posTween;

	public UILabel warningLabel;

	private string popupType;

	/// <summary>
	/// All scene lookups happen here, so this must run before any click, hover or confirm handler.
	/// </summary>
	public void setNamePopup(string aType, string aQn, string aDefault, string aButtonText) {
		
		game = GameObject.Find("Game").GetComponent<GameV3>();
		player = game.getPlayer();
		gameData = game.getGameData();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>();

		popupType = aType;
		questionLabel.text = aQn;
		nameFieldLabel.defaultText = aDefault;
		nameFieldLabel.UpdateLabel();
		// The label is set to the default directly so validation sees a non-empty name straight
		// away and the button starts enabled.
		nameFieldLabel.label.text = aDefault;
		confirmButton.GetComponentInChildren<UILabel> ().text = aButtonText;

		// Sets the confirm button and warning to match the default text before the player types
		// anything.
		checkName ();
	}

	public void ProcessClick(GameObject clickObj) {

		switch(clickObj.name) {

		case "NameField_label":		audioController.playClickAudio();
									break;
		}
	}

	public void ProcessHover(GameObject hoverObj, bool isOver) {

		if (isOver) {

			switch(hoverObj.name) {
			case "NameField_label":		
				TweenAlpha refOver = commonScreenObject.findChild(hoverObj, "inputField_overlay").GetComponent<TweenAlpha>();
				// The overlay fades from 0 to 0.25 over 0.25 s on hover, and back down when the
				// pointer leaves.
				commonScreenObject.tweenAlpha(refOver, 0f, 0.25f, 0.25f, 0f, UITweener.Style.Once, null, string.Empty, true);
				break;
			}
		} else {

			switch(hoverObj.name) {
			case "NameField_label":		
				TweenAlpha refOff = commonScreenObject.findChild(hoverObj, "inputField_overlay").GetComponent<TweenAlpha>();
				commonScreenObject.tweenAlpha(refOff, 0.25f, 0f, 0.25f, 0f, UITweener.Style.Once, null, string.Empty, true);
				break;
			}
		}
	}

	// processing all user verified clicks
	public void processNameConfirmation() {

		// checks if user-entered input is within allowed params
		// yes, continue, no, wait till fixed
		if (nameValidation() == "PASS") {

			// The label text is read again rather than reusing the validated string, so each
			// setter trims it itself to match what passed validation.
			string result = nameFieldLabel.GetComponent<UILabel>().text;

			switch(popupType) {

			case "PLAYER":			// allow player to continue to "other" naming popup

										audioController.playClickAudio();
										player.setPlayerName(result.Trim());
										dismissNamePopup();
										// The restaurant popup is opened only after the player
										// popup is dismissed; the restaurant step chains from here
										// and passes its own question, default and button text.
										viewController.showNamePopup("Dialogue_camera", "RESTAURANT", gameData.getTextByRefId("namingPopup02"), gameData.getTextByRefId("defaultRestaurantName"), gameData.getTextByRefId("generalPopup01"), -1600);
										break;

			case "RESTAURANT":		// allow player to begin the game

										audioController.playClickAudio();
										player.setRestaurantName(result.Trim());
										dismissNamePopup();
										GameObject dialogueTarget = GameObject.Find("CameraTargetDialogue");
										// The cutscene call is skipped when no dialogue camera
										// target exists, so naming still completes outside a
										// cutscene.
										if (dialogueTarget != null) dialogueTarget.GetComponentInChildren<CutsceneController>().showCutsceneLogoDesign();
										break;

			case "PET":
										audioController.playClickAudio();
										player.setPetName(result.Trim());
										GameObject dialogueTarget2 = GameObject.Find("CameraTargetDialogue");
										// The dialogue advances before the popup is dismissed, the
										// reverse of the other two cases.
										if (dialogueTarget2 != null) dialogueTarget2.GetComponentInChildren<CutsceneController>().skipToNextLine();
										dismissNamePopup();
										break;
			}
		}
	}

	// to allow immediate feedback to user about whether his name passes validation
	public void checkName() {

		// Every result turns the warning off except "FAIL", so the message appears only when
		// disallowed characters are present.
		switch (nameValidation())
		{
			case "EMPTY":
					confirmButton.isEnabled = false;
					warningLabel.text = string.Empty;
					break;
			case "PASS":
					confirmButton.isEnabled = true;
					warningLabel.text = string.Empty;
					break;
			case "FAIL":
					confirmButton.isEnabled = false;
					warningLabel.text = gameData.getTextByRefId("namingPopupWarning");
					break;
		}
	}

	// checks if there's anything entered and whether the entry is allowed
	public string nameValidation() {

		// this returns the value being currently input by the user
		string result = nameFieldLabel.GetComponent<UILabel>().text;

		// check first if anything has been input - if empty, use defaultText instead
		if (result == string.Empty) result = nameFieldLabel.defaultText;

		// building a string with the user input field
		string resultCheck;
		// Whitespace-only input trims to length 0 and reports "EMPTY", so a name of spaces can
		// never enable the confirm button.
		resultCheck = result.Trim();

		// checking string and see if the entered name contains any prohibited characters
		bool isValid;

		// Each check runs on the trimmed text; one disallowed character anywhere makes the whole
		// name "FAIL", even if the rest is fine.
		isValid = !resultCheck.Trim().Contains("\\");
		isValid = isValid && !resultCheck.Trim().Contains("[");
		isValid = isValid && !resultCheck.Trim().Contains("]");
		isValid = isValid && !resultCheck.Trim().Contains("(");
		isValid = isValid && !resultCheck.Trim().Contains(")");
		isValid = isValid && !resultCheck.Trim().Contains("\"");
		isValid = isValid && !resultCheck.Trim().Contains("'");
		isValid = isValid && !resultCheck.Trim().Contains("<");
		isValid = isValid && !resultCheck.Trim().Contains(">");
		isValid = isValid && !resultCheck.Trim().Contains("#");
		isValid = isValid && !resultCheck.Trim().Contains(",");
		isValid = isValid && !resultCheck.Trim().Contains(";");
		isValid = isValid && !resultCheck.Trim().Contains("|");
		isValid = isValid && !resultCheck.Trim().Contains("{");
		isValid = isValid && !resultCheck.Trim().Contains("}");
		isValid = isValid && !resultCheck.Trim().Contains("/");
		isValid = isValid && !resultCheck.Trim().Contains("+");
		// numbers and underscores are okay!

		if(resultCheck.Length == 0) return "EMPTY";	// if empty
		else if(isValid) return "PASS";				// if non-empty and valid string
		else return "FAIL";							// if non-empty, but has illegal chars
	}

	// to remove the panel and release all the visual elements
	private void dismissNamePopup() {
		
		// The panel slides up 1200 units over 0.5 s, matching the 0.5 s close delay.
		commonScreenObject.tweenPosition(posTween, new Vector3(0f,1200f,0f), Vector3.zero, 0.5f, 0f, UITweener.Style.Once, null, string.Empty, false);
		viewController.closeNamePopup(0.5f);
	}
}
