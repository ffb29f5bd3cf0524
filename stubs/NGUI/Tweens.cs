// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenColor,
// TweenRotation), written for this project: linear tweens over game time that call their finished
// callbacks. A tween added on demand does not run until it is played.
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Style { Once, Loop }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver { get; set; }
	public string callWhenFinished;
	float progress, waited;
	int sign = 1;
	bool played, started;

	public Direction direction { get { return sign < 0 ? Direction.Reverse : Direction.Forward; } }

	// A new tween goes from and to the object's current value (as NGUI's editor sets it), unless it
	// was already reset or played (an inactive object's tween wakes late). Until it is played it is
	// disabled, as a prefab's tween that does not play on start.
	void Awake() { if (!started) { started = true; OnInit(); } if (!played) enabled = false; }

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	void Play(bool forward) { started = true; sign = forward ? 1 : -1; played = true; enabled = true; }
	// Plays the other way from where it is; from the very start that is forward.
	public void Toggle() { Play(progress > 0f ? sign < 0 : true); }
	// Back to the start of the current direction, with the delay to wait again.
	public void ResetToBeginning() { started = true; waited = 0f; progress = sign < 0 ? 1f : 0f; OnUpdate(progress); }

	void Update() {
		if (!played) return;
		float dt = Time.deltaTime;
		if (waited < delay) { waited += dt; if (waited < delay) return; dt = waited - delay; }
		progress += (duration > 0f ? dt / duration : 1f) * sign;
		if (style == Style.Loop) {
			if (progress > 1f || progress < 0f) progress -= Mathf.FloorToInt(progress);
		}
		else if (sign > 0 ? progress >= 1f - 1e-4f : progress <= 1e-4f) {
			progress = sign > 0 ? 1f : 0f;
			OnUpdate(progress);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this);
			return;
		}
		OnUpdate(progress);
	}

	protected abstract void OnInit();
	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener {
	public Vector3 from, to;
	protected override void OnInit() { from = to = transform.localPosition; }
	protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnInit() { from = to = value; }
	protected override void OnUpdate(float f) { value = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener {
	public Vector3 from, to;
	protected override void OnInit() { from = to = transform.localEulerAngles; }
	protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

// Acts on the alpha of the object's widget or panel when it has one.
public class TweenAlpha : UITweener {
	public float from = 1f, to = 1f;
	float ownAlpha = 1f;
	public float value {
		get { UIRect[] r = GetComponents<UIRect>(); return r.Length > 0 ? r[0].alpha : ownAlpha; }
		set { ownAlpha = value; foreach (UIRect r in GetComponents<UIRect>()) r.alpha = value; }
	}
	protected override void OnInit() { from = to = value; }
	protected override void OnUpdate(float f) { value = Mathf.Lerp(from, to, f); }
}

// Acts on the color of the object's widgets.
public class TweenColor : UITweener {
	public Color from = Color.white, to = Color.white;
	protected override void OnInit() { UIWidget[] w = GetComponents<UIWidget>(); from = to = w.Length > 0 ? w[0].color : Color.white; }
	protected override void OnUpdate(float f) {
		Color c = new Color(Mathf.Lerp(from.r, to.r, f), Mathf.Lerp(from.g, to.g, f), Mathf.Lerp(from.b, to.b, f), Mathf.Lerp(from.a, to.a, f));
		foreach (UIWidget w in GetComponents<UIWidget>()) w.color = c;
	}
}
