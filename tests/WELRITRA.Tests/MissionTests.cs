// Tests of scavenging missions in the game scene the start builds: the tent's raid panel sends settlers out and they bring loot.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class MissionTests
{
    /// <summary>A new game with a scavenging tent built and selected, its raid panel open on the first mission.</summary>
    static BuildingScript TentOnFirstMission()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        BuildingManager bm = BuildingManager.instance;
        Inventory.instance.AddItem(ItemType.Wood, 10, false);
        Assert.True(BuildingTests.PlaceBuilding(bm, BuildingType.Scavenging_Tent, Game.positionOfFirstOrePatch + Vector3.right));
        Loop.RunFrames(2);
        BuildingScript tent = bm.GetBuildingByType(BuildingType.Scavenging_Tent);
        bm.SelectBuilding(tent);
        Loop.RunFrames(2);
        Assert.True(RaidUIContainer.instance.isPanelOpen);
        Object.FindObjectsOfType<MissionButton>().First(b => b.name == "MissionButton (0)").GetComponent<Button>().onClick.Invoke();
        return tent;
    }

    static void AssignTwoSettlers(BuildingScript tent)
    {
        CharacterManager.instance.spawnNewCharacter("Bo", true, 0, 1);
        CharacterManager.instance.spawnNewCharacter("Cy", false, 0, 1);
        Loop.RunFrames(2);
        foreach (Character c in CharacterManager.instance.characters) c.assignBuilding(tent);
        Loop.RunFrames(1);
    }

    [Fact]
    public void SettlersSentOnAMissionPayItsCostAndBringLoot()
    {
        BuildingScript tent = TentOnFirstMission();
        RaidUI.instance.startMissionBtn.onClick.Invoke();
        Assert.Null(tent.mission); // no settler assigned

        AssignTwoSettlers(tent);
        Inventory.instance.AddItem(ItemType.Coconut, 1, false);
        RaidUI.instance.startMissionBtn.onClick.Invoke();
        Assert.Null(tent.mission); // two settlers take two coconuts

        Inventory.instance.AddItem(ItemType.Coconut, 2, false);
        RaidUI.instance.startMissionBtn.onClick.Invoke();
        Assert.Equal(0, tent.mission.index);
        Assert.Equal(1, Inventory.instance.getItemCount(ItemType.Coconut));
        Assert.True(Program.RunUntil(() => tent.currResources.Sum() > 0, 30 * 200));
        TestScenes.AssertNoException();
    }

    [Fact]
    public void AMissionRunningWhenTheGameIsSavedGoesOnAfterContinueAndBringsLoot()
    {
        BuildingScript tent = TentOnFirstMission();
        AssignTwoSettlers(tent);
        Inventory.instance.AddItem(ItemType.Coconut, 2, false);
        RaidUI.instance.startMissionBtn.onClick.Invoke();
        Assert.Equal(0, tent.mission.index);
        Loop.RunFrames(30 * 10);
        SaveGame.DoSaveOperations();
        SaveLoad.Save();

        TestScenes.ContinueTheLatestSave();
        tent = BuildingManager.instance.GetBuildingByType(BuildingType.Scavenging_Tent);
        // The mission is back with both its settlers (their two coconuts), and they come back with its loot.
        Assert.Equal(0, tent.mission.index);
        Assert.Equal(2, tent.mission.recipe.ingredientCounts[0]);
        Assert.True(Program.RunUntil(() => tent.currResources.Sum() > 0, 30 * 200));
        TestScenes.AssertNoException();
        foreach (Game g in SaveLoad.savedGames) ReadWriteTextFile.Delete(g.fileName);
        SaveLoad.savedGames.Clear();
    }

    /// <summary>Mission button i picked in the tent's raid panel: every reward it shows is a percent chance of some items.</summary>
    static void AssertTheMissionOffersPercentChancesOfSomeOfEachReward(int i)
    {
        TentOnFirstMission();
        Object.FindObjectsOfType<MissionButton>().First(b => b.name == "MissionButton (" + i + ")").GetComponent<Button>().onClick.Invoke();
        Loop.RunFrames(1);
        Assert.All(RaidUI.instance.displayRewards.costDatas, cd => Assert.True(cd.cost > 0 && cd.success > 0 && cd.success <= 100, cd.itemType + ": " + cd.cost + " at " + cd.success + "%"));
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheUnderwaterGraveyardOffersPercentChancesOfSomeOfEachReward()
    {
        AssertTheMissionOffersPercentChancesOfSomeOfEachReward(3);
    }

    [Fact]
    public void TreasureIslandOffersPercentChancesOfSomeOfEachReward()
    {
        AssertTheMissionOffersPercentChancesOfSomeOfEachReward(4);
    }

    [Fact]
    public void SkullIslandOffersPercentChancesOfSomeOfEachReward()
    {
        AssertTheMissionOffersPercentChancesOfSomeOfEachReward(2);
    }
}
