/*
 * Owns the skill bar. UpdateUI collects active perks (non-passive and leveled), keeps those with a
 * cooldown except Dash, and fills the SkillCooldown slots in order, hiding the rest. Each frame,
 * Update ticks down every perk's cooldown, refreshes each slot, fires autocast for active perks
 * and writes their cooldowns into the save. activePerks and the slots are rebuilt only in
 * UpdateUI.
 */
using System.Collections.Generic;
using UnityEngine;
using WELRITRA;
using UnityEngine.UI;

public class SkillCooldownManager : Singleton<SkillCooldownManager>
{
    public SkillCooldown[] skillCooldowns;
    private List<Perk> activePerks = new List<Perk>();
    public Image image;
    public GameObject cooldownStaticText;
    int numberOfSkillsDisplayed = 0;

    public GridLayoutGroup gridLayoutGroup;
    void Start()
    {
        // Includes inactive children, since ShowEmptySlot deactivates slots.
        skillCooldowns = GetComponentsInChildren<SkillCooldown>(true);
        UpdateUI();
    }

    public void UpdateUI()
    {
        activePerks = new List<Perk>();
        List<Perk> a = new List<Perk>();
        foreach(Perk perk in Perks.instance.perks)
        {
            if(!perk.isPassive && perk.baseLevel > 0)
            {
                activePerks.Add(perk);
                if(perk.cooldown > 0 || perk.currentCooldown > 0)
                {
                    // A perk with zero base cooldown still shows while a cooldown is running.
                    a.Add(perk);
                }
            }
        }

        numberOfSkillsDisplayed = 0;

        List<Perk> b = new List<Perk>();
        foreach (Perk p in a)
        {
            //dash does not appear in this ui. it has its own ui
            if (p.id != SkillId.Dash)
            {
                b.Add(p);
            }
        }
        int index = 0;
        foreach(SkillCooldown s in skillCooldowns)
        {
            // Perks beyond the number of slots are not shown.
            if (index < b.Count)
            {
                s.Initialize(b[index]);
                numberOfSkillsDisplayed++;
            }
            else
            {
                s.ShowEmptySlot();
            }
            index++;
        }

        // More than 10 skills shrink the cells from 64 to 56.
        if (numberOfSkillsDisplayed > 10)
        {
            gridLayoutGroup.cellSize = new Vector2(56, 56);
        }
        else
        {
            gridLayoutGroup.cellSize = new Vector2(64, 64);
        }
    }

    void Update()
    {
        foreach (Perk perk in Perks.instance.perks)
        {
            if(perk.currentCooldown > 0)

            {
                // The last tick can take the value slightly below zero, after which it is no
                // longer reduced.
                perk.currentCooldown -= Time.deltaTime;
            }
        }

        foreach (SkillCooldown skillCooldown in skillCooldowns)
        {
            skillCooldown.ManualUpdate();
        }

        image.enabled = activePerks.Count > 0;
        foreach(Perk perk in activePerks)
        {
            if(perk.canBeAutocast && perk.autocast)
            {
                perk.TryToCast();
            }

            // Save cooldown
            if (perk.currentCooldown >= 0)
            {
                Game.current.skillCooldowns[perk.id] = perk.currentCooldown;
            }
        }

        // The static label shows only when 1 to 5 skills are displayed.
        cooldownStaticText.gameObject.SetActive(numberOfSkillsDisplayed > 0 && numberOfSkillsDisplayed <= 5);
    }
}
