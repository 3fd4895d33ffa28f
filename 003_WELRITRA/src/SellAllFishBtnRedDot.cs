/*
 * Shows the red dot once fish fill at least half of the inventory slots, for example 10 of 20.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellAllFishBtnRedDot : MonoBehaviour
{
    public Image image;
    
    private void Reset()
    {
        image = GetComponent<Image>();
    }

    private void Update()
    {
        image.enabled = (float)FishInventory.instance.GetTotalFishCount() / (float)FishingManager.instance.CurrentInventorySlots >= 0.5f;
    }
}
