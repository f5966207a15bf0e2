using UnityEngine;

/// <summary>
/// Process-wide run state and constants; it lives across scene loads and saves nothing itself
/// (the current character is saved by GameData.SavePlayerInfo).
/// </summary>
public static class GameState
{
	// The remote's confirm key: each TV box sends one of these three.
	public const KeyCode DPAD_CENTER = KeyCode.Return;
	public const KeyCode DPAD_CENTER1 = KeyCode.KeypadEnter;
	public const KeyCode DPAD_CENTER2 = KeyCode.JoystickButton0;

	// Values of iCurrentScreenId; they only need to differ.
	public const int GAMESCREEN_MAIN = 0;
	public const int GAMESCREEN_LEVEL = 1;
	public const int GAMESCREEN_GAME = 2;
	public const int GAMESCREEN_FOREST = 3;
	public const int GAMESCREEN_STREET = 4;

	// Values of iCurrentState (0 while running).
	public const int GAMESTATE_PAUSED = 3;
	public const int GAMESTATE_RESUMED = 4;

	public static int iCurrentCharacter;	// 0 ZZX, 1 FEIFEI, 2 BOBI, 3 XDD, 4 CRQ
	public static int iCharacterBeforeSwitch;
	public static bool isSwitchCharacter;
	public static int iCurrentGameScene = 1;	// 1 forest ... 6 snow
	public static int iCurrentLevelSelectionId = 1;
	public static int iCurrentScreenId = GAMESCREEN_MAIN;
	public static int iCurrentState;

	public static bool isAdventureMode;
	public static bool isEndlessInAdventrue;	// levels 27+ are scored like a run; set by AdventureLevelData.SetLevel
	public static bool isAdventrueLevelDone;
	public static bool isInBossMode;
	public static bool isPKMode;
	public static bool isTutorialMode;
	public static bool isTutorialShowed;

	// Build flags: no file assigns them, so these initial values decide.
	public static bool isPkEnabled = false;
	public static bool isPlatformBuild = false;
	public static bool isXiaomiBuild = false;
	public static bool bEnableWulingGuide = true;

	public static string preloadLevelName = "MainScene";	// what the loader scenes load next
	public static string strDieCause = string.Empty;
}
