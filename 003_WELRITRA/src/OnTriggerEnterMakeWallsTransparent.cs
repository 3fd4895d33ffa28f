/*
 * Fades the meshes under group while the player is inside this trigger and puts their original
 * materials back when the player leaves. Entry counts Player-tagged colliders. On the first entry
 * it stores each renderer's shared materials and switches that renderer's own material copies to
 * alpha blending. Exit restores the stored arrays once the count reaches zero, so overlapping
 * player colliders keep the walls transparent until all have left. meshes and defaultMaterials are
 * filled together and read by the same index, so they must keep matching lengths and order.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnTriggerEnterMakeWallsTransparent : MonoBehaviour
{
    [Tooltip ("The object to make transparent. Its children will also be made transparent.")]
    public Transform group;
    MeshRenderer[] meshes;
    List<Material[]> defaultMaterials;
    int triggerEnterCount;
    public float alpha = 0.1f;
    bool isWallTransparent;

    void Reset()
    {
        // Reset runs when the component is added or reset in the editor, so the group defaults to
        // this object.
        group = transform;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Counted before the transparency check, so every entry is matched by an exit's
            // decrement.
            triggerEnterCount++;

            if (!isWallTransparent)
            {
                //Store reference to meshes to object and their default materials
                meshes = group.GetComponentsInChildren<MeshRenderer>();
                defaultMaterials = new List<Material[]>();
                foreach (MeshRenderer m in meshes)
                {
                    // The shared arrays are saved before m.materials is read, so the list keeps
                    // the original assets rather than the per-renderer copies.
                    defaultMaterials.Add(m.sharedMaterials);
                    //This changes to 'Instance' materials. Script doesn't work without this
                    SetToTransparentMode(m.materials);
                }

                isWallTransparent = true;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            triggerEnterCount--;

            if (triggerEnterCount <= 0)
            {
                int i = 0;
                foreach (MeshRenderer mf in meshes)
                {
                    // Putting the saved arrays back on sharedMaterials takes the transparent
                    // copies off the renderers.
                    mf.sharedMaterials = defaultMaterials[i];
                    i++;
                }

                isWallTransparent = false;
            }
        }
    }

    void SetToTransparentMode(Material[] materials)
    {
        foreach (Material m in materials)
        {
            // Only materials using the built-in Standard shader are changed; all others stay as
            // they were.
            if (m.shader.name == "Standard")
            {
                m.SetOverrideTag("RenderType", "Transparent");
                // These settings match the Standard shader's Fade mode: source-alpha blending, no
                // depth writes and render queue 3000. The colour alpha then sets the opacity, 0.1
                // by default.
                m.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                m.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                m.SetInt("_ZWrite", 0);
                m.DisableKeyword("_ALPHATEST_ON");
                m.EnableKeyword("_ALPHABLEND_ON");
                m.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                m.renderQueue = 3000;
                Color color = m.color;
                color.a = alpha;
                m.color = color;
            }
        }
    }
}
