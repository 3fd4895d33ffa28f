/*
 * One cost row in the cost popup. SetCost stores the item, icon, tooltip texts and required
 * amount. Update then shows the player's current count against that amount every frame, as text
 * and on a slider.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CostPanel : MonoBehaviour
{
    public Image icon;
    public Slider slider;
    public TextMeshProUGUI text;
    public PopupScript popupScript;
    int goal;

    CostData costData;
    public void SetCost(CostData costData)
    {
        this.costData = costData;
        icon.sprite = costData.itemData.icon;
        popupScript.title = costData.itemData.displayName;
        popupScript.body = costData.itemData.displayDesc;

        goal = costData.cost;
    }

    void Update()
    {
        int num = Inventory.instance.getItemCount(costData.itemData.itemType);
        this.text.text = num.ToString() + "/" + this.goal.ToString();
        // The text still shows counts above the goal, for example 12/10.
        this.slider.value = num;
        this.slider.maxValue = this.goal;
    }
}
