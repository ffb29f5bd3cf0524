// Stand-in for NGUI's controls (UIWidgetContainer, UIButtonColor, UIButton, UIInput, UIPopupList,
// UIProgressBar, UISlider, UIGrid, UIDraggableCamera, UISpriteAnimation, UICamera), written for
// this project: they hold their state and run their onChange delegates. The host delivers the
// input messages (OnClick, OnPress, OnHover, OnDrag) itself.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour {
	// The first component of type T on this object, without adding one.
	internal T Find<T>() where T : Component { T[] c = GetComponents<T>(); return c.Length > 0 ? c[0] : null; }
}

public class UIButtonColor : UIWidgetContainer {
	public Color hover, pressed;
	public Color disabledColor = Color.grey;
	bool colorRead, buttonEnabled = true;
	Color startColor;

	// Until set, the default color is the widget's color.
	public Color defaultColor {
		get { if (!colorRead) { colorRead = true; UIWidget w = Find<UIWidget>(); startColor = w != null ? w.color : Color.white; } return startColor; }
		set { colorRead = true; startColor = value; }
	}
	public bool isEnabled {
		get { return enabled && buttonEnabled; }
		set { if (buttonEnabled == value) return; buttonEnabled = value; UpdateColor(true); }
	}
	// Puts the widget in the color (and a button's sprite) of its state.
	public void UpdateColor(bool instant) {
		UIWidget w = Find<UIWidget>();
		if (w != null) w.color = isEnabled ? defaultColor : disabledColor;
		OnState();
	}
	protected virtual void OnState() { }
}

public class UIButton : UIButtonColor {
	string normalName;
	public string hoverSprite, pressedSprite, disabledSprite;
	public string normalSprite { get { return normalName; } set { normalName = value; if (isEnabled) OnState(); } }
	protected override void OnState() {
		string s = isEnabled || string.IsNullOrEmpty(disabledSprite) ? normalName : disabledSprite;
		UISprite sprite = Find<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(s)) sprite.spriteName = s;
	}
}

public class UIInput : MonoBehaviour {
	UILabel ownLabel;
	// The field's label: the label on the field's own object when it has one, else the child
	// "Label", made when the scene gave none.
	public UILabel label {
		get { if (ownLabel == null) ownLabel = (GetComponents<UILabel>().Length > 0 ? (Component)this : transform.Find("Label")).GetComponent<UILabel>(); return ownLabel; }
		set { ownLabel = value; }
	}
	public string defaultText = string.Empty;
	public Color activeTextColor = Color.white;
	public bool isSelected;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string typed = string.Empty;

	public string value {
		get { return typed; }
		set { if (value == null) value = string.Empty; if (typed == value) return; typed = value; UpdateLabel(); EventDelegate.Execute(onChange); }
	}
	// The label shows the value, or the default text while empty and not selected.
	public void UpdateLabel() {
		if (typed.Length == 0 && !isSelected) label.text = defaultText;
		else { label.text = typed; label.color = activeTextColor; }
	}
}

public class UIPopupList : UIWidgetContainer {
	public List<string> items = new List<string>();
	public List<object> itemData = new List<object>();
	public bool separatePanel;
	// A popup list starts with the scene's font, as a label does.
	public Font trueTypeFont { get; set; } = new Font { name = "Font" };
	public List<EventDelegate> onChange = new List<EventDelegate>();
	// The list whose onChange delegates are running.
	public static UIPopupList current;
	string chosen;

	public string value { get { return chosen; } set { Set(value, true); } }
	public void AddItem(string text) { items.Add(text); itemData.Add(null); }
	public void Set(string value, bool notify = true) {
		if (chosen == value) return;
		chosen = value;
		if (!notify) return;
		UIPopupList old = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = old;
	}
	// Once set up, on its first frame, the list triggers the callbacks for the chosen entry.
	void Start() { if (!string.IsNullOrEmpty(chosen)) EventDelegate.Execute(onChange); }
}

public class UIProgressBar : UIWidgetContainer {
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float amount;
	public float value {
		get { return amount; }
		set { float v = Mathf.Clamp01(value); if (amount == v) return; amount = v; EventDelegate.Execute(onChange); }
	}
}

public class UISlider : UIProgressBar { }

public class UIGrid : UIWidgetContainer {
	public float cellWidth;

	// Active children in hierarchy order, in a row from the grid's origin rightwards.
	public void Reposition() {
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++) {
			list[i].localPosition = new Vector3(i * cellWidth, 0f, list[i].localPosition.z);
		}
	}
	public List<Transform> GetChildList() {
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) {
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}
	public Transform GetChild(int index) {
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}
}

public class UIDraggableCamera : MonoBehaviour {
	public float momentumAmount;
}

public class UISpriteAnimation : MonoBehaviour {
	public string namePrefix = string.Empty;
	// No atlas is loaded, so the frames are not listed: the first frame is shown by the prefix.
	public void ResetToBeginning() {
		UISprite[] s = GetComponents<UISprite>();
		if (s.Length > 0 && !string.IsNullOrEmpty(namePrefix)) s[0].spriteName = namePrefix;
	}
}

public class UICamera : MonoBehaviour {
	// -1 for a left click, -2 for a right click; the host sets it before each message.
	public static int currentTouchID = -1;
}
