using UnityEngine;
using UnityEngine.UI;

public class CafeFoodUI : MonoBehaviour
{
    public int[] foodMaterialCosts = new int[] { 3840, 1280, 23040, 1024 };

    public Button[] craftFoodBtns;

    public void Toggle()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

    void Start()
    {
        for (int i = 0; i < craftFoodBtns.Length; i++)
        {
            // Copy the index so each 'onclick' closure keeps its own food type.
            int foodType = i; // Copy the index so each 'onclick' closure keeps its own food type.
            craftFoodBtns[i].onClick.AddListener(() => { CraftFood(foodType); }); 
        }
    }

    /// <summary>
    /// Compute the material cost to craft a food, and craft it if the player has enough materials.
    /// </summary>
    public void CraftFood(int foodType)
    {
        // foodType must be below foodMaterialCosts.Length, so there should be no more craft
        // buttons than costs.
        if (CafeManager.instance.materials >= foodMaterialCosts[foodType])
        {
            CafeManager.instance.materials -= foodMaterialCosts[foodType];
            // Incrementing an element does not go through the food setter, so onFoodChanged is not
            // raised here.
            CafeManager.instance.food[foodType]++;
        }
    }
}
