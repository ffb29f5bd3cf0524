/*
 * Defines serializable data holders for game content: random text entries, cooking ranges,
 * recipes, player settings, showdowns and sinner events. Apart from RandomText and a few lists,
 * each value is stored only as a string produced by SC.FromInt, SC.FromString or SC.FromBool, and
 * a private property of the same name without the Encode suffix converts it back on every read and
 * forward on every write. Public get, set, add and check methods all go through those properties,
 * so callers never touch the stored strings. Recipe adds lookups over its ingredient Hashtables,
 * Settings reads and writes player preferences through CommonAPI, and SinnerEvent checks level
 * ranges and completion limits.
 */
using System;
using System.Collections;
using System.Collections.Generic;

//==============================================
// AKTABLET FORMS
//==============================================
[System.Serializable]
public class RandomText
{
	private string randomTextRefId;
	private string setId;
	private string text;

	/// <summary>
	/// Leaves every field as an empty string rather than null, so a default-built instance returns
	/// empty strings from all three getters.
	/// </summary>
	public RandomText()
	{
		this.randomTextRefId = string.Empty;
		this.setId = string.Empty;
		this.text = string.Empty;
	}

	// Constructor containing all variables
	public RandomText(string aTextRefId, string aSetId, string aText)
	{
		this.randomTextRefId = aTextRefId;
		this.setId = aSetId;
		this.text = aText;
	}

	public string getTextRefId()
	{
		return this.randomTextRefId;
	}
	public string getSetId()
	{
		return this.setId;
	}
	public string getText()
	{
		return this.text;
	}
}

[System.Serializable]
public class Range
{
	private Dish dish;
	/// <summary>
	/// These three strings are the only storage for the timer values; the private int properties
	/// further down convert through them with SC.ToInt and SC.FromInt on every access, so no plain
	/// int field exists to read or write directly.
	/// </summary>
	private string cookTimeMaxEncode;
	private string cookTimeLeftEncode;
	private string buildTimeLeftEncode;

	public Range()
	{
		// The default constructor builds a fresh Dish so getDish returns an object rather than
		// null, and sets each timer through its property so the stored string is filled in too.
		this.dish = new Dish();
		this.cookTimeMax = default(int);
		this.cookTimeLeft = default(int);
		this.buildTimeLeft = default(int);
	}

	// Constructor containing all variables
	public Range(Dish aDish, int aCookTimeMax, int aCookTimeLeft, int aBuildTimeLeft)
	{
		// The dish is stored as the caller's reference, so later changes made to that Dish through
		// other references show up here as well.
		this.dish = aDish;
		this.cookTimeMax = aCookTimeMax;
		this.cookTimeLeft = aCookTimeLeft;
		this.buildTimeLeft = aBuildTimeLeft;
	}

	// ENCODED VARIABLES
	private int cookTimeMax { get { return SC.ToInt(this.cookTimeMaxEncode); } set { this.cookTimeMaxEncode = SC.FromInt(value); } }
	private int cookTimeLeft { get { return SC.ToInt(this.cookTimeLeftEncode); } set { this.cookTimeLeftEncode = SC.FromInt(value); } }
	private int buildTimeLeft { get { return SC.ToInt(this.buildTimeLeftEncode); } set { this.buildTimeLeftEncode = SC.FromInt(value); } }

	public Dish getDish()
	{
		return this.dish;
	}
	public int getCookTimeMax()
	{
		return this.cookTimeMax;
	}
	public int getCookTimeLeft()
	{
		return this.cookTimeLeft;
	}
	public int getBuildTimeLeft()
	{
		return this.buildTimeLeft;
	}

	public void setDish( Dish aDish )
	{
		this.dish = aDish;
	}
	public void setCookTimeMax( int aTime )
	{
		// Each setter assigns through the private property, so the value passes through SC.FromInt
		// before it is stored; an assignment made directly to the Encode field would skip that
		// conversion.
		this.cookTimeMax = aTime;
	}
	public void setCookTimeLeft( int aTime )
	{
		this.cookTimeLeft = aTime;
	}
	public void setBuildTimeLeft( int aTime )
	{
		this.buildTimeLeft = aTime;
	}
}

[System.Serializable]
public class Recipe
{
	// ENCODED VARIABLES
	private string recipeRefIdEncode;
	private string recipeNameEncode;
	private string recipeDescEncode;
	/// <summary>
	/// Each ingredient is a Hashtable that the methods below read with the keys "refId", "quality"
	/// and "count"; count is parsed with CommonAPI.parseInt at every use instead of being kept as
	/// an int.
	/// </summary>
	private List<Hashtable> ingredientList;
	private string cookTurnsEncode;
	private string cookTimeEncode;
	private string recipeLevelEncode;
	private string scoreMinEncode;
	private string scoreMaxEncode;
	private List<DayPhase> mealPreference;

	// Assignments
	private string researchTimeEncode;
	/// <summary>
	/// timeElapsed, madeCount and isResearched are runtime state: neither constructor takes them as
	/// arguments, and both start them at zero and false.
	/// </summary>
	private string timeElapsedEncode;
	private string madeCountEncode;
	private string isResearchedEncode;
	private string assetNameEncode;

