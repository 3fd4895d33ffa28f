/*
 * Lists a ship part in the battleship panel with its name, cost, icon and description. On click,
 * it asks the panel to show that part along with this button's index. Initialize must run before
 * any click or UpdateUI call, because it sets the part, the panel and the click handler.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShipPartButton : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI costText;
    public PopupScript popupScript;

    [Header("Auto assigned")]
    public ShipPartType shipPartType;
    public ShipPart shipPart;
    public int index;

    BattleshipPanel battleshipPanel;

    public delegate void OnClickedBtn();
    public OnClickedBtn onClickedBtn;

    public void Initialize(BattleshipPanel battleshipPanel, ShipPart shipPart)
    {
        this.battleshipPanel = battleshipPanel;
        this.shipPart = shipPart;
        this.index = Toolbox.getIndex(name);
        
        // The listener calls through the onClickedBtn field, so assigning another handler later
        // changes what a click does without touching the Button.
        GetComponent<Button>().onClick.AddListener(() => onClickedBtn());
        onClickedBtn = ClickedBtn;

        UpdateUI();
    }

    public void UpdateUI()
    {
        nameText.text = shipPart.nameWithLevel;
        costText.text = shipPart.cost.ToString() ?? "";
        icon.sprite = shipPart.data.icon;
        popupScript.body = shipPart.description;
    }

    void ClickedBtn()
    {
        battleshipPanel.ShowShipPart(shipPart, index);
    }
}
