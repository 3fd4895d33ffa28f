/*
 * Stocks every child cookhouse and every bar in the scene so their food and drink meshes show.
 * Each one gets a recipe, full resources and full consumables. A coroutine then cycles all
 * cookhouses through their upgrade levels, one step per second, forever. The i-th cookhouse gets
 * the i-th product of the first cookhouse's data, and bars do the same, so each product list must
 * be at least as long as its building list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadCookhouseFood : MonoBehaviour
{
    public Cookhouse[] cookhouses;
    public Bar[] bars;

    public ItemData[] itemDatas;
    public ItemData[] barOutputs;

    /// <summary>
    /// Level shared by all cookhouses in the cycling coroutine; starts at 0 and wraps.
    /// </summary>
    private int currentLevel;
    void Start()
    {
        cookhouses = GetComponentsInChildren<Cookhouse>();
        bars = FindObjectsOfType<Bar>();
        // Products come from the first building found, so an empty cookhouse or bar array throws
        // here.
        itemDatas = cookhouses[0].bs.data.productDatas;
        barOutputs= bars[0].bs.data.productDatas;
        int i = 0;
        foreach (var cookhouse in cookhouses)
        {
            cookhouse.bs.SetRecipe(new Recipe(itemDatas[i].itemType, 0), true);
            // Fills resource slot 0 to the building's maximum.
            cookhouse.bs.currResources[0] = cookhouse.bs.resourceMax;
            for (int j = 0; j < cookhouse.bs.currConsumables.Length; j++)
            {
                cookhouse.bs.currConsumables[j] = cookhouse.bs.consumeMax[j];
            }

            // Runs after the stocks are filled, so the meshes reflect the full state.
            cookhouse.UpdateMealMeshes();
            i++;
        }
        i = 0;
        foreach (var bar in bars)
        {
            bar.bs.SetRecipe(new Recipe(barOutputs[i].itemType, 0), true);
            bar.bs.currResources[0] = bar.bs.resourceMax;
            for (int j = 0; j < bar.bs.currConsumables.Length; j++)
            {
                bar.bs.currConsumables[j] = bar.bs.consumeMax[j];
            }
            bar.UpdateDrinkMeshes();
            i++;
        }

        // Started last, after every building has been stocked.
        StartCoroutine(ChangeCookhouseMeshes());
        
    }

    IEnumerator ChangeCookhouseMeshes()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            currentLevel++;
            // Wraps at maxLevel, read from the first cookhouse. For example, with maxLevel 3 the
            // levels go 1, 2, 0, 1, … because the first tick moves from 0 to 1.
            if (currentLevel >= cookhouses[0].bs.data.maxLevel) currentLevel = 0;
            foreach (var cookhouse in cookhouses)
            {
                cookhouse.bs.level = currentLevel;
                cookhouse.bs.buildingUpgradeVisuals.UpdateLevelMeshesDisplayedAfterUpgrade();
            }
        }
    }

}
