/*
 * Shows a single chosen item type and keeps its count in step with the inventory. Start falls back
 * to Inventory.instance, subscribes to inventory changes, then sets up the panel and count.
 * OnDestroy removes the subscription.
 */
using UnityEngine;

public class FixedItemSlot : MonoBehaviour {
    public Inventory inventory;
    public ItemData itemData;
    public ItemPanel itemPanel;

    /// <summary>
    /// Reset runs in the editor and looks up references from parents, including inactive ones.
    /// </summary>
    private void Reset() {
        inventory = GetComponentInParent<Inventory>(true);
        itemPanel = GetComponentInParent<ItemPanel>(true);
    }

    void Start() {
        if (inventory == null) {
            inventory = Inventory.instance;
        }
        inventory.onInventoryChanged += UpdateUI;
        itemPanel.Initialize(itemData);
        UpdateUI();
    }

    void OnDestroy() {
        if (inventory != null) {
            inventory.onInventoryChanged -= UpdateUI;
        }
    }

    [ContextMenu("UpdateUI")]
    void UpdateUI() {
        // Reads the live count for this item type every time the inventory reports a change.
        itemPanel.countText.text = Game.ConvertToString(inventory.getItemCount(itemData.itemType)) ?? "";
    }
}
