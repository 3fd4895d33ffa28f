// Tests of exploring: buying a boat at the boatyard, and the trip into the cave and back.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class ExploringTests
{
    [Fact]
    public void TheBoatyardSellsTheRowboatForItsCostAndRefusesItWhenShort()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Boatyard yard = Toolbox.instance.boatyard;
        Assert.False(yard.isOpen);
        yard.OpenPanel();
        yard.boatButtonGroup.GetComponentInChildren<BoatButton>().button.onClick.Invoke();

        Inventory.instance.AddItem(ItemType.Wood, 9, false);
        yard.buyBoatButton.onClick.Invoke();
        Assert.False(yard.HasBoat(0));
        Assert.Equal(9, Inventory.instance.getItemCount(ItemType.Wood));

        Inventory.instance.AddItem(ItemType.Wood, 1, false);
        yard.buyBoatButton.onClick.Invoke();
        Assert.True(yard.HasBoat(0));
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.Wood));
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheFakeAirEngineButtonOpensDialog14AndTheAirEngineIsRebuiltThroughItsCostPopup()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Game.current.researchLevels[(int)ResearchType.Flight] = 1;
        // The fake air engine's interact button, shown while the player stands by it (where a new game starts).
        DisplayDialog interact = Object.FindObjectOfType<FakeAirEngine>().GetComponentInChildren<DisplayDialog>();
        Assert.True(interact.gameObject.activeInHierarchy);
        interact.button.onClick.Invoke();
        Assert.Equal(14, Dialog.instance.index);
        Dialog.instance.btn1.onClick.Invoke();
        foreach (CostData c in CostPopup.instance.costs) Inventory.instance.AddItem(c.itemType, c.amount, false);
        CostPopup.instance.buildButton.onClick.Invoke();
        Assert.True(Program.RunUntil(() => Game.current.hasBuiltAirengine, 30 * 20));
        Assert.True(Toolbox.instance.player.character.isInAir);
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.Diamond));
        Loop.RunFrames(10);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheCaveIsEnteredThroughDialog119AndLeftThroughDialog120()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Dialog.instance.Display(119);
        Dialog.instance.btn1.onClick.Invoke();
        Assert.True(Program.RunUntil(() => Scenes.isCaveScene, 200));
        Assert.True(Program.RunUntil(() => !FadeBlackscreen.instance.enabled, 200));
        Loop.RunFrames(30);
        // The player fights with the cave's stats: 5 damage and 20 health, times 100.
        Monster player = PlayerManager.LocalPlayerInstance.GetComponent<Monster>();
        Assert.Equal(500, player.damage);
        Assert.Equal(2000, player.maxHP);

        Object.FindObjectOfType<DisplayDialog>().button.onClick.Invoke();
        Assert.Equal(120, Dialog.instance.index);
        Dialog.instance.btn1.onClick.Invoke();
        Assert.True(Program.RunUntil(() => Scenes.IsGameScene && Toolbox.instance != null && Toolbox.instance.hasStarted, 200));
        Assert.True(Program.RunUntil(() => !FadeBlackscreen.instance.enabled, 200));
        Loop.RunFrames(30);
        // Both trips saved the game on the way.
        Assert.Contains(SaveLoad.savedGames, g => g.fileName.StartsWith("Autosave_"));
        TestScenes.AssertNoException();
        SaveLoad.savedGames.RemoveAll(g => g.fileName.StartsWith("Autosave_"));
    }
}
