// Tests of the player in the start's game scene: walking with the keys, collecting debris, photo mode.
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
    public void ThePlayerWalksCollectsDebrisAndTakesPhotos()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Toolbox tb = Toolbox.instance;
        Transform player = tb.player.transform;
        Vector3 start = player.position;
        Hold(SaveLoad.shortcutKeys.up, 15);
        Vector3 ahead = player.position, forward = ahead - start;
        Assert.True(forward.magnitude > 0.5f);
        // Right is square to forward, as the camera sees it.
        Hold(SaveLoad.shortcutKeys.right, 15);
        Vector3 side = player.position - ahead;
        Assert.True(side.magnitude > 0.5f && Mathf.Abs(Vector3.Dot(forward, side)) < 0.01f);

        // The two planks lying on the first island, then a fish floating past.
        int wood = Inventory.instance.getItemCount(ItemType.Wood);
        foreach (WorldDebris plank in tb.worldPlanks)
        {
            tb.player.character.Teleport(plank.transform.position);
            tb.selectObjectScript.ClickOnObject(plank.gameObject);
        }
        Assert.Equal(2, Game.current.plankObjectsClicked);
        Assert.Equal(wood + 40, Inventory.instance.getItemCount(ItemType.Wood));
        Trash fish = tb.trashSpawner.SpawnSpecificTrash(TrashType.Fish);
        tb.player.character.Teleport(fish.transform.position);
        tb.selectObjectScript.ClickOnObject(fish.gameObject);
        Assert.Equal(1, Game.current.fishesCollected);
        Assert.Equal(1, Inventory.instance.getItemCount(ItemType.RawFish));

        Hold(SaveLoad.shortcutKeys.photoMode, 1);
        Assert.True(tb.isPhotoMode && !tb.canvas.enabled && UIManager.instance.photoMode.gameObject.activeSelf);
        Hold(SaveLoad.shortcutKeys.photoMode, 1);
        Assert.True(!tb.isPhotoMode && tb.canvas.enabled && !UIManager.instance.photoMode.gameObject.activeSelf);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void EOpensTheBuildingBesideThePlayerAndAFarOneIsTooFar()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        Toolbox tb = Toolbox.instance;
        BuildingManager bm = BuildingManager.instance;
        Inventory.instance.AddItem(ItemType.Wood, 10, false);
        BuildingScript box = BuildBarTests.Place(bm, BuildingType.Storage_Box, bm.gridButtons[1]);
        Loop.RunFrames(2);
        Assert.Same(box, bm.nearestBuilding);
        // The player steps off the dock: the physics engine (absent here) would tell the docks' triggers.
        foreach (Dock dock in tb.islandManager.docks)
            typeof(OnTriggerEnterActivateObject).GetMethod("OnTriggerExit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(dock.GetComponent<OnTriggerEnterActivateObject>(), new object[] { tb.player.GetComponent<Collider>() });
        Hold(KeyCode.E, 1);
        Assert.Same(box, bm.selectedBuilding);
        Assert.True(tb.infoPanel.isOpen);
        bm.deselectBuilding();

        tb.player.character.Teleport(box.transform.position + 5 * Vector3.forward);
        Loop.RunFrames(2);
        Assert.Null(bm.nearestBuilding);
        tb.selectObjectScript.ClickOnObject(box.buildingObj.gameObject);
        Assert.Null(bm.selectedBuilding);
        Assert.Contains(Object.FindObjectsOfType<TMPro.TMP_Text>(), t => t.text == "Too far");
        TestScenes.AssertNoException();
    }
}