	public Recipe()
	{
		this.recipeRefId = string.Empty;
		this.recipeName = string.Empty;
		this.recipeDesc = string.Empty;
		// The default constructor creates empty lists, so the ingredient loops below run zero
		// times instead of failing on a null list.
		this.ingredientList = new List<Hashtable>();
		this.cookTurns = default(int);
		this.cookTime = default(int);
		this.recipeLevel = default(int);
		this.scoreMin = default(int);
		this.scoreMax = default(int);
		this.mealPreference = new List<DayPhase>();
		this.researchTime = default(int);
		this.assetName = string.Empty;

		// initial assignments
		this.timeElapsed = default(int);
		this.madeCount = default(int);
		this.isResearched = false;
	}

	// Constructor containing all variables
	public Recipe(string aRefId, string aName, string aDesc, List<Hashtable> aIngList, int aTurns, int aTime, int aLevel, int aScoreMin, int aScoreMax, List<DayPhase> aMealPreference, int aResearchTime, string aAssetName)
	{
		this.recipeRefId = aRefId;
		this.recipeName = aName;
		this.recipeDesc = aDesc;
		// Both lists are stored as the caller's references, so changes the caller makes to them
		// later are visible through this Recipe.
		this.ingredientList = aIngList;
		this.cookTurns = aTurns;
		this.cookTime = aTime;
		this.recipeLevel = aLevel;
		this.scoreMin = aScoreMin;
		this.scoreMax = aScoreMax;
		this.mealPreference = aMealPreference;
		this.researchTime = aResearchTime;
		this.assetName = aAssetName;

		// initial assignments
		this.timeElapsed = default(int);
		this.madeCount = default(int);
		this.isResearched = false;
	}

	// ENCODED VARIABLES
	private string recipeRefId { get { return SC.ToString(this.recipeRefIdEncode); } set { this.recipeRefIdEncode = SC.FromString(value); } }
	private string recipeName { get { return SC.ToString(this.recipeNameEncode); } set { this.recipeNameEncode = SC.FromString(value); } }
	private string recipeDesc { get { return SC.ToString(this.recipeDescEncode); } set { this.recipeDescEncode = SC.FromString(value); } }
	private int cookTurns { get { return SC.ToInt(this.cookTurnsEncode); } set { this.cookTurnsEncode = SC.FromInt(value); } }
	private int cookTime { get { return SC.ToInt(this.cookTimeEncode); } set { this.cookTimeEncode = SC.FromInt(value); } }
	private int recipeLevel { get { return SC.ToInt(this.recipeLevelEncode); } set { this.recipeLevelEncode = SC.FromInt(value); } }
	private int scoreMin { get { return SC.ToInt(this.scoreMinEncode); } set { this.scoreMinEncode = SC.FromInt(value); } }
	private int scoreMax { get { return SC.ToInt(this.scoreMaxEncode); } set { this.scoreMaxEncode = SC.FromInt(value); } }
	private int researchTime { get { return SC.ToInt(this.researchTimeEncode); } set { this.researchTimeEncode = SC.FromInt(value); } }
	private int timeElapsed { get { return SC.ToInt(this.timeElapsedEncode); } set { this.timeElapsedEncode = SC.FromInt(value); } }
	private int madeCount { get { return SC.ToInt(this.madeCountEncode); } set { this.madeCountEncode = SC.FromInt(value); } }
	private bool isResearched { get { return SC.ToBool(this.isResearchedEncode); } set { this.isResearchedEncode = SC.FromBool(value); } }
	private string assetName { get { return SC.ToString(this.assetNameEncode); } set { this.assetNameEncode = SC.FromString(value); } }

	public string getRecipeRefId()
	{
		return this.recipeRefId;
	}

	public string getRecipeName()
	{
		return this.recipeName;
	}

	public string getRecipeDesc()
	{
		return this.recipeDesc;
	}

	public List<Hashtable> getIngredientList()
	{
		return this.ingredientList;
	}

	public Dictionary<int, Hashtable> getIngredientDictionary()
	{
		Dictionary<int, Hashtable> tempIngList = new Dictionary<int, Hashtable>();
		// The counter is incremented before Add, so keys start at 1: three ingredients give the
		// keys 1, 2 and 3, each mapped to the same Hashtable object held in ingredientList.
		int i = 0;
		foreach( Hashtable ing in ingredientList )
		{
			i++;
			tempIngList.Add( i, ing );
		}
		return tempIngList;
	}

