/*
 * Holds the turtle's attribute arrays and the combat and reward figures derived from them.
 * RecalculateStats refreshes all of these from Game.current's equipped items and stat levels and
 * from the static multipliers of Ascension, HomeBonuses, EXPBonuses and ChallengeBonuses, then
 * notifies onRecalculateStats listeners. UpdateAdventure drives the fight: while both sides are
 * alive it counts time toward attackDelay, then calls Attack. Attack scales averageDamage by
 * RollCritMultiplier and hands the result to the enemy's hpBar. Initialize sets instance.
 */
using System;
using UnityEngine;

/// <summary>
/// The idle adventure's side of the turtle: the avatar that walks, fights the current enemy and
/// carries the attributes. Its attributes add up from the bought levels, equipment, skills,
/// growth levels, potions and ascension; RecalculateStats turns them into the bars and the derived
/// rates the other scripts read.
/// </summary>
public partial class Turtle
{
    public static Turtle instance;

    public const int ATTRIBUTE_COUNT = 6;

    // What one attribute point gives.
    public const float DmgPerStr = 2f;
    public const float HpPerSta = 10f;
    public const float HpRegenPerVit = 0.5f;
    public const float MpPerInt = 5f;
    public const float MpRegenPerInt = 0.1f;
    public const float CritDmgPerLuk = 1f;
    public const float CritRatePerLuk = 0.05f;
    // What one enhance level gives.
    public const float CritRatePerLukEnhance = 1f;
    public const float ExtraHitPercentPerAgiEnhance = 1f;
    public const float atkSpeedPercentPerAgi = 1f;

    public BarScript hpBar;
    public BarScript mpBar;
    public GameObject dashFx;

    [Header("Attributes (STR, STA, VIT, AGI, INT, LUK)")]
    public int[] stats = new int[ATTRIBUTE_COUNT];
    /// <summary>
    /// Every attribute array has one slot per AttributeType, indexed by the enum cast to int.
    /// RecalculateStats rewrites stats, baseStats, equipStats and ascensionStats, and reads
    /// perkStats as it stands.
    /// </summary>
    public int[] baseStats = new int[ATTRIBUTE_COUNT];
    public int[] equipStats = new int[ATTRIBUTE_COUNT];
    public int[] perkStats = new int[ATTRIBUTE_COUNT];
    public int[] ascensionStats = new int[ATTRIBUTE_COUNT];
    /// <summary>
    /// These flat points are added to each of the six attributes, not spread as a total;
    /// GetTotalAttributesWithoutPotions takes them off each one again.
    /// </summary>
    public int allStatsFromPotions;

    public Action onRecalculateStats;
    public Action onFireCannon;

    [Header("State")]
    public bool isMoving;
    public bool isFlying;
    public bool isFighting;
    public float timeTakenForCannonBulletToHitEnemy = 0.3f;

    [Header("Combat (recalculated)")]
    public double averageDamage;
    public float attackDelay = 1f;
    public float critRate, critDmg;
    public float superCritRate, superCritDmg;
    public float megaCritRate, megaCritDmg;
    public float ultraCritRate, ultraCritDmg;
    public float omegaCritRate, omegaCritDmg;
    public float extraHitChance;
    public float evasion;
    public float moveSpeed = 1f;
    public float jetpackDistance;

    [Header("Rewards (recalculated)")]
    public double goldFinalMult = 1;
    public double expFinalMult = 1;
    public double attributeGoldCostMult = 1;
    public float expOrbFinalDropRatePercent = 10f;
    public float doubleExpOrbChance;
    public float chanceOf5xEXP;
    public float expTnlPercentReduction;
    public float sentinelExpPercentBonus;
    public float dungeonBossExpPercentBonus;
    public float percentChanceOfAdditionalOneGrowthPoint;
    public float percentChanceOfAdditionalTwoGrowthPoint;
    public float equipDropRatePercentBonus;
    public float potionFinalDropRate = 1f;
    public float essenceDropRatePercent = 10f;
    public float baseEssenceAmount = 1f;
    public float essenceMult = 1f;
    public float darknessMultiplier = 1f;
    public float darkMatterMultiplier = 1f;
    public float spawnSpeedMult = 1f;

