using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Buttons to rotate, delete, or move the object.
/// </summary>
public class InteractObjectButton : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler // Scene C - UI
{
    public delegate void OnInteracted();
    public OnInteracted onInteracted = null; // Used for showing/hiding buttons upon interaction
    // Variables
    public BtnType btnType;
    public PopupScript popupScript;
    public TMP_Text shortcutKeyText;

    /// <summary>
    /// Not using start function due to start not being called until the buttons are first clicked which won't work.
    /// </summary>
    void Awake()
    {
        if (btnType != BtnType.Upgrade)
        {
            // Upgrade has no shortcut line; Delete gets its body text prefixed on top of the
            // shortcut line.
            popupScript.body = LoadGeneralStrings.GetKey("Shortcut Key") + ": " + shortcutKeyText.text;
        }

        if (btnType == BtnType.Delete)
        {
            popupScript.body = LoadGeneralStrings.GetKey("DemolishStructureBody") + "\n" + popupScript.body;
        }
    }


    /// <summary>
    /// Updates the structure button to display the proper actions based on structure category.
    /// </summary>
    public void UpdateActiveSelf()
    {
        if (btnType == BtnType.Rotate)
        {
            gameObject.SetActive(PlaceObjects.instance.selectedObj.canBeRotated);
        }
        else if (btnType == BtnType.Delete)
        {
            gameObject.SetActive(PlaceObjects.instance.selectedObj.canBeDeleted);
        }
        else if (btnType == BtnType.Move)
        {
            gameObject.SetActive(PlaceObjects.instance.selectedObj.canBeMoved);
        }
        else if (btnType == BtnType.Upgrade)
        {
            gameObject.SetActive(!PlaceObjects.instance.selectedObj.isMaxed);
        }
    }

    /// <summary>
    /// Interact with the selected obj.
    /// </summary>
    void ClickedBtn()
    {
        // Objects of type 85 reject every button action, and onInteracted is not raised for them.
        if (PlaceObjects.instance.selectedObj.type == 85)
        {
            MessageScript.instance.displayMessage("This structure cannot be modified.", 2f);
            return;
        }

        if (btnType == BtnType.Rotate)
        {
            PlaceObjects.instance.RotateSelectedObj();
        }
        else if (btnType == BtnType.Delete)
        {
            PlaceObjects.instance.DeleteSelectedObject();
        }
        else if (btnType == BtnType.Move)
        {
            PlaceObjects.instance.MoveSelectedObject();
        }
        else if (btnType == BtnType.Upgrade)
        {
            PlaceObjects.instance.UpgradeSelectedObject();
        }

        onInteracted?.Invoke();
    }

    public enum BtnType { Rotate, Delete, Move, Upgrade };


    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        ClickedBtn();

        // Only when not on Android or iOS
        if (!(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android))
        {
            if (btnType == BtnType.Move)
            {
                PlaceObjects.instance.hasJustClickedMoveButtonInThisFrame = true;
            }
        }
    }
}
