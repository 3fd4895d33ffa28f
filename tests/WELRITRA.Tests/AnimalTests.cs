// Tests of animals in the game scene: kewis move into their nests, the farmer's dog takes a gift, a creature hatches
// and takes a gift from its panel, a coop takes a chicken and rabbits breed.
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
    public void TheDogBoughtFromTheFarmerRefusesAGiftWithoutABoneAndTakesABone()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        CharacterManager cm = CharacterManager.instance;
        // The farmer docks (as a saved docked trader does); at the first talk his dialogs 20, 22 and 23 lead to trade.
        Toolbox.instance.boatManager.SpawnNewTraderBoat((int)TraderType.Farmer, 50, true);
        Loop.RunFrames(2);
        Inventory.instance.AddItem(ItemType.Wood, 75, false);
        Toolbox.instance.boatManager.traderBoat.ClickedSpeechBubble();
        for (int i = 0; i < 3; i++) Dialog.instance.btn1.onClick.Invoke();
        TradePanel panel = Toolbox.instance.tradePanel;
        // The dog is worth 50, 75 with the farmer's 50% tax.
        TradeTests.Type(panel.sellPanelScrollRectContent, ItemType.Wood, 75);
        TradeTests.Type(panel.buyPanelScrollRectContent, ItemType.Golden_Retriever_Dog, 1);
        TradeTests.TradeAndConfirm(panel);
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
    public void ACoopTakesAChickenAndARabbitHouseBreedsARabbitThatIsSaved()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        BuildingManager bm = BuildingManager.instance;
        Inventory.instance.AddItem(ItemType.Wood, 20, false);
        Inventory.instance.AddItem(ItemType.Baby_Snail, 1, false);
        BuildingScript coop = BuildBarTests.Place(bm, BuildingType.Coop, bm.gridButtons[1]);
        BuildingScript house = BuildBarTests.Place(bm, BuildingType.Rabbit_House, bm.gridButtons[2]);

        // With its egg recipe picked, the coop takes its animal (BuildingScript.coopAnimal) from the info panel's slot.
        bm.SelectBuilding(coop);
        Toolbox.instance.seedPanelContainer.seedPanel.ClickedSeedButton(0);
        bm.SelectBuilding(coop);
        Loop.RunFrames(1);
        Toolbox.instance.infoPanel.botsUI.botButton.button.onClick.Invoke();
        Assert.IsType<Chicken>(Assert.Single(coop.animals));

        // The rabbit house breeds in its time; taking out its bunny gives a baby rabbit, which the save keeps.
        Loop.RunFrames(30 * ((int)house.duration + 2));
        Assert.True(house.TryToRemoveOutputResource(0, false));
        Assert.Single(RabbitManager.instance.rabbits);
        SaveGame.DoSaveOperations();
        TestScenes.Load(Scenes.GAME_SCENE, Game.current.Clone(), 30);
        Assert.Single(RabbitManager.instance.rabbits);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void ACreatureEggHatchesAndTakesAHeldGiftFromItsPanel()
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

        // Its gift button opens the gift panel; a meal not held is refused, a meal held is taken. The meal is the
        // creature's favourite food (the panel's last slot): 500 EXP, at least a level (a hatchling is below level 11).
        int level = creature.level, exp = creature.exp;
        UIManager.instance.creaturePanel.giftBtn.onClick.Invoke();
        SeedPanel gifts = Toolbox.instance.seedPanelContainer.seedPanel;
        Assert.Equal(PanelType.CreatureGiftPanel, gifts.panelType);
        Assert.Equal(ItemType.Meal, gifts.creatureGiftDatas[0].itemType);
        gifts.seedButtons[0].button.onClick.Invoke();
        Assert.Equal((level, exp), (creature.level, creature.exp));
        Inventory.instance.AddItem(ItemType.Meal, 1, false);
        UIManager.instance.creaturePanel.giftBtn.onClick.Invoke();
        gifts.seedButtons[0].button.onClick.Invoke();
        Assert.True(creature.level > level);
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.Meal));
        TestScenes.AssertNoException();
    }

    [Fact]
    public void ThePetSelectorsPreviousButtonStepsBackOnePet()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        // Input: a player who has every bird pet.
        for (int i = 1; i <= (int)PetType.Caique; i++) Game.current.birdPetsUnlocked[i] = true;
        SelectPetUI selector = Object.FindObjectOfType<SelectPetUI>(true);
        for (int i = 0; i < 6 && Game.current.petType != PetType.Seagull; i++) selector.nextBtn.onClick.Invoke();
        Assert.Equal(PetType.Seagull, Game.current.petType);

        selector.prevBtn.onClick.Invoke();
        Assert.Equal(PetType.Parrot, Game.current.petType);
        selector.prevBtn.onClick.Invoke();
        Assert.Equal(PetType.Kewi, Game.current.petType);
        TestScenes.AssertNoException();
    }
}