    /// <summary>
    /// Seconds since the last attack, counted by UpdateAdventure and reset after each attack or
    /// when the fight stops.
    /// </summary>
    float attackElapsed;

    public void Initialize()
    {
        instance = this;
    }

    public int GetStat(AttributeType attributeType)
    {
        return stats[(int)attributeType];
    }

    public int GetTotalAttributesWithoutPotions()
    {
        int total = 0;
        for (int i = 0; i < ATTRIBUTE_COUNT; i++)
        {
            // Only the flat potion points come off; the ascension share they raised stays in. With
            // all six stats at 25 and 2 potion points, the result is 6 × 23 = 138.
            total += stats[i] - allStatsFromPotions;
        }
        return total;
    }

    public void RecalculateStats()
    {
        // Equipment: the worn items' attribute points and percentage lines.
        float damagePercent = 0, hpPercent = 0, mpPercent = 0, attackSpeedPercent = 0;
        float goldPercent = 0, expPercent = 0, essencePercent = 0, moveSpeedAdditive = 0, moveSpeedPercent = 0;
        float equipCritRate = 0, equipCritDmg = 0, equipExtraHit = 0;
        // Cleared first because the loop below adds with +=; without this, each recalculation
        // would stack the gear again. The reward fields reset just below are summed the same way.
        Array.Clear(equipStats, 0, ATTRIBUTE_COUNT);
        expTnlPercentReduction = sentinelExpPercentBonus = dungeonBossExpPercentBonus = 0;
        chanceOf5xEXP = doubleExpOrbChance = equipDropRatePercentBonus = 0;
        percentChanceOfAdditionalOneGrowthPoint = percentChanceOfAdditionalTwoGrowthPoint = 0;
        // With nothing equipped the loop is skipped and every equipment bonus stays zero.
        foreach (Equip equip in Game.current.equippedEquips)
        {
            for (int i = 0; i < ATTRIBUTE_COUNT; i++)
            {
                equipStats[i] += equip.GetStat(i);
            }
            damagePercent += equip.damagePercentBonus;
            hpPercent += equip.hpPercentBonus;
            mpPercent += equip.mpPercent;
            attackSpeedPercent += equip.attackSpeedPercentBonus;
            goldPercent += equip.goldPercent;
            expPercent += equip.expPercent;
            essencePercent += equip.essencePercentBonus;
            moveSpeedAdditive += equip.moveSpeedAdditive;
            moveSpeedPercent += equip.moveSpeedPercent;
            equipCritRate += equip.critRate;
            equipCritDmg += equip.critDmg;
            equipExtraHit += equip.extraHitChance;
            expTnlPercentReduction += equip.expTnlPercentReduction;
            sentinelExpPercentBonus += equip.sentinelExpPercentBonus;
            dungeonBossExpPercentBonus += equip.dungeonBossExpPercentBonus;
            chanceOf5xEXP += equip.chanceOf5xEXP;
            doubleExpOrbChance += equip.doubleExpOrbChance;
            equipDropRatePercentBonus += equip.equipDropPercent;
            percentChanceOfAdditionalOneGrowthPoint += equip.percentChanceOfAdditionalOneGrowthPoint;
            percentChanceOfAdditionalTwoGrowthPoint += equip.percentChanceOfAdditionalTwoGrowthPoint;
        }

        // Attributes: bought levels, then every bonus on top; the ascension share is what the
        // all-stats multiplier adds to the rest.
        for (int i = 0; i < ATTRIBUTE_COUNT; i++)
        {
            baseStats[i] = Game.current.statLevels[i];
            int withoutAscension = baseStats[i] + equipStats[i] + perkStats[i] + EXPBonuses.AllStats + allStatsFromPotions;
            // Base 10, equip 5, perk 0, EXPBonuses.AllStats 3 and potions 2 give 20. With
            // AllStatsMult 1.25 the ascension share is RoundToInt(5) = 5, so the stat becomes 25.
            ascensionStats[i] = Mathf.RoundToInt(withoutAscension * (Ascension.AllStatsMult - 1));
            stats[i] = withoutAscension + ascensionStats[i];
        }
        int str = stats[(int)AttributeType.STR], sta = stats[(int)AttributeType.STA], vit = stats[(int)AttributeType.VIT];
        int agi = stats[(int)AttributeType.AGI], intelligence = stats[(int)AttributeType.INT], luk = stats[(int)AttributeType.LUK];

        hpBar.maxValue = (100 + HpPerSta * sta) * (1 + hpPercent / 100) * Ascension.HpMult * HomeBonuses.HpMult * EXPBonuses.HpMult * ChallengeBonuses.HpMult;
        hpBar.regen = HpRegenPerVit * vit * Ascension.HpRegenMult * HomeBonuses.HpRegenMult * EXPBonuses.HpRegenMult * ChallengeBonuses.HpRegenMult;
        mpBar.maxValue = (50 + MpPerInt * intelligence) * (1 + mpPercent / 100) * Ascension.MpMult * HomeBonuses.MpMult * ChallengeBonuses.MpMult;
        mpBar.regen = MpRegenPerInt * intelligence * Ascension.MpRegenMult * HomeBonuses.MpRegenMult * ChallengeBonuses.MpRegenMult;
        // Current values are only clamped down, never raised. Removing gear that lowered max HP
        // cuts current HP, but putting it back on does not heal.
        hpBar.currValue = Math.Min(hpBar.currValue, hpBar.maxValue);
        mpBar.currValue = Math.Min(mpBar.currValue, mpBar.maxValue);

        // STR 20 gives 10 + 40 = 50 before the percent and the multipliers. This is the mean hit,
        // which Attack scales per attack.
        averageDamage = (10 + DmgPerStr * str) * (1 + damagePercent / 100) * Ascension.DmgMult * HomeBonuses.DmgMult * EXPBonuses.DmgMult;
        // AGI 50 and 50% attack speed from gear give 1 / (1 + 0.5 + 0.5) = 0.5 s between attacks;
        // the delay only shrinks as either grows.
        attackDelay = 1f / (1f + agi * atkSpeedPercentPerAgi / 100f + attackSpeedPercent / 100f);
        extraHitChance = equipExtraHit;
        // Capped at 50, which AGI 1000 reaches.
        evasion = Mathf.Min(50f, agi * 0.05f);

        // Crit rate past 100% spills over into the next tier of crit (super, mega, ultra, omega),
        // each hitting harder than the one before.
        critRate = luk * CritRatePerLuk + equipCritRate;
        critDmg = 150 + luk * CritDmgPerLuk + equipCritDmg;
        superCritRate = Mathf.Max(0, critRate - 100);
        megaCritRate = Mathf.Max(0, superCritRate - 100);
        ultraCritRate = Mathf.Max(0, megaCritRate - 100);
        omegaCritRate = Mathf.Max(0, ultraCritRate - 100);
        superCritDmg = critDmg * 2;
        megaCritDmg = critDmg * 3;
        ultraCritDmg = critDmg * 4;
        omegaCritDmg = critDmg * 5;

        moveSpeed = (1 + moveSpeedAdditive) * (1 + moveSpeedPercent / 100) * Ascension.TurtleMoveSpeedMult;
        goldFinalMult = (1 + goldPercent / 100) * Ascension.GoldMult * HomeBonuses.GoldMult * EXPBonuses.GoldMult * ChallengeBonuses.GoldMult;
        expFinalMult = (1 + expPercent / 100) * Ascension.ExpMult * HomeBonuses.ExpMult;
        essenceMult = (1 + essencePercent / 100) * Ascension.EssenceMult * ChallengeBonuses.EssenceMult;
        potionFinalDropRate = 1f * Ascension.PotionDropRateMult;
        darknessMultiplier = Ascension.DarknessMult * HomeBonuses.DarknessMult;

        // Invoked last so listeners read the finished values.
        onRecalculateStats?.Invoke();
    }

