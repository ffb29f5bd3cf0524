using UnityEngine ;
using System.Collections ;
using System.Collections.Generic;
using System ;

/** This class has the logic for an in-game logo designer that allows you to make a custom logo for your shop.
    Right clicking an item/text on the canvas deletes it.
    Left clicking down on an item/text selected it, with outlines appear on the item/text widget.
    Dragging a selected item/text with the mouse will move it in the tablet UI space.
    Text can be edited after it is spawned onto the canvas by clicking on the text or after it is selected on the canvas.
 */

public class LogoDesignerScript : MonoBehaviour {
	/// Shared screen helper for finding children, tweens and prefabs.
    private CommonScreenObject commonScreenObject ;
	/// Controller that loads and saves the logo design.
	private HellGateV3ProtoController hellGateProto ;
	/// Contains the game data.
	private GameDataV3 gameData;
	/// Contains the player data.
	private PlayerV3 player;
	/// The main camera.
	private Camera mainCam;
	/// Reference to the AudioController.
	private AudioController audioController;
	/// Root object for this prefab that slides in/out on open/close.
	private TweenPosition logoRoot;
	/// Root object that contains one arrow button and two buttons for selecting items.
	private GameObject logoItemsRoot;
	/// Text that displays how many items are on the canvas and the limit for the player.
	private UILabel itemLimitText;
	/// Canvas where text and items can be placed to create a new logo.
	private GameObject logoCanvas;
	/// Boundary (sized to tablet UI) for validating item/text positioning.
	private UIWidget canvasBoundary;
	/// Slider that controls item scale.
	private UISlider scaleSlider;
	/// Color picker for selecting a color of an item/text.
	private GameObject colorPicker;
	/// Text that displays current page.
	private UILabel pageText;
	/// Button to go to the next logo item page.
	private GameObject pageNextButton;
	/// Button to go to the previous logo item page.
	private GameObject pagePrevButton;
	/// Button to close the logo designer.
	private UIButton closeButton;
	
	/// Minimum value for logo item scale.
	private float scaleMin = 0.5f;
	/// Maximum value for logo item scale.
	private float scaleMax = 2.0f;
	
	/// How many logo items there can be per page.
	private int itemsPerPage = 12;
	/// The current page that the logo item UI is on.
	private int currPage = 1;
	/// The maximum number of logo item pages there can be.
	private int maxPages;
	/// The max number of items that can be printed on the canvas at once.
	private int maxItemNum = 4;
	/// Keeps track of whether the canvas has been expanded or shrank.
	private bool canvasExpanded = true;
	/// Index for naming new item/text game objects.
	private int itemNameIndex;
	
	/// A reference to the currently selected item/text.
	private GameObject selectedItem;
	/// True if the user initially clicks on the selected item to drag it. (this is to correctly compute the drag position).
	private bool pressedOnSelectedItem = false;	
	/// Click offset in order to maintain dragging position of an item.
	private Vector3 clickOffset;
	/// Click depthhh ARGHHHHH
	private int clickDepth = 0;
	/// List of clicked items and texts determined by CheckClickItem.
	private List<GameObject> clickedItemsList;
	private List<string> itemList;
	/// Offset used in aligning the printed items list with the displayed items in the panel.
	private int itemIndexOffset;
	/// Invoked coroutine for the item/text limit warning in case there is already one active.
	private Coroutine flashWarning = null;
	/// True if the logo designer was opened by the player from the first cutscene
	private bool fromCutscene = false;

