// Tests of achievements in the game scene the start builds: a build recounts the progress and grants what is met, once, with its mark.
using System.Linq;
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class AchievementTests
{
    /// <summary>The player, with the farmer's dog bought, builds a storage box: the build grants Havendog.</summary>
    static void BuildABoxWithTheDogBought()
    {
        Game.current.hasBoughtGoldenRetrieverFromFarmer = true;
        Inventory.instance.AddItem(ItemType.Wood, 20, false);
        BuildingManager bm = BuildingManager.instance;
        bm.buildingToBuild = bm.GetBuildingData(BuildingType.Storage_Box);
        bm.enterBuildingMode();
        Assert.True(bm.tryToBuildSelectedBuildingHere(Game.positionOfFirstOrePatch + Vector3.right));
        Loop.RunFrames(2);
    }

    [Fact]
    public void ABuildGrantsTheMetAchievementsOnceWithTheirBonus()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        for (int i = 0; i < 6; i++) Game.current.traderFriendships[i] = 100;
        BuildABoxWithTheDogBought();

        Assert.Equal(new[] { AchievementType.Trade_Master, AchievementType.Havendog },
            Enumerable.Range(0, 64).Where(i => Game.current.achievements[i]).Select(i => (AchievementType)i));
        AchievementUI ui = AchievementUI.instance;
        Assert.True(ui.achievementPanel.gameObject.activeSelf);
        Assert.False(ui.isUiPanelOpen);
        Assert.Equal("2/18", ui.headerText.text);
        Assert.Equal(1.1f, AchievementUI.expMultiplier, 4);

        // An unreleased type is ignored; the list opens and closes from its button.
        AchievementManager.instance.GainAchievement(AchievementType.RocketLaunch);
        Assert.False(Game.current.achievements[(int)AchievementType.RocketLaunch]);
        ToggleAchievementsButton button = Object.FindObjectOfType<ToggleAchievementsButton>();
        button.button.onClick.Invoke();
        Assert.True(ui.isUiPanelOpen);
        button.button.onClick.Invoke();
        Assert.False(ui.isUiPanelOpen);
        TestScenes.AssertNoException();

        // A continued save keeps the grants: the list counts them again, and nothing is granted twice.
        SaveGame.DoSaveOperations();
        TestScenes.Load(Scenes.GAME_SCENE, Game.current.Clone(), 30);
        AchievementManager.instance.OpenPanel();
        Assert.Equal("2/18", AchievementUI.instance.headerText.text);
        Assert.False(AchievementUI.instance.achievementPanel.gameObject.activeSelf);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void ANewlyGrantedAchievementShowsItsMarkOnce()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        BuildABoxWithTheDogBought();
        ToggleAchievementsButton button = Object.FindObjectOfType<ToggleAchievementsButton>();
        button.button.onClick.Invoke();
        AchievementButton[] buttons = AchievementUI.instance.achievementButtons;
        AchievementButton dog = buttons[(int)AchievementType.Havendog];
        Assert.True(dog.exclamationIcon.activeSelf && dog.sparkleFX.activeSelf);
        Assert.All(buttons.Where(b => b.isLocked), b => Assert.False(b.exclamationIcon.activeSelf || b.sparkleFX.activeSelf));
        // Seen once: the next opening shows it no more.
        button.button.onClick.Invoke();
        button.button.onClick.Invoke();
        Assert.False(dog.exclamationIcon.activeSelf);
        TestScenes.AssertNoException();
    }
}