	// 02MAR2021 used for participating in recipe making Action
	public bool checkIngredientList( Dictionary<string, int> aIngList )
	{
		// check count first
		if (aIngList.Count != this.ingredientList.Count)
		{
			// A count mismatch fails at once, which also means every recipe refId must appear in
			// aIngList and the dictionary may hold no extra entries; two empty collections pass
			// and return true.
			return false;
		}

		// check if contents are the same
		// loop through recipe ingredients
		foreach( Hashtable ingList in this.ingredientList )
		{
			// A Hashtable returns null for a missing key, so an ingredient entry without "refId",
			// "quality" or "count" makes the ToString call here throw.
			string refId = ingList[ "refId" ].ToString();
			string quality = ingList[ "quality" ].ToString();
			int count = CommonAPI.parseInt(ingList[ "count" ].ToString());

			// aIngList maps an ingredient refId to its quantity, so the lookup is by refId alone
			// and quality plays no part in this comparison.
			if( !aIngList.ContainsKey( refId ) )
			{
				return false;
			}

			// The quantity must match exactly: a recipe entry with count 2 fails against a value
			// of 3 as well as against 1.
			int ingCompare = aIngList[ refId ];
			if( ingCompare != count )
			{
				return false;
			}
		}
		// Reached only when every recipe entry found its refId with an equal quantity.
		return true;
	}

	// 06MAR2021 gets count of ingredients that make up a recipe; used when changing recipe in PREP
	public int getIngredientCount()
	{
		// Sums the "count" value over all entries, so entries of 2 and 3 give 5; an empty
		// ingredient list gives 0.
		int count = 0;
		// loop through recipe ingredients
		foreach (Hashtable ingList in this.ingredientList)
		{
			int ingCount = CommonAPI.parseInt(ingList[ "count" ].ToString());
			count = count + ingCount;
		}
		return count;
	}

	public int getCookTurns()
	{
		return this.cookTurns;
	}
	public int getCookTime()
	{
		return this.cookTime;
	}
	public int getRecipeLevel()
	{
		return this.recipeLevel;
	}
	public int getScoreMin()
	{
		return this.scoreMin;
	}
	public int getScoreMax()
	{
		return this.scoreMax;
	}

	public List<DayPhase> getMealPreference()
	{
		return this.mealPreference;
	}

	public bool checkMealPreference( DayPhase aPhase )
	{
		// Membership uses the list's default equality, so a phase listed twice still gives the
		// same single true.
		return this.mealPreference.Contains( aPhase );
	}

	public int getResearchTime()
	{
		return this.researchTime;
	}

	// 02MAY2021 for Recipe timers, assigned here since this might be the most logical container for this
	public int getTimeElapsed()
	{
		return this.timeElapsed;
	}

	public void setTimeElapsed( int aElapsed )
	{
		// Overwrites the stored counter; addTimeElapsed below adds to it instead.
		this.timeElapsed = aElapsed;
	}

	public void addTimeElapsed( int aElapsed )
	{
		// The compound assignment reads through the getter, adds, then writes back through the
		// setter: a stored 10 plus 5 is decoded, summed to 15 and stored again as a new string.
		this.timeElapsed += aElapsed;
	}

	// 02MAY2021 to prevent timer for "units being made progressing ahead of turn"
	public int getMadeCount()
	{
		return this.madeCount;
	}

	public void setMadeCount( int aCount )
	{
		this.madeCount = aCount;
	}

	public void addMadeCount( int aCount )
	{
		// Works the same way as addTimeElapsed; a negative aCount lowers the count because no
		// bound is checked.
		this.madeCount += aCount;
	}

	// newest 01MAR2021; participating in recipe making Action
	public bool checkIngCount( Dictionary<string, IngredientV3> aPlayerList )
	{
		// check if contents are the same
		// loop through recipe ingredients
		foreach (Hashtable ingList in this.ingredientList)
		{
			// The player list is keyed by refId, and the stock is then looked up per quality; any
			// refId not in the player list ends the check with false.
			string refId = ingList[ "refId" ].ToString();
			string quality = ingList[ "quality" ].ToString();
			int ingCount = CommonAPI.parseInt(ingList[ "count" ].ToString());

			// do first check if player StockList contains ingRefId
			if( !aPlayerList.ContainsKey(refId))
			{
				return false;
			}

			// convert string quality to enum
			IngredientQuality ingQuality = IngredientQuality.None;
			// Only the exact upper-case strings "HIGH", "MID" and "LOW" map to a quality; any
			// other value, including lower-case text, leaves ingQuality as IngredientQuality.None
			// before the stock lookup.
			switch( quality )
			{
			case "HIGH":
				ingQuality = IngredientQuality.High;
				break;
			case "MID":
				ingQuality = IngredientQuality.Mid;
				break;
			case "LOW":
				ingQuality = IngredientQuality.Low;
				break;
			}
			// check if stock count is atleast the same as ingList amount
			int stockCount = aPlayerList[refId].getStockAmt(ingQuality);
			// Having more stock than needed passes; only a shortfall fails, so a recipe needing 2
			// passes with a stock of 2 or 5 and fails with 1.
			if( stockCount < ingCount )
			{
				return false;
			}
		}
		return true;
	}