    /// Initializes all controls and opens the logo designer UI.
	public void StartLogoDesigner (bool fromCutscene = false) {
		commonScreenObject = GameObject.Find ("CommonScreenObject").GetComponent<CommonScreenObject>();
		hellGateProto = GameObject.Find ("Panel_HellFieldProtoV3").GetComponent<HellGateV3ProtoController>();
		gameData = GameObject.Find("Game").GetComponent<GameV3>().getGameData();
		player = GameObject.Find("Game").GetComponent<GameV3>().getPlayer();
        mainCam = transform.parent.parent.GetComponent<Camera>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
        viewController.disableCamPan();
        viewController.disableCamZoom();
		
		logoRoot = transform.Find ("Logo_root").GetComponent<TweenPosition>();
		logoItemsRoot = commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/LogoItems_root").gameObject;
		logoCanvas = commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/canvas_root/logoCanvas").gameObject;
		canvasBoundary = commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/canvas_root/canvasBoundary").GetComponent<UIWidget>();
		itemLimitText = commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/canvas_root/itemLimitText").GetComponent<UILabel>();
		scaleSlider = commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/LogoTools_root/ScaleSlider_root/ScaleSlider").GetComponent<UISlider>();
		colorPicker = commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/LogoTools_root/ColorPicker").gameObject;
		pageText = commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/LogoItems_root/pageText").GetComponent<UILabel>();
		pageNextButton = commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/LogoItems_root/ItemNext_button").gameObject;
		pagePrevButton = commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/LogoItems_root/ItemPrev_button").gameObject;

        // Set text at top of logo designer panel.
        GameObject title = commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/logo_title").gameObject;
        title.GetComponent<UILabel>().text = gameData.getTextByRefId("logoDesignHeader");
        commonScreenObject.findChild(title.gameObject, "logo_caption").GetComponent<UILabel>().text = gameData.getTextByRefId("logoDesignCaption");

        commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/noteText").GetComponent<UILabel>().text = gameData.getTextByRefId("logoRightClick");
        commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/warningText").GetComponent<UILabel>().text = gameData.getTextByRefId("namingPopupWarning");
        commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/warningText").gameObject.SetActive(false);
		commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/LogoRevert_button/buttonText").GetComponent<UILabel>().text = gameData.getTextByRefId("logoRevertButton");
		commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/LogoSave_button/buttonText").GetComponent<UILabel>().text = gameData.getTextByRefId("logoSaveButton");
		commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/LogoTools_root/rotateRight_button/rotateRight_label").GetComponent<UILabel>().text = gameData.getTextByRefId("logoRotateButton");
		commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/LogoTools_root/ScaleSlider_root/scale_label").GetComponent<UILabel>().text = gameData.getTextByRefId("logoScaleButton");
		commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/LogoItems_root/LogoItem_1/text_icon").GetComponent<UILabel>().text = gameData.getTextByRefId("logoTextItemText");
		commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/LogoItems_root/LogoItem_2/text_icon").GetComponent<UILabel>().text = gameData.getTextByRefId("logoTextItemText");
		
		clickedItemsList = new List<GameObject>(){};
		itemList = player.getLogoParts();
		// Rounded up so a partly filled last page still counts. Example: 25 parts at 12 per page
		// give 3 pages.
		maxPages = Mathf.CeilToInt((float)(itemList.Count + 2) / (float)itemsPerPage);
		
		SetPage(1);
		hellGateProto.LoadLogoDesign(logoCanvas, false, 280, null);
		UpdateItemLimit();
		
		// Naming starts after the loaded children so new objects get unique names such as
		// LogoPlacedItem_5 that do not collide with loaded ones.
		itemNameIndex = logoCanvas.transform.childCount;
		
		closeButton = commonScreenObject.findChild(this.gameObject, "Logo_root/LogoClose_button").GetComponent<UIButton>();
		this.fromCutscene = fromCutscene;
		if (this.fromCutscene) {
			// Opened from the cutscene, the designer can only be left through Save: the close
			// button and the mask are hidden, and Update also ignores Escape.
			closeButton.gameObject.SetActive (false);
			commonScreenObject.findChild (gameObject, "Logo_mask").gameObject.SetActive (false);
		}

        // The panel slides in from 1100 units above. CloseLogoDesigner reverses this and destroys
        // the object after the same 0.4 seconds.
        commonScreenObject.tweenPosition(logoRoot, new Vector3(0, 1100, 0), Vector3.zero, 0.4f, 0, UITweener.Style.Once, null, string.Empty, true);
		ResetColorPicker();
	}

    /// Closes the logo designer UI.
	public void CloseLogoDesigner() {
        // The close button is disabled straight away so Escape or a second click cannot start
        // another close during the slide-out.
        closeButton.isEnabled = false;
        ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
        viewController.enableCamPan();
        viewController.enableCamZoom();
        logoRoot = transform.Find("Logo_root").GetComponent<TweenPosition>();
        commonScreenObject.tweenPosition(logoRoot, Vector3.zero ,new Vector3(0, 1100, 0), 0.4f, 0, UITweener.Style.Once, null, string.Empty, true);
        commonScreenObject.destroyPrefabDelay(this.gameObject, 0.4f);
	}

	/// Frame update.
	void Update () {
        if (Input.anyKeyDown && Input.GetKeyDown(KeyCode.Escape)) {
            // Escape only closes the designer when the close button is visible and enabled, which
            // keeps it consistent with the cutscene flow and with a close already in progress.
            if (closeButton.gameObject.activeSelf && closeButton.isEnabled)
				CloseLogoDesigner();
		}
	}

    void OnDestroy() {
        if (hellGateProto != null) {
            // This lets the controller know the designer is gone, including when it is destroyed
            // by the delayed destroy after closing.
            hellGateProto.GetComponent<HellGateV3ProtoController>().StopLogoDesign();
		}
	}

	/// Validates the new item position (uses PhysX collision). Returns false if the item/text is out of bounds.
	bool ValidItemPos(Transform itemTransform) {
		Vector3 boxCenter = canvasBoundary.transform.position ;
		// The box extents are turned from the boundary widget's local space into world space so
		// the cast matches the tablet's actual scale.
		Vector3 boxExtents = canvasBoundary.transform.TransformVector(canvasBoundary.CalculateBounds(canvasBoundary.transform).extents);
		// The cast only reports colliders that overlap the boundary box, so an item is valid as
		// long as some part of its collider overlaps the canvas boundary.
		RaycastHit[] hitList = Physics.BoxCastAll(boxCenter, boxExtents, Vector3.back, Quaternion.identity, 1.0f);

		for (int i = 0; i < hitList.Length; i++) {
			if (hitList[i].collider.gameObject == itemTransform.gameObject) {
				return true ;
			}
		}
		return false ;
	}

