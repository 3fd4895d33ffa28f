/*
 * Fills a reused row with an item's or a building's icon and tooltip text, then makes the row
 * visible. Building data sets only the tooltip body, leaving the title as it was.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemRow : MonoBehaviour
{
    public TMP_Text text;
    public TMP_Text infoText;
    public Image icon;
    private ItemData itemData;
    public PopupScript popupScript;

    public void SetItemData(ItemData data)
    {
        gameObject.SetActive(true);
        itemData = data;
        icon.sprite = data.icon;
        popupScript.title = data.displayName;
        popupScript.body = data.displayDesc;
    }

    public void SetBuildingData(BuildingData data)
    {
        gameObject.SetActive(true);
        icon.sprite = data.icon;
        popupScript.body = data.displayName;
    }
}
