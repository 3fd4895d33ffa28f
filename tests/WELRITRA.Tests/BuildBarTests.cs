// Tests of building through the build bar and the info panel in the start's game scene.
using System;
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class BuildBarTests
{
    static BuildingManager StartGame(int wood)
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Inventory.instance.AddItem(ItemType.Wood, wood, false);
        return BuildingManager.instance;
    }

    static int Wood => Inventory.instance.getItemCount(ItemType.Wood);

    /// <summary>What the player does: building mode for the type, then a click on the cell.</summary>
    internal static BuildingScript Place(BuildingManager bm, BuildingType type, GridButton cell)
    {
        bm.buildingToBuild = bm.GetBuildingData(type);
        bm.enterBuildingMode();
        cell.ClickedButton();
        bm.ExitBuildingMode();
        return cell.building;
    }

    [Fact]
    public void BuildBarButtonAndDeckCellPlaceTheBuilding()
    {
        BuildingManager bm = StartGame(10);
        BuildingButtons bar = bm.buildingButtons;
        bar.tabButtons[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        BuildingButton box = Array.Find(bar.buildingButtons, b => b.gameObject.activeSelf && b.buildingType == BuildingType.Storage_Box);
        box.button.onClick.Invoke();
        Assert.True(bm.inBuildingMode);

        TestScenes.MouseClick(bm.gridButtons[1].transform.position);

        Assert.Equal(BuildingType.Storage_Box, bm.gridButtons[1].building.buildingType);
        Assert.Equal(0, Wood);
    }

    [Fact]
    public void UpgradeButtonPaysAndRaisesTheLevelOnce()
    {
        BuildingManager bm = StartGame(25);
        BuildingScript mattress = Place(bm, BuildingType.Mattress, bm.gridButtons[1]);
        bm.SelectBuilding(mattress);

        Toolbox.instance.infoPanel.upgradeButton.onClick.Invoke();
        Toolbox.instance.infoPanel.upgradeButton.onClick.Invoke();
        Loop.RunFrames(2);

        Assert.Equal(1, mattress.level);
        Assert.Equal(5, Wood);
        Assert.False(Toolbox.instance.infoPanel.upgradeButton.interactable);
    }

    [Fact]
    public void EveryTabOpensWithItsBuildingsLockedWhereResearchSays()
    {
        BuildingButtons bar = StartGame(0).buildingButtons;
        for (int tab = 0; tab < bar.tabButtons.Length - 1; tab++)
        {
            bar.tabButtons[tab].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal(tab, bar.currentTab);
            BuildingType[] order = bar.GetButtonOrder(tab);
            for (int i = 0; i < bar.buildingButtons.Length; i++)
            {
                BuildingButton b = bar.buildingButtons[i];
                Assert.Equal(i < order.Length, b.gameObject.activeSelf);
                if (i >= order.Length) continue;
                Assert.Equal(order[i], b.buildingData.buildingType);
                Assert.Equal(Toolbox.instance.researchManager.CheckIfBuildingLocked(order[i]), b.isLocked);
            }
        }
        TestScenes.AssertNoException();
    }

    [Fact]
    public void AnUpgradedBoxIsMovedAfterAKewiNestStandsAndSavedAtItsNewCell()
    {
        BuildingManager bm = StartGame(30);
        GridButton from = bm.gridButtons[1], to = bm.gridButtons[2];
        BuildingScript box = Place(bm, BuildingType.Storage_Box, from);
        bm.SelectBuilding(box);
        Toolbox.instance.infoPanel.upgradeButton.onClick.Invoke();
        Assert.Equal(1, box.level);
        Assert.Equal(10, Wood);
        bm.buildingToBuild = bm.GetBuildingData(BuildingType.Kewi_Nest);
        bm.enterBuildingMode();
        Assert.True(bm.tryToBuildSelectedBuildingHere(Game.positionOfFirstOrePatch + Vector3.right));
        Loop.RunFrames(3);
        Assert.Equal(1, BirdManager.GetBirdManager(CharacterType.Kewi).birdCount);

        bm.SelectBuilding(box);
        Assert.True(Toolbox.instance.infoPanel.isOpen);
        Toolbox.instance.infoPanel.moveButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        to.ClickedButton();
        Loop.RunFrames(2);

        Assert.Same(box, to.building);
        Assert.Null(from.building);
        Assert.Contains(Game.current.buildingSaveDatas, d => d.buildingType == BuildingType.Storage_Box && d.level == 1 && d.xPos == Mathf.RoundToInt(to.transform.position.x));
        Assert.DoesNotContain(Game.current.buildingSaveDatas, d => d.buildingType == BuildingType.Storage_Box && d.xPos == Mathf.RoundToInt(from.transform.position.x));
        TestScenes.AssertNoException();
    }
}
