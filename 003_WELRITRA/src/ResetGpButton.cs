/*
 * Locks the growth-point reset button for an hour after each reset, measured from dateLastResetGp
 * in local time, and shows the time left in the popup; a reset 600 seconds ago leaves 3000
 * seconds. The button stays enabled until the first reset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResetGpButton : MonoBehaviour
{
    private float baseCooldown = 3600;
    public PopupScript popupScript;
    public Button button;

    private void Reset()
    {
        button = GetComponent<Button>();
        popupScript = GetComponent<PopupScript>();
    }

    void Update()
    {
        bool hitCooldown = false;
        if (Game.current.timesResetGp > 0)
        {
            double timeElapsed = DateTime.Now.Subtract(Game.current.dateLastResetGp).TotalSeconds;
            double cooldown = baseCooldown - timeElapsed;
            if (cooldown > 0)
            {
                hitCooldown = true;
                popupScript.body2 = LoadGeneralStrings.GetKey("Cooldown") + ": " + Game.FormatTimeSpanToString((float)cooldown, true);
            }
            else
            {
                popupScript.body2 = "";
            }
        }

        button.interactable = !hitCooldown;
    }
}
