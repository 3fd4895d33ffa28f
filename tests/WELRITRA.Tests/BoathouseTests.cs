// Tests of the boathouse: the ride from the game scene, the props rebuilt from the save, a prop placed by a mouse click,
// selected by a click on it and deleted from its panel, an expedition to a fishing spot of the rogue map where a fish
// clicked with the mouse is caught, a cannon that clears the combat's wave, the islands and the way home, and the ride
// back, saved both ways.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class BoathouseTests
{
    [Fact]
    public void TheRideLeadsToTheBoathouseWhereAnExpeditionFishes()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        // A chair the boathouse held when it was last saved.
        Game.current.furnitureListBase.Add(new FurnitureObject(0, 1f, 0f, 1f, 90));
        Object.FindObjectOfType<WheelEndTurnButton>().button.onClick.Invoke();
        Assert.Equal(300, Dialog.instance.index);
        Dialog.instance.btn1.onClick.Invoke();
        Loop.RunFrames(5);
        Assert.True(Scenes.isBoathouseScene);
        PlaceObjects placer = PlaceObjects.instance;
        PlaceableObject chair = placer.placeableObjects.Find(p => p.propId == 0);
        Assert.Equal(new Vector3(1, 0, 1), chair.transform.localPosition);
        int count = placer.placeableObjects.Count;

        // Picking a prop enters build mode for it; a mouse click on the deck places it there and pays its wood.
        PropButton table = System.Array.Find(Object.FindObjectsOfType<PropButton>(), b => b.prefab.type == 1);
        Inventory.instance.AddItem(ItemType.Wood, 20, false);
        table.ClickedPropButton();
        Assert.Equal(1, placer.objectTypeToBuild);
        TestScenes.MouseClick(new Vector3(-1, 0, -1));
        PlaceableObject placed = placer.placeableObjects[count];
        Assert.Equal(1, (int)placed.propId);
        Assert.Equal(new Vector3(-1, 0, -1), placed.transform.localPosition);
        Assert.Equal(10, Inventory.instance.getItemCount(ItemType.Wood));
        Assert.False(placer.inBuildMode);
        // A click on the placed prop selects it and opens its info panel; its delete button removes it and refunds its wood.
        TestScenes.MouseClick(placed.transform.position);
        Assert.Same(placed, placer.selectedObj);
        Assert.True(CafeCanvas.instance.propInfoPanel.gameObject.activeInHierarchy);
        Assert.Equal(placed.displayName, CafeCanvas.instance.propInfoPanel.titleText.text);
        System.Array.Find(placer.interactObjButtons.GetComponentsInChildren<InteractObjectButton>(), b => b.btnType == InteractObjectButton.BtnType.Delete).OnPointerDown(null);
        Loop.RunFrames(1);
        Assert.Equal(count, placer.placeableObjects.Count);
        Assert.Equal(20, Inventory.instance.getItemCount(ItemType.Wood));

        // At the wheel: sail out, then travel to the map's fishing spot (where the fish comes up: in view, not behind the player).
        Random.InitState(1);
        Object.FindObjectOfType<WheelEndTurnButton>().button.onClick.Invoke();
        Assert.Equal(182, Dialog.instance.index);
        Dialog.instance.btn1.onClick.Invoke();
        Assert.True(Boathouse.instance.isRoguelike);
        RogueMapUI map = Boathouse.instance.rogueMapUI;
        map.mapButtonGroup.GetChild(1).GetComponent<RogueMapButton>().button.onClick.Invoke();
        RogueBoat boat = Boathouse.instance.rogueBoat;
        Assert.True(Program.RunUntil(() => boat.isEncounterOngoing, 3000));
        Assert.Equal(EncounterType.Fishing, boat.currentEncounterType);
        // Fuel paid for the trip: 100 aboard, 5 a trip.
        Assert.Equal(95, boat.inventory.getItemCount(ItemType.Fuel));

        // A fish comes, within the player's reach on the boat (the minigame's); a mouse click on it starts the minigame.
        Assert.True(Program.RunUntil(() => boat.fishingMinigame.fishObjects.Count > 0, 300));
        GameObject fish = boat.fishingMinigame.fishObjects[0];
        Assert.Equal(8, Boathouse.instance.player.collectionDistance);
        TestScenes.MouseClick(fish.transform.position);
        FishingMinigameUI ui = Boathouse.instance.uiManager.fishingMinigameUiContainer.popup;
        Assert.True(ui != null && ui.gameObject.activeInHierarchy);
        // The player fishes it, clicking whenever the sweeping line is in the safe zone.
        Assert.True(Program.RunUntil(() =>
        {
            bool inZone = Mathf.Abs(ui.line.localPosition.x - ui.safeRect.localPosition.x) < ui.safeRect.sizeDelta.x / 2f;
            if (inZone) Input.PressKey(KeyCode.Mouse0);
            Loop.RunFrames(1);
            if (inZone) Input.ReleaseKey(KeyCode.Mouse0);
            return boat.inventory.getItemCount(ItemType.FartFish) > 0;
        }, 900));
        // The wheel offers to leave the fishing grounds (dialog 208), whose yes ends the encounter, counted.
        Object.FindObjectOfType<WheelEndTurnButton>().button.onClick.Invoke();
        Assert.Equal(208, Dialog.instance.index);
        Dialog.instance.btn1.onClick.Invoke();
        Loop.RunFrames(2);
        Assert.False(boat.isEncounterOngoing);
        Assert.Equal(1, Game.current.encountersBeaten);
        TestScenes.AssertNoException();
    }

    static void RideToTheBoathouse()
    {
        Object.FindObjectOfType<WheelEndTurnButton>().button.onClick.Invoke();
        Dialog.instance.btn1.onClick.Invoke();
        Assert.True(Program.RunUntil(() => Boathouse.instance != null && PlaceObjects.instance.hasStarted, 200));
    }

    static void ClickMapButton(int index)
    {
        Boathouse.instance.rogueMapUI.mapButtonGroup.GetChild(index).GetComponent<RogueMapButton>().button.onClick.Invoke();
        Loop.RunFrames(2);
    }

    [Fact]
    public void ACannonPlacedByAClickClearsTheCombatsWave()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        RideToTheBoathouse();
        // The cannon's button picks it; a click on the deck places it, paid in wood.
        PropButton button = System.Array.Find(Object.FindObjectsOfType<PropButton>(), b => b.prefab.propId == PropID.BasicCannon);
        Inventory.instance.AddItem(ItemType.Wood, 15, false);
        button.ClickedPropButton();
        TestScenes.MouseClick(new Vector3(1, 0, -1));
        PlaceableObject cannon = PlaceObjects.instance.placeableObjects.Find(p => p.propId == PropID.BasicCannon);
        Assert.True(cannon.canShoot);
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.Wood));

        // Sailing out at the wheel, then to the map's combat (2): the enemies come from around the boat, and the cannon
        // shoots them down with the boat's gunpowder until the wave is cleared, which ends the encounter.
        Object.FindObjectOfType<WheelEndTurnButton>().button.onClick.Invoke();
        Dialog.instance.btn1.onClick.Invoke();
        ClickMapButton(2);
        RogueBoat boat = Boathouse.instance.rogueBoat;
        Assert.True(Program.RunUntil(() => boat.isEncounterOngoing, 3000));
        Assert.Equal(EncounterType.Combat, boat.currentEncounterType);
        EnemyManager enemies = TD.instance.enemyManager;
        Assert.True(Program.RunUntil(() => enemies.enemies.Count > 0, 300));
        Assert.True(Program.RunUntil(() => !boat.isEncounterOngoing, 30 * 120));
        Assert.Equal(8, enemies.enemiesSpawnedThisWave);
        Assert.Equal(8, enemies.enemiesKilledThisWave);
        Assert.Equal(1, Game.current.combatEncountersBeaten);
        Assert.Equal(1, Game.current.encountersBeaten);
        Assert.True(boat.inventory.getItemCount(ItemType.Gunpowder) <= 150 - 8);
        Assert.False(boat.blockEntity.isDead);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void WithoutACannonTheHullRunsOutAndTheExpeditionEnds()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        RideToTheBoathouse();
        Object.FindObjectOfType<WheelEndTurnButton>().button.onClick.Invoke();
        Dialog.instance.btn1.onClick.Invoke();
        ClickMapButton(2);
        // Nothing shoots back: the enemies shoot the hull down, the boathouse's destruction plays and ends the expedition.
        RogueBoat boat = Boathouse.instance.rogueBoat;
        Assert.True(Program.RunUntil(() => boat.blockEntity.isDead, 30 * 120));
        Assert.True(Program.RunUntil(() => !Boathouse.instance.isRoguelike, 30 * 10));
        Assert.False(boat.isEncounterOngoing);
        Assert.Equal(0, Game.current.combatEncountersBeaten);
        Assert.Empty(TD.instance.enemyManager.enemies);
        Assert.Equal(boat.blockEntity.maxHP, boat.blockEntity.hp);
        Assert.True(PopupBox.instance.gameObject.activeInHierarchy);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void AnExpeditionGoesOnToTheIslandsAndHome()
    {
        // An expedition saved at the map's combat (2), beaten, with a cannon on the boat.
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Game.current.furnitureListBase.Add(new FurnitureObject((int)PropID.BasicCannon, 1f, 0f, -1f, 0));
        Game.current.isRunningRoguelikeExpedition = true;
        Game.current.currentMapDestinationBtnArrayIndex = 2;
        Game.current.expeditionItems = new List<Item> { new Item(ItemType.Fuel, 20), new Item(ItemType.FoodMeat, 4), new Item(ItemType.Gunpowder, 50) };
        RideToTheBoathouse();
        RogueBoat boat = Boathouse.instance.rogueBoat;
        WheelEndTurnButton wheel = Object.FindObjectOfType<WheelEndTurnButton>();

        // The tourists' island (4) and the treasure (5) end as soon as the boat reaches them; the combat (6) when its
        // wave is cleared.
        foreach (int b in new[] { 4, 5, 6 })
        {
            int beaten = Game.current.encountersBeaten;
            wheel.button.onClick.Invoke();
            Loop.RunFrames(2);
            ClickMapButton(b);
            Assert.True(Program.RunUntil(() => boat.isEncounterOngoing || Game.current.encountersBeaten > beaten, 3000));
            Assert.Equal(Boathouse.instance.rogueMap.encounters[b].encounterType, boat.currentEncounterType);
            Assert.True(Program.RunUntil(() => !boat.isEncounterOngoing, 30 * 120));
            Assert.Equal(beaten + 1, Game.current.encountersBeaten);
        }
        Assert.True(boat.touristIsland.gameObject.activeSelf && boat.treasureIsland.gameObject.activeSelf);

        // Home (0) asks first (popup 61); its yes ends the expedition.
        wheel.button.onClick.Invoke();
        Loop.RunFrames(2);
        ClickMapButton(0);
        Assert.True(PopupBox.instance.gameObject.activeInHierarchy);
        PopupBox.instance.button0.onClick.Invoke();
        Loop.RunFrames(60);
        Assert.False(Boathouse.instance.isRoguelikeOrFishingExpedition);
        Assert.Equal(0, boat.inventory.getItemCount(ItemType.Fuel));
        TestScenes.AssertNoException();
    }

    [Fact]
    public void TheRideToTheBoathouseAndBackSavesBothWays()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Object.FindObjectOfType<WheelEndTurnButton>().button.onClick.Invoke();
        Dialog.instance.btn1.onClick.Invoke();
        Assert.True(Program.RunUntil(() => Boathouse.instance != null, 200));
        Assert.False(SavefileManager.GetLatestSavefile().isInBoathouseScene);

        // The boathouse's exit asks dialog 120, whose yes saves there and loads the game scene.
        Object.FindObjectOfType<DisplayDialog>().button.onClick.Invoke();
        Assert.Equal(120, Dialog.instance.index);
        Dialog.instance.btn1.onClick.Invoke();
        Assert.True(Program.RunUntil(() => Scenes.IsGameScene && Toolbox.instance != null && Toolbox.instance.hasStarted, 300));
        Assert.True(Program.RunUntil(() => !FadeBlackscreen.instance.enabled, 200));
        Assert.True(SavefileManager.GetLatestSavefile().isInBoathouseScene);

        // A continue of that save lands in the game scene, the player on the boathouse's boat.
        TestScenes.ContinueTheLatestSave();
        Assert.Equal(Toolbox.instance.visualBoatEntity.position, Toolbox.instance.player.transform.position);
        TestScenes.AssertNoException();
        SaveLoad.savedGames.RemoveAll(g => g.fileName.StartsWith("Autosave_"));
    }
}
