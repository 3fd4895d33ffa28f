using System.Collections;
using UnityEngine;

[DisallowMultipleComponent]
public class FadeSkinnedMeshRenderer : MonoBehaviour
{
    /// <summary>
    /// Any other Renderer kinds are dropped in Awake.
    /// </summary>
    public Renderer[] targetRenderers; // both MeshRenderer and SkinnedMeshRenderer

    Material[][] originalMaterials;    // materials[targetIndex][materialIndex]
    Material[][] fadeMaterials;        // instances used for fading
    Coroutine fadeCoroutine;

    void Awake()
    {
        if (targetRenderers == null || targetRenderers.Length == 0)
        {
            // collect all Renderers on this object and children (MeshRenderer or SkinnedMeshRenderer)
            targetRenderers = GetComponentsInChildren<Renderer>(true);
        }

        // Filters even a list assigned in the Inspector, which keeps the per-renderer arrays
        // aligned with targetRenderers.
        targetRenderers = System.Array.FindAll(targetRenderers,
            r => r is MeshRenderer || r is SkinnedMeshRenderer);

        int rCount = targetRenderers.Length;
        originalMaterials = new Material[rCount][];
        fadeMaterials = new Material[rCount][];

        for (int i = 0; i < rCount; i++)
        {
            // These renderer-owned instances are kept so the renderer can be restored. Fade copies
            // are made from them separately.
            var original = targetRenderers[i].materials; // accessing .materials creates instances
            originalMaterials[i] = original;

            int mCount = original.Length;
            fadeMaterials[i] = new Material[mCount];
            for (int m = 0; m < mCount; m++)
            {
                // Separate copies in fade mode, so the originals keep their opaque setup.
                var instance = new Material(original[m]);
                // ensure the created material is transparent-capable
                SetMaterialTransparent(instance);
                fadeMaterials[i][m] = instance;
            }
        }
    }

    /// <summary>
    /// Start fading out over duration (seconds). Automatically enables transparency on all materials.
    /// </summary>
    public void FadeOut(float duration = 0.6f)
    {
        // immediately ensure all fade materials are fully opaque before starting the fade
        for (int i = 0; i < fadeMaterials.Length; i++)
        {
            for (int m = 0; m < fadeMaterials[i].Length; m++)
            {
                var mat = fadeMaterials[i][m];
                // Materials without _Color are swapped in but never fade.
                if (mat.HasProperty("_Color"))
                {
                    var c = mat.color;
                    c.a = 1f;
                    mat.color = c;
                }
            }
        }

        // apply fade materials now (they will be fully opaque)
        for (int i = 0; i < targetRenderers.Length; i++)
        {
            targetRenderers[i].materials = fadeMaterials[i];
        }

        // Restarts from full opacity when called again mid-fade.
        if (fadeCoroutine != null) StopCoroutine(fadeCoroutine);
        fadeCoroutine = StartCoroutine(FadeAlphaToZero(duration));
    }


