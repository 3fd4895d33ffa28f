/*
 * Models one skill, passive or ascension ability: its bought level, the numbers derived from that
 * level, its costs, its cooldown and its rendered effect text. The constructor sets the id, level,
 * name, type and icon, then calls RecalculateStats. RecalculateStats uses SetMaxLevel to work out
 * effectiveLevel and maxLevel, fills the power fields for the id, formats the localized text
 * through SkillSmartData, and rebuilds the per-level cost table. TryToCast checks the gates, takes
 * the MP and starts the cooldown before Cast applies the effect. LevelUp only writes the level
 * into Game.current.skillLevels, so RecalculateLevelUpStats must follow it; Max does both. All of
 * this reads shared singletons such as Main.instance, Game.current, Perks.instance and
 * Turtle.instance.
 */
using NaughtyAttributes;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.UI;


/// <summary>
/// Marked serializable so Unity's serializer can store and show the public fields. Nearly every
/// derived field below is overwritten by RecalculateStats, so edits to them only last until the
/// next recalculation.
/// </summary>
[Serializable]
public class Perk
{
    /// <summary>
    /// Set from the localized table in the constructor; RecalculateStats replaces an empty name
    /// with the id wrapped in asterisks.
    /// </summary>
    public string name;
    /// <summary>
    /// Several cases assign a desc, but near the end of RecalculateStats it is replaced by the
    /// localized description, formatted with SkillSmartData and followed by descriptionSuffix.
    /// </summary>
    public string desc;
    /// <summary>
    /// Appended after a space to the formatted description; in the shown cases only Bee_Sting sets
    /// it, to an info-tooltip link.
    /// </summary>
    public string descriptionSuffix = "";
    public SkillId id;
    public CharacterType characterType;
    public BuildingType buildingType = BuildingType.None;
    /// <summary>
    /// Chooses where the MP cost text goes: when false it is put before the effect with N0 grouping
    /// and ". ", when true it is appended after the effect. Phantom_Step sets it to true.
    /// </summary>
    public bool isMpCostStringSuffixedInsteadOfPrefixed = false;
    /// <summary>
    /// Defaults to true; the discount and Shadow_Seeker style cases set it to false during
    /// recalculation.
    /// </summary>
    public bool isDegradable = true;
    /// <summary>
    /// Multiplier built as (1 - power/100)^effectiveLevel for the discount-style ids. For example,
    /// Goldfish_Discounts at level 10 gives 0.97^10, about 0.737.
    /// </summary>
    public double costFraction = 1;
    public bool autoLevel;
    public PerkType perkType;
    /// <summary>
    /// Purchased level. The level the formulas use is effectiveLevel, which adds equipment skill
    /// levels and the passive offset to this value.
    /// </summary>
    public int baseLevel;
    /// <summary>
    /// Starts at -1, but the constructor's RecalculateStats always calls SetMaxLevel(1000) first,
    /// so a constructed perk has a real cap that the id's case may lower or raise.
    /// </summary>
    public int maxLevel = -1;
    /// <summary>
    /// power, power2 and power3 are general output slots whose meaning depends on the id; the
    /// localized templates read them as {power}, {power2} and {power3}.
    /// </summary>
    public int power;
    public float power2;
    public float power3;
    public int var1;
    public int var2;
    public int settlerCount;
    public int buildingCount;
    /// <summary>
    /// Base MP cost, computed from baseLevel in RecalculateStats and then scaled or replaced by
    /// some cases; passives other than Phantom_Step end at 0.
    /// </summary>
    public double mpCost;
    /// <summary>
    /// Any value above zero makes isBuff true, which changes how TryToCast gates the perk and how
    /// Cast applies it.
    /// </summary>
    public float duration;
    /// <summary>
    /// Holds the unscaled value while the text is built; at the end of RecalculateStats it is
    /// multiplied by Perks.skillCooldownMultiplier, and TryToCast copies that scaled value into
    /// currentCooldown.
    /// </summary>
    public float cooldown;
    /// <summary>
    /// TryToCast only succeeds when this is at or below zero, and a successful cast sets it back to
    /// cooldown.
    /// </summary>
    public float currentCooldown;
    public bool hasEffectString2;
    /// <summary>
    /// Final displayed effect line: the localized effect, plus effectString2, formatted, with the
    /// MP cost added.
    /// </summary>
    public string effectString = "";
    public string durationAndCooldownString = "";
    private bool showDurationAndCooldownString = true;
    /// <summary>
    /// Copy of effectString taken after the "???" masking but before the MP cost text is added.
    /// </summary>
    public string effectStringWithoutMpCostDurationOrCooldown = "";
    /// <summary>
    /// Extra text appended to the localized effect before formatting, so any {power3}-style
    /// placeholder it holds is filled in too (as in ASC_Essence).
    /// </summary>
    private string effectString2 = "";
    /// <summary>
    /// Holds the English template set by the id's case, kept before effectString is replaced by the
    /// localized template.
    /// </summary>
    public string rawEffect;
    public string rawEffect2;
    /// <summary>
    /// Localized description before SmartFormat substitution.
    /// </summary>
    public string rawDesc;
    /// <summary>
    /// When true, a non-buff perk can only be cast while the enemy is alive.
    /// </summary>
    public bool requiresEnemyToCast;
    public Color color = Color.white;
    /// <summary>
    /// Multiplies every SP or coral cost; ASC_Corals sets it to 5 inside RecalculateStats, before
    /// the cost table is rebuilt.
    /// </summary>
    public int perkCostMult = 1;
    /// <summary>
    /// Gates TryAddBonusPassiveSkillLevel; it is private, and the shown code never changes it from
    /// true.
    /// </summary>
    private bool isLevelBoostable = true;

    /// <summary>
    /// Fields are set before RecalculateStats runs because every formula reads id and baseLevel.
    /// GetCurrentAndNextLevelText also uses this constructor to build a preview copy at the next
    /// level.
    /// </summary>
    public Perk(SkillId _id, int _level)
    {
        id = _id;
        baseLevel = _level;
        name = LoadPerkStrings.GetName((int)id);
        // The type comes from enum order: ids below ASC_AllStats are Passives, numeric values of
        // 200 and above are Ascension, and ids in between are Skills.
        if (id < SkillId.ASC_AllStats)
        {
            perkType = PerkType.Passives;
        }
        else if ((int)id >= 200)
        {
            perkType = PerkType.Ascension;
        }
        else
        {
            perkType = PerkType.Skills;
        }
        // The icon is fetched from Perks.instance here, so that singleton must exist before any
        // Perk is constructed.
        icon = Perks.instance.GetSkillIcon(id);
        RecalculateStats();
    }

    /// <summary>
    /// Each check pairs an id with a feature flag in Main.instance.gameData and returns true at the
    /// first match. ASC_Dreamsand needs both its own flag and hasHome. The last checks hide every
    /// id at or past Last_Active, the range from Bee_Sting up to ASC_AllStats, and Cataclysm,
    /// whatever the flags are.
    /// </summary>
    public bool isHidden
    {
        get
        {
            if (id == SkillId.Essence_Bloom && !Main.instance.gameData.hasEquipmentAndEssence)
            {
                return true;
            }
            // In the FixedSpeed challenge Speedy is hidden even when it is otherwise available.
            if (Game.current.IsDoingChallenge(ChallengeId.FixedSpeed) && id == SkillId.Speedy)
            {
                return true;
            }
            if (!Main.instance.gameData.hasRainDance && id == SkillId.Rain_Dance)
            {
                return true;
            }
            if (!Main.instance.gameData.hasAutolevel && id == SkillId.ASC_AutoLevel)
            {
                return true;
            }
            if (!Main.instance.gameData.hasLeechSkills && (id == SkillId.Life_Leech || id == SkillId.Mana_Leech))
            {
                return true;
            }
            if (!Main.instance.gameData.hasRage && (id == SkillId.Temper_Tamer || id == SkillId.Counting_Sheep))
            {
                return true;
            }
            if (!Main.instance.gameData.hasAlpaca && (id == SkillId.Fluff_Therapy))
            {
                return true;
            }
            if (!Main.instance.gameData.hasSynergySkills && (id == SkillId.Companion_Synergy || id == SkillId.Stronger_Together || id == SkillId.Treasure_Hunter || id == SkillId.Jackpot || id == SkillId.Phantom_Step || id == SkillId.Chill_Aura))
            {
                return true;
            }
            if (!Main.instance.gameData.hasOwl && id == SkillId.Owls_Foresight)
            {
                return true;
            }
            if (!Main.instance.gameData.hasEvergrowth && id == SkillId.ASC_Passive_Levels)
            {
                return true;
            }
            if (!Main.instance.gameData.hasCriticalOverflow && id == SkillId.Critical_Overflow)
            {
                return true;
            }
            if (!Main.instance.gameData.hasKaboomParrot2 && id == SkillId.Critical_Overflow2)
            {
                return true;
            }
            if (!Main.instance.gameData.higherEnhanceRequirements && (id == SkillId.Enhancement_Discounts || id == SkillId.Earlier_Enhancements))
            {
                return true;
            }
            if (!Main.instance.gameData.hasShellCare && id == SkillId.Shell_Care)
            {
                return true;
            }
            if (!Main.instance.gameData.canHoldToClick && id == SkillId.Continuous_Clicks)
            {
                return true;
            }
            if (!Main.instance.gameData.hasManualLootSkill && id == SkillId.Manual_Loot)
            {
                return true;
            }
            if (!Main.instance.gameData.hasButterflies && id == SkillId.Butterflies)
            {
                return true;
            }
            if (!Main.instance.gameData.hasMachoTurtle && id == SkillId.Macho_Turtle)
            {
                return true;
            }
            if (!Main.instance.gameData.hasInfiniteDungeonBosses && id == SkillId.ASC_MoreDungeonBoss)
            {
                return true;
            }
            if (!Main.instance.gameData.hasAscReduceMaxHp && id == SkillId.ASC_ReduceMaxHP)
            {
                return true;
            }
            if (!Main.instance.gameData.hasAutoEquipAscensionSkill && id == SkillId.ASC_AutoEquip)
            {
                return true;
            }
            if (!Main.instance.gameData.hasSentinelLegacy && id == SkillId.ASC_Sentinel)
            {
                return true;
            }
            if ((!Main.instance.gameData.hasAsc_Dreamsand || !Main.instance.gameData.hasHome) && id == SkillId.ASC_Dreamsand)
            {
                return true;
            }
            if (!Main.instance.gameData.hasMaxStatsAndSkills && id == SkillId.ASC_MaxAttributeLevels)
            {
                return true;
            }
            if (!Main.instance.gameData.hasAscStartingCompanions && id == SkillId.ASC_StartingCompanions)
            {
                return true;
            }
            if (!Main.instance.gameData.hasChallenges && id == SkillId.ASC_MaxSkillLevels)
            {
                return true;
            }
            // Id ranges hidden regardless of feature flags; reordering the SkillId enum changes
            // which ids fall inside them.
            if (id >= SkillId.Last_Active || (id >= SkillId.Bee_Sting && id < SkillId.ASC_AllStats))
            {
                return true;
            }
            return id == SkillId.Cataclysm;
        }
    }
    /// <summary>
    /// Numeric enum value, so reordering or inserting SkillId members changes the index used for
    /// saving.
    /// </summary>
    public int saveIndex
    {
        get
        {
            return (int)id;
        }
    }
    /// <summary>
    /// Ascension perks count as passive as well, so RecalculateStats also zeroes their cooldown and
    /// MP cost.
    /// </summary>
    public bool isPassive
    {
        get
        {
            return perkType == PerkType.Passives || perkType == PerkType.Ascension;
        }
    }
    public bool forceShowAutocastButton
    {
        get
        {
            // Returns true only for Bee_Sting, Cannon and Phantom_Step.
            return id == SkillId.Bee_Sting || id == SkillId.Cannon || id == SkillId.Phantom_Step;
        }
    }
    /// <summary>
    /// Added to the cap of passives whose base cap is at least 1000, once per ASC_MaxSkillLevels
    /// level; at level 2 a cap of 1000 becomes 1500.
    /// </summary>
    private const int MaxSkillLevelIncrementPerAscensionAbility = 250;
    public const int PELICAN_POUCH_PERCENT_PER_LEVEL = 10;
    public bool isBuff
    {
        get
        {
            // A perk with zero or negative duration is treated as a one-shot skill rather than a
            // buff.
            return duration > 0;
        }
    }
    public bool isMaxed
    {
        get
        {
            // Compares the bought level, not effectiveLevel, so equipment bonuses never make a
            // perk count as maxed.
            return baseLevel >= maxLevel;
        }
    }
    /// <summary>
    /// The price of the next level, because it uses the cost at the current baseLevel.
    /// </summary>
    public CostData[] cost
    {
        get
        {
            return GetCostAtLevel(baseLevel);
        }
    }

