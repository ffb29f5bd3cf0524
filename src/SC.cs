using System;
using System.Globalization;
using System.Text;

/// <summary>
/// Keeps the model's values encoded in memory: every *Encode field goes through here. A plain,
/// reversible encoding (base64 of the invariant text), so null and empty round-trip exactly.
/// </summary>
public static class SC {
	public static string FromString(string aValue) {
		if (aValue == null) {
			return null;
		}
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(aValue));
	}

	public static string ToString(string aEncoded) {
		if (aEncoded == null) {
			return null;
		}
		return Encoding.UTF8.GetString(Convert.FromBase64String(aEncoded));
	}

	public static string FromInt(int aValue) {
		return FromString(aValue.ToString(CultureInfo.InvariantCulture));
	}

	public static int ToInt(string aEncoded) {
		string aValue = ToString(aEncoded);
		return string.IsNullOrEmpty(aValue) ? 0 : int.Parse(aValue, CultureInfo.InvariantCulture);
	}

	public static string FromFloat(float aValue) {
		return FromString(aValue.ToString("R", CultureInfo.InvariantCulture));
	}

	public static float ToFloat(string aEncoded) {
		string aValue = ToString(aEncoded);
		return string.IsNullOrEmpty(aValue) ? 0f : float.Parse(aValue, CultureInfo.InvariantCulture);
	}

	public static string FromBool(bool aValue) {
		return FromString(aValue ? "1" : "0");
	}

	public static bool ToBool(string aEncoded) {
		return ToString(aEncoded) == "1";
	}
}
