using UnityEngine;


/// <summary>
/// Shows one drink object per produced resource and gives them the mesh of the current recipe's
/// first output.
/// </summary>
public class Bar : MonoBehaviour
{
    public GameObject[] drinks;
    public BuildingScript bs;

    [Header("Visual meshes")]
    public MeshFilter[] drinkMeshes;


    void Start()
    {
        //When the recipe changes, update the meshes
        bs.onRecipeChanged += UpdateDrinkMeshes;
        UpdateDrinkMeshes();
    }

    /// <summary>
    /// -1 forces the first Update to set the drinks' visibility, since currResource never matches
    /// it.
    /// </summary>
    private int previousResources = -1;

    void Update()
    {
        if (bs.currResource != previousResources)
        {
            //Loop over list and activate them depending on how many resources are produced
            int index = 0;
            foreach (GameObject go in drinks)
            {
                // With currResource 2, drinks 0 and 1 are active and the rest hidden.
                go.SetActive(bs.currResource > index);
                index++;
            }

            previousResources = bs.currResource;
        }
    }

    public void UpdateDrinkMeshes()
    {
        if (!bs.hasRecipe) return;

        Mesh meshToAssign = Inventory.instance.getItemData(bs.recipe.outputs[0]).mesh;

        foreach (MeshFilter mf in drinkMeshes)
        {
            mf.mesh = meshToAssign;
        }
    }
}
