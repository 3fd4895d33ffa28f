/*
 * Scales furniture placed by PlaceObjects. Awake subscribes to its ghost-creation and build
 * events. Both the placement ghost and the built object are multiplied by furnitureScale when
 * marked isCustomScale. Built objects are also stood upright, and fountains get an extra particle
 * scale.
 */
using UnityEngine;

public class ScaleFurniture : MonoBehaviour
{
    public float furnitureScale = 0.4f;
    public PlaceObjects placeObjects;

    private void Reset()
    {
        // Editor Reset finds a PlaceObjects in the scene automatically.
        placeObjects = FindObjectOfType<PlaceObjects>();
    }

    void Awake()
    {
        placeObjects.onBuildObject += ScaleNewObject;
        placeObjects.onCreateGhost += ScaleGhost;
    }

    void ScaleGhost(PlaceableObject ghost)
    {
        if (ghost.isCustomScale)
        {
            // Scaling multiplies the current scale, so each ghost is scaled once, when created.
            ghost.transform.localScale *= furnitureScale;
        }
    }

    void ScaleNewObject(PlaceableObject po)
    {
        if (po.isCustomScale)
        {
            po.transform.localScale *= furnitureScale;
        }

        // Set 0 x & z Euler angle (On merchant, etc.)
        var euler = po.transform.localEulerAngles;
        // Keeps only the Y rotation, so the object stands upright whatever tilt it had.
        euler.x = euler.z = 0;
        po.transform.localEulerAngles = euler;

        // Fix fountain size
        if (po.propId == PropID.Fountain)
        {
            var ps = po.GetComponentInChildren<ParticleSystem>();
            // At the default furnitureScale of 0.4, this multiplies the particle transform by
            // 0.66.
            ps.transform.localScale *= furnitureScale * 1.65f;
        }
    }
}
