/*
 * Moves and zooms an orthographic camera each frame from bound keys, left-mouse drags and the
 * scroll wheel. It keeps the camera's local position inside a box that widens as the camera zooms
 * in. Awake caches scene objects, sets fixed limits and reads six key bindings from player prefs,
 * and Update then acts on these flags and bindings every frame. Other components steer it through
 * the public methods: clickPanning and releasePanning gate mouse dragging, the enable and disable
 * pairs switch panning and zooming, and updateKeyBind rebinds a key.
 */
using UnityEngine;
using System.Collections.Generic;


public class GUICameraController : MonoBehaviour {

	private GameV3 game;
	private GameDataV3 gameData;
	private CommonScreenObject commonScreenObject;
	private ViewController viewController;
	
	private bool cameraEnabled;
	private bool zoomEnabled, panEnabled;
	private bool panClicked;
	
	private UIDraggableCamera dragCam;
	private BoxCollider cameraBound;
	private string mouseHorizontalAxisName, mouseVerticalAxisName;
	private string scrollAxisName;
	private string horizontalKey, verticalKey;
	private float rootScale;
	private float horizontalRatio, verticalRatio;
	private Vector3 defaultPosition;

	//Camera Boundary
	private float xPosLimitUpper, xPosLimitLower, yPosLimitUpper, yPosLimitLower; 	//Camera pan limit
	private float zoomLimitUpper, zoomLimitLower, zoomDefault;						//Camera zoom limit
	private bool zoomLimit;
	public bool panLimit;

	public bool boundaryActive;
	private int boundary;
	private float boundarySpeed;

	//dictionary for keys bind
	private Dictionary<string, KeyCode> keyBinding;

	void Awake () {
		//Game reference
		game = GameObject.Find("Game").GetComponent<GameV3>();
		gameData = game.getGameData();

		//General object
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		
		//Camera control initialization
		cameraEnabled = true;
		zoomEnabled = true;
		panEnabled = true;

		panClicked = false;

		dragCam = GetComponent<UIDraggableCamera>();
		dragCam.momentumAmount = 150f;

		cameraBound = GameObject.Find("BackgroundCollider").GetComponent<BoxCollider>();
		mouseHorizontalAxisName = "Mouse X";
		mouseVerticalAxisName = "Mouse Y";
		scrollAxisName = "Mouse ScrollWheel";

		horizontalKey = "Horizontal";
		verticalKey = "Vertical";

		// Read once here. The pan ranges in Update divide by it, so a later change to the parent's
		// scale is not picked up.
		rootScale = transform.parent.localScale.x;
		horizontalRatio = 0f;
		verticalRatio = 0f;
		defaultPosition = Vector3.zero;

		//Panning limit
		xPosLimitUpper = 10f;
		xPosLimitLower = -10f;
		yPosLimitUpper = 10f;
		yPosLimitLower = -10f;

		//Zoom limit
		zoomLimitLower = 10f;
		zoomLimitUpper = 35.0f;
		zoomLimit = true;

		panLimit = true;

		boundaryActive = true;

		boundary = 5;
		boundarySpeed = 15f;

		//init for the keys
		keyBinding = new Dictionary<string, KeyCode>(){ };
		// Each binding falls back to its default key name when the pref is absent. Enum.Parse
		// ignores case but throws if the stored text is not a KeyCode name, which ends Awake
		// before the later bindings are added.
		keyBinding.Add("shortcutPanU", (KeyCode) System.Enum.Parse (typeof(KeyCode), CommonAPI.getPlayerPrefsString("shortcutPanU", "UpArrow"), true));
		keyBinding.Add("shortcutPanD", (KeyCode) System.Enum.Parse (typeof(KeyCode), CommonAPI.getPlayerPrefsString("shortcutPanD", "DownArrow"), true));
		keyBinding.Add("shortcutPanL", (KeyCode) System.Enum.Parse (typeof(KeyCode), CommonAPI.getPlayerPrefsString("shortcutPanL", "LeftArrow"), true));
		keyBinding.Add("shortcutPanR", (KeyCode) System.Enum.Parse (typeof(KeyCode), CommonAPI.getPlayerPrefsString("shortcutPanR", "RightArrow"), true));
		keyBinding.Add("shortcutZoomIn", (KeyCode) System.Enum.Parse (typeof(KeyCode), CommonAPI.getPlayerPrefsString("shortcutZoomIn", "PageUp"), true));
		keyBinding.Add("shortcutZoomOut", (KeyCode) System.Enum.Parse (typeof(KeyCode), CommonAPI.getPlayerPrefsString("shortcutZoomOut", "PageDown"), true));
	}

