/*
 * Sphere trigger that passes every mesh renderer entering it on the chosen layers to the main
 * camera's MakeWallsTransparentWhenBlocked to be made transparent, and hands renderers back on
 * exit to be restored the next LateUpdate.
 */
using UnityEngine;
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SphereCollider))]
public class MakeWallsTransparentWhenOverlapped : MonoBehaviour
{
    MakeWallsTransparentWhenBlocked makeWallsTransparentWhenBlocked;
    [Tooltip("Layers of walls we want to turn transparent")]
    public LayerMask layerMask = 1 << 0; //default
    public bool isEnabled = true;

    /// <summary>
    /// Editor defaults: TransparentFX layer and a trigger sphere.
    /// </summary>
    private void Reset()
    {
        layerMask = 1 << LayerMask.NameToLayer("TransparentFX");
        GetComponent<SphereCollider>().isTrigger = true;
    }
    private void Awake()
    {
        makeWallsTransparentWhenBlocked = Camera.main.GetComponent<MakeWallsTransparentWhenBlocked>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!isEnabled)
        {
            return;
        }
        // A renderer on layer 8 is tested against bit 256 of the mask.
        if ((layerMask & (1 << other.gameObject.layer)) != 0) //<< left shift binary operator, shifts bits left by x
        {
            MeshRenderer meshRenderer = other.GetComponent<MeshRenderer>();
            if (meshRenderer != null)
            {
                makeWallsTransparentWhenBlocked.MakeExternalObjectTransparent(meshRenderer);
            }
        }
    }

    /// <summary>
    /// Exit has no layer filter. A renderer that was never made transparent has no stored
    /// materials, so restoring it changes nothing.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (!isEnabled)
        {
            return;
        }
        MeshRenderer meshRenderer = other.GetComponent<MeshRenderer>();
        if (meshRenderer != null)
        {
            makeWallsTransparentWhenBlocked.MakeExternalObjectOpaque(meshRenderer);
        }
    }

}
