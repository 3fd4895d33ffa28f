/*
 * Describes one timed effect. A potion buff is built from a type and a level, and its power,
 * duration and icon come from the level; a wizard buff is copied from a skill. BuffManager stores
 * these, counts them down, saves them and sums them into its multipliers. The id tells buffs
 * apart, so a repeat cast with the same id stacks onto the running buff's duration instead of
 * adding a second entry.
 */
using System;
using UnityEngine;

[Serializable]
public class Buff
{
    public BuffType buffType;
    public int power;
    public float power2;
    public float maxDuration;
    public float durationLeft;
    string name; // Speed potion lvl 1
    public string description;
    public Sprite icon;
    public BuffData data;
    public bool isFromWizardSkill;
    public int level = 1;
    public int id;

    // Displayed on the icon when toggled on
    public string displayName => name + " Lv " + level;
    public string nameWithoutLevel
    {
        get
        {
            return name;
        }
    }

    // Buff made using a potion
    public Buff(BuffType buffType, int level = 1)
    {
        if (level < 1)
        {
            Debug.LogWarning("Potions cannot be level 0. Minimum is 1.");
            level = 1;
        }

        this.buffType = buffType;
        this.level = level;
        // The id packs level and type, so the two levels of one type stay separate buffs; level 2
        // of a type whose enum value is 3 gives 2003.
        id = level * 1000 + (int)buffType;
        data = BuffManager.instance.GetBuffData(buffType);
        // Base power grows by 5 per level, giving 20 at level 1 and 25 at level 2; the branches
        // below may scale or replace it.
        power = 15 + 5 * level;
        maxDuration = 30f + 30 * level * BuffManager.instance.buffDurationMult; // 60s, 90s
        // Icons are indexed by level minus one, so the BuffData needs at least as many icons as
        // the highest level used.
        icon = data.icons[level - 1];
        if (buffType == BuffType.MoveSpeed)
        {
            name = "Global Speed Potion";
            description = "Increase movement speed of all settlers by {0}% for {1} seconds";
        }
        else if (buffType == BuffType.Productivity)
        {
            name = "Global Productivity Potion";
            description = "Increase working speed of all facilities by {0}% for {1} seconds";
        } 
        else if (buffType == BuffType.Fulfilled)
        {
            name = "Global Fulfillment Potion";
            // Fulfilled uses 100 so that BuffManager subtracts a full 1.0 from the stat depletion
            // multiplier, bringing it to zero.
            power = 100;
            description = "Settlers do not lose hunger, thirst, happiness or sleep for {1} seconds";
        }
        else if (buffType == BuffType.ParrotMoveSpeed)
        {
            name = "Parrot Speed Potion";
            power *= 2;
            description = "Increase movement speed of all parrots by {0}% for {1} seconds";
        }
        else if (buffType == BuffType.BotMoveSpeed)
        {
            name = "Bot Speed Potion";
            description = "Increase movement speed of all bots by {0}% for {1} seconds";
        }
        else if (buffType == BuffType.PowerSurge)
        {
            name = "Power Surge Potion";
            description = "Increase power production by {0}% and reduce pollution produced by {0}% for {1} seconds";
        }
        else if (buffType == BuffType.TimePotion)
        {
            name = "Time Potion";
            power *= 2;
            description = "Time passes {0}% faster for {1} seconds";
        }
        else if (buffType == BuffType.StrengthPotion)
        {
            name = "Strength Potion";
            description = "Settlers, Bots and Animals carry +{0} additional items for {1} seconds";
            power = level;
        }
        else if (buffType == BuffType.StaminaPotion)
        {
            name = "Stamina Potion";
            power = 1 + level;
            power2 = 50 + 50 * level;
            // At level 1 with a duration multiplier of 1, this gives power 2, power2 100 and 300
            // seconds.
            maxDuration *= 5;
            description = "+{0} Stamina Regen, +{2} Max Stamina<br>Lets you sprint by holding SHIFT for {1} seconds.";
        }
        else if (buffType == BuffType.ClonePotion)
        {
            power = 4 + level;
        }
        // The localized name and description replace the ones set above; the description template
        // takes power as {0}, duration as {1} and power2 as {2}.
        name = LoadPotionStrings.GetPotionName((int)buffType);
        description = string.Format(LoadPotionStrings.GetPotionDescription((int)buffType), power, maxDuration, power2);
        // Duration starts full; LoadBuffs overwrites it afterwards with the saved remaining time.
        durationLeft = maxDuration;
        isFromWizardSkill = false;
    }

    // Buff made using a wizard skill
    public Buff(WizardSkill skill)
    {
        // Wizard buffs take their values straight from the skill, including the skill's id, and
        // are flagged so GetPotionBuffCount does not count them toward the rune limit.
        id = (int)skill.id;
        buffType = skill.buffType;
        name = skill.name;
        level = skill.level;
        description = skill.effectString;
        power = skill.power;
        power2 = skill.power2;
        durationLeft = skill.duration;
        maxDuration = skill.duration;
        icon = skill.icon;
        isFromWizardSkill = true;
    }
}
