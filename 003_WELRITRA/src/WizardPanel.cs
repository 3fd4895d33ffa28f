/*
 * Shows one wizard's details and lets the player pick skills, level them up and toggle autocast.
 * OpenPanel sets the wizard, fills the skill buttons and selects the first. SelectSkill redraws
 * the text, costs and glow for the chosen button, and every level change goes through LevelUpRpc,
 * which runs that redraw again. Update keeps the experience and friendship bars current while the
 * panel is open, and the gift button hands off to the gift panel.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Localization;

public class WizardPanel : MonoBehaviour
{
    public TMP_Text nameText;
    public TMP_Text levelText;
    public TMP_Text idText;
    public Button giftButton;
    public BarScript expBar;
    public BarScript friendshipBar;
    public WizardStats wizardStats;
    public TabButtons wizardTabButtons;

    [Header("Skills")]
    public SkillButton[] skillButtons;
    public SkillButton selectedSkillButton;
    public TMP_Text skillNameText;
    public TMP_Text skillDescText;
    public TMP_Text levelUpText;
    public Button autocastButton;
    public Button levelUpButton;
    public Button levelDownButton;
    public DisplayCosts displayCosts;
    public Image selectionGlow;
    public LocalizedString levelUpStringReference, maxedStringReference;

    [Header("Assigned at runtime")]
    public Wizard wizard;

    SelectWizardButton[] selectWizardButtons;
    public bool isOpen => gameObject.activeSelf;
    public WizardType selectedWizardType { get; private set; } = WizardType.All;

    public delegate void OnLeveledUpWizardSkill();
    public OnLeveledUpWizardSkill onLeveledUpWizardSkill;

    void Awake()
    {
        // Buttons are found in hierarchy order, which decides which skill index each one shows.
        skillButtons = GetComponentsInChildren<SkillButton>();
        levelUpButton.onClick.AddListener(TryToLevelUpSelectedSkill);
        levelDownButton.onClick.AddListener(TryToLevelDownSelectedSkill);
        autocastButton.onClick.AddListener(ClickedToggleAutocastButton);
        giftButton.onClick.AddListener(ClickedGiftBtn);
        selectWizardButtons = GetComponentsInChildren<SelectWizardButton>(true);
    }

    public void OpenPanel(Wizard wizard)
    {
        this.wizard = wizard;
        selectedWizardType = wizard.data.wizardType;
        // The first visit marks the wizard as talked to and refreshes every select-wizard button,
        // so their locked look can change right away.
        if (!Game.current.hasTalkedToWizard[wizard.index])
        {
            Game.current.hasTalkedToWizard[wizard.index] = true;
            foreach (var a in selectWizardButtons)
            {
                a.UpdateLockedState();
            }
        }

        gameObject.SetActive(true);
        wizardStats.OpenPanel(wizard);
        levelDownButton.gameObject.SetActive(Game.current.developerMode);
        nameText.text = wizard.data.wizardName;
        levelText.text = LoadMessageStrings.GetKey("Level") + " " + wizard.level;

        // Shows as many buttons as the wizard has skills and hides the rest: with 6 buttons and 4
        // skills, indices 4 and 5 are hidden.
        for (int i = 0; i < skillButtons.Length; ++i)
        {
            if (i < wizard.skills.Count)
            {
                skillButtons[i].gameObject.SetActive(true);
                skillButtons[i].SetSkill(wizard.skills[i]);
            }
            else
            {
                skillButtons[i].gameObject.SetActive(false);
            }
        }
        wizardTabButtons.OpenTab(wizard.index);

        // Always selects the first button, so at least one skill button must exist.
        SelectSkill(skillButtons[0]);
    }

    void Update()
    {
        // wizard must already be assigned, which OpenPanel does before activating the panel;
        // friendship is drawn against a fixed 100.
        expBar.setValues(wizard.exp, wizard.maxExp);
        friendshipBar.setValues(wizard.friendship, 100f);
    }

    void TryToLevelUpSelectedSkill()
    {
        // Checks run in order: first a selected, unmaxed skill, then a skill level below the
        // wizard's (skill 3 with wizard 3 is refused), then the item cost. Only then does the
        // level-up happen.
        if (selectedSkillButton == null || selectedSkillButton.skill.isMaxed) return;
        if (selectedSkillButton.skill.level >= wizard.level)
        {
            MessageScript.instance.DisplayMessageWithKey("Wizard level too low!", "", "");
            return;
        }
        if (!Inventory.instance.CheckIfEnoughItems(selectedSkillButton.skill.cost, true))
        {
            return;
        }
        LevelUpRpc();
    }

    void LevelUpRpc()
    {
        // After leveling, the button's label and the panel are redrawn and subscribers are
        // notified, all from the same selected button.
        selectedSkillButton.skill.LevelUp();
        selectedSkillButton.UpdateLevelTextAndAutocastDotVisibility();
        onLeveledUpWizardSkill?.Invoke();
        UpdateUI();
    }

    void TryToLevelDownSelectedSkill()
    {
        if (selectedSkillButton == null || selectedSkillButton.skill.level == 0) return;
        // Drops the level by two and then runs the normal level-up path, so stats, costs and
        // listeners refresh the same way as for a level-up.
        selectedSkillButton.skill.level -= 2;
        LevelUpRpc();
    }

    public void SelectSkill(SkillButton skillButton)
    {
        // The field must be set before the overload below runs, because it parents the selection
        // glow to selectedSkillButton.
        this.selectedSkillButton = skillButton;
        SelectSkill(skillButton.skill);
    }

    void ClickedToggleAutocastButton()
    {
        selectedSkillButton.skill.autocast = !selectedSkillButton.skill.autocast;
        selectedSkillButton.UpdateLevelTextAndAutocastDotVisibility();
        string yesOrNo = selectedSkillButton.skill.autocast ? LoadGeneralStrings.GetKey("Yes") : LoadGeneralStrings.GetKey("No");
        MessageScript.instance.displayMessageDirectly(LoadGeneralStrings.GetKey("Autocast") + ": " + yesOrNo);
        AchievementManager.instance.GainAchievement(AchievementType.ToggleAutocast);
    }

    void SelectSkill(WizardSkill skill)
    {
        skillNameText.text = skill.name + $" (Lv {skill.level} / {skill.maxLevel})";
        skillDescText.text = "";
        if (skill.desc != "")
        {
            skillDescText.text = skill.desc + "\n\n";
        }

        skillDescText.text += skill.GetCurrentAndNextLevelText();

        selectionGlow.transform.SetParent(selectedSkillButton.transform);
        selectionGlow.transform.localPosition = Vector3.zero;
        selectionGlow.transform.localScale = Vector3.one;

        displayCosts.showDashes = skill.isMaxed;
        displayCosts.UpdateCostsUI(skill.cost);
        levelUpText.text = skill.isMaxed ? maxedStringReference.GetLocalizedString() : levelUpStringReference.GetLocalizedString();

        idText.gameObject.SetActive(Game.current.developerMode);
        idText.text = "id: " + skill.saveIndex + "\n" + skill.id + "\nhasEffectString2:" + skill.hasEffectString2 + "\npower:" + skill.power;

        autocastButton.gameObject.SetActive(skill.isCastable);
        // Autocast can be toggled only at 50 friendship or more, and the button is hidden for
        // skills that cannot be cast.
        autocastButton.interactable = wizard.friendship >= 50;
    }

    void UpdateUI()
    {
        SelectSkill(selectedSkillButton);
    }

    public void ClickedGiftBtn()
    {
        // The wizard panel closes before the gift panel opens; outside the game scene the
        // container is looked up in the scene instead of through Toolbox.
        Close();
        if (Scenes.isGameScene)
        {
            Toolbox.instance.seedPanelContainer.openPanel(PanelType.WizardGiftPanel);
        }
        else
        {
            FindObjectOfType<SeedPanelContainer>().openPanel(PanelType.WizardGiftPanel);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
