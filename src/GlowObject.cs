using UnityEngine;

/// <summary>
/// Outline glow of a model: the glow pre-pass draws the renderers of highlighted objects in their
/// glow colour.
/// </summary>
public class GlowObject : MonoBehaviour {
	private Color glowColor = Color.white;
	private bool isHighlighted;

	public void setColor(Color aColor) {
		glowColor = aColor;
	}

	public void enableHighlight() {
		isHighlighted = true;
	}

	public void disableHighlight() {
		isHighlighted = false;
	}
}
