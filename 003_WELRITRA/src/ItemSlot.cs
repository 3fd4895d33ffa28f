/*
 * Binds an item's icon, type and tooltip texts to a slot. The CostData overload also shows the
 * required amount rather than the amount the player owns. The popup is optional.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public partial class ItemSlot : MonoBehaviour {
    public Image icon;
    public Button button;
    public TMP_Text countText;
    public ItemData itemData;
    public ItemType itemType;
    public PopupScript popupScript;
    public bool needsToUpdateTooltips;
    public long maxCost;

    public void Initialize(ItemData data) {
        itemType = data.itemType;
        icon.sprite = data.icon;
        itemData = data;
        // Without a popup the slot still gets its icon and type.
        if (popupScript != null) {
            popupScript.title = data.displayName;
            popupScript.body = data.displayDesc;
            popupScript.body2 = data.displayDesc2;
        }
    }

    public void Initialize(CostData costData) {
        Initialize(costData.itemData);
        // Shows the amount from the cost entry, not the inventory count.
        countText.text = costData.amount + "" ?? "";
    }
}
