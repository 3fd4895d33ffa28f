/*
 * One row of the buildings overview. It shows a building's name, icon, coloured state text and the
 * items it currently holds. DisplayBuilding stores the building, and the row's button passes that
 * last displayed building to BuildingCycleLookAt.MoveToward.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingPanel : MonoBehaviour
{
    public TMP_Text text;
    public TMP_Text stateText;
    public Image buildingIcon;
    public Button selectBuildingBtn;
    [HideInInspector]
    public BuildingScript bs;

    ItemSlot[] itemSlots;

    void Start()
    {
        selectBuildingBtn.onClick.AddListener(ClickedBtn);
    }
    public void DisplayBuilding(BuildingScript bs)
    {
        if (itemSlots == null || itemSlots.Length == 0)
        {
            // Inactive children are skipped here, so only slots active at the first display are
            // collected. Later calls reuse this array, including slots this method has since
            // hidden.
            itemSlots = GetComponentsInChildren<ItemSlot>();
        }
        this.bs = bs;
        // Wraps the state text in green while Working and in white for any other state.
        stateText.text = "<color=" + (bs.state == BuildingScript.BuildingState.Working ? "green" : "white") + ">" + bs.GetStateString() + "</color>";
        text.text = bs.data.displayName;
        buildingIcon.sprite = bs.data.icon;

        List<CostData> costList = bs.GetItemsInBuilding();
        int i = 0;
        // Fills slots in list order. Items beyond the slot count are not shown, and unused slots
        // are hidden.
        foreach (ItemSlot item in itemSlots)
        {
            if (costList.Count > i)
            {
                item.Initialize(Inventory.instance.getItemData(costList[i].itemType));
                item.countText.text = costList[i].cost.ToString();
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
            i++;
        }
    }
    void ClickedBtn()
    {
        BuildingCycleLookAt.instance.MoveToward(bs);
    }
}
