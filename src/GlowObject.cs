using UnityEngine;

/// <summary>
/// Outline glow of a model: the glow pre-pass draws the renderers of highlighted objects in their
/// glow colour. Nothing is drawn here, so the setters are placeholders for that render.
/// </summary>
public class GlowObject : MonoBehaviour {
	public void setColor(Color aColor) {
	}

	public void enableHighlight() {
	}

	public void disableHighlight() {
	}
}