	/// Returns true is a mouse click is still within a selected item (even dragging outside of the item).
	bool CheckClickItem(Transform item) {
		Vector3 mousePos = GetMousePos();
		// The ray starts half a unit in front of the item along its own z value and travels 1 unit
		// backward, so it passes through the item's depth.
		mousePos.z = item.localPosition.z + 0.5f;

		mousePos = logoCanvas.transform.TransformPoint (mousePos);
		Ray myRay = new Ray(mousePos, Vector3.back);
		RaycastHit[] myRaycastHitArr = Physics.RaycastAll(myRay, 1.0f);
		for (int i = 0; i < myRaycastHitArr.Length; i++) {
			if (myRaycastHitArr[i].collider.gameObject == item.gameObject) {
				return true ;
			}
		}
		return false ;
	}
	
	/// Navigate through the different pages in the logo item UI.
	void SetPage (int newPage) {
		// Paging wraps around: going back from page 1 lands on maxPages, and going forward past
		// maxPages lands on page 1.
		if (newPage < 1) newPage += maxPages ;
		else if (newPage > maxPages) newPage -= maxPages ;
		currPage = newPage ;
		
		int itemBase = itemsPerPage * (currPage - 1);
        itemIndexOffset = (currPage > 1) ? 2 : 0;
        int itemIndex = 0;
        for (int i = 0; i < itemsPerPage; i++)
		{
			Transform itemTransform = commonScreenObject.findChild(logoItemsRoot, "LogoItem_" + (i+1));
            // itemIndex is computed before the null check so it follows the same base-minus-offset
            // rule used by ProcessClick; the offset grows only while the text tiles on page 1 are
            // being laid out.
            itemIndex = itemBase + i - itemIndexOffset;
            if (itemTransform == null) continue;
			
			GameObject parent = itemTransform.gameObject;
			GameObject noneIconObj = commonScreenObject.findChild(parent, "None_img").gameObject;
			GameObject itemIconObj = commonScreenObject.findChild(parent, "Item_icon").gameObject;
			UISprite notifSprite = commonScreenObject.findChild(parent, "notifIcon").GetComponent<UISprite>();
			
			// The first two tiles of page 1 hold the text tools rather than icons, and each of
			// them pushes the later icon indices back by one.
			if (newPage == 1 && i < 2) {
				UILabel textIcon = commonScreenObject.findChild (parent, "text_icon").GetComponent<UILabel>();
				textIcon.alpha = 1;
				itemIconObj.SetActive(false);
				noneIconObj.SetActive(false);
				notifSprite.alpha = 0;
				itemIndexOffset++;
			}
			else {
				// On any other page these two slots show icons, so the text label has to be hidden
				// again after leaving page 1.
				if (i < 2) commonScreenObject.findChild (parent, "text_icon").GetComponent<UILabel>().alpha = 0;
			
				if (itemIndex < itemList.Count)
				{
					itemIconObj.SetActive(true);
					itemIconObj.GetComponent<UISprite>().spriteName = itemList[itemIndex];
					noneIconObj.SetActive(false);
					if (player.CheckNewLogoUnlocked (itemIndex))
						notifSprite.alpha = 1;
					else
						notifSprite.alpha = 0;
				}
				else
				{
					noneIconObj.SetActive(true);
					itemIconObj.SetActive(false);
					notifSprite.alpha = 0;
				}
			}
		}
		
		pageText.text = currPage + "/" + maxPages;
		if (maxPages == 1) {
			pageNextButton.SetActive(false);
			pagePrevButton.SetActive(false);
		}
		else {
			pageNextButton.SetActive(true);
			pagePrevButton.SetActive(true);
		}
	}
	
	/// Expand/shrink canvas tween.
	void ToggleCanvasSize (bool isFull) {
		// The tween runs on the canvas parent; 1.35 is the expanded scale.
		TweenScale tweenScale = logoCanvas.transform.parent.GetComponent<TweenScale>();		// handles tween on parent since item limit text must retain original size
		TweenAlpha tweenAlpha1 = itemLimitText.GetComponent<TweenAlpha>();
		TweenAlpha tweenAlpha2 = scaleSlider.transform.parent.GetComponent<TweenAlpha>();
		TweenAlpha tweenAlpha3 = commonScreenObject.findChild(logoRoot.gameObject, "Logo_bg/LogoTools_root/rotateRight_button").GetComponent<TweenAlpha>();
		
		Vector3 startScale = Vector3.one;
		Vector3 endScale = new Vector3(1.35f, 1.35f, 1.35f);
		float duration = 0.25f;
		
		// The canvas only tweens when its state changes, so calling this again with the same value
		// does nothing. Expanding hides the limit text, slider and rotate button, and stops any
		// red flash so the label goes back to white.
		if (isFull && !canvasExpanded) {				// expand
			if (flashWarning != null) {
				StopCoroutine(flashWarning);
				flashWarning = null;
				itemLimitText.color = Color.white;
			}
			commonScreenObject.tweenScale(tweenScale, startScale, endScale, duration, 0, UITweener.Style.Once, null, string.Empty, true);
			commonScreenObject.tweenAlpha(tweenAlpha1, 1, 0, duration, 0, UITweener.Style.Once, null, string.Empty, true);
			commonScreenObject.tweenAlpha(tweenAlpha2, 1, 0, duration, 0, UITweener.Style.Once, null, string.Empty, true);
			commonScreenObject.tweenAlpha(tweenAlpha3, 1, 0, duration, 0, UITweener.Style.Once, null, string.Empty, true);
			canvasExpanded = isFull;
		}
		else if (!isFull && canvasExpanded) {			// shrink
			commonScreenObject.tweenScale(tweenScale, endScale, startScale, duration, 0, UITweener.Style.Once, null, string.Empty, true);
			commonScreenObject.tweenAlpha(tweenAlpha1, 0, 1, duration, 0, UITweener.Style.Once, null, string.Empty, true);
			commonScreenObject.tweenAlpha(tweenAlpha2, 0, 1, duration, 0, UITweener.Style.Once, null, string.Empty, true);
			commonScreenObject.tweenAlpha(tweenAlpha3, 0, 1, duration, 0, UITweener.Style.Once, null, string.Empty, true);
			canvasExpanded = isFull;
		}
	}
	
