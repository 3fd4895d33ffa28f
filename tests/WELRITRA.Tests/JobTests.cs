// Tests of the settlers' jobs in the game scene: the job manager makes a delivery job and a settler carries it out.
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class JobTests
{
    [Fact]
    public void ASettlerCarriesWaterFromTheFilterToTheTank()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        TestScenes.AssertNoException();
        BuildingManager bm = BuildingManager.instance;
        Vector3 filterCell = Game.positionOfFirstOrePatch + Vector3.right;
        Vector3 tankCell = Game.positionOfFirstOrePatch + 2 * Vector3.right;
        Inventory.instance.AddItem(ItemType.Wood, 20, false);
        bm.buildingToBuild = bm.GetBuildingData(BuildingType.Filtration_Device);
        bm.enterBuildingMode();
        Assert.True(bm.tryToBuildSelectedBuildingHere(filterCell));
        bm.buildingToBuild = bm.GetBuildingData(BuildingType.Water_Tank);
        bm.enterBuildingMode();
        Assert.True(bm.tryToBuildSelectedBuildingHere(tankCell));
        Loop.RunFrames(2);
        BuildingScript filter = bm.GetBuildingAtPositionImproved(filterCell);
        BuildingScript tank = bm.GetBuildingAtPositionImproved(tankCell);
        filter.insertOutputResource(ItemType.Fresh_Water3, 3);
        CharacterManager.instance.spawnNewCharacter("Ada", false, 0, 1);
        Character ada = Assert.Single(CharacterManager.instance.characters);

        // The job manager plans its jobs once a second and hands the delivery to the idle settler.
        for (int i = 0; i < 120 && !ada.doJobs.hasJob; i++) Loop.RunFrames(1);
        TestScenes.AssertNoException();
        Job job = Assert.Single(Toolbox.instance.jobManager.ongoingJobs);
        Assert.Same(ada, job.c);
        Assert.Same(filter, job.source);
        Assert.Same(tank, job.destination);
        Assert.Equal(ItemType.Fresh_Water3, job.itemType);

        // She picks one up at the filter and puts it into the tank.
        for (int i = 0; i < 600 && ada.doJobs.hasJob; i++) Loop.RunFrames(1);
        TestScenes.AssertNoException();
        Assert.False(ada.doJobs.hasJob);
        Assert.Equal(1, job.itemsCarried);
        Assert.Equal(2, filter.currResources[0]);
        Assert.Equal(1, tank.currConsumables[0]);
    }
}
