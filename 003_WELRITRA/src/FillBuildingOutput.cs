/*
 * On Start, makes the attached BuildingScript start out already stocked. A crafting building
 * without a recipe gets the default recipe or the product at index recipe, and a farm gets seed
 * index recipe, using 0 when it is -1. Then every consumable and resource slot is set to its
 * maximum.
 */
using UnityEngine;
using NaughtyAttributes;

public class FillBuildingOutput : MonoBehaviour
{
    public int recipe = -1;

    BuildingScript bs;
    
    private void Start()
    {
        bs = GetComponent<BuildingScript>();
        if (bs.data.canCraftItems && bs.hasRecipe == false)
        {
            if (recipe == -1)
            {
                bs.SetFirstDefaultRecipe();
            }
            else
            {
                bs.SetRecipe(new Recipe(bs.data.productDatas[recipe].itemType, 0), true);
            }
        }
        else if(bs.data.buildingType == BuildingType.Farm)
        {
            if(recipe == -1)
            {
                recipe = 0;
            }
            bs.setFarmSeedRpc(recipe, true);
            bs.farm.UpdateFarmVisuals();
        }

        //Fill up produced materials
        for (int i = 0; i < bs.currConsumables.Length; i++)
        {
            // Copies maximums slot by slot, so consumeMax and resourcesMax must be at least as
            // long as their current arrays.
            bs.currConsumables[i] = bs.consumeMax[i];
        }
        for (int i = 0; i < bs.currResources.Length; i++)
        {
            bs.currResources[i] = bs.resourcesMax[i];
        }
    }
}
