/*
 * Defers selecting a building until the player gets close. The static call stores the request, and
 * Update checks the distance each frame, selects the building once it is within
 * interactionDistance, then clears the request. A newer call replaces an older one.
 */
using UnityEngine;

public class SelectBuildingWhenNearby : MonoBehaviour
{
    static SelectBuildingWhenNearby instance;
    BuildingScript buildingToSelect;

    void Awake()
    {
        instance = this;
    }

    public static void SelectBuilding(BuildingScript bs)
    {
        instance.buildingToSelect = bs;
    }

    void Update()
    {
        if (buildingToSelect != null)
        {
            if (Toolbox.checkIfNearby(buildingToSelect.position, Toolbox.instance.player.transform.position, Toolbox.instance.player.interactionDistance))
            {
                BuildingManager.instance.SelectBuilding(buildingToSelect);
                buildingToSelect = null;
            }
        }
    }
}
