/*
 * Fills the icon and tooltip once at Start with the ASC_Corals perk's name, description, and
 * current and next level text.
 */
using UnityEngine;
using UnityEngine.UI;

public class HiddenPowerPerk : MonoBehaviour
{
    public PerkButton perkButton;
    public PopupScript popupScript;
    public Image icon;

    void Start()
    {
        Perk perk = Perks.instance.GetPerk(SkillId.ASC_Corals);
        icon.sprite = perk.icon;
        popupScript.title = perk.name;
        popupScript.body = perk.desc;
        popupScript.body2 = perk.GetCurrentAndNextLevelText();
    }

}
