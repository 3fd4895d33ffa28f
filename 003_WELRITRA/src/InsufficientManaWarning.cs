/*
 * Warning shown only in the game scene, and only while the selected perk has an effective level
 * above zero and an mp cost above the turtle's mana bar maximum. It is rechecked whenever a skill
 * is selected, levelled or downgraded.
 */
using UnityEngine;
using UnityEngine.UI;

public class InsufficientManaWarning : MonoBehaviour
{
    public PerkPanel perkPanel;
    public PopupScript popupScript;

    void Start()
    {
        if (!Scenes.isGameScene)
        {
            gameObject.SetActive(false);
            return;
        }

        perkPanel.onSelectSkill += UpdateVisibility;
        perkPanel.onLevelOrDowngradeSkill += UpdateVisibility;

        if (perkPanel.selectedSkillButton != null && perkPanel.selectedSkillButton.skill != null)
        {
            UpdateVisibility(perkPanel.selectedSkillButton.skill);
        }
    }
    void UpdateVisibility(Perk perk)
    {
        gameObject.SetActive(perk.effectiveLevel > 0 && perk.mpCost > Turtle.instance.mpBar.maxValue);
    }
}
