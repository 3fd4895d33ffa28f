/*
 * Names the project's scenes and reports which one is active by comparing the active scene's name
 * with fixed strings, asking SceneManager again on each access. isGameScene prefers the value Main
 * stored in Awake; IsGameScene is the live check and also matches any scene name that contains
 * "GameScene". getGameScene picks the scene to open when play starts.
 */
using UnityEngine.SceneManagement;

public class Scenes
{
	public const string PRELOADER_SCENE = "Preloader";

	public const string POSTLOADER_SCENE = "Postloader";

	public const string MAINMENU_SCENE = "MainMenuScene";

	public const string LOADING_SCENE = "LoadingScene";

	public const string GAME_SCENE = "GameScene";

	public const string CUTSCENE = "Cutscene";

	public const string HOME_SCENE = "HomeScene";

	public const string ASCEND_SCENE = "AscendScene";

	public const string END_SCENE = "EndScene";

	public const string FINISH_SCENE = "FinishScene";

	public const string AscendAnimationScene = "AscendAnimationScene";

	public const string SELECT_LANGUAGE_SCENE = "SelectLanguageScene";

	public const string SELECT_QUALITY_SCENE = "SelectQualityScene";

	public const string FULL_VERSION_SCENE = "FullVersion";

	public const string IMPORT_SCENE = "ImportScene";

	/// <summary>
	/// Uses the live check when no Main exists. Main's Awake reads IsGameScene rather than this
	/// property, so the stored value comes from the live check.
	/// </summary>
	public static bool isGameScene => Main.instance != null ? Main.instance.isGameScene : IsGameScene;

	/// <summary>
	/// These literals repeat the constants above, so renaming a scene means updating both; some
	/// checks, such as LeaderboardScene, have no constant.
	/// </summary>
	public static bool isMainMenu => SceneManager.GetActiveScene().name == "MainMenuScene";

	public static bool isHomeScene => SceneManager.GetActiveScene().name == "HomeScene";

	public static bool isCutscene => SceneManager.GetActiveScene().name == "Cutscene";

	public static bool isLeaderboardScene => SceneManager.GetActiveScene().name == "LeaderboardScene";

	public static bool isEndScene => SceneManager.GetActiveScene().name == "EndScene";

	public static bool isFinishScene => SceneManager.GetActiveScene().name == "FinishScene";

	public static bool isAscendAnimationScene => SceneManager.GetActiveScene().name == "AscendAnimationScene";

	public static bool isAscendScene => SceneManager.GetActiveScene().name == "AscendScene";

	public static bool isSelectLanguageScene => SceneManager.GetActiveScene().name == "SelectLanguageScene";

	public static bool isSelectQualityScene => SceneManager.GetActiveScene().name == "SelectQualityScene";

	public static bool isFullVersionScene => SceneManager.GetActiveScene().name == "FullVersion";

	public static bool isCharSelectScene => SceneManager.GetActiveScene().name == "CharSelectScene";

	public static bool isMainMenuOrCharSelect => isMainMenu || isCharSelectScene;

	public static bool isBoathouseScene => SceneManager.GetActiveScene().name == "BoathouseScene";

	public static bool isCaveScene => SceneManager.GetActiveScene().name == "CaveScene";

	public static bool isLobby => SceneManager.GetActiveScene().name == "LobbyScene";

	public static bool isBeyondTheSeaScene => SceneManager.GetActiveScene().name == "BeyondTheSeaScene";

	public static bool isBuildPlayerBase => SceneManager.GetActiveScene().name == "BuildPlayerBaseScene";

	public static bool isBuildPlayerBaseOrRocketCinematic => isBuildPlayerBase || SceneManager.GetActiveScene().name == "RocketCinematic";

	public static bool isTDIsland => SceneManager.GetActiveScene().name == "TDIsland";

	public static bool isBuildingManagerScene => SceneManager.GetActiveScene().name == "BuildingManagerScene";

	public static bool isSimulatorScene => SceneManager.GetActiveScene().name == "SimulatorScene";

	public static bool isAISimulatorScene => SceneManager.GetActiveScene().name == "AISimulatorScene";

	public static bool isWallpaperScene => SceneManager.GetActiveScene().name == "Wallpaper";

	public static bool IsGameScene
	{
		get
		{
			// An exact match returns true at once; otherwise a substring test is used, so
			// "GameScene_Test" and "MyGameScene" both count.
			if (!(SceneManager.GetActiveScene().name == "GameScene"))
			{
				return SceneManager.GetActiveScene().name.Contains("GameScene");
			}
			return true;
		}
	}

	public static string getGameScene()
	{
		// With only one scene in the build list, the game scene name is returned and the loading
		// screen is skipped.
		if (SceneManager.sceneCountInBuildSettings == 1)
		{
			return "GameScene";
		}
		// Returns the loading scene name when asynchronous operations are supported, and the game
		// scene name otherwise.
		if (Game.supportAsyncOperations)
		{
			return "LoadingScene";
		}
		return "GameScene";
	}
}
