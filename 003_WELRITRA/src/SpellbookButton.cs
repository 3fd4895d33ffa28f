/*
 * One spellbook entry bound to a single skill. Initialize wires the click handler and the shortcut
 * label. UpdateUI refreshes the icon, lock state, autocast marker, popup text and filter
 * visibility. Update redraws the cooldown fill and stack count every frame. A click casts the
 * skill through its owning wizard, but only once the skill has a level and passes its cast check.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpellbookButton : MonoBehaviour
{
    public int index;
    public Button button;
    public Image icon, cooldownFill, lockedIcon, autocastDot;
    public TMP_Text levelText, shortcutKeyText;
    // hover over over a spell to get its popup
    public PopupScript popupScript;

    public WizardSkill skill;
    private Spellbook spellbook;

    public void Initialize(WizardSkill skill, Spellbook spellbook) {
        // The index comes from the GameObject's name, and the shortcut label shows index plus one;
        // index 0 shows "1".
        index = Toolbox.getIndex(name);
        this.skill = skill;
        this.spellbook = spellbook;
        // Each call adds another listener; Spellbook calls this once per button from its Start.
        button.onClick.AddListener(ClickedBtn);
        shortcutKeyText.text = (index + 1).ToString();

        UpdateUI();
    }

    public void UpdateUI() {
        icon.sprite = skill.icon;
        lockedIcon.gameObject.SetActive(skill.level == 0);
        // Level 0 means locked: the lock icon shows and the Button component is disabled.
        button.enabled = skill.level > 0;
        autocastDot.enabled = skill.autocast;

        popupScript.title = skill.name;
        popupScript.body = skill.effectString;
        if (skill.level == 0) {
            var fakeSkillFirstLevel = new WizardSkill(skill.id, 1, skill.wizard);
            popupScript.body = fakeSkillFirstLevel.effectString;                              //so that the player can see what this spell would do when leveled
        }

        // Hidden skills never show. Otherwise the button is visible when the filter is All or
        // matches the skill's wizard type.
        gameObject.SetActive(!skill.isHidden && (spellbook.wizardType == WizardType.All || spellbook.wizardType == skill.wizard.data.wizardType));
    }

    void Update() {
        // Fraction of the cooldown still left; a cooldown of 10 with 4 elapsed gives a fill of
        // 0.6.
        cooldownFill.fillAmount = (skill.cooldown - skill.elapsed) / skill.cooldown;

        if (skill.stacks >= skill.maxStacks) {          //if we have a max stack limit that we can go over.
            cooldownFill.fillAmount = 0;
        }

        // The number shown is the skill's stack count, not its level.
        levelText.text = skill.stacks.ToString();
    }

    public void ClickedBtn() {
        if (skill.level == 0) {
            return;
        }

        if (skill.CheckIfCanCast(true)) {
            // The caster is looked up by skill id through WizardManager.
            WizardManager.instance.GetWizardWithSkill(skill.id).Cast(skill);
        }
    }

    public void SetActive(bool isActive) {
        gameObject.SetActive(isActive);
    }
}
