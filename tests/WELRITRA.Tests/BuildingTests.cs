// Tests of building in the game scene: the player places a building, pays for it, and the rules placing rests on.
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class BuildingTests
{
    // The free seabed cell of the start's game scene (underwater cells need no deck).
    static readonly Vector3 freeCell = Game.positionOfFirstOrePatch + Vector3.right;

    static BuildingManager StartGame(Game game)
    {
        TestScenes.Load(Scenes.GAME_SCENE, game, 30);
        TestScenes.AssertNoException();
        return BuildingManager.instance;
    }

    /// <summary>What the building button does: picks the building and enters building mode; then a click on a cell.</summary>
    internal static bool PlaceBuilding(BuildingManager bm, BuildingType type, Vector3 cell)
    {
        bm.buildingToBuild = bm.GetBuildingData(type);
        bm.enterBuildingMode();
        return bm.tryToBuildSelectedBuildingHere(cell);
    }

    static int Wood => Inventory.instance.getItemCount(ItemType.Wood);

    [Fact]
    public void PlacedBuildingIsPaidForAndStandsOnItsCell()
    {
        BuildingManager bm = StartGame(null);
        Inventory.instance.AddItem(ItemType.Wood, 15, false);

        Assert.True(PlaceBuilding(bm, BuildingType.Storage_Box, freeCell));
        Loop.RunFrames(2);

        Assert.Equal(5, Wood);
        BuildingScript box = bm.buildings.Find(b => b.buildingType == BuildingType.Storage_Box);
        Assert.NotNull(box);
        Assert.Same(box, bm.GetBuildingAtPositionImproved(freeCell));
        TestScenes.AssertNoException();
    }

    [Fact]
    public void NotEnoughOfOneCostRefusesAndTakesNothing()
    {
        // The distiller costs wood and potatoes; the player has the wood but no potatoes.
        BuildingManager bm = StartGame(null);
        Inventory.instance.AddItem(ItemType.Wood, 10, false);
        int count = bm.buildings.Count;

        Assert.False(PlaceBuilding(bm, BuildingType.Distiller, freeCell));

        Assert.Equal(10, Wood);
        Assert.Equal(count, bm.buildings.Count);
        Assert.Null(bm.GetBuildingAtPositionImproved(freeCell));
    }

    [Fact]
    public void OccupiedCellIsRefused()
    {
        BuildingManager bm = StartGame(null);
        Inventory.instance.AddItem(ItemType.Wood, 20, false);
        Assert.True(PlaceBuilding(bm, BuildingType.Storage_Box, freeCell));
        int count = bm.buildings.Count;

        Assert.False(PlaceBuilding(bm, BuildingType.Mattress, freeCell));

        Assert.Equal(10, Wood);
        Assert.Equal(count, bm.buildings.Count);
        Assert.Equal(BuildingType.Storage_Box, bm.GetBuildingAtPositionImproved(freeCell).buildingType);
    }

    [Fact]
    public void BuiltBuildingSurvivesSaveAndLoad()
    {
        BuildingManager bm = StartGame(null);
        Inventory.instance.AddItem(ItemType.Wood, 10, false);
        Assert.True(PlaceBuilding(bm, BuildingType.Storage_Box, freeCell));
        bm.saveBuildings();

        // A fresh game scene with the saved game (cloned as the save file would hold it).
        bm = StartGame(Game.current.Clone());

        BuildingScript box = bm.GetBuildingAtPositionImproved(freeCell);
        Assert.NotNull(box);
        Assert.Equal(BuildingType.Storage_Box, box.buildingType);
        Assert.Equal(freeCell, box.transform.position);
        Assert.Contains(box, bm.buildings);
        Assert.Single(bm.buildings, b => b.buildingType == BuildingType.Mineral_Patch);
    }

    [Fact]
    public void ThePriorityButtonShowsTheSavedPriorityListAndItsResetPutsTheDefaultOrderBack()
    {
        BuildingManager bm = StartGame(null);
        Inventory.instance.AddItem(ItemType.Wood, 10, false);
        Assert.True(PlaceBuilding(bm, BuildingType.Water_Tank, freeCell));
        bm.saveBuildings();
        // A save whose player put the farm first.
        Game saved = Game.current.Clone();
        saved.hasCustomizedBuildingPriorities = true;
        saved.buildingPriorities = new[] { (int)BuildingType.Farm, (int)BuildingType.Water_Tank };
        bm = StartGame(saved);

        bm.SelectBuilding(bm.GetBuildingAtPositionImproved(freeCell));
        Loop.RunFrames(2);
        Toolbox.instance.infoPanel.priorityButton.onClick.Invoke();
        Loop.RunFrames(2);
        BuildingPrioritiesPanel panel = Object.FindObjectOfType<BuildingPrioritiesPanel>();
        BuildingType[] Shown() => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(
            panel.btnGroup.GetComponentsInChildren<PriorityButton>(), b => b.data.buildingType));
        Assert.Equal(Toolbox.instance.buildingPriorities.priorityList, Shown());
        Assert.Equal(new[] { BuildingType.Farm, BuildingType.Water_Tank }, Shown()[..2]);

        panel.resetToDefaultBtn.onClick.Invoke();
        Assert.Equal(new[] { BuildingType.Cookhouse, BuildingType.Water_Tank }, Shown()[..2]);
        Assert.Equal(Toolbox.instance.buildingPriorities.priorityList, Shown());
        Assert.False(Game.current.hasCustomizedBuildingPriorities);
        TestScenes.AssertNoException();
        // What leaving the game scene does: the menu panel gives the global settings panel back.
        CanvasGlobal.instance.settingsPanel.CleanUpGameSceneObjects();
    }

    [Fact]
    public void TheMaxAkiTraitsSpamHouseCostStaysInItsOwnGame()
    {
        // A game whose player picked Max Aki reads the house's costs (in Spam).
        BuildingManager bm = StartGame(null);
        Game.current.traits.Add((int)TraitType.Max_Aki);
        _ = bm.GetBuildingData(BuildingType.House).finalItemCosts;

        // A new game without the trait: the house is built for its 10 wood.
        bm = StartGame(null);
        Inventory.instance.AddItem(ItemType.Wood, 10, false);
        Assert.NotNull(BuildBarTests.Place(bm, BuildingType.House, bm.gridButtons[1]));
        Assert.Equal(0, Wood);
    }
}
