using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;

/// <summary>
/// Combines the child meshes (or, in a game scene, the plank deck meshes) into this object's own
/// mesh, then hides the sources so only the combined mesh renders.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineMeshes : MonoBehaviour
{
    //THIS SCRIPT CANNOT BE USED BY BUILDINGSCRIPTS, or else all decks that combine will be affected!
    
    //---Need this script to disable all the child objects! Otherwise it'll still exist in runtime, tsk
    //It runs fine, but when there is a child that has a different material from the rest, it glitches.
    public MeshFilter meshFilter;
    public MeshRenderer meshRenderer;
    public bool combineAtStart;


    bool isCombined;

    void Reset()
    {
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();

        // GetComponentInChildren also searches this object, so it can return this renderer's own
        // material before any child's.
        if (transform.childCount > 0)//if theres children, get the first childs material thats a meshrenderer
        {
            meshRenderer.material = GetComponentInChildren<MeshRenderer>().sharedMaterial;
        }
    }

    private void Start()
    {
        if (combineAtStart)
        {
            combineMeshes();
        }
    }

    [Button("Combine Meshes")]
    public void combineMeshes()
    {
        // Re-enables the sources first so a second combine starts from the visible originals.
        if (isCombined)
            separateMeshes();


        List<MeshFilter> decks = new List<MeshFilter>();
        MeshFilter[] meshFilters = new MeshFilter[0];

        // In a game scene the source list comes from the building manager rather than the
        // hierarchy.
        if (Scenes.isGameScene)
        {
            //special behaviour for if this is for decks. We have to not include upgraded decks 
            //or else their stairs and pay stations won't be included.
            foreach (Deck deck in Toolbox.instance.buildingManager.decks)
            {

                // Decks without a mesh are logged by name and left out.
                if(deck.deckMesh == null)
                {
                    print(deck.name);
                    continue;
                }

                if (deck.buildingScript.buildingType == BuildingType.Raft_Plank_Deck) 
                {
                    decks.Add(deck.deckMesh);
                }


            }

            meshFilters = decks.ToArray();
        }
        else
        {
            meshFilters = GetComponentsInChildren<MeshFilter>();
        }
        
                
        // Index 0 is left out; an empty list gives an empty array.
        CombineInstance[] combine = new CombineInstance[Mathf.Max(0, meshFilters.Length - 1)];

        //skip 0 since its the parent
        for (int i = 0; i < combine.Length; i++)
        {

                combine[i].mesh = meshFilters[i + 1].sharedMesh;
                combine[i].transform = meshFilters[i + 1].transform.localToWorldMatrix;

                meshFilters[i + 1].gameObject.SetActive(false);
        }

        // Assigning mesh gives this filter its own instance, leaving any shared mesh asset
        // untouched.
        meshFilter.mesh = new Mesh();
        // The flags merge everything into one submesh and apply each source's world matrix, so a
        // single material covers the result.
        meshFilter.mesh.CombineMeshes(combine, true, true, true);

        meshRenderer.enabled = true;

        isCombined = true;
    }

    /// <summary>
    /// Only direct children are re-enabled; in a game scene the hidden decks may sit elsewhere in
    /// the hierarchy.
    /// </summary>
    [ContextMenu("Separate Meshes")]
    public void separateMeshes()
    {
        meshRenderer.enabled = false;

        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
    }
}
