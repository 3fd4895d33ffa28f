/*
 * On each enable, the toggle is made usable only for the master client or in single player. When
 * the toggle is locked, the attached popup shows a host-only tooltip; otherwise its original text
 * is restored.
 */
using UnityEngine;
using UnityEngine.UI;

public class HostSetting : MonoBehaviour
{
    private Toggle toggle;

    private PopupScript popupScript;
    private string originalPopupBodyText;

    private void OnEnable()
    {
        // The components and the original body text are cached only on the first enable, so later
        // tooltip swaps cannot overwrite the saved original.
        if (toggle == null)
        {
            toggle = GetComponent<Toggle>();
            popupScript = GetComponent<PopupScript>();
            if (popupScript)
            {
                originalPopupBodyText = popupScript.body;
            }
        }
        
        toggle.interactable = PhotonManager.IsMasterOrSinglePlayer;

        if (popupScript)
        {
            if (!toggle.interactable)
            {
                popupScript.body = LoadMessageStrings.GetKey("HostToggleTooltip");
            }
            else
            {
                popupScript.body = originalPopupBodyText;
            }
        }
    }
}
