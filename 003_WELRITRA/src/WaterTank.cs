/*
 * Moves the water plane each frame between localLowestY and localHighestY by how full the tank is.
 * It uses output slot 0 when useOutput is set and those arrays are not empty, and input slot 0
 * otherwise.
 */
using UnityEngine;

public class WaterTank : MonoBehaviour
{
    public Transform waterQuad; //we will animate the position of this quad object
    public float localLowestY = 0.84f;
    public float localHighestY = 1.45f;
    public BuildingScript bs;
    public bool useOutput;

    void Reset()
    {
        waterQuad = GetComponent<OnePlaneCuttingController>().plane.transform;
        bs = GetComponentInParent<BuildingScript>();
    }

    void Update()
    {
        if (useOutput && bs.currResources.Length != 0 && bs.resourcesMax.Length != 0)
        {
            // The float cast avoids integer division; a half-full tank gives 0.84 + 0.5 × 0.61 =
            // 1.145.
            waterQuad.localPosition = new Vector3(0, Mathf.Lerp(localLowestY, localHighestY, (float)bs.currResources[0] / bs.resourcesMax[0]), 0);
        }
        else if (bs.currConsumables.Length != 0 && bs.consumeMax.Length != 0)
        {
            waterQuad.localPosition = new Vector3(0, Mathf.Lerp(localLowestY, localHighestY, (float)bs.currConsumables[0] / bs.consumeMax[0]), 0);
        }
    }
}
