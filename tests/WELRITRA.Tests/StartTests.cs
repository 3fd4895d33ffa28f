// Tests of the start: the scenes built by the start's own builders run a new game, and a saved game continues.
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class StartTests
{
    static bool GameSceneIsUp() => Scenes.IsGameScene && Toolbox.instance != null && Toolbox.instance.hasStarted;

    [Fact]
    public void GameSceneRunsANewGame()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 90);

        Assert.True(GameSceneIsUp());
        Assert.NotNull(Toolbox.instance.player);
        Assert.True(Game.current.isNewGame);
        Assert.True(Game.current.totalPlaytime >= 2);
        // The desktop build owns no DLC: the wizard island stays closed.
        Assert.False(Main.instance.gameData.hasWizardIsland);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void NewGameFromTheMenuSavesAndContinues()
    {
        // A first launch: no save yet, so Play leads to the character selection (with saves it opens the load panel).
        SaveLoad.savedGames.Clear();
        // (and the game autosaves every minute of play, so an earlier long test may have left an autosave).
        SaveLoad.DeleteAutosave();
        TestScenes.Load(Scenes.MAINMENU_SCENE, null, 2);
        Program.NewGame("Tess");
        Assert.True(Program.RunUntil(GameSceneIsUp, 3000));
        Loop.RunFrames(30);
        SaveGame.DoSaveOperations();
        SaveLoad.Save();
        TestScenes.AssertNoException();

        // The next launch reads the saves from disk, then the player clicks continue.
        SaveLoad.Load();
        TestScenes.ContinueTheLatestSave();

        Assert.Equal("Tess", Game.current.savefileName);
        Assert.True(Game.current.totalPlaytime >= 1);
        TestScenes.AssertNoException();
    }
}