	/// <summary>
	/// Replaces the key for an existing name or adds a new entry. Update only looks up the six
	/// shortcut names set in Awake, so any other name is stored but never read. The change applies
	/// from the next frame.
	/// </summary>
	public void updateKeyBind(string prefName, KeyCode keyBind){
		if (keyBinding.ContainsKey (prefName)) {
			keyBinding [prefName] = keyBind;
		} else {
			keyBinding.Add(prefName, keyBind);
		}

	}

	void Update () {
		if (cameraEnabled) {			
				if (panEnabled) {
						//Camera Move Keyboard IF
					if (Input.anyKey) {
						if (keyBinding.ContainsKey("shortcutPanU") && Input.GetKey (keyBinding["shortcutPanU"])) {
								// The allowed y range grows by how far the camera is zoomed in
								// from the 35 limit, divided by the parent scale. With
								// orthographicSize 10 and rootScale 1, verticalRatio is 25 and y
								// is clamped to [-35, 35], while at size 35 it stays [-10, 10].
								// Each held key moves 0.5 units per frame along the camera's own
								// axes.
								verticalRatio = (zoomLimitUpper - GetComponent<Camera>().orthographicSize) * (1.0f / rootScale);
								float yDirection = 0.5f;
								transform.Translate (0f, yDirection, 0f);
								transform.localPosition = new Vector3 (transform.localPosition.x, Mathf.Clamp (transform.localPosition.y, yPosLimitLower - verticalRatio, yPosLimitUpper + verticalRatio), 0.0f);
						}

						if (keyBinding.ContainsKey("shortcutPanD") && Input.GetKey (keyBinding["shortcutPanD"])) {
								verticalRatio = (zoomLimitUpper - GetComponent<Camera>().orthographicSize) * (1.0f / rootScale);
								float yDirection = -0.5f;
								transform.Translate (0f, yDirection, 0f);
								transform.localPosition = new Vector3 (transform.localPosition.x, Mathf.Clamp (transform.localPosition.y, yPosLimitLower - verticalRatio, yPosLimitUpper + verticalRatio), 0.0f);
						}
						
						if (keyBinding.ContainsKey("shortcutPanL") && Input.GetKey (keyBinding["shortcutPanL"])) {
								// The x range is further scaled by the screen aspect ratio. At
								// size 10, rootScale 1 and a 1920x1080 screen, horizontalRatio is
								// 25 × 1.78 ≈ 44.4, so x is clamped to about [-54.4, 54.4].
								horizontalRatio = (zoomLimitUpper - GetComponent<Camera>().orthographicSize) * (1.0f / rootScale) * (((float)Screen.width) / ((float)Screen.height));
								float xDirection = -0.5f;
								transform.Translate ( xDirection, 0.0f, 0.0f);
								transform.localPosition = new Vector3 (Mathf.Clamp (transform.localPosition.x, xPosLimitLower - horizontalRatio, xPosLimitUpper + horizontalRatio), transform.localPosition.y, 0.0f);
						}

						if (keyBinding.ContainsKey("shortcutPanR") && Input.GetKey (keyBinding["shortcutPanR"])) {
								horizontalRatio = (zoomLimitUpper - GetComponent<Camera>().orthographicSize) * (1.0f / rootScale) * (((float)Screen.width) / ((float)Screen.height));
								float xDirection = 0.5f;
								transform.Translate ( xDirection, 0.0f, 0.0f);
								transform.localPosition = new Vector3 (Mathf.Clamp (transform.localPosition.x, xPosLimitLower - horizontalRatio, xPosLimitUpper + horizontalRatio), transform.localPosition.y, 0.0f);
						}
					}
										
					
					//Camera Pan Mouse IF
					if (panClicked && panLimit) {
						// Dragging needs panClicked set through clickPanning, panLimit on and the
						// left button held. The camera moves opposite to the mouse axis delta at
						// half a unit per axis unit, then is clamped as for keys.
						if (Input.GetMouseButton(0))
						if (Input.GetAxis(mouseVerticalAxisName) > 0f || Input.GetAxis(mouseVerticalAxisName) <0f) {
							verticalRatio = (zoomLimitUpper - GetComponent<Camera>().orthographicSize) * (1.0f / rootScale);
							float yDirection = Input.GetAxis(mouseVerticalAxisName) * 0.5f;
							transform.Translate (0f, -yDirection, 0f);
							transform.localPosition = new Vector3 (transform.localPosition.x, Mathf.Clamp (transform.localPosition.y, yPosLimitLower - verticalRatio, yPosLimitUpper + verticalRatio), 0.0f);
						}
						
						if (Input.GetMouseButton(0))
						if (Input.GetAxis(mouseHorizontalAxisName) > 0f || Input.GetAxis(mouseHorizontalAxisName) <0f) {
							horizontalRatio = (zoomLimitUpper - GetComponent<Camera>().orthographicSize) * (1.0f / rootScale) * (((float)Screen.width) / ((float)Screen.height));
							float xDirection = Input.GetAxis(mouseHorizontalAxisName) * 0.5f;
							transform.Translate ( -xDirection, 0.0f, 0.0f);
							transform.localPosition = new Vector3 (Mathf.Clamp (transform.localPosition.x, xPosLimitLower - horizontalRatio, xPosLimitUpper + horizontalRatio), transform.localPosition.y, 0.0f);
						}
					}
				}
				
				// Each frame a zoom key is held changes orthographicSize by 10, so one frame of
				// zoom-in from 35 reaches 25. With zoomLimit on, the result is clamped to [10,
				// 35].
				if (zoomEnabled) {
						//Camera Zoom Keyboard IF
						if (Input.anyKey){
								//Zoom In PageUp
								if (keyBinding.ContainsKey("shortcutZoomIn") && Input.GetKey (keyBinding["shortcutZoomIn"])) {
										float y = 10.0f / 1.0f;
										GetComponent<Camera>().orthographicSize -= y;
										
										if (zoomLimit) {
												GetComponent<Camera>().orthographicSize = Mathf.Clamp(GetComponent<Camera>().orthographicSize, zoomLimitLower, zoomLimitUpper);
										}
								}
				
								//Zoom Out PageDown
								if (keyBinding.ContainsKey("shortcutZoomOut") && Input.GetKey (keyBinding["shortcutZoomOut"])) {
										float y = 10.0f / 1.0f;
										GetComponent<Camera>().orthographicSize += y;
										
										if (zoomLimit) {
												GetComponent<Camera>().orthographicSize = Mathf.Clamp(GetComponent<Camera>().orthographicSize, zoomLimitLower, zoomLimitUpper);
										}
								}
						}

						//Camera Zoom Mouse IF
						if (Input.GetAxis(scrollAxisName) > 0f || zoomEnabled && Input.GetAxis(scrollAxisName) < 0f) {
								// A positive scroll axis value shrinks the size and a negative one
								// grows it, so 0.1 lowers it by 1. The same clamp as the keys then
								// applies.
								float y = Input.GetAxis(scrollAxisName) * 10.0f / 1.0f;
								GetComponent<Camera>().orthographicSize -= y;

								if (zoomLimit) {
										GetComponent<Camera>().orthographicSize = Mathf.Clamp(GetComponent<Camera>().orthographicSize, zoomLimitLower, zoomLimitUpper);
								}
					
						}
				}

				// Runs after panning and zooming so that a zoom-out, which narrows the allowed
				// range, pulls the camera back inside it in the same frame. This clamp keeps the
				// current z.
				if (panLimit) {
						Vector3 localCamPos = GetComponent<Camera>().ScreenToWorldPoint(transform.localPosition);
						horizontalRatio = (zoomLimitUpper - GetComponent<Camera>().orthographicSize) * (1.0f / rootScale) * (((float)Screen.width) / ((float)Screen.height));
						verticalRatio = (zoomLimitUpper - GetComponent<Camera>().orthographicSize) * (1.0f / rootScale);
						transform.localPosition = new Vector3 (Mathf.Clamp (transform.localPosition.x, xPosLimitLower - horizontalRatio, xPosLimitUpper + horizontalRatio), Mathf.Clamp (transform.localPosition.y, yPosLimitLower - verticalRatio, yPosLimitUpper + verticalRatio), transform.localPosition.z);
				}
		}
	}

	/// <summary>
	/// Sets the flag that, together with the held left button, lets Update drag the camera. It
	/// stays set until releasePanning is called.
	/// </summary>
	public void clickPanning(){
		panClicked = true;
	}

	public void releasePanning(){
		panClicked = false;
	}
					
	/// <summary>
	/// The panning and zooming flags only gate input in Update. The final position clamp still runs
	/// while they are off.
	/// </summary>
	public void enablePanning(){
		panEnabled = true;
	}
					
	public void disablePanning(){
		panEnabled = false;
	}
					
	public void enableZooming(){
		zoomEnabled = true;
	}
					
	public void disableZooming(){
		zoomEnabled = false;
	}
}