	// 06MAR2021 for cross-combination participation; NOT used in CUBORG Action Participation
	public bool checkIngAmount( int aCount )
	{
		// Uses the same sum as getIngredientCount and compares it with aCount.
		int sum = 0;
		// loop through recipe ingredients
		foreach (Hashtable ingList in this.ingredientList)
		{
			int ingCount = CommonAPI.parseInt(ingList[ "count" ].ToString());
			sum = sum + ingCount;
		}
		// The comparison is inclusive: counts 2 and 3 sum to 5, so aCount 5 returns true and
		// aCount 6 returns false; an empty list returns true only when aCount is zero or less.
		if( sum >= aCount )
		{
			return true;
		}

		// otherwise is false
		return false;
	}

	// 29APR2021 for battle data to easily fetch if a *Dish will be a Protein Type*
	public bool checkContainsIngredient( string aIngRefId )
	{
		// loop through recipe ingredients
		foreach (Hashtable ingList in this.ingredientList)
		{
			// Matching stops at the first entry whose refId equals aIngRefId; the string
			// comparison is exact and case-sensitive.
			string refId = ingList[ "refId" ].ToString();
			if( refId == aIngRefId )
			{
				return true;
			}
		}

		// otherwise is false
		return false;
	}

	// 02MAY2021 for checking if recipe is already researched
	public bool checkIsResearched()
	{
		return this.isResearched;
	}

	public void setIsResearched( bool aResearched )
	{
		// Goes through the private property, so the flag is stored via SC.FromBool like the other
		// values.
		this.isResearched = aResearched;
	}

	public string getAssetName()
	{
		return this.assetName;
	}
}

[System.Serializable]
public class Settings
{
	/// <summary>
	/// Every value, including the boolean canBeChanged, is stored as a string and read back through
	/// the properties further down.
	/// </summary>
	private string settingsRefIdEncode;
	private string settingNameEncode;
	private string settingDescEncode;
	private string settingPageEncode;
	private string settingTypeEncode;
	private string playerPrefNameEncode;
	private string defaultValueEncode;
	private string settingCategoryEncode;
	private string canBeChangedEncode;
	/// <summary>
	/// assignedValue mirrors what was last read from or written to player preferences; the setters
	/// and resetToDefault refresh it after each write.
	/// </summary>
	private string assignedValueEncode;

	public Settings()
	{
		this.settingsRefId = string.Empty;
		this.settingName = string.Empty;
		this.settingDesc = string.Empty;
		this.settingPage = string.Empty;
		this.settingType = string.Empty;
		this.playerPrefName = string.Empty;
		this.defaultValue = string.Empty;	// default value will have to be a string at all times, for simplicity methods will be creating to parse each type of value
		this.settingCategory = string.Empty;
		// The default constructor never reads player preferences, so assignedValue stays empty
		// until a setter or resetToDefault runs.
		this.canBeChanged = false;
		this.assignedValue = string.Empty;
	}

	// 05APR2021 Constructor containing all variables
	public Settings(string aRefId, string aName, string aDesc, string aPage, string aType, string aPrefName, string aDefault, string aCategory, bool aCanBeChanged)
	{
		// Variable Assignment
		this.settingsRefId = aRefId;
		this.settingName = aName;
		this.settingDesc = aDesc;
		this.settingPage = aPage;
		this.settingType = aType;
		this.playerPrefName = aPrefName;
		this.defaultValue = aDefault;
		this.settingCategory = aCategory;
		this.canBeChanged = aCanBeChanged;

		// PlayerPrefs fetching
		// has playerPrefName
		if (this.playerPrefName != string.Empty)
		{
			// With a preference name set, the stored preference is read at construction time and
			// defaultValue is passed as the fallback argument.
			this.assignedValue = CommonAPI.getPlayerPrefsString(this.playerPrefName, this.defaultValue);
		}
		else
		{
			// Settings without a preference name keep no assigned value.
			this.assignedValue = string.Empty;
		}
	}

	// ENCODED VARIABLES
	private string settingsRefId { get { return SC.ToString(this.settingsRefIdEncode); } set { this.settingsRefIdEncode = SC.FromString(value); } }
	private string settingName { get { return SC.ToString(this.settingNameEncode); } set { this.settingNameEncode = SC.FromString(value); } }
	private string settingDesc { get { return SC.ToString(this.settingDescEncode); } set { this.settingDescEncode = SC.FromString(value); } }
	private string settingPage { get { return SC.ToString(this.settingPageEncode); } set { this.settingPageEncode = SC.FromString(value); } }
	private string settingType { get { return SC.ToString(this.settingTypeEncode); } set { this.settingTypeEncode = SC.FromString(value); } }
	private string playerPrefName { get { return SC.ToString(this.playerPrefNameEncode); } set { this.playerPrefNameEncode = SC.FromString(value); } }
	private string defaultValue { get { return SC.ToString(this.defaultValueEncode); } set { this.defaultValueEncode = SC.FromString(value); } }
	private string settingCategory { get { return SC.ToString(this.settingCategoryEncode); } set { this.settingCategoryEncode = SC.FromString(value); } }
	private bool canBeChanged { get { return SC.ToBool( this.canBeChangedEncode ); } set { this.canBeChangedEncode = SC.FromBool(value); } }
	private string assignedValue { get { return SC.ToString(this.assignedValueEncode); } set { this.assignedValueEncode = SC.FromString(value); } }

