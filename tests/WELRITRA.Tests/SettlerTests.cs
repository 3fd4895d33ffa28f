// Tests of settlers in the game scene: a settler joins the colony, is saved with the game and comes back on load.
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class SettlerTests
{
    static CharacterManager StartGame(Game game)
    {
        TestScenes.Load(Scenes.GAME_SCENE, game, 30);
        TestScenes.AssertNoException();
        return CharacterManager.instance;
    }

    [Fact]
    public void AJoinedSettlerIsListedSavedAndComesBackOnLoad()
    {
        CharacterManager cm = StartGame(null);
        Assert.Empty(cm.characters);

        // What the dialog does when the player lets a boat's settler come on board.
        cm.spawnNewCharacter("Ada", false, 0, 1);
        Loop.RunFrames(60);
        TestScenes.AssertNoException();

        Character ada = Assert.Single(cm.characters);
        Assert.Equal("Ada", ada.charName);
        Assert.False(ada.isMale);
        Assert.Equal(0, ada.index);

        cm.saveCharacters();
        CharacterSaveData saved = Assert.Single(Game.current.characterSaveDatas);
        Assert.Equal("Ada", saved.name);
        float hunger = ada.hunger;

        cm = StartGame(Game.current.Clone());
        Character back = Assert.Single(cm.characters);
        Assert.Equal("Ada", back.charName);
        Assert.False(back.isMale);
        Assert.InRange(back.hunger, hunger - 1, hunger); // it drains a little over the frames of the load
        Assert.Equal(ada.dayArrived, back.dayArrived);
    }

    [Fact]
    public void ASettlerAssignedToABuildingStaysAssignedAfterSaveAndLoad()
    {
        CharacterManager cm = StartGame(null);
        BuildingManager bm = BuildingManager.instance;
        Vector3 cell = Game.positionOfFirstOrePatch + Vector3.right;
        Inventory.instance.AddItem(ItemType.Wood, 15, false);
        bm.buildingToBuild = bm.GetBuildingData(BuildingType.Cookhouse);
        bm.enterBuildingMode();
        Assert.True(bm.tryToBuildSelectedBuildingHere(cell));
        cm.spawnNewCharacter("Ada", false, 0, 1);
        Loop.RunFrames(2);
        BuildingScript cookhouse = bm.GetBuildingAtPositionImproved(cell);
        Character ada = Assert.Single(cm.characters);

        // What the character panel does when the player assigns the settler to the selected building.
        ada.assignBuilding(cookhouse);
        Loop.RunFrames(60);
        TestScenes.AssertNoException();
        Assert.Same(cookhouse, ada.assignedBuilding);
        Assert.Contains(ada, cookhouse.assignedCharacters);

        SaveGame.DoSaveOperations();
        Assert.Equal(cookhouse.saveIndex, Game.current.characterSaveDatas[0].assignedBuilding);

        cm = StartGame(Game.current.Clone());
        Character back = Assert.Single(cm.characters);
        BuildingScript again = BuildingManager.instance.GetBuildingAtPositionImproved(cell);
        Assert.Equal(BuildingType.Cookhouse, again.buildingType);
        Assert.Same(again, back.assignedBuilding);
        Assert.Contains(back, again.assignedCharacters);
    }
}
