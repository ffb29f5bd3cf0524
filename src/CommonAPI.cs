/*
 * A static toolbox shared by the game's scripts. It covers logging, lookup of the scene's game
 * data, screen scaling, parsing with invariant culture, uniform and weighted random picks, number
 * and rank formatting, and mapping config strings to enums and colors. It also converts lists,
 * dictionaries and hashtables to and from '@'-separated text, wraps PlayerPrefs, swaps label fonts
 * for the current language, encrypts save strings, and resets the directional light. The class
 * holds no fields, so shared state lives only in the scene, PlayerPrefs, Unity's random generator
 * and Constants.LANGUAGE. Helpers build on each other: the parsers call parseInt and parseFloat,
 * the list pickers use getRandomIntList, the color helpers use hexToColor, and ReplaceAllFonts
 * relies on GetLanguageFontPath.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Linq;
using UnityEngine.SceneManagement;
using System.Globalization;
using System.Text.RegularExpressions;

public static class CommonAPI {

    #region Print & Debug
    public static void debug(string aLog) {
        Debug.Log (aLog);
    }

    /// <summary>
    /// A null message is dropped rather than logged as an empty error. The optional context object
    /// lets the Unity console highlight the object that caused the error when the entry is clicked.
    /// </summary>
    public static void debugError(object objectToDisplay, UnityEngine.Object context=null) {
        if (objectToDisplay != null) {
            Debug.LogError (objectToDisplay, context);
        }
    }
    #endregion

    #region Game
    /// <summary>
    /// GameObject.Find searches the scene by name on every call, so callers in hot loops pay for a
    /// search each time. A missing "Game" object or a missing GameV3 component raises
    /// NullReferenceException. convertDayPhaseToString depends on this lookup for its localized
    /// text.
    /// </summary>
    public static GameDataV3 getGameDataV3() {
        GameV3 game = GameObject.Find("Game").GetComponent<GameV3>();
		GameDataV3 gameData = game.getGameData();
		return gameData;
	}

    /// <summary>
    /// Each queued action past the first removes 10% with no clamp. Counts 1, 3 and 11 give 1.0,
    /// 0.8 and 0.0. A count of 12 gives -0.1, and a count of 0 gives 1.1, so callers must keep the
    /// count in range.
    /// </summary>
    public static float calculateFuelDiscount(int queueActionCount) {
        float discount = 1f - (queueActionCount - 1) * 0.1f;
        return discount;
    }
    #endregion

    #region Screen
    /// <summary>
    /// 0.5625 is 9/16, so the result is the screen's aspect ratio relative to 16:9. At 2560x1080
    /// the ratio is about 2.370, times 0.5625, giving about 1.333. At 1280x1024 the result is 1.25
    /// * 0.5625 = 0.703. Only an exact 16:9 float skips the formula, and it would give 1 anyway.
    /// </summary>
    public static float getScaleResolution() {
        float ratio = (float)Screen.width / (float)Screen.height;
        if (ratio != 1.7777778f) {
            return (float)Screen.width / (float)Screen.height * 0.5625f;
        }
        return 1f;
    }

    public static float getTargetPositionScaling() {
        // 110 units at a width of 1920 scale linearly with the width. A width of 1280 gives about
        // 73.3 and 3840 gives 220. The float divisor keeps the int width from being truncated.
        float scaling = Screen.width / 1920f * 110f;
        return scaling;
    }

    // Unique resolutions with a width of at least 1280
    public static List<Resolution> getResolutionList() {
        Resolution[] resolutions = Screen.resolutions;
        List<Resolution> resolutionList = new List<Resolution>();
        // The "WxH" key holds back the same size when it appears again with another refresh rate.
        // The first entry seen is kept, along with its refresh rate.
        List<string> addedKeys = new List<string>();
        foreach (Resolution resolution in resolutions) {
            string key = resolution.width + "x" + resolution.height;
            if (!addedKeys.Contains(key) && resolution.width >= 1280) {
                resolutionList.Add(resolution);
                addedKeys.Add(key);
            }
        }
        return resolutionList;
    }
    #endregion

    #region Strings
    /// <summary>
    /// Invariant culture makes saved strings parse the same on every system locale. Bad text throws
    /// FormatException, and values out of int range throw OverflowException.
    /// </summary>
    public static int parseInt(string aText) {
        return int.Parse(aText, NumberFormatInfo.InvariantInfo);
    }

    /// <summary>
    /// With invariant culture the decimal point is '.', so "1.5" parses as 1.5 even on locales that
    /// write a comma. Surrounding whitespace is accepted.
    /// </summary>
    public static float parseFloat(string aText) {
        return float.Parse(aText, NumberFormatInfo.InvariantInfo);
    }

    /// <summary>
    /// Invariant casing avoids locale-specific letter mappings, such as Turkish dotted and dotless
    /// i, which would keep keys like "HIGH" from matching in the switch statements below.
    /// </summary>
    public static string toUpper(string aText) {
        return aText.ToUpper(CultureInfo.InvariantCulture);
    }
    
    public static string toLower(string aText) {
        return aText.ToLower(CultureInfo.InvariantCulture);
    }

    // convert x.xxx, y.yyy to Vector2(x.xxx, y.yyy)
    public static Vector2 convertStringToVector2(string aVectorString, char aToken){
        // With fewer than two parts the result stays Vector2.zero, and parts after the second are
        // ignored. For example, "1.5,2" split on ',' gives (1.5, 2). A token that is not a number
        // throws from parseFloat.
        Vector2 vector2 = new Vector2();
        string[] vectorKeys = aVectorString.Split(aToken);
        if (vectorKeys.Length > 1) {
            vector2 = new Vector2(parseFloat(vectorKeys[0]), parseFloat(vectorKeys[1]));
        }
        return vector2;
    }

    // convert x.xxx, y.yyy, z.zzz to Vector3(x.xxx, y.yyý, z.zzz)
    public static Vector3 convertStringTovector3(string aString, char aToken) {
        // With fewer than three parts the result stays Vector3.zero, and any extra parts are
        // ignored. Each component goes through the invariant parseFloat.
        Vector3 vector = new Vector3();
        string[] vectorKeys = aString.Split(aToken);
        if (vectorKeys.Length > 2) {
            vector = new Vector3(parseFloat(vectorKeys[0]), parseFloat(vectorKeys[1]), parseFloat(vectorKeys[2]));
        }
        return vector;
    }
    #endregion

    #region Numbers

    /// <summary>
    /// A chance at or below 0 is decided false, and at or above 1 decided true, without drawing a
    /// number. A non-empty showDebug text turns on a log line that carries the draw.
    /// </summary>
    public static bool randomizeChance(float chance, string showDebug="") {
        if (chance <= 0) {
            if (showDebug != string.Empty) {
                debug (showDebug+ " randomizeChance "+ chance+ " default FALSE");
            }
            return false;
        } else if (chance >= 1) {
            if (showDebug != string.Empty) {
                debug (showDebug+ " randomizeChance "+ chance+ " default TRUE");
            }
            return true;
        } else {
            // Unity's float Range includes both ends. A draw equal to the chance counts as
            // success, so 0.25 succeeds for draws up to and including 0.25, and a draw of 0.3
            // fails.
            float rand = UnityEngine.Random.Range (0f, 1f);
            if (rand > chance) {
                if (showDebug != string.Empty) {
                    debug (showDebug+ " randomizeChance "+rand+">"+ chance+ " FALSE");
                }
                return false;
            } else {
                if (showDebug != string.Empty) {
                    debug (showDebug+ " randomizeChance "+rand+"<"+ chance+ " TRUE");
                }
                return true;
            }
        }
    }

    // Shuffle the contents of a list
    public static List<int> shuffleIntList(List<int> toShuffle, int selectCount) {
        // Picks selectCount distinct positions in random order and copies those values into a new
        // list, leaving the input unchanged. With selectCount at or above the list size this is a
        // full shuffle; with a smaller count it is a random subset.
        List<int> indexList = getRandomIntList (toShuffle.Count, selectCount);
        List<int> newList = new List<int>();
        foreach (int index in indexList) {
            newList.Add (toShuffle[index]);
        }

        return newList;
    }

    // Select random items in a list
    public static List<int> selectRandomIntList(List<int> intList, int selectCount) {
        List<int> selectedList = new List<int>();
        // Works the same way as shuffleIntList: distinct positions come from getRandomIntList, and
        // their values are copied in draw order.
        List<int> randList = getRandomIntList (intList.Count, selectCount);
        foreach (int index in randList) {
            selectedList.Add (intList[index]);
        }
        return selectedList;
    }

    // Choose a random number between 0 and count
    public static int chooseRandomIndex(int listCount) {
        // Unity's int Range leaves out the upper bound, so the result is 0 to listCount - 1. A
        // listCount of 0 gives 0, which is not a valid index, so callers must check the list is
        // not empty.
        return UnityEngine.Random.Range (0, listCount);
    }

    /// <summary>
    /// This is a draw without replacement. It builds the pool 0..listCount-1 and removes one random
    /// entry per pick. For example, listCount 5 and selectCount 3 can give [3, 0, 4]. A selectCount
    /// of zero or less gives an empty list. Each RemoveAt shifts the pool, so the cost grows with
    /// the square of the list size.
    /// </summary>
    public static List<int> getRandomIntList(int listCount, int selectCount) {
        List<int> numList = new List<int>();
        List<int> possInt = new List<int>();
		// Clamping keeps the loop from asking for more picks than there are indices.
		selectCount = Math.Min (listCount, selectCount);
		for (int i = 0; i < listCount; ++i) {
            possInt.Add (i);
        }
        while (possInt.Count > 0 && selectCount > 0) {
            int randIndex = UnityEngine.Random.Range (0, possInt.Count);
            numList.Add (possInt[randIndex]);
            possInt.RemoveAt (randIndex);
            selectCount--;
        }
        return numList;
    }

    // Choose a random int based on weights in a list, return the index
    public static int getIntWeightedRandomIndex(List<int> weightList) {
        string debug = string.Empty;
        foreach (int weight in weightList) {
            debug += weight.ToString () + " ";
        }
        debug += "\n";
		int weightSum = weightList.Sum();

		if (weightSum > 0) {
			// The int Range leaves out weightSum, so draws run from 0 to weightSum - 1. Each index
			// is then hit by exactly as many draw values as its weight.
			int weight = (int)(UnityEngine.Random.Range (0, weightSum));
			debug += weight + "\n";

			int currIndex = 0;
			foreach (int listWeight in weightList) {
				// Zero and negative weights are never subtracted, so they cannot end the loop, and
				// a zero weight is never picked.
				if (listWeight > 0) {
					weight -= listWeight;

					if (weight < 0) {
						break;
					}
				}
				++currIndex;
			}
			debug += currIndex + "\n";
			return currIndex;
		} else {
			return -1;
		}
    }

    // Choose a random number based on weights in a list, return the index
    public static int getWeightedRandomIndex(List<float> weightList) {
        string debug = string.Empty;
        foreach (int weight in weightList) {
            debug += weight.ToString () + " ";
        }
        debug += "\n";
        float weightSum = weightList.Sum();
		if (weightSum > 0) {
			float weight = UnityEngine.Random.Range (0f, weightSum);
			debug += weight + "\n";

			int currIndex = 0;
			foreach (float listWeight in weightList) {
				if (listWeight > 0) {
					weight -= listWeight;
					if (weight < 0) {
						break;
					}
				}
				++currIndex;
			}
			debug += currIndex + "\n";
			return currIndex;
		} else {
			return -1;
		}
    }

    /// <summary>
    /// Picks up to selectNum distinct indices by repeating the roulette draw and rejecting repeats.
    /// The count is capped at the number of positive weights. The sum is recomputed each pass but
    /// never changes, so a dominant weight can take many retries before a rarer index appears.
    /// Indices come back in draw order.
    /// </summary>
    public static List<int> getWeightedRandomIndexList(List<float> weightList, int selectNum) {
        List<int> selectedIndices = new List<int>();
        selectNum = Math.Min (selectNum, weightList.Count (w => w > 0));
        while (selectNum > 0 && weightList.Count > 0) {
			float weightSum = weightList.Sum ();
			if (weightSum > 0) {
				float weight = UnityEngine.Random.Range (0f, weightSum);

				int currIndex = 0;
				foreach (float listWeight in weightList) {
					// Unlike getIntWeightedRandomIndex, every weight is subtracted here, including
					// zero and negative ones.
					weight -= listWeight;
					if (weight < 0) {
						break;
					}
					++currIndex;
				}
				// Indices already chosen are not added again and do not use up a pick. This
				// rejection is what keeps the results distinct.
				if (!selectedIndices.Contains (currIndex)) {
					selectedIndices.Add (currIndex);
					--selectNum;
				}
			}
        }
        return selectedIndices;
    }

    /// <summary>
    /// This int overload subtracts every weight, not just positive ones. With non-negative weights
    /// a zero entry still cannot be picked, because subtracting zero never pushes the draw below
    /// zero. For weights [2, 0, 1] and a draw of 2: 2 - 2 = 0, then 0 - 0 = 0, then 0 - 1 &lt; 0,
    /// so the result is index 2.
    /// </summary>
    public static int getWeightedRandomIndex(List<int> weightList) {
		string debug = string.Empty;
		foreach (int weight in weightList) {
			debug += weight.ToString () + " ";
		}
		debug += "\n";
        int weightSum = weightList.Sum();
        if (weightSum > 0) {
			int weight = (int)(UnityEngine.Random.Range (0, weightSum));
			debug += weight + "\n";

			int currIndex = 0;
			foreach (int listWeight in weightList) {
				weight -= listWeight;
				if (weight < 0) {
					break;
				}
				++currIndex;
			}
			debug += currIndex + "\n";
			return currIndex;
		} else {
			return -1;
		}
    }

    /// <summary>
    /// This int version draws distinct indices by rejection. For weights [1, 1, 8] and selectNum 2,
    /// index 2 wins most draws. Draws repeat until index 0 or index 1 comes up and fills the second
    /// pick.
    /// </summary>
    public static List<int> getWeightedRandomIndexList(List<int> weightList, int selectNum) {
        List<int> selectedIndices = new List<int>();
        selectNum = Math.Min (selectNum, weightList.Count (w => w > 0));
        while (selectNum > 0 && weightList.Count > 0) {
			int weightSum = weightList.Sum ();
			if (weightSum > 0) {
				// The exclusive upper bound keeps draws in 0..weightSum-1. With non-negative
				// weights, the loop therefore breaks before running past the last entry.
				int weight = (int)(UnityEngine.Random.Range (0, weightSum));

				int currIndex = 0;
				foreach (int listWeight in weightList) {
					weight -= listWeight;
					if (weight < 0) {
						break;
					}
					++currIndex;
				}
				if (!selectedIndices.Contains (currIndex)) {
					selectedIndices.Add (currIndex);
					--selectNum;
				}
			}
        }
        return selectedIndices;
    }

	// Generate random number of encounters per planet
	public static int getPlanetEncounterNum(string aLength) {
		int encNum = 0;
		switch (aLength) {
		case "LONG":
			encNum = 6;
			break;
		case "MEDIUM":
			encNum = UnityEngine.Random.Range (4, 6);
			break;
		default:
			encNum = UnityEngine.Random.Range (2, 4);
			break;
		}

		return encNum;
	}

	// Divide a float randomly into n parts
	public static List<float> divideFloat(float total, int divisionCount, int numZero){
		List<float> divList = new List<float> ();
		int nonZeroCount = divisionCount - numZero;
		// The floor is capped at total / nonZeroCount, so taking it out of every non-zero part
		// cannot drive the total below zero.
		float randFloat = UnityEngine.Random.Range (0f, total / nonZeroCount);
		total -= randFloat * nonZeroCount;

		for (int i = 0; i < nonZeroCount; i++) {
			float randDiv = UnityEngine.Random.Range (0f, total);
			divList.Add (randFloat + randDiv);
			total -= randDiv;
        }
        for (int i = 0; i < numZero; i++) {
            divList.Add (0);
        }

        // Earlier slices tend to be larger and the zeros are added last. The shuffle keeps big
        // parts and zeros out of fixed positions.
        List<int> randOrder = getRandomIntList (divisionCount, divisionCount);
        List<float> shuffledList = new List<float> ();
        foreach(int i in randOrder) {
            shuffledList.Add (divList [i]);
        }

        return shuffledList;
    }
    #endregion

    #region  Modifiers
    /// <summary>
    /// "N" uses the invariant culture's comma grouping and two decimals, so 1234.5 becomes
    /// "1,234.50". Zero returns "0" instead of "0.00".
    /// </summary>
    public static string formatNumber(float aNumber){
		if (aNumber == 0) {
			return "0";
		}
		return aNumber.ToString ("N", CultureInfo.InvariantCulture);
	}	

	/// <summary>
	/// "N0" groups thousands with commas and shows no decimals, so 1234567 becomes "1,234,567".
	/// </summary>
	public static string formatNumber(int aNumber){
		if (aNumber == 0) {
			return "0";
		}
		return aNumber.ToString ("N0", CultureInfo.InvariantCulture);
	}

	// 0.xyzw to xy.zw
	public static float convertRatioToPercent2DP(float aRatio){
		// Scales the ratio to basis points, rounds to an int, then divides by 100 to keep two
		// decimals. For example, 0.123456 becomes 1234.56, then 1235, then 12.35. Convert.ToInt32
		// rounds exact halves to the even neighbour, and throws OverflowException for ratios
		// beyond int range.
		float roundedNum = Convert.ToInt32((aRatio*10000))/100f;
		return roundedNum;
	}

	/// <summary>
	/// Returns [min, max] with both at least 1. A base of 10 with variance 0.2 gives [8, 12]. A
	/// variance above 1 makes the raw minimum negative, which is then raised to 1. A variance of
	/// zero or less gives [base, base], each raised to at least 1.
	/// </summary>
	public static List<int> getDmgRangeFromVariance(int baseDmg, float variance) {
		List<int> finalRange = new List<int>();
		if (variance > 0) {
			int minDmg = Mathf.RoundToInt( baseDmg*(1-variance));
			int maxDmg = Mathf.RoundToInt( baseDmg*(1+variance));

			finalRange.Add(Mathf.Max (1, minDmg));
			finalRange.Add(Mathf.Max (1, maxDmg));
		} else {
			finalRange.Add(Mathf.Max (1, baseDmg));
			finalRange.Add(Mathf.Max (1, baseDmg));
		}
		return finalRange;
	}

	/// <summary>
    /// Clamp the float
    /// </summary>
    /// <param name="num">float</param>
    /// <param name="min">minimum</param>
    /// <param name="max">max</param>
    /// <returns>float</returns>
	public static float clampFloat(float num, float min, float max) {
		// The upper bound is applied first, so when min is greater than max the result is min. For
		// example, clampFloat(5, 3, 1) gives 1, then 3.
		num = Mathf.Min(max, num);
		num = Mathf.Max(min, num);
		return num;
	}

    /// <summary>
    /// The strict comparison keeps the first index among equal minimums. An empty list gives -1,
    /// and so do NaN values and values equal to float.MaxValue, because none of them compares below
    /// the starting value.
    /// </summary>
    public static int getLowestIndex(List<float> valueList) {
        float minValue = float.MaxValue;
        int minIndex = -1;
        int currIndex = 0;
        foreach (float value in valueList) {
            if (value < minValue) {
                minValue = value;
                minIndex = currIndex;
            }
            ++currIndex;
        }
        return minIndex;
    }

    public static int getIntListTotal(List<int> aList) {
        // Enumerable.Sum on ints uses checked arithmetic, so a total beyond int range throws
        // OverflowException instead of wrapping.
        return aList.Sum();
    }

    /// <summary>
    /// Each decimal digit indexes its own place table. For 1994: thousands[1] is "M", hundreds[9]
    /// is "CM", tens[9] is "XC" and ones[4] is "IV", giving "MCMXCIV". Input must be 0 to 3999: 0
    /// gives an empty string, while larger or negative values index outside the tables and throw.
    /// </summary>
    public static string convertIntToRoman(int num) {
        string[] thousands = { "", "M", "MM", "MMM" };
        string[] hundreds = { "", "C", "CC", "CCC", "CD", "D", "DC", "DCC", "DCCC", "CM" };
        string[] tens = { "", "X", "XX", "XXX", "XL", "L", "LX", "LXX", "LXXX", "XC" };
        string[] ones = { "", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX" };

        string roman = "";
        roman += thousands[num / 1000 % 10];
        roman += hundreds[num / 100 % 10];
        roman += tens[num / 10 % 10];
        roman += ones[num % 10];
        return roman;
    }

    public static int calculateDimensionByRatio(int origDim, int scaledRefDim, int origRefDim) {
        // Scales origDim by the same factor that turned origRefDim into scaledRefDim. With a
        // reference of 1920 scaled to 1280, an origDim of 300 becomes 200. The float casts keep
        // the ratio from being truncated by integer division.
        int result = Mathf.RoundToInt( (float)scaledRefDim / (float)origRefDim * (float)origDim );
        return result;
    }
    #endregion

    #region Encoding
    public static string colorToHex(Color32 color){
        // Writes uppercase RRGGBB and drops alpha, so a Color32 of (255, 128, 0) becomes "FF8000".
        // hexToColor reads it back with alpha 255.
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }

    public static Color hexToColor(string hex){
        // Replace removes "0x" and "#" anywhere in the text, not only at the start.
        hex = hex.Replace("0x", "");
        hex = hex.Replace("#", "");
        byte a = 255;
        // The first six digits are needed: shorter input throws from Substring, and non-hex
        // characters throw FormatException. Alpha is read only when exactly eight digits remain,
        // and lengths of 7 or more than 8 ignore the extra characters. The Color32 is returned as
        // a Color with components from 0 to 1.
        byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
        if (hex.Length == 8){
            a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
        }
        return new Color32(r,g,b,a);
    }

    /// <summary>
    /// Swaps named color tags for label markup: an opening [c] plus a hex color tag, closed by
    /// [colorEnd]. The quality tags use the same hex strings as getIngredientQualityColor. The
    /// plain green, red and yellow tags match the strings that getStatColor returns.
    /// </summary>
    public static string replaceTextEncoding(string aText) {
        aText = aText.Replace ("[colorRed]", "[c][FF4842]");
        aText = aText.Replace ("[colorBlue]", "[c][1FC0C6]");
        aText = aText.Replace ("[colorGreen]", "[c][56AE59]");
        aText = aText.Replace ("[colorYellow]", "[c][FFD84A]");
        aText = aText.Replace ("[colorOrange]", "[c][FA9532]");

        aText = aText.Replace ("[colorMalice]", "[c][3E7EBA]");
        aText = aText.Replace ("[colorPride]", "[c][ED1C24]");
        aText = aText.Replace ("[colorGreed]", "[c][EDC01A]");
        aText = aText.Replace ("[colorApathy]", "[c][78C043]");

        aText = aText.Replace ("[colorHigh]", "[c][F59231]");
        aText = aText.Replace ("[colorMid]", "[c][2ECBF7]");
        aText = aText.Replace ("[colorLow]", "[c][4DCF5A]");

        aText = aText.Replace ("[colorEnd]", "[-][/c]");
        return aText;
    }
    #endregion

    // Convert to enum types
    #region Enums
    public static LanguageType convertStringToLanguageType(string langString) {
        // Matching is exact and case-sensitive, and text with no match gives kLanguageTypeBlank.
        // The Polish key starts with an uppercase "K", so input must spell it that way too.
        LanguageType langType = LanguageType.kLanguageTypeBlank;
        switch (langString) {
        case "kLanguageTypeEnglish":
            langType = LanguageType.kLanguageTypeEnglish;
            break;
        case "kLanguageTypeJap":
            langType = LanguageType.kLanguageTypeJap;
            break;
        case "kLanguageTypeSimChinese":
            langType = LanguageType.kLanguageTypeSimChinese;
            break;
        case "kLanguageTypeTradChinese":
            langType = LanguageType.kLanguageTypeTradChinese;
            break;
        case "kLanguageTypeArabic":
            langType = LanguageType.kLanguageTypeArabic;
            break;
        case "kLanguageTypeThai":
            langType = LanguageType.kLanguageTypeThai;
            break;
        case "kLanguageTypeBahasa":
            langType = LanguageType.kLanguageTypeBahasa;
            break;
        case "kLanguageTypeGermany":
            langType = LanguageType.kLanguageTypeGermany;
            break;
        case "kLanguageTypeRussia":
            langType = LanguageType.kLanguageTypeRussia;
            break;
        case "kLanguageTypeFrench":
            langType = LanguageType.kLanguageTypeFrench;
            break;
        case "kLanguageTypeItalian":
            langType = LanguageType.kLanguageTypeItalian;
            break;
        case "kLanguageTypeSpanish":
            langType = LanguageType.kLanguageTypeSpanish;
            break;
        case "KLanguageTypePolish":
            langType = LanguageType.KLanguageTypePolish;
            break;
        }
        return langType;
    }

    /// <summary>
    /// Only the four uppercase stat keys map to display text; anything else gives an empty string.
    /// </summary>
    public static string convertStatStringToDisplayString(string aStat) {
        string displayString = string.Empty;
        switch (aStat) {
        case "MALICE":
            displayString = "Malice";
            break;
        case "PRIDE":
            displayString = "Pride";
            break;
        case "GREED":
            displayString = "Greed";
            break;
        case "APATHY":
            displayString = "Apathy";
            break;
        }
        return displayString;
    }

    /// <summary>
    /// Only the four uppercase phase keys match; anything else gives DayPhase.None.
    /// </summary>
    public static DayPhase convertStringToDayPhase(string aString) {
        DayPhase aPhase = DayPhase.None;
        switch (aString) {
        case "BREAKFAST":
            aPhase = DayPhase.Breakfast;
            break;
        case "LUNCH":
            aPhase = DayPhase.Lunch;
            break;
        case "DINNER":
            aPhase = DayPhase.Dinner;
            break;
        case "PREP":
            aPhase = DayPhase.Prep;
            break;
        }
        return aPhase;
    }

    /// <summary>
    /// Breakfast returns fixed text with no lookup. Lunch, Dinner and Prep fetch localized text
    /// through getGameDataV3, so they need the "Game" object to exist in the scene. None gives an
    /// empty string.
    /// </summary>
    public static string convertDayPhaseToString(DayPhase aPhase) {
		string phaseText = string.Empty;
		switch (aPhase) {
		case DayPhase.Breakfast:
			phaseText = "Breakfast";
			break;
		case DayPhase.Lunch:
			phaseText = getGameDataV3 ().getTextByRefId ("phaseLunch");
			break;
		case DayPhase.Dinner:
			phaseText = getGameDataV3 ().getTextByRefId ("phaseDinner");
			break;
		case DayPhase.Prep:
			phaseText = getGameDataV3 ().getTextByRefId ("phasePrep");
			break;
		}
		return phaseText;
	}
    
	public static IngredientQuality convertStringToIngredientQuality(string aQualityString){
		IngredientQuality quality = IngredientQuality.None;
		// Uppercasing first lets "high", "High" and "HIGH" all match; a null input throws from
		// toUpper.
		switch (toUpper (aQualityString)) {
		case "HIGH":
			quality = IngredientQuality.High;
			break;
		case "MID":
			quality = IngredientQuality.Mid;
			break;
		case "LOW":
			quality = IngredientQuality.Low;
			break;
		}
		return quality;
	}

	/// <summary>
	/// Returns a text reference id for localization lookup. None and any unmatched value give
	/// "none".
	/// </summary>
	public static string getIngredientQualityTextRefId(IngredientQuality aQuality){
		string refId = "none";
		switch (aQuality) {
		case IngredientQuality.High:
            refId = "qualityHigh";
            break;
		case IngredientQuality.Mid:
			refId = "qualityMid";
			break;
		case IngredientQuality.Low:
			refId = "qualityLow";
			break;
		}
		return refId;
	}
	 
    // Quality color
	public static Color getIngredientQualityColor(IngredientQuality aQuality){
		// None and any unmatched value stay white. The three hex strings match the quality tags in
		// replaceTextEncoding, so coloured text and icons agree.
		Color color = Color.white;
		switch (aQuality) {
		case IngredientQuality.High:
			color = hexToColor ("F59231");
			break;
		case IngredientQuality.Mid:
			color = hexToColor ("2ECBF7");
			break;
		case IngredientQuality.Low:
			color = hexToColor ("4DCF5A");
			break;
		}
		return color;
	}

	public static List<IngredientQuality> convertStringToIngredientQualityList(string aQualityList) {
		List<IngredientQuality> qualityList = new List<IngredientQuality>();
		IngredientQuality quality = IngredientQuality.None;
		string[] qualityKeys = aQualityList.Split('@');
		foreach (string qualityKey in qualityKeys) {
			switch (qualityKey) {
			case "High":
			case "HIGH":
				qualityList.Add(IngredientQuality.High);
				break;
			case "Mid":
			case "MID":
				qualityList.Add(IngredientQuality.Mid);
				break;
			case "Low":
			case "LOW":
				qualityList.Add(IngredientQuality.Low);
				break;
			}
		}
		return qualityList;
	}

	public static UpgradeType convertStringToUpgradeType(string aString) {
		UpgradeType aType = UpgradeType.None;
		// Matching is exact and case-sensitive; anything unlisted gives UpgradeType.None.
		switch (aString) {
		case "COOK_TIME":
			aType = UpgradeType.CookTime;
			break;
		case "MAINT_TIME":
			aType = UpgradeType.MaintenanceTime;
			break;
		case "WASH_SPD":
			aType = UpgradeType.WashingSpeed;
			break;
		case "PROCESS_TIME":
			aType = UpgradeType.ProcessTime;
			break;
		case "RECIPE_SCORE":
			aType = UpgradeType.RecipeScore;
			break;
		case "GOD_PATIENCE":
			aType = UpgradeType.GodPatience;
			break;
		case "GOD_FAVOR":
			aType = UpgradeType.GodFavorUp;
			break;
		case "OBJECTIVE_TIME":
			aType = UpgradeType.ObjectiveTime;
			break;
		case "STATION_COST":
			aType = UpgradeType.StationCost;
			break;
		case "STATION_DURABILITY":
			aType = UpgradeType.StationDurability;
			break;
		case "STATION_BUILDTIME":
			aType = UpgradeType.StationBuildTime;
			break;
		}
		return aType;
	}

	public static FacilityType convertStringToFacilityType(string aString) {
		FacilityType aType = FacilityType.None;
		// "PIT" maps to Pit here, but convertFacilityTypeToString has no Pit case, so Pit converts
		// back to an empty string.
		switch (aString) {
		case "RANGE":
			aType = FacilityType.Range;
			break;
		case "LAB":
			aType = FacilityType.Laboratory;
			break;
		case "BAR":
			aType = FacilityType.Bar;
			break;
		case "PIT":
			aType = FacilityType.Pit;
			break;
		}
		return aType;
	}

	public static WorldStatMult convertStringToWorldStatMult(string aString) {
		WorldStatMult aType = WorldStatMult.None;
		// Matching is exact and uppercase; unknown keys give WorldStatMult.None.
		switch (aString) {
		case "MALICE":
			aType = WorldStatMult.Malice;
			break;
		case "PRIDE":
			aType = WorldStatMult.Pride;
			break;
		case "GREED":
			aType = WorldStatMult.Greed;
			break;
		case "APATHY":
			aType = WorldStatMult.Apathy;
			break;
		case "HEIGHT":
			aType = WorldStatMult.Height;
			break;
		case "WEIGHT":
			aType = WorldStatMult.Weight;
			break;
		case "AGE":
			aType = WorldStatMult.Age;
			break;
		case "DIRT":
			aType = WorldStatMult.Dirt;
			break;
		}
		return aType;
	}

	/// <summary>
	/// Range, Laboratory and Bar turn back into the keys convertStringToFacilityType reads. Any
	/// other value gives an empty string.
	/// </summary>
	public static string convertFacilityTypeToString(FacilityType aType) {
		string facilityString = string.Empty;
		switch (aType) {
		case FacilityType.Range:
			facilityString = "RANGE";
			break;
		case FacilityType.Laboratory:
			facilityString = "LAB";
			break;
		case FacilityType.Bar:
			facilityString = "BAR";
			break;
		}
		return facilityString;
	}

	// Queue slot color
	public static Color getSlotColor(int slotIndex){
		// Slots 0 to 4 have fixed colors and 99 gives white. Any other index stays Color.clear,
		// which is fully transparent. Dividing each byte value by 255 gives Unity's 0 to 1 channel
		// range.
		Color color = Color.clear;
		switch (slotIndex) {
		case 0:
			color = new Color (254f / 255f, 226f / 255f, 51f / 255f);
			break;
		case 1:
			color = new Color (0f, 188f / 255f, 1f);
			break;
		case 2:
			color = new Color (45f / 255f, 204f / 255f, 112f / 255f);
			break;
		case 3:
			color = new Color (31f / 255f, 184f / 255f, 155f / 255f);
			break;
		case 4:
			color = new Color (155f / 255f, 88f / 255f, 182f / 255f);
			break;
		case 99:
			color = Color.white;
	        break;
        }
        return color;
    }

	// Color for any UI
	public static Color getUIColor(string colorString){ 
		// Keys are exact and uppercase. An unknown key stays white, and BLUE uses the same
		// components as queue slot 1.
		Color color = Color.white;
		switch (colorString) {
		case "PINK":
			color = new Color (215f / 255f, 59f / 255f, 81f / 255f);
			break;
		case "BLUE":
			color = new Color (0f, 188f / 255f, 1f);
			break;
		case "LIGHT_BLUE":
			color = new Color (132f / 255f, 220f / 255f, 231f / 255f);
	        break;
        case "ORANGE":
            color = new Color (251f/255f, 176f/255f, 59f/255f);
            break;
        case "YELLOW":
            color = new Color(254f/255f, 226f/255f, 51f/255f);
            break;
        case "GREEN":
            color = new Color(46f/255f, 204f/255f, 113f/255f);
            break;
        case "RED":
			color = new Color (231f / 255f, 76f / 255f, 60f / 255f);
			break;
		case "PURPLE":
			color = new Color (181f / 255f, 0f, 1f);
			break;
		case "WHITE":
			color = Color.white;
	        break;
        case "GREY":
            color = new Color(128f/255f, 128f/255f, 128f/255f);
            break;
		}
		return color;
	}

	/// <summary>
	/// Returns hex text without '#', ready for a markup tag. Positive values give one color,
	/// negative another, and zero or NaN the neutral default, because NaN fails both comparisons.
	/// </summary>
	public static string getStatColor(float statMult) {
		string effectColorString = "FFD84A";
		if (statMult > 0) {
			effectColorString = "56AE59";
		} else if (statMult < 0) {
			effectColorString = "FF4842";
		}
		return effectColorString;
	}

	// Convert Dict<Int, String> to string
	// 1, Item1@2, Item2@3, Item3
	public static string convertDictionaryIntStringToString(Dictionary<int, string> aDict) {
		string dictString = string.Empty;
		// currNum counts down so that '@' follows every pair except the last. The code adds no
		// spaces: {1:"A", 2:"B"} gives "1,A@2,B". Values must not contain ',' or '@', or
		// convertStringToDictionaryIntString will split them apart.
		int currNum = aDict.Count;
		foreach (KeyValuePair<int, string> pair in aDict) {
			dictString += pair.Key + ","+ pair.Value;
			if (currNum != 1) {
				dictString += "@";
			}
			--currNum;
		}
		return dictString;
	}

	// Convert string to Dict<Int, String>
	public static Dictionary<int, string> convertStringToDictionaryIntString(string aDictString) {
		Dictionary<int, string> dict = new Dictionary<int, string>();
		if (aDictString != string.Empty) {
			string[] pairs = aDictString.Split ('@');
			foreach (string pairString in pairs) {
				string[] stringPair = pairString.Split (',');
				dict.Add (parseInt (stringPair [0]), stringPair [1]);
			}
		}
		return dict;
	}

	// Convert Dict<String, Int> to string
	// Item1#1@Item2#2@Item3#3
	public static string convertDictionaryStringIntToString(Dictionary<string, int> aDict) {
		// The output is read back by convertStringToDictionaryStringInt. Keys must not contain '#'
		// or '@'.
		string dictString = string.Empty;
		int currNum = aDict.Count;
		foreach (KeyValuePair<string, int> pair in aDict) {
			dictString += pair.Key + "#"+ pair.Value;
			if (currNum != 1) {
				dictString += "@";
			}
			--currNum;
		}
		return dictString;
	}

    /// <summary>
    /// Despite its name, this takes a string-to-int dictionary and writes the same "key#value@..."
    /// text as convertDictionaryStringIntToString. That text parses with
    /// convertStringToDictionaryStringInt, and also with convertStringToDictionaryStringFloat,
    /// because ints parse as floats.
    /// </summary>
    public static string convertDictionaryStringFloatToString(Dictionary<string, int> aDict) {
        string dictString = string.Empty;
        int currNum = aDict.Count;
        foreach (KeyValuePair<string, int> pair in aDict) {
            dictString += pair.Key + "#" + pair.Value;
            if (currNum != 1) {
                dictString += "@";
            }
            --currNum;
        }
        return dictString;
    }

    // convert string to Dict<String, Bool>
    public static Dictionary<string, bool> convertStringToDictionaryStringBool(string aDictString) {
		Dictionary<string, bool> dict = new Dictionary<string, bool>();
		if (aDictString != string.Empty) {
			string[] pairs = aDictString.Split ('@');
			foreach (string pairString in pairs) {
				string[] stringPair = pairString.Split (',');
				dict.Add (stringPair [0], Boolean.Parse (stringPair [1]));
			}
		}
		return dict;
	}

	// Convert Dict<String, Bool> to string
	public static string convertDictionaryStringBoolToString(Dictionary<string, bool> aDict) {
		// The output format "key,True@key2,False" is the one convertStringToDictionaryStringBool
		// reads.
		string dictString = string.Empty;
		int currNum = aDict.Count;
		foreach (KeyValuePair<string, bool> pair in aDict) {
			dictString += pair.Key + ","+ pair.Value.ToString();
			if (currNum != 1) {
				dictString += "@";
			}
			--currNum;
		}
		return dictString;
	}
    #endregion

    /// <summary>
    /// Pairs without '#' are skipped silently, so "a#1@b@c#3" gives {a:1, c:3}. A repeated key
    /// still throws from Add, and a value that is not an int throws FormatException.
    /// </summary>
    public static Dictionary<string, int> convertStringToDictionaryStringInt(string aDictString) {
		Dictionary<string, int> dict = new Dictionary<string, int>();
		if (aDictString != string.Empty) {
			string[] pairs = aDictString.Split ('@');
			foreach (string pairString in pairs) {
				string[] stringPair = pairString.Split ('#');
                if (stringPair.Length > 1) {
                    dict.Add(stringPair[0], parseInt(stringPair[1]));
                }
			}
		}
		return dict;
	}

    public static Dictionary<string, float> convertStringToDictionaryStringFloat(string aDictString) {
        // Same rules as the int version: pairs without '#' are skipped, and values go through the
        // invariant parseFloat.
        Dictionary<string, float> dict = new Dictionary<string, float>();
        if (aDictString != string.Empty) {
            string[] pairs = aDictString.Split ('@');
            foreach (string pairString in pairs) {
                string[] stringPair = pairString.Split ('#');
                if (stringPair.Length > 1) {
                    dict.Add(stringPair[0], parseFloat(stringPair[1]));
                }
            }
        }
        return dict;
    }

    // Convert List<String> to string
    public static string convertListStringToString(List<string> aList) {
		// An empty list and a list holding one empty string both give "". Items that contain '@'
		// become several items when read back.
		string listString = string.Empty;
		int currNum = aList.Count;
		foreach (string item in aList) {
			listString += item;
			if (currNum != 1) {
				listString += "@";
			}
			--currNum;
		}
		return listString;
	}

	// Convert string to List<String>
	public static List<string> convertStringToListString(string aListString, char delimiter = '@') {
		// Unlike the int and float parsers, empty tokens are kept, so "a@@b" gives ["a", "", "b"].
		// A whole empty string gives an empty list, not [""].
		List<string> list = new List<string>();
		if (aListString == string.Empty) {
			return list;
		}
		string[] stringList = aListString.Split (delimiter);
		foreach (string item in stringList) {
			list.Add (item);
		}
		return list;
	}

	// Convert List<Int> to string
	public static string convertListIntToString(List<int> aList) {
		// The output is read back by convertStringToListInt.
		string listString = string.Empty;
		int currNum = aList.Count;
		foreach (int item in aList) {
			listString += item.ToString();
			if (currNum != 1) {
				listString += "@";
			}
			--currNum;
		}
		return listString;
	}

	// Convert string to List<Int>
	public static List<int> convertStringToListInt(string aListString) {
		// Empty tokens are skipped, so "1@@2" gives [1, 2]; any other token that is not an int
		// throws FormatException.
		List<int> list = new List<int>();
		if (aListString == string.Empty) {
			return list;
		}
		string[] stringList = aListString.Split ('@');
		foreach (string item in stringList) {
			if (item != string.Empty) {
				list.Add (parseInt (item));
			}
		}
		return list;
	}

	// Convert List<Float> to string
	public static string convertListFloatToString(List<float> aList) {
		string listString = string.Empty;
		int currNum = aList.Count;
		foreach (float item in aList) {
			// Invariant culture writes '.' as the decimal point, which is what parseFloat expects
			// when convertStringToListFloat reads the text back.
			listString += item.ToString(CultureInfo.InvariantCulture);
			if (currNum != 1) {
				listString += "@";
			}
			--currNum;
		}
		return listString;
	}

	// Convert string to List<Float>
	public static List<float> convertStringToListFloat(string aListString) {
		// Empty tokens are skipped, and every other token is parsed with invariant culture.
		List<float> list = new List<float>();
		if (aListString == string.Empty) {
			return list;
		}
		string[] stringList = aListString.Split ('@');
		foreach (string item in stringList) {
			if (item != string.Empty) {
				list.Add (parseFloat (item));
			}
		}
		return list;
	}

	// Parse a list of array and convert it to a List of Hashtable with key:value
	public static List<Hashtable> parseStringToHashtable(string aListString, List<string> aKeyList) {
		List<Hashtable> aHashList = new List<Hashtable>();
		if (aListString != string.Empty) {
			string[] valueArray = aListString.Split ('@');
			foreach (string valueString in valueArray) {
				string[] eachValue = valueString.Split ('#');
				Hashtable valueKeyPair = new Hashtable();
				for (int i = 0; i < aKeyList.Count; ++i) {
					if (eachValue.Length > i) {
						valueKeyPair.Add (aKeyList[i], eachValue[i].ToString());
					}
				}
				aHashList.Add (valueKeyPair);
			}
		}
		return aHashList;
	}

	// Parse a hashtable into a string
	public static string parseHashtableToString(Hashtable aHashtable) {
		// Entries come out in Hashtable enumeration order, which is unspecified. Every key must be
		// a string, or the foreach cast throws InvalidCastException.
		string aHashString = string.Empty;
		int count = 0;
		foreach (string key in aHashtable.Keys) {
			if (count != 0) {
				aHashString += "@";
			}
			aHashString += key + "#"+ aHashtable[key];
			++count;
		}
		return aHashString;
	}

	// Parse a hashtable string into hashtable
	public static Hashtable parseStringToHashTable(string aHashString) {
		// An empty string returns null, not an empty Hashtable, so callers must check for null. An
		// item with no '#' throws IndexOutOfRangeException, and a repeated key throws. Values come
		// back as strings even if they were numbers when written.
		if (aHashString != string.Empty) {
			Hashtable aHash = new Hashtable();
			string[] stringArray = aHashString.Split ('@');
			foreach (string item in stringArray) {
				string[] itemArray = item.Split ('#');
				aHash.Add (itemArray[0], itemArray[1]);
			}
			return aHash;
		}
		return null;
	}

    public static T convertToEnum<T>(string aString) {
        // Parsing ignores case, and numeric text is accepted as well as member names. An unknown
        // name throws ArgumentException, as does a T that is not an enum.
        return (T)Enum.Parse(typeof(T), aString, true);
    }

    /// <summary>
    /// Turns key names into display labels. "Alpha1" becomes "1", and "Keypad5" becomes "Numpad 5".
    /// The Alpha check runs first and both checks are case-sensitive substring tests. The listed
    /// punctuation names become their symbols, "None" becomes empty, and any other name is returned
    /// unchanged.
    /// </summary>
    public static string formatKeycodeName(string aName) {
        if(aName.Contains("Alpha")) {
            string[] splitArray = Regex.Split (aName, "Alpha");
            return splitArray[1];
        } else if (aName.Contains("Keypad")) {
            string[] splitArray = Regex.Split (aName, "Keypad");
            return "Numpad "+ splitArray[1];
        } else {
            switch (aName) {
            case "BackQuote":
                return "`";
            case "Semicolon":
                return ";";
            case "Quote":
                return "'";
            case "Comma":
                return ",";
            case "Period":
                return ".";
            case "Slash":
                return "/";
            case "LeftBracket":
                return "[";
            case "RightBracket":
                return "]";
            case "Minus":
                return "-";
            case "Plus":
                return "+";
            case "None":
                return string.Empty;
            default:
                return aName;
            }
        }
    }

    /// <summary>
    /// Each '@' record "condition#type#value" becomes a Hashtable. "condition" is always set, while
    /// "type" and "value" appear only when their field exists. For example, "a#b#c@d" gives
    /// [{condition:a, type:b, value:c}, {condition:d}]. Fields after the third are ignored, and an
    /// empty string gives an empty list.
    /// </summary>
    public static List<Hashtable> convertConditionList(string aCondString) {
        List<Hashtable> aCondList = new List<Hashtable>();
        if (aCondString != string.Empty) {
            string[] condArray = aCondString.Split ('@');
            foreach (string condString in condArray) {
                Hashtable cond = new Hashtable();
                string[] aSplit = condString.Split ('#');
                cond.Add ("condition", aSplit [0]);
                if (aSplit.Length > 1) {
                    cond.Add ("type", aSplit [1]);
                }
                if (aSplit.Length > 2) {
                    cond.Add ("value", aSplit [2]);
                }
                aCondList.Add (cond);
            }
        }
        return aCondList;
    }

	#region Rank
	/// <summary>
	/// Bands are 10 points wide from 50 upward and 5 points wide below, with each lower bound
	/// included. A score of 47 gives "A-", 45 gives "A-", and 44 gives "B+". Anything below 10,
	/// including negative scores, gives "D".
	/// </summary>
	public static string convertScoreToRank(int score) {
		string aRank = string.Empty;
		char plusSymbol = '+';
		char minusSymbol = '-';
		
		if (score >= 90) {
			aRank = "S"+plusSymbol;
		} else if (score >= 80) {
			aRank = "S";
		} else if (score >= 70) {
			aRank = "S"+minusSymbol;
		} else if (score >= 60) {
			aRank = "A"+plusSymbol;
		} else if (score >= 50) {
			aRank = "A";
		} else if (score >= 45) {
			aRank = "A"+minusSymbol;	
		} else if (score >= 40) {
			aRank = "B"+plusSymbol;
		} else if (score >= 35) {
			aRank = "B";
		} else if (score >= 30) {
			aRank = "B"+minusSymbol;
		} else if (score >= 25) {
			aRank = "C"+plusSymbol;
		} else if (score >= 20) {
			aRank = "C";
		} else if (score >= 15) {
			aRank = "C"+minusSymbol;
		} else if (score >= 10) {
			aRank = "D"+plusSymbol;
		} else  {
			aRank = "D";
		}
		return aRank;
	}

	/// <summary>
	/// Only the first character of the rank is used, so "S+" and "S-" share a scheme. An empty rank
	/// throws IndexOutOfRangeException. An unlisted letter keeps white gradients and a black
	/// effect. Each call returns a new dictionary keyed "gradTop", "gradBot" and "effect", and the
	/// eight-digit hex strings carry their own alpha.
	/// </summary>
	public static Dictionary<string, Color> convertRankToEffectColor(string rank) {
		Dictionary<string, Color> ccolorScheme = new Dictionary<string, Color>();
		ccolorScheme.Add ("gradTop", Color.white);
		ccolorScheme.Add ("gradBot", Color.white);
		ccolorScheme.Add ("effect", Color.black);

		switch (rank[0]) {
		case 'S':
			ccolorScheme["gradTop"] = hexToColor ("FFF700FF"); 
			ccolorScheme["gradBot"] = hexToColor ("FF6000FF");
			ccolorScheme["effect"] = hexToColor ("4F4840FF");
			break;

		case 'A':
			ccolorScheme["gradTop"] = hexToColor ("ECFFFEFF"); 
			ccolorScheme["gradBot"] = hexToColor ("00B2B2FF");
			ccolorScheme["effect"] = hexToColor ("063F4EFF");
			break;

		case 'B':
			ccolorScheme["gradTop"] = hexToColor ("00D9FFFF");
			ccolorScheme["gradBot"] = hexToColor ("0062F1FF");
			ccolorScheme["effect"] = hexToColor ("134055FF");
			break;

		case 'C':
			ccolorScheme["gradTop"] = hexToColor ("00FF33FF"); 
			ccolorScheme["gradBot"] = hexToColor ("1E7B52FF"); 
			ccolorScheme["effect"] = hexToColor ("074D4DFF");
			break;

		case 'D':
			ccolorScheme["gradTop"] = hexToColor ("D5E6FFFF");
			ccolorScheme["gradBot"] = hexToColor ("345F95FF");
			ccolorScheme["effect"] = hexToColor ("2E3339FF");
			break;
		}
		return ccolorScheme;
	}
    #endregion

    #region Model
    /// <summary>
    /// Names match exactly in lowercase. "god-happy" maps to godhappy, so the hyphen must be kept
    /// in the input. Unknown names give ModelAnim.none.
    /// </summary>
    public static ModelAnim convertStringToModelAnim(string aAnimString) {
        switch (aAnimString) {
        case "walk":
            return ModelAnim.walk;
        case "happy":
            return ModelAnim.happy;
        case "angry":
            return ModelAnim.angry;
        case "assertive":
            return ModelAnim.assertive;
        case "bossy":
            return ModelAnim.bossy;
        case "confused":
            return ModelAnim.confused;
        case "dance":
            return ModelAnim.dance;
        case "excited":
            return ModelAnim.excited;
        case "friendly":
            return ModelAnim.friendly;
        case "god-happy":
            return ModelAnim.godhappy;
        case "joyfuljump":
            return ModelAnim.joyfuljump;
        case "mockinggrin":
            return ModelAnim.mockinggrin;
        case "sad":
            return ModelAnim.sad;
        case "shocked":
            return ModelAnim.shocked;
        case "sigh":
            return ModelAnim.sigh;
        case "wondering":
            return ModelAnim.wondering;
        case "idle":
            return ModelAnim.idle;
        case "camera":
            return ModelAnim.camera;
        default:
            return ModelAnim.none;
        }
    }
    #endregion

    #region PlayerPrefs
	public static string getPlayerPrefsString(string aName, string defaultVal) {
		return PlayerPrefs.GetString (aName, defaultVal);
    }

    /// <summary>
    /// PlayerPrefs holds changes in memory until PlayerPrefs.Save is called or the application
    /// quits.
    /// </summary>
    public static void setPlayerPrefsString(string aName, string aString) {
		PlayerPrefs.SetString (aName, aString);
    }

    /// <summary>
    /// Bools are stored as 1 or 0, and the default is mapped the same way so a missing key returns
    /// defaultBool. Any stored int other than 1, such as 2, reads as false.
    /// </summary>
    public static bool getPlayerPrefsBool(string aName, bool defaultBool) {
        int defaultInt = 1;
        if (!defaultBool) {
            defaultInt = 0;
        }
        int resultInt = PlayerPrefs.GetInt (aName, defaultInt);
        return resultInt == 1;
    }

    /// <summary>
    /// Writes 1 for true and 0 for false, the encoding getPlayerPrefsBool expects.
    /// </summary>
    public static void setPlayerPrefsBool(string aName, bool newBool) {
        int toSave = 0;
        if (newBool) {
            toSave = 1;
        }
        PlayerPrefs.SetInt (aName, toSave);
    }

	public static int getPlayerPrefsInt(string aName, int defaultVal) {
		return PlayerPrefs.GetInt (aName, defaultVal);
	}

	public static void setPlayerPrefsInt(string aName, int newInt) {
		PlayerPrefs.SetInt (aName, newInt);
	}

	public static float getPlayerPrefsFloat(string aName, float defaultVal) {
		return PlayerPrefs.GetFloat (aName, defaultVal);
	}

	public static void setPlayerPrefsFloat(string aName, float newFloat) {
		PlayerPrefs.SetFloat (aName, newFloat);
    }
    #endregion

    #region Misc
    // Convert hashtable into a string
    public static string convertHashtableToString(Hashtable toConvert) {
        string convertedString = string.Empty;
        foreach (string key in toConvert.Keys) {
            convertedString += key +": "+ toConvert[key] +"\n";
        }

        return convertedString;
    }

	#region Font
	/// <summary>
	/// Returns a Resources path prefix for Constants.LANGUAGE. English and German share the English
	/// folder. justFolder drops the file-name prefix only for those two; the Chinese paths always
	/// include it. Other languages return an empty string, which ReplaceAllFonts takes as the
	/// signal to leave fonts unchanged.
	/// </summary>
	public static string GetLanguageFontPath(bool justFolder = false) {
		string folderPath = string.Empty;
		switch (Constants.LANGUAGE) {
		case LanguageType.kLanguageTypeEnglish:
		case LanguageType.kLanguageTypeGermany:
			if(justFolder){
				folderPath = "Fonts/English/";
			}else{
				folderPath = "Fonts/English/Brothers-";
			}
			break;
		case LanguageType.kLanguageTypeSimChinese:
			folderPath = "Fonts/SimChinese/SimChi-";
			break;
		case LanguageType.kLanguageTypeTradChinese:
			folderPath = "Fonts/TradChinese/TradChi-";
			break;
		}
		return folderPath;
	}

	public static void ReplaceAllFonts(GameObject rootObj) {
		List<UILabel> lblList = new List<UILabel>();
		// Passing true also collects labels on inactive objects, so hidden UI is converted too.
		rootObj.GetComponentsInChildren<UILabel> (true, lblList);
		UILabel rootLbl = rootObj.GetComponent<UILabel>();
		if (rootLbl != null) {
			lblList.Add (rootLbl);
		}
		string languagePath = GetLanguageFontPath ();
		string fontName = string.Empty;
		string fontPath = string.Empty;
		for (int i = 0; i < lblList.Count; ++i) {
			if (languagePath != string.Empty && lblList [i].bitmapFont != null) {
				// The font name is cut at its first space, and the file prefix (the third '/'
				// segment of the path) is removed. For "Fonts/SimChinese/SimChi-", a font named
				// "Brothers-Title" becomes "Fonts/SimChinese/SimChi-Brothers-Title". A font
				// already named "SimChi-Title" resolves to the same path, because the prefix is
				// stripped first.
				fontName = lblList [i].bitmapFont.name.Split (new char[]{ ' ' })[0].Replace (languagePath.Split('/')[2], string.Empty);
				// Adjust position offset for outline fonts in SimChinese and TradChinese
				if (Constants.LANGUAGE == LanguageType.kLanguageTypeTradChinese || Constants.LANGUAGE == LanguageType.kLanguageTypeSimChinese) {
					// Outline fonts move by (-9, 6), and the anchors on fully anchored labels move
					// by the same amount so anchoring does not undo the offset. The shift is
					// relative, so each call on the same labels moves them again.
					if (fontName.Contains ("Outline")) {
						lblList [i].transform.localPosition += new Vector3 (-9, 6, 0);
						if(lblList [i].isFullyAnchored) {
							lblList [i].leftAnchor.absolute += -9;
							lblList [i].rightAnchor.absolute += -9;
							lblList [i].topAnchor.absolute += 6;
							lblList [i].bottomAnchor.absolute += 6;
						}
					}
				}
				fontPath = languagePath + fontName;
				// Resources.Load returns null when nothing exists at the path. The label is still
				// given that null font, and the error log names the path that failed.
				UIFont replaceFont = Resources.Load (fontPath, typeof(UIFont)) as UIFont;
				lblList [i].bitmapFont = replaceFont;
				if(replaceFont == null) {
					Debug.LogError ("bitmap font not found: "+ fontPath);
				}
			} else if (languagePath != string.Empty && lblList [i].trueTypeFont != null) {
				// True-type fonts go through the same name and prefix steps, with the font loaded
				// as a Font.
				fontName = lblList [i].trueTypeFont.name.Split (new char[]{ ' ' })[0].Replace (languagePath.Split('/')[2], string.Empty);
				fontPath = languagePath + fontName;
				Font replaceFont = Resources.Load (fontPath, typeof(Font)) as Font;
				if(replaceFont == null) {
					Debug.LogError ("ttf font not found: "+ fontPath);
				}
				lblList [i].trueTypeFont = replaceFont;
			}
			// Adjust letter spacing for non-English languages
			if (lblList [i].spacingX < 0 && Constants.LANGUAGE != LanguageType.kLanguageTypeEnglish) {
				if (Constants.LANGUAGE != LanguageType.kLanguageTypeEnglish) {
					if (Constants.LANGUAGE == LanguageType.kLanguageTypeTradChinese || 
						Constants.LANGUAGE == LanguageType.kLanguageTypeSimChinese) {
						lblList [i].spacingX = -1;
					} else {
						lblList [i].spacingX = -26;
					}
				} else {
					lblList [i].spacingX = -26;
				}
			}

			// Adjust fontSize for Chinese fonts
			if (Constants.LANGUAGE == LanguageType.kLanguageTypeSimChinese || Constants.LANGUAGE == LanguageType.kLanguageTypeTradChinese) {
				// The increase is relative, so running this again on the same labels adds another
				// 2.
				lblList [i].fontSize += 2;
			}
		}
	}
	#endregion

	#region Savedata Encryption
	/// <summary>
	/// Text wrapped in single quotes is unwrapped, doubled quotes inside are collapsed, and the
	/// result is rewrapped after encryption. For example, "'it''s'" encrypts "it's" and returns
	/// "'&lt;Base64&gt;'". The text is UTF-8 encoded and run through Rijndael in ECB mode with
	/// PKCS7 padding. The key's UTF-8 bytes must be 16, 24 or 32 long, or setting Key throws
	/// CryptographicException.
	/// </summary>
	public static string Encrypt(string toEncrypt, string key){
		string emptyString = string.Empty;
		bool wrappedString = false;
		if (toEncrypt.StartsWith ("\'") && toEncrypt.EndsWith ("\'")) {
			wrappedString = true;
			toEncrypt = toEncrypt.Remove (0, 1);
			toEncrypt = toEncrypt.Remove (toEncrypt.Length - 1, 1);
		}
		if (toEncrypt.Contains ("\'\'")) {
			toEncrypt = toEncrypt.Replace ("\'\'", "\'");
		}
		byte[] keyArray = System.Text.UTF8Encoding.UTF8.GetBytes (key);
		byte[] toEncryptArray = System.Text.UTF8Encoding.UTF8.GetBytes (toEncrypt);
		RijndaelManaged rDel = new RijndaelManaged ();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = rDel.CreateEncryptor ();
		byte[] resultArray = cTransform.TransformFinalBlock (toEncryptArray, 
			                    0, toEncryptArray.Length);
		string sResult = emptyString + Convert.ToBase64String (resultArray, 
			0, resultArray.Length) + emptyString;
		if (sResult.Contains ("\'")) {
			sResult.Replace ("\'", "\'\'");
		}
		if (wrappedString) {
			return "\'" + sResult + "\'";
		} else {
			return sResult;
		}

	}
	/// <summary>
	/// This reverses Encrypt only for unwrapped output. A value Encrypt returned inside quotes must
	/// be unwrapped first, or FromBase64String throws FormatException. Quotes collapsed by Encrypt
	/// are not doubled again. A wrong key or damaged data can throw CryptographicException.
	/// </summary>
	public static string Decrypt(string toDecrypt, string key){
		byte[] keyArray = System.Text.UTF8Encoding.UTF8.GetBytes (key);
		byte[] toDecryptArray = System.Convert.FromBase64String (toDecrypt);
		RijndaelManaged rDel = new RijndaelManaged ();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = rDel.CreateDecryptor ();
		byte[] resultArray = cTransform.TransformFinalBlock (toDecryptArray, 
			0, toDecryptArray.Length);
		return System.Text.UTF8Encoding.UTF8.GetString (resultArray);
	}
	#endregion

	/// <summary>
	/// Finds the light by its scene name and throws if the object or its Light is missing.
	/// Rotation, color and intensity are set to fixed values rather than adjusted, so repeated
	/// calls leave the same state.
	/// </summary>
	public static void resetGlobalLighting() {
		Light mainDirectionalLight = GameObject.Find ("Directional light").GetComponent<Light>();
		mainDirectionalLight.transform.localRotation = Quaternion.Euler (new Vector3 (15f, -45f, 30f));
		mainDirectionalLight.color = hexToColor ("FBE7C9FF");
		mainDirectionalLight.intensity = 1f;
	}

	/// <summary>
	/// Uses the same color and intensity as resetGlobalLighting; only the rotation differs.
	/// </summary>
	public static void resetShowdownLighting() {
		Light mainDirectionalLight = GameObject.Find ("Directional light").GetComponent<Light>();
		mainDirectionalLight.transform.localRotation = Quaternion.Euler (new Vector3 (35f, 10f, 80f));
		mainDirectionalLight.color = hexToColor ("FBE7C9FF");
		mainDirectionalLight.intensity = 1f;
	}
    #endregion
}