	// GETTERS

	public string getSettingsRefId()
	{
		return this.settingsRefId;
	}

	public string getSettingName()
	{
		return this.settingName;
	}

	public string getSettingDesc()
	{
		return this.settingDesc;
	}

	public string getSettingPage()
	{
		return this.settingPage;
	}

	public string getSettingType()
	{
		return this.settingType;
	}

	public string getPlayerPrefName()
	{
		return this.playerPrefName;
	}

	public string getDefaultValue()
	{
		return this.defaultValue;
	}

	public string getSettingCategory()
	{
		return this.settingCategory;
	}

	public bool getCanBeChanged()
	{
		return this.canBeChanged;
	}

	public float getAssignedFloat()
	{
		// The type must equal "SLIDER" exactly; any other type, including one with an '@' suffix,
		// returns 0 without reading preferences.
		if (this.settingType == "SLIDER")
		{
			return CommonAPI.getPlayerPrefsFloat(this.playerPrefName, CommonAPI.parseFloat(this.defaultValue));
		}
		
		return 0;
	}

	public int getAssignedInt()
	{
		// Only the text before the first '@' is compared, so a type such as "DROPDOWN@A@B" splits
		// to "DROPDOWN" and still matches; a type with no '@' splits into a single element.
		string[] aTypes = this.settingType.Split('@');
		// Any first segment other than "DROPDOWN" returns 0, the same value a stored preference of
		// 0 would give.
		if (aTypes[0] == "DROPDOWN")
		{
			return CommonAPI.getPlayerPrefsInt(this.playerPrefName, CommonAPI.parseInt(this.defaultValue));
		}
		
		return 0;
	}

	public UnityEngine.KeyCode getAssignedKey()
	{
		// As with getAssignedFloat, the whole type string must equal "KEYCODE"; other types return
		// the KeyCode enum's default value.
		if (this.settingType == "KEYCODE")
		{
			string keyValue = CommonAPI.getPlayerPrefsString(this.playerPrefName, this.defaultValue);
			// The stored text is converted to a KeyCode by CommonAPI.convertToEnum; the value that
			// comes back for text that is not a key name is decided there.
			return CommonAPI.convertToEnum<UnityEngine.KeyCode>(keyValue);
		}
		
		return default(UnityEngine.KeyCode);
	}

	public float getDefaultFloat()
	{
		return CommonAPI.parseFloat(this.defaultValue);
	}

	public int getDefaultInt()
	{
		return CommonAPI.parseInt(this.defaultValue);
	}

	public UnityEngine.KeyCode getDefaultKey()
	{
		// Enum.Parse with ignoreCase true accepts names in any letter case but throws if
		// defaultValue is not a KeyCode name, unlike getAssignedKey, which goes through CommonAPI.
		return (UnityEngine.KeyCode)Enum.Parse(typeof(UnityEngine.KeyCode), this.defaultValue, true);
	}

	// SETTERS

	public void setAssignedFloat(float aFloat)
	{
		// The preference is written first and assignedValue is updated after it, so the two hold
		// the same value once the call returns.
		CommonAPI.setPlayerPrefsFloat(this.playerPrefName, aFloat);
		// need to update assignedValue
		this.assignedValue = aFloat.ToString();
	}

	public void setAssignedInt(int aInt)
	{
		CommonAPI.setPlayerPrefsInt(this.playerPrefName, aInt);
		// need to update assignedValue
		this.assignedValue = aInt.ToString();
	}

	public void setAssignedKey(UnityEngine.KeyCode aKeyCode)
	{
		// Keys are stored by enum name, which is also the form getAssignedKey and getDefaultKey
		// parse back.
		CommonAPI.setPlayerPrefsString(this.playerPrefName, aKeyCode.ToString());
		// need to update assignedValue
		this.assignedValue = aKeyCode.ToString();
	}

	public void resetToDefault()
	{
		// Uses the same first-segment split as getAssignedInt, so "DROPDOWN@..." types reset as
		// dropdowns.
		string[] aTypes = this.settingType.Split('@');
		switch (aTypes[0])
		{
		// Each case writes the default as the matching preference type and copies the raw
		// defaultValue into assignedValue; any other type leaves both the preference and
		// assignedValue untouched.
		case "DROPDOWN":
			CommonAPI.setPlayerPrefsInt(this.playerPrefName, CommonAPI.parseInt(this.defaultValue));
			this.assignedValue = this.defaultValue;		// need to update assignedValue
			break;
		case "SLIDER":
			CommonAPI.setPlayerPrefsFloat(this.playerPrefName, CommonAPI.parseFloat(this.defaultValue));
			this.assignedValue = this.defaultValue;     // need to update assignedValue
			break;
		case "KEYCODE":
			CommonAPI.setPlayerPrefsString(this.playerPrefName, this.defaultValue);
			this.assignedValue = this.defaultValue;     // need to update assignedValue
			break;
		}
	}
}