    /// <summary>
    /// Hits the current enemy for the given share of the average damage.
    /// </summary>
    public void Attack(float damageMultiplier, bool showNumbers, string color = BarScript.WHITE, float ignoreDamageReductionPercent = 0)
    {
        // With no enemy, or a dead one, the hit is dropped.
        if (Enemy.instance == null || !Enemy.instance.hpBar.isAlive)
        {
            return;
        }
        Enemy.instance.hpBar.TakeDamage(averageDamage * damageMultiplier * RollCritMultiplier(), showNumbers, color, ignoreDamageReductionPercent);
    }

    /// <summary>
    /// The damage factor of one hit: the highest crit tier that comes up, or 1 without a crit.
    /// </summary>
    float RollCritMultiplier()
    {
        // Tiers are tried from the highest down, each with its own roll, and the first success
        // wins. With critRate 250 (super 150, mega 50), mega comes up half the time. Otherwise the
        // super roll always succeeds, because Range never exceeds 100, so plain crits never
        // happen.
        float[] rates = { omegaCritRate, ultraCritRate, megaCritRate, superCritRate, critRate };
        float[] damages = { omegaCritDmg, ultraCritDmg, megaCritDmg, superCritDmg, critDmg };
        for (int i = 0; i < rates.Length; i++)
        {
            if (rates[i] > 0 && UnityEngine.Random.Range(0f, 100f) < rates[i])
            {
                // Damages are percents: critDmg 250 gives 2.5, and its super tier gives 5.
                return damages[i] / 100f;
            }
        }
        return 1f;
    }

