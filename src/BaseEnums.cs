/// <summary>
/// Shared game-wide enumerations and one constants class, covering facilities, ingredients, day
/// phases, screen states, popups, upgrades, model animations, stats, tooltips, languages and
/// inventory tabs. No enum here assigns explicit numbers, so each member's value is its position
/// counting from zero, and inserting a member shifts the value of every member after it. Most enums
/// end with a None-style member that can stand for "unset". Because None comes last,
/// default(FacilityType) is Range, not None.
/// </summary>
public enum FacilityType
{
	Range,
	Laboratory,
	Bar,
	Pit,
	None
};

public enum IngredientQuality
{
	High,
	Mid,
	Low,
	None
}

/// <summary>
/// Describes the current phase of the day.
/// </summary>
public enum DayPhase
{
	/// <summary>
	/// Prep is value 0, so a DayPhase field that was never assigned reads as Prep rather than None.
	/// </summary>
	Prep,
	Breakfast,
	Lunch,
	Dinner,
	None
};

/// <summary>
/// Describes what state the game view is currently in.
/// </summary>
public enum GameState
{
	/// <summary>
	/// GameState has no None member; Sort is value 0 and is also the default of an unassigned
	/// GameState.
	/// </summary>
	Sort,
	Choice,
	Kitchen,
	Research,
	Bar,
	Tribute,
	Maintenance,
	StationShop,
	PlaceStation,
	Inventory,
	StationModule,
	Result,
	StarchShop,
	GameOver,
	Showdown,
	Layout,
	Progression,
	Cutscene,
	Tutorial,
	Idle,
	Logo,
	Popup,
	Settings,
	StartScreen,
	IntroScene,
	DisasterStation
};

public enum GeneralWarningPopupType
{
	NotEnoughResource,
	cancelStationProcess,
	cancelStationMaintenace,
	cancelStationBuffDebuff,
	cancelFacBuffDebuff,
	skipTutorial,
	saveOverwrite,
	loadConfirm,
	newGameSaveOverwrite,
	backToMenu,
	quit,
	resolution,
	resetConfirm,
	shortcutsConfirm,
	settingTimedConfirm,
	None
};

public enum GeneralPopupType
{
	replaceStation,
	replaceDiscardStation,
	clearOutputStation,
	stationFavorShort,
	None
};

public enum UpgradeType
{
	CookTime,
	MaintenanceTime,
	WashingSpeed,
	ProcessTime,
	RecipeScore,
	GodPatience,
	GodFavorUp,
	ObjectiveTime,
	StationCost,
	StationDurability,
	StationBuildTime,
	None
};

public enum ModelAnim
{
	walk,
	happy,
	angry,
	assertive,
	bossy,
	confused,
	dance,
	excited,
	friendly,
	godhappy,
	joyfuljump,
	mockinggrin,
	sad,
	shocked,
	sigh,
	wondering,
	mocking,
	clapping,
	thinking,
	camera,
	gameover,
	idle,
	idleNeutral,
	none
};

public enum BlendShapeIndex
{
	/// <summary>
	/// Has no sentinel member, so the four members map exactly onto positions 0 to 3.
	/// </summary>
	Short,
	Tall,
	Thin,
	Fat
};

public enum SecondaryStatLevel
{
	/// <summary>
	/// Values run from LOW = 0 to HIGH = 2, so comparing the integer values orders the levels, with
	/// NONE = 3 placed above HIGH.
	/// </summary>
	LOW,
	MEDIUM,
	HIGH,
	NONE
};

public enum WorldStatMult
{
	Malice,
	Pride,
	Greed,
	Apathy,
	Height,
	Weight,
	Age,
	Dirt,
	None
};

public enum TooltipDirection
{
	TooltipDirectionTopLeft,
	TooltipDirectionTopRight,
	TooltipDirectionBottomLeft,
	TooltipDirectionBottomRight,
	TooltipDirectionNone
}

public enum LanguageType
{
	/// <summary>
	/// Blank is value 0 and is the default of an unassigned LanguageType.
	/// </summary>
	kLanguageTypeBlank,
	kLanguageTypeEnglish,
	kLanguageTypeSimChinese,
	kLanguageTypeTradChinese,
	kLanguageTypeArabic,
	kLanguageTypeBahasa,
	kLanguageTypeThai,
	kLanguageTypeGermany,
	kLanguageTypeRussia,
	kLanguageTypeJap,
	kLanguageTypeFrench,
	kLanguageTypeItalian,
	kLanguageTypeSpanish,
	KLanguageTypePolish
};

public static class InventoryTab
{
	/// <summary>
	/// Tab ids start at 1, so 0 matches no tab.
	/// </summary>
	public const int Stations = 1;
	public const int Starches = 2;
}

public enum ITEMV3TYPE
{
	STATION,
	FACILITY
}

namespace ModelEnum
{
}
