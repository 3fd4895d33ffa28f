/*
 * Shows, under the item popup, which building produces the hovered item. Start matches the popup's
 * colour and width, subscribes to the open and close events of every slot in the main and rogue
 * boat inventories, then hides itself. LateUpdate keeps it pinned below the popup each frame.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Localization;

public class ItemTooltip : Singleton<ItemTooltip>
{
    public RectTransform rectTransform;
    public Image image;
    public Image buildingIcon;
    public TMP_Text text;
    public LocalizedString localizedString;

    void Start()
    {
        image.color = Popup.instance.popup.GetComponent<Image>().color;
        rectTransform.sizeDelta = new Vector2(Popup.instance.rectTransform.sizeDelta.x, rectTransform.sizeDelta.y);

        foreach (ItemSlot itemSlot in Boathouse.instance.mainInventory.itemSlots)
        {
            PopupScript lastPopupScript = itemSlot.popupScript;
            // Each foreach iteration has its own itemSlot variable, so each lambda shows the slot
            // it was created for.
            lastPopupScript.onOpen += () =>
            {
                ShowItem(itemSlot);
            };

            lastPopupScript.onClose += Close;
        }

        // in expedition
        foreach (ItemSlot itemSlot in Boathouse.instance.rogueBoat.inventory.itemSlots)
        {
            PopupScript lastPopupScript = itemSlot.popupScript;
            lastPopupScript.onOpen += () =>
            {
                ShowItem(itemSlot);
            };

            lastPopupScript.onClose += Close;
        }

        Close();
    }

    void ShowItem(ItemSlot itemSlot)
    {
        ShowItem(itemSlot.itemData);
    }

    public void ShowItem(ItemData item)
    {
        // The first prefab whose default output includes this item type wins. If none does,
        // nothing changes, so a tooltip hidden by the slot's close event stays hidden.
        foreach (PlaceableObject prefab in PlaceObjects.instance.prefabs)
        {
            foreach (CostData costData in prefab.defaultItemsProduced)
            {
                if (costData.itemType == item.itemType)
                {
                    text.text = string.Format(localizedString.GetLocalizedString(), prefab.displayName);
                    buildingIcon.sprite = prefab.icon;
                    image.gameObject.SetActive(true);
                    return;
                }
            }
        }
    }

    void LateUpdate()
    {
        rectTransform.pivot = Popup.instance.rectTransform.pivot;
        // Placed the popup's height plus 4 units below it. LateUpdate runs after all Update calls,
        // so it reads the popup's position for this frame.
        rectTransform.localPosition = Popup.instance.rectTransform.localPosition - new Vector3(0f, Popup.instance.rectTransform.sizeDelta.y + 4f, 0f);
    }

    void Close()
    {
        image.gameObject.SetActive(false);
    }
}
