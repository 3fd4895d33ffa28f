// Tests of travel between islands: the player boards the boat at the home dock and leaves it at another island's dock.
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class IslandTests
{
    /// <summary>What the player clicks at a dock: its interact button, which boards or leaves the boat.</summary>
    static void ClickDock(IslandType island)
    {
        System.Array.Find(Toolbox.instance.islandManager.docks, d => d.islandType == island).interactButtons[0].onClick.Invoke();
        Loop.RunFrames(2);
    }

    [Fact]
    public void BoatTripDiscoversTheMoonIslandAndTheSaveKeepsIt()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Assert.Equal(0, Game.current.currentIsland);

        ClickDock(IslandType.DefaultBase);
        TestScenes.AssertNoException();
        Assert.True(PlayerBoat.instance.isRidingBoat);

        ClickDock(IslandType.Moon_Bunny_Island);
        Assert.False(PlayerBoat.instance.isRidingBoat);
        Assert.Equal((int)IslandType.Moon_Bunny_Island, Game.current.currentIsland);
        Assert.True(Game.current.moonIslandDiscovered);
        TestScenes.AssertNoException();

        // The game's save, then a fresh game scene with the saved game (cloned as the save file would hold it).
        SaveGame.DoSaveOperations();
        TestScenes.Load(Scenes.GAME_SCENE, Game.current.Clone(), 30);
        Assert.Equal((int)IslandType.Moon_Bunny_Island, Game.current.currentIsland);
        Assert.True(Game.current.moonIslandDiscovered);
        Assert.False(PlayerBoat.instance.isRidingBoat);
        TestScenes.AssertNoException();
    }
}
