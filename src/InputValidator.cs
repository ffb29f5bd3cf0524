using UnityEngine;

/// <summary>
/// Checks the text of the UIInput on its object before a save: not blank, and none of the
/// characters the name inputs refuse.
/// </summary>
public class InputValidator : MonoBehaviour {
	private static readonly char[] FORBIDDEN_CHARS = { '\\', '[', ']', '(', ')', '"', '\'', '<', '>', '#', ',', ';', '|', '{', '}', '/', '+' };

	public bool InputValidationSave() {
		string aText = GetComponent<UIInput>().value.Trim();
		return aText.Length > 0 && aText.IndexOfAny(FORBIDDEN_CHARS) < 0;
	}
}
