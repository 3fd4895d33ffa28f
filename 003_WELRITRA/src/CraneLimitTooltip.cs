/*
 * Fills in a label's text and a popup's body on start by formatting two localized templates with
 * building and research names looked up by number; the research names are wrapped in cyan color
 * tags.
 */
using UnityEngine;
using UnityEngine.Localization;
using TMPro;

public class CraneLimitTooltip : MonoBehaviour
{
    public LocalizedString craneLimitTextReference, craneLimitTooltipReference;
    
    public TMP_Text labelText;
    public PopupScript popupScript;

    private void Start()
    {
        labelText.text = string.Format(craneLimitTextReference.GetLocalizedString(), LoadBuildingStrings.GetBuildingName(88), LoadBuildingStrings.GetBuildingName(048));
        popupScript.body = string.Format(craneLimitTooltipReference.GetLocalizedString(), "<color=#00ffff>" + LoadResearchStrings.GetResearchName(079) + "</color>", "<color=#00ffff>" + LoadResearchStrings.GetResearchName(082) + "</color>");
    }
}
