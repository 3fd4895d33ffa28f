// Tests of exploring: buying a boat at the boatyard, the trip into the cave and back, the cave's fight, rowing the boat,
// the air engine's fly button and its planes.
using System.Linq;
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

    [Fact]
    public void ASlimeStruckWithSpaceInTheCaveDiesItsRewardFliesToTheInventoryAndANewOneComes()
    {
        Monster player = EnterTheCave();
        Monster slime = Object.FindObjectsOfType<Monster>().Single(m => m != player);
        long gold = Inventory.instance.getItemCount(ItemType.Gold);
        // The player holds Space (a strike each attack interval, 500 damage on its 20 health) and walks up to the slime
        // with the movement keys, each pointing its own way as the camera sees it, following it where it wanders.
        StrikeUntilGone(player, slime);
        Assert.True(slime == null);
        // It drops its gold, which flies into the cave's inventory.
        Assert.True(Program.RunUntil(() => Inventory.instance.getItemCount(ItemType.Gold) == gold + 1, 90));
        // The spawner brings a new slime after its spawnDuration (30 s).
        Loop.RunFrames(30 * 29);
        Assert.DoesNotContain(Object.FindObjectsOfType<Monster>(), m => m != player);
        Assert.True(Program.RunUntil(() => Object.FindObjectsOfType<Monster>().Any(m => m != player && !m.isDead), 30 * 2));
        TestScenes.AssertNoException();
        SaveLoad.savedGames.RemoveAll(g => g.fileName.StartsWith("Autosave_"));
    }

    [Fact]
    public void TheBoatIsRowedWithWAndSentByAClickOnTheSea()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Toolbox tb = Toolbox.instance;
        PlayerBoat boat = PlayerBoat.instance;
        System.Array.Find(tb.islandManager.docks, d => d.islandType == IslandType.DefaultBase).interactButtons[0].onClick.Invoke();
        Loop.RunFrames(2);
        Assert.True(boat.isRidingBoat);
        Vector3 from = boat.transform.position;
        Input.PressKey(KeyCode.W);
        Loop.RunFrames(30);
        Input.ReleaseKey(KeyCode.W);
        Loop.RunFrames(2);
        Assert.True(Vector3.Distance(boat.transform.position, from) > 1f, boat.transform.position.ToString());
        Assert.True(Vector3.Distance(tb.player.transform.position, boat.transform.position) < 1f);

        // Click-to-move, turned on in the settings: a click on the sea beside the player sends the boat there.
        UnityEngine.UI.Toggle mouseToMove = System.Array.Find(Object.FindObjectsOfType<SettingToggle>(true), t => t.settingType == SettingType.MouseToMove).GetComponent<UnityEngine.UI.Toggle>();
        mouseToMove.isOn = true;
        Vector3 sea = boat.transform.position + new Vector3(3, 0, -1);
        TestScenes.MouseClick(sea);
        Loop.RunFrames(90);
        mouseToMove.isOn = false;
        Assert.True(Vector3.Distance(boat.transform.position, sea) < 0.1f, boat.transform.position.ToString());
        TestScenes.AssertNoException();
    }

    /// <summary>A saved game whose air engine is built, continued: the player stands on the home island.</summary>
    static void LoadAGameWithTheAirEngineBuilt()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Game.current.hasBuiltAirengine = true;
        TestScenes.Load(Scenes.GAME_SCENE, Game.current.Clone(), 30);
    }

    [Fact]
    public void TheFlyButtonFloatsThePlayerUpToTheAirEngineForTwoEnergyDrinks()
    {
        LoadAGameWithTheAirEngineBuilt();
        Toolbox tb = Toolbox.instance;
        UnityEngine.UI.Button fly = AirUI.instance.flyButton.GetComponent<UnityEngine.UI.Button>();
        FloatDown floatDown = tb.player.GetComponent<FloatDown>();

        Inventory.instance.AddItem(ItemType.EnergyDrink, 2, false);
        fly.onClick.Invoke();
        Assert.True(floatDown.balloon.activeSelf);
        Assert.True(Program.RunUntil(() => !floatDown.isGoingUp, 30 * 5));
        // At the balloon's top height the player is set down on the air engine, and stays up there: the engine's uplift
        // keeps the base in the air.
        Assert.False(floatDown.balloon.activeSelf);
        Loop.RunFrames(30 * 10);
        Assert.True(Vector3.Distance(Air.instance.airEngineBuilding.standHere[0].transform.position, tb.player.transform.position) < 0.01f, tb.player.transform.position.ToString());
        Assert.True(tb.player.character.isInAir, tb.player.transform.position.ToString());
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.EnergyDrink));
        TestScenes.AssertNoException();
    }

    /// <summary>A game with the air engine built, and a hangar beside it for 10 wood; gives the island its planes fly to.</summary>
    static Island BuildAHangarInTheAir()
    {
        LoadAGameWithTheAirEngineBuilt();
        BuildingManager bm = BuildingManager.instance;
        Inventory.instance.AddItem(ItemType.Wood, 10, false);
        BuildBarTests.Place(bm, BuildingType.Hangar, System.Array.Find(bm.gridButtons, g => g.transform.position == new Vector3(1, 0, 0)));
        return Object.FindObjectOfType<Island>();
    }

    [Fact]
    public void AHangarsPlaneIsSentToAClickedIslandAndCalledBackFromTheAirUI()
    {
        Island island = BuildAHangarInTheAir();
        PlaneManager planes = Air.instance.planeManager;

        TestScenes.MouseClick(island.transform.position);
        Assert.Equal(island, AirUI.instance.selectedIsland);
        Assert.True(AirUI.instance.islandSelectedPanel.gameObject.activeSelf);
        // One plane a hangar: the second + is refused.
        AirUI.instance.plusBtn.onClick.Invoke();
        AirUI.instance.plusBtn.onClick.Invoke();
        Assert.Single(planes.planes);
        Assert.True(Program.RunUntil(() => island.resourcesLeft < 20, 30 * 20));

        AirUI.instance.minusBtn.onClick.Invoke();
        Assert.Empty(island.planesAssignedToThisIsland);
        Assert.True(Program.RunUntil(() => planes.planes.Count == 0, 30 * 30));
        TestScenes.AssertNoException();
    }

    /// <summary>Dialog 119's yes takes the player from the game scene into the cave; her fighter there.</summary>
    static Monster EnterTheCave()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Dialog.instance.Display(119);
        Dialog.instance.btn1.onClick.Invoke();
        Assert.True(Program.RunUntil(() => Scenes.isCaveScene && !FadeBlackscreen.instance.enabled, 400));
        Loop.RunFrames(30);
        return PlayerManager.LocalPlayerInstance.GetComponent<Monster>();
    }

    /// <summary>The player holds Space and walks up to the monster with the movement keys until it is gone.</summary>
    static void StrikeUntilGone(Monster player, Monster monster)
    {
        Input.PressKey(KeyCode.Space);
        for (int i = 0; i < 30 * 60 && monster != null; i++)
        {
            Vector3 to = monster.transform.position - player.transform.position, forward = Camera.main.transform.forward, right = Camera.main.transform.right;
            forward.y = right.y = 0;
            if (to.magnitude <= player.range * 0.9f) { Loop.RunFrames(1); continue; }
            KeyCode key = new[] { (SaveLoad.shortcutKeys.up, forward), (SaveLoad.shortcutKeys.down, -forward), (SaveLoad.shortcutKeys.right, right),
                (SaveLoad.shortcutKeys.left, -right) }.OrderByDescending(k => Vector3.Dot(k.Item2.normalized, to)).First().Item1;
            Input.PressKey(key);
            Loop.RunFrames(1);
            Input.ReleaseKey(key);
        }
        Input.ReleaseKey(KeyCode.Space);
    }

    [Fact]
    public void ASlimeKilledAgainAfterItsRespawnComesBackAgain()
    {
        Monster player = EnterTheCave();
        for (int kill = 0; kill < 2; kill++)
        {
            Monster slime = Object.FindObjectsOfType<Monster>().Single(m => m != player && !m.isDead);
            StrikeUntilGone(player, slime);
            Assert.True(slime == null);
            // The spawner brings a new slime after its spawnDuration (30 s), each time one dies.
            Assert.True(Program.RunUntil(() => Object.FindObjectsOfType<Monster>().Any(m => m != player && !m.isDead), 30 * 32));
        }
        TestScenes.AssertNoException();
        SaveLoad.savedGames.RemoveAll(g => g.fileName.StartsWith("Autosave_"));
    }

    [Fact]
    public void TheToolsTabStaysInTheBuildBarWhenThePlayerFloatsUpToTheAirEngine()
    {
        LoadAGameWithTheAirEngineBuilt();
        Toolbox tb = Toolbox.instance;
        // The tools tab (upgrade, delete) is shown wherever the player is.
        BaseButton tools = System.Array.Find(BuildingManager.instance.buildingButtons.tabButtons, t => t.alwaysShown);
        Assert.True(tools.gameObject.activeSelf);

        Inventory.instance.AddItem(ItemType.EnergyDrink, 2, false);
        AirUI.instance.flyButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(Program.RunUntil(() => !tb.player.GetComponent<FloatDown>().isGoingUp, 30 * 5));
        Assert.True(tb.player.character.isInAir, tb.player.transform.position.ToString());
        Assert.True(tools.gameObject.activeSelf);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void APlaneHandsTheCottonItGathersToTheBase()
    {
        Island island = BuildAHangarInTheAir();
        int cotton = Inventory.instance.getItemCount(ItemType.Cotton);
        TestScenes.MouseClick(island.transform.position);
        AirUI.instance.plusBtn.onClick.Invoke();
        // Two trips of one cotton each: the base holds what the island gave.
        Assert.True(Program.RunUntil(() => Inventory.instance.getItemCount(ItemType.Cotton) >= cotton + 2, 30 * 60));
        Assert.Equal(18, island.resourcesLeft);
        TestScenes.AssertNoException();
    }
}
