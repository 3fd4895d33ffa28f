// What the tests of the game's scenes share: a data folder of their own, the start's scene builders, and the
// exceptions the engine logged.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public static class TestScenes
{
    static readonly List<string> exceptions = new List<string>();

    static TestScenes()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "welritra-tests-" + Guid.NewGuid().ToString("N")));
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception) exceptions.Add(text + "\n" + stack);
        };
        SceneBuilders.Install();
    }

    /// <summary>Loads a scene with the given game as Game.current (null: none yet) and runs frames.</summary>
    public static void Load(string scene, Game game, int frames)
    {
        exceptions.Clear();
        Game.current = game;
        SceneManager.LoadScene(scene);
        Loop.RunFrames(frames);
    }

    public static void AssertNoException()
    {
        Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
    }

    /// <summary>Forgets the saves a test's game made (a launch, or the autosave of a long run): other tests start with none.</summary>
    public static void ForgetSaves()
    {
        SaveLoad.savedGames.Clear();
        SaveLoad.autosave = null;
        foreach (string file in Directory.GetFiles(ReadWriteTextFile.saveFilePath)) File.Delete(file);
    }
}
