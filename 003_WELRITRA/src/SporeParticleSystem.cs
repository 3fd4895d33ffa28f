using UnityEngine;
using UnityEngine.SceneManagement;

public class SporeParticleSystem : MonoBehaviour
{
    public BuildingScript bs; //which is the building that creates the mesh
    public ParticleSystem ps; //find its children

    void Reset()
    {
        bs = GetComponentInParent<BuildingScript>();
        ps = GetComponentInChildren<ParticleSystem>();
    }

    void Start()
    {
        bs.onResourcesAmountChanged += UpdateMeshes;

        //init
        UpdateMeshes();
    }

    void UpdateMeshes()
    {
        // Clearing first drops particles left over from the previous amount.
        ps.Clear(); //remove all particles before recreating

        if (bs.currResources.Length > 0)
        {
            ParticleSystem.MainModule main = ps.main;
            // The particle cap follows the first resource count, so 0 spores shows nothing.
            main.maxParticles = bs.currResources[0];
        }
    }
}
