// Tests of settlers' needs in the game scene: they drain, a hungry settler eats at the cookhouse, a thirsty one drinks
// at the tank, a fire is put out with water, and one left without food and water dies.
using System.Linq;
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class NeedsTests
{
    static readonly Vector3 cookCell = Game.positionOfFirstOrePatch + Vector3.right;
    static readonly Vector3 tankCell = Game.positionOfFirstOrePatch + 2 * Vector3.right;

    static BuildingScript Build(BuildingType type, Vector3 cell)
    {
        BuildingManager bm = BuildingManager.instance;
        bm.buildingToBuild = bm.GetBuildingData(type);
        bm.enterBuildingMode();
        Assert.True(bm.tryToBuildSelectedBuildingHere(cell));
        Loop.RunFrames(2);
        return bm.GetBuildingAtPositionImproved(cell);
    }

    static Character Settler(string name)
    {
        CharacterManager.instance.spawnNewCharacter(name, false, 0, 1);
        Loop.RunFrames(2);
        return CharacterManager.instance.characters.First(c => c.charName == name);
    }

    [Fact]
    public void AHungrySettlerEatsAtTheCookhouseAndAThirstyOneDrinksAtTheTank()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Inventory.instance.AddItem(ItemType.Wood, 25, false);
        BuildingScript cook = Build(BuildingType.Cookhouse, cookCell);
        BuildingScript tank = Build(BuildingType.Water_Tank, tankCell);
        Character bea = Settler("Bea"), cal = Settler("Cal");
        float full = bea.hunger;
        Loop.RunFrames(30 * 10);
        Assert.True(bea.hunger < full && bea.thirst < full && bea.rest < full);

        cook.SetRecipe(new Recipe(ItemType.MashedPotato), false);
        cook.insertOutputResource(0, 1);
        tank.InsertInputItem(ItemType.Fresh_Water3, 3);
        bea.hunger = 50;
        cal.thirst = 50;
        for (int i = 0; i < 30 * 40 && (bea.hunger <= 50 || cal.thirst <= 50); i++) Loop.RunFrames(1);
        TestScenes.AssertNoException();
        Assert.True(bea.hunger > 50, "hunger " + bea.hunger);
        Assert.Equal(0, cook.currResources[0]);
        Assert.True(cal.thirst > 50, "thirst " + cal.thirst);
        Assert.True(tank.currConsumables[0] < 3);
    }

    [Fact]
    public void ASettlerLeftStarvingDiesAndARiotFireIsPutOutWithWaterOnly()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Inventory.instance.AddItem(ItemType.Wood, 15, false);
        Build(BuildingType.Cookhouse, Vector3.right); // on the deck: buildings under water do not burn
        Character bea = Settler("Bea");
        Settler("Cal");

        // 60 s at no food and water: she dies, is listed as dead, and a building is set on fire.
        for (int i = 0; i < 30 * 70 && CharacterManager.instance.characters.Contains(bea); i++)
        {
            bea.hunger = bea.thirst = 0;
            Loop.RunFrames(1);
        }
        Assert.DoesNotContain(bea, CharacterManager.instance.characters);
        Assert.Single(Game.current.deadSettlers);
        BuildingScript burning = Assert.Single(BuildingManager.instance.buildings, b => b.isOnFire);

        Toolbox.instance.infoPanel.openPanel(burning);
        Loop.RunFrames(2);
        OnFirePanel fire = Toolbox.instance.infoPanel.onFirePanel;
        fire.waterBtn.onClick.Invoke();
        Assert.True(burning.isOnFire);
        Inventory.instance.AddItem(ItemType.Water, 2, false);
        fire.waterBtn.onClick.Invoke();
        Loop.RunFrames(2);
        Assert.False(burning.isOnFire);
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.Water));
        TestScenes.AssertNoException();
    }
}
