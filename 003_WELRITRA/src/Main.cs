/*
 * Sets up the game when a Main wakes. Awake records the singleton, reads version numbers from
 * Application.version, makes sure the save folder exists, loads saves and picks the current game,
 * then spawns the one-time prefabs. The static flags awoken and createdObjects stop later Main
 * instances from loading or spawning again, though Game.current is still reinitialized on every
 * Initialize call. Start waits for the localization system and, in the editor only, applies the
 * saved locale index.
 */
using System.Collections;
using System.IO;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour
{
	public static Main instance;

	[Tooltip("Whether to load savefiles in Awake. Can turn this off in test scenes to speed up EnterPlayMode")]
	public bool canInitialize = true;

	[Tooltip("Whether to spawn one-time prefabs in Awake. Can turn this off in test scenes to speed up EnterPlayMode")]
	public bool canSpawnPrefabs = true;

	/// <summary>
	/// Static so their values outlast scene loads; nothing in this class resets them.
	/// </summary>
	private static bool createdObjects;

	private static bool awoken;

	public GameObject[] oneTimePrefabs;

	public GameObject stoveSDK;

	public GameData gameData;

	public EnterPlayModeData enterPlayModeData;

	[HideInInspector]
	public bool isGameScene;

	[HideInInspector]
	public bool isBoathouseScene;

	public int majorVersion;

	public int version;

	public int minorVersion;

	/// <summary>
	/// True only for a non-demo build with gameData.isSteam set.
	/// </summary>
	public static bool HAS_STEAM_ACHIEVEMENTS
	{
		get
		{
			if (!instance.gameData.isDemo)
			{
				return instance.gameData.isSteam;
			}
			return false;
		}
	}

	/// <summary>
	/// Fields are parsed before loading and spawning so that later steps can read them.
	/// </summary>
	/// <summary>
	/// The build's version, major.version.minor.
	/// </summary>
	public static string GetVersion()
	{
		return instance.majorVersion + "." + instance.version + "." + instance.minorVersion;
	}

	private void Awake()
	{
		gameData.SetIsSteamExperimental(false);
		instance = this;
		isGameScene = Scenes.IsGameScene;
		// A version of "1.4" fills majorVersion and version and leaves minorVersion at its
		// serialized value; a part that is not a number makes TryParse write 0.
		string[] array = Application.version.Split('.');
		if (array.Length >= 1)
		{
			int.TryParse(array[0], out majorVersion);
		}
		if (array.Length >= 2)
		{
			int.TryParse(array[1], out version);
		}
		if (array.Length >= 3)
		{
			int.TryParse(array[2], out minorVersion);
		}
		if (!Game.isWebGL() && !Directory.Exists(ReadWriteTextFile.saveFilePath))
		{
			Directory.CreateDirectory(ReadWriteTextFile.saveFilePath);
		}
		// The inspector toggles only matter in the editor; builds always initialize and spawn.
		if (canInitialize || !Application.isEditor)
		{
			Initialize();
		}
		if (canSpawnPrefabs || !Application.isEditor)
		{
			SpawnOneTimePrefabs();
		}
	}

	private IEnumerator Start()
	{
		yield return LocalizationSettings.InitializationOperation;
		// An index of -1 leaves the locale that the localization system picked.
		if (Application.isEditor && SaveLoad.settings.selectedLocaleIndex != -1)
		{
			LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[SaveLoad.settings.selectedLocaleIndex];
		}
	}

	public void SpawnOneTimePrefabs()
	{
		if (!createdObjects)
		{
			for (int i = 0; i < oneTimePrefabs.Length; i++)
			{
				if (oneTimePrefabs[i] == null)
				{
					Debug.LogError("Main.oneTimePrefabs[" + i + "] is null!");
					continue;
				}
				// The prefab named SteamManager is spawned only when gameData.isSteam is set;
				// every other non-null prefab is spawned and kept across scene loads.
				if (!(oneTimePrefabs[i].name == "SteamManager") || gameData.isSteam)
				{
					Object obj = Object.Instantiate(oneTimePrefabs[i]);
					// Restores the prefab's name, dropping the "(Clone)" suffix that Instantiate
					// adds.
					obj.name = oneTimePrefabs[i].name;
					Object.DontDestroyOnLoad(obj);
				}
			}
			if (gameData.isStove)
			{
				// Unlike the other prefabs, this instance is not passed to DontDestroyOnLoad.
				Object obj2 = Object.Instantiate(stoveSDK);
				obj2.name = stoveSDK.name;
			}
			createdObjects = true;
		}
	}

	public void Initialize()
	{
		// This block runs once per run; the Reinitialize call below still runs on every call.
		if (!awoken)
		{
			if (Game.isMobile())
			{
				Screen.sleepTimeout = -1;
				Application.targetFrameRate = 30;
			}
			// In the editor, enterPlayModeData can skip loading from files; settings are then
			// created fresh below if still null.
			if (!enterPlayModeData.saveAndLoadFromScriptableObject || !Application.isEditor)
			{
				SaveLoad.Load();
			}
			if (SaveLoad.settings == null)
			{
				SaveLoad.settings = new Settings();
			}
			// Only these scenes need a game in progress: the one whose file name is stored under
			// "LastGamePlayed" in PlayerPrefs is preferred, and CreateNewGame is called if none
			// matches.
			if (Scenes.isGameScene || Scenes.isEndScene || Scenes.isAscendScene || Scenes.isHomeScene || Scenes.isLeaderboardScene || Scenes.isCutscene || Scenes.isFinishScene || Scenes.isAscendAnimationScene)
			{
				if (Game.current == null)
				{
					string @string = PlayerPrefs.GetString("LastGamePlayed");
					foreach (Game savedGame in SaveLoad.savedGames)
					{
						if (savedGame.fileName == @string)
						{
							// Fast play mode plays the saved game object itself, so changes land
							// on the same object held in SaveLoad.savedGames; otherwise a clone is
							// played.
							if (enterPlayModeData.isFastPlayMode)
							{
								Game.current = savedGame;
								break;
							}
							Game.current = savedGame.Clone();
							break;
						}
					}
				}
				if (Game.current == null)
				{
					SaveLoad.CreateNewGame(9999);
				}
			}
		}
		awoken = true;
		if (Game.current != null)
		{
			Game.current.Reinitialize();
		}
	}

	/// <summary>
	/// Editor button that prints whether Game.current is null.
	/// </summary>
	[Button(null, EButtonEnableMode.Always)]
	private void CheckIfGameNull()
	{
		print(Game.current == null);
	}
}
