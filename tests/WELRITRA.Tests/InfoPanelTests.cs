// Tests of the info panel a selected building opens in the start's game scene.
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class InfoPanelTests
{
    [Fact]
    public void MovedBuildingIsSavedAtItsNewCell()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        BuildingManager bm = BuildingManager.instance;
        GridButton from = bm.gridButtons[1], to = bm.gridButtons[2];
        Inventory.instance.AddItem(ItemType.Wood, 10, false);
        bm.buildingToBuild = bm.GetBuildingData(BuildingType.Storage_Box);
        bm.enterBuildingMode();
        from.ClickedButton();
        bm.ExitBuildingMode();
        BuildingScript box = from.building;
        Assert.NotNull(box);

        bm.SelectBuilding(box);
        Assert.True(Toolbox.instance.infoPanel.isOpen);
        Toolbox.instance.infoPanel.ClickedMoveButton();
        to.ClickedButton();
        Loop.RunFrames(2);

        Assert.Same(box, to.building);
        Assert.Null(from.building);
        Assert.Contains(Game.current.buildingSaveDatas, d => d.buildingType == BuildingType.Storage_Box && d.xPos == Mathf.RoundToInt(to.transform.position.x));
        Assert.DoesNotContain(Game.current.buildingSaveDatas, d => d.buildingType == BuildingType.Storage_Box && d.xPos == Mathf.RoundToInt(from.transform.position.x));
        TestScenes.AssertNoException();
    }
}
