// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UIBasicSprite, UISprite, UITexture,
// UIPanel, UIRoot, UIFont, UISpriteData), written for this project: they hold their state, anchor
// to a target's rectangle and size labels by a fixed-width glyph estimate. Nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
	[System.Serializable]
	public class AnchorPoint {
		public Transform target;
		public float relative;
		public int absolute;
		public AnchorPoint(float aRelative) { relative = aRelative; }
		public void Set(float aRelative, float aAbsolute) { relative = aRelative; absolute = Mathf.RoundToInt(aAbsolute); }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }
	public bool isFullyAnchored { get { return leftAnchor.target != null && rightAnchor.target != null && bottomAnchor.target != null && topAnchor.target != null; } }

	public void UpdateAnchors() { if (isFullyAnchored) OnAnchor(); }
	// Unity calls it every frame; anchors follow their targets.
	public void Update() { UpdateAnchors(); }
	protected virtual void OnAnchor() { }

	// The target's rectangle (left, bottom, right, top) in the parent space of this object: a widget's
	// own rectangle, a panel's clip region (the screen when it does not clip), else its position.
	protected float[] TargetEdges(Transform aTarget) {
		float x0 = 0f, y0 = 0f, x1 = 0f, y1 = 0f;
		UIWidget[] w = aTarget.GetComponents<UIWidget>();
		UIPanel[] p = aTarget.GetComponents<UIPanel>();
		if (w.Length > 0) {
			Vector2 o = w[0].pivotOffset;
			x0 = -o.x * w[0].width; y0 = -o.y * w[0].height; x1 = x0 + w[0].width; y1 = y0 + w[0].height;
		}
		else if (p.Length > 0) {
			Vector2 s = p[0].viewSize;
			x0 = p[0].baseClipRegion.x - s.x / 2f; x1 = x0 + s.x; y0 = p[0].baseClipRegion.y - s.y / 2f; y1 = y0 + s.y;
		}
		Vector3 a = ToParent(aTarget.TransformPoint(new Vector3(x0, y0, 0f)));
		Vector3 b = ToParent(aTarget.TransformPoint(new Vector3(x1, y1, 0f)));
		return new float[] { Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y) };
	}
	Vector3 ToParent(Vector3 aWorld) { return transform.parent != null ? transform.parent.InverseTransformPoint(aWorld) : aWorld; }
}

public class UIWidget : UIRect {
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public int depth;
	public Pivot pivot = Pivot.Center;
	public virtual Material material { get; set; }
	public virtual Texture mainTexture { get; set; }
	Color ownColor = Color.white;
	// Scene widgets the code never sizes (the logo designer's canvas boundary) need a size.
	int ownWidth = 100, ownHeight = 100;

	public Color color { get { return ownColor; } set { ownColor = value; } }
	public override float alpha { get { return ownColor.a; } set { ownColor.a = value; } }
	public virtual int width { get { return ownWidth; } set { ownWidth = value; } }
	public virtual int height { get { return ownHeight; } set { ownHeight = value; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }
	internal Vector2 pivotOffset {
		get {
			int i = (int)pivot;
			return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
		}
	}

	public void SetDimensions(int w, int h) { width = w; height = h; }

	public void SetAnchor(Transform t) {
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
		if (t == null) return;
		leftAnchor.relative = 0f; rightAnchor.relative = 1f; bottomAnchor.relative = 0f; topAnchor.relative = 1f;
		// Offsets keep the widget where it is now.
		float[] e = TargetEdges(t), m = OwnEdges();
		leftAnchor.absolute = Mathf.RoundToInt(m[0] - e[0]);
		bottomAnchor.absolute = Mathf.RoundToInt(m[1] - e[1]);
		rightAnchor.absolute = Mathf.RoundToInt(m[2] - e[2]);
		topAnchor.absolute = Mathf.RoundToInt(m[3] - e[3]);
		UpdateAnchors();
	}

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top) {
		Transform t = go != null ? go.transform : null;
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
		leftAnchor.Set(0f, left); bottomAnchor.Set(0f, bottom); rightAnchor.Set(1f, right); topAnchor.Set(1f, top);
		UpdateAnchors();
	}

	protected override void OnAnchor() {
		float l = Edge(leftAnchor, 0), r = Edge(rightAnchor, 2), b = Edge(bottomAnchor, 1), t = Edge(topAnchor, 3);
		width = Mathf.RoundToInt(r - l);
		height = Mathf.RoundToInt(t - b);
		Vector2 o = pivotOffset;
		transform.localPosition = new Vector3(l + o.x * (r - l), b + o.y * (t - b), transform.localPosition.z);
	}
	float Edge(AnchorPoint a, int lo) {
		float[] e = TargetEdges(a.target);
		float from = e[lo % 2], to = e[lo % 2 + 2];
		return from + (to - from) * a.relative + a.absolute;
	}
	float[] OwnEdges() {
		Vector2 o = pivotOffset;
		Vector3 p = transform.localPosition;
		float l = p.x - o.x * width, b = p.y - o.y * height;
		return new float[] { l, b, l + width, b + height };
	}

