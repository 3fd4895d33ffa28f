/*
 * Fills an item panel's icon, tooltip and count text from an ItemData. The count is read from
 * Inventory.instance when Initialize is called and is not updated afterwards.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemPanel : MonoBehaviour {
    public Image icon;
    public TMP_Text countText;
    public ItemData itemData;
    public ItemType itemType;
    public PopupScript popupScript;

    public void Initialize(ItemData data) {
        itemType = data.itemType;
        icon.sprite = data.icon;
        itemData = data;
        popupScript.title = data.displayName;
        popupScript.body = data.displayDesc;
        countText.text = Inventory.instance.getItemCount(data.itemType) + "" ?? "";
    }
}
