using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel listing the inventory items that can be equipped, shown with the equip window.
/// </summary>
public class EquipInventory : MonoBehaviour
{
    public static EquipInventory instance;
    public GameObject panel;
    public Button closeButton;
    public Transform equipIconsGroup;
    public TextMeshProUGUI noEquipsText;
    public EquipIcon[] equipIcons;
    /// <summary>
    /// The idle adventure's equipment buttons, if this inventory shows them.
    /// </summary>
    public EquipButton[] equipButtons = new EquipButton[0];
    public bool isOpen => panel.activeSelf;

    private void Awake()
    {
        instance = this;
        closeButton.onClick.AddListener(Close);
    }

    private void Close()
    {
        CharacterEquipWindow.instance.Close();
    }

    public void SetActive(bool activeSelf)
    {
        panel.SetActive(activeSelf);
        if (activeSelf)
        {
            UpdateUI();
        }
    }

    public void AddItem(ItemType itemType, int count = 1)
    {
        // Delegates to the shared inventory and refreshes, so the list always reflects it.
        Inventory.instance.AddItem(itemType, count, true);
        UpdateUI();
    }

    public void RemoveItem(ItemType itemType, int count = 1)
    {
        Inventory.instance.RemoveItem(itemType, count, true);
        UpdateUI();
    }

    /// <summary>
    /// Update EquipInventory UI panel.
    /// It loops through Inventory.items and creates EquipIcons to display.
    /// </summary>
    public void UpdateUI()
    {
        int size = 0;
        List<Item> list = new List<Item>();

        foreach (Item item in Inventory.instance.items)
        {
            if (item == null)
            {
                print("Item null");
                //This happens after adding an ItemType to the ItemType.cs script! Inventory.items will be null but the save file will continue to try load items in the old save format (incompatible).
                continue;
            }
            else if (item.itemData == null)
            {
                print("ItemData null");
                continue;
            }

            if (item.itemData.isEquip)
            {
                list.Add(item);
                size++;
            }
        }

        noEquipsText.gameObject.SetActive(size == 0);

        // Sets icons to match the number of equippable items; the icon cache is only rebuilt when
        // the child count grows past it.
        Toolbox.SetChildCount(equipIconsGroup, size);
        if (equipIcons.Length < equipIconsGroup.childCount)
        {
            //Expensive operation, doesn't change that often
            equipIcons = GetComponentsInChildren<EquipIcon>();
        }

        int i = 0;
        foreach (Item item in list)
        {
            // Uses the first size icons in child order, one per listed item.
            equipIcons[i].SetItem(item);
            i++;
        }
    }
}