    /// <summary>
    /// Restore the original materials immediately (stops fade if running).
    /// </summary>
    public void RestoreOriginalMaterials()
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }
        for (int i = 0; i < targetRenderers.Length; i++)
        {
            targetRenderers[i].materials = originalMaterials[i];
        }
    }

    /// <summary>
    /// Cancel fade and restore opaque appearance (ensures visible).
    /// </summary>
    public void CancelFadeAndRestoreOpaque()
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }
        // restore original materials and ensure alpha = 1
        for (int i = 0; i < targetRenderers.Length; i++)
        {
            targetRenderers[i].materials = originalMaterials[i];
        }

        // if we created fade instances, set color alpha to 1 for those instances so future reuse stays consistent
        for (int i = 0; i < fadeMaterials.Length; i++)
        {
            for (int m = 0; m < fadeMaterials[i].Length; m++)
            {
                var mat = fadeMaterials[i][m];
                SetMaterialTransparent(mat); // keep the standard transparent blend mode
                if (mat.HasProperty("_Color"))
                {
                    var c = mat.color;
                    c.a = 1f;
                    mat.color = c;
                }
            }
        }

        // Reactivates the object that FadeAlphaToZero deactivated at the end of the fade.
        gameObject.SetActive(true);
    }

    IEnumerator FadeAlphaToZero(float duration)
    {
        float elapsed = 0f;

        // read start colors (the fade instances already are fully opaque from FadeOut)
        var startColors = new Color[fadeMaterials.Length][];
        for (int i = 0; i < fadeMaterials.Length; i++)
        {
            int mCount = fadeMaterials[i].Length;
            startColors[i] = new Color[mCount];
            for (int m = 0; m < mCount; m++)
            {
                startColors[i][m] = fadeMaterials[i][m].HasProperty("_Color") ? fadeMaterials[i][m].color : Color.white;
            }
        }

        while (elapsed < duration)
        {
            // Alpha goes from 1 at the start toward 0. A duration of 0 or less skips the loop
            // entirely, and the final pass sets alpha to 0.
            float t = (duration <= 0f) ? 1f : (elapsed / duration);
            for (int i = 0; i < fadeMaterials.Length; i++)
            {
                for (int m = 0; m < fadeMaterials[i].Length; m++)
                {
                    var mat = fadeMaterials[i][m];
                    if (mat.HasProperty("_Color"))
                    {
                        var baseCol = startColors[i][m]; // from 1
                        var col = baseCol;
                        col.a = Mathf.Lerp(startColors[i][m].a, 0f, t);
                        mat.color = col;
                    }
                }
            }

            elapsed += Time.deltaTime;
            yield return null;
        }

        // final ensure alpha = 0
        for (int i = 0; i < fadeMaterials.Length; i++)
        {
            for (int m = 0; m < fadeMaterials[i].Length; m++)
            {
                if (fadeMaterials[i][m].HasProperty("_Color"))
                {
                    var fc = fadeMaterials[i][m].color;
                    fc.a = 0f;
                    fadeMaterials[i][m].color = fc;
                }
            }
        }

        // The object ends up inactive with fade materials still applied.
        // CancelFadeAndRestoreOpaque brings it back.
        gameObject.SetActive(false);

        fadeCoroutine = null;
    }


    /// <summary>
    /// These properties and keywords follow the Standard shader's fade mode, so other shaders may
    /// not become transparent.
    /// </summary>
    void SetMaterialTransparent(Material mat)
    {
        // Standard shader fade mode settings
        mat.SetFloat("_Mode", 2f); // "Fade"
        mat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        mat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
        mat.SetInt("_ZWrite", 0);
        mat.DisableKeyword("_ALPHATEST_ON");
        mat.EnableKeyword("_ALPHABLEND_ON");
        mat.DisableKeyword("_ALPHAPREMULTIPLY_ON");
        mat.renderQueue = 3000;
    }

    /// <summary>
    /// Not called anywhere in this class.
    /// </summary>
    void SetMaterialOpaque(Material mat)
    {
        // Standard shader
        mat.SetFloat("_Mode", 0f); // "Opaque"
        mat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
        mat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
        mat.SetInt("_ZWrite", 1);
        mat.EnableKeyword("_ALPHATEST_ON");
        mat.DisableKeyword("_ALPHABLEND_ON");
        mat.DisableKeyword("_ALPHAPREMULTIPLY_ON");
        mat.renderQueue = 2000;
    }


    // Optional cleanup: destroy instances in OnDestroy
    void OnDestroy()
    {
        // fadeMaterials is null if Awake never ran. Only the fade copies are destroyed here.
        if (fadeMaterials == null) return;
        for (int i = 0; i < fadeMaterials.Length; i++)
        {
            for (int m = 0; m < fadeMaterials[i].Length; m++)
            {
                var mat = fadeMaterials[i][m];
                if (mat != null)
                {
                    Destroy(mat);
                }
            }
        }
    }
}
