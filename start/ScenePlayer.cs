// The start's parts of the game scene around the player (see README): the floating debris, the planks lying
// in the world, the photo mode overlay and the bird the player rides.
using UnityEngine;

public static partial class SceneBuilders
{
    /// <summary>The spawner of floating debris upstream of the raft, the planks on the first island, photo mode.</summary>
    static void PlayerWorld(SceneKit k, Toolbox tb)
    {
        k.Slots(tb, "trashSpawner");
        tb.trashSpawner.transform.position = new Vector3(10, 0, 0);
        tb.trashSpawner.prefabs = trashPrefabs;
        var planks = new WorldDebris[2];
        for (int i = 0; i < planks.Length; i++)
        {
            GameObject go = k.Root("Plank (" + (i + 1) + ")");
            go.layer = LayerMask.NameToLayer("ClickableDebris");
            go.transform.position = new Vector3(i - 1, 0, 1.5f);
            k.Add<BoxCollider>(go);
            k.Add<cakeslice.Outline>(go);
            k.Add<Trash>(go).trashType = TrashType.Planks;
            planks[i] = k.Add<WorldDebris>(go);
        }
        tb.worldPlanks = planks;
        tb.uiManager.photoModePrefab = PhotoModePrefab();
        // The mother kewi the player can ride, flown with the walking keys, and the button that lands it.
        FlyingDove dove = k.Add<FlyingDove>(k.Root("FlyingDove"));
        k.Slots(dove, "!flyingDove");
        dove.wasdMovement = k.Add<WASDMovement>(dove.flyingDove);
        k.Add<CanvasGroup>(tb.uiManager.stopFlyingBirdButton.gameObject);
    }

    static PhotoMode photoMode;

    /// <summary>The photo mode overlay with its camera sliders and instructions.</summary>
    static PhotoMode PhotoModePrefab()
    {
        if (photoMode != null) return photoMode;
        var k = new SceneKit(isPrefab: true);
        photoMode = k.Add<PhotoMode>(k.Root("PhotoMode"));
        k.Slots(photoMode, "instructionGroup", "focusDistSlider", "focalLengthSlider");
        k.Add<UnityEngine.UI.Slider>(photoMode.focusDistSlider);
        k.Add<UnityEngine.UI.Slider>(photoMode.focalLengthSlider);
        k.Wake();
        return photoMode;
    }
}
