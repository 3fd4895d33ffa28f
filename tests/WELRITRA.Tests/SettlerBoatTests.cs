// Tests of new settlers in the game scene: Alf's raft after the pier, a settler boat asking for items, a seagull raft,
// the fishing village's recruits, and the new settlers kept by the save.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class SettlerBoatTests
{
    static Boat Docked(System.Func<Boat> boat)
    {
        for (int i = 0; i < 30 * 40 && (boat() == null || boat().state != Boat.BoatState.Docked); i++) Loop.RunFrames(1);
        Assert.Equal(Boat.BoatState.Docked, boat().state);
        return boat();
    }

    static Boat NewBoat(SubBoatType type, params string[] names)
    {
        // What the boat manager's timer sends to every player.
        Toolbox.instance.boatManager.spawnNewSettlerBoatLocally((int)type, names, names.Select(n => false).ToArray(), new int[names.Length], new int[names.Length], new int[names.Length]);
        return Docked(() => Toolbox.instance.boatManager.settlerBoats.LastOrDefault());
    }

    static void Click(Button b) => b.onClick.Invoke();

    [Fact]
    public void SettlersComeByBoatAndFromTheFishingVillageAndAreSaved()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Toolbox tb = Toolbox.instance;
        CharacterManager cm = CharacterManager.instance;
        Dialog d = Dialog.instance;
        Game.current.researchLevels[(int)ResearchType.Pier_Construction] = 1;
        Inventory.instance.AddItem(ItemType.Wood, 30, false);
        Click(tb.buildPierButton.GetComponent<Button>());

        // Alf asks for a house, and joins once one stands.
        Boat alf = Docked(() => tb.boatManager.settlerBoats.FirstOrDefault());
        alf.ClickedSpeechBubble();
        Click(d.btn1);
        Click(d.btn1);
        Assert.Equal(3, d.index);
        Assert.Empty(cm.characters);
        Click(d.btn1);
        BuildingManager bm = BuildingManager.instance;
        bm.buildingToBuild = bm.GetBuildingData(BuildingType.Homestead);
        bm.enterBuildingMode();
        Assert.True(bm.tryToBuildSelectedBuildingHere(Game.positionOfFirstOrePatch + Vector3.right));
        Loop.RunFrames(2);
        alf.ClickedSpeechBubble();
        Assert.Equal(4, d.index);
        Click(d.btn1);
        Assert.Equal("Alf", Assert.Single(cm.characters).charName);

        // A settler asks for an item: refused without it, joins with it and it is paid.
        Random.InitState(3);
        NewBoat(SubBoatType.Settlers, "Bea").ClickedSpeechBubble();
        Assert.Equal(5, d.index);
        var wants = (ItemType)Game.current.newSettlerRequiredItem;
        int amount = Game.current.newSettlerRequiredResources;
        Assert.True(amount > 0);
        Click(d.btn1);
        Assert.Equal(6, d.index);
        Click(d.btn1);
        Inventory.instance.AddItem(wants, amount, false);
        tb.boatManager.settlerBoats[0].ClickedSpeechBubble();
        Assert.Equal(7, d.index);
        Click(d.btn1);
        Assert.Contains(cm.characters, c => c.charName == "Bea");
        Assert.Equal(0, Inventory.instance.getItemCount(wants));

        // A seagull raft: its seagulls are let go (and their eggs eaten) and it sails off.
        NewBoat(SubBoatType.Seagulls).ClickedSpeechBubble();
        Assert.Equal(213, d.index);
        Click(d.btn1);
        Click(d.btn1);
        Assert.Equal(216, d.index);
        Loop.RunFrames(2);
        Assert.Empty(tb.boatManager.settlerBoats);

        // The fishing village: Phil is recruited from his boat, the next fisherman dismissed.
        FishingVillageRecruitment village = UIManager.instance.fishingVillageRecruitment;
        Docked(() => village.boats[0]).ClickedSpeechBubble();
        Click(village.uiPanel.GetComponentsInChildren<CharacterButton>()[0].recruitButton);
        Assert.Equal(7, cm.characters.Single(c => c.charName == "Phil").island);
        Click(village.uiPanel.instaFillBtn);
        CharacterButton next = village.uiPanel.GetComponentsInChildren<CharacterButton>().Single();
        Click(next.assignButton);
        Assert.Empty(village.uiPanel.GetComponentsInChildren<CharacterButton>());
        Assert.Equal(3, cm.characters.Count);
        TestScenes.AssertNoException();

        SaveGame.DoSaveOperations();
        TestScenes.Load(Scenes.GAME_SCENE, Game.current.Clone(), 30);
        TestScenes.AssertNoException();
        Assert.Equal(new[] { "Alf", "Bea", "Phil" }, CharacterManager.instance.characters.Select(c => c.charName).OrderBy(n => n));
    }
}