	public Bounds CalculateBounds(Transform relativeParent) {
		float[] m = OwnEdges();
		Vector3 min = Vector3.zero, max = Vector3.zero;
		for (int i = 0; i < 4; i++) {
			Vector3 local = new Vector3(i < 2 ? m[0] : m[2], i % 2 == 0 ? m[1] : m[3], 0f) - transform.localPosition;
			Vector3 world = transform.TransformPoint(local);
			Vector3 c = relativeParent != null ? relativeParent.InverseTransformPoint(world) : world;
			min = i == 0 ? c : new Vector3(Mathf.Min(min.x, c.x), Mathf.Min(min.y, c.y), Mathf.Min(min.z, c.z));
			max = i == 0 ? c : new Vector3(Mathf.Max(max.x, c.x), Mathf.Max(max.y, c.y), Mathf.Max(max.z, c.z));
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}

public class UILabel : UIWidget {
	public enum Modifier { None, ToUppercase }

	public string text = string.Empty;
	public Color effectColor = Color.black;
	public Color gradientTop = Color.white;
	public Color gradientBottom;
	// Labels size to their text by it, and most are never given one (the credits stack by height).
	public int fontSize = 16;
	public int spacingX;
	public Modifier modifier = Modifier.None;
	// A label starts with the scene's bitmap font; a true type font given replaces it.
	UIFont bitmap = new UIFont();
	Font trueType;
	public UIFont bitmapFont { get { return bitmap; } set { bitmap = value; if (value != null) trueType = null; } }
	public Font trueTypeFont { get { return trueType; } set { trueType = value; if (value != null) bitmap = null; } }

	static readonly Regex sMarkup = new Regex(@"\[(?:[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8}|-|/?[a-z]+(?:=[^\]]*)?)\]");

	// A label sizes itself to its text (glyphs half the font size wide, lines the font size high);
	// a fully anchored label keeps its anchored width and wraps the text to it.
	public override int width { get { return Printed(true, base.width); } set { base.width = value; } }
	public override int height { get { return Printed(false, base.height); } set { base.height = value; } }
	// A popup list's onChange delegate: the label shows the list's selection.
	public void SetCurrentSelection() { if (UIPopupList.current != null) text = UIPopupList.current.value; }

	int Printed(bool aWidth, int aDefault) {
		if (string.IsNullOrEmpty(text)) return aDefault;
		float glyph = fontSize * 0.5f + spacingX;
		bool wrap = isFullyAnchored;
		if (wrap && aWidth) return aDefault;
		int perLine = wrap ? Mathf.Max(1, Mathf.FloorToInt(base.width / Mathf.Max(1f, glyph))) : int.MaxValue;
		int lines = 0, widest = 0;
		foreach (string line in sMarkup.Replace(text, string.Empty).Split('\n')) {
			lines += wrap ? Mathf.Max(1, Mathf.CeilToInt(line.Length / (float)perLine)) : 1;
			widest = Mathf.Max(widest, line.Length);
		}
		return aWidth ? Mathf.CeilToInt(widest * glyph) : lines * fontSize;
	}
}

public abstract class UIBasicSprite : UIWidget {
	float filled = 1f;
	public float fillAmount { get { return filled; } set { filled = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite {
	public string spriteName;
	// No atlas is loaded: the sprite's data is its name at the widget's current size.
	public UISpriteData GetAtlasSprite() {
		if (string.IsNullOrEmpty(spriteName)) return null;
		UISpriteData d = new UISpriteData();
		d.width = width; d.height = height;
		return d;
	}
}

public class UISpriteData {
	public int width;
	public int height;
}

public class UITexture : UIBasicSprite { }

public class UIPanel : UIRect {
	public int depth;
	public string sortingLayerName;
	public bool useSortingOrder;
	public Vector4 baseClipRegion;
	float panelAlpha = 1f;
	public override float alpha { get { return panelAlpha; } set { panelAlpha = Mathf.Clamp01(value); } }
	public float height { get { return viewSize.y; } }
	// The clip region's size, or the screen's when the panel does not clip.
	internal Vector2 viewSize { get { return baseClipRegion.z > 0f ? new Vector2(baseClipRegion.z, baseClipRegion.w) : new Vector2(Screen.width, Screen.height); } }
}

public class UIRoot : MonoBehaviour {
	// The game's design height (the scene's UIRoot).
	public int activeHeight = 1080;
}

// A bitmap font asset; only its name is read.
public class UIFont : Object {
	public UIFont() { name = "Font"; }
}
