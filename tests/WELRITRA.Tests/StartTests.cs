// Tests of the start: the scenes built by the start's own builders run a new game, and a saved game continues.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class StartTests
{
    static readonly List<string> exceptions = new List<string>();

    static StartTests()
    {
        // Saves and PlayerPrefs of these tests go to a folder of their own.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "welritra-start-tests-" + Guid.NewGuid().ToString("N")));
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception) exceptions.Add(text + "\n" + stack);
        };
        SceneBuilders.Install();
    }

    static bool GameSceneIsUp() => Scenes.IsGameScene && Toolbox.instance != null && Toolbox.instance.hasStarted;

    [Fact]
    public void GameSceneRunsANewGame()
    {
        exceptions.Clear();
        Game.current = null;
        SceneManager.LoadScene(Scenes.GAME_SCENE);
        Loop.RunFrames(90);

        Assert.True(GameSceneIsUp());
        Assert.NotNull(Toolbox.instance.player);
        Assert.True(Game.current.isNewGame);
        Assert.True(Game.current.totalPlaytime >= 2);
        Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
    }

    [Fact]
    public void NewGameFromTheMenuSavesAndContinues()
    {
        exceptions.Clear();
        Game.current = null;
        SceneManager.LoadScene(Scenes.MAINMENU_SCENE);
        Loop.RunFrames(2);
        Program.NewGame("Tess");
        Assert.True(Program.RunUntil(GameSceneIsUp, 3000));
        Loop.RunFrames(30);
        SaveGame.DoSaveOperations();
        SaveLoad.Save();

        // The next launch reads the saves from disk, then the player clicks continue.
        SaveLoad.Load();
        Game.current = null;
        SceneManager.LoadScene(Scenes.MAINMENU_SCENE);
        Loop.RunFrames(2);
        UnityEngine.Object.FindObjectOfType<ContinueLatestSaveButton>().button.onClick.Invoke();
        Assert.True(Program.RunUntil(GameSceneIsUp, 300));

        Assert.Equal("Tess", Game.current.savefileName);
        Assert.True(Game.current.totalPlaytime >= 1);
        Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
    }
}
