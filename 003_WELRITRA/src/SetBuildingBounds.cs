/*
 * On Awake, fits a building's box collider and nav mesh obstacle to the combined mesh bounds of
 * its visual object, except for decks or when disabled. GetBounds measures the visual with
 * rotation and scale temporarily reset, then restores them. The footprint is capped at 99% of the
 * data size.
 */
using System.Linq;
using UnityEngine;
public class SetBuildingBounds : MonoBehaviour
{
    public BuildingScript bs;

    public bool isEnabled = true;

    void Reset()
    {
        // Reset runs in the editor when the component is added, and fills bs from a parent.
        bs = GetComponentInParent<BuildingScript>();
    }

    void Awake()
    {
        if (bs.data.isDeck || !isEnabled)
            return;
        Bounds visualBounds = GetBounds(bs.visualEntity.gameObject);
        if (bs.boxCollider)
        {
            // With a data size.x of 4, the width is capped at 3.96.
            float scale = 0.99f;
            if (visualBounds.size.x > bs.data.size.x * scale)
            {
                visualBounds.size = new Vector3(
                    bs.data.size.x * scale, visualBounds.size.y, visualBounds.size.z);
            }
            // The data size's y gives the depth along the z axis.
            if (visualBounds.size.z > bs.data.size.y * scale)
            {
                visualBounds.size = new Vector3(
                    visualBounds.size.x, visualBounds.size.y, bs.data.size.y * scale);
            }
            bs.boxCollider.size = visualBounds.size;
            bs.boxCollider.center = visualBounds.center;
        }
        if (bs.navMeshObstacle)
        {
            // The obstacle gets the capped size only when a box collider exists, since the cap is
            // applied inside that branch.
            bs.navMeshObstacle.size = visualBounds.size;
            bs.navMeshObstacle.center = visualBounds.center;
        }
    }

    public Bounds GetBounds(GameObject target, params Renderer[] excludeRenders)
    {
        var renderers = target.GetComponentsInChildren<MeshRenderer>();
        Quaternion currentRotation = target.transform.rotation;
        Vector3 currentScale = target.transform.localScale;
        target.transform.rotation = Quaternion.Euler(0, 0, 0);
        target.transform.localScale = Vector3.one;
        // Starting from a zero-size box at the pivot keeps the pivot inside the result.
        Bounds bounds = new Bounds(target.transform.position, Vector3.zero);
        foreach (Renderer r in renderers)
        {
            if (!excludeRenders.Contains(r))
                bounds.Encapsulate(r.bounds);
        }
        // The center is made relative to the pivot to match a collider's local center.
        bounds.center = bounds.center - target.transform.position;
        float scale = 1;
        bounds.size = bounds.size * scale;
        target.transform.rotation = currentRotation;
        target.transform.localScale = currentScale;
        return bounds;
    }
}
