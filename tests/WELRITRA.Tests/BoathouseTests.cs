// Tests of the boathouse: the ride from the game scene, the props rebuilt from the save, a prop placed by a mouse click,
// selected by a click on it and deleted from its panel, an expedition to a fishing spot of the rogue map where a fish is
// caught, and the ride back, saved both ways.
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
        Assert.Single(placer.placeableObjects);
        Assert.Equal(new Vector3(1, 0, 1), placer.placeableObjects[0].transform.localPosition);

        // Picking a prop enters build mode for it; a mouse click on the deck places it there and pays its wood.
        PropButton[] props = Object.FindObjectsOfType<PropButton>();
        Assert.Equal(2, props.Length);
        Inventory.instance.AddItem(ItemType.Wood, 20, false);
        props[1].ClickedPropButton();
        Assert.Equal(props[1].prefab.type, placer.objectTypeToBuild);
        TestScenes.MouseClick(new Vector3(-1, 0, -1));
        Assert.Equal(2, placer.placeableObjects.Count);
        Assert.Equal(new Vector3(-1, 0, -1), placer.placeableObjects[1].transform.localPosition);
        Assert.Equal(10, Inventory.instance.getItemCount(ItemType.Wood));
        Assert.False(placer.inBuildMode);
        // A click on the placed prop selects it and opens its info panel; its delete button removes it and refunds its wood.
        PlaceableObject placed = placer.placeableObjects[1];
        TestScenes.MouseClick(placed.transform.position);
        Assert.Same(placed, placer.selectedObj);
        Assert.True(CafeCanvas.instance.propInfoPanel.gameObject.activeInHierarchy);
        Assert.Equal(placed.displayName, CafeCanvas.instance.propInfoPanel.titleText.text);
        System.Array.Find(placer.interactObjButtons.GetComponentsInChildren<InteractObjectButton>(), b => b.btnType == InteractObjectButton.BtnType.Delete).OnPointerDown(null);
        Loop.RunFrames(1);
        Assert.Single(placer.placeableObjects);
        Assert.Equal(20, Inventory.instance.getItemCount(ItemType.Wood));

        // At the wheel: sail out, then travel to the map's fishing spot.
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

        // A fish comes; the player fishes it, clicking whenever the sweeping line is in the safe zone.
        Assert.True(Program.RunUntil(() => boat.fishingMinigame.fishObjects.Count > 0, 300));
        var minigame = Boathouse.instance.uiManager.fishingMinigameUiContainer;
        minigame.Open();
        minigame.popup.Open(boat.fishingMinigame.fishObjects[0].GetComponent<ClickableDebris>());
        FishingMinigameUI ui = minigame.popup;
        Assert.True(Program.RunUntil(() =>
        {
            bool inZone = Mathf.Abs(ui.line.localPosition.x - ui.safeRect.localPosition.x) < ui.safeRect.sizeDelta.x / 2f;
            if (inZone) Input.PressKey(KeyCode.Mouse0);
            Loop.RunFrames(1);
            if (inZone) Input.ReleaseKey(KeyCode.Mouse0);
            return boat.inventory.getItemCount(ItemType.FartFish) > 0;
        }, 900));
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
        TestScenes.Load(Scenes.MAINMENU_SCENE, null, 2);
        Object.FindObjectOfType<ContinueLatestSaveButton>().button.onClick.Invoke();
        Assert.True(Program.RunUntil(() => Scenes.IsGameScene && Toolbox.instance != null && Toolbox.instance.hasStarted, 300));
        Assert.Equal(Toolbox.instance.visualBoatEntity.position, Toolbox.instance.player.transform.position);
        TestScenes.AssertNoException();
        SaveLoad.savedGames.RemoveAll(g => g.fileName.StartsWith("Autosave_"));
    }
}
