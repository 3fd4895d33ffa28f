/*
 * Adjusts the panel's character for debugging. One type lowers hunger by 30 with no lower bound
 * applied here, and the other sets hunger, thirst and morale all to 30.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharPanelDebugButton : MonoBehaviour
{
    public CharPanel charPanel;
    public CharPanelDebugButtonType type = CharPanelDebugButtonType.MinusHunger;
    
    public enum CharPanelDebugButtonType
    {
        MinusHunger,
        Refill
    }

    public void ClickedBtn()
    {
        if (type == CharPanelDebugButtonType.MinusHunger)
        {
            charPanel.character.csd.hunger -= 30;
        }
        else if (type == CharPanelDebugButtonType.Refill)
        {
            charPanel.character.csd.hunger =
            charPanel.character.csd.thirst =
            charPanel.character.csd.morale = 30;
        }
    }
}
