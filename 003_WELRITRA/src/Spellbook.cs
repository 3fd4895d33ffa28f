/*
 * The spellbook panel lists every castable skill of every wizard. On Start it gathers those skills
 * in wizard order and resizes its button group to that count, cloning an existing button. It then
 * initialises one button per skill. Opening the panel sets the animator's isOpen flag and
 * refreshes all buttons. wizardType, set by the sort buttons, decides which buttons stay visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spellbook : UIPanel {
    public SpellbookButton[] spellbookBtns;
    [System.NonSerialized]
    public WizardType wizardType = WizardType.All;   // The type of wizard to sort the spells for (default is All).

    public Animator animator;

    public Transform spellbookBtnGroup;

    void Start() {
        List<WizardSkill> skills = new List<WizardSkill>();
        foreach (var wizard in WizardManager.instance.wizards) {
            foreach (var skill in wizard.skills) {
                if (skill.isCastable) {
                    skills.Add(skill);
                }
            }
        }

        // At least one SpellbookButton must already sit under the group; it is the template that
        // SetChildCount copies.
        Toolbox.SetChildCount(spellbookBtnGroup, skills.Count, spellbookBtnGroup.GetComponentInChildren<SpellbookButton>().gameObject);
        // Inactive buttons are included so none are missed when a clone is disabled.
        spellbookBtns = spellbookBtnGroup.GetComponentsInChildren<SpellbookButton>(true);

        int i = 0;
        foreach (SpellbookButton spellbookBtn in spellbookBtns) {
            // Any button beyond the number of skills is turned off instead of initialised.
            if (skills.Count > i) {
                spellbookBtn.Initialize(skills[i], this);
            }
            else {
                spellbookBtn.gameObject.SetActive(false);
            }
            i++;    
        }

        allowSetActive = false;
        // Each open refreshes every button, so locks, levels and the current filter are up to date
        // when the book appears.
        onOpen += () => {
            animator.SetBool("isOpen", true);
            UpdateUI();
        };
        onClose += () => {
            animator.SetBool("isOpen", false);
        };
    }

    public void UpdateUI() {
        foreach (SpellbookButton spellbookBtn in spellbookBtns) {
            spellbookBtn.UpdateUI();
        }
    }
}
