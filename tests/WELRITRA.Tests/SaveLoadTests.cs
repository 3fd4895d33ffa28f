/*
 * Tests of saving and loading: strings that are no save load as null, a new game opens through the
 * loading scene unless the build holds only the game scene, a cloned game changes apart from its
 * save, and an encrypted save string comes back only as the types saves hold.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Xunit;

public class SaveLoadTests
{
    [Fact]
    public void AStringThatIsNoSaveLoadsAsNull()
    {
        Assert.Null(SaveLoad.GetGameFromString<Game>("not a save"));
        Assert.Null(SaveLoad.GetGameFromString<Game>(""));
    }

    [Fact]
    public void ANewGameGoesThroughTheLoadingSceneUnlessTheBuildHasOneScene()
    {
        // The build's scene list is shared static state, so it is kept and restored in the finally
        // block even when an assert fails.
        List<string> kept = SceneManager.scenesInBuildSettings;
        try
        {
            SceneManager.scenesInBuildSettings = new List<string> { Scenes.GAME_SCENE };
            Assert.Equal(Scenes.GAME_SCENE, Scenes.getGameScene());
            SceneManager.scenesInBuildSettings = new List<string> { Scenes.MAINMENU_SCENE, Scenes.LOADING_SCENE, Scenes.GAME_SCENE };
            Assert.Equal(Scenes.LOADING_SCENE, Scenes.getGameScene());
        }
        finally
        {
            SceneManager.scenesInBuildSettings = kept;
        }
    }

    [Fact]
    public void AClonedGameIsIndependentOfItsSave()
    {
        Game saved = new Game();
        saved.playerName = "Robin";
        saved.daysSurvived = 4;
        Game clone = saved.Clone();
        // Raising the clone from 4 to 5 must leave the saved game at 4.
        clone.daysSurvived++;
        Assert.Equal("Robin", clone.playerName);
        Assert.Equal(4, saved.daysSurvived);
        Assert.Equal(5, clone.daysSurvived);
    }

    [Fact]
    public void ASaveStringBuildsTheTypesSavesHoldAndNoOther()
    {
        // The game scene runs 30 frames first, so Game.current holds a started game to encrypt.
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Assert.NotNull(SaveLoad.GetGameFromString<Game>(SaveLoad.getSaveFileStringEncrypted(Game.current)));
        Assert.NotNull(SaveLoad.GetGameFromString<ShortcutKeys>(SaveLoad.getSaveFileStringEncrypted(SaveLoad.shortcutKeys)));
        Assert.Null(SaveLoad.GetGameFromString<object>(SaveLoad.getSaveFileStringEncrypted(new SortedSet<int> { 1 })));
    }
}
