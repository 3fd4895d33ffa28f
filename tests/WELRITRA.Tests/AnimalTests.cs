// Tests of animals in the game scene: kewis move into their nests, the farmer's dog takes a gift, a creature hatches.
using System.Linq;
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class AnimalTests
{
    static void Place(BuildingType type, Vector3 cell)
    {
        BuildingManager bm = BuildingManager.instance;
        bm.buildingToBuild = bm.GetBuildingData(type);
        bm.enterBuildingMode();
        Assert.True(bm.tryToBuildSelectedBuildingHere(cell));
    }

    [Fact]
    public void AKewiMovesIntoEachNestAndTheyAreBackAfterLoad()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Inventory.instance.AddItem(ItemType.Wood, 20, false);
        Place(BuildingType.Kewi_Nest, Game.positionOfFirstOrePatch + Vector3.right);
        Place(BuildingType.Kewi_Nest, Game.positionOfFirstOrePatch + 2 * Vector3.right);
        Loop.RunFrames(3);

        ParrotManager kewis = BirdManager.GetBirdManager(CharacterType.Kewi);
        Assert.Equal(CharacterType.Kewi, kewis.prefabToSpawn.characterType);
        Assert.Equal(2, kewis.birdCount);
        Assert.All(kewis.parrots, k => Assert.Equal(BuildingType.Kewi_Nest, k.parrotHouse.bs.buildingType));
        Assert.NotSame(kewis.parrots[0].parrotHouse, kewis.parrots[1].parrotHouse);
        TestScenes.AssertNoException();

        SaveGame.DoSaveOperations();
        TestScenes.Load(Scenes.GAME_SCENE, Game.current.Clone(), 30);
        Assert.Equal(2, BirdManager.GetBirdManager(CharacterType.Kewi).birdCount);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheDogRefusesAGiftWithoutABoneAndTakesABone()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        CharacterManager cm = CharacterManager.instance;
        // What buying the golden retriever from the farmer does.
        cm.SpawnDog();
        Loop.RunFrames(2);
        Assert.True(Game.current.hasBoughtGoldenRetrieverFromFarmer);
        cm.SelectAnimal(cm.dog);
        Loop.RunFrames(1);
        Assert.True(cm.dogPanel.isOpen);

        cm.dogPanel.giftButton.onClick.Invoke();
        Assert.Equal(77, Dialog.instance.index);
        Assert.Equal(0, Game.current.timesGiftedToDog);

        Inventory.instance.AddItem(ItemType.DogBone, 1, false);
        cm.dogPanel.giftButton.onClick.Invoke();
        PopupBox.instance.button0.onClick.Invoke();
        Assert.Equal(1, Game.current.timesGiftedToDog);
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.DogBone));
        TestScenes.AssertNoException();
    }

    [Fact]
    public void ACreatureEggHatchesAndAGiftRaisesItsExp()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Inventory.instance.AddItem(ItemType.Seacat, 1, false);
        Loop.RunFrames(1);
        // The player clicks the egg in the inventory.
        Inventory.instance.itemSlots.First(s => s.itemData != null && s.itemData.itemType == ItemType.Seacat).button.onClick.Invoke();
        Loop.RunFrames(2);

        Creature creature = Assert.Single(CharacterManager.instance.creatures).creature;
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.Seacat));
        CharacterManager.instance.selectCharacter(creature.character);
        Loop.RunFrames(1);
        Assert.Same(creature.character, UIManager.instance.creaturePanel.selectedCharacter);
        int exp = creature.exp;
        creature.Gift(Inventory.instance.getItemData(ItemType.Wood));
        Assert.Equal(exp + 10, creature.exp);
        TestScenes.AssertNoException();
    }
}
