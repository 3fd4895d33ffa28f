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
    public ClickedSlot clickedSlotDelgate;
    public ClickedSlot rightClickedSlotDelgate;

    void Start()
    {
        if (button != null)
        {
            button.onClick.AddListener(() => clickedSlotDelgate?.Invoke(itemData));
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
