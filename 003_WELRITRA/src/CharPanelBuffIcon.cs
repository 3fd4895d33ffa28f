/*
 * Shows or hides one buff icon on a character panel, depending on whether the character's timer
 * for the buff chosen by buffType is still positive. When the icon is shown, it fills the tooltip
 * title and body from localized strings and writes the remaining duration into its label. Each
 * buff type reads its own duration field on Character. The description is formatted in one of
 * three ways: positionally with one research bonus for IceCreamed and Productive, unformatted for
 * Motivated, and with named fields for Vampiric.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat;

public class CharPanelBuffIcon : MonoBehaviour
{
    public enum BuffType { IceCreamed, Productive, Motivated, Vampiric };
    public BuffType buffType;
    public LocalizedString buffName;
    public LocalizedString buffDesc;
    public CharPanel charPanel;
    public PopupScript popupScript;
    public TMP_Text durationText;

    /// <summary>
    /// The icon only changes state when this is called, so callers must call it again whenever a
    /// buff duration may have changed.
    /// </summary>
    public void UpdateBuffActiveSelfAndTooltip(Character character)
    {
        if (buffType == BuffType.IceCreamed)
        {
            //IceCream
            float dur = character.iceCreamBuffDuration;

            // Only a strictly positive duration shows the icon; zero or a negative value hides it.
            if (dur > 0)
            {
                popupScript.title = buffName.GetLocalizedString();
                // The localized description's {0} placeholder receives
                // ResearchBonuses.IceCreamSpeedPercentAdded.
                popupScript.body = string.Format(buffDesc.GetLocalizedString(), ResearchBonuses.IceCreamSpeedPercentAdded);
                // Rounding up means a remaining 3.1 shows as "4" and 0.2 shows as "1", so a
                // visible icon never reads 0.
                durationText.text = Mathf.CeilToInt(dur).ToString();
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else if (buffType == BuffType.Productive)
        {
            float dur = character.productiveBuffDuration;
            if (dur > 0)
            {
                popupScript.title = buffName.GetLocalizedString();
                popupScript.body = string.Format(buffDesc.GetLocalizedString(), ResearchBonuses.ProductiveBuffPercentBonus);
                durationText.text = Mathf.CeilToInt(dur).ToString();
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else if (buffType == BuffType.Motivated)
        {
            float dur = character.motivatedBuffDuration;
            if (dur > 0)
            {
                popupScript.title = buffName.GetLocalizedString();
                // There is no format call here, so any braces in the localized text appear exactly
                // as written.
                popupScript.body = buffDesc.GetLocalizedString();
                durationText.text = Mathf.CeilToInt(dur).ToString();
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else if (buffType == BuffType.Vampiric)
        {
            float dur = character.vampiricBuffDuration;
            if (dur > 0)
            {
                popupScript.title = buffName.GetLocalizedString();

                // The anonymous object's property names are the placeholder names the description
                // must use, and the casts fix the types the formatter receives.
                var formatParams = new { nightOwlPerc = (int)ResearchBonuses.VampiricBuffNightOwlLevelBonus, sunDayLoss = (float)ResearchBonuses.VampireDaySleepLoss, daywalker = (string)LoadItemStrings.GetItemName(ItemType.DaywalkerCap) };

                // Smart.Format is used instead of string.Format so the description can name
                // fields (nightOwlPerc, sunDayLoss, daywalker) rather than positional indexes.
                popupScript.body = Smart.Format(buffDesc.GetLocalizedString(), formatParams);
                durationText.text = Mathf.CeilToInt(dur).ToString();
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
