/*
 * Shows when potion drop rates will next improve and swaps the rate display to a preview of the
 * next level while the pointer is over it. OnEnable fills in the distance text, or hides the popup
 * when no further improvement exists. Pointer enter and exit call the linked DisplayPotionRates to
 * show the next-tier rates or return to the current ones.
 */
using UnityEngine;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.EventSystems;
using TMPro;

public class DisplayNextLevelPotionRates : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public DisplayPotionRates displayPotionRates;
    public PopupScript popupScript;
    public TMP_Text text;

    private void Reset() {
        popupScript = GetComponent<PopupScript>();
        text = GetComponentInChildren<TMP_Text>();
    }
    private void OnEnable() {
        int? nextImprovementDistance = PotionManager.GetNextImprovementDistance();
        if (nextImprovementDistance.HasValue) {
            text.text = string.Format(LoadMessageStrings.GetKey("Drop rates improve at {0}m"), nextImprovementDistance.Value);
        }
        else {
            // A null value means there is no later improvement, so the popup object is hidden.
            popupScript.gameObject.SetActive(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData) {
        displayPotionRates.ShowNextLevelRates();
    }

    public void OnPointerExit(PointerEventData eventData) {
        displayPotionRates.ShowCurrentLevelRates();
    }
}