    /// <summary>
    /// Returns a new one-entry array on each call, pairing the cost currency with the amount.
    /// </summary>
    public CostData[] GetCostAtLevel(int lv)
    {
        return new CostData[] { new CostData(itemTypeCost, GetSpCostAtLevel(lv)) };
    }

    public ItemType itemTypeCost
    {
        get
        {
            // Ascension perks are bought with Coral; every other perk type is bought with
            // Skill_Point.
            if (perkType == PerkType.Ascension)
            {
                return ItemType.Coral;
            }
            return ItemType.Skill_Point;
        }
    }
    /// <summary>
    /// Ascension costs are (level + 1) × perkCostMult, except ASC_Sentinel, which costs 1 at level
    /// 0 and 3 × level after that. Other perks cost level/10 + 1 (level/20 + 1 when fast), so level
    /// 25 costs 3. In the SkillCap challenge that value is doubled from level 25 and quadrupled
    /// from 50, so level 25 costs 6 before perkCostMult. A negative level logs an error and returns
    /// 1.
    /// </summary>
    public int GetSpCostAtLevel(int currentLevel)
    {
        if (currentLevel < 0)
        {
            Debug.LogError("Trying to get cost of a negative level skill! " + currentLevel);
            return 1;
        }
        if (perkType == PerkType.Ascension)
        {
            if (id == SkillId.ASC_Sentinel)
            {
                if (currentLevel != 0)
                {
                    return currentLevel * 3;
                }
                return 1;
            }
            return (currentLevel + 1) * perkCostMult;
        }
        int quadBaseCost = 0;
        // Integer division puts levels into bands of 10, or bands of 20 in fast mode, and each
        // band costs one point more.
        if (Game.isFast)
        {
            quadBaseCost = currentLevel / 20 + 1;
        }
        else
        {
            quadBaseCost = currentLevel / 10 + 1;
        }
        // dont multiply after here please
        if (Game.current != null && Game.current.IsDoingChallenge(ChallengeId.SkillCap))
        {
            if (currentLevel >= 50)
            {
                quadBaseCost *= 4;
            }
            else if (currentLevel >= 25)
            {
                quadBaseCost *= 2;
            }
        }
        return quadBaseCost * perkCostMult;
    }

    /// <summary>
    /// Adds up, over every level already bought, how much more the current cost rule charges than
    /// the plain banded cost. Outside the SkillCap challenge the two match and the result is 0.
    /// Example: normal speed, baseLevel 27, multiplier 1, in the challenge: levels 25 and 26 each
    /// cost 6 instead of 3, so it returns 6.
    /// </summary>
    public int GetExtraSpSpentInSkillDuringChallenge()
    {
        int extraSp = 0;
        if (perkType == PerkType.Ascension)
        {
            return 0;
        }
        if (itemTypeCost != ItemType.Skill_Point)
        {
            return 0;
        }

        for (int curLevel = 0; curLevel < baseLevel; curLevel++)
        {
            int spCostAtLevel = GetSpCostAtLevel(curLevel);
            int quadBaseCost = 0;
            if (Game.isFast)
            {
                quadBaseCost = curLevel / 20 + 1;
            }
            else
            {
                quadBaseCost = curLevel / 10 + 1;
            }
            // This repeats the banded formula without the challenge multipliers, so the difference
            // on the next line is only the challenge surcharge.
            int baseCost = quadBaseCost * perkCostMult;
            int extraCost = spCostAtLevel - baseCost;
            if (extraCost > 0)
            {
                extraSp += extraCost;
            }
        }
        return extraSp;
    }
    /// <summary>
    /// Builds a new cost array on each read and returns the amount of its single entry.
    /// </summary>
    public long spCost
    {
        get
        {
            return cost[0].amount;
        }
    }
    public bool canBeAutocast
    {
        get
        {
            // Dash, Resurrect and Bee_Sting can never be autocast.
            return id != SkillId.Dash && id != SkillId.Resurrect && id != SkillId.Bee_Sting;
        }
    }

    /// <summary>
    /// Starts from companion ownership, which only locks when Toolbox exists, then adds the
    /// distance, attribute, ascension and challenge locks. ASC_Corals then replaces all of these
    /// with the hidden-power flag, and developer mode unlocks everything last, so the order of
    /// these steps decides the result.
    /// </summary>
    public bool isLocked
    {
        get
        {
            bool locked = Toolbox.instance != null && !Toolbox.instance.companionManager.CheckIfSkillOwned(id);
            if (isLockedBecauseOfInsufficientDistance)
            {
                locked = true;
            }
            if (Turtle.instance != null && isLockedBecauseOfInsufficientAttribute)
            {
                locked = true;
            }
            if (isLockedBecauseOfInsufficientAscensions)
            {
                locked = true;
            }
            if (isLockedBecauseOfChallengeIncomplete)
            {
                locked = true;
            }
            if (id == SkillId.ASC_Corals)
            {
                locked = !Game.current.hasUnlockedHiddenPower;
            }
            if (Game.current.developerMode)
            {
                locked = false;
            }
            return locked;
        }
    }
    public int ascensionsRequired
    {
        get
        {
            // ASC_Experience needs 1 ascension, ASC_MaxAttributeLevels 2 and ASC_Dreamsand 3;
            // every other id needs none.
            switch (id)
            {
                case SkillId.ASC_MaxAttributeLevels:
                    return 2;
                case SkillId.ASC_Dreamsand:
                    return 3;
                case SkillId.ASC_Experience:
                    return 1;
            }
            return 0;
        }
    }
    public bool isLockedBecauseOfInsufficientDistance
    {
        get
        {
            // requiredDistance defaults to 0, so only ids whose case sets it (Shadow_Seeker at
            // 101, the leech skills at 80) can be locked by distance.
            return !Game.current.developerMode && Game.current.furthestDistance < requiredDistance;
        }
    }
    public bool isLockedBecauseOfInsufficientAttribute
    {
        get
        {
            // Only ids that set requiredAttributeType, such as Shell_Care needing 5 VIT, are
            // checked against the turtle's stats array, which is indexed by the attribute enum
            // value.
            return requiredAttributeType != AttributeType.None && !Game.current.developerMode && Turtle.instance && Turtle.instance.stats[(int)requiredAttributeType] < requiredAttributeAmount;
        }
    }
    public bool isLockedBecauseOfInsufficientAscensions
    {
        get
        {
            return Game.current.ascensions < ascensionsRequired;
        }
    }
    public bool isLockedBecauseOfChallengeIncomplete
    {
        get
        {
            bool incomplete = false;
            // A perk with no linked challenge, or any perk while challenges are not enabled, is
            // never locked by this check.
            if (Main.instance.gameData.hasChallenges && ChallengePerkLinks.TryGetChallengeForPerk(id, out ChallengeId challengeId))
            {
                incomplete = !Game.current.IsChallengeClaimed(challengeId);
            }
            return incomplete;
        }
    }

    /// <summary>
    /// Invoked as the last step of RecalculateLevelUpStats, after every dependent system has been
    /// refreshed.
    /// </summary>
    public Action onPerkLevelUpOrDown;