	/// Sets the active (editable) logo item and disables the previous active item. If the previous item is out of bounds, it is destroyed.
	/// In the case of a null param, selct nothing and expand the canvas.
	void SelectItem(GameObject newItem) {
		// The previous selection is only finalised while it still lies inside the canvas boundary.
		// An item that was dragged outside is destroyed here rather than kept hidden.
		if (selectedItem != null) {
			if (ValidItemPos(selectedItem.transform)) {
				selectedItem.transform.GetChild(0).gameObject.SetActive(false);
				// Selection raises the item and its outline by 2 so they draw above the other
				// items, and this takes the raise away again. The two steps must stay paired or
				// depths will drift.
				selectedItem.GetComponent<UIWidget>().depth -= 2;
				selectedItem.transform.GetChild(0).GetComponent<UIWidget>().depth -= 2;
				UIInput textInput = selectedItem.GetComponent<UIInput>();
				// Text left empty is given the placeholder on deselect, so it never turns into an
				// invisible object that still counts toward the item limit.
				if (textInput != null && textInput.value.Length == 0)
					textInput.value = gameData.getTextByRefId("logoTextPlaceholder");
			}
			else {
				commonScreenObject.destroyPrefabImmediate(selectedItem);
				selectedItem = null;
				UpdateItemLimit();
			}
		}
		
		selectedItem = newItem;
		if (selectedItem != null) {
			selectedItem.transform.GetChild(0).gameObject.SetActive(true);
			UIWidget outlineWidget = selectedItem.transform.GetChild(0).GetComponent<UIWidget>();
			UIWidget widget = selectedItem.GetComponent<UIWidget>();
			// The outline is the first child and is resized to match the widget, so it needs to be
			// set again whenever the content size changes (see EditText).
			outlineWidget.width = widget.width;
			outlineWidget.height = widget.height;
			selectedItem.GetComponent<UIWidget>().depth += 2;
			selectedItem.transform.GetChild(0).GetComponent<UIWidget>().depth += 2;
			// Moving the item to the last sibling puts it at the top of the stacking order that
			// the reverse child loops search first.
			selectedItem.transform.SetAsLastSibling();
			ToggleCanvasSize(false);
		}
        else
        {
            ToggleCanvasSize(true);
		}
		ResetColorPicker();
	}
	
	/// Sets scaleSlider value to current item scale.
	void SetSlidersToItem() {
		// Maps a scale in [scaleMin, scaleMax] to a slider value in [0, 1]. Example: a scale of
		// 1.25 gives (1.25 - 0.5) / 1.5 = 0.5.
		scaleSlider.value = (selectedItem.transform.localScale.x - scaleMin) / (scaleMax - scaleMin);
	}
	
	/// Update the limit text for how many items can be printed on the canvas.
	void UpdateItemLimit() {
		itemLimitText.text = logoCanvas.transform.childCount + "/" + maxItemNum;
	}
	
	/// Reset slider and move the color icon to the first color.
	void ResetSliders() {
		scaleSlider.value = 1.0f;
		colorPicker.transform.GetChild(0).localPosition = colorPicker.transform.GetChild(1).localPosition;
	}
	
	/// Update the active widget in the color pickel.
	void ResetColorPicker() {
		Color col = new Color();
		if (selectedItem != null) {
			col = selectedItem.GetComponent<UIWidget>().color;
		}
		else {
			col = logoCanvas.GetComponent<UIWidget>().color;
		}
		GameObject colorIcon = colorPicker.transform.GetChild(0).gameObject;
		for (int i = 1; i < colorPicker.transform.childCount; i++) {
			// The marker only moves when a swatch matches the colour exactly; if none does, it
			// stays where it was.
			if (colorPicker.transform.GetChild(i).GetComponent<UIWidget>().color == col) {
				colorIcon.transform.localPosition = colorPicker.transform.GetChild(i).localPosition;
				break;
			}
		}
	}
	
	Vector3 GetMousePos () {
		// This returns the origin when there is no camera, so drags and click offsets fall back to
		// the canvas centre.
		if (mainCam == null) return new Vector3();
		// The mouse position is expressed in logoCanvas local space, which is the same space as
		// the item localPositions and clickOffset.
		return logoCanvas.transform.InverseTransformPoint(mainCam.ScreenToWorldPoint(Input.mousePosition));
	}
	
