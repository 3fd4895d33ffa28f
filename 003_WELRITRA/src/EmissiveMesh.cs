/*
 * Drives a mesh's emission intensity. Start captures the material's base _EmissionColor, and
 * UpdateEmission writes that base times emissionMult. Update pushes any change in emissionMult to
 * the material and, when animate is on, ping-pongs emissionMult between minIntensity and
 * maxIntensity. A Player trigger can stop the animation, restore the shared material, and disable
 * the component.
 */
using NaughtyAttributes;
using UnityEngine;

public class EmissiveMesh : MonoBehaviour
{
    [Range(0, 5)]
    public float emissionMult = 1f;
    [Tooltip("If true, will modify the material itself instead of an instance, meaning it can affect other objects too")]
    public bool useShared;
    [Tooltip("If true, recalculates global illumination. Only set to true if scene uses baked/RTGI")]
    public bool updateDynamicGI;

    Color defaultEmissionColor;
    float currEmissionMult;
    Material mat, defaultMaterial;
    MeshRenderer mesh;

    [ShowIf(nameof(animate)), Tooltip("Duration in seconds to go from minIntensity to maxIntensity")]
    public float duration = 1f;
    [ShowIf(nameof(animate))]
    public float maxIntensity = 1f;

    [Header("Animation")]
    public bool animate;
    [ShowIf(nameof(animate))]
    public float minIntensity;
    [ShowIf(nameof(animate)), Tooltip("If true, if player gets near, we stop glowing. (e.g. scrapbox)")]
    public bool onTriggerEnterStopAnimation;
    bool isGlowingUp;

    /// <summary>
    /// The base is pre-scaled, then the current emissionMult is applied. For example, red times
    /// multiplier 2 at emissionMult 0.5 gives (1,0,0) with alpha 1.
    /// </summary>
    public void SetDefaultEmissionColor(Color c, float multiplier) {
        defaultEmissionColor = c * multiplier;
        UpdateEmission();
    }

    void Start()
    {
        mesh = GetComponent<MeshRenderer>();
        if (useShared) {
            mat = mesh.sharedMaterial;
        }
        else {
            mat = mesh.material;
        }

        // This keeps the renderer's original shared material so StopEmissiveAnimation can put it
        // back.
        defaultMaterial = mesh.sharedMaterial;
        //store default color
        defaultEmissionColor = mat.GetColor("_EmissionColor");
        currEmissionMult = emissionMult;

        //turn on emission
        mat.EnableKeyword("_EMISSION");
    }

    void Update()
    {
        // The change check runs before the animation step, so each frame writes the value computed
        // on the previous frame.
        if (emissionMult != currEmissionMult) {
            UpdateEmission();
        }

        if (animate) {
            if (isGlowingUp) {
                // The rate is maxIntensity per duration. With duration 1 and maxIntensity 1, the
                // value rises by 1 per second. The value can overshoot a bound by up to one
                // frame's step before direction flips.
                emissionMult += (Time.deltaTime / duration) * maxIntensity;
            }
            else {
                emissionMult -= (Time.deltaTime / duration) * maxIntensity;
            }
            
            if (emissionMult >= maxIntensity) {
                if (isGlowingUp) {
                    isGlowingUp = false;
                }
            }

            // isGlowingUp starts false, so animation first dims until it reaches minIntensity.
            if (emissionMult <= minIntensity) {
                if (!isGlowingUp) {
                    isGlowingUp = true;
                }
            }
        }
    }

    public void UpdateEmission()
    {
        currEmissionMult = emissionMult;

        //change intensity
        Color newEmissionColor = defaultEmissionColor * emissionMult;
        mat.SetColor("_EmissionColor", newEmissionColor);

        if (updateDynamicGI) {
            DynamicGI.SetEmissive(mesh, newEmissionColor);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && onTriggerEnterStopAnimation) {
            StopEmissiveAnimationPermanently();
        }
    }

    /// <summary>
    /// Zeroing emissionMult makes the next Update write a zero emission to mat. The renderer is
    /// switched back to the shared default material.
    /// </summary>
    public void StopEmissiveAnimation() {
        animate = false;
        emissionMult = 0;
        mesh.material = defaultMaterial;
    }

    /// <summary>
    /// Disabling stops Update, so no later emission writes happen.
    /// </summary>
    void StopEmissiveAnimationPermanently() {
        StopEmissiveAnimation();
        //make emission mesh change stop forever
        this.enabled = false;
    }
}
