/*
 * Scrolls a mesh material's main texture, and optionally its emission and detail maps, at constant
 * per-second speeds. Offsets build up each frame. HDRP and built-in pipelines use different
 * texture property names. A shared material is reset to zero offset on destroy, because changes to
 * it affect every renderer using it.
 */
using UnityEngine;

public class WaterAnimator : MonoBehaviour
{
    public float xSpeed;
    public float ySpeed = .01f;

    public float xSpeedDetail = .0125f;
    public float ySpeedDetail = 0.0f;

    /// <summary>
    /// If true, every renderer using this material scrolls together.
    /// </summary>
    public bool useSharedMaterial;

    Material mat;

    Vector2 mainOffset = Vector2.zero;
    Vector2 detailOffset = Vector2.zero;

    public bool isHDRP;
    public string offsetName { get { return isHDRP ? "_BaseColorMap" : "_MainTex"; } }

    public bool moveEmissiveMapToo = false;
    public string emissionMapName { get { return isHDRP ? "_EmissiveColorMap" : "_EmissionMap"; } }

    // Start is called before the first frame update
    void Start()
    {
        // The .material accessor gives this renderer its own material instance.
        if (useSharedMaterial)
            mat = GetComponent<MeshRenderer>().sharedMaterial;
        else
            mat = GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime, so speeds are in UV units per second: ySpeed .01 moves 0.6 after 60
        // seconds.
        mainOffset += new Vector2(xSpeed, ySpeed) * Time.deltaTime;
        mat.SetTextureOffset(offsetName, mainOffset);

        if (moveEmissiveMapToo)
            mat.SetTextureOffset(emissionMapName, mainOffset);

        // Skipped when both detail speeds are zero, leaving that offset untouched.
        if (xSpeedDetail != 0 || ySpeedDetail != 0)
        {
            detailOffset += new Vector2(xSpeedDetail, ySpeedDetail) * Time.deltaTime;     
            mat.SetTextureOffset("_DetailAlbedoMap", detailOffset);
        }
    }

    private void OnDestroy()
    {
        // Only the shared material is reset; an instance material leaves with the object.
        if (useSharedMaterial && mat != null)
        {
            mat.SetTextureOffset(offsetName, Vector2.zero);
            mat.SetTextureOffset("_DetailAlbedoMap", Vector2.zero);

            if (moveEmissiveMapToo)
                mat.SetTextureOffset(emissionMapName, Vector2.zero);
        }
    }
}