	/// Flash item number in red.
	IEnumerator FlashRedWarningText (int flashCount, float delay) {
		int count = 0;
		// Each flash lasts 2 * delay. With the values used here, 3 flashes at 0.25 seconds take
		// 1.5 seconds, and the label ends up white.
		itemLimitText.color = Color.white;
		while (count < flashCount) {
			itemLimitText.color = Color.red;
			yield return new WaitForSeconds(delay);	
			itemLimitText.color = Color.white;
			yield return new WaitForSeconds(delay);	
			count++;
		}
		flashWarning = null;
	}

    public void ProcessClick(GameObject clickObj) {
        // Any interaction clears the validation warning. validateInput turns it back on during
        // Save if a text still fails.
        enableSaveButton();
		// Dispatch uses only the part of the object name before the first underscore, so a prefix
		// such as "LogoItem" covers every tile and these names must keep that form.
		switch (clickObj.name.Split('_')[0]) {
		case "LogoSave":
			audioController.playClickAudio();
			//check logo name
			if (!validateInput ()) return;

            // The design is saved before the chapter and progression canvases are reloaded, so
            // those previews read the new design.
            hellGateProto.SaveLogoDesign(logoCanvas);
            Transform chapterLogoObj = commonScreenObject.findChild(hellGateProto.gameObject,
                "Field_bg/Info_root/ChapterInfo_root/ChapterPanel/ChapterIcon/Chapter_logoCanvas");
            if (chapterLogoObj != null) { 
                hellGateProto.LoadLogoDesign(chapterLogoObj.gameObject, true, 3, null);
            }
            
            Transform progressionLogoObj = null;
            GameObject progressionObj = GameObject.Find("ProgressionObj");
			if (progressionObj != null) {
				progressionLogoObj = commonScreenObject.findChild(progressionObj, "Progression_root/ShopName_label/Progression_banner/Progression_logoCanvas");
			}

            if (progressionLogoObj != null) { 
				hellGateProto.LoadLogoDesign(progressionLogoObj.gameObject, true, 305, null);
            }

			// When the designer was opened from the cutscene, the start popup gets the new logo
			// and is shown again, because there is no close button to go back to it.
			if (fromCutscene) {
				GameObject panelInputPopupObject = GameObject.Find ("Panel_StartInputPopup");
				if (panelInputPopupObject != null) {
					StartInputPopupScript popup = panelInputPopupObject.GetComponent<StartInputPopupScript> ();
					popup.RefreshLogoDesign ();
					popup.showStartInputPopup ();
				}
			}
			
			// Deselecting before closing puts the last selection through the same keep-or-destroy
			// check as any other deselect.
			SelectItem(null);
			CloseLogoDesigner();
			break;
		case "LogoRevert":
			audioController.playClickAudio();
			// Children are destroyed immediately, so childCount goes down inside the loop; a
			// deferred destroy would make this loop run forever.
			while (logoCanvas.transform.childCount > 0) {
				commonScreenObject.destroyPrefabImmediate(logoCanvas.transform.GetChild(0).gameObject);
			}
			// Reloading the saved design replaces the canvas contents, and the count label is then
			// refreshed to match.
			hellGateProto.LoadLogoDesign(logoCanvas, false, 280, null);
			UpdateItemLimit();
			SelectItem(null);
			break;
		case "LogoClose":
			audioController.playNoClickAudio();
			CloseLogoDesigner();
			break;
		case "rotateLeft":
			audioController.playClickAudio();
			if (selectedItem != null) {
				selectedItem.transform.localEulerAngles = new Vector3 (0, 0, selectedItem.transform.localEulerAngles.z + 15.0f);
			}
			break;
		case "rotateRight":
			audioController.playClickAudio();
			if (selectedItem != null) {
				selectedItem.transform.localEulerAngles = new Vector3 (0, 0, selectedItem.transform.localEulerAngles.z - 45.0f);
				// A rotation can push the bounds outside the canvas, so in that case the item is
				// moved back to the centre.
				if (!ValidItemPos(selectedItem.transform))
					selectedItem.transform.localPosition = Vector3.zero;
			}
			break;
		case "ItemPrev":
			audioController.playClickAudio();
			SetPage (currPage - 1);
			break;
		case "ItemNext":
			audioController.playClickAudio();
			SetPage (currPage + 1);
			break;
		case "colorSelect":
			audioController.playClickAudio();
			Color col = clickObj.GetComponent<UIWidget>().color;
			
			Transform colorIcon = colorPicker.transform.GetChild(0);
			if (!colorIcon.gameObject.activeSelf) colorIcon.gameObject.SetActive(true);
			colorIcon.localPosition = clickObj.transform.localPosition;
			if (selectedItem != null) {
				selectedItem.GetComponent<UIWidget>().color = col;
				UIInput colorInput = selectedItem.GetComponent<UIInput>();
				if (colorInput != null) {
					colorInput.activeTextColor = col;
				}
			}
			else {
				// With nothing selected, the colour goes to the canvas background and its masked
				// backing sprite.
				logoCanvas.GetComponent<UISprite>().color = col;
				commonScreenObject.findChild(logoCanvas.transform.parent.gameObject, logoCanvas.name + "_mask/canvas_bg").GetComponent<UISprite>().color = col;
			}
			break;
		case "LogoItem":
			audioController.playClickAudio();

            // The number after the underscore in a tile name is its 1-based slot on the current
            // page.
            int itemIndex = CommonAPI.parseInt(clickObj.name.Split('_')[1]);
            // Page 1 shows the two text tiles in its first two slots, so itemIndexOffset (2 on
            // every page) shifts the tile number back onto itemList. Example: page 1,
            // tile LogoItem_5 gives 0 + 4 - 2 = 2; page 2, tile LogoItem_1 gives 12 + 0 - 2 = 10.
            int itemPos = ((currPage - 1) * itemsPerPage) + (itemIndex - 1) - itemIndexOffset;

			itemNameIndex++;
			if (player.CheckNewLogoUnlocked (itemPos)) {
				commonScreenObject.findChild (clickObj, "notifIcon").GetComponent<UISprite>().alpha = 0;
				player.SetNewLogoUnlocked (itemPos, false);
				if (!player.UnlockedNewLogos())
                hellGateProto.ShowNewLogosNotif (false);
			}
            
			// New items are refused once the canvas already holds maxItemNum children; every
			// direct child of logoCanvas counts toward that limit.
			if (itemPos >= 0 && itemPos < itemList.Count && logoCanvas.transform.childCount < maxItemNum) {
				SelectItem(commonScreenObject.createPrefab(logoCanvas, "LogoPlacedItem_" + itemNameIndex, "Prefabs/V3/LogoItemPlacedObj"));
				selectedItem.GetComponent<UISprite>().spriteName = itemList[itemPos];
				// New items start at the midpoint of the scale range, (0.5 + 2.0) / 2 = 1.25, and
				// SetSlidersToItem then sets the slider to 0.5.
				float scale = scaleMin + ((scaleMax - scaleMin) / 2.0f);
				selectedItem.transform.localPosition = Vector3.zero;
				selectedItem.transform.localScale = new Vector3(scale, scale, scale);
				SetSlidersToItem();
				clickOffset = Vector3.zero;
				UpdateItemLimit();
            }
            else if (itemPos < 0 && itemIndex > 0 && logoCanvas.transform.childCount < maxItemNum) {
                UILabel printedText = commonScreenObject.findChild(clickObj, "text_icon").GetComponent<UILabel>();
                UILabel placedText = commonScreenObject.createPrefab(logoCanvas, "LogoPlacedText_" + itemNameIndex, "Prefabs/V3/LogoTextPlacedObj").GetComponent<UILabel>();
                UIInput input = placedText.GetComponent<UIInput>();
                placedText.bitmapFont = printedText.bitmapFont;
                input.value = gameData.getTextByRefId("logoTextPlaceholder");
                input.isSelected = true;

                EventDelegate onEdit = new EventDelegate(this, "EditText");
                input.onChange.Add(onEdit);

                SelectItem(placedText.gameObject);
                float scale = scaleMin + ((scaleMax - scaleMin) / 2.0f);
                selectedItem.transform.localPosition = Vector3.zero;
                selectedItem.transform.localScale = new Vector3(scale, scale, scale);
                SetSlidersToItem();
                clickOffset = Vector3.zero;
                UpdateItemLimit();
            }
            else {
                // A flash that is already running is stopped before a new one starts, so two
                // coroutines never fight over the label colour.
                if (flashWarning != null) StopCoroutine(flashWarning);
                flashWarning = StartCoroutine(FlashRedWarningText(3, 0.25f));
            }
			break;
		case "logoCanvas":
			audioController.playClickAudio();
			//if the logocanvas is empty, shrink it and set the selected item to null
			if (logoCanvas.transform.childCount > 0) {
				clickedItemsList.Clear();
				// Children are scanned from last to first because the last sibling is drawn on
				// top.
				for (int i = logoCanvas.transform.childCount - 1; i >= 0; i--) {
					GameObject go = logoCanvas.transform.GetChild(i).gameObject;
					if (CheckClickItem(go.transform)) {
						clickedItemsList.Add(go);
					}
				}

				// if there's more than one item stacked on top of each other, select a different item on each click
				if (clickedItemsList.Count > 0) {
					// Repeated clicks on the same spot move one level deeper through the
					// overlapping items, top first. Once the bottom item has been reached, further
					// clicks keep selecting it.
					if (clickDepth < clickedItemsList.Count) {
						for (int i = 0; i < clickedItemsList.Count; i++) {
							if (i == clickDepth) {
								ProcessPress(true, clickedItemsList[i]);
								clickDepth = i + 1;
								return;
							}
						}
					}
					else {
						ProcessPress(true, clickedItemsList[clickedItemsList.Count - 1]);
						return;
					}
				}
					
				// deselect item
				if (selectedItem != null) {
					SelectItem(null);
					ResetSliders();
					ResetColorPicker();
					clickDepth = 0;
				}
			}
			else {
				if (selectedItem != null) {
					SelectItem(null);
					ResetSliders();
					ResetColorPicker();
					clickDepth = 0;
				}
			}

			break;
		case "Logo":
			audioController.playClickAudio();
			if (selectedItem != null) {
				SelectItem(null);
				ResetSliders();
				ResetColorPicker();
				clickDepth = 0;
			}
            break;
		}
	}

