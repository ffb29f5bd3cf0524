/*
 * Program-wide settings kept as fields of one static class: build switches, the interface
 * language, gameplay tuning numbers, reference data file names, timing and layout values, hex
 * color strings and audio filter cutoffs. Const members are copied into calling code at compile
 * time. The static fields are read at run time and can be reassigned while the game runs.
 */
using System;
using UnityEngine;

public static class Constants {
	public const String VERSION = "1.0.6";
	public const Boolean DEMO = false; // change in math as well
	public const Boolean STEAM = true;
	public const Int32 STEAM_APPID = 0; // placeholder: set the store app id
	public const Boolean MACAPPSTORE = false;
	public const Boolean GOG = false;

	/// <summary>
	/// Read from PlayerPrefs under the key language, defaulting to the English enum name, and
	/// converted by CommonAPI. As a static initializer it runs once, so a later change to the
	/// stored preference is only seen if this field is assigned again.
	/// </summary>
	public static LanguageType LANGUAGE = CommonAPI.convertStringToLanguageType(PlayerPrefs.GetString("language",LanguageType.kLanguageTypeEnglish.ToString()));

	public const Int32 MAXSTATIONSLOT = 4;

	public const Single ESSENCEFAVORCHANCE = 0.5f;

	public const Single ESSENCEDROPCHANCE = 0.1f;

	public const Int32 STARTINGFAVOR = 10;

	public const Single FAVOREXP_A = 1f;
	public const Single FAVOREXP_B = 1f;
	public const Single FAVOREXP_C = 1f;
	public const Single FAVORTIMEBONUS_MULT = 1f;
	public const Single WASHSPD_MULT = 0.5f;

	public const Int32 DEBUG_GODEXP = 200;

	public const Boolean DOWNLOAD = false; // backup all the ref data files, including stations, challenges and spells info
	public const Boolean TEXT_DEBUG = false; // for the basic translation script to run and generate defaults (at least to english)

	// constants for debug
	public const Boolean DEBUG = false;
	public const Boolean START_SCREEN = true;
	/// <summary>
	/// Volume step size; twenty steps of 0.05 span the full range from 0 to 1.
	/// </summary>
	public static Single VOLUME_INTERVAL = 0.05f;

	// #region database & server
	public const String ENCODE_KEY_REF_DATA = "REF_DATA_KEY_PLACEHOLDER";
	public const String ENCODE_KEY_DYN_DATA = "DYN_DATA_KEY_PLACEHOLDER";
	public const String PATH_REF_DATA = "Resources/Data/";
	public const String PATH_SAVE_DATA_NEW = "/Zallelia Entertainment GmbH/HPWTH/"; // use Application.persistentDataPath (Documents for MAC, AppSettings for Win)

	public const String REF_FILE_ENG = "HPHPREFDATA"; // default language

	/// <summary>
	/// Localized reference data files share the default file's base name plus a language suffix;
	/// this class only names them.
	/// </summary>
	public const String REF_FILE_JAP = "HPHPREFDATA_JAP";
	public const String REF_FILE_RUSSIA = "HPHPREFDATA_RUS";
	public const String REF_FILE_FRENCH = "HPHPREFDATA_FRE";
	public const String REF_FILE_GERMANY = "HPHPREFDATA_GER";
	public const String REF_FILE_POLISH = "HPHPREFDATA_POL";
	public const String REF_FILE_SIM_CHINESE = "HPHPREFDATA_SIMCHI"; 
	public const String REF_FILE_TRAD_CHINESE = "HPHPREFDATA_TRADCHI"; 

	public const Single TIME_INTERVAL = 0.1f; // time interval between server and client
	public const Int32 FPS = 8; // number of frames swapped per second
	// #endregion
	
	public static Single SCREEN_TRANSITION = 0.7f;
	public static Single TOOLTIP_FIXED_WIDTH = 280f;
	public static Single TOOLTIP_MARGINS = 12f;
	public const Single TEXT_SPEED = 0.05f;
	public const Single TEXT_PAUSE = 1f;
	public const Boolean ENCRYPTED = true;
	public const Boolean SANDBOX = true;
	public static Int32 HEAVEN_STAT = 200;
	public static Single HEAVEN_PENALTY = 0.05f;
	public static Single HEAVEN_REWARD = 0.05f;
	public static Int32 COMPLETE_OBJECTIVE_EXP = 500;
	public static Int32 COMPLETE_OBJECTIVE_INGREDIENT = 1;
	public static Int32 FACE_COUNT = 16;
	public static Int32 FACEHAIR_COUNT = 16;
	public const string SERVER_URL = "http://203.0.113.10/HPHP/Development/DarkEngineConnection.php";
	public const string SAVEDIR = "WTHDir.txt";
	public static string PLAYER_INITIAL_RANGE =  "1001"; // s2-001
	public static string PLAYER_INITIAL_LAB =  "";
	public static string PLAYER_INITIAL_BAR =  "";
	public static string PLAYER_INITIAL_PIT =  "4001"; // challenge 1 tutorial lab
	
	public const Single sensitivity = 0.5f;
	public const Single scrollSensitivity = 15f; //Percentage
	public const Single zoomSensitivity = 10f; //Speed
	
	/// <summary>
	/// 1600 by 900 is a 16:9 base size.
	/// </summary>
	public const Single widthBase = 1600;
	public const Single heightBase = 900;
	/// <summary>
	/// Static, so it can be changed at run time, unlike the constants around it.
	/// </summary>
	public static Int32 GRID_SIZE = 12;

	/// <summary>
	/// Colors are hex digit strings without a leading '#'. Most have six digits, and the cutscene
	/// text color has eight.
	/// </summary>
	public const String COLOR_LIGHTRED = "E54242";
	public const String COLOR_RED = "FF4842";
	public const String COLOR_GREEN = "56AE59";
	public const String COLOR_YELLOW = "FFD84A";
	public const String COLOR_ORANGE = "FA9532";
	public const String COLOR_PURPLE = "D484F5";
	public const String COLOR_BLUE = "1FC0C6";
	public const String COLOR_WHITE = "FFFFFF";
	public const String COLOR_GREY = "808080";
	public const String COLOR_LIGHTGREY = "C0C0C0";
	public const String COLOR_WHETSAPPHIGHLIGHT = "D484F5";
	public const String COLOR_CUTSCENETEXT = "2D2D2DFF";

	public const String COLOR_STARCH = "3FCAEF";
	public const String COLOR_FAVOR = "FA9532";
	public const String COLOR_MALICE = "3E7EBA";
	public const String COLOR_PRIDE = "ED1C24";
	public const String COLOR_GREED = "EDC01A";
	public const String COLOR_APATHY = "78C043";

	public const String COLOR_HIGH = "F59231";
	public const String COLOR_MID = "2ECBF7";
	public const String COLOR_LOW = "4DCF5A";
	
	/// <summary>
	/// Filter cutoffs come in off and on pairs: the high-pass goes from 10 when off to 1000 when
	/// on, and the low-pass from 10000 when off to 750 when on.
	/// </summary>
	public const Single HIGH_PASS_OFF = 10f;
	public const Single HIGH_PASS_ON = 1000f;
	public const Single LOW_PASS_OFF = 10000f;
	public const Single LOW_PASS_ON = 750f;
}