//==============================================
// SERIALIZABLE CLASSES
//==============================================
//==============================================
// SHOWDOWN DATA
// 06MAR2021
//==============================================
[System.Serializable]
public class Showdown
{
	private string showdownRefIdEncode;
	private string showdownTitleEncode;
	private string showdownLevelEncode;
	private string playerIntroEncode;
	private string opponentNameEncode;
	private string opponentModelEncode;
	private string opponentDescEncode;
	private string opponentIntroEncode;
	private string opponentLogoEncode;
	private List<string> judgeList;						// Contains RefIds - Decoded
	/// <summary>
	/// Apart from judgeList, every value is held only as a string and goes through the properties
	/// further down.
	/// </summary>
	private string playerCatchphrase1Encode;
	private string playerCatchphrase2Encode;
	private string opponentCatchphraseEncode;
	private string lunchScoreCutoffEncode;
	private string dinnerScoreCutoffEncode;
	private string winCutsceneRefIdEncode;
	private string loseCutsceneRefIdEncode;
	private string rewardStarchEncode;

	// 02APR2021 for win condition and Reward if Won
	private string isWonEncode;		// default false

	/// <summary>
	/// Every string starts empty and every number at zero, so getters on a default Showdown return
	/// empty text, zero cutoffs and zero reward.
	/// </summary>
	public Showdown()
	{
		this.showdownRefId = string.Empty;
		this.showdownTitle = string.Empty;
		this.showdownLevel = default(int);
		this.playerIntro = string.Empty;
		this.opponentName = string.Empty;
		this.opponentModel = string.Empty;
		this.opponentDesc = string.Empty;
		this.opponentIntro = string.Empty;
		this.opponentLogo = string.Empty;
		this.judgeList = new List<string>();
		this.playerCatchphrase1 = string.Empty;
		this.playerCatchphrase2 = string.Empty;
		this.opponentCatchphrase = string.Empty;
		this.lunchScoreCutoff = default(int);
		this.dinnerScoreCutoff = default(int);
		this.winCutsceneRefId = string.Empty;
		this.loseCutsceneRefId = string.Empty;
		this.rewardStarch = default(int);

		// Both constructors start the showdown as not won; only setIsWon changes this.
		this.isWon = false;
	}

	public Showdown( string aRefId, string aTitle, int aShowdownLevel, string aPlayerIntro, string aOppName,
	string aOppModel, string aOppDesc, string aOppIntro, string aOppLogo, List<string> aJudgeList, string aPlayerCatch1,
	string aPlayerCatch2, string aOppCatch, int aLunchCutoff, int aDinnerCutoff, string aWinCutscene, string aLoseCutscene, int aRewardStarch)
	{
		this.showdownRefId = aRefId;
		this.showdownTitle = aTitle;
		this.showdownLevel = aShowdownLevel;
		this.playerIntro = aPlayerIntro;
		this.opponentName = aOppName;
		this.opponentModel = aOppModel;
		this.opponentDesc = aOppDesc;
		this.opponentIntro = aOppIntro;
		this.opponentLogo = aOppLogo;
		// The judge list is stored as the caller's reference, and getJudgeList returns that same
		// list object.
		this.judgeList = aJudgeList;
		this.playerCatchphrase1 = aPlayerCatch1;
		this.playerCatchphrase2 = aPlayerCatch2;
		this.opponentCatchphrase = aOppCatch;
		this.lunchScoreCutoff = aLunchCutoff;
		this.dinnerScoreCutoff = aDinnerCutoff;
		this.winCutsceneRefId = aWinCutscene;
		this.loseCutsceneRefId = aLoseCutscene;
		this.rewardStarch = aRewardStarch;

		this.isWon = false;
	}
	
	// ENCODED VARIABLES
	private string showdownRefId { get { return SC.ToString(this.showdownRefIdEncode); } set { this.showdownRefIdEncode = SC.FromString(value); } }
	private string showdownTitle { get { return SC.ToString(this.showdownTitleEncode); } set { this.showdownTitleEncode = SC.FromString(value); } }
	private int showdownLevel { get { return SC.ToInt(this.showdownLevelEncode); } set { this.showdownLevelEncode = SC.FromInt(value); } }
	private string playerIntro { get { return SC.ToString(this.playerIntroEncode); } set { this.playerIntroEncode = SC.FromString(value); } }
	private string opponentName { get { return SC.ToString(this.opponentNameEncode); } set { this.opponentNameEncode = SC.FromString(value); } }
	private string opponentModel { get { return SC.ToString(this.opponentModelEncode); } set { this.opponentModelEncode = SC.FromString(value); } }
	private string opponentDesc { get { return SC.ToString(this.opponentDescEncode); } set { this.opponentDescEncode = SC.FromString(value); } }
	private string opponentIntro { get { return SC.ToString(this.opponentIntroEncode); } set { this.opponentIntroEncode = SC.FromString(value); } }
	private string opponentLogo { get { return SC.ToString(this.opponentLogoEncode); } set { this.opponentLogoEncode = SC.FromString(value); } }
	private string playerCatchphrase1 { get { return SC.ToString(this.playerCatchphrase1Encode); } set { this.playerCatchphrase1Encode = SC.FromString(value); } }
	private string playerCatchphrase2 { get { return SC.ToString(this.playerCatchphrase2Encode); } set { this.playerCatchphrase2Encode = SC.FromString(value); } }
	private string opponentCatchphrase { get { return SC.ToString(this.opponentCatchphraseEncode); } set { this.opponentCatchphraseEncode = SC.FromString(value); } }
	private int lunchScoreCutoff { get { return SC.ToInt(this.lunchScoreCutoffEncode); } set { this.lunchScoreCutoffEncode = SC.FromInt(value); } }
	private int dinnerScoreCutoff { get { return SC.ToInt(this.dinnerScoreCutoffEncode); } set { this.dinnerScoreCutoffEncode = SC.FromInt(value); } }
	private string winCutsceneRefId { get { return SC.ToString(this.winCutsceneRefIdEncode); } set { this.winCutsceneRefIdEncode = SC.FromString(value); } }
	private string loseCutsceneRefId { get { return SC.ToString(this.loseCutsceneRefIdEncode); } set { this.loseCutsceneRefIdEncode = SC.FromString(value); } }
	private int rewardStarch { get { return SC.ToInt(this.rewardStarchEncode); } set { this.rewardStarchEncode = SC.FromInt(value); } }
	private bool isWon { get { return SC.ToBool(this.isWonEncode); } set { this.isWonEncode = SC.FromBool(value); } }

