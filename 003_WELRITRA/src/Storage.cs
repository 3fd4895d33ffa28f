/*
 * Moves one unit per frame from input slot 0 to output slot 0 when both hold the same item and the
 * output has room, so 10 units take 10 frames.
 */
using UnityEngine;

public class Storage : MonoBehaviour
{
    public BuildingScript bs;

    void LateUpdate()
    {
        //transfer item
        if (
            bs.currConsumables.Length > 0 &&
            bs.currResources.Length > 0 &&
            bs.resourcesConsumed[0] == bs.resourcesProduced[0] &&
            bs.currConsumables[0] > 0 &&
            bs.currResources[0] < bs.resourcesMax[0]
            )
        {
            bs.currResources[0]++;
            bs.currConsumables[0]--;
        }
    }
}
