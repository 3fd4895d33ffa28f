/*
 * Sets a battle ability button's icon and popup text from a ship part, chosen by what
 * Toolbox.getIndex returns for the object's name. The button also shows a cooldown overlay: a
 * click fills the overlay, and Update drains it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShipAbilityButton : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI costText;
    public PopupScript popupScript;

    public Image blackFill;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);

        //Text and Popup
        switch (Toolbox.getIndex(name))
        {
            //Battleship
            case 0: SetAbility(new ShipPart(ShipPartType.Cannon, 1)); break;
            case 1: SetAbility(new ShipPart(ShipPartType.Bomb, 1)); break;
            case 2: SetAbility(new ShipPart(ShipPartType.Repair_Kit, 1)); break;
        }
    }

    public void SetAbility(ShipPart shipPart)
    {
        icon.sprite = shipPart.data.icon;
        popupScript.title = shipPart.name;
        popupScript.body = shipPart.description;
    }

    private void Update()
    {
        // fillAmount is clamped to 0..1, so a full overlay drains in one second and then stays at
        // 0.
        blackFill.fillAmount -= Time.deltaTime;
    }

    void ClickedBtn()
    {
        blackFill.fillAmount = 1;
    }
}
