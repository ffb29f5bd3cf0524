// The start: does the Unity player's part. It builds the scenes Scenes names, runs frames with the
// engine stand-in and turns typed lines into input. No game logic.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Runner {
	private readonly TextWriter output;

	public Runner(TextWriter aOutput) {
		output = aOutput;
	}

	// Starts a fresh run of the named scene with its data (PlayerPrefs, saves) in aDataDir.
	public void start(string aScene, string aDataDir) {
		EngineLoop.Reset();
		Steamworks.SteamUserStats.Reset();
		// The run's files go to its data folder, also those the game writes to a relative path.
		Directory.CreateDirectory(aDataDir);
		Directory.SetCurrentDirectory(aDataDir);
		Application.persistentDataPath = Directory.GetCurrentDirectory();
		Scenes.register();
		SceneManager.LoadScene(aScene);
		EngineLoop.Step();
	}

	// Runs one typed command; returns false on quit.
	public bool execute(string aLine) {
		string[] words = aLine.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) {
			return true;
		}
		string arg = words.Length > 1 ? words[1] : null;
		string rest = words.Length > 2 ? words[2] : null;
		switch (words[0]) {
		case "click":
			return deliver(arg, rest, -1, "OnClick", null);
		case "rclick":
			return deliver(arg, rest, -2, "OnClick", null);
		case "press":
			Input.SetMouseButton(0, true);
			return deliver(arg, null, -1, "OnPress", true);
		case "release":
			Input.SetMouseButton(0, false);
			return deliver(arg, null, -1, "OnPress", false);
		case "hover":
			deliver(arg, null, -1, "OnHover", true);
			return deliver(arg, null, -1, "OnTooltip", true);
		case "drag":
			string[] xy = (rest ?? "0 0").Split(' ');
			Vector3 mouse = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f);
			// The mouse axes are the move in pixels at the player's default sensitivity (0.1).
			Input.SetAxis("Mouse X", (mouse.x - Input.mousePosition.x) * 0.1f);
			Input.SetAxis("Mouse Y", (mouse.y - Input.mousePosition.y) * 0.1f);
			Input.mousePosition = mouse;
			return deliver(arg, null, -1, "OnDrag", null);
		case "wheel":
			Input.SetAxis("Mouse ScrollWheel", float.Parse(arg, CultureInfo.InvariantCulture));
			EngineLoop.Step();
			output.WriteLine("wheel " + arg);
			return true;
		case "send":
			// An onClick wired with an object parameter: "send PATH METHOD OBJECTPATH".
			string[] call = (rest ?? "").Split(' ');
			return deliver(arg, null, -1, call[0], call.Length > 1 ? find(call[1]) : null);
		case "key":
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
			EngineLoop.Step();
			output.WriteLine("key " + arg);
			return !Application.quitRequested;
		case "type":
			GameObject field = find(arg);
			if (field == null) {
				return true;
			}
			// A popup list takes the entry, a slider the number; any other field is a text input.
			if (field.GetComponents<UIPopupList>().Length > 0) {
				field.GetComponent<UIPopupList>().value = rest ?? "";
			} else if (field.GetComponents<UISlider>().Length > 0) {
				field.GetComponent<UISlider>().value = float.Parse(rest ?? "0", CultureInfo.InvariantCulture);
			} else if (field.GetComponents<UnityEngine.UI.Slider>().Length > 0) {
				field.GetComponent<UnityEngine.UI.Slider>().value = float.Parse(rest ?? "0", CultureInfo.InvariantCulture);
			} else {
				field.GetComponent<UIInput>().value = rest ?? "";
			}
			EngineLoop.Step();
			output.WriteLine("typed " + arg);
			return true;
		case "wait":
			EngineLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
			output.WriteLine("waited " + arg);
			return !Application.quitRequested;
		case "show":
			show(arg);
			return true;
		case "quit":
			return false;
		}
		output.WriteLine("unknown command: " + words[0]);
		return true;
	}

	// Finds an active object by name or path. The first part must exist; a deeper path the scene or
	// prefab would hold is made blank by Transform.Find.
	public GameObject find(string aPath) {
		GameObject obj = aPath == null ? null : GameObject.Find(aPath);
		if (obj == null && aPath != null && aPath.Contains("/")) {
			int cut = aPath.IndexOf('/');
			GameObject root = GameObject.Find(aPath.Substring(0, cut));
			// A child the code makes itself is not made blank: Find gives null while it is absent.
			Transform child = root != null ? root.transform.Find(aPath.Substring(cut + 1)) : null;
			if (child != null) {
				obj = child.gameObject;
			}
		}
		if (obj == null) {
			output.WriteLine("not found: " + aPath);
		}
		return obj;
	}

	private bool deliver(string aPath, string aScript, int aTouchId, string aMessage, object aArg) {
		GameObject obj = find(aPath);
		if (obj == null) {
			return true;
		}
		// A hidden widget takes no input.
		if (!obj.activeInHierarchy) {
			output.WriteLine("inactive: " + aPath);
			return true;
		}
		if (aScript != null) {
			Type type = typeof(GameV3).Assembly.GetType(aScript);
			if (type == null) {
				output.WriteLine("no script: " + aScript);
				return true;
			}
			if (obj.GetComponent(type) == null) {
				obj.AddComponent(type);
			}
		}
		UIButton button = obj.GetComponents<UIButton>().Length > 0 ? obj.GetComponent<UIButton>() : null;
		if (aMessage == "OnClick" && button != null && !button.isEnabled) {
			output.WriteLine("disabled: " + aPath);
			return true;
		}
		UICamera.currentTouchID = aTouchId;
		if (aArg == null) {
			obj.SendMessage(aMessage);
		} else {
			obj.SendMessage(aMessage, aArg);
		}
		UICamera.currentTouchID = -1;
		// A Unity UI button answers a left click with its onClick listeners.
		if (aMessage == "OnClick" && aTouchId == -1) {
			foreach (UnityEngine.UI.Button uiButton in obj.GetComponents<UnityEngine.UI.Button>()) {
				uiButton.onClick.Invoke();
			}
		}
		EngineLoop.Step();
		output.WriteLine(aMessage + " " + aPath);
		return !Application.quitRequested;
	}

	// Prints every active UILabel under aPath (all when none) as "path: text".
	public void show(string aPath) {
		List<GameObject> roots = new List<GameObject>();
		if (aPath != null) {
			// Only read: a path that is absent is not made.
			GameObject obj = GameObject.Find(aPath);
			if (obj == null) {
				output.WriteLine("not found: " + aPath);
				return;
			}
			roots.Add(obj);
		} else {
			roots.AddRange(EngineLoop.RootObjects());
		}
		foreach (GameObject root in roots) {
			foreach (UILabel label in root.GetComponentsInChildren<UILabel>()) {
				if (!string.IsNullOrEmpty(label.text)) {
					output.WriteLine(pathOf(label.transform) + ": " + label.text.Replace("\n", "\\n"));
				}
			}
			foreach (UnityEngine.UI.Text text in root.GetComponentsInChildren<UnityEngine.UI.Text>()) {
				if (!string.IsNullOrEmpty(text.text)) {
					output.WriteLine(pathOf(text.transform) + ": " + text.text.Replace("\n", "\\n"));
				}
			}
		}
	}

	public static string pathOf(Transform aTransform) {
		StringBuilder path = new StringBuilder(aTransform.name);
		for (Transform t = aTransform.parent; t != null; t = t.parent) {
			path.Insert(0, t.name + "/");
		}
		return path.ToString();
	}
}
