/*
 * Helpers for screen scripts that find or build scene objects by name and drive their NGUI tweens.
 * Every creation method first looks the name up with GameObject.Find, so a name acts as a cache
 * key. Create variants reuse an existing object untouched, while replace variants destroy it at
 * once and instantiate anew. The destroy helpers prefix names with "Destroy_" so an object
 * awaiting destruction can no longer be found. Prefab instances come from Resources paths or a
 * given object, are parented and placed, then passed through CommonAPI.ReplaceAllFonts, while
 * tween helpers fill tweener fields and restart them through playTween.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonScreenObject : MonoBehaviour {

	void Awake() {
	}
	
	// base functions
	public GameObject getController(string controllerPrefab) {
		// GameObject.Find matches only active objects. On a miss the prefab is loaded from
		// Prefabs/Controller/ and parented under the scene object named Controller. It is renamed
		// to the prefab name so the next call finds it instead of instantiating a second copy.
		GameObject thisController = GameObject.Find(controllerPrefab);
		if (thisController == null) {
			thisController = Instantiate(Resources.Load("Prefabs/Controller/" + controllerPrefab)) as GameObject;
			thisController.transform.SetParent(GameObject.Find("Controller").transform);
			thisController.name = controllerPrefab;
		}
		return thisController;
	}
	
	public GameObject createPrefab(GameObject aParent, string aName, string aPath) {
		// An object already found under this name is returned as is: its parent, position, scale
		// and rotation are not reapplied, only its fonts are replaced again.
		GameObject aObj = GameObject.Find(aName);

		if (aObj == null) { 
			// create if prefab does not exist
			if (aPath != null) {
				// When Resources.Load finds nothing it returns null and Instantiate throws, so the
				// catch substitutes an empty object and logs the missing path instead of aborting
				// the caller.
				try {
					aObj = Instantiate(Resources.Load(aPath)) as GameObject;
				}
				catch (Exception) {
					aObj = new GameObject();
					CommonAPI.debug("createPrefab: " + aPath + " NOT FOUND");
				}
			}
			else {
				aObj = new GameObject();
			}
			// Naming happens only after creation, and it is what lets later lookups by aName
			// return this instance.
			aObj.name = aName;
			
			if (aParent != null) aObj.transform.SetParent(aParent.transform);

			// Reset to the local origin, unit scale and identity rotation relative to whichever
			// parent was set just above.
			aObj.transform.localPosition = Vector3.zero;
			aObj.transform.localScale = Vector3.one;
			aObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		
		// Runs on reused objects as well as new ones.
		CommonAPI.ReplaceAllFonts(aObj);

		return aObj;
	}
	
	public GameObject createPrefab(GameObject aParent, string aName, UnityEngine.Object aBaseObj) {
		// Same flow as the path overload, but it clones aBaseObj directly; an existing object with
		// this name still wins over aBaseObj.
		GameObject aObj = GameObject.Find(aName);

		if (aObj == null) { 
			// create if prefab does not exist
			if (aBaseObj != null) {
				try {
					aObj = Instantiate(aBaseObj) as GameObject;
				}
				catch (Exception) {
					aObj = new GameObject();
					CommonAPI.debug("createPrefab: " + aBaseObj.name + " NOT FOUND");
				}
			}
			else {
				aObj = new GameObject();
			}
			aObj.name = aName;
			
			if (aParent != null) aObj.transform.SetParent(aParent.transform);

			aObj.transform.localPosition = Vector3.zero;
			aObj.transform.localScale = Vector3.one;
			aObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}

		CommonAPI.ReplaceAllFonts(aObj);
		
		return aObj;
	}

	/// <summary>
	/// Unlike createPrefab, an object found under this name is destroyed and rebuilt rather than
	/// reused, and the transform is reset on every call.
	/// </summary>
	public GameObject replacePrefab(GameObject aParent, string aName, string aPath) {
		GameObject aObj = GameObject.Find(aName);

		// replace with new prefab
		if (aPath != null) {
			// Immediate destruction matters: a deferred Destroy would leave the old object alive
			// until the end of the frame next to the new one carrying the same name.
			if (aObj != null) destroyPrefabImmediate(aObj);
			try {
				aObj = Instantiate(Resources.Load(aPath)) as GameObject;
			} 
			catch (Exception) {
				aObj = new GameObject();
				CommonAPI.debug("replacePrefab: " + aPath + " NOT FOUND");
			}
		}
		else {
			aObj = new GameObject();
		}
		aObj.name = aName;

		if (aParent != null) aObj.transform.SetParent(aParent.transform);

		aObj.transform.localPosition = Vector3.zero;
		aObj.transform.localScale = Vector3.one;
		aObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
		
		CommonAPI.ReplaceAllFonts(aObj);

		return aObj;
	}
	
	/// <summary>
	/// The given local position, scale and Euler rotation are applied only to a newly created
	/// object; a found one keeps its transform. For example, aRotation (0, 90, 0) gives a quarter
	/// turn about the local y axis.
	/// </summary>
	public GameObject createPrefab(GameObject aParent, string aName, string aPath, Vector3 aPosition, Vector3 aScale, Vector3 aRotation) {
		GameObject aObj = GameObject.Find(aName);
		
		if (aObj == null) { 
			// create if prefab does not exist
			if (aPath != null) {
				try {
					aObj = Instantiate(Resources.Load(aPath)) as GameObject;
				}
				catch (Exception) {
					aObj = new GameObject();
					CommonAPI.debug("createPrefab: " + aPath + " NOT FOUND");
				}
			}
			else {
				aObj = new GameObject();
			}
			aObj.name = aName;
			
			if (aParent != null) aObj.transform.SetParent(aParent.transform);
			
			aObj.transform.localPosition = aPosition;
			aObj.transform.localScale = aScale;
			aObj.transform.localRotation = Quaternion.Euler(aRotation);
		}
		
		CommonAPI.ReplaceAllFonts(aObj);

		return aObj;
	}
	
	public GameObject createPrefab(GameObject aParent, string aName, UnityEngine.Object aBaseObj, Vector3 aPosition, Vector3 aScale, Vector3 aRotation) {
		GameObject aObj = GameObject.Find(aName);
		
		if (aObj == null) { 
			// create if prefab does not exist
			if (aBaseObj != null) {
				try {
					aObj = Instantiate(aBaseObj) as GameObject;
				}
				catch (Exception) {
					aObj = new GameObject();
					CommonAPI.debug("createPrefab: " + aBaseObj.name + " NOT FOUND");
				}
			}
			else {
				aObj = new GameObject();
			}
			aObj.name = aName;
			
			if (aParent != null) aObj.transform.SetParent(aParent.transform);
			
			aObj.transform.localPosition = aPosition;
			aObj.transform.localScale = aScale;
			aObj.transform.localRotation = Quaternion.Euler(aRotation);
		}
		
		CommonAPI.ReplaceAllFonts(aObj);

		return aObj;
	}
	
	/// <summary>
	/// Rebuilds like the short replacePrefab and then applies the given local transform to the
	/// result.
	/// </summary>
	public GameObject replacePrefab(GameObject aParent, string aName, string aPath, Vector3 aPosition, Vector3 aScale, Vector3 aRotation) {
		GameObject aObj = GameObject.Find(aName);
		
		// replace with new prefab
		if (aPath != null) {
			if (aObj != null) destroyPrefabImmediate(aObj);
			try{
				aObj = Instantiate(Resources.Load(aPath)) as GameObject;
			} catch (Exception) {
				aObj = new GameObject();
				CommonAPI.debug("replacePrefab: " + aPath + " NOT FOUND");
			}
		}
		else {
			aObj = new GameObject(); 
		}
		aObj.name = aName;

		if (aParent != null) aObj.transform.SetParent(aParent.transform);
		
		aObj.transform.localPosition = aPosition;
		aObj.transform.localScale = aScale;
		aObj.transform.localRotation = Quaternion.Euler(aRotation);
		
		CommonAPI.ReplaceAllFonts(aObj);

		return aObj;
	}
	
	// create prefab at World Position
	public GameObject createPrefabAtWorldPosition(GameObject aParent, string aName, string aPath, Vector3 aWorldPosition, Vector3 aScale, Vector3 aRotation) {
		GameObject aObj = GameObject.Find(aName);
		
		if (aObj == null) { 
			// create if prefab does not exist
			if (aPath != null) {
				aObj = Instantiate(Resources.Load(aPath)) as GameObject;
			}
			else {
				aObj = new GameObject();
			}
			aObj.name = aName;
			
			if (aParent != null) aObj.transform.SetParent(aParent.transform);
			
			// Position is assigned after SetParent, so aWorldPosition is taken in world space
			// whatever the parent is, while scale and rotation stay local to that parent.
			aObj.transform.position = aWorldPosition;
			aObj.transform.localScale = aScale;
			aObj.transform.localRotation = Quaternion.Euler(aRotation);
		}
		
		CommonAPI.ReplaceAllFonts(aObj);

		return aObj;
	}

	// replace prefab at World Position
	public GameObject replacePrefabAtWorldPosition(GameObject aParent, string aName, string aPath, Vector3 aWorldPosition, Vector3 aScale, Vector3 aRotation) {
		GameObject aObj = GameObject.Find(aName);
		
		// replace with new prefab
		if (aPath != null) {
			if (aObj != null) destroyPrefabImmediate(aObj);
			aObj = Instantiate(Resources.Load(aPath)) as GameObject; 
		}
		else {
			aObj = new GameObject(); 
		}
		aObj.name = aName;

		if (aParent != null) aObj.transform.SetParent(aParent.transform);
		
		aObj.transform.position = aWorldPosition;
		aObj.transform.localScale = aScale;
		aObj.transform.localRotation = Quaternion.Euler(aRotation);
		
		CommonAPI.ReplaceAllFonts(aObj);

		return aObj;
	}

	public void destroyPrefab(GameObject aObj) {
		if (aObj != null) {
			// Destroy only takes effect at the end of the frame, so the prefix keeps a create call
			// in the same frame from finding and reusing the object being removed.
			aObj.name = "Destroy_" + aObj.name;
			Destroy(aObj);
		}
	}
	
	public void destroyPrefabImmediate(GameObject aObj) {
		if (aObj != null) {
			aObj.name = "Destroy_" + aObj.name;
			DestroyImmediate(aObj);
		}
	}
	
	public void destroyPrefabDelay(GameObject aObj, float aDelay) {
		if (aObj != null) {
			// Renamed right away, so for the whole delay the object is no longer matched by name
			// lookups.
			aObj.name = "Destroy_" + aObj.name;
			Destroy(aObj, aDelay);
		}
	}
	
	public void clearPrefabList(List<GameObject> aList, float aDelay = 0f) {
		// Drains the list from the front, so it is empty on return; an empty list does nothing. A
		// delay above zero schedules each destruction, and zero or less destroys each entry at
		// once.
		while (aList.Count > 0) {
			GameObject cur = aList[0];
			aList.RemoveAt(0);

			if (aDelay > 0f) {
				destroyPrefabDelay(cur, aDelay);
			} 
			else {
				destroyPrefabImmediate(cur);
			}
		}
	}

	public Transform findChild(GameObject aObject, string aPath) { //utilises Transform.Find, case sensitive
		if (aObject != null) return aObject.transform.Find(aPath);
		return null;
	}

	// station functions
	public GameObject generateStationModel(GameObject aParent, string aName, string aPrefabName, string aModePrefabName, Boolean includeModeModel) {
		GameObject aObj = createPrefab(aParent, aName, "Prefabs/Stations/" + aPrefabName);
		// For the Fast and Lucky modes a marker prefab is added as a child and bobbed on a loop,
		// and any other mode name adds nothing. The marker height is the top of the station's
		// BoxCollider minus 3. With center.y 2 and size.y 4 the top is 4, so the marker loops
		// between y 1 and 0.7 every 1.2 seconds.
		if (includeModeModel) {
			switch (aModePrefabName) {
			case "Fast":
				BoxCollider aCollider = aObj.GetComponent<BoxCollider>();
				float height = aCollider.center.y + aCollider.size.y/2f - 3f;
				GameObject aModeObj = createPrefab(aObj, "Mode_Fast_"+aObj.name, "Prefabs/Stations/Fast");
				TweenPosition aFastTween = aModeObj.GetComponent<TweenPosition>();
				tweenPosition(aFastTween, new Vector3(0, height, 0), new Vector3(0, height-0.3f, 0), 1.2f, 0f, UITweener.Style.Loop, null, string.Empty);
				break;
			case "Lucky":
				BoxCollider aCollider2 = aObj.GetComponent<BoxCollider>();
				float height2 = aCollider2.center.y + aCollider2.size.y/2f - 3f;
				GameObject aModeObj2 = createPrefab(aObj, "Mode_Lucky_"+aObj.name, "Prefabs/Stations/Lucky");
				TweenPosition aLuckyTween = aModeObj2.GetComponent<TweenPosition>();
				tweenPosition(aLuckyTween, new Vector3(0, height2, 0), new Vector3(0, height2-0.3f, 0), 1.2f, 0f, UITweener.Style.Loop, null, string.Empty);
				break;
			default:
				break;
			}
		}
		return aObj;
	}

	public GameObject generateStationModel(GameObject aParent, string aName, string aPrefabName, string aModePrefabName, Vector3 aPosition, Vector3 aScale, Vector3 aRotation, Boolean includeModeModel) {
		// Only the station itself takes the given transform; mode markers are added exactly as in
		// the overload above, at local heights taken from its collider.
		GameObject aObj = createPrefab(aParent, aName, "Prefabs/Stations/" + aPrefabName, aPosition, aScale, aRotation);
		if (includeModeModel) {
			switch (aModePrefabName) {
			case "Fast":
				BoxCollider aCollider = aObj.GetComponent<BoxCollider>();
				float height = aCollider.center.y + aCollider.size.y/2f - 3f;
				GameObject aModeObj = createPrefab(aObj, "Mode_Fast_"+aObj.name, "Prefabs/Stations/Fast");
				TweenPosition aFastTween = aModeObj.GetComponent<TweenPosition>();
				tweenPosition(aFastTween, new Vector3(0, height, 0), new Vector3(0, height-0.3f, 0), 1.2f, 0f, UITweener.Style.Loop, null, string.Empty);
				break;
			case "Lucky":
				BoxCollider aCollider2 = aObj.GetComponent<BoxCollider>();
				float height2 = aCollider2.center.y + aCollider2.size.y/2f - 3f;
				GameObject aModeObj2 = createPrefab(aObj, "Mode_Lucky_"+aObj.name, "Prefabs/Stations/Lucky");
				TweenPosition aLuckyTween = aModeObj2.GetComponent<TweenPosition>();
				tweenPosition(aLuckyTween, new Vector3(0, height2, 0), new Vector3(0, height2-0.3f, 0), 1.2f, 0f, UITweener.Style.Loop, null, string.Empty);
				break;
			default:
				break;
			}
		}
		return aObj;
	}
	
	public GameObject createAudioPrefabs(string aFilename) {
		GameObject aObj = GameObject.Find(aFilename);
		// Audio objects are keyed by file name and parented under the scene object named
		// AudioController, so repeated calls return the same object.
		if (aObj == null) { 
			aObj = Instantiate(Resources.Load("Prefabs/Sound/" + aFilename)) as GameObject; 
			aObj.name = aFilename;
			aObj.transform.SetParent(GameObject.Find("AudioController").transform);
		}
		return aObj;
	}
	
	public GameObject createAudioPrefabs(GameObject aParent, string aFilename) {
		GameObject aObj = GameObject.Find(aFilename);
		// Parents to aParent and zeroes local position and rotation; scale stays as instantiated.
		if (aObj == null) { 
			aObj = Instantiate(Resources.Load("Prefabs/Sound/" + aFilename)) as GameObject; 
			aObj.name = aFilename;
			aObj.transform.SetParent(aParent.transform);
			aObj.transform.localPosition = Vector3.zero;
			aObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		return aObj;
	}
	
	public GameObject createAudioPrefabsMultiple(string aFilename, string aObjName) {
		// Keyed by aObjName rather than the file, so one sound prefab can back several separately
		// named objects.
		GameObject aObj = GameObject.Find(aObjName);
		if (aObj == null) { 
			aObj = Instantiate(Resources.Load("Prefabs/Sound/" + aFilename)) as GameObject; 
			aObj.name = aObjName;
			aObj.transform.SetParent(GameObject.Find("AudioController").transform);
		}
		return aObj;
	}

	public AudioClip loadAudioClip(string aPath) {
		// Only this loader adds a folder prefix. The other loaders take a full Resources path, and
		// each returns null when nothing of the requested type is found.
		return (Resources.Load("Sound/" + aPath) as AudioClip);
	}

	public Texture2D loadTexture2D(string aPath) {
		return (Texture2D)Resources.Load(aPath,typeof(Texture2D));
	}

	public Texture loadTexture(string aPath) {
		return (Resources.Load(aPath) as Texture);
	}
	
	public Sprite loadSprite(string aPath) {
		return (Resources.Load<Sprite>(aPath));
	}
	
	public RuntimeAnimatorController loadAnimatorController(string aPath) {
		return (Resources.Load<RuntimeAnimatorController>(aPath));
	}

	// tween functions
	public void tweenColor(TweenColor aTween, Color aStartColor, Color aEndColor, float aDuration, float aDelay = 0f, UITweener.Style tweenStyle = UITweener.Style.Once, GameObject aTarget = null, string aCompletionHandler = "", bool isPlayForwards = true) {
		// Each tween helper overwrites duration, delay, endpoints, style, receiver and finish
		// handler, so settings from an earlier use do not carry over, and then restarts the tween
		// from its beginning.
		aTween.duration = aDuration;
		aTween.delay = aDelay;
		aTween.from = aStartColor;
		aTween.to = aEndColor;
		aTween.style = tweenStyle;
		aTween.eventReceiver = aTarget;
		aTween.callWhenFinished = aCompletionHandler;
		playTween(aTween, isPlayForwards);
	}
	
	public void tweenAlpha(TweenAlpha aTween, float aStartAlpha, float aEndAlpha, float aDuration, float aDelay = 0f, UITweener.Style tweenStyle = UITweener.Style.Once, GameObject aTarget = null, string aCompletionHandler = "", bool isPlayForwards = true) {
		aTween.duration = aDuration;
		aTween.delay = aDelay;
		aTween.from = aStartAlpha;
		aTween.to = aEndAlpha;
		aTween.style = tweenStyle;
		aTween.eventReceiver = aTarget;
		aTween.callWhenFinished = aCompletionHandler;
		playTween(aTween, isPlayForwards);
	}
	
	public void tweenPosition(TweenPosition aTween, Vector3 aStartPosition, Vector3 aEndPosition, float aDuration, float aDelay = 0f, UITweener.Style tweenStyle = UITweener.Style.Once, GameObject aTarget = null, string aCompletionHandler = "", bool isPlayForwards = true) {
		aTween.duration = aDuration;
		aTween.delay = aDelay;
		aTween.from = aStartPosition;
		aTween.to = aEndPosition;
		aTween.style = tweenStyle;
		aTween.eventReceiver = aTarget;
		aTween.callWhenFinished = aCompletionHandler;
		playTween(aTween, isPlayForwards);
	}
	
	public void tweenPositionRelative(TweenPosition aTween, Vector3 aMovementVector, float aDuration, float aDelay, UITweener.Style tweenStyle, GameObject aTarget, string aCompletionHandler, bool isPlayForwards = true) {
		aTween.duration = aDuration;
		aTween.delay = aDelay;
		// The start is the current local position and the end is that position offset by
		// aMovementVector. For example, from (1, 2, 0) a movement of (0, -0.5, 0) tweens to (1,
		// 1.5, 0).
		Vector3 aStartPosition = aTween.transform.localPosition;
		Vector3 aEndPosition = aStartPosition;
        aEndPosition.x += aMovementVector.x;
        aEndPosition.y += aMovementVector.y;
        aEndPosition.z += aMovementVector.z;
		aTween.from = aStartPosition;
		aTween.to = aEndPosition;
		aTween.style = tweenStyle;
		aTween.eventReceiver = aTarget;
		aTween.callWhenFinished = aCompletionHandler;
		playTween(aTween, isPlayForwards);
	}
	
	public void tweenScale(TweenScale aTween, Vector3 aStartScale, Vector3 aEndScale, float aDuration, float aDelay = 0f, UITweener.Style tweenStyle = UITweener.Style.Once, GameObject aTarget = null, string aCompletionHandler = "", bool isPlayForwards = true) {
        aTween.duration = aDuration;
		aTween.delay = aDelay;
		aTween.from = aStartScale;
		aTween.to = aEndScale;
		aTween.style = tweenStyle;
		aTween.eventReceiver = aTarget;
		aTween.callWhenFinished = aCompletionHandler;
		playTween(aTween, isPlayForwards);
	}
	
	public void tweenRotation(TweenRotation aTween, Vector3 aStartRot, Vector3 aEndRot, float aDuration, float aDelay = 0f, UITweener.Style tweenStyle = UITweener.Style.Once, GameObject aTarget = null, string aCompletionHandler = "", bool isPlayForwards = true) {
        aTween.duration = aDuration;
		aTween.delay = aDelay;
		aTween.from = aStartRot;
		aTween.to = aEndRot;
		aTween.style = tweenStyle;
		aTween.eventReceiver = aTarget;
		aTween.callWhenFinished = aCompletionHandler;
		playTween(aTween, isPlayForwards);
	}
	
	public void playTween(UITweener aTween, bool isPlayForwards = true) {
		if (isPlayForwards) {
            // Toggle flips the tweener's stored direction. Aligning it with the requested
            // direction first makes ResetToBeginning rewind to the matching end, so a tween last
            // played in reverse still starts from its from value when played forward.
            if (aTween.direction == AnimationOrTween.Direction.Reverse) aTween.Toggle();
			aTween.ResetToBeginning();
			aTween.PlayForward();
		}
		else {
            if (aTween.direction == AnimationOrTween.Direction.Forward) aTween.Toggle();
			aTween.ResetToBeginning();
			aTween.PlayReverse();
		}
	}
	
	public void stopTween(UITweener aTween, bool endLoop) {
		// With endLoop the tween keeps running but stops after its current cycle; otherwise it
		// halts at once and is rewound.
		if (endLoop) aTween.style = UITweener.Style.Once;
		else {
			aTween.enabled = false;
			aTween.ResetToBeginning();
		}
	}

	public Vector3 findWorldPoint(GameObject root, Vector3 localPos) {
		// Reuses the scene object named PositionObj as a scratch transform. It is placed at
		// localPos inside root and then unparented, which keeps its world position, so the
		// returned value is localPos expressed in world space. PositionObj is left there without a
		// parent.
		GameObject aTempObj = GameObject.Find("PositionObj");
		aTempObj.transform.SetParent(root.transform);
		aTempObj.transform.localPosition = localPos;
		aTempObj.transform.SetParent(null);
		return aTempObj.transform.position;
	}

	public void SetRankText(int score, UILabel rankText, UILabel superscriptText) {
		string scoreRank = CommonAPI.convertScoreToRank(score);
		// A one-character rank fills only the main label and clears the superscript. Otherwise the
		// first character goes to the main label and the second to the superscript, so a rank such
		// as "AB" shows A with B raised.
		if (scoreRank.Length == 1) {
			rankText.text = scoreRank;
			superscriptText.text = string.Empty;
		}
		else {
			rankText.text = scoreRank[0].ToString();
			superscriptText.text = scoreRank[1].ToString();
		}
	}
}
