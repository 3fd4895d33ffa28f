/*
 * Toggles every MeshRenderer in this object's hierarchy between two parallel material lists,
 * matching by material name. Each SwapMats call flips isNewMats, walks the tree with children
 * before parents, and starts one coroutine per renderer. Each coroutine may wait a random 0 to 0.8
 * seconds so the change looks staggered. It then assigns overrideMaterial or swaps defaultMats[i]
 * for newMats[i], or back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;

public class SwapMaterials : Singleton<SwapMaterials>
{
    public Material[] defaultMats;
    public Material[] newMats;

    [ReadOnly] public bool isNewMats;
    public bool runInStart;
    int meshesConverted;
    [Tooltip("If true, will not animate materials changing at random time, but swap them all at once.")]
    public bool isInstant;
    [Tooltip("If true, will disregard the material arrays above and replace all materials with 'overrideMaterial'")]
    public bool overrideAllMats;
    [ShowIf("overrideAllMats")]
    public Material overrideMaterial;

    private int maxMeshesToConvert = 99999;

    private void Start()
    {
        if (runInStart)
        {
            SwapMats();
        }     
    }

    [Button()]
    void SwapMats()
    {
        meshesConverted = 0;
        // Flipping first sets the direction: after the first call isNewMats is true, so renderers
        // whose material is named like defaultMats[i] get newMats[i].
        isNewMats = !isNewMats;

        SwapMatsOnChildren(transform);
    }

    void SwapMatsOnChildren(Transform parent)
    {
        foreach (Transform child in parent)
        {
            SwapMatsOnChildren(child);
        }

        MeshRenderer mesh = parent.GetComponent<MeshRenderer>();

        if (mesh != null)
        {
            StartCoroutine(ConvertMeshCR(mesh));
        }
    }

    IEnumerator ConvertMeshCR(MeshRenderer mesh)
    {
        if (!isInstant)
        { 
        yield return new WaitForSeconds(Random.Range(0f,0.8f));
        }

        //override all
        if(overrideAllMats)
        {
            mesh.material = overrideMaterial;
            yield break;
        }

        // newMats is indexed with the same i, so it must be at least as long as defaultMats.
        for (int i = 0; i < defaultMats.Length; i++)
        {
            string neededString;

            if (isNewMats)
            {
                neededString = defaultMats[i].name;
            }
            else
            {
                neededString = newMats[i].name;
            }

            // meshesConverted is shared by all coroutines of one SwapMats run and reset there.
            // Once it reaches maxMeshesToConvert, no further swaps happen.
            if (mesh.sharedMaterial.name == neededString && meshesConverted < maxMeshesToConvert)
            {
                if (isNewMats)
                {
                    mesh.sharedMaterial = newMats[i];
                }
                else
                {
                    mesh.sharedMaterial = defaultMats[i];
                }
                
                meshesConverted++;
            }
        }
    }

}
