// Tests of farming and cooking in the start's game scene: the seed panel, the farm's crop, the cookhouse's recipe,
// and a continued game with a farm.
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class FarmingTests
{
    static int Count(ItemType t) => Inventory.instance.getItemCount(t);

    [Fact]
    public void FarmGrowsThePickedSeedAndTheCookhouseCooksTheCrop()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        BuildingManager bm = BuildingManager.instance;
        SeedPanelContainer panels = Toolbox.instance.seedPanelContainer;
        Inventory.instance.AddItem(ItemType.Wood, 25, false);
        Inventory.instance.AddItem(ItemType.Seeds, 4, false);
        BuildingScript farm = BuildBarTests.Place(bm, BuildingType.Farm, bm.gridButtons[1]);
        BuildingScript cook = BuildBarTests.Place(bm, BuildingType.Cookhouse, bm.gridButtons[2]);

        // Selecting the farm offers the seeds; the first (lettuce) takes the 4 seeds.
        bm.SelectBuilding(farm);
        Assert.True(panels.isOpen);
        panels.seedPanel.ClickedSeedButton(0);
        Assert.Equal(0, Count(ItemType.Seeds));
        Loop.RunFrames(30 * ((int)farm.duration + 2));
        farm.TryToRemoveOutputResource(0, true);
        Assert.True(Count(ItemType.Vegetables) > 0);

        // Selecting the cookhouse offers its recipes; the second cooks the vegetables in the building's time.
        bm.SelectBuilding(cook);
        Assert.True(panels.isOpen);
        panels.seedPanel.ClickedSeedButton(1);
        Assert.Equal(ItemType.CookedVegetables, cook.recipe.outputs[0]);
        Assert.Equal(cook.data.duration, cook.recipe.duration);
        Loop.RunFrames(30 * 2);
        Assert.Equal(0, cook.currResources[0]);
        Loop.RunFrames(30 * (int)cook.duration);
        cook.TryToRemoveOutputResource(0, true);
        Assert.Equal(1, Count(ItemType.CookedVegetables));
        TestScenes.AssertNoException();
    }

    [Fact]
    public void AContinuedGameWithAFarmStartsWithoutAnException()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        BuildingManager bm = BuildingManager.instance;
        Inventory.instance.AddItem(ItemType.Wood, 25, false);
        BuildBarTests.Place(bm, BuildingType.Farm, bm.gridButtons[1]);
        SaveGame.DoSaveOperations();
        SaveLoad.Save();

        // Back in the main menu the player clicks continue; the scene's starts (Underwater, OuterSpace) show the farm.
        TestScenes.ContinueTheLatestSave();
        Loop.RunFrames(2);
        Assert.Contains(BuildingManager.instance.buildings, b => b.buildingType == BuildingType.Farm);
        TestScenes.AssertNoException();
        foreach (Game g in SaveLoad.savedGames) ReadWriteTextFile.Delete(g.fileName);
        SaveLoad.savedGames.Clear();
    }
}
