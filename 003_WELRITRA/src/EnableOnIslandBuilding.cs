using UnityEngine;
using UnityEngine.Serialization;

// this is for specific islands, like the fishing village - activates dock scene too
public class EnableOnIslandBuilding : MonoBehaviour {
    public BuildingScript bs;
    [FormerlySerializedAs("normalStorageGroup")]
    public GameObject defaultGroup;
    [FormerlySerializedAs("fishingStorageGroup")]
    public GameObject fishingVillageGroup;
    public GameObject[] fishingVillageLevelMeshes;

    void Start () {
        // Overrides the inspector value with the component on this object.
        bs = GetComponent<BuildingScript>();
        int ourIsland = bs.island;
        // for ghosts, use whatever island we're currently on to spawn this
        if (bs.isGhost)
            ourIsland = Game.current.currentIsland;
        
        if (ourIsland == 7) { // fishing village
            defaultGroup.SetActive(false);
            fishingVillageGroup.SetActive(true);
        } else {
            defaultGroup.SetActive(true);
            fishingVillageGroup.SetActive(false);
        }
    }

    // follow storage ones & their sprites in accordance to level scale up
    void LateUpdate () {
        if (bs.island == 7) {
            for (int i = 0; i < fishingVillageLevelMeshes.Length; i++) {
                fishingVillageLevelMeshes[i].SetActive(bs.buildingUpgradeVisuals.levelMeshes[i].activeSelf);
            }
        }
    }
}
