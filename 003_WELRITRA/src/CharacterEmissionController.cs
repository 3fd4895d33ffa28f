/*
 * Scales the emission of every skinned mesh under this object by emissionMult, and reapplies it
 * only when the value changes between frames. Awake stores each renderer's shared materials as the
 * defaults. ResetEmissionToDefault puts those arrays back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class CharacterEmissionController : MonoBehaviour
{
    SkinnedMeshRenderer[] skinnedMeshes;
    List<Material[]>     defaultMats = new List<Material[]>();
    [Tooltip ("For toon shader, the default value is 0.")]
    [Range (0f, 5f)]
    public float emissionMult = 1f;
    float        prevEmissionMult = 1f;
    [Tooltip ("Tick this if character mesh uses the Toon Shader instead of Standard Shader")]
    public bool  isUsingToonShader;

    void Awake()
    {
        skinnedMeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var m in skinnedMeshes)
            defaultMats.Add(m.sharedMaterials);

        prevEmissionMult = emissionMult;
    }

    void Update()
    {
        if (prevEmissionMult != emissionMult)
        {
            ReapplyEmission();
            prevEmissionMult = emissionMult;
        }

        void ReapplyEmission()
        {
            int shaderTypeIndex = 0;
            foreach (var mat in skinnedMeshes)
            {
                // defaultMats lines up with skinnedMeshes by index because Awake builds both in
                // the same order.
                var defaultMat = defaultMats[shaderTypeIndex];
                var mats       = mat.materials;
                int j          = 0;
                foreach (var m in mats)
                {
                    // Toon materials take emissionMult directly as _Lumin. Others scale the stored
                    // default colour rather than the current one, so changes don't compound: a
                    // default of (1, 0.5, 0) times 2 gives (2, 1, 0), and a later 1 restores (1,
                    // 0.5, 0).
                    if (isUsingToonShader)
                        m.SetFloat("_Lumin", emissionMult);
                    else
                        m.SetColor("_EmissionColor", defaultMat[j].GetColor("_EmissionColor") * emissionMult);
                    j++;
                }

                mat.materials = mats;
                shaderTypeIndex++;
            }
        }
    }

    public void ResetEmissionToDefault()
    {
        int j = 0;
        foreach (var mat in skinnedMeshes)
        {
            mat.materials = defaultMats[j];
            j++;
        }
    }
}
