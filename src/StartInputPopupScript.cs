/*
 * Runs the startup popup where the player types a player name and a restaurant name and can open
 * the logo designer. setStartInputPopup must run first: it finds the controllers that every other
 * method uses, fills the localized labels, seeds both inputs with default names, validates them
 * and draws the current logo. checkInput and ProcessConfirmation both use inputValidation. On
 * confirmation the trimmed names are stored on the player, the popup slides away and the cutscene
 * moves on. Clicking the logo canvas hides the popup and hands over to the cutscene controller's
 * logo design view.
 */
using System;
using UnityEngine;

public class StartInputPopupScript : MonoBehaviour
{
	private GameV3 game;

	private PlayerV3 player;

	private GameDataV3 gameData;

	private CommonScreenObject commonScreenObject;

	private AudioController audioController;

	private ViewController viewController;

	private HellGateV3ProtoController mainController;

	private CutsceneController cutsceneController;

	public UIInput nameInput;

	public UIInput restaurantInput;

	public UIButton confirmButton;

	public GameObject logoCanvas;

	public TweenAlpha logoCanvasOverlay;

	public void setStartInputPopup()
	{
		game = GameObject.Find("Game").GetComponent<GameV3>();
		player = game.getPlayer();
		gameData = game.getGameData();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		mainController = GameObject.Find("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();
		cutsceneController = GameObject.Find("CameraTargetDialogue").GetComponentInChildren<CutsceneController>();
		commonScreenObject.findChild(base.gameObject, "startInput_bg/playerName_field/playerName_headerText").GetComponent<UILabel>().text = gameData.getTextByRefId("startInputNameHeader");
		commonScreenObject.findChild(base.gameObject, "startInput_bg/restaurantName_field/restaurantName_headerText").GetComponent<UILabel>().text = gameData.getTextByRefId("startInputRestaurantHeader");
		commonScreenObject.findChild(base.gameObject, "startInput_bg/submit_button/Button_label").GetComponent<UILabel>().text = gameData.getTextByRefId("startInputButtonText");
		commonScreenObject.findChild(base.gameObject, "startInput_bg/nameNoticeText").GetComponent<UILabel>().text = gameData.getTextByRefId("startInputNameWarning");
		commonScreenObject.findChild(base.gameObject, "startInput_bg/logoNoticeText").GetComponent<UILabel>().text = gameData.getTextByRefId("startInputLogoNote");
		nameInput.defaultText = gameData.getTextByRefId("defaultPlayerName");
		// The default text is set and the label refreshed, then the label text is set to the same
		// default so both fields start filled and pass validation.
		nameInput.UpdateLabel();
		nameInput.label.text = gameData.getTextByRefId("defaultPlayerName");
		restaurantInput.defaultText = gameData.getTextByRefId("defaultRestaurantName");
		restaurantInput.UpdateLabel();
		restaurantInput.label.text = gameData.getTextByRefId("defaultRestaurantName");
		checkInput();
		RefreshLogoDesign();
	}

	/// <summary>
	/// Reads the visible label and falls back to defaultText when it is empty. It returns "EMPTY"
	/// when only whitespace remains, "PASS" when none of the listed characters appear, and "FAIL"
	/// otherwise; for example, "Bob's" fails on the apostrophe.
	/// </summary>
	public string inputValidation(UIInput inputField)
	{
		string inputText = inputField.label.text;
		if (inputText == string.Empty)
		{
			inputText = inputField.defaultText;
		}
		string trimmedText = inputText.Trim();
		bool hasNoInvalidChars = !trimmedText.Trim().Contains("\\");
		hasNoInvalidChars &= !trimmedText.Trim().Contains("[");
		hasNoInvalidChars &= !trimmedText.Trim().Contains("]");
		hasNoInvalidChars &= !trimmedText.Trim().Contains("(");
		hasNoInvalidChars &= !trimmedText.Trim().Contains(")");
		hasNoInvalidChars &= !trimmedText.Trim().Contains("\"");
		hasNoInvalidChars &= !trimmedText.Trim().Contains("'");
		hasNoInvalidChars &= !trimmedText.Trim().Contains("<");
		hasNoInvalidChars &= !trimmedText.Trim().Contains(">");
		hasNoInvalidChars &= !trimmedText.Trim().Contains("#");
		hasNoInvalidChars &= !trimmedText.Trim().Contains(",");
		hasNoInvalidChars &= !trimmedText.Trim().Contains(";");
		hasNoInvalidChars &= !trimmedText.Trim().Contains("|");
		hasNoInvalidChars &= !trimmedText.Trim().Contains("{");
		hasNoInvalidChars &= !trimmedText.Trim().Contains("}");
		hasNoInvalidChars &= !trimmedText.Trim().Contains("/");
		hasNoInvalidChars &= !trimmedText.Trim().Contains("+");
		// The empty check comes before the character result, so a blank field reports EMPTY rather
		// than PASS.
		if (trimmedText.Length == 0)
		{
			return "EMPTY";
		}
		if (hasNoInvalidChars)
		{
			return "PASS";
		}
		return "FAIL";
	}

	public void checkInput()
	{
		UILabel nameWarningLabel = commonScreenObject.findChild(nameInput.gameObject, "warningText").GetComponent<UILabel>();
		string nameValidation = inputValidation(nameInput);
		UILabel restaurantWarningLabel = commonScreenObject.findChild(restaurantInput.gameObject, "warningText").GetComponent<UILabel>();
		string restaurantValidation = inputValidation(restaurantInput);
		// EMPTY shows no warning, but only two PASS results enable the confirm button.
		if (nameValidation == "EMPTY" || nameValidation == "PASS")
		{
			nameWarningLabel.text = string.Empty;
		}
		else
		{
			nameWarningLabel.text = gameData.getTextByRefId("namingPopupWarning");
		}
		if (restaurantValidation == "EMPTY" || restaurantValidation == "PASS")
		{
			restaurantWarningLabel.text = string.Empty;
		}
		else
		{
			restaurantWarningLabel.text = gameData.getTextByRefId("namingPopupWarning");
		}
		if (nameValidation == "PASS" && restaurantValidation == "PASS")
		{
			confirmButton.isEnabled = true;
		}
		else
		{
			confirmButton.isEnabled = false;
		}
	}

	public void ProcessConfirmation()
	{
		string nameValidation = inputValidation(nameInput);
		string restaurantValidation = inputValidation(restaurantInput);
		// Validation is rerun here instead of trusting the button state.
		if (nameValidation == "PASS" && restaurantValidation == "PASS")
		{
			audioController.playClickAudio();
			player.setPlayerName(nameInput.label.text.Trim());
			player.setRestaurantName(restaurantInput.label.text.Trim());
			// The popup is dismissed before the cutscene advances to its next line.
			dismissStartInputPopup();
			cutsceneController.skipToNextLine();
		}
	}

	public void RefreshLogoDesign()
	{
		mainController.LoadLogoDesign(logoCanvas, true, 691);
	}

	public void ProcessClick(GameObject clickObj)
	{
		switch (clickObj.name)
		{
		case "startInput_logoCanvas":
			audioController.playClickAudio();
			// The popup slides down out of view while the cutscene controller shows the logo
			// design screen.
			hideStartInputPopup();
			cutsceneController.showCutsceneLogoDesign();
			break;
		case "playerName_InputField":
		case "restaurantName_InputField":
			audioController.playClickAudio();
			break;
		}
	}

	public void ProcessHover(GameObject clickObj, bool isOver)
	{
		// Hovering fades an overlay in, to 0.5 on the logo canvas and 0.25 on an input field, over
		// 0.25 seconds; leaving fades it back to 0.
		if (isOver)
		{
			switch (clickObj.name)
			{
			case "startInput_logoCanvas":
				commonScreenObject.tweenAlpha(logoCanvasOverlay, 0f, 0.5f, 0.25f, 0f, UITweener.Style.Once);
				break;
			case "playerName_InputField":
			case "restaurantName_InputField":
			{
				TweenAlpha inputOverlay = commonScreenObject.findChild(clickObj, "inputField_overlay").GetComponent<TweenAlpha>();
				commonScreenObject.tweenAlpha(inputOverlay, 0f, 0.25f, 0.25f, 0f, UITweener.Style.Once);
				break;
			}
			}
			return;
		}
		switch (clickObj.name)
		{
		case "startInput_logoCanvas":
			commonScreenObject.tweenAlpha(logoCanvasOverlay, 0.5f, 0f, 0.25f, 0f, UITweener.Style.Once);
			break;
		case "playerName_InputField":
		case "restaurantName_InputField":
		{
			TweenAlpha inputOverlay = commonScreenObject.findChild(clickObj, "inputField_overlay").GetComponent<TweenAlpha>();
			commonScreenObject.tweenAlpha(inputOverlay, 0.25f, 0f, 0.25f, 0f, UITweener.Style.Once);
			break;
		}
		}
	}

	public void showStartInputPopup()
	{
		TweenPosition popupBgPos = commonScreenObject.findChild(base.gameObject, "startInput_bg").GetComponent<TweenPosition>();
		// Slides the popup up from y -1200 to the centre over 0.5 seconds; hideStartInputPopup
		// runs the reverse.
		commonScreenObject.tweenPosition(popupBgPos, new Vector3(0f, -1200f, 0f), Vector3.zero, 0.5f, 0f, UITweener.Style.Once);
	}

	public void hideStartInputPopup()
	{
		TweenPosition popupBgPos = commonScreenObject.findChild(base.gameObject, "startInput_bg").GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(popupBgPos, Vector3.zero, new Vector3(0f, -1200f, 0f), 0.5f, 0f, UITweener.Style.Once);
	}

	private void dismissStartInputPopup()
	{
		TweenPosition popupBgPos = commonScreenObject.findChild(base.gameObject, "startInput_bg").GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(popupBgPos, new Vector3(0f, 1200f, 0f), Vector3.zero, 0.5f, 0f, UITweener.Style.Once, null, string.Empty, false);
		// Passes the same 0.5 that the tween above uses as its duration.
		viewController.closeStartInputPopup(0.5f);
	}
}
