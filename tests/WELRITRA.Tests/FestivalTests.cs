// Tests of festivals in the game scene: sky lanterns and their rewards, fireworks, the moon party.
using System.Linq;
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class FestivalTests
{
    /// <summary>The player clicks the sky lantern in the inventory once per lantern; with none left its slot is gone.</summary>
    static void ReleaseLanterns(int count)
    {
        Inventory.instance.AddItem(ItemType.Sky_Lantern, count, false);
        Loop.RunFrames(1);
        ItemSlot slot = Inventory.instance.itemSlots.First(s => s.itemData != null && s.itemData.itemType == ItemType.Sky_Lantern);
        for (int i = 0; i < count; i++) slot.button.onClick.Invoke();
        Loop.RunFrames(1);
        Assert.False(slot.gameObject.activeSelf);
    }

    [Fact]
    public void ReleasedLanternsEarnTheFirstRewardOnlyAtFive()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        ReleaseLanterns(2);
        Assert.Equal(2, Game.current.lanternsReleased);
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.Sky_Lantern));

        // What the lantern lover bunny opens.
        UIManager.instance.skyLanternUIContainer.Open();
        Loop.RunFrames(1);
        SkyLanternUI ui = UIManager.instance.skyLanternUIContainer.popup;
        TestScenes.AssertNoException();
        Assert.False(ui.claimRewardBtn.interactable);

        ReleaseLanterns(3);
        Assert.True(ui.claimRewardBtn.interactable);
        ui.claimRewardBtn.onClick.Invoke();
        Assert.True(Game.current.skylanternRewardsClaimed[0]);
        Assert.Equal(1, Game.current.totalLanternRewardsClaimed);
        Assert.False(ui.claimRewardBtn.interactable);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheMoonPartyCheersTheSettlersEndsBackHomeAndASecondCostsMoondust()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        CharacterManager.instance.spawnNewCharacter("Ada", false, 0, 1);
        Loop.RunFrames(2);
        Character ada = CharacterManager.instance.characters.Single();
        float happiness = ada.happiness;

        // What clicking the party bunny opens for the first party, and its Yes button.
        Dialog.instance.Display(173);
        Dialog.instance.btn1.onClick.Invoke();
        Loop.RunFrames(1);
        MoonParty party = MoonBunnyIsland.instance.moonParty;
        Assert.True(party.isPartying);
        Assert.Equal(1, Game.current.moonPartiesThrown);
        Assert.True(ada.happiness > happiness);

        Loop.RunFrames(30 * 11);
        Assert.False(party.isPartying);
        Assert.Equal(0, Toolbox.instance.currentCam);

        // A second party costs 20 Moondust (dialog 174 from the party bunny): without it Yes is refused with a message,
        // with it the party starts and the Moondust is paid.
        OnClickedNPC bunny = MoonBunnyIsland.instance.partyBunny.GetComponent<OnClickedNPC>();
        bunny.ClickThisObj();
        Assert.Equal(174, Dialog.instance.index);
        Dialog.instance.btn1.onClick.Invoke();
        Loop.RunFrames(1);
        Assert.Contains("Moondust", Dialog.instance.msg);
        Assert.False(party.isPartying);
        Dialog.instance.close.Invoke();
        Inventory.instance.AddItem(ItemType.Moondust, 20, false);
        bunny.ClickThisObj();
        Dialog.instance.btn1.onClick.Invoke();
        Loop.RunFrames(1);
        Assert.True(party.isPartying);
        Assert.Equal(2, Game.current.moonPartiesThrown);
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.Moondust));
        TestScenes.AssertNoException();
    }

    [Fact]
    public void AFireworkFromTheLauncherCheersSettlersAndUsesACharge()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        CharacterManager.instance.spawnNewCharacter("Ada", false, 0, 1);
        Inventory.instance.AddItem(ItemType.Wood, 10, false);
        BuildingManager bm = BuildingManager.instance;
        bm.buildingToBuild = bm.GetBuildingData(BuildingType.Firework_Launcher);
        bm.enterBuildingMode();
        Assert.True(bm.tryToBuildSelectedBuildingHere(new Vector3(1, 0, 0)));
        Loop.RunFrames(2);
        Character ada = CharacterManager.instance.characters.Single();
        float happiness = ada.happiness;
        Game.current.fireworksAvailable = 2;    // what a new day gives
        bm.SelectBuilding(bm.GetBuildingAtPositionImproved(new Vector3(1, 0, 0)));
        Loop.RunFrames(2);
        Assert.Contains("100% (2 ", Toolbox.instance.infoPanel.bodyText3.text);

        // The launcher's interaction, beside the player.
        Toolbox.instance.infoPanel.SpecialInteraction(bm.GetBuildingAtPositionImproved(new Vector3(1, 0, 0)));
        Assert.Equal(1, Game.current.fireworksAvailable);
        Assert.Equal(happiness + Fireworks.instance.happinessGained, ada.happiness);
        Assert.True(Fireworks.instance.fireworksPanel.popup.activeSelf);
        TestScenes.AssertNoException();
    }
}