    public void ProcessRightClick(GameObject clickObj) {
        enableSaveButton();
        switch (clickObj.name.Split('_')[0]) {
		case "LogoPlacedItem":
		case "LogoPlacedText":
			audioController.playNoClickAudio();
			if (clickObj == selectedItem) SelectItem(null);
			commonScreenObject.destroyPrefabImmediate(clickObj);
			UpdateItemLimit();
			break;
		case "logoCanvas":
			audioController.playNoClickAudio();
			//if the logocanvas is not empty
			if (logoCanvas.transform.childCount > 0) {
				
				//do a reverse raycast
				for (int i = logoCanvas.transform.childCount - 1; i >= 0; i--) {
					GameObject go = logoCanvas.transform.GetChild(i).gameObject;
					if (CheckClickItem(go.transform)) {
                        // This reuses the item's own right-click case, which deletes only the
                        // topmost item under the cursor.
                        ProcessRightClick(go);
						break;
					}
				}
			}
			break;
		}
	}
	
	/// On press down.
	public void ProcessPress (bool isOver, GameObject clickObj) {
		string objName = clickObj.name.Split('_')[0];
		if (isOver) {
			switch (objName) {
			case "LogoPlacedItem":
			case "LogoPlacedText":
					SelectItem(clickObj);
					SetSlidersToItem();
					// Storing the offset between the cursor and the item makes the item keep its
					// grip point while being dragged, instead of jumping its centre to the cursor.
					clickOffset = GetMousePos() - selectedItem.transform.localPosition;
					pressedOnSelectedItem = true;
				break;
			case "logoCanvas":
				
				// if no item/text is selected, loop over children and reselect item
				if (selectedItem == null && logoCanvas.transform.childCount > 0) {
					for (int i = logoCanvas.transform.childCount - 1; i >= 0; i--) {
						GameObject go = logoCanvas.transform.GetChild(i).gameObject;
						if (CheckClickItem(go.transform)) {
							ProcessPress(isOver, go);
							break;
						}
					}
				}
				else if (selectedItem != null && CheckClickItem(selectedItem.transform)) { 
					ProcessPress(isOver, selectedItem);
				}
				break;
			}
		}
		else {
			switch (objName) {
			case "LogoPlacedItem":
			case "LogoPlacedText":
				// if pressed up on item that goes out of bounds or >max num, destroy it, else don't deactivate outline since it is out of view (clicking on new item will destroy it by checking if widget is out of bounds)
				if (logoCanvas.transform.childCount > maxItemNum || (selectedItem != null && !ValidItemPos(selectedItem.transform))) {
					commonScreenObject.destroyPrefabImmediate(selectedItem);
					SelectItem(null);
					if (logoCanvas.transform.childCount >= maxItemNum) {
						if (flashWarning != null) StopCoroutine(flashWarning);
						flashWarning = StartCoroutine(FlashRedWarningText(3, 0.25f));
					}
				}
				// Releasing on text puts focus back into its input field so typing can carry on.
				if (selectedItem != null && objName == "LogoPlacedText")
					selectedItem.GetComponent<UIInput>().isSelected = true;
				
				UpdateItemLimit();
				pressedOnSelectedItem = false;
				break;
			case "logoCanvas":
				// if no item/text is selected, loop over children and reselect item
				if (selectedItem == null && logoCanvas.transform.childCount > 0) {
					for (int i = logoCanvas.transform.childCount - 1; i >= 0; i--) {
						GameObject go = logoCanvas.transform.GetChild(i).gameObject;
						if (CheckClickItem(go.transform)) {
							ProcessPress(isOver, go);
							break;
						}
					}
				}
				else if (selectedItem != null && CheckClickItem(selectedItem.transform)) { 
					ProcessPress(isOver, selectedItem);
				}
				break;
			}
		}
	}

