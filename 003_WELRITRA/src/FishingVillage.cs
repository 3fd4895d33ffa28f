/*
 * Restores the shack's saved upgrade count into the shack building and keeps a row of village
 * objects in step with its level, saving the level back whenever it changes.
 */
using UnityEngine;

public class FishingVillage : MonoBehaviour
{
    public BuildingScript shack;

    [Tooltip("Objects sequentially activated as the shack levels up. Array[0] is shown at shack level 1 (upgraded once)")]
    public GameObject[] objsActivatedOnShackUpgrade;

    void Start()
    {
        // Load saved game data
        for (int i = 0; i < Game.current.shackLevel; ++i)
        {
            // Each saved level is replayed as one upgrade call.
            shack.upgrade();
        }
        // Auto add onUpgraded
        shack.onUpgraded += UpdateShackLevelVisuals;
        // Subscribing only after the replay keeps the restoring upgrades from reaching this
        // method; this call applies the result once.
        UpdateShackLevelVisuals();
    }

    private void UpdateShackLevelVisuals()
    {
        // The shack's level is also written back to the save data; at level 2, objects 0 and 1 are
        // active and the rest inactive.
        int shackLevel = Game.current.shackLevel = shack.level;
        for(int i = 0; i < objsActivatedOnShackUpgrade.Length; ++i)
        {
            objsActivatedOnShackUpgrade[i].SetActive(i < shackLevel);
        }
        Toolbox.instance.navMeshManager.UpdateNavMeshAfterOneFrame();
    }
}
