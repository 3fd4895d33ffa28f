/*
 * Spends skill points automatically on perks whose autoLevel flag is set, with the number of such
 * perks capped by the ASC_AutoLevel perk's power. A spending pass runs from Update once per
 * checkInterval seconds, whenever a skill point item is added, and after a perk is toggled on for
 * auto-level. Before such a toggle, CheckIfCanAutoLevelThisSkill enforces the cap. Each pass keeps
 * buying the cheapest next level among the enabled perks until nothing is affordable or left to
 * level. It then posts one note per perk that gained levels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AutoLevelPerks : MonoBehaviour
{
    public static AutoLevelPerks instance;
    float timer;
    float checkInterval = 1;
    public int maxPerksToLevel = 3;

    void Awake()
    {
        instance = this;
    }
    void RecalculateMaxPerksToLevel()
    {
        maxPerksToLevel = Perks.instance.GetPerkPower(SkillId.ASC_AutoLevel);
    }

    void Start()
    {
        // Keeps the cap in step with the ASC_AutoLevel perk whenever a perk levels up.
        Perks.instance.onLevelUpSpell += RecalculateMaxPerksToLevel;
        RecalculateMaxPerksToLevel();
        Inventory.instance.onAddItem += AutoLevel_OnAddItem;
        Perks.instance.onBeforeSkillToggledOnAutoLevel += CheckIfCanAutoLevelThisSkill;
        Perks.instance.onAfterSkillToggledOnAutoLevel += AutoLevel;
    }

    public bool CheckIfCanAutoLevelThisSkill()
    {
        List<Perk> currentlyAutoPerks = GetEnabledAutoPerks();
        // With a cap of 3 and three perks already enabled, no more can be added. The popup lists
        // the current ones and false is returned.
        if (currentlyAutoPerks.Count >= maxPerksToLevel)
        {
            var currentlyAutoPerkNames = string.Join("\n", currentlyAutoPerks.Select(p => p.name));
            string ascension = $"<color=#00ffff>{Perks.instance.GetPerk(SkillId.ASC_AutoLevel).name}</color>";
            PopupBox.instance.OpenPopup(67, new string[] { $"<color=yellow>{maxPerksToLevel}</color>", $"<color=#aaaaff>{currentlyAutoPerkNames}</color>", ascension });
            return false;
        }
        return true;
    }

    private void Update()
    {
        // Only run the auto level if we can auto level at least one perk
        if (maxPerksToLevel <= 0) return;

        // Only run the auto level every checkInterval seconds
        timer += Time.deltaTime;
        if (timer >= checkInterval)
        {
            // Resetting to zero rather than subtracting the interval drops any overshoot, so
            // passes are at least checkInterval apart.
            timer = 0;
            AutoLevel();
        }
    }

    private void AutoLevel_OnAddItem(ItemType itemAdded)
    {
        if (itemAdded == ItemType.Skill_Point)
        {
            AutoLevel();
        }
    }

    private void AutoLevel()
    {
        if (Perks.instance == null) return;

        List<Perk> perksToLevel = GetEnabledAutoPerks();
        if (perksToLevel.Count == 0) return;

        var upgradedSkills = new Dictionary<SkillId, int>();
        long lastSp = GetCurrentSp();
        // The 1000-iteration limit bounds the work of one pass even if the other exit conditions
        // never trigger.
        for (int loopCount = 0; loopCount < 1000; loopCount++)
        {
            perksToLevel = perksToLevel.Where(p => CanGainMoreLevels(p)).ToList();
            if (perksToLevel.Count == 0) break;

            // Find the perk with the lowest SP cost to level up
            Perk perkWithLowestSpCost = null;
            int lowestSpCost = int.MaxValue;
            foreach (var perk in perksToLevel)
            {
                int spCost = GetNextLevelCost(perk);
                if (spCost < lowestSpCost)
                {
                    lowestSpCost = spCost;
                    perkWithLowestSpCost = perk;
                }
            }
            // This is the cheapest candidate, so if it cannot be paid for, no other candidate can
            // be either, and the pass ends.
            if (perkWithLowestSpCost == null || !CanAfford(lowestSpCost)) break;

            int baseLevelBeforeLevelUp = perkWithLowestSpCost.baseLevel;
            if (Perks.instance.TryToLevelUpSkill(perkWithLowestSpCost, true))
            {
                // Levels gained are measured from baseLevel before and after the call instead of
                // being counted as one per success.
                int levelGained = perkWithLowestSpCost.baseLevel - baseLevelBeforeLevelUp;
                if (levelGained > 0)
                {
                    if (!upgradedSkills.ContainsKey(perkWithLowestSpCost.id)) upgradedSkills.Add(perkWithLowestSpCost.id, 0);
                    upgradedSkills[perkWithLowestSpCost.id] += levelGained;
                }
            }
            else
            {
                Debug.Log($"Failed to level up:{perkWithLowestSpCost.name}");
            }

            long currentSp = GetCurrentSp();
            // If the SP total did not move, for example because the level-up failed, the next
            // iteration would pick the same perk again, so the loop stops.
            if (currentSp == lastSp)
            {
                Debug.Log($"Break due to SP not changed:{perkWithLowestSpCost.name}");
                break;
            }
            lastSp = currentSp;
        }

        // Notes are posted after the loop, so several levels of one perk appear as a single "+N"
        // entry.
        foreach (var kvp in upgradedSkills)
        {
            var perk = Perks.instance.GetPerk(kvp.Key);
            var levelGained = kvp.Value;
            if (levelGained > 0)
            {
                SettlerNotes.instance.AddEntry($"+{levelGained} <color=green>{perk.name}</color>", perk.icon, 5);
            }
        }
    }

    public static int GetAutoLevelPerkCount()
    {
        return GetEnabledAutoPerks().Count();
    }
    private static List<Perk> GetEnabledAutoPerks()
    {
        return Perks.instance.perks.Where(p => p.autoLevel).ToList();
    }
    private static bool CanGainMoreLevels(Perk p)
    {
        return p.baseLevel < p.maxLevel;
    }
    private static int GetNextLevelCost(Perk p)
    {
        return p.GetSpCostAtLevel(p.baseLevel);
    }
    private static bool CanAfford(int cost)
    {
        return GetCurrentSp() >= cost;
    }
    private static long GetCurrentSp()
    {
        return Inventory.instance.getItemCount(ItemType.Skill_Point);
    }
    /// <summary>
    /// Turns off auto-level only for the first perk in Game.current.skillsWithAutolevelEnabled,
    /// then empties the whole list. The perk button is refreshed only when the perk panel is open.
    /// </summary>
    private void DeactivatePreviousSkillAutoLevel()
    {
        if (Game.current.skillsWithAutolevelEnabled.Count == 0) return;

        SkillId skillToTurnOffAutolevel = Game.current.skillsWithAutolevelEnabled[0];
        Perks.instance.GetPerk(skillToTurnOffAutolevel).autoLevel = false;
        Game.current.skillsWithAutolevelEnabled.Clear();

        if (!Perks.instance.isOpen) return;

        Perks.instance.panel.GetPerkButton(skillToTurnOffAutolevel).UpdateLevelTextAndAutocastDotVisibility();
    }
}
