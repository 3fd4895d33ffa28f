/*
 * Holds the game's save slots, settings and shortcut keys in static state and moves them between
 * memory and storage. Everything is written with BinaryFormatter. On builds that are not WebGL the
 * bytes become Base64 text, are run through StringCipher and are written as ".st" files. WebGL
 * builds write the raw bytes under the /idbfs path, and the PlayerPrefs path stores plain Base64
 * strings. Load rebuilds savedGames and replaces settings, shortcutKeys and multiplayerGame, and
 * the save methods then patch savedGames in place so menus see new saves. setCurrentGame keeps the
 * lastGamePlayed flags and the LastGamePlayed PlayerPrefs key in step with Game.current.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System;

public static class SaveLoad
{
    /// <summary>
    /// One entry per known save. Save paths replace the entry whose fileName matches, or append
    /// one. Load and LoadGameFiles assign a new list, so a reference taken before a reload no
    /// longer sees updates.
    /// </summary>
    public static List<Game> savedGames = new List<Game>();
    /// <summary>
    /// Read by both getSaveFileStringEncrypted and GetGameFromString, so a file written with one
    /// setting only reads back with the same setting.
    /// </summary>
    static bool encrypt = true;
    public static Settings settings = new Settings();
    public static ShortcutKeys shortcutKeys = new ShortcutKeys();
    /// <summary>
    /// Name of the single main save on WebGL. Save writes it, the WebGL autosave reuses it, and
    /// Load reads only this one.
    /// </summary>
    public static string FILE0 = "File0";

    /// <summary>
    /// Filled only from the "_autosave" PlayerPrefs key. File autosaves go into savedGames instead.
    /// </summary>
    public static Game autosave;
    /// <summary>
    /// The file and PlayerPrefs branches of Load fall back to a new Game, so after them it is not
    /// null.
    /// </summary>
    public static Game multiplayerGame;

    /// <summary>
    /// _autosaveRunning is read and written under AutosaveGuard because it is cleared from a task
    /// continuation as well as from the main thread.
    /// </summary>
    private static readonly object AutosaveGuard = new object();
    private static bool _autosaveRunning = false;

    /// <summary>
    /// Takes a deep copy of the current game on the calling thread, writes it on a worker task,
    /// then returns to the main thread through MainThreadDispatcher to update savedGames and show
    /// the save icon. A call made while another is still running returns at once and is not queued.
    /// </summary>
    public static void AutosaveAsync()
    {
        if (Game.current == null)
        {
            Debug.LogError("SaveLoad.Autosave: Game.current null");
            return;
        }

        if (Application.isEditor && !Main.instance.gameData.autoSaveInEditor)
        {
            Debug.LogWarning("You are playing in editor with autosave disabled. Autosave has been skipped.");
            return;
        }

        if (Main.instance.enterPlayModeData.saveAndLoadFromScriptableObject && Application.isEditor)
            return;

        // Test and set happen under one lock, so two overlapping calls cannot both pass.
        lock (AutosaveGuard)
        {
            if (_autosaveRunning) return;
            _autosaveRunning = true;
        }

        try
        {
            // Autosaves rotate through three names. For example, a stored index of 1 gives
            // "Autosave_1" (or "Autosave_1_Demo") and leaves 2 stored. An index of 2 gives
            // "Autosave_2" and wraps back to 0.
            string autosaveFilename = "Autosave_" + autoSaveIndex + (Main.instance.gameData.isDemo ? "_Demo" : "");
            autoSaveIndex++;
            if (autoSaveIndex >= 3) autoSaveIndex = 0;

            // Set before cloning so the copy on disk carries the new save time.
            Game.current.dateLastSaved = DateTime.Now;

            var sw = System.Diagnostics.Stopwatch.StartNew();
            // The worker serializes this snapshot, so play on the main thread can change
            // Game.current while the write runs.
            var cloned = DeepCopy.Clone(Game.current);
            cloned.fileName = autosaveFilename;

            var t = System.Threading.Tasks.Task.Run(async () =>
            {
                await SaveToDiskAsync.Save(cloned, autosaveFilename);

                // savedGames and SaveIcon are touched only inside this callback, which runs on the
                // main thread.
                MainThreadDispatcher.Post(() =>
                {
                    bool found = false;
                    for (int i = 0; i < savedGames.Count; i++)
                    {
                        if (savedGames[i].fileName == autosaveFilename)
                        {
                            savedGames[i] = cloned;
                            found = true;
                            break;
                        }
                    }
                    if (!found) savedGames.Add(cloned);

                    sw.Stop();
                    Debug.Log("Autosave (background): " + sw.ElapsedMilliseconds + " ms");
                    SaveIcon.instance.Show();
                    // Success path releases the guard only after the list has been updated.
                    lock (AutosaveGuard) _autosaveRunning = false;
                });
            });
            // If the write throws, the posted callback never runs, so this faulted-only
            // continuation releases the guard instead.
            t.ContinueWith(task =>
            {
                lock (AutosaveGuard) _autosaveRunning = false;
                Debug.LogException(task.Exception);
            }, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);

        }
        catch (System.Exception e)
        {
            // Catches failures before the task starts, such as in DeepCopy.Clone, and releases the
            // guard so later autosaves are not blocked.
            lock (AutosaveGuard) _autosaveRunning = false;
            MessageScript.instance.DisplayMessageWithKey("Failed to save.", "", 2);
            PopupBox.instance.OpenErrorPopupAndTellPlayerToReportOnDiscordOrQQ(e);
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// True only when no slot is loaded and there is no PlayerPrefs autosave either.
    /// </summary>
    public static bool HasNoSavefiles => (savedGames.Count == 0 && autosave == null);
    public static bool UseTextFile => true;
    /// <summary>
    /// Every platform except WebGL uses files. The same test picks the read path in Load.
    /// </summary>
    public static bool saveGameAsFiles => (!Game.isWebGL());
    public static bool loadGameFromFiles => (!Game.isWebGL());

    /// <summary>
    /// Stores unencrypted Base64 of the BinaryFormatter bytes. LoadFileFromPlayerPrefs is the
    /// matching reader.
    /// </summary>
    public static void SaveFileToPlayerprefs(string filename, object obj)
    {
        MemoryStream memoryStream = new MemoryStream();
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        binaryFormatter.Serialize(memoryStream, obj);

        string save = Convert.ToBase64String(memoryStream.ToArray());
        PlayerPrefs.SetString(filename, save);
    }

    /// <summary>
    /// Produces Base64 of the BinaryFormatter bytes, ciphered with passPhrase when encrypt is set.
    /// GetGameFromString undoes the steps in reverse order.
    /// </summary>
    public static string getSaveFileStringEncrypted(object obj)
    {
        MemoryStream memoryStream = new MemoryStream();
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        binaryFormatter.Serialize(memoryStream, obj);

        string save = Convert.ToBase64String(memoryStream.ToArray());
        if (!encrypt) return save;
        return StringCipher.Encrypt(save, passPhrase);
    }

    /// <summary>
    /// Reverses getSaveFileStringEncrypted. An empty string returns null at once. A decrypt, Base64
    /// or deserialize error, or an object that is not a T, is logged and also returns null. Callers
    /// treat null as "no usable save".
    /// </summary>
    public static T GetGameFromString<T>(string encryptedString) where T : class
    {
        if (encryptedString == "")
        {
            return null;
        }
        try
        {
            string d;
            if (encrypt)
            {
                d = StringCipher.Decrypt(encryptedString, passPhrase);
            }
            else
            {
                d = encryptedString;
            }

            // The binder limits which types the bytes may create. See SaveFileBinder.
            BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new SaveFileBinder() };
            MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(d));
            return (T)binaryFormatter.Deserialize(memoryStream);

        }
        catch (Exception e)
        {
            Debug.LogError("Decryption failed. (Reason: " + e + ")");
            return null;
        }
    }

    /// <summary>
    /// JsonUtility errors are logged and give null, the same contract as GetGameFromString.
    /// </summary>
    public static Game TryToImportGameFromJsonString(string json)
    {
        try
        {
            Game g = JsonUtility.FromJson<Game>(json);
            return g;
        }
        catch (Exception e)
        {
            Debug.LogError("Decryption failed. (Reason: " + e + ")");
            return null;
        }
    }

    /// <summary>
    /// A missing key reads as an empty string and returns default(T) without logging. A corrupt
    /// value is logged and also returns default(T).
    /// </summary>
    public static T LoadFileFromPlayerPrefs<T>(string filename)
    {
        try
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new SaveFileBinder() };
            string loadedString = PlayerPrefs.GetString(filename, string.Empty);
            if (loadedString == string.Empty) return default(T);
            MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(loadedString));
            return (T)binaryFormatter.Deserialize(memoryStream);

        }
        catch (Exception e)
        {
            Debug.LogError("SaveLoad.LoadFileFromPP(): Failed " + filename + " (Reason: " + e + ")");
            return default(T);
        }
    }

    /// <summary>
    /// Routes settings to the same store the games use: an encrypted text file in a "Settings"
    /// folder under the save path, or the WebGL or PlayerPrefs store. When Main.instance is
    /// missing, the scriptable-object check is skipped and the save goes ahead.
    /// </summary>
    public static void saveSettings()
    {

        //Do not save settings when doing scriptable object
        if (Main.instance)
            if (Main.instance.enterPlayModeData.saveAndLoadFromScriptableObject && Application.isEditor)
                return;

        if (saveGameAsFiles)
        {
            // LoadGameFiles lists only the top level of the save folder, so this "Settings"
            // subfolder is never mistaken for a game save.
            ReadWriteTextFile.WriteString("Settings", getSaveFileStringEncrypted(settings), ReadWriteTextFile.saveFilePath + "/Settings/", extension);
            Debug.Log("Saved settings to file");
        }
        else
        {
            if (UsePlayerPrefs())
            {
                SaveFileToPlayerprefs("Settings", settings);
                PlayerPrefs.Save();
            }
            else
            {
                SaveWebGL("Settings", settings);
            }
        }
    }

    /// <summary>
    /// Same routing as saveSettings, but reads Main.instance without a null check.
    /// </summary>
    public static void SaveShortcutKeys()
    {
        //Do not save shortcut keys when doing scriptable object
        if (Main.instance.enterPlayModeData.saveAndLoadFromScriptableObject && Application.isEditor)
            return;

        if (saveGameAsFiles)
        {
            ReadWriteTextFile.WriteString("ShortcutKeys", getSaveFileStringEncrypted(shortcutKeys), ReadWriteTextFile.saveFilePath + "/Settings/", extension);
            Debug.Log("Saved shortcutKeys to file");
        }
        else
        {
            if (UsePlayerPrefs())
            {
                SaveFileToPlayerprefs("ShortcutKeys", shortcutKeys);
                PlayerPrefs.Save();
            }
            else
            {
                SaveWebGL("ShortcutKeys", shortcutKeys);
            }
        }
    }

    /// <summary>
    /// Writes raw BinaryFormatter bytes with no Base64 or cipher step. FileMode.Create overwrites
    /// any earlier file with that name.
    /// </summary>
    static void SaveWebGL(string fileName, object savefile)
    {
        var savePath = "/idbfs/lorvobexyyz/" + fileName + ".data";
        if (!Directory.Exists(savePath))
        {
            Directory.CreateDirectory(webPath);
        }

        using (FileStream file = new FileStream(savePath, FileMode.Create))
        {
            new BinaryFormatter().Serialize(file, savefile);
            file.Close();
        }
    }

    /// <summary>
    /// Reads the file written by SaveWebGL. A missing or corrupt file is logged as "not found" and
    /// returns null. The "as T" cast also returns null when the stored object is another type.
    /// </summary>
    static T LoadWebGL<T>(string fileName) where T : class
    {
        string savePath = "/idbfs/lorvobexyyz/" + fileName + ".data";
        try
        {
            using (FileStream file = File.Open(savePath, FileMode.Open))
            {
                byte[] bytes = new byte[file.Length];
                file.Read(bytes, 0, (int)file.Length);
                file.Close();
                MemoryStream ms = new MemoryStream(bytes);
                return new BinaryFormatter { Binder = new SaveFileBinder() }.Deserialize(ms) as T;
            }
        }
        catch (System.Exception)
        {
            Debug.Log(savePath + " not found");
            return null;
        }
    }

    public static void DeleteWebGLSave(string fileName)
    {
        // Builds the same "/idbfs/.../name.data" path that SaveWebGL and LoadWebGL use.
        string savePath = Path.Combine(webPath, fileName + ".data");
        if (File.Exists(savePath))
        {
            File.Delete(savePath);
            Debug.Log("Deleted save file: " + savePath);
        }
        else
        {
            Debug.LogWarning("Save file not found: " + savePath);
        }
    }

    /// <summary>
    /// Chooses between PlayerPrefs and the WebGL file store for builds that do not save to files.
    /// It returns false, so those callers go to SaveWebGL and LoadWebGL.
    /// </summary>
    public static bool UsePlayerPrefs()
    {
        return false;
    }

    /// <summary>
    /// Clears only the in-memory autosave and its PlayerPrefs key. File autosaves named
    /// "Autosave_N" are left in place.
    /// </summary>
    public static void DeleteAutosave()
    {
        autosave = null;
        PlayerPrefs.DeleteKey("_autosave");
        PlayerPrefs.Save();
    }

    public static void deleteSaveFile(int index)
    {
        PlayerPrefs.DeleteKey("File" + index);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Both indexes are kept in PlayerPrefs so the rotation carries over between sessions. Each get
    /// and set is a PlayerPrefs call.
    /// </summary>
    public static int autoSaveIndex { get => PlayerPrefs.GetInt("autoSaveIndex", 0); set => PlayerPrefs.SetInt("autoSaveIndex", value); }
    public static int autoSaveIndexMP { get => PlayerPrefs.GetInt("autoSaveIndexMP", 0); set => PlayerPrefs.SetInt("autoSaveIndexMP", value); }

    /// <summary>
    /// Main-thread autosave. Unlike AutosaveAsync, it writes Game.current directly and patches
    /// savedGames with a clone straight away.
    /// </summary>
    public static void Autosave()
    {
        if (Game.current == null)
        {
            Debug.LogError("SaveLoad.Autosave: Game.current null");
        }
        else
        {
            // The save time only moves forward. If the clock reads earlier than the stored time,
            // the stored time is kept.
            if (DateTime.Now > Game.current.dateLastSaved)
                Game.current.dateLastSaved = DateTime.Now;
        }

        if (Application.isEditor)
            if (!Main.instance.gameData.autoSaveInEditor)
            {
                Debug.LogWarning("You are playing in editor with autosave disabled. Autosave has been skipped.");
                return;
            }
        try
        {
            if (Main.instance.enterPlayModeData.saveAndLoadFromScriptableObject && Application.isEditor)
                return;

            if (saveGameAsFiles)
            {
                var _time = System.Diagnostics.Stopwatch.StartNew();

                string autosaveFilename = "Autosave_" + autoSaveIndex + (Main.instance.gameData.isDemo ? "_Demo" : "");

                SaveToDiskAsync.Save(Game.current, autosaveFilename);
                // Same three-name rotation as AutosaveAsync, advanced after the write has been
                // started.
                autoSaveIndex += 1;
                if (autoSaveIndex >= 3)
                    autoSaveIndex = 0;

                bool updated = false;
                // The list gets a clone so later play does not change what the load menu shows for
                // this autosave.
                var clonedGame = Game.current.Clone();
                clonedGame.fileName = autosaveFilename;
                for (int i = 0; i < savedGames.Count; i++)
                {
                    if (savedGames[i].fileName == autosaveFilename)
                    {
                        savedGames[i] = clonedGame;
                        updated = true;
                        break;
                    }
                }
                if (!updated)
                    savedGames.Add(clonedGame);

                _time.Stop();
                Debug.Log("Autosave: " + _time.ElapsedMilliseconds + " ms");
            }
            else
            {
                if (UsePlayerPrefs())
                {
                    SaveFileToPlayerprefs("_autosave", Game.current);
                    SaveMultiplayerFile();
                    PlayerPrefs.Save();
                }
                else
                {
                    // On WebGL the autosave overwrites the main FILE0 save rather than a rotating
                    // file.
                    SaveWebGL(FILE0, Game.current);
                }
            }
            SaveIcon.instance.Show();
        }
        catch (System.Exception excep)
        {
            MessageScript.instance.DisplayMessageWithKey("Failed to Save", "", 2);
            Debug.Log("Error autosaving. opening popup.");
            PopupBox.instance.OpenErrorPopupAndTellPlayerToReportOnDiscordOrQQ(excep);
            Debug.LogException(excep);
        }
    }

    /// <summary>
    /// Writes nothing. It only logs a warning, so multiplayer data is not saved by the PlayerPrefs
    /// paths.
    /// </summary>
    static void SaveMultiplayerFile()
    {
        Debug.LogWarning("SaveLoad.cs: Pun code commented. Unable to save.");
    }

    /// <summary>
    /// Demo builds use their own quicksave name, so demo and full-game quicksaves never share a
    /// file.
    /// </summary>
    public static string QUICKSAVE => (Main.instance.gameData.isDemo ? "_quicksaveDemo" : "_quicksave");

    /// <summary>
    /// Returns early in editor scriptable-object mode or when SimulateGame is set. A null
    /// Game.current is only logged, and execution continues.
    /// </summary>
    public static void Save() //Saves to main file
    {
        if (Main.instance.enterPlayModeData.saveAndLoadFromScriptableObject && Application.isEditor)
            return;
        if (Main.instance.gameData.SimulateGame)
            return;
        if (Game.current == null)
        {
            Debug.LogError("SaveLoad.Save: Game.current null");
        }
        else
        {
            if (DateTime.Now > Game.current.dateLastSaved)
                Game.current.dateLastSaved = DateTime.Now;
        }

        if (saveGameAsFiles)
        {
            // On file platforms the write itself is handed to the save-file manager under the
            // quicksave name.
            CanvasGlobal.instance.savefileManager.ActuallySave(QUICKSAVE);
        }
        else
        {
            if (UsePlayerPrefs())
            {
                Game.current.fileName = "File0";
                SaveFileToPlayerprefs("File0", Game.current);
                SaveMultiplayerFile();
                PlayerPrefs.Save();
            }
            else
            {
                // WebGL keeps one main save: the current game is renamed to FILE0, written, and
                // its FILE0 entry in savedGames is replaced by a clone, or one is appended.
                Game.current.fileName = SaveLoad.FILE0;
                SaveWebGL(Game.current.fileName, Game.current);
                bool updated = false;
                for (int i = 0; i < savedGames.Count; i++)
                {
                    if (savedGames[i].fileName == SaveLoad.FILE0)
                    {
                        savedGames[i] = Game.current.Clone();
                        updated = true;
                        break;
                    }
                }
                if (!updated)
                    savedGames.Add(Game.current.Clone());
                setCurrentGame();
                SaveIcon.instance.Show();
                Debug.Log("Saved: " + Game.current.fileName);
            }
        }
        SaveIcon.instance.Show();
        Debug.Log("Saved: " + Game.current.fileName);
    }

    /// <summary>
    /// Indexes below 9000 are real slots and must be free. For example, index 3 with a saved game
    /// already in slot 3 logs an error and returns, leaving Game.current unchanged. Indexes of 9000
    /// or more skip the check. The new game is not added to savedGames here.
    /// </summary>
    public static void CreateNewGame(int index)
    {
        if (index < 9000)///Create new game adds a savefile in a spot. It is invalid if there is already a game with that index.
        {
            foreach (var item in savedGames)
            {
                if (item.saveFileSlotIndex == index)
                {
                    Debug.LogError("savedGames[" + index + "] is occupied! You are trying to create a new save game in a slot that already has a savefile!\nCreateNewGame() cancelled to prevent overriding!");
                    return;
                }
            }
        }

        Game.current = new Game();
        setCurrentGame();
    }

    /// <summary>
    /// Adds the given instance itself, not a clone, so later changes to Game.current show in the
    /// list entry.
    /// </summary>
    public static void AddGameSave(Game g, int index)
    {
        Game.current = g;
        g.saveFileSlotIndex = index;
        savedGames.Add(Game.current);
        setCurrentGame();
    }

    /// <summary>
    /// Picks one of three stores. Files load settings and keys from "Settings/…" and every game
    /// file. PlayerPrefs probes keys File0 to File998. WebGL reads only FILE0. In every branch a
    /// missing or unreadable settings or keys object is replaced with defaults.
    /// </summary>
    public static void Load()
    {
        string fileLog = "";

        savedGames = new List<Game>();

        ///Load the settings
        if (loadGameFromFiles)
        {
            // Fast play mode skips reading settings from disk and starts from defaults.
            if (Main.instance.enterPlayModeData.isFastPlayMode)
            {
                settings = new Settings();
                shortcutKeys = new ShortcutKeys();
            }
            else
            {
                settings = GetGameFromString<Settings>(ReadWriteTextFile.ReadString("Settings/Settings", false, extension));
                if (settings == null)
                {
                    settings = new Settings();
                }
                else
                {
                    settings.Initialize();
                }
                shortcutKeys = GetGameFromString<ShortcutKeys>(ReadWriteTextFile.ReadString("Settings/ShortcutKeys", false, extension));
                if (shortcutKeys == null)
                {
                    shortcutKeys = new ShortcutKeys();
                }
                else
                {
                    shortcutKeys.Initialize();
                }
            }

            LoadGameFiles();

            // Even in the file branch the multiplayer game is read from PlayerPrefs.
            multiplayerGame = LoadFileFromPlayerPrefs<Game>("MultiplayerGame");
            if (multiplayerGame == null)
            {
                multiplayerGame = new Game();
            }
        }
        else if (UsePlayerPrefs())
        {
            // fileLog is filled only here, so the summary log shows slot indexes just for the
            // PlayerPrefs store.
            for (int i = 0; i < MAX_SLOTS; i++)
            {
                Game t = null;
                if (PlayerPrefs.HasKey("File" + i))
                {
                    t = LoadFileFromPlayerPrefs<Game>("File" + i);
                }
                if (t != null)
                {
                    fileLog += t.saveFileSlotIndex + ",";
                    savedGames.Add(t);
                }
            }
            autosave = LoadFileFromPlayerPrefs<Game>("_autosave");
            var _settings = LoadFileFromPlayerPrefs<Settings>("Settings");
            if (_settings != null)
            {
                settings = _settings;
                settings.Initialize();
            }
            else
            {
                Debug.Log("Settings is null. Creating one now.");
                settings = new Settings();
            }
            var _shortcutKeys = LoadFileFromPlayerPrefs<ShortcutKeys>("ShortcutKeys");
            if (_shortcutKeys != null)
            {
                shortcutKeys = _shortcutKeys;
                shortcutKeys.Initialize();
            }
            else
            {
                Debug.Log("ShortcutKeys is null. Creating one now.");
                shortcutKeys = new ShortcutKeys();
            }

            multiplayerGame = LoadFileFromPlayerPrefs<Game>("MultiplayerGame");
            if (multiplayerGame == null)
            {
                multiplayerGame = new Game();
            }
        }
        else
        {
            var t = LoadWebGL<Game>(FILE0);
            if (t != null)
            {
                Debug.Log("LoadedWebGL(Game):" + t.fileName);
                savedGames.Add(t);
            }
            var _settings = LoadWebGL<Settings>("Settings");
            if (_settings != null)
            {
                settings = _settings;
            }
            else
            {
                settings = new Settings();
            }
            var _shortcutKeys = LoadWebGL<ShortcutKeys>("ShortcutKeys");
            if (_shortcutKeys != null)
            {
                shortcutKeys = _shortcutKeys;
            }
            else
            {
                shortcutKeys = new ShortcutKeys();
            }
        }

        Debug.Log("Loaded " + savedGames.Count + " savefiles\n" + "LastPlayed:" + PlayerPrefs.GetString("LastGamePlayed") + "\nsaveFileIndex[" + fileLog + "]");

    }

    /// <summary>
    /// Lists only files directly inside the save folder whose names end in ".st". Each file's name,
    /// with path and extension removed, becomes the game's fileName and overrides any name stored
    /// inside. Files that fail to read are collected and reported together in popup 47.
    /// </summary>
    public static void LoadGameFiles()
    {
        savedGames = new List<Game>();

        bool showAutosaveLogs = Application.isEditor;
        int autosaveSkips = 0;
        int fastModeSkips = 0;

        string[] filePaths = Directory.GetFiles(ReadWriteTextFile.saveFilePath);
        List<string> failedImports = new List<string>();

        foreach (string filePath in filePaths)
        {
            if (filePath.EndsWith(extension))
            {
                // For example, "<savePath>/Slot1.st" becomes "Slot1". Every "/" and "\" and every
                // ".st" in the name is removed, not just the trailing one.
                string fileNameNoExtension = filePath.Replace(ReadWriteTextFile.saveFilePath, "").Replace("\\", "").Replace("/", "").Replace(extension, "");

                // Skip autosaves in editor mode
                if (showAutosaveLogs && fileNameNoExtension.Contains("Autosave"))
                {
                    // Editor runs skip any file whose name contains "Autosave", including the
                    // rotating autosaves.
                    autosaveSkips++;
                    continue;
                }
                
                // Skip saves that are not the last played one, but ONLY in fast play mode
                if (Main.instance && Main.instance.enterPlayModeData.isFastPlayMode && PlayerPrefs.GetString("LastGamePlayed") != "" && fileNameNoExtension != PlayerPrefs.GetString("LastGamePlayed"))
                {
                    // In fast play mode, once LastGamePlayed has been set by setCurrentGame, only
                    // that one save is loaded.
                    fastModeSkips++;
                    continue;
                }
            

                string textString = ReadWriteTextFile.ReadString(filePath, true, extension);
                var deserializedObject = GetGameFromString<Game>(textString);

                // An empty file and a file that fails to decode are both counted as failed
                // imports.
                if (textString != "" && deserializedObject != null)
                {
                    deserializedObject.fileName = fileNameNoExtension;
                    savedGames.Add(deserializedObject);
                }
                else
                {
                    failedImports.Add(fileNameNoExtension);
                    Debug.Log("Failed to import: " + fileNameNoExtension);
                }
            }
        }

        if (failedImports.Count > 0)
        {
            string saveFilesList = "";
            foreach (var item in failedImports)
            {
                saveFilesList += "\n" + item + extension;
            }
            // During startup the popup object may not exist yet, so the request is queued instead
            // of opened.
            if (PopupBox.instance == null)
                PopupBox.QueueOpenPopup(47, new string[] { saveFilesList });
            else
                PopupBox.instance.OpenPopup(47, new string[] { saveFilesList });
        }

        if (fastModeSkips > 0 && Main.instance.enterPlayModeData.isFastPlayMode)
        {
            Debug.Log("Skipped loading " + fastModeSkips + " save files because you ticked EnterPlayModeData's Fast Enter Play Mode.");
        }
        if (autosaveSkips > 0 && showAutosaveLogs)
        {
            Debug.Log("Skipped loading " + autosaveSkips + " autosaves because WELRITRA said so.");
        }
    }

    /// <summary>
    /// Clears lastGamePlayed on every other entry, compared by reference, and sets it on
    /// Game.current. It also records the current file name so LoadGameFiles can find it in fast
    /// play mode. SimulateGame runs leave that key unchanged.
    /// </summary>
    public static void setCurrentGame()
    {
        foreach (var item in savedGames)
        {
            if (item != Game.current)
                item.lastGamePlayed = false;
        }
        if (Game.current != null)
        {
            Game.current.lastGamePlayed = true;
        }

        if (!Main.instance.gameData.SimulateGame)
            PlayerPrefs.SetString("LastGamePlayed", Game.current.fileName);
    }

    public static void deleteAllSaves()
    {
        // DeleteAll wipes every PlayerPrefs key, including the autosave rotation index and
        // LastGamePlayed. Save files on disk are not deleted here, and Save then writes the fresh
        // game as the main save.
        PlayerPrefs.DeleteAll();
        savedGames = new List<Game>();
        Game.current = new Game();
        Save();
    }

    public static void deleteCurrentSave()
    {
        // Removes by reference, so only the exact Game.current instance leaves the list.
        savedGames.Remove(Game.current);
        Game.current = new Game();
        Save();
    }

    /// <summary>
    /// Writes the current game to the main save (the PlayerPrefs/WebGL path when saves are not
    /// files).
    /// </summary>
    public static void SaveCurrentGame()
    {
        Save();
    }

    public static Game GetGameFromString(string encryptedString)
    {
        return GetGameFromString<Game>(encryptedString);
    }

    /// <summary>
    /// Uses the same decrypt, Base64 and binder path as a game, so the item list and its element
    /// type must pass SaveFileBinder.
    /// </summary>
    public static List<Item> GetInventoryFromString(string encryptedString)
    {
        return GetGameFromString<List<Item>>(encryptedString);
    }

    /// <summary>
    /// Reads a game from an encrypted (or JSON) string into the given slot, replacing what the
    /// slot held, and saves it. False when the string holds no readable game.
    /// </summary>
    public static bool importGameFromEncryptedStringMarmo(string s, int index, bool isJson = false)
    {
        Game g = isJson ? TryToImportGameFromJsonString(s) : GetGameFromString<Game>(s);
        if (g == null)
        {
            return false;
        }
        // Clears every entry in the target slot first, so after AddGameSave the slot holds only
        // the imported game.
        savedGames.RemoveAll(saved => saved.saveFileSlotIndex == index);
        AddGameSave(g, index);
        Save();
        return true;
    }

    /// <summary>
    /// Bounds the PlayerPrefs scan in Load to keys File0 to File998.
    /// </summary>
    public const int MAX_SLOTS = 999;

    /// <summary>
    /// Folder used by DeleteWebGLSave. SaveWebGL and LoadWebGL build the same folder path inline.
    /// </summary>
    const string webPath = "/idbfs/lorvobexyyz";

    /// <summary>
    /// Shared by game and settings files, and used by LoadGameFiles to decide which files are
    /// saves.
    /// </summary>
    const string extension = ".st";

    /// <summary>
    /// StringCipher key for every encrypted file. A different value makes existing files fail to
    /// decrypt, so GetGameFromString returns null for them.
    /// </summary>
    const string passPhrase = "PASSPHRASE_PLACEHOLDER";

    /// <summary>
    /// Lets a save or settings file build only the game's own types and the framework types saves hold
    /// (primitives, strings, dates, lists, enum-keyed dictionaries, key codes); any other type is refused.
    /// </summary>
    sealed class SaveFileBinder : System.Runtime.Serialization.SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // The type is looked up by assembly-qualified name. A name that does not resolve is
            // refused in the same way as a disallowed type.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsSaveType(type))
                throw new System.Runtime.Serialization.SerializationException("A save may not hold " + typeName);
            return type;
        }

        static bool IsSaveType(Type type)
        {
            // An array is allowed only if its element type is allowed. Nested arrays are checked
            // by recursing.
            if (type.IsArray) return IsSaveType(type.GetElementType());
            // A generic type passes only if each type argument passes and its open definition is
            // on the list below. For example, List<Item> passes when Item is in the game's
            // assembly and List<> is listed.
            if (type.IsGenericType)
            {
                foreach (Type argument in type.GetGenericArguments())
                    if (!IsSaveType(argument)) return false;
                type = type.GetGenericTypeDefinition();
            }
            // Enums and classes from the game's own assembly pass through the first test. The
            // mscorlib EnumEqualityComparer`1 name is the comparer BinaryFormatter stores for
            // enum-keyed dictionaries, so those dictionaries can be read back.
            return type.Assembly == typeof(SaveLoad).Assembly || type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(KeyCode)
                || type == typeof(List<>) || type == typeof(Dictionary<,>) || type == typeof(KeyValuePair<,>)
                || (type.Assembly == typeof(object).Assembly && type.FullName == "System.Collections.Generic.EnumEqualityComparer`1");
        }
    }
}
