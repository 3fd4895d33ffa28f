/*
 * Shows one food object for each unit of food the linked food maker holds, and refreshes whenever
 * that count changes.
 */
using UnityEngine;

public class CafeFoodVisuals : MonoBehaviour
{
    public PlaceableObject po;
    public GameObject[] foodObjs;

    void Start()
    {
        po.foodMaker.onFoodChanged += UpdateFoodMeshVisibility;
        UpdateFoodMeshVisibility();
    }

    void UpdateFoodMeshVisibility()
    {
        for (int i = 0; i < foodObjs.Length; i++)
        {
            // With food at 2, elements 0 and 1 show and the rest hide.
            foodObjs[i].SetActive(i < po.foodMaker.food);            
        }
    }
}
