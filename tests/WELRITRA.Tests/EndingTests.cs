// Tests of the rocket and the endings the start builds: the part builds the rocket, the launch saves and plays the ending, New Game+ follows.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class EndingTests
{
    [Fact]
    public void TheRocketLaunchesItsSettlersIntoNewGamePlus()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Toolbox.AddRocketPartToInventory(0);
        Game.current.savefileName = "Ada";
        // This trait is expected to remain in the game's traits after New Game+ begins.
        Game.current.traits.Add(1042);
        CharacterManager.instance.spawnNewCharacter("Bo", true, 0, 1);
        Loop.RunFrames(2);
        UIManager.instance.OpenRocketPanel();
        Loop.RunFrames(2);
        RocketPanel panel = Object.FindObjectOfType<RocketPanel>();
        // One part in the inventory shows as "1" on the panel.
        Assert.Equal("1", panel.rocketPartCountText.text);
        panel.GetComponentInChildren<RocketPartButton>().button.onClick.Invoke();
        BuildingScript rocket = BuildingManager.instance.GetBuildingByType(BuildingType.Rocket);
        Assert.True(Game.current.hasBuiltRocket && rocket != null);
        // Assigning Bo to the rocket is what places Bo among the settlers checked after the
        // launch.
        CharacterManager.instance.characters[0].assignBuilding(rocket);

        // The launch asks for the rocket's costs, and refuses them while short.
        panel.Launch();
        CostPopup.instance.buildButton.onClick.Invoke();
        // Nothing has been paid yet, so confirming the costs must leave the launch panel closed.
        Assert.False(panel.launchPanel.activeSelf);
        // Each listed cost is added to the inventory, cast to int, so the second confirm can pay
        // it.
        foreach (CostData cost in CostPopup.instance.costs) Inventory.instance.AddItem(cost.itemData.itemType, (int)cost.cost, false);
        panel.Launch();
        CostPopup.instance.buildButton.onClick.Invoke();
        Assert.True(panel.launchPanel.activeSelf);
        // Coffee ends at zero, so any coffee the costs listed was taken.
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.Coffee));
        panel.launchBtn2.onClick.Invoke();
        Loop.RunFrames(3);
        Assert.Equal("RocketCinematic", SceneManager.GetActiveScene().name);
        Assert.Equal("Bo", Assert.Single(Game.current.charactersAssignedToRocket).name);

        // The next scene is loaded directly instead of waiting for the cinematic to finish.
        Object.FindObjectOfType<RocketCinematic>().LoadNextScene();
        Loop.RunFrames(3);
        Assert.Equal("CharSelectScene", SceneManager.GetActiveScene().name);
        Assert.Equal("Bo", Assert.Single(CharacterManager.instance.characters).charName);
        CharacterSelection.instance.prevTrait(); // a trait the game does not hold yet
        CharacterSelection.instance.confirmButton.onClick.Invoke();
        Loop.RunFrames(3);
        // New Game+ begins at 1, keeps the earlier trait and keeps Bo as the only settler.
        Assert.Equal(1, Game.current.newGamePlus);
        Assert.Contains(1042, Game.current.traits);
        Assert.Equal("Bo", Assert.Single(Game.current.charactersAssignedToRocket).name);
        // Waits up to 3000 steps for the game scene's Toolbox to finish starting. The count is
        // checked again so that loading the scene does not reset it.
        Assert.True(Program.RunUntil(() => Scenes.IsGameScene && Toolbox.instance != null && Toolbox.instance.hasStarted, 3000));
        Assert.Equal(1, Game.current.newGamePlus);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void PInBeyondTheSeaTogglesItsPhotoMode()
    {
        TestScenes.Load("BeyondTheSeaScene", null, 2);
        // P is held for one frame and then released, once to show photo mode and once more to hide
        // it.
        Input.PressKey(KeyCode.P);
        Loop.RunFrames(1);
        Input.ReleaseKey(KeyCode.P);
        PhotoMode photoMode = Object.FindObjectOfType<PhotoMode>();
        Assert.True(photoMode != null && photoMode.gameObject.activeSelf);
        Input.PressKey(KeyCode.P);
        Loop.RunFrames(1);
        Input.ReleaseKey(KeyCode.P);
        Assert.False(photoMode.gameObject.activeSelf);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void ARocketPartSlotAlreadyUsedTakesNoSecondPart()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Toolbox.AddRocketPartToInventory(0);
        Toolbox.AddRocketPartToInventory(0);
        UIManager.instance.OpenRocketPanel();
        Loop.RunFrames(2);
        RocketPanel panel = Object.FindObjectOfType<RocketPanel>();
        RocketPartButton slot = panel.GetComponentInChildren<RocketPartButton>();
        // With two parts held, the first click uses one, marks the slot's index as used and leaves
        // 1.
        slot.button.onClick.Invoke();
        Assert.True(Game.current.rocketPartsUsed[slot.index]);
        Assert.Equal(1, Inventory.instance.getItemCount(ItemType.RocketPart));

        // The slot is used: a second click keeps the part.
        slot.button.onClick.Invoke();
        Assert.Equal(1, Inventory.instance.getItemCount(ItemType.RocketPart));
        TestScenes.AssertNoException();
    }
}
