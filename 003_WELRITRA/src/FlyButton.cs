/*
 * Button that moves the player between ground and air. Start registers it with AirUI, shows it
 * only when the air engine is built and the game data has one, hooks the click and sets the icon
 * and tooltip. A click near the ground floats the player up if CheckIfEnoughItems passes for two
 * energy drinks. A click while airborne snaps the player to the float-down maximum height.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyButton : MonoBehaviour
{
    FloatDown floatDown;
    public Sprite ascend;
    public Sprite descend;

    [TextArea(3, 40)]
    public string ascendTooltip;
    [TextArea(3, 40)]
    public string descendTooltip;
    PopupScript popupScript;
    private void Start()
    {
        AirUI.instance.flyButton = this;
        popupScript = GetComponent<PopupScript>();
        // The second check can only hide the button: it shows only when the engine is built and
        // the game data has an air engine.
        gameObject.SetActive(Game.current.hasBuiltAirengine);

        if (!Main.instance.gameData.HasAirEngine)
        {
            gameObject.SetActive(false);
        }

        GetComponent<Button>().onClick.AddListener(ClickedBtn);

        floatDown = Toolbox.instance.player.GetComponent<FloatDown>();

        UpdateTooltips();
    }

    public void UpdateTooltips()
    {
        // The icon and both texts are set only here, so this has to be called again whenever
        // isInAir changes.
        GetComponent<Image>().sprite = (Toolbox.instance.player.character.isInAir) ? descend : ascend;

        popupScript.body = (Toolbox.instance.player.character.isInAir) ? descendTooltip : ascendTooltip;
        popupScript.title = (Toolbox.instance.player.character.isInAir) ? string.Format(LoadMessageStrings.GetKey("Descend from Air Engine"), BuildingManager.instance.Air_Engine) : string.Format(LoadMessageStrings.GetKey("Ascend to Air Engine"), BuildingManager.instance.Air_Engine);
    }

    void ClickedBtn()
    {
        //If not in air and floatup isn't already happening && it's possible to pay
        if (Toolbox.instance.player.character.transform.position.y < 8f && !floatDown.isGoingUp && Inventory.instance.CheckIfEnoughItems(ItemType.EnergyDrink, 2,true,true))
        {
            floatDown.FloatUp();
        }

        //If in air and not currently floating up, then set player pos to max height
        if (Toolbox.instance.player.transform.position.y >= Air.AIR_Y_FLOOR && floatDown.isGoingUp == false)
        {
            // Only y changes, so the player is placed at maxHeight directly above their current x
            // and z.
            Vector3 pos = Toolbox.instance.player.transform.position;
            pos.y = floatDown.maxHeight;
            Toolbox.instance.player.transform.position = pos;
        }
    }
}
