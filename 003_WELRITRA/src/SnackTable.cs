/*
 * Shows the first ingredient on the table's item boxes. The boxes' mesh is updated when the recipe
 * changes, and how many are visible is updated when the stock changes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SnackTable : MonoBehaviour
{
    public BuildingScript bs;
    public ItemBox[] itemBoxes;

    void Reset()
    {
        bs = GetComponent<BuildingScript>();
        itemBoxes = GetComponentsInChildren<ItemBox>();
    }

    void Start()
    {
        bs.onRecipeChanged += UpdateMeshVisuals;
        bs.onResourcesAmountChanged += UpdateMeshCount;


        UpdateMeshVisuals();
        UpdateMeshCount();
    }

    void UpdateMeshVisuals()
    {
        if (bs.hasRecipe)
        {
            foreach (ItemBox ib in itemBoxes)
            {
                ib.UpdateMesh(bs.resourcesConsumed[0]);
                ib.ResetToDefaultLocalPosition();
            }
        }
    }

    void UpdateMeshCount()
    {
        if (bs.hasRecipe)
        {
            // The box count mirrors the stock in slot 0: 0 shows none, 1 shows the first box, and
            // 2 or more shows both. At least two boxes are required.
            itemBoxes[0].gameObject.SetActive(bs.currConsumables[0] >= 1);
            itemBoxes[1].gameObject.SetActive(bs.currConsumables[0] >= 2);
        }
        else //no recipe
        {
            foreach (ItemBox ib in itemBoxes)
            {
                ib.gameObject.SetActive(false);
            }
        }
    }
}