    /// On drag.
    public void ProcessDrag (GameObject clickObj) {
		if (selectedItem == null) return;

		switch (clickObj.name.Split('_')[0]) {
		case "LogoPlacedItem":
		case "LogoPlacedText":
			// Once a drag has happened, the next canvas click starts cycling from the second item
			// in the stack.
			clickDepth = 1;
			Vector3 mousePos = GetMousePos() - clickOffset;
			// z is forced to zero so dragging never changes the item's depth, which the raycasts
			// in CheckClickItem depend on.
			mousePos.z = 0;
			selectedItem.transform.localPosition = mousePos;
			// disable outline sprite if out of bounds
			if (ValidItemPos(selectedItem.transform)) {
				selectedItem.GetComponent<UIWidget>().enabled = true;
				selectedItem.transform.GetChild(0).GetComponent<UIWidget>().enabled = true;
			}
			else {
				selectedItem.GetComponent<UIWidget>().enabled = false;
				selectedItem.transform.GetChild(0).GetComponent<UIWidget>().enabled = false;
			}
			break;
		case "ScaleSlider":
			// This is the inverse of SetSlidersToItem. Example: a slider value of 0.5 gives 0.5 *
			// 1.5 + 0.5 = 1.25.
			float scale = scaleSlider.value * (scaleMax - scaleMin) + scaleMin;
			selectedItem.transform.localScale = new Vector3(scale, scale, scale);
			break;
		case "logoCanvas":
			// if no item/text is selected, loop over children and drag item
			if (selectedItem == null && logoCanvas.transform.childCount > 0) {
				// reverse order loop since stacking is top-down, but "transform.GetChild" is bottom-up
				for (int i = logoCanvas.transform.childCount - 1; i >= 0; i--) {
					GameObject go = logoCanvas.transform.GetChild(i).gameObject;
					if (CheckClickItem(go.transform)) {
						ProcessDrag(go);
						break;
					}
				}
			}
			else if (selectedItem != null && pressedOnSelectedItem) { 
				ProcessDrag(selectedItem);
			}
			break;
		}
	}
	
