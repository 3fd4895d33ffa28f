/*
 * Holds the underwater scene objects that Underwater creates, and manages the submarine the player
 * can ride. On first enable it records the movable submarine's position, then restores it on every
 * later enable. Start blocks the grid cells under the docked submarine and ties the caustics to
 * the quality setting. It also places or removes the tutorial light and registers ride and close
 * callbacks on the color selection panel.
 */
using UnityEngine;
using NaughtyAttributes;
using TMPro;

public class UnderwaterGroup : MonoBehaviour
{
    public Projector causticsProjector;
    public GameObject submarineUnderwater;
    public GameObject submarineUnderwaterMovable;
    public GameObject rightSideBoxCollider;

    bool hasSetMovableSubmarinePosition;
    Vector3 movableSubmarineOriginalPosition;

    [Tooltip("A tutorial light to tell the player to go mine that patch")]
    public Light mineralPatchLight;

    private void OnEnable()
    {
        if (!hasSetMovableSubmarinePosition)
        {
            // The first enable records the position, and each later enable puts the movable
            // submarine back there.
            movableSubmarineOriginalPosition = submarineUnderwaterMovable.transform.position;
            hasSetMovableSubmarinePosition = true;
        }
        else
            submarineUnderwaterMovable.transform.position = movableSubmarineOriginalPosition;
    }

    void Start()
    {
        CanvasGlobal.instance.settingsPanel.onQualityChanged += UpdateCausticsVisibility;
        Toolbox.instance.buildingManager.SetGridAsUnbuildable(submarineUnderwater.transform.position);
        // Blocks the submarine's cell and the cell on its +x side.
        Toolbox.instance.buildingManager.SetGridAsUnbuildable(submarineUnderwater.transform.position + new Vector3(1,0,0));
        UpdateCausticsVisibility();
        InitializeTutorialLight();

        // Assignment replaces any earlier callbacks on the shared panel.
        Singleton<SubmarineColorSelectionPanelContainer>.instance.onClickedRideButton = RideSubmarine;
        Singleton<SubmarineColorSelectionPanelContainer>.instance.onClose = StopRidingSubmarineIfRidingIt;

        if (GameData.hasWreckage)
            rightSideBoxCollider.transform.position += new Vector3(0,0, -8);
    }

    void OnDestroy()
    {
        CanvasGlobal.instance.settingsPanel.onQualityChanged -= UpdateCausticsVisibility;
    }

    void UpdateCausticsVisibility()
    {
        causticsProjector.gameObject.SetActive(CanvasGlobal.instance.settingsPanel.toggleHighQuality.isOn);
    }

    void InitializeTutorialLight()
    {
        bool isMineralMineBuilt = false;
        Vector3 mineralPatchPos = Vector3.zero;
        foreach (var b in Toolbox.instance.buildingManager.buildings)
        {
            if (b.buildingType == BuildingType.Mineral_Patch)
            {
                // A depleted patch counts as mined. The loop stops at the first Mineral_Patch it
                // finds.
                if (b.isDepleted == true)
                    isMineralMineBuilt = true;
                
                mineralPatchPos = b.transform.position;
                break;
            }
        }
        
        if (mineralPatchLight)
        {
            // The light is removed once the player holds a repair kit or the patch is depleted.
            // Otherwise it sits 0.36 above the patch, or at (0, 0.36, 0) if no patch exists.
            if (Inventory.instance.getItemCount(ItemType.Repair_Kit) > 0 || isMineralMineBuilt)
                Destroy(mineralPatchLight.gameObject);
            else
                mineralPatchLight.transform.position = mineralPatchPos + new Vector3(0, 0.36f, 0);
        }
    }

    public bool isRidingSubmarine { get; private set; }

    Vector3 prevPlayerPos;

    void RideSubmarine()
    {
        // Works only underwater, and each call toggles riding.
        if (!Toolbox.instance.player.character.isUnderwater)
            return;
        
        isRidingSubmarine = !isRidingSubmarine;

        // Mounting saves the player's position and dismounting restores it. The player and the
        // docked submarine stay hidden during the ride.
        if (isRidingSubmarine)
            prevPlayerPos = Toolbox.instance.player.transform.position;
        else
            Toolbox.instance.player.transform.position = prevPlayerPos;

        submarineUnderwaterMovable.SetActive(isRidingSubmarine);
        Toolbox.instance.player.SetActive(!isRidingSubmarine);
        submarineUnderwater.SetActive(!isRidingSubmarine);
    }

    void StopRidingSubmarineIfRidingIt()
    {
        // Closing the panel dismounts only when the player is riding, because RideSubmarine
        // toggles.
        if (isRidingSubmarine)
            RideSubmarine();
    }
}
