/*
 * A build-menu button for one placeable prefab. Start fills the name, cost, comfort, icons, an
 * F1–F12 shortcut label and the tooltip from the prefab. Clicking the button toggles PlaceObjects
 * build mode for the prefab's type.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class PropButton : MonoBehaviour
{
    int btnIndex = 0;
    int objectTypeToBuild = 0;
    public PlaceableObject prefab;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI costText;
    public TextMeshProUGUI comfortText;
    public TextMeshProUGUI shortcutKeyText;
    public PopupScript popupScript;
    public Image icon;
    public Image costIcon;
    public Image productIcon;
    /// <summary>
    /// Start reads prefab, so it must be set by then, either here or in the inspector. The index
    /// decides the shortcut label.
    /// </summary>
    public void SetPrefab(PlaceableObject prefab, int index)
    {
        this.prefab = prefab;
        btnIndex = index;
        objectTypeToBuild = prefab.type;
    }

    void Start()
    {
        nameText.text = prefab.displayName;
        costText.text = prefab.GetCostString();
        comfortText.text = prefab.comfort.ToString("D0");
        icon.sprite = prefab.icon;
        costIcon.enabled = false;
        // Indexes 0 to 11 show as F1 to F12; index 3 shows "F4". Any other index hides the label's
        // parent.
        if(btnIndex>=0 && btnIndex < 12)
        {
            shortcutKeyText.text = "F"+(btnIndex+1);
        }
        else
        {
            shortcutKeyText.transform.parent.gameObject.SetActive(false);
        }
        if(prefab.defaultItemsProduced.Length > 0)
        {
            productIcon.sprite = prefab.defaultItemsProduced[0].itemData.icon;
            productIcon.gameObject.SetActive(true);
        }
        else
        {
            productIcon.gameObject.SetActive(false);
        }
        CreateTooltip();
    }

    /// <summary>
    /// The description line is added only when it is not empty, then the localized cost follows.
    /// After this the button shows only its cost text.
    /// </summary>
    void CreateTooltip()
    {
        popupScript.title = prefab.displayName;
        if(prefab.displayDesc != "")
        {
            popupScript.body = prefab.displayDesc + "\n";
        }
        popupScript.body += LoadGeneralStrings.GetKey("Cost") + ": " + prefab.GetCostString();

        nameText.gameObject.SetActive(false);
        costText.gameObject.SetActive(true);
        comfortText.gameObject.SetActive(false);

    }

    public void Toggle()
    {
        bool enabled = Application.isPlaying;
    }

    public void ClickedPropButton()
    {
        // Clicking the button of the type already being built leaves build mode, so the button
        // works as a toggle.
        if (PlaceObjects.instance.objectTypeToBuild == prefab.type)
        {
            PlaceObjects.instance.DeselectAllPropButtons();
            return;
        }
        if (PlaceObjects.instance.selectedObj != null)
        {
            PlaceObjects.instance.DeselectObject();
        }



        PlaceObjects.instance.DeselectAllPropButtons();
        PlaceObjects.instance.EnterBuildMode(prefab.type);
        // The old ghost is destroyed so the next ManageGhostVisibilityAndPosition makes one from
        // the new type.
        if (PlaceObjects.instance.ghost != null)
        {
            Destroy(PlaceObjects.instance.ghost.gameObject);
        }
        if (CafeCanvas.instance.closeUiAfterSelectingProp)
        {
            CafeCanvas.instance.slideUpDownBtn.onClick.Invoke();
        }
    }



    public void Deselect()
    {
    }
}
