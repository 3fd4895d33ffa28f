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
        Game.current.traits.Add(1042);
        CharacterManager.instance.spawnNewCharacter("Bo", true, 0, 1);
        Loop.RunFrames(2);
        UIManager.instance.OpenRocketPanel();
        Loop.RunFrames(2);
        RocketPanel panel = Object.FindObjectOfType<RocketPanel>();
        Assert.Equal("1", panel.rocketPartCountText.text);
        panel.GetComponentInChildren<RocketPartButton>().button.onClick.Invoke();
        BuildingScript rocket = BuildingManager.instance.GetBuildingByType(BuildingType.Rocket);
        Assert.True(Game.current.hasBuiltRocket && rocket != null);
        CharacterManager.instance.characters[0].assignBuilding(rocket);

        Game.current.hasInsertedRocketFuel = true;
        panel.Launch();
        Assert.True(panel.launchPanel.activeSelf);
        panel.launchBtn2.onClick.Invoke();
        Loop.RunFrames(3);
        Assert.Equal("RocketCinematic", SceneManager.GetActiveScene().name);
        Assert.Equal("Bo", Assert.Single(Game.current.charactersAssignedToRocket).name);

        Object.FindObjectOfType<RocketCinematic>().LoadNextScene();
        Loop.RunFrames(3);
        Assert.Equal("CharSelectScene", SceneManager.GetActiveScene().name);
        Assert.Equal("Bo", Assert.Single(CharacterManager.instance.characters).charName);
        CharacterSelection.instance.prevTrait(); // a trait the game does not hold yet
        CharacterSelection.instance.confirmButton.onClick.Invoke();
        Loop.RunFrames(3);
        Assert.Equal(1, Game.current.newGamePlus);
        Assert.Contains(1042, Game.current.traits);
        Assert.Equal("Bo", Assert.Single(Game.current.charactersAssignedToRocket).name);
        Assert.True(Program.RunUntil(() => Scenes.IsGameScene && Toolbox.instance != null && Toolbox.instance.hasStarted, 3000));
        Assert.Equal(1, Game.current.newGamePlus);
        TestScenes.AssertNoException();

        TestScenes.ForgetSaves();
    }
}
