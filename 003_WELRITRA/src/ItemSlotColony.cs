using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The colony's side of an item slot: a background, the count of settlers on their way to it, and
/// click callbacks that hand the slot's item to the owner (left click through the button, right
/// click through the pointer).
/// </summary>
public partial class ItemSlot : IPointerClickHandler
{
    public Image bgImage;
    public TMP_Text personText;
    public PopupScript personPopupScript;

    public delegate void ClickedSlot(ItemData itemData);
    public ClickedSlot rightClickedSlotDelgate;
    ClickedSlot clickedSlot;

    /// <summary>
    /// The owner's left-click callback. The button calls it from the moment it is handed over, as the
    /// slot prefab's click event does, also while the slot has not yet been shown (a closed inventory).
    /// </summary>
    public ClickedSlot clickedSlotDelgate
    {
        get { return clickedSlot; }
        set
        {
            if (clickedSlot == null && button != null)
            {
                button.onClick.AddListener(() => clickedSlot?.Invoke(itemData));
            }
            clickedSlot = value;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            rightClickedSlotDelgate?.Invoke(itemData);
        }
    }
}