    /// <summary>
    /// Fights the enemy while both are alive: one attack (plus a possible extra hit) each attack
    /// delay, with the cannon firing alongside.
    /// </summary>
    void UpdateAdventure()
    {
        // Recomputed on each call, so the fight stops as soon as either side dies or the enemy is
        // gone.
        isFighting = Enemy.instance != null && Enemy.instance.hpBar.isAlive && hpBar != null && hpBar.isAlive;
        if (!isFighting)
        {
            // Restarting at zero makes each new fight wait a full attackDelay before the first
            // hit.
            attackElapsed = 0;
            return;
        }
        // Uses scaled time, so a time scale of 0 halts the fight.
        attackElapsed += Time.deltaTime;
        if (attackElapsed < attackDelay)
        {
            return;
        }
        // Set to zero rather than reduced by attackDelay, so leftover time is dropped and at most
        // one attack cycle runs per frame. A delay shorter than a frame is therefore limited to
        // the frame rate.
        attackElapsed = 0;
        Attack(1f, true);
        // extraHitChance is a percent: 25 gives a second full hit a quarter of the time.
        if (UnityEngine.Random.Range(0f, 100f) < extraHitChance)
        {
            Attack(1f, true);
        }
        // Fires once per attack cycle, after the hits, whether or not the extra hit came.
        onFireCannon?.Invoke();
    }

    public void ClickedPlayer()
    {
        // Clicking does nothing when there is no animator.
        if (animator != null)
        {
            animator.SetTrigger("Clicked");
        }
    }

    public void Revive()
    {
        hpBar.justDied = false;
        hpBar.refill();
        mpBar.refill();
    }

    /// <summary>
    /// Defeats the current enemy at once.
    /// </summary>
    public void InstaKill()
    {
        if (Enemy.instance != null)
        {
            Enemy.instance.hpBar.InstaKill();
        }
    }
}