	/// On hover.
    public void processHover(bool isOver, GameObject hoverObj) {
		string objName = hoverObj.name.Split('_')[0];
		if (isOver) {
			switch (objName) {
			case "LogoItem":
				if (!hoverObj.transform.Find("None_img").gameObject.activeSelf)
					hoverObj.GetComponent<UISprite>().spriteName = "logodesign-hover";
				break;
			case "rotateRight":
				Color highlightColor = new Color(225/255f, 200/255f, 150/255f);
				commonScreenObject.tweenColor(hoverObj.GetComponent<TweenColor>(), Color.white, highlightColor, 0.2f, 0.0f, UITweener.Style.Once, null, string.Empty, true);
				break;
			case "ScaleSlider":
				highlightColor = new Color(225/255f, 200/255f, 150/255f);
				TweenColor[] tweenArr = hoverObj.GetComponentsInChildren<TweenColor>();
				for (int i = 0; i < tweenArr.Length; i++)
					commonScreenObject.tweenColor(tweenArr[i], Color.white, highlightColor, 0.2f, 0.0f, UITweener.Style.Once, null, string.Empty, true);
				break;
			case "sliderThumb":
				highlightColor = new Color(225/255f, 200/255f, 150/255f);
				commonScreenObject.tweenColor(hoverObj.GetComponent<TweenColor>(), Color.white, highlightColor, 0.2f, 0.0f, UITweener.Style.Once, null, string.Empty, true);
				break;
			}
		}
		else {
			switch (objName) {
			case "LogoItem":
				hoverObj.GetComponent<UISprite>().spriteName = "logodesign-box";
				break;
			case "rotateRight":
				Color highlightColor = new Color(225/255f, 200/255f, 150/255f);
				commonScreenObject.tweenColor(hoverObj.GetComponent<TweenColor>(), highlightColor, Color.white, 0.2f, 0.0f, UITweener.Style.Once, null, string.Empty, true);
				break;
			case "ScaleSlider":
				highlightColor = new Color(225/255f, 200/255f, 150/255f);
				TweenColor[] tweenArr = hoverObj.GetComponentsInChildren<TweenColor>();
				for (int i = 0; i < tweenArr.Length; i++)
					commonScreenObject.tweenColor(tweenArr[i], highlightColor, Color.white, 0.2f, 0.0f, UITweener.Style.Once, null, string.Empty, true);
				break;
			case "sliderThumb":
				highlightColor = new Color(225/255f, 200/255f, 150/255f);
				commonScreenObject.tweenColor(hoverObj.GetComponent<TweenColor>(), highlightColor, Color.white, 0.2f, 0.0f, UITweener.Style.Once, null, string.Empty, true);
				break;
			}
		}
	}
	
	public void EditText () {
		UIWidget widget = selectedItem.GetComponent<UIWidget>();
		UIWidget width = selectedItem.transform.GetChild(0).GetComponent<UIWidget>();
		width.width = widget.width;
		width.height = widget.height;
		
		// if going out of bounds, reset pos since text changes will make item big
		if (!ValidItemPos(selectedItem.transform))
			selectedItem.transform.localPosition = Vector3.zero;
	}

	public void disableSaveButton() {
		commonScreenObject.findChild (logoRoot.gameObject, "Logo_bg/warningText").gameObject.SetActive (true);
		commonScreenObject.findChild (logoRoot.gameObject, "Logo_bg/LogoSave_button").GetComponent<UIButton> ().isEnabled = false;
	}

	public void enableSaveButton() {
		commonScreenObject.findChild (logoRoot.gameObject, "Logo_bg/warningText").gameObject.SetActive (false);
		commonScreenObject.findChild (logoRoot.gameObject, "Logo_bg/LogoSave_button").GetComponent<UIButton> ().isEnabled = true;
	}

	/// <summary>
	/// Every InputValidator under the canvas has to pass. The first failure disables Save and stops
	/// the save.
	/// </summary>
	private bool validateInput () {
		InputValidator[] validators = logoCanvas.transform.GetComponentsInChildren<InputValidator> ();
		foreach (InputValidator validator in validators) {
			if (!validator.InputValidationSave ()) {
				disableSaveButton();
				return false;
			}
		}
		return true;
	}
}