    /// <summary>
    /// The order matters. SetMaxLevel runs first so effectiveLevel is valid, then the shared
    /// defaults are set, then the id's case, then text formatting, and only then the cooldown
    /// multiplier and the cost table. Because the multiplier comes after the text, the text shows
    /// the base cooldown.
    /// </summary>
    public void RecalculateStats()
    {
        const int xconst = 1000;
        SetMaxLevel(xconst); // set maxLevel here.
        if (Perks.instance == null)
        {
            Debug.LogError("Perk.cs: Perks.instance null, will not add passivePerksLevelOffset correctly!");
        }
        // Default of 3 per effective level (10 in jam mode); many cases overwrite it. Example:
        // level 4 gives 12.
        power = effectiveLevel * 3;
        if (Game.isJam)
        {
            power = effectiveLevel * 10;
        }
        // Both formulas are built from baseLevel. For example, baseLevel 1 gives 10 and baseLevel
        // 5 gives round(10 × 1.2^4) = 21; above 20 the cost grows by a power instead, so baseLevel
        // 30 gives about 592.
        if (effectiveLevel <= 20)
        {
            mpCost = Math.Round(10f * Mathf.Pow(1.2f, baseLevel - 1));
        }
        else
        {
            mpCost = Math.Round(10f * Mathf.Pow(baseLevel, 1.2f));
        }

        // Passives, ascension perks included, cost no MP and have no cooldown. Phantom_Step keeps
        // its MP cost and scales it later in its case.
        if (isPassive && id != SkillId.Phantom_Step)
        {
            cooldown = 0f;
            mpCost = 0;
        }
        // Cleared so that ids whose case sets no text start from empty strings instead of keeping
        // text from an earlier recalculation.
        effectString = (effectString2 = "");

        if (perkType == PerkType.Ascension)
        {
            // Cap for every ascension perk; a case that calls SetMaxLevel or sets maxLevel
            // afterwards overrides it, as ASC_Gold does with 1001.
            maxLevel = (Main.instance.gameData.higherAscensionSkillCap ? 10000 : 100);
        }

        // Only the leech cases assign this, for their total-value lambda.
        string stat;
        switch (id)
        {
            case SkillId.Power:
                effectString = "Damage +{power}%";
                // 5 per level, so level 10 gives +50%.
                power = effectiveLevel * 5;
                break;
            case SkillId.Endurance:
                effectString = "HP +{power}%";
                power = effectiveLevel * 5;
                break;
            case SkillId.Platypurse:
                effectString = "Gold gain +{power}%";
                break;
            case SkillId.Speedy:
                SetMaxLevel(999);
                effectString = "Movement speed +{power}%";
                // ScalePower2 takes the smaller of 5 per level and a square-root curve that
                // reaches 1000 at the cap. Level 10 gives 50, while level 100 gives 1000 ×
                // sqrt(100/999), about 316.
                ScalePower2(effectiveLevel, boostPerLevel: 5f, maxBoost: 1000, _maxLevel: 999);
                break;
            case SkillId.Jack_Of_All_Trades:
                effectString = "All stats +{power}";
                power = effectiveLevel;
                // In fast mode the gain per level falls in bands: 3 per level up to 50, 2 per
                // level up to 100, then 1. Level 60 gives 170 and level 120 gives 270.
                if (Game.isFast)
                {
                    power *= 3;
                    if (effectiveLevel > 50)
                    {
                        power = 50 * 3 + (effectiveLevel - 50) * 2;
                    }
                    if (effectiveLevel > 100)
                    {
                        power = 250 + (effectiveLevel - 100);
                    }
                }
                isDegradable = Game.current == null || !Game.current.IsDoingChallenge(ChallengeId.Equipless);
                isDegradable = false;
                break;
            case SkillId.Goldfish_Discounts:
                // power is the fixed percent taken off per level, and the total discount is held
                // in costFraction, which compounds it.
                SetMaxLevel((Main.instance.gameData.higherBeeStingCap) ? 1000 : 500);
                desc = "Permanently reduce stat gold costs by {power}% multiplicatively per level.";
                power = 3;
                costFraction = Math.Pow(1f - power / 100f, effectiveLevel);
                effectString = string.Format("Attribute costs -{0}% gold", power);
                isDegradable = false;
                break;
            case SkillId.Enlightened:
                SetMaxLevel(600);
                power = 5;
                costFraction = Math.Pow(1f - power / 100f, effectiveLevel);
                // GP bonus: 2 + ceil(L/10) up to level 100 (level 25 gives 5), then 12 +
                // ceil((L-100)/20), so level 150 gives 15.
                power2 = 2 + Mathf.CeilToInt((float)effectiveLevel / 10);

                if (effectiveLevel > 100)
                {
                    power2 = 12 + Mathf.CeilToInt((float)(effectiveLevel - 100) / 20);
                }
                power3 = 10;
                effectString = string.Format("EXP to level up -{0}%. Every {1} levels, +{2} GP", power, power3, power2);
                isDegradable = false;


                break;
            case SkillId.Enhancement_Discounts:
                SetMaxLevel((Main.instance.gameData.higherBeeStingCap) ? 1000 : 500);
                desc = "Reduce enhancement gold costs by {power}% multiplicatively per level.";
                power = 3;
                costFraction = Math.Pow(1f - power / 100f, effectiveLevel);
                effectString = string.Format("Attribute enhancement costs -{0}% gold", power2);
                isDegradable = false;
                break;
            case SkillId.Earlier_Enhancements:
                SetMaxLevel(500);
                power = effectiveLevel * 3;
                isDegradable = false;
                break;
            case SkillId.Bee_Sting:
                SetMaxLevel((Main.instance.gameData.higherBeeStingCap) ? 1000 : 500);
                desc = "{companionName} parties hard, and stings harder. Each sting weakens the enemy, decreasing enemy damage by {power}% multiplicatively per level.";
                descriptionSuffix = "<link=BeeTooltip><sprite name=InfoIcon></link>";
                // The displayed rate falls as the level rises: 5 up to level 50, 3 up to 500, then
                // 1.
                power = effectiveLevel <= 50 ? 5 : effectiveLevel <= 500 ? 3 : 1;

                // The three factors multiply together. For example, at level 60 this gives 0.95^50
                // × 0.97^10, about 0.057 of enemy damage left.
                double beescal1 = Math.Pow(1 - 5 / 100f, Math.Min(effectiveLevel, 50));       // 5% per level for first 50
                double beescal2 = Math.Pow(1 - 3 / 100f, Math.Max(0, Math.Min(effectiveLevel - 50, 450)));  // 3% per level for levels 51–500
                double beescal3 = Math.Pow(1 - 1 / 100f, Math.Max(0, effectiveLevel - 500));   // 1% per level for levels 501+

                costFraction = (beescal1 * beescal2 * beescal3);

                effectString = "Enemy damage -{power}%, Stings: {level}";
                // MP cost replaces the general formula: 1 per level, plus 1 more for each level
                // above 100, so baseLevel 150 costs 200.
                mpCost = baseLevel;
                if (baseLevel > 100)
                {
                    mpCost += baseLevel - 100;
                }
                break;
            case SkillId.Chill_Aura:
                SetMaxLevel(60);
                power = effectiveLevel;
                break;
            case SkillId.Shadow_Seeker:
                {
                    SetMaxLevel(999);
                    power = effectiveLevel * 10;
                    ScalePower2(effectiveLevel, boostPerLevel: 5f, maxBoost: 2000, _maxLevel: 999);
                    // The duration stat climbs 1 per level to 30 at level 30, then jumps to 30 +
                    // 0.1L with a cap of 60. Level 31 gives 33.1 and the cap is reached at level
                    // 300.
                    power3 = Mathf.Min(effectiveLevel, 30);
                    if (effectiveLevel > 30)
                    {
                        power3 = Mathf.Min(30 + (effectiveLevel * 0.1f), 60);
                    }
                    requiredDistance = 101;
                    isDegradable = false;
                }
                break;
            case SkillId.Companion_Synergy:
            case SkillId.Stronger_Together:
            case SkillId.Fluff_Therapy:
                {
                    SetMaxLevel(200);
                    // power caps how many companions count (3 + L/10 with integer division, at
                    // most 30), and power2 is the percent per companion. Level 20 with 4 saved
                    // companions gives 1 + 0.2 × min(5, 4) = x1.8.
                    power = Mathf.Min(3 + effectiveLevel / 10, 30);
                    power2 = effectiveLevel;
                    float final = 1 + power2 / 100 * Mathf.Min(power, Game.current.companionSaveDatas.Count);
                    if (id == SkillId.Companion_Synergy)
                    {
                        effectString2 = $" <color=yellow>({$"x{final:0.##} <sprite name=Damage>"})</color>";
                    }
                    else if (id == SkillId.Stronger_Together)
                    {
                        effectString2 = $" <color=yellow>({$"x{final:0.##} <sprite name=Health>"})</color>";
                    }
                    else if (id == SkillId.Fluff_Therapy)
                    {
                        effectString2 = $" <color=yellow>({$"x{final:0.##} <sprite name=HP_Regen>"})</color>";

                    }
                }
                break;
            case SkillId.Treasure_Hunter:
                SetMaxLevel(200);
                {
                    int lv1 = Mathf.Min(effectiveLevel, 20), lv2 = Mathf.Max(effectiveLevel - 20, 0);
                    // The first 20 levels give 0.25 each and the later ones 0.10, so level 50
                    // gives 5 + 3 = 8. power is 30 + L, capped at 50.
                    power2 = lv1 * 0.25f + lv2 * 0.10f;
                    power = 30 + effectiveLevel;
                    if (power > 50)
                    {
                        power = 50;
                    }
                    if (power2 > 100)
                    {
                        power2 = 100;
                    }
                }
                break;
            case SkillId.Jackpot:
                SetMaxLevel(200);
                int temp;

                power = 5;
                power2 = 0.5f * effectiveLevel;
                if (power2 > 100)
                {
                    power2 = 100;
                }
                // The cap is 200, so effectiveLevel only gets past it through equipment or the
                // passive offset; then a static suffix built from localized effect 19 shows the
                // extra value.
                if (effectiveLevel > 200)
                {
                    power3 = (effectiveLevel - 200) * 0.2f;
                    temp = 6;
                    staticSuffix = "\n" + Smart.Format(LoadPerkStrings.GetEffect(19), new SkillSmartData()
                    {
                        power = "<color=green>" + temp + "</color>",
                        power2 = "<color=green>" + power3 + "</color>"
                    });
                }
                break;
            case SkillId.Essence_Bloom:
                SetMaxLevel(1000);
                effectString = "Essence gain +{power}%";
                // Inside ScalePower2 the cap can be raised by ASC_MaxSkillLevels, and the
                // square-root curve uses that raised cap. At level 100 it gives min(1500, 1200 ×
                // sqrt(0.1)), about 380.
                if (effectiveLevel > 1000)
                {
                    power2 = 1500 + (effectiveLevel - 1000) * 0.2f;

                }
                else
                {
                    ScalePower2(effectiveLevel, boostPerLevel: 15f, maxBoost: 1200, _maxLevel: 1000);
                }
                if (effectiveLevel <= 500)
                {
                    // One percent per 5 levels up to 100 at level 500, then one per 10 levels, so
                    // level 700 gives 120.
                    power = Mathf.CeilToInt(effectiveLevel / 5f);
                }
                else
                {
                    power = Mathf.CeilToInt(100) + Mathf.CeilToInt((effectiveLevel - 500) / 10f);
                }
                break;
            case SkillId.Cannon:
                // Cannon never calls SetMaxLevel in its case, so it keeps the default cap of 1000
                // from the start of RecalculateStats.
                power = Mathf.Min(30 + effectiveLevel, 100);
                power2 = 30 + ((Game.isJam) ? 5 : 3) * effectiveLevel;
                // When cannons can crit, the damage curve flattens after level 10: level 20 gives
                // 60 + 20 = 80 instead of 90.
                if (GameData.CannonsCanCrit)
                {
                    power2 = 30 + 3 * effectiveLevel;
                    if (effectiveLevel > 10)
                    {
                        power2 = 60 + 2 * (effectiveLevel - 10);
                    }
                }
                // Replaces the general MP formula with 3 per effective level.
                mpCost = effectiveLevel * 3;
                effectString = "Every attack has {power}% chance to shoot an additional attack at {power2}% damage";
                break;
            case SkillId.Jetpack:
                SetMaxLevel(999);
                // Percent of the furthest distance covered, capped at 40 (reached at level 125).
                power3 = 15f + effectiveLevel * (0.2f);
                if (power3 > 40)
                {
                    power3 = 40;
                }

                // Speed multiplier: level 1 gives 2, level 10 gives 2.9, and from level 11 it
                // grows by 0.02 per level starting at 3.
                if (effectiveLevel <= 10)
                {
                    power2 = 2f + (effectiveLevel - 1) * (0.1f);
                }
                else
                {
                    power2 = 3f + (effectiveLevel - 11) * (0.02f);
                }
                effectString = "At the start of each run, fly at {power2}x speed through the first {power}% of your furthest distance this rebirth, instantly defeating any enemies encountered.";
                // The lambda captures this perk and reads furthestDistance when the text is shown,
                // so the metres shown track the current run, not the value at recalculation.
                realtimeSuffixGetter = () =>
                {
                    float fraction = power3 / 100f;
                    float my = Game.current.furthestDistance * fraction;
                    return $"<color=yellow>{string.Format(LoadMessageStrings.GetKey("Jetpack distance: {0}m"), $"<color=green>{Game.ConvertToString(my)}</color>")}</color>";
                };
                break;
            case SkillId.Hibernator:
                SetMaxLevel(100);
                // Level 5 allows 13 hours.
                power = 8 + effectiveLevel;
                effectString = "Maximum offline progress: {power}h";
                break;
            case SkillId.The_Dark_Awakens:
                power2 = effectiveLevel;
                // Scales 100 per level by Ascension.MaxDarknessMult and rounds to an integer.
                power = Mathf.RoundToInt(effectiveLevel * 100 * Ascension.MaxDarknessMult);
                effectString = "Darkness gain +{power2}%, Max Darkness +{power}";
                break;
            case SkillId.Pelican_Pouch:
                SetMaxLevel(1000);
                // 10% per level up to 5000 at level 500, then only 1 more per level, so level 600
                // gives 5100.
                if (effectiveLevel > 500)
                {
                    power = 5000 + (effectiveLevel - 500);
                }
                else
                {
                    power = effectiveLevel * 10;
                }
                effectString = "Fishing Points +{power}%";
                break;
            case SkillId.Seahorse_Elixir:
                SetMaxLevel(500);
                // Level 50 gives 100; above level 100 it becomes 100 + L, so level 200 gives 300.
                power = effectiveLevel * 2;
                if (effectiveLevel > 100)
                {
                    power = 100 + effectiveLevel;
                }
                power2 = effectiveLevel;
                effectString = "Potion duration +{power}%, chance of better potions +{power2}%.";

                // The clamp after the template is set still shows in the text, because values are
                // substituted only later through SkillSmartData.
                if (power2 > 100)
                {
                    power2 = 100;
                }
                break;
            case SkillId.Phantom_Step:
                SetMaxLevel(175);
                // 0.5 per level up to 5 at level 10, then 0.2 per level capped at 70, which is
                // only reached at level 335 through boosts past the cap of 175.
                power2 = effectiveLevel * 0.5f;
                if (effectiveLevel > 10)
                {
                    power2 = Mathf.Min(5f + (effectiveLevel - 10) * 0.2f, 70);
                }
                // Phantom_Step keeps the general MP cost, which the passive branch skipped, but
                // pays only 20% of it.
                mpCost = Math.Round(mpCost * 0.2f);
                isMpCostStringSuffixedInsteadOfPrefixed = true;
                break;
            case SkillId.Critical_Overflow:
                SetMaxLevel(500);
                // Level 100 gives 5.5 and power3 is three times that, 16.5.
                power2 = 1.5f + 0.04f * effectiveLevel;
                power3 = power2 * 3f;
                break;
            case SkillId.Critical_Overflow2:
                SetMaxLevel(500);
                power2 = 1.5f + 0.04f * effectiveLevel;
                power3 = power2 * 3f;
                break;
            case SkillId.Life_Leech:
            case SkillId.Mana_Leech:
                SetMaxLevel(100);
                effectString = "Every attack has {power2}% chance to recover {power} + {power3}% of max HP";
                // The proc chance is 20% plus 0.1 per level.
                power2 = Mathf.Min(20f + 0.1f * effectiveLevel);
                cooldown = 2f;
                requiredDistance = 80f;

                power = 20 * effectiveLevel;
                if (id == SkillId.Life_Leech)
                {
                    float growth;
                    growth = 1.2f;
                    // Integer division steps the growth every 10 levels: level 25 gives
                    // round(1.2^2 × 500) = 720 HP.
                    power = Mathf.RoundToInt(Mathf.Pow(growth, effectiveLevel / 10) * power);
                }
                // Extra healing as a percent of max HP, 0.05 per level.
                power3 = 0.05f * effectiveLevel; // 10 * 0.05f = 0.5f
                stat = "HP";
                if (id == SkillId.Mana_Leech)
                {
                    // For mana the flat amount drops back to L, and the percent uses (L + 1)/2
                    // with integer division, so level 10 gives 0.25%.
                    power /= 20;
                    power3 = 0.05f * ((effectiveLevel + 1) / 2); // 10 * 0.05f = 0.5f
                    stat = "MP";
                    cooldown = 2f;
                }
                // In the OneLife challenge only the percent part is scaled by the tier's healing
                // multiplier.
                if (Game.current != null && Game.current.IsDoingChallenge(ChallengeId.OneLife))
                {
                    power3 *= Challenge.OneLife_HEALING_MULT(Game.current.activeChallenge.tier);
                }
                realtimeSuffixGetter = () =>
                {
                    // Reads the turtle's current max HP or MP each time the text is rendered, so
                    // Turtle.instance must exist when the description is shown.
                    double total = power + power3 / 100f * Turtle.instance.hpBar.maxValue;
                    if (id == SkillId.Mana_Leech)
                    {
                        total = power + power3 / 100f * Turtle.instance.mpBar.maxValue;
                    }

                    return $"<color=green>({LoadGeneralStrings.GetKey("Total")}: {Game.ConvertToString(total, false)} {stat})</color>";
                };
                break;
            case SkillId.Temper_Tamer:
                SetMaxLevel(500);
                // 0.5 per level from 20 up to 35 at level 30, then 0.3 per level, so level 40
                // gives 38.
                if (effectiveLevel > 30)
                {
                    power2 = 35f + (effectiveLevel - 30) * 0.3f;
                }
                else
                {
                    power2 = 20 + effectiveLevel * 0.5f;
                }
                power = 10;
                break;
            case SkillId.Continuous_Clicks:
                SetMaxLevel(11);
                // Level 11, the cap, gives 10.
                power2 = 5f + (effectiveLevel - 1) * 0.5f;
                break;
            case SkillId.Manual_Loot:
                SetMaxLevel(240);
                power2 = 1.06f + effectiveLevel * 0.04f;
                // Level 0 gives a neutral 1. The rate drops from 0.04 to 0.01 per level after 25:
                // level 25 gives 2.06 and level 26 gives 2.07.
                if (effectiveLevel == 0)
                {
                    power2 = 1f;
                }
                if (effectiveLevel > 25)
                {
                    power2 = 2.06f + (effectiveLevel - 25) * 0.01f;
                }
                break;
            case SkillId.Butterflies:
                SetMaxLevel(200);
                desc = "Enemies have a chance to drop {itemNameAndSprite}.";
                effectString = "Drop rate: {power2}%, amount: {power}, boss amount: {power3}";
                power2 = 1f + effectiveLevel * 0.01f;
                power = Mathf.CeilToInt((float)effectiveLevel / 20);
                power3 = Mathf.CeilToInt(effectiveLevel / 13.333333f);
                // (L-1)/2 is integer division, so the cooldown falls by 0.01 every two levels:
                // level 101 gives 3.5, and the floor of 3 is reached around level 201.
                cooldown = 4f - (effectiveLevel - 1) / 2 * 0.01f;
                if (cooldown < 3f)
                {
                    cooldown = 3f;
                }
                break;
            case SkillId.Chameleon:
                SetMaxLevel(1000);
                // Ten times the general MP formula. power steps to 2 at level 300, power2 gives
                // 120 at level 500, and the cooldown floor of 60 is reached at level 600.
                mpCost *= 10;
                power = 1;
                if (effectiveLevel >= 300)
                {
                    power = 2;
                }
                power2 = 20f + 0.2f * effectiveLevel;
                if (effectiveLevel > 500)
                {
                    power2 = 120 + 0.05f * (effectiveLevel - 500);
                }
                cooldown = Mathf.Max(120f - (effectiveLevel * 0.1f), 60f);
                break;
            case SkillId.Counting_Sheep:
                SetMaxLevel(200);
                desc = "{companionName} lets out a loud baa whenever it sees a boss. The sound is strangely hypnotic, making the boss doze off mid-battle, pausing its rage and attacks.";
                effectString = "Put a boss to sleep for {power2} seconds.";
                // Sleep seconds, capped at 3.5 from level 150; the cooldown is 30 s at level 200.
                power2 = 0.5f + 0.02f * effectiveLevel;
                if (power2 > 3.5f)
                {
                    power2 = 3.5f;
                }

                cooldown = 50 - effectiveLevel * 0.1f;
                break;
            case SkillId.Chomp:
                desc = "Use MP to deal a huge amount of damage.";
                effectString = "Chomp once at {power}% damage.";
                // Damage percent, later divided by 100 in Cast: level 20 in normal mode gives
                // 260%, a 2.6x attack.
                if (Game.isFast)
                {
                    power = 200 + 40 * effectiveLevel;
                }
                else
                {
                    power = 160 + 5 * effectiveLevel;
                }
                // Cooldown falls 0.4 per level to 4 s at level 21, then 0.04 per level to a floor
                // of 3 s at level 46.
                if (effectiveLevel <= (21))
                {
                    cooldown = Mathf.Max(12 - (effectiveLevel - 1) * 0.4f, 4);
                }
                else
                {
                    cooldown = Mathf.Max(4 - (effectiveLevel - 21) * 0.04f, 3);
                }
                requiresEnemyToCast = true;
                break;
            case SkillId.Heal:
                SetMaxLevel(400);
                effectString = "Heal for {power2}% of your average damage.";
                // Level 20 gives 10 s. After that it falls only 0.01 per level, with a floor of 6
                // s.
                cooldown = 12 - 0.1f * effectiveLevel;
                if (effectiveLevel > 20)
                {
                    cooldown = 10 - (effectiveLevel - 20) * 0.01f;
                }
                if (cooldown < 6)
                {
                    cooldown = 6;
                }
                // Percent of max HP healed; TryToCast also uses it to skip healing when less than
                // this much HP is missing.
                power2 = 5f + effectiveLevel * 0.05f;
                if (Game.current != null && Game.current.IsDoingChallenge(ChallengeId.OneLife))
                {
                    power2 *= Challenge.OneLife_HEALING_MULT(Game.current.activeChallenge.tier);
                }
                break;
            case SkillId.Dolphin_Blessing:
                desc = "Increase HP and MP Regen.";
                // SetDuration and SetCooldown use baseLevel, not effectiveLevel. At level 0, power
                // keeps the default of 3 × effectiveLevel, which is 0.
                SetDuration();
                SetCooldown();
                if (effectiveLevel > 0)
                {
                    power = Game.isJam ? effectiveLevel * 8 : 10 + effectiveLevel * 3;
                }
                effectString = "HP and MP regen +{power}%";
                break;
            case SkillId.Epiphany:
                SetMaxLevel(1000);
                mpCost *= 10f;
                power = 150 + 10 * effectiveLevel;
                // Above level 300 this goes negative and is clamped to 0 after the switch.
                // Duration reaches its 180 s cap at level 300.
                cooldown = 300 - effectiveLevel;
                duration = 30 + (effectiveLevel) * 0.5f;
                if (duration > 180)
                {
                    duration = 180;
                }
                break;
            case SkillId.Shell_Care:
                SetMaxLevel(20);
                desc = "Increases HP Regen slightly. It is rumoured that the most powerful dolphins can increase health and mana regeneration.";
                power = 5 * effectiveLevel;
                // Feeds isLockedBecauseOfInsufficientAttribute: the skill stays locked until the
                // turtle has 5 VIT.
                requiredAttributeType = AttributeType.VIT;
                requiredAttributeAmount = 5;
                effectString = "HP regen +{power}%";
                break;
            case SkillId.Experienced:
                SetMaxLevel(1000);
                // 0.05 per level from a base of 2.
                power2 = 2f + 0.05f * effectiveLevel;
                break;
            case SkillId.Predator:
                SetMaxLevel(1000);
                power = effectiveLevel * 6;
                // Capped at 20, reached at level 196.
                power2 = 0.4f + 0.1f * effectiveLevel;
                if (power2 > 20)
                {
                    power2 = 20;
                }
                break;
            case SkillId.Macho_Turtle:
                SetMaxLevel(540);
                // Level 0 gives a neutral 1; level 10 gives 1.7.
                power2 = effectiveLevel == 0 ? 1 : 1.2f + 0.05f * effectiveLevel;
                break;
            case SkillId.Crocodile_Endurance:
                SetDuration();
                SetCooldown();
                if (effectiveLevel > 0)
                {
                    power = Game.isJam ? effectiveLevel * 10 : 10 + effectiveLevel * 3;
                }
                // Doubles the general MP formula after the passive-type zeroing, so this buff pays
                // twice the base cost.
                mpCost *= 2;
                effectString = "Health +{power}%";
                break;
            case SkillId.Unicorn_Power:
                desc = "Increase health for a short duration.";
                SetDuration();
                SetCooldown();
                if (effectiveLevel > 0)
                {
                    power = Game.isJam ? effectiveLevel * 10 : 10 + effectiveLevel * 3;
                }
                mpCost *= 2;
                effectString = "Damage +{power}%";
                break;
            case SkillId.Horn_Of_The_Abyss:
                desc = "Increase critical rate and critical damage for a short duration.";
                SetDuration();
                SetCooldown();
                effectString = "Crit rate +{power2}%, Crit damage +{power}%";
                if (effectiveLevel > 0)
                {
                    // Three bands that meet at their edges: level 97 gives 50, and level 1000
                    // gives 50 + 903 × 0.16, about 194.5, where the top band starts.
                    if (effectiveLevel > 1000)
                    {
                        power2 = 194.5f + (effectiveLevel - 1000) * 0.1f;
                    }
                    else if (effectiveLevel > 97)
                    {
                        power2 = 50f + (effectiveLevel - 97) * 0.16f;
                    }
                    else
                    {
                        power2 = 1.5f + effectiveLevel * 0.5f;
                    }
                    power = effectiveLevel * 4;
                }
                break;
            case SkillId.Tough_Skin:
                SetMaxLevel(90);
                desc = "Reduce damage taken from attacks.";
                SetDuration();
                SetCooldown();
                // MP cost is at least 10 × L^1.5, so level 16 costs at least 640.
                int scaledMpCost = Mathf.RoundToInt(10 * Mathf.Pow(effectiveLevel, 1.5f));
                if (scaledMpCost > mpCost)
                {
                    mpCost = scaledMpCost;
                }
                effectString = "Defense +{power}, Damage reduction +{power2}%";
                if (effectiveLevel <= 10)
                {
                    power = effectiveLevel * 10;
                }
                else
                {
                    // Defense rises linearly to 100 at level 10, then grows by 18% per level, so
                    // level 20 gives about 523.
                    power = Mathf.RoundToInt(100f * Mathf.Pow(1.18f, effectiveLevel - 10));
                }
                {
                    float targetFinalPct = 80f; // gives back 80%
                    float shapeK = 0.7f;
                    float raw = effectiveLevel * 4;
                    // Reduction is the smaller of 4 per level and a shaped curve that reaches 80%
                    // at the cap of 90. Level 2 gives 8, while level 10 gives about 29 instead of
                    // 40.
                    float byTarget = TotalReductionPctShaped(effectiveLevel, maxLevel, targetFinalPct, k: shapeK);
                    power2 = Mathf.Min(raw, byTarget);
                }
                break;
            case SkillId.Blinding_Fury:
                desc = "Attack with huge damage and reduces the enemy's defense. Only used on bosses.";
                effectString = "Inflict {power}% damage, defense -{power2}%";
                power = 320 + 10 * effectiveLevel;
                // Defense cut capped at 90%, reached at level 70; Cast multiplies the enemy's
                // defense and damage reduction by (100 - power2)/100.
                power2 = Mathf.Min(20 + effectiveLevel, 90);
                if (effectiveLevel <= 61)
                {
                    // The cooldown reaches 12 s at level 61, then drops 0.02 per level to a floor
                    // of 8 s.
                    cooldown = Mathf.Max(24 - (effectiveLevel - 1) * 0.2f, 12);
                }
                else
                {
                    cooldown = Mathf.Max(12 - (effectiveLevel - 61) * 0.02f, 8);
                }
                mpCost *= 5f;
                requiresEnemyToCast = true;
                break;
            case SkillId.Cataclysm:
                desc = "Stun the enemy for a short duration and increases damage it receives while stunned.";
                // Only the template is set here; power keeps the default of 3 per level, and
                // isHidden always hides this id.
                effectString = "Stun duration: {power}s, target receives {power2}% more damage.";
                break;
            case SkillId.Dash:
                {
                    SetMaxLevel(120);
                    desc = "Use MP to dash forward after killing an enemy.";
                    desc = "Instantly move forward after every kill, up until {power}% of max distance.";
                    effectString = "Dash {power2} distance per kill, up until {power}% of max distance.";
                    // Percent of max distance, from 75 up to 85, which is reached at level 50.
                    power = Mathf.Min(75 + effectiveLevel / 5, 85);
                    mpCost = 3 * baseLevel;

                    cooldown = 1f;
                    // Each threshold from 20 to 60 adds one MP per level above it. For example,
                    // baseLevel 45 costs 135 + 25 + 15 + 5 = 180.
                    for (int i = 20; i <= 60; i += 10)
                    {
                        mpCost += Mathf.Max(0, baseLevel - i);
                    }

                    // power: f(L) = a + (b - a) * ((L - 1)/(maxLevel - 1))^g
                    float a = 0.4f;
                    float b = 12f;
                    float scale = (effectiveLevel - 1f) / (maxLevel - 1f);
                    float g = 0.6f;
                    // Distance per kill on the power curve. It gives 12 at the cap of 120, and
                    // level 21 gives about 4.4, just above the linear formula's 4.2 at level 20.
                    power2 = a + (b - a) * Mathf.Pow(scale, g);
                    if (effectiveLevel <= 20)
                    {
                        power2 = 0.2f + 0.2f * effectiveLevel;
                    }

                    realtimeSuffixGetter = () =>
                    {
                        // Reads furthestDistance when the text is shown, so the metre figure
                        // follows the current run.
                        float fraction = power / 100f;
                        float myDistance = Game.current.furthestDistance * fraction;
                        return $"<color=green>({string.Format("{0}m", Game.ConvertToString(myDistance))})</color>";
                    };
                    break;
                }
            case SkillId.Resurrect:
                {
                    SetMaxLevel(151);
                    desc = "Upon death, you are revived after a short duration and your maximum HP is permanently increased for the remainder of the run.";
                    effectString = "Revives per run: {power}, revive duration: {power3}s. Each revive increases max HP by x{power2}.";

                    // One more revive every 30 levels, capped at 4: level 31 gives 2 and level 91
                    // gives 4.
                    power = effectiveLevel <= 0 ? 0 : Mathf.Min(1 + (effectiveLevel - 1) / 30, 4);
                    mpCost = (Mathf.RoundToInt(500 * Mathf.Pow(1.05f, effectiveLevel - 1)));

                    power2 = 1.5f + 0.01f * (effectiveLevel - 1);
                    if (power2 > 3)
                    {
                        power2 = 3;
                    }

                    if (effectiveLevel <= 10)
                    {
                        // Revive time drops 1 s per level to 11 s at level 10, then 0.1 s per
                        // level with a floor of 1 s.
                        power3 = 21 - effectiveLevel;
                    }
                    else if (effectiveLevel >= 11)
                    {
                        power3 = Mathf.Max(11 - (effectiveLevel - 10) * 0.1f, 1);
                    }

                    // Cooldown falls 5 s per level to its floor of 5 s at level 60.
                    cooldown = Mathf.Max(5, 300 - (effectiveLevel - 1) * 5);
                    break;
                }
            case SkillId.Rain_Dance:
                desc = "Induce heavy rain, causing enemies to spawn instantly. Your attack speed is also greatly increased.";
                effectString = "Spawn speed +{power}%, Attack speed +{power2}";
                power = Mathf.Min(500 + effectiveLevel, 999);
                // Attack speed caps at 600 at level 1250; duration caps at 15 s at level 200; the
                // cooldown reaches its 30 s floor at level 750.
                power2 = 100f + 0.4f * effectiveLevel;
                if (power2 > 600)
                {
                    power2 = 600;
                }

                duration = 5f + 0.05f * effectiveLevel;
                if (duration > 15)
                {
                    duration = 15;
                }

                mpCost = 300f * Mathf.Pow(1.04f, effectiveLevel - 1);
                cooldown = Mathf.Max(180 - effectiveLevel * 0.2f, 30);
                break;
            case SkillId.Owls_Foresight:
                SetMaxLevel(1000);
                power2 = effectiveLevel * 0.1f;
                isDegradable = false;
                break;
            case SkillId.ASC_Gold:
            case SkillId.ASC_Damage:
            case SkillId.ASC_Health:
            case SkillId.ASC_Experience:
                SetMaxLevel(1001);
                // L² + 9L: level 3 gives 36, and level 0 gives a neutral 1.
                power = ((effectiveLevel == 0) ? 1 : (effectiveLevel * effectiveLevel + 9 * effectiveLevel));
                break;
            case SkillId.ASC_AutoLevel:
                power = ((effectiveLevel == 0) ? 0 : effectiveLevel);
                break;
            case SkillId.ASC_AllStats:
                power = ((effectiveLevel == 0) ? 0 : (effectiveLevel * 5));
                break;
            case SkillId.ASC_HpRegen:
                SetMaxLevel(1001);
                // 80% of the same curve, rounded: level 3 gives round(28.8) = 29.
                power = ((effectiveLevel == 0) ? 1 : Mathf.RoundToInt((effectiveLevel * effectiveLevel + 9 * effectiveLevel) * 0.8f));
                break;
            case SkillId.ASC_Darkness:
                power = ((effectiveLevel == 0) ? 1 : (effectiveLevel * 2 + 1));
                power2 = ((effectiveLevel == 0) ? 1f : (1f + effectiveLevel * 0.5f));
                break;
            case SkillId.ASC_MoreDungeonBoss:
                power = ((effectiveLevel == 0) ? 0 : (effectiveLevel * 4));
                power2 = ((effectiveLevel == 0) ? 0f : (effectiveLevel * 0.2f));
                if (power2 > 20f)
                {
                    power2 = 20f;
                }
                break;
            case SkillId.ASC_Mana:
                power = ((effectiveLevel == 0) ? 1 : (1 + effectiveLevel * 2));
                power2 = ((effectiveLevel == 0) ? 1 : (1 + effectiveLevel));
                break;
            case SkillId.ASC_Essence:
                // Levels 0 to 12 come from the table. The default branch handles 13 to 22 at 0.2
                // per level (level 22 gives 10), then 0.1 per level from 23.
                switch (effectiveLevel)
                {
                    case 0:
                        power2 = 1f;
                        break;
                    case 1:
                        power2 = 2f;
                        break;
                    case 2:
                        power2 = 3f;
                        break;
                    case 3:
                        power2 = 3.6f;
                        break;
                    case 4:
                        power2 = 4.2f;
                        break;
                    case 5:
                        power2 = 4.8f;
                        break;
                    case 6:
                        power2 = 5.4f;
                        break;
                    case 7:
                        power2 = 6f;
                        break;
                    case 8:
                        power2 = 6.4f;
                        break;
                    case 9:
                        power2 = 6.8f;
                        break;
                    case 10:
                        power2 = 7.2f;
                        break;
                    case 11:
                        power2 = 7.6f;
                        break;
                    case 12:
                        power2 = 8f;
                        break;
                    default:
                        if (effectiveLevel >= 23)
                        {

                            power2 = 10f + (effectiveLevel - 22) * 0.1f;
                        }
                        else if (effectiveLevel >= 13)
                        {
                            power2 = 8f + (effectiveLevel - 12) * 0.2f;
                        }
                        break;
                }
                power = ((effectiveLevel == 0) ? 0 : (25 + 25 * (effectiveLevel)));
                // Shard multiplier, capped at 3 from level 37.
                power3 = ((effectiveLevel == 0) ? 1f : (1.2f + (effectiveLevel - 1) * 0.05f));
                if (power3 > 3f)
                {
                    power3 = 3f;
                }
                // The {power3} placeholder in this suffix is filled by the later Smart.Format,
                // because effectString2 is appended to the localized effect before formatting.
                effectString2 = ", " + Item.GetSprite(ItemType.Shard) + "<color=green>x{power3}</color>";

                break;
            case SkillId.ASC_SP:
                power = effectiveLevel * 100;
                power2 = effectiveLevel * 10;
                if (effectiveLevel == 0)
                {
                    power2 = power = 0;
                }
                break;
            case SkillId.ASC_Potion:
                SetMaxLevel(25);
                // The multiplier formula depends on whether potions stack multiplicatively.
                if (Potions.isMultiplicative)
                {
                    power2 = effectiveLevel == 0 ? 1 : 1f + effectiveLevel * 0.2f;
                }
                else
                {
                    power2 = ((effectiveLevel == 0) ? 1f : (1.5f + effectiveLevel * 0.5f));
                }

                power3 = ((effectiveLevel == 0) ? 1f : (1.5f + effectiveLevel * 0.5f));
                if (effectiveLevel > 7)
                {
                    power3 = 5 + (effectiveLevel - 7) * 0.2f;
                }
                break;
            case SkillId.ASC_MoveSpeed:
                power2 = 1f + effectiveLevel * 0.2f;
                if (effectiveLevel > 5)
                {
                    power2 = 2f + (effectiveLevel - 5) * 0.1f;
                }
                // Sets the field directly instead of calling SetMaxLevel, replacing the ascension
                // cap without recomputing effectiveLevel.
                maxLevel = 15;
                break;
            case SkillId.ASC_Pearls:
                power = ((effectiveLevel == 0) ? 1 : (effectiveLevel * 2));
                power2 = effectiveLevel * 4;
                break;
            case SkillId.ASC_Passive_Levels:
                SetMaxLevel(20);
                power = effectiveLevel * 5;
                break;
            case SkillId.ASC_AutoEquip:
                SetMaxLevel(1);
                break;
            case SkillId.ASC_MaxSkillLevels:
                SetMaxLevel(36);
                // 250 extra passive levels per level, so level 36 gives 9000.
                power = effectiveLevel * MaxSkillLevelIncrementPerAscensionAbility;
                break;
            case SkillId.ASC_MaxAttributeLevels:
                power = effectiveLevel * 1000;
                break;
            case SkillId.ASC_Dreamsand:
                SetMaxLevel(11);
                power = effectiveLevel * 9;
                break;
            case SkillId.ASC_Sentinel:
                // Cap of 10, or 20 with the higher-cap flag; this id's cost rule is handled
                // separately in GetSpCostAtLevel.
                SetMaxLevel((Main.instance.gameData.higherSentinelLegacyCap) ? 20 : 10);
                power = ((effectiveLevel == 0) ? 1 : (2 + 2 * effectiveLevel));
                power2 = ((effectiveLevel == 0) ? 0 : effectiveLevel);
                break;
            case SkillId.ASC_Corals:
                // Stays at 1 until the hidden power is unlocked; after that level 1 gives 1.6 and
                // level 3 gives 2.0.
                power2 = ((effectiveLevel == 0 || !Game.current.hasUnlockedHiddenPower) ? 1f : (1.6f + (effectiveLevel - 1) * 0.2f));
                perkCostMult = 5;
                break;
            case SkillId.ASC_StartingCompanions:
                {
                    SetMaxLevel(10);
                    // The count starts at 2 for level 0, so the unlock-level lookup index is at
                    // least 1 for any level of zero or more.
                    int companionCount = effectiveLevel + 2;
                    power = ((companionCount == 0) ? 0 : companionCount);
                    power3 = CompanionManager.unlockLevels[Mathf.Max(0, companionCount - 1)] * 10;
                    power2 = ((effectiveLevel == 0) ? 0 : (Mathf.CeilToInt(effectiveLevel)));
                    break;
                }
            case SkillId.ASC_ReduceMaxHP:
                power = 25; // 25% per stack
                // Each stack keeps 75%, so 2 stacks give 0.5625.
                costFraction = Math.Pow(1f - power / 100f, effectiveLevel);

                staticSuffix = string.Format(LoadPerkStrings.GetKey("Stacks: {0}"), effectiveLevel);
                break;
            case SkillId.Last_Active:
                desc = $"asdasdasdasdasdasdasdas";
                effectString = "asdasdasdasdasdasd";
                power = effectiveLevel * 10;
                break;
        }

        // Clamps formulas such as Epiphany's or SetCooldown's, which go below zero at high levels.
        if (cooldown < 0)
        {
            cooldown = 0;
        }

        // Which Companion unlocks me.
        string companionName = "";
        // Without Toolbox, or when no companion unlocks this id, the {companionName} placeholder
        // formats as empty.
        if (Toolbox.instance != null)
        {
            CompanionData companionThatUnlocks = Toolbox.instance.companionManager.GetCompanionThatUnlocksThisSkill(id);
            if (companionThatUnlocks != null)
            {
                companionName = companionThatUnlocks.displayName;
            }
        }
        // The numbers are converted through Game.ConvertToString and wrapped in green rich-text
        // tags; duration and cooldown are yellow and use the value from before the cooldown
        // multiplier.
        SkillSmartData data = new SkillSmartData()
        {
            power = "<color=green>" + Game.ConvertToString(power) + "</color>",
            power2 = "<color=green>" + Game.ConvertToString(power2) + "</color>",
            power3 = "<color=green>" + Game.ConvertToString(power3) + "</color>",
            level = "<color=green>" + effectiveLevel + "</color>",
            var1 = "<color=green>" + var1 + "</color>",
            var2 = "<color=green>" + var2 + "</color>",
            itemNameAndSprite = Item.GetNameAndSprite(ItemType.Purplesand),
            companionName = companionName,
            duration = "<color=yellow>" + duration + "</color>",
            cooldown = "<color=yellow>" + cooldown + "</color>"
        };
        rawEffect = effectString;
        rawEffect2 = effectString2;

        // The localized description replaces any desc assigned by the id's case.
        rawDesc = desc = LoadPerkStrings.GetDesc((int)id);

        if (!string.IsNullOrEmpty(desc))
        {
            desc = Smart.Format(desc, data);
        }

        // The suffix is appended after a space even when it is empty.
        desc = desc + " " + descriptionSuffix;
        if (name == "")
        {
            name = "*" + id + "*";
        }

        // The localized effect replaces the case's English template; effectString2 is appended
        // first so its placeholders are formatted too.
        effectString = LoadPerkStrings.GetEffect((int)id) + effectString2;
        // The numbered placeholders are replaced with localized attribute names before
        // Smart.Format runs, so the formatter never sees them.
        if (id == SkillId.ASC_MaxAttributeLevels)
        {
            effectString = effectString.Replace("{0}", LoadGeneralStrings.GetKey("STR"));
            effectString = effectString.Replace("{1}", LoadGeneralStrings.GetKey("STA"));
            effectString = effectString.Replace("{2}", LoadGeneralStrings.GetKey("VIT"));
            effectString = effectString.Replace("{3}", LoadGeneralStrings.GetKey("INT"));
        }
        if (!string.IsNullOrEmpty(effectString))
        {
            effectString = Smart.Format(effectString, data);
        }

        // Ascension text is shown as "???" until ascension is unlocked, and ASC_Corals until its
        // hidden power is unlocked.
        if (perkType == PerkType.Ascension && !Main.instance.gameData.hasAscension)
        {
            effectString = "???";
        }
        if (id == SkillId.ASC_Corals && !Game.current.hasUnlockedHiddenPower)
        {
            effectString = "???";
        }

        effectStringWithoutMpCostDurationOrCooldown = effectString;

        if (mpCost > 0)
        {
            if (isMpCostStringSuffixedInsteadOfPrefixed)
            {
                // The suffix form adds no separator and uses the double's default formatting; the
                // prefix form groups digits and adds ". ".
                effectString += string.Format("<color=#00ffff>" + "-{0} {1}</color>", mpCost, LoadGeneralStrings.GetKey("MP"));
            }
            else
            {
                effectString = string.Format("<color=#00ffff>" + "-{0:N0} {1}</color>. ", mpCost, LoadGeneralStrings.GetKey("MP")) + effectString;
            }
        }

        // Rebuilt from empty on each recalculation; each part is added only when its value is
        // positive.
        durationAndCooldownString = "";
        if (duration > 0 && showDurationAndCooldownString)
        {
            durationAndCooldownString += "\n" + LoadGeneralStrings.GetKey("Duration") + ": <color=yellow>" + duration + "s</color> <sprite name=Time>";
        }
        if (cooldown > 0 && showDurationAndCooldownString)
        {
            durationAndCooldownString += "\n" + LoadGeneralStrings.GetKey("Cooldown") + ": <color=yellow>" + cooldown + "s</color> <sprite name=Time>";
        }

        // Applied after all text is built, so TryToCast uses the scaled cooldown while the
        // description shows the base value.
        cooldown *= Perks.skillCooldownMultiplier;
        if (isBuff)
        {
            // buffType is only updated while the perk is a buff; a non-buff keeps its previous
            // value.
            buffType = BuffMapping.GetBuffType(id);
        }
        // costs[i] is the price of going from level i to i + 1. The table is rebuilt at the
        // current maxLevel each time, after perkCostMult and the SkillCap cap have been applied.
        costs = new CostData[maxLevel][];
        for (int i = 0; i < maxLevel; i++)
        {
            int spCostAtLevel = GetSpCostAtLevel(i);
            costs[i] = new CostData[1]
            {
                new CostData(itemTypeCost, spCostAtLevel)
            };
        }
    }
    /// <summary>
    /// Uses baseLevel: level 1 gives 30 s, and the 180 s cap is reached at baseLevel 76.
    /// </summary>
    private void SetDuration()
    {
        duration = 30 + (baseLevel - 1) * 2;
        if (duration > 180)
        {
            duration = 180;
        }
    }

    /// <summary>
    /// Level 1 gives 60 s; from baseLevel 122 it is negative and is clamped to 0 later in
    /// RecalculateStats.
    /// </summary>
    private void SetCooldown()
    {
        cooldown = 60 - (baseLevel - 1) * 0.5f;
    }

    /// <summary>
    /// Only SetMaxLevel and TryAddBonusPassiveSkillLevel write it, and every formula in
    /// RecalculateStats reads it.
    /// </summary>
    public int effectiveLevel { get; private set; }

    private bool isLevelBoostedbyPassivePerkLevelOffset = false; // were we able to level boost this passive 
    /// <summary>
    /// Recomputes effectiveLevel from scratch on every call, so the repeated calls inside a case
    /// never stack bonuses. Example: baseLevel 10 with two equipped items giving 3 levels each to
    /// this id gives 16 before the passive offset. The steps run in order: equipment bonus, cap,
    /// ascension raise, passive offset, and the SkillCap clamp last, so the clamp also limits
    /// raised caps. It reads Game.current.equippedEquips, so Game.current must exist.
    /// </summary>
    void SetMaxLevel(int _maxLevel)
    {
        int bonusLevel = 0;
        if (Game.current.equippedEquips != null)
        {
            foreach (var item in Game.current.equippedEquips)
            {
                if (item.skillLevel > 0 && item.skillId == id)
                {
                    bonusLevel += item.skillLevel;
                }
            }
        }
        int tempEffectiveLevel = baseLevel + bonusLevel;

        effectiveLevel = tempEffectiveLevel;
        isLevelBoostedbyPassivePerkLevelOffset = false;
        maxLevel = _maxLevel;
        // Only passives whose base cap is at least 1000 get the ASC_MaxSkillLevels raise; smaller
        // caps such as 500 are left as they are.
        if (_maxLevel >= 1000 && Main.instance.gameData.hasMaxStatsAndSkills && perkType == PerkType.Passives)
        {
            maxLevel += MaxSkillLevelIncrementPerAscensionAbility * Perks.instance.GetSkillLevel(SkillId.ASC_MaxSkillLevels);
        }

        // Must come after maxLevel is set, because the offset only applies when the cap is at
        // least 200.
        TryAddBonusPassiveSkillLevel();

        // Coral-priced ascension perks are not affected by the SkillCap challenge.
        if (Game.current != null && Game.current.IsDoingChallenge(ChallengeId.SkillCap) && itemTypeCost == ItemType.Skill_Point)
        {
            maxLevel = Mathf.Min(maxLevel, Challenge.SkillCap_CURRENT_SKILL_CAP);
        }
    }

    /// <summary>
    /// Adds the shared passive level offset only to passives that are owned (baseLevel above 0) and
    /// whose cap is at least 200. Shell_Care, with a cap of 20, and unowned passives get nothing.
    /// </summary>
    private void TryAddBonusPassiveSkillLevel()
    {
        if (Perks.instance == null)
        {
            Debug.LogError("Perks.instance null, will not TryAddBonusPassiveSkillLevel");
        }
        if (perkType != PerkType.Passives)
        {
            return;
        }
        if (baseLevel > 0 && maxLevel >= 200 && isLevelBoostable)
        {
            effectiveLevel += Perks.instance.passivePerkLevelsOffset;
        }
    }

    /// <summary>
    /// The level argument is the caller's effectiveLevel, while the maxLevel in the square root is
    /// the value after this method's own SetMaxLevel, which may have been raised by
    /// ASC_MaxSkillLevels or lowered by the SkillCap challenge.
    /// </summary>
    private void ScalePower2(int level, float boostPerLevel = 5f, int maxBoost = 1000, int _maxLevel = 1000)
    {
        float linearBoost = boostPerLevel * level; // directly based on level
        SetMaxLevel(_maxLevel);
        float scaledBoost = (float)maxBoost * Mathf.Sqrt((float)level / (float)maxLevel); // reaches maxBoost at maxLevel
        power2 = Mathf.Min(linearBoost, scaledBoost);
    }
    // k decides the speed at which this power2 rises.
    float TotalReductionPctShaped(int level, int maxLevel, float targetFinalPct, float k = 1f)
    {
        // remaining multiplier left at max level
        float remaining = 1f - (targetFinalPct / 100f);

        // progress in [0..1], shaped by k
        float progress = Mathf.Pow((float)level / (float)maxLevel, k);

        // decay toward the fixed remaining fraction
        float mult = Mathf.Pow(remaining, progress);

        // At level 0 the multiplier is 1 and the result is 0; at level == maxLevel it equals
        // remaining, so the result is targetFinalPct. For Tough_Skin at level 10 of 90 with k 0.7,
        // progress is about 0.215 and the result about 29%.
        return (1f - mult) * 100f; // percent reduction
    }

    /// <summary>
    /// Checks the gates in order: a dead turtle can only cast Resurrect, level 0 is refused, then
    /// the skill-or-buff rule, the boss-only rule and the Heal rule. Only after those does it check
    /// MP and cooldown, and on success it starts the cooldown, takes the MP and calls Cast.
    /// </summary>
    public bool TryToCast(bool isManualCast = false)
    {
        bool isAliveFlag = Turtle.instance.hpBar.isAlive;
        if (!isAliveFlag)
        {
            if (id != SkillId.Resurrect)
            {
                return false;
            }
        }
        if (baseLevel == 0)
        {
            Debug.LogError("Tried to cast Level 0:" + id);
            return false;
        }
        bool canCastSkill = (Enemy.instance.hpBar.isAlive || !requiresEnemyToCast) && !isBuff;
        // Manual casts of a buff always pass; autocast only refreshes a buff when 5 s or less of
        // it remain.
        bool canCastBuff = isBuff && (isManualCast || BuffManager.instance.GetBuffDuration(buffType) <= 5f);
        bool isBossOnlySkillOnNonBoss = false;
        // Blinding_Fury and Counting_Sheep are only autocast on bosses; a manual cast works on any
        // enemy.
        if (id == SkillId.Blinding_Fury || id == SkillId.Counting_Sheep)
        {
            if (!Enemy.instance.isBoss && !isManualCast)
            {
                isBossOnlySkillOnNonBoss = true;
            }
        }
        else if (id == SkillId.Heal && Turtle.instance.hpBar.maxValue - Turtle.instance.hpBar.currValue < Turtle.instance.hpBar.maxValue * power2 / 100.0)
        {
            return false;
        }

        if ((canCastSkill || canCastBuff) && !isBossOnlySkillOnNonBoss && Turtle.instance.mpBar.currValue >= mpCost && currentCooldown <= 0f)
        {
            // Uses the multiplied cooldown, and sets it before Cast so the cast always starts it.
            currentCooldown = cooldown;
            Turtle.instance.mpBar.decreaseCurrValue(mpCost, false, "white", false);
            Cast();
            return true;
        }
        return false;
    }

    /// <summary>
    /// The else-if chain runs only the first matching effect, so Chameleon's potion cast is checked
    /// before the general buff path. The Unicorn_Power effect and the lifetime counters run after
    /// the chain.
    /// </summary>
    private void Cast()
    {
        Enemy enemy = Enemy.instance;
        Turtle turtle = Turtle.instance;

        if (id == SkillId.Chomp)
        {
            // power is a percent, so 260 becomes a 2.6x attack.
            turtle.Attack(power / 100f, true, "chomp", 0.2f);
            BuffVFX.instance.dragonChomp.SetActive(true);
        }
        else if (id == SkillId.Blinding_Fury)
        {
            turtle.Attack(power / 100f, true, "bf");
            if (Main.instance.gameData.hasNewDamageNumbers)
            {
                BuffVFX.instance.blindingFury.SetActive(true);
            }
            // Multiplicative and stacking: two casts with power2 at 50 leave 25% of the original
            // defense and damage reduction.
            Enemy.instance.hpBar.defense *= (100f - power2) / 100f;
            Enemy.instance.hpBar.damageReduction *= (100f - power2) / 100f;
        }

        else if (id == SkillId.Counting_Sheep)
        {
            // Adds to any sleep already running rather than replacing it.
            Enemy.instance.sleepDuration += power2;
        }
        else if (id == SkillId.Chameleon)
        {
            Chameleon.instance.CastPotionBuff();
        }
        else if (isBuff)
        {
            // Buffs, including duration skills such as Epiphany, are handed to BuffManager along
            // with this perk.
            BuffManager.instance.AddBuff(this);
            BuffVFX.instance.OnCast(this);
        }
        else if (id == SkillId.Dash)
        {
            // Moves the run forward by power2 distance.
            Game.current.IncreaseDistance(power2);
        }
        else if (id == SkillId.Heal)
        {
            // Heals power2 percent of max HP.
            turtle.hpBar.gainHealth(turtle.hpBar.maxValue * power2 / 100, true);
            BuffVFX.instance.heal.SetActive(true);
        }
        if (id == SkillId.Unicorn_Power)
        {
            BuffVFX.instance.unicornPowerCastFx.SetActive(true);
        }

        if (isBuff)
        {
            Game.current.buffsCastLifetime++;
        }
        else
        {
            Game.current.skillsCastLifetime++;
        }
    }

    /// <summary>
    /// Only changes stored state. The caller must then call RecalculateLevelUpStats, or
    /// effectiveLevel, costs and text stay at the old level.
    /// </summary>
    public void LevelUp()
    {
        baseLevel++;
        Game.current.timesLeveledUpSkill++;
        if (!Game.current.skillLevels.ContainsKey(id))
        {
            Game.current.skillLevels[id] = 0;
        }
        Game.current.skillLevels[id] = baseLevel;
    }

    /// <summary>
    /// Writes the level straight into the save dictionary without touching the level-up counter or
    /// recalculating.
    /// </summary>
    public void SetLevelForcefully(int _level)
    {
        baseLevel = _level;
        Game.current.skillLevels[id] = _level;
    }

    /// <summary>
    /// ASC_Passive_Levels and ASC_MaxSkillLevels change other perks' caps and offsets, so all perks
    /// are recalculated first. Then this perk, the dependent bonus systems, the turtle's stats, the
    /// listeners and the cooldown UI are refreshed in that order.
    /// </summary>
    public void RecalculateLevelUpStats()
    {
        if (id == SkillId.ASC_Passive_Levels || id == SkillId.ASC_MaxSkillLevels)
        {
            Perks.instance.RecalculateAllPerks();
        }
        RecalculateStats();
        if (id == SkillId.Macho_Turtle && Toolbox.instance != null)
        {
            Toolbox.instance.globalBonuses.expBonuses.RecalculateBonuses();
        }
        Perks.instance.RecalculateBonuses();
        // Ascension bonuses are refreshed through Toolbox when it exists; otherwise they are
        // refreshed directly, but only in the ascend scene.
        if (Toolbox.instance)
        {
            Toolbox.instance.ascension.RecalculateBonuses();
        }
        else if (Scenes.isAscendScene)
        {
            Ascension.instance.RecalculateBonuses();
        }
        if (Turtle.instance)
        {
            Turtle.instance.RecalculateStats();
        }
        Perks.instance.onLevelUpSpell?.Invoke();
        if (Singleton<SkillCooldownManager>.instance)
        {
            Singleton<SkillCooldownManager>.instance.UpdateUI();
        }

        onPerkLevelUpOrDown?.Invoke();
    }

    /// <summary>
    /// The current line appears only when the perk is owned. The next line comes from a temporary
    /// Perk at baseLevel + 1, which runs a full RecalculateStats, so equipment and offset boosts
    /// appear in both. The realtime suffixes are evaluated now, against live game values.
    /// </summary>
    public string GetCurrentAndNextLevelText()
    {
        string text = "";
        if (baseLevel > 0)
        {
            string text2 = Smart.Format(LoadPerkStrings.GetKey("(Current) Level {skillLevel}"), new { skillLevel = effectiveLevel });
            text = text + "<color=grey>" + text2 + ":</color> " + effectString + " " + staticSuffix + realtimeSuffix + durationAndCooldownString + "\n\n";
        }
        if (!isMaxed)
        {
            Perk perk = new Perk(id, baseLevel + 1);
            string text3 = Smart.Format(LoadPerkStrings.GetKey("(Next) Level {skillLevel}"), new { skillLevel = perk.effectiveLevel });
            text = text + "<color=grey>" + text3 + ":</color> " + perk.effectString + " " + perk.staticSuffix + perk.realtimeSuffix + perk.durationAndCooldownString + "\n\n";
        }
        return text;
    }

    /// <summary>
    /// Levels up one at a time so each step counts in timesLeveledUpSkill, then recalculates once
    /// at the end.
    /// </summary>
    public void Max()
    {
        for (int i = baseLevel; i < maxLevel; i++)
        {
            LevelUp();
        }
        RecalculateLevelUpStats();
    }

    /// <summary>
    /// Set by the constructor from Perks.instance.
    /// </summary>
    public Sprite icon;
    public bool autocast = true;
    /// <summary>
    /// Rebuilt at the end of each RecalculateStats with maxLevel entries, indexed by the level
    /// being bought from.
    /// </summary>
    public CostData[][] costs;
    public BuffType buffType = BuffType.None;
    public bool isCosmetic;
    /// <summary>
    /// Compared against Game.current.furthestDistance for the distance lock; it is only set by some
    /// cases.
    /// </summary>
    public float requiredDistance;
    public AttributeType requiredAttributeType = AttributeType.None;
    public int requiredAttributeAmount;

    /// <summary>
    /// Calls the lambda each time it is read, so the text reflects live values; it returns empty
    /// when no lambda was set.
    /// </summary>
    private string realtimeSuffix
    {
        get
        {
            if (realtimeSuffixGetter == null)
            {
                return "";
            }
            return realtimeSuffixGetter();
        }
    }
    /// <summary>
    /// Set by the Jetpack, leech and Dash cases. The lambdas capture this perk and read its fields
    /// when called.
    /// </summary>
    private Func<string> realtimeSuffixGetter;
    /// <summary>
    /// Built once during recalculation by Jackpot above level 200 and by ASC_ReduceMaxHP.
    /// </summary>
    private string staticSuffix;

    /// <summary>
    /// The field names match the placeholders in the localized templates read by Smart.Format, such
    /// as {power}, {level} and {companionName}. Each value is already a string with rich-text color
    /// tags.
    /// </summary>
    public class SkillSmartData
    {
        public string power;
        public string power2;
        public string power3;
        public string level;
        public string var1;
        public string var2;
        public string companionName;
        public string itemNameAndSprite;
        public string cooldown;
        public string duration;
    }
}