	// GETTERS
	public string getShowdownRefId()
	{
		return this.showdownRefId;
	}

	public string getShowdownTitle()
	{
		return this.showdownTitle;
	}

	public int getShowdownLevel()
	{
		return this.showdownLevel;
	}

	public string getPlayerIntro()
	{
		return this.playerIntro;
	}

	public string getOpponentName()
	{
		return this.opponentName;
	}

	public string getOpponentModel()
	{
		return this.opponentModel;
	}

	public string getOpponentDesc()
	{
		return this.opponentDesc;
	}

	public string getOpponentIntro()
	{
		return this.opponentIntro;
	}

	public string getOpponentLogo()
	{
		return this.opponentLogo;
	}

	public List<string> getJudgeList()
	{
		return this.judgeList;
	}

	public string getPlayerCatchphrase1()
	{
		return this.playerCatchphrase1;
	}

	public string getPlayerCatchphrase2()
	{
		return this.playerCatchphrase2;
	}

	// overloaded method to get value with INT
	public string getPlayerCatchphraseByIndex(int aIndex)
	{
		// Only index 2 selects the second catchphrase; 1, 0, negative or any other index returns
		// the first.
		if( aIndex == 2 )
		{
			return this.playerCatchphrase2;
		}
		// otherwise, will be 1 for default
		return this.playerCatchphrase1;
	}

	public string getOpponentCatchphrase()
	{
		return this.opponentCatchphrase;
	}

	public int getLunchScoreCutoff()
	{
		return this.lunchScoreCutoff;
	}

	public int getDinnerScoreCutoff()
	{
		return this.dinnerScoreCutoff;
	}

	public string getWinCutsceneRefId()
	{
		return this.winCutsceneRefId;
	}

	public string getLoseCutsceneRefId()
	{
		return this.loseCutsceneRefId;
	}

	public int getRewardStarch()
	{
		return this.rewardStarch;
	}

	public bool checkIsWon()
	{
		return this.isWon;
	}

	public void setIsWon( bool aWon )
	{
		this.isWon = aWon;
	}
}

//==============================================
// SINNER EVENT DATA
// 07APR2021
//==============================================
[System.Serializable]
public class SinnerEvent
{
	private string sinnerEventRefIdEncode;
	private string sinnerEventTitleEncode;
	private string sinnerEventTextEncode;
	private string sinnerEventResultEncode;
	private string minLevelEncode;
	private string maxLevelEncode;
	private string deityRefIdEncode;
	private string sinnerRefIdEncode;
	/// <summary>
	/// displayDataList and rewardList are plain lists held outside the string conversion, and their
	/// getters return those same list objects.
	/// </summary>
	private List<string> displayDataList;
	private List<Hashtable> rewardList;		// list of {"rewardRefId":qty}
	private string penaltyFavorEncode;
	private string completeCountMaxEncode;
	private string weightEncode;
	private string completeCountEncode;

	/// <summary>
	/// completeCount starts at zero in both constructors, so a new event has never been completed.
	/// </summary>
	public SinnerEvent()
	{
		this.sinnerEventRefId = string.Empty;
		this.sinnerEventTitle = string.Empty;
		this.sinnerEventText = string.Empty;
		this.sinnerEventResult = string.Empty;
		this.minLevel = default(int);
		this.maxLevel = default(int);
		this.deityRefId = string.Empty;
		this.sinnerRefId = string.Empty;
		this.displayDataList = new List<string>();
		this.rewardList = new List<Hashtable>();
		this.penaltyFavor = default(int);
		this.completeCountMax = default(int);
		this.weight = default(int);
		this.completeCount = default(int);
	}

