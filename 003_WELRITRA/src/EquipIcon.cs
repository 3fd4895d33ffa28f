/*
 * One equipment slot icon with three roles: plain display, an inventory entry that equips onto
 * CharacterEquipWindow's character, or a worn slot that unequips. SetItemData fills or clears the
 * icon, and Start wires the button by equipIconType. Equipping checks the character type and moves
 * the item out of the inventory only when equipEffects.AddEquip succeeds. Unequipping returns the
 * item to the inventory. CharacterEquipWindow's Update then sees the changed equip count and
 * redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipIcon : MonoBehaviour
{
    public EquipIconType equipIconType;
    ItemData itemData;
    public Image bg;
    public Image icon;
    public TextMeshProUGUI text;
    public PopupScript popupScript;
    int index;

    public void SetItemData(ItemData itemData)
    {
        this.itemData = itemData;
        if (itemData != null)
        {
            icon.sprite = itemData.icon;
            icon.enabled = true;
            gameObject.SetActive(true);

            popupScript.title = itemData.displayName;
            popupScript.body = itemData.displayDesc;

            bg.color = itemData.equipColor;
        }
        else
        {
            icon.enabled = false;

            popupScript.title = popupScript.body = "";

            bg.color = Color.white;

            // Empty worn slots stay visible so the player can see a free slot; empty slots of
            // every other type disappear.
            if (equipIconType != EquipIconType.ClickToUnequip) gameObject.SetActive(false);
        }
    }

    public void SetItem(Item item)
    {
        SetItemData(item.itemData);
        text.text = item.count.ToString() ?? "";
    }

    void Start()
    {
        // The index comes from the object's name and is read only by Unequip.
        index = Toolbox.getIndex(name);

        if (equipIconType == EquipIconType.ClickToEquip)
        {
            GetComponent<Button>().onClick.AddListener(() => { Equip(); });
        }
        else if (equipIconType == EquipIconType.ClickToUnequip)
        {
            GetComponent<Button>().onClick.AddListener(() => { Unequip(); });
        }
    }

    void Equip()
    {
        if (CharacterEquipWindow.instance.character != null)
        {
            // Only character types listed in the item's equipCharacterTypes may wear it; any other
            // type gets one of the refusal messages below.
            if (itemData.equipCharacterTypes.Contains(CharacterEquipWindow.instance.character.characterType)) //Only equip if the Character can
            {
                // When AddEquip returns false, nothing moves and no message appears.
                if (CharacterEquipWindow.instance.character.equipEffects.AddEquip(itemData))
                {
                    EquipInventory.instance.RemoveItem(itemData.itemType);
                    EquipInventory.instance.UpdateUI();

                    MessageScript.instance.DisplayMessageWithKey("Equipped {0}", itemData.displayName, "", 0.5f);
                }
            }
            else
            {
                // The integer Random.Range excludes its upper bound, so it picks 0, 1 or 2 and
                // each case below can occur.
                switch (Random.Range(0, 3))
                {
                    case 0:
                        MessageScript.instance.DisplayMessageWithKey("{0} grunts as they are unable to equip this item.", CharacterEquipWindow.instance.character.charName);
                        break;
                    case 1:
                        MessageScript.instance.DisplayMessageWithKey("Despite {0}'s best efforts, they are unable to equip this item.", CharacterEquipWindow.instance.character.charName);
                        break;
                    case 2:
                        MessageScript.instance.DisplayMessageWithKey("This stubborn item refuses to fit onto {0}.", CharacterEquipWindow.instance.character.charName);
                        break;
                }
            }
        }
    }

    void Unequip()
    {
        // Slots at index 2 or above refuse before any other check, even when they hold an item.
        if(index >= 2)
        {
            MessageScript.instance.DisplayMessageWithKey("Third equip slot is not available yet.");
            return;
        }

        if (CharacterEquipWindow.instance.character == null) { MessageScript.instance.DisplayMessageWithKey("No character selected", "", "", 0.5f); return; }

        // Clicking an empty worn slot does nothing.
        if (itemData != null)
        {
            CharacterEquipWindow.instance.character.equipEffects.RemoveEquip(itemData);
            EquipInventory.instance.AddItem(itemData.itemType);
            MessageScript.instance.DisplayMessageWithKey("Unequipped {0}", itemData.displayName, "", 0.5f);
        }
    }

    public enum EquipIconType { Default, ClickToEquip, ClickToUnequip }
}
