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

    /// <summary>
    /// The engine reads its data folder once, at the first touch of a save, which may come before any scene loads.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void UseADataFolderOfTheirOwn()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "welritra-tests-" + Guid.NewGuid().ToString("N")));
    }

    static TestScenes()
    {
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

    /// <summary>The player moves the mouse onto a world point (through the main camera) and clicks there.</summary>
    public static void MouseClick(Vector3 world)
    {
        Input.MoveMouse(Camera.main.WorldToScreenPoint(world));
        Loop.RunFrames(1);
        Input.PressKey(KeyCode.Mouse0);
        Loop.RunFrames(1);
        Input.ReleaseKey(KeyCode.Mouse0);
        Loop.RunFrames(1);
    }

    /// <summary>Back in the main menu, the player clicks continue; the game scene is up with the latest save.</summary>
    public static void ContinueTheLatestSave()
    {
        Load(Scenes.MAINMENU_SCENE, null, 2);
        UnityEngine.Object.FindObjectOfType<ContinueLatestSaveButton>().button.onClick.Invoke();
        Assert.True(Program.RunUntil(() => Scenes.IsGameScene && Toolbox.instance != null && Toolbox.instance.hasStarted, 300));
    }

    public static void AssertNoException()
    {
        Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
    }
}
