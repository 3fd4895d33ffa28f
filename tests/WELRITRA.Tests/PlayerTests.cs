// Tests of the player in the start's game scene: walking with the keys off the dock and back, collecting debris and
// selecting buildings with the mouse, click-to-move, a net catching debris, photo mode.
using System.Linq;
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class PlayerTests
{
    static void Hold(KeyCode key, int frames)
    {
        Input.PressKey(key);
        Loop.RunFrames(frames);
        Input.ReleaseKey(key);
        Loop.RunFrames(1);
    }

    [Fact]
    public void ThePlayerWalksOffTheDockCollectsDebrisAndTakesPhotos()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Toolbox tb = Toolbox.instance;
        Transform player = tb.player.transform;
        Vector3 start = player.position;
        // The dock the game starts on shows its board button while the player stands in its trigger.
        GameObject board = tb.islandManager.docks.OrderBy(d => Vector3.Distance(d.transform.position, start)).First().interactButtons[0].gameObject;
        Assert.True(board.activeSelf);
        Hold(SaveLoad.shortcutKeys.up, 30);
        Vector3 ahead = player.position, forward = ahead - start;
        Assert.True(forward.magnitude > 0.5f);
        Assert.False(board.activeSelf);
        // Right is square to forward, as the camera sees it.
        Hold(SaveLoad.shortcutKeys.right, 15);
        Vector3 side = player.position - ahead;
        Assert.True(side.magnitude > 0.5f && Mathf.Abs(Vector3.Dot(forward, side)) < 0.01f);
        Hold(SaveLoad.shortcutKeys.left, 15);
        Hold(SaveLoad.shortcutKeys.down, 30);
        Assert.True(board.activeSelf);

        // The two planks lying on the first island, then a fish floating past, each clicked from beside it.
        int wood = Inventory.instance.getItemCount(ItemType.Wood);
        foreach (WorldDebris plank in tb.worldPlanks)
        {
            tb.player.character.Teleport(plank.transform.position + Vector3.forward);
            Loop.RunFrames(2);
            TestScenes.MouseClick(plank.transform.position);
        }
        Assert.Equal(2, Game.current.plankObjectsClicked);
        Assert.Equal(wood + 40, Inventory.instance.getItemCount(ItemType.Wood));
        // The other floating debris is taken away first, so none drifts between the camera and the fish.
        foreach (GameObject other in tb.trashSpawner.trashes.ToArray()) tb.trashSpawner.removeTrash(other);
        Trash fish = tb.trashSpawner.SpawnSpecificTrash(TrashType.Fish);
        tb.player.character.Teleport(fish.transform.position + Vector3.forward);
        Loop.RunFrames(2);
        TestScenes.MouseClick(fish.transform.position);
        Assert.Equal(1, Game.current.fishesCollected);
        Assert.Equal(1, Inventory.instance.getItemCount(ItemType.RawFish));

        Hold(SaveLoad.shortcutKeys.photoMode, 1);
        Assert.True(tb.isPhotoMode && !tb.canvas.enabled && UIManager.instance.photoMode.gameObject.activeSelf);
        Hold(SaveLoad.shortcutKeys.photoMode, 1);
        Assert.True(!tb.isPhotoMode && tb.canvas.enabled && !UIManager.instance.photoMode.gameObject.activeSelf);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void EOrAClickSelectsTheBuildingBesideThePlayerAFarOneIsTooFarAndAClickOnADeckWalksThere()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Toolbox tb = Toolbox.instance;
        BuildingManager bm = BuildingManager.instance;
        Inventory.instance.AddItem(ItemType.Wood, 10, false);
        GridButton cell = bm.gridButtons.First(g => g.transform.position == new Vector3(-1, 0, 0));
        BuildingScript box = BuildBarTests.Place(bm, BuildingType.Storage_Box, cell);
        // Off the dock, beside the box, E opens it.
        tb.player.character.Teleport(box.transform.position - Vector3.right);
        Loop.RunFrames(2);
        Assert.Same(box, bm.nearestBuilding);
        Hold(KeyCode.E, 1);
        Assert.Same(box, bm.selectedBuilding);
        Assert.True(tb.infoPanel.isOpen);
        // A click on the empty sea deselects it, a click on its model selects it.
        TestScenes.MouseClick(box.transform.position + new Vector3(4, 0, 4));
        Assert.Null(bm.selectedBuilding);
        TestScenes.MouseClick(box.transform.position);
        Assert.Same(box, bm.selectedBuilding);
        bm.deselectBuilding();

        tb.player.character.Teleport(box.transform.position + 5 * Vector3.forward);
        Loop.RunFrames(2);
        Assert.Null(bm.nearestBuilding);
        TestScenes.MouseClick(box.transform.position);
        Assert.Null(bm.selectedBuilding);
        Assert.Contains(Object.FindObjectsOfType<TMPro.TMP_Text>(), t => t.text == "Too far");

        // Click-to-move, turned on in the settings: a click on a deck walks the player there.
        UnityEngine.UI.Toggle mouseToMove = Object.FindObjectsOfType<SettingToggle>(true).First(t => t.settingType == SettingType.MouseToMove).GetComponent<UnityEngine.UI.Toggle>();
        mouseToMove.isOn = true;
        Vector3 deck = Object.FindObjectsOfType<Deck>().First(d => d.transform.position.x > 0).transform.position;
        tb.player.character.Teleport(deck - 2 * Vector3.right);
        Loop.RunFrames(2);
        TestScenes.MouseClick(deck);
        Loop.RunFrames(90);
        mouseToMove.isOn = false;
        Assert.True(Vector3.Distance(tb.player.transform.position, deck) < 0.5f, tb.player.transform.position.ToString());
        TestScenes.AssertNoException();
    }

    [Fact]
    public void ANetBuiltByAClickOnACellCatchesDriftingDebris()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        BuildingManager bm = BuildingManager.instance;
        Inventory.instance.AddItem(ItemType.Wood, 10, false);
        GridButton cell = bm.gridButtons.First(g => g.transform.position == new Vector3(1, 0, 0));
        bm.buildingToBuild = bm.GetBuildingData(BuildingType.Basic_Net);
        bm.enterBuildingMode();
        TestScenes.MouseClick(cell.transform.position);
        Net net = cell.building.GetComponentInChildren<Net>();
        // Planks set afloat just upstream drift into it; each is caught at the net's chance (30 % at level 0).
        Random.InitState(1);
        for (int i = 0; i < 10 && net.trashList.Count == 0; i++)
        {
            Trash plank = Toolbox.instance.trashSpawner.SpawnSpecificTrash(TrashType.Planks);
            plank.transform.position = net.transform.position + 2 * Vector3.right;
            Program.RunUntil(() => plank.transform.position.x < net.transform.position.x - 1, 30 * 10);
        }
        Assert.Single(net.trashList);
        TestScenes.AssertNoException();
    }
    [Fact]
    public void AJetpackBoughtFromTheTraderTakesThePlayerUpWithSpaceWhileFuelLasts()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Toolbox.instance.boatManager.SpawnNewTraderBoat((int)TraderType.Lone_Blacksmith, 0, true);
        Loop.RunFrames(2);
        Inventory.instance.AddItem(ItemType.Wood, 100, false);
        Inventory.instance.AddItem(ItemType.Fuel, 1, false);
        // The Lone Blacksmith introduces himself first; the dialog's button opens his trade.
        Toolbox.instance.boatManager.traderBoat.ClickedSpeechBubble();
        Dialog.instance.btn1.onClick.Invoke();
        Loop.RunFrames(1);
        TradePanel panel = Toolbox.instance.tradePanel;
        TradeTests.Type(panel.sellPanelScrollRectContent, ItemType.Wood, 100);
        TradeTests.Type(panel.buyPanelScrollRectContent, ItemType.Jetpack_1, 1);
        TradeTests.TradeAndConfirm(panel);
        Assert.Equal(1, Inventory.instance.getItemCount(ItemType.Jetpack_1));

        // On a deck, Space takes off: one fuel burns for 15 s while the player hovers above the deck, then it lands.
        Transform player = Toolbox.instance.player.transform;
        Toolbox.instance.player.character.Teleport(Object.FindObjectsOfType<Deck>().First().transform.position);
        Loop.RunFrames(2);
        float ground = player.position.y;
        Hold(KeyCode.Space, 1);
        Loop.RunFrames(30);
        Jetpack jetpack = Toolbox.instance.player.jetpack;
        Assert.True(jetpack.isFlying && player.position.y > ground + 0.5f, player.position.ToString());
        Assert.Equal(0, Inventory.instance.getItemCount(ItemType.Fuel));
        Loop.RunFrames(30 * 15);
        Assert.False(jetpack.isFlying);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void AJetpackThatRanOutOfFuelDoesNotTakeOffAgainWithoutFuel()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Inventory.instance.AddItem(ItemType.Jetpack_1, 1, false);
        Inventory.instance.AddItem(ItemType.Fuel, 1, false);
        Toolbox.instance.player.character.Teleport(Object.FindObjectsOfType<Deck>().First().transform.position);
        Loop.RunFrames(2);
        Jetpack jetpack = Toolbox.instance.player.jetpack;
        Hold(KeyCode.Space, 1);
        Assert.True(jetpack.isFlying);
        Loop.RunFrames(30 * 16);
        Assert.False(jetpack.isFlying);
        // With no fuel left, Space again keeps the player on the deck.
        Hold(KeyCode.Space, 1);
        Loop.RunFrames(30);
        Assert.False(jetpack.isFlying);
        TestScenes.AssertNoException();
    }
}
