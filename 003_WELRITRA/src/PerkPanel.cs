/*
 * Shows the perks of one category in a fixed set of child buttons and lets the player select one,
 * level it up, level it down for a refund, and toggle autocast and auto-level. Open filters
 * Perks.instance.perks by category, fills the buttons in list order, and reselects the button last
 * chosen for that category. SelectSkill(PerkButton) sets the locked message and which buttons can
 * be clicked, then the Perk overload refreshes texts, costs, the glow and toggle sprites. After a
 * level change, OnFinishLevelingUpSkill reruns that selection through UpdateUI. Awake replaces the
 * skillButtons array with the child PerkButtons and wires the button listeners, and the static
 * instance gives other code access to the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using UnityEngine.Localization;


public class PerkPanel : MonoBehaviour
{
    public TMP_Text idText;
    public TMP_Text titleText; 
    public Image titleBg, panel;
    public Image blackTransBg;
    [Header("Skills")]
    public PerkButton[] skillButtons;
    public TMP_Text skillNameText, skillDescText, levelUpText, lockedSkillMessageText;
    public Button levelUpButton, levelDownButton;
    public Button autoCastButton;
    public Button autolevelButton;
    public Button closeButton;
    public DisplayCosts displayCosts;
    public Image selectionGlow;
    public GameObject buffTutorial;
    public GameObject potionDropRatesPanel;
    public LocalizedString levelUpStringReference;
    public LocalizedString maxedStringReference;
    /// <summary>
    /// Indexed by (int)panelType, so there must be one entry for each category value that Open
    /// receives.
    /// </summary>
    public Color[] bgColors;


    /// <summary>
    /// One slot per category, indexed by (int)panelType, holding the index of the button last
    /// selected there. Open uses the value as a position in skillButtons, so a button's index must
    /// match its array position. All slots start at 0, so the first visit to a category selects the
    /// first button.
    /// </summary>
    private int[] previousSkillBtnsSelected = new int[3];

    public delegate void OnOpen();
    public OnOpen onOpen;
    public Action<Perk> onSelectSkill;
    public Action<Perk> onLevelOrDowngradeSkill;

    public PerkButton selectedSkillButton { get; private set; }
    public PerkType panelType { get; private set; }
    public PerkType previousPanelType { get; private set; }
    public static PerkPanel instance;

    public AudioClip upgradeSnd;


    void Awake()
    {
        instance = this;
        skillButtons = GetComponentsInChildren<PerkButton>();

        levelUpButton.onClick.AddListener(ClickLevelUpButton);
        levelDownButton.onClick.AddListener(TryToLevelDownSelectedSkill);
        autoCastButton.onClick.AddListener(ClickedAutocastButton);
        autolevelButton.onClick.AddListener(ClickedAutolevelButton);


        // The close button only exists in the game scene.
        closeButton.gameObject.SetActive(Scenes.isGameScene);
    }

    public void Open(PerkType panelType)
    {
        this.panelType = panelType;
        onOpen?.Invoke();
        panel.color = bgColors[(int)panelType];

        switch (panelType)
        {
            case PerkType.Passives:
                titleText.text = LoadGeneralStrings.GetKey("Passives");
                levelUpButton.image.sprite = levelDownButton.image.sprite = SpriteCache.instance.button_purple;
                break;
            case PerkType.Skills:
                titleText.text = LoadGeneralStrings.GetKey("Skills");
                levelUpButton.image.sprite = levelDownButton.image.sprite = SpriteCache.instance.button_yellow;
                break;
            case PerkType.Ascension:
                titleText.text = LoadGeneralStrings.GetKey("Ascension");
                levelUpButton.image.sprite = levelDownButton.image.sprite = SpriteCache.instance.button_blue;
                break;
        }

        titleBg.color = titleText.color = panel.color;
        // Color * float scales every channel, alpha included, giving a brighter version of the
        // panel colour.
        skillNameText.color = panel.color * 1.5f;

        gameObject.SetActive(true);

        List<Perk> skillsToDisplay = new List<Perk>();
        foreach (Perk skill in Perks.instance.perks)
        {
            if (skill.perkType == panelType)
            {
                skillsToDisplay.Add(skill);
            }
        }

        // Buttons are filled in the order the perks appear in Perks.instance.perks. Buttons past
        // the number of matching perks are hidden, and perks past the number of buttons are not
        // shown.
        for (int i = 0; i < skillButtons.Length; i++)
        {
            if (i < skillsToDisplay.Count)
            {
                skillButtons[i].gameObject.SetActive(true);
                skillButtons[i].SetSkill(skillsToDisplay[i]);
            }
            else
            {
                skillButtons[i].gameObject.SetActive(false);
            }
        }

        SelectSkill(skillButtons[previousSkillBtnsSelected[(int)panelType]]);
        previousPanelType = panelType;
    }

    void ClickedAutocastButton()
    {
        if (selectedSkillButton == null || selectedSkillButton.isLocked)
            return;

        selectedSkillButton.skill.autocast = !selectedSkillButton.skill.autocast;
        selectedSkillButton.UpdateLevelTextAndAutocastDotVisibility();
        autoCastButton.image.sprite = selectedSkillButton.skill.autocast ? SpriteCache.instance.button_green : SpriteCache.instance.button_red;
        string message = LoadGeneralStrings.GetKey("Toggle autocast") + ": " + (selectedSkillButton.skill.autocast ? LoadGeneralStrings.GetKey("On") : LoadGeneralStrings.GetKey("Off"));
        MessageScript.instance.displayMessageDirectly(message, 2);

        // The saved set lists perks whose autocast is off, so turning autocast on removes the id
        // and turning it off adds it.
        if (selectedSkillButton.skill.autocast) Game.current.skillsWithAutocastDisabled.Remove(selectedSkillButton.skill.id);
        else Game.current.skillsWithAutocastDisabled.Add(selectedSkillButton.skill.id);
    }

    void ClickedAutolevelButton()
    {
        if (selectedSkillButton == null || selectedSkillButton.isLocked)
            return;

        // Turning auto-level on must pass the AutoLevelPerks check, but turning it off is always
        // allowed.
        if (!selectedSkillButton.skill.autoLevel && !AutoLevelPerks.instance.CheckIfCanAutoLevelThisSkill())
            return;

        selectedSkillButton.skill.autoLevel = !selectedSkillButton.skill.autoLevel;
        selectedSkillButton.UpdateLevelTextAndAutocastDotVisibility();
        autolevelButton.image.sprite = selectedSkillButton.skill.autoLevel ? SpriteCache.instance.button_green : SpriteCache.instance.button_red;
        // The second line shows the current auto-level count against the limit, for example "2/3".
        string message = LoadGeneralStrings.GetKey("Toggle auto-level") + ": " + (selectedSkillButton.skill.autoLevel ? LoadGeneralStrings.GetKey("On") : LoadGeneralStrings.GetKey("Off"))+"\n"+
            string.Format("<color=yellow>{0}/{1}</color>", AutoLevelPerks.GetAutoLevelPerkCount(), AutoLevelPerks.instance.maxPerksToLevel);
        MessageScript.instance.displayMessageDirectly(message, 2);

        if (selectedSkillButton.skill.autoLevel)
        {
            Game.current.skillsWithAutolevelEnabled.Add(selectedSkillButton.skill.id);
            // The hook fires only when auto-level is turned on.
            Perks.instance.onAfterSkillToggledOnAutoLevel?.Invoke();
        }
        else Game.current.skillsWithAutolevelEnabled.Remove(selectedSkillButton.skill.id);

    }

    void ClickLevelUpButton()
    {
        if (selectedSkillButton != null)
            Perks.instance.TryToLevelUpSkill(selectedSkillButton.skill, false);
    }

    /// <summary>
    /// Runs after a level change to refresh the changed button and then the whole panel.
    /// </summary>
    public void OnFinishLevelingUpSkill(PerkButton skillButtonToUpdate)
    {
        skillButtonToUpdate.UpdateLevelTextAndAutocastDotVisibility();
        UpdateUI();
    }
    /// <summary>
    /// A linear search through skillButtons that returns null when no button holds that skill id.
    /// </summary>
    public PerkButton GetPerkButton(SkillId skillId)
    {
        foreach (PerkButton perkBtn in skillButtons)
            if (perkBtn.skill.id == skillId)
                return perkBtn;
        return null;
    }

    void TryToLevelDownSelectedSkill()
    {
        // Sets how many levels are removed: 1 normally, 10 with Shift, 100 with Ctrl, and 1000
        // with both keys held.
        int n = Game.isHoldingCtrl ? 100 : Game.isHoldingShift ? 10 : 1;
        if (Game.isHoldingCtrl && Game.isHoldingShift)
            n = 1000;

        for (int i = 0; i < n; i++)
        {
            // The loop stops at level 0. For example, a Ctrl press on a level 5 perk removes only
            // 5 levels.
            if (selectedSkillButton == null || selectedSkillButton.skill.baseLevel == 0)
                break;
            // Refunds the cost returned for baseLevel - 1 into the inventory. For a perk at level
            // 3, that is the cost for level 2.
            foreach (CostData costData in selectedSkillButton.skill.GetCostAtLevel(selectedSkillButton.skill.baseLevel - 1))
                Inventory.instance.AddItem(costData);
            selectedSkillButton.skill.baseLevel -= 2;  // -2 because baseLevel will get +1 when LevelUp
            // The net result is one level lower. For example, level 3 drops to 1, and LevelUp then
            // brings it to 2.
            selectedSkillButton.skill.LevelUp();
        }
        // Stats are recalculated once, after all levels have been removed.
        selectedSkillButton.skill.RecalculateLevelUpStats();

        // The refresh, the event and the sound run even when the loop removed no level.
        OnFinishLevelingUpSkill(selectedSkillButton);
        onLevelOrDowngradeSkill?.Invoke(selectedSkillButton.skill);
        AudioPlayer.PlaySound(upgradeSnd);
    }

    /// <summary>
    /// The public entry used by Open and by navigation. For a locked perk, the message reason is
    /// picked in this order: the corals perk, distance, attribute, challenge, ascension count, and
    /// finally the unlocking companion.
    /// </summary>
    public void SelectSkill(PerkButton skillButton)
    {
        selectedSkillButton = skillButton;

        if (skillButton.isLocked)
        {
            lockedSkillMessageText.transform.parent.gameObject.SetActive(true);
            if (skillButton.skill.id == SkillId.ASC_Corals)
                lockedSkillMessageText.text = LoadMessageStrings.GetKey("Complete the final ascension to unlock");
            else if (skillButton.isLockedBecauseOfInsufficientDistance)
                lockedSkillMessageText.text = string.Format(LoadMessageStrings.GetKey("Reach {0}m to unlock"), skillButton.skill.requiredDistance);
            else if (skillButton.isLockedBecauseOfInsufficientAttribute)
                lockedSkillMessageText.text = string.Format(LoadMessageStrings.GetKey("Reach {0} {1} to unlock"), skillButton.skill.requiredAttributeAmount, LoadGeneralStrings.GetKey(skillButton.skill.requiredAttributeType.ToString()));
            else if (skillButton.isLockedBecauseOfChallengeIncomplete)
            {
                ChallengePerkLinks.TryGetChallengeForPerk(skillButton.skill.id, out ChallengeId challengeId);
                lockedSkillMessageText.text = string.Format(LoadChallengeStrings.GetKey("Beat the '{0}' challenge to unlock"), "<color=#00ffff>"+new Challenge(challengeId, 1).name + "</color>");
            }
            else if (skillButton.isLockedBecauseOfInsufficientAscensions)
                lockedSkillMessageText.text = string.Format(LoadMessageStrings.GetKey("Complete {0} ascensions to unlock"), "<color=#00ffff>" + skillButton.skill.ascensionsRequired.ToString()+"</color>");
            else
            {
                CompanionData companionData = Toolbox.instance.companionManager.GetCompanionThatUnlocksThisSkill(skillButton.skill.id);
                lockedSkillMessageText.text = string.Format(LoadMessageStrings.GetKey("Get the {0} companion to unlock this perk!"), "<rainb>" + companionData.displayName+"</rainb>");
            }
        }
        else
            lockedSkillMessageText.transform.parent.gameObject.SetActive(false);

        // The level-down button is left out here because the Perk overload sets whether it is
        // shown.
        levelUpButton.interactable = autoCastButton.interactable = autolevelButton.interactable = !skillButton.isLocked;

        SelectSkill(skillButton.skill);

        // Remembers this button so that reopening the category returns to it.
        previousSkillBtnsSelected[(int)panelType] = skillButton.index;
    }
    void SelectSkill(Perk skill)
    {
        // Ascension perks never count as degradable here. Level-down is still shown for them in
        // the ascend scene or developer mode, but only above level 0.
        bool isDegradable = skill.isDegradable && skill.perkType != PerkType.Ascension;
        levelDownButton.gameObject.SetActive((isDegradable || Scenes.isAscendScene || Game.current.developerMode) && skill.baseLevel > 0);
        // Bonus levels above the base level. With base 4 and effective 6, the name reads "(Lv 4+2
        // / 10)". A zero or negative difference shows no suffix.
        int diff = skill.effectiveLevel - skill.baseLevel;
        string diffstr =  diff > 0 ? "+" + diff : "";
        skillNameText.text = skill.name + string.Format(" (Lv {0}{1} / {2})", skill.baseLevel, diffstr, skill.maxLevel);
        skillDescText.text = "";
        if (skill.desc != "")
            skillDescText.text = skill.desc + "\n\n";
        skillDescText.text += skill.GetCurrentAndNextLevelText();

        // Moves the glow under the selected button as its first child so it draws behind the
        // button's other children, then resets its position and scale.
        selectionGlow.transform.SetParent(selectedSkillButton.transform);
        selectionGlow.transform.SetAsFirstSibling();
        selectionGlow.transform.localPosition = Vector3.zero;
        selectionGlow.transform.localScale = Vector3.one;
        buffTutorial.SetActive(skill.isBuff);
        potionDropRatesPanel.SetActive(skill.id == SkillId.Seahorse_Elixir);

        displayCosts.UpdateCostsUI(skill.cost);

        // The autocast button is hidden for passive perks unless the perk forces it to show.
        autoCastButton.gameObject.SetActive(!skill.isPassive || skill.forceShowAutocastButton);
        autoCastButton.image.sprite = skill.autocast ? SpriteCache.instance.button_green : SpriteCache.instance.button_red;

        // The auto-level button appears only when AutoLevelPerks exists and allows at least one
        // perk.
        autolevelButton.gameObject.SetActive(AutoLevelPerks.instance != null && AutoLevelPerks.instance.maxPerksToLevel > 0);
        autolevelButton.image.sprite = skill.autoLevel ? SpriteCache.instance.button_green : SpriteCache.instance.button_red;

        levelUpText.text = skill.isMaxed ? maxedStringReference.GetLocalizedString(): levelUpStringReference.GetLocalizedString();

        // A debug label, visible only in developer mode.
        idText.gameObject.SetActive(Game.current.developerMode);
        idText.text = "id: "+skill.saveIndex + "\n" + skill.id.ToString()+
            "\nhasEffectString2:" +skill.hasEffectString2 +
            "\npower:" +skill.power;

        onSelectSkill?.Invoke(skill);
    }
    /// <summary>
    /// Reselects the current button, which refreshes every text and button in the panel.
    /// </summary>
    void UpdateUI()
    {
        SelectSkill(selectedSkillButton);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves to the next visible button. When the last visible button is already selected, it opens
    /// the next category instead, with the value wrapping modulo 3 so that 2 goes to 0.
    /// </summary>
    public void SelectNextVisibleSkillButton()
    {
        if (skillButtons == null || skillButtons.Length == 0) return;

        bool isSelectingFirstBtn = true;
        int lastVisibleSkillBtnIndex = -1;
        for (int i = 0; i < skillButtons.Length; i++)
        {
            if (skillButtons[i].gameObject.activeInHierarchy)
                lastVisibleSkillBtnIndex = i;
        }
        if (isSelectingFirstBtn && selectedSkillButton.index == lastVisibleSkillBtnIndex)
        {
            Open((PerkType)(((int)panelType + 1) % 3));
            return;
        }

        int startIndex = (selectedSkillButton != null ? selectedSkillButton.index : -1);
        int len = skillButtons.Length;
        // Walks forward with wraparound. With 8 buttons and index 7 selected, the first index
        // checked is 0.
        for (int step = 1; step <= len; step++)
        {
            int idx = (startIndex + step) % len;
            PerkButton next = skillButtons[idx];
            if (next != null && next.gameObject.activeInHierarchy)
            {
                SelectSkill(next);
                return;
            }
        }
    }

    /// <summary>
    /// Moves to the previous visible button, wrapping from the first button to the last. Unlike the
    /// forward move, it never switches category.
    /// </summary>
    public void SelectPrevVisibleSkillButton()
    {
        if (skillButtons == null || skillButtons.Length == 0) return;

        int startIndex = (selectedSkillButton != null ? selectedSkillButton.index : 0);
        int len = skillButtons.Length;
        for (int step = 1; step <= len; step++)
        {
            // Adding len keeps the index non-negative, because C# % keeps the sign of a negative
            // operand. With 8 buttons and index 0 selected, the first index checked is 7.
            int idx = (startIndex - step + len) % len;
            PerkButton prev = skillButtons[idx];
            if (prev != null && prev.gameObject.activeInHierarchy)
            {
                SelectSkill(prev);
                return;
            }
        }
    }
}