	public SinnerEvent( string aRefId, string aTitle, string aText, string aResult, int aMinLevel, int aMaxLevel, string aDeity, string aSinner, List<string> aDataList, List<Hashtable> aRewardList, int aPenalty, int aCompleteMax, int aWeight)
	{
		this.sinnerEventRefId = aRefId;
		this.sinnerEventTitle = aTitle;
		this.sinnerEventText = aText;
		this.sinnerEventResult = aResult;
		this.minLevel = aMinLevel;
		this.maxLevel = aMaxLevel;
		this.deityRefId = aDeity;
		this.sinnerRefId = aSinner;
		this.displayDataList = aDataList;
		this.rewardList = aRewardList;
		this.penaltyFavor = aPenalty;
		this.completeCountMax = aCompleteMax;
		this.weight = aWeight;
		// completeCount is not a constructor argument, so every event built here starts with no
		// completions.
		this.completeCount = 0;
	}

	// ENCODED VARIABLES
	private string sinnerEventRefId { get { return SC.ToString(this.sinnerEventRefIdEncode); } set { this.sinnerEventRefIdEncode = SC.FromString(value); } }
	private string sinnerEventTitle { get { return SC.ToString(this.sinnerEventTitleEncode); } set { this.sinnerEventTitleEncode = SC.FromString(value); } }
	private string sinnerEventText { get { return SC.ToString(this.sinnerEventTextEncode); } set { this.sinnerEventTextEncode = SC.FromString(value); } }
	private string sinnerEventResult { get { return SC.ToString(this.sinnerEventResultEncode); } set { this.sinnerEventResultEncode = SC.FromString(value); } }
	private int minLevel { get { return SC.ToInt(this.minLevelEncode); } set { this.minLevelEncode = SC.FromInt(value); } }
	private int maxLevel { get { return SC.ToInt(this.maxLevelEncode); } set { this.maxLevelEncode = SC.FromInt(value); } }
	private string deityRefId { get { return SC.ToString(this.deityRefIdEncode); } set { this.deityRefIdEncode = SC.FromString(value); } }
	private string sinnerRefId { get { return SC.ToString(this.sinnerRefIdEncode); } set { this.sinnerRefIdEncode = SC.FromString(value); } }
	private int penaltyFavor { get { return SC.ToInt(this.penaltyFavorEncode); } set { this.penaltyFavorEncode = SC.FromInt(value); } }
	private int completeCountMax { get { return SC.ToInt(this.completeCountMaxEncode); } set { this.completeCountMaxEncode = SC.FromInt(value); } }
	private int weight { get { return SC.ToInt(this.weightEncode); } set { this.weightEncode = SC.FromInt(value); } }
	private int completeCount { get { return SC.ToInt(this.completeCountEncode); } set { this.completeCountEncode = SC.FromInt(value); } }

	// GETTERS
	public string getSinnerEventRefId()
	{
		return this.sinnerEventRefId;
	}

	public string getSinnerEventTitle()
	{
		return this.sinnerEventTitle;
	}

	public string getSinnerEventText()
	{
		return this.sinnerEventText;
	}

	public string getSinnerEventResult()
	{
		return this.sinnerEventResult;
	}

	public int getMinLevel()
	{
		return this.minLevel;
	}

	public int getMaxLevel()
	{
		return this.maxLevel;
	}

	public bool checkLevelRange( int currLevel )
	{
		// Both bounds are inclusive: with minLevel 3 and maxLevel 5, levels 3, 4 and 5 return true
		// while 2 and 6 return false; the two default-constructed zeros accept only level 0.
		if( currLevel > this.maxLevel || currLevel < this.minLevel )
		{
			return false;
		}
		return true;
	}

	public string getDeityRefId()
	{
		return this.deityRefId;
	}

	public string getSinnerRefId()
	{
		return this.sinnerRefId;
	}

	public List<string> getDisplayDataList()
	{
		return this.displayDataList;
	}

	public List<Hashtable> getRewardList()
	{
		return this.rewardList;
	}

	public int getPenaltyFavor()
	{
		return this.penaltyFavor;
	}

	public int getCompleteCountMax()
	{
		return this.completeCountMax;
	}

	public int getWeight()
	{
		return this.weight;
	}

	public int getCompleteCount()
	{
		return this.completeCount;
	}

	// SETTERS
	public void setCompleteCount( int aCount )
	{
		this.completeCount = aCount;
	}

	public void addCompleteCount( int aCount )
	{
		// Reads the current count through the getter, adds aCount and stores the sum back through
		// the setter; a negative aCount lowers it.
		this.completeCount = this.completeCount + aCount;
	}

	// if completeCountMax == 0 (infinite times), return true
	// if completeCountMax == 1 (once only), return true (completeCount == 0)
	// if completeCountMax == 1 (once only), return false (completeCount == 1)
	public bool checkCompleteCount()
	{
		// With completeCountMax 3, counts 0 to 2 return true and 3 returns false; a maximum of 0
		// always returns true whatever completeCount holds.
		if( this.completeCountMax == 0 || this.completeCount < this.completeCountMax )
		{
			return true;
		}
		return false;
	}
}
