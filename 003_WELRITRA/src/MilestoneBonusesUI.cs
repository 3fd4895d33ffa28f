/*
 * On first use, collects the child texts and popups, including inactive ones, and sets the popup
 * bodies to localized stat names. Each update then writes every MilestoneBonuses multiplier beside
 * its sprite tag.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MilestoneBonusesUI : MonoBehaviour
{
    TMP_Text[] bonusTexts;
    bool isInitialized;
    private PopupScript[] popupScripts;

    void Initialize()
    {
        bonusTexts = GetComponentsInChildren<TMP_Text>(true);
        popupScripts = GetComponentsInChildren<PopupScript>(true);

        // Children are matched by order: slots 0 to 5 are HP, damage, gold, HP regen, essence and
        // darkness, in both arrays.
        popupScripts[0].body = LoadGeneralStrings.GetKey("Max HP");
        popupScripts[1].body = LoadGeneralStrings.GetKey("Damage");
        popupScripts[2].body = LoadGeneralStrings.GetKey("Gold");
        popupScripts[3].body = LoadGeneralStrings.GetKey("HP Regen");
        popupScripts[4].body = LoadGeneralStrings.GetKey("Essence");
        popupScripts[5].body = LoadGeneralStrings.GetKey("Darkness");
    }
    public void UpdateBonusTexts()
    {
        if (!isInitialized)
        {
            Initialize();
            isInitialized = true;
        }
        // F2 gives two decimals, so an HpMult of 1.09 shows as "<sprite name=Health> x1.09".
        bonusTexts[0].text = $"<sprite name={BonusType.Health}> x{MilestoneBonuses.HpMult:F2}";
        bonusTexts[1].text = $"<sprite name={BonusType.Damage}> x{MilestoneBonuses.DmgMult:F2}";
        bonusTexts[2].text = $"<sprite name={BonusType.Gold}> x{MilestoneBonuses.GoldMult:F2}";
        bonusTexts[3].text = $"<sprite name={BonusType.HP_Regen}> x{MilestoneBonuses.HpRegenMult:F2}";
        bonusTexts[4].text = $"<sprite name={BonusType.Essence}> x{MilestoneBonuses.EssenceMult:F2}";
        bonusTexts[5].text = $"<sprite name={BonusType.Darkness}> x{MilestoneBonuses.DarknessMult:F2}";
    }
}
