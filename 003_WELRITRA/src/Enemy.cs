/*
 * Runs the single enemy the player fights. It derives hp, damage, gold, experience, boss damage
 * reduction and attack delay from level, boss flag and type, and attacks Turtle on a timer. When
 * its hp bar reports death, it pays out loot and updates kill counters. RecalculateStats expects
 * level, isBoss and type to be set first, and OnSpawn resets the rage state. Start hooks Die to
 * hpBar.onDead and RecalculateDamage to perk and buff changes. Each frame, Update advances sleep,
 * the attack timer and rage. Rage raises currentRageDamageMult, which RecalculateDamage folds into
 * dmg and the popup text.
 */
using NaughtyAttributes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Enemy : Singleton<Enemy>
{
    #region Variables
    public BarScript hpBar;
    public BarScript rageBar;
    public Animator rageBarFillAnimator;
    public BoxCollider boxCollider;
    public TMP_Text enemyLevelText;
    public Image enemyNamePanel;
    public PopupScript enemyPanelPopupScript;
    public EnemyType type;
    public GameObject sleepFx;
    public GameObject[] fires;

    [ReadOnly][Header("Read only")]
    public Animator animator;
    [ReadOnly]
    public FadeSkinnedMeshRenderer fadeSkinnedMeshRenderer;
    /// <summary>
    /// Seconds between attacks, set by RecalculateStats. Update divides it by the rage speed
    /// multiplier before comparing it with elapsed.
    /// </summary>
    public float attackDelay;
    /// <summary>
    /// Written only by RecalculateStats and shown in the enemy popup text.
    /// </summary>
    public double hp { get; private set; }
    public double dmg;
    public bool isBoss;

    /// <summary>
    /// A value of 1 means normal speed. RecalculateStats lowers it by the Chill_Aura percent, which
    /// lengthens attackDelay.
    /// </summary>
    public float attackSpeedMultiplier = 1;
    public bool isRaging { get; private set; } = false;
    /// <summary>
    /// 2 while raging, otherwise 1. Update divides attackDelay by it, so rage halves the time
    /// between attacks.
    /// </summary>
    private float currentRageAttackSpeedMult = 1;
    public float currentRageDamageMult { get; private set; } = 1;

    public bool isSentinel { get { return type == EnemyType.NaturalSentinel || type == EnemyType.SummonedSentinel; } }
    public bool isDarkBoss { get { return type == EnemyType.DarkBoss; } }

    public double gold;
    public double exp = 0;
    public int level;
    /// <summary>
    /// Attack timer in seconds. It only grows while the enemy is awake and goes back to 0 after
    /// each attack.
    /// </summary>
    float elapsed;
    /// <summary>
    /// ClickedEnemy ignores clicks that come closer together than this many seconds.
    /// </summary>
    private float minClickInterval = 0.05f;

    public string enemyName;
    public int darkBossIndex = 0;
    /// <summary>
    /// Scales GetHpAtLevel, and through it the damage from GetDamageAtLevel.
    /// </summary>
    public float editorHpDmgMult = 1;

    [Header("Status Effect Icons")]
    public Transform buffIcons;
    public Image bossIcon;
    public Image beeStingIcon;
    public Image shield;
    public Image sleepIcon;

    /// <summary>
    /// Gold factor for dark bosses in RecalculateStats. Natural sentinels use 20 and summoned
    /// sentinels use 10.
    /// </summary>
    public static int DarkBossGoldMultiplier = 40;

    public delegate void OnDead();
    public OnDead onDead;

    public delegate void OnSpawnEnemy();
    public OnSpawnEnemy onSpawnEnemy;

    /// <summary>
    /// Remaining sleep in seconds. While it is positive, Update freezes the attack timer, rage
    /// regen and the animator. It is forced to 0 once the hp bar is dead.
    /// </summary>
    public float sleepDuration = 0;
    #endregion

    /// <summary>
    /// Die runs when the hp bar reports death. Damage is redone whenever the Bee_Sting perk level
    /// or the active buffs change.
    /// </summary>
    void Start()
    {
        hpBar.onDead += Die;
        Perks.instance.GetPerk(SkillId.Bee_Sting).onPerkLevelUpOrDown += RecalculateDamage;
        Toolbox.instance.buffManager.onBuffAddedOrRemoved += RecalculateDamage;
    }
    private void OnDestroy()
    {
        Perks.instance.GetPerk(SkillId.Bee_Sting).onPerkLevelUpOrDown -= RecalculateDamage;
    }
    /// <summary>
    /// Sets dmg from the level and the current rage multiplier, then rebuilds the popup. The damage
    /// figure is orange when Turtle's preview of damage taken is at least half its max hp, e.g. a
    /// preview of 600 against 1000 max hp. The delay appears only when attackSpeedMultiplier is not
    /// 1. Exp and its drop rate appear only when exp is positive, and dark bosses show 100%.
    /// </summary>
    private void RecalculateDamage()
    {
        dmg = GetDamageAtLevel(level, isBoss) * currentRageDamageMult;
        double previewFinalEnemyDmg = Turtle.instance.hpBar.PreviewDamageTaken(dmg, 0);
        string color = previewFinalEnemyDmg >= (Turtle.instance.hpBar.maxValue * 0.5) ? "#ffaa00" : "white";

        enemyPanelPopupScript.body = "<sprite name=Health> " + Game.ConvertToString(hp) + "\n<sprite name=Damage> <color=" + color + ">" +
        Game.ConvertToString(previewFinalEnemyDmg)
        + "</color>" + (attackSpeedMultiplier != 1 ? " / <sprite name=Time> " + Game.ConvertToString(attackDelay, true) + "s" : "") +
        "\n" + Item.GetSprite(ItemType.Gold) + " " + Game.ConvertToString(gold) + (exp > 0 ? "\n" + Item.GetSprite(ItemType.Experience) + " " + Game.ConvertToString(exp) + " <color=#aaaaaa>(" + LoadGeneralStrings.GetKey("Drop rate:") + " " + Game.ConvertToString(isDarkBoss ? 100 : Turtle.instance.expOrbFinalDropRatePercent) + "%)</color>" : "");
    }
    /// <summary>
    /// Gold grows 1.5x per level, with an extra 2% per level on top. For example, level 10 with
    /// goldFinalMult 1 gives floor(3 * 57.665 * 1.2) = 207.
    /// </summary>
    public static double GetGoldAtLevelStatic(int level)
    {
        return Math.Floor(3 * Math.Pow(1.5, level) * Turtle.instance.goldFinalMult * (1 + (0.02f * level)));
    }
    public double GetGoldAtLevel(int level)
    {
        return GetGoldAtLevelStatic(level);
    }
    /// <summary>
    /// Returns 0 while exp is disabled or not yet unlocked. Otherwise the result is 1.075^level
    /// times expFinalMult. Bosses get the Experienced perk's power2 on top, and sentinels and dark
    /// bosses get their percent bonuses, all applied before rounding.
    /// </summary>
    public static double GetExpAtLevelStatic(int level, bool isBoss, EnemyType type)
    {
        if (!Main.instance.gameData.hasExp || !Game.current.hasUnlockedExpSystem) return 0;
        float expPower = isBoss ? Perks.instance.GetPerkPower2(SkillId.Experienced) : 1;
        if (type == EnemyType.NaturalSentinel || type == EnemyType.SummonedSentinel) expPower *= (Turtle.instance.sentinelExpPercentBonus + 100) / 100;
        if (type == EnemyType.DarkBoss) expPower *= (Turtle.instance.dungeonBossExpPercentBonus + 100) / 100;
        return Math.Round(1 * Turtle.instance.expFinalMult * Math.Pow(1.075, level) * expPower);
    }
    /// <summary>
    /// The base is 15 * 1.5^level, times 8 for bosses. The boss at the level of
    /// EndGame.EndingDistanceGoal is doubled again when the GameData flag is set. Ascension scaling
    /// applies only when requested, and the result is never below 1. For example, a level 2 boss
    /// without ascension has round(15 * 2.25 * 8) = 270.
    /// </summary>
    public static double GetMaxHpAtLevel(int level, bool isBoss, bool multiplybyAscensionHpMult)
    {
        float bossHpMultiplier = isBoss ? 8 : 1;
        if (isBoss && level == EnemySpawner.GetLevelFromDistance(EndGame.EndingDistanceGoal) && GameData.CoralSentinelHaveUniqueVisualAndDoubleHp)
        {
            bossHpMultiplier *= 2;
        }
        double editorMult = 1;
        if (multiplybyAscensionHpMult)
        {
            editorMult = Ascension.EnemyMaxHpMult;
        }
        return Math.Max(1, Math.Round(15f * Math.Pow(1.5f, level) * bossHpMultiplier * editorMult));
    }
    public double GetHpAtLevel(int level, bool isBoss, bool multiplybyAscensionHpMult)
    {
        return GetMaxHpAtLevel(level, isBoss, multiplybyAscensionHpMult) * editorHpDmgMult;
    }
    /// <summary>
    /// Damage is a fifth of the non-boss hp for this level, without ascension scaling, times 1.1
    /// for bosses. For example, a level 2 non-boss with hp 34 deals round(6.8) = 7. The Bee_Sting
    /// costFraction applies only while that perk autocasts; otherwise the factor is 1 and its icon
    /// is hidden.
    /// </summary>
    public double GetDamageAtLevel(int level, bool isBoss)
    {
        double perkCost = Perks.instance.GetPerk(SkillId.Bee_Sting).costFraction;
        if (!Perks.instance.GetPerk(SkillId.Bee_Sting).autocast)
        {
            perkCost = 1;
            beeStingIcon.gameObject.SetActive(false);
        }
        float bossDamageMultiplier = isBoss ? 1.1f : 1;
        return Math.Round((GetHpAtLevel(level, false, false) / 5f) * bossDamageMultiplier * perkCost);
    }
    public void RecalculateStats()
    {
        // Starts from 0 so that non-bosses end with no reduction.
        hpBar.damageReduction = 0;
        hp = GetHpAtLevel(level, isBoss, true);
        gold = GetGoldAtLevel(level);
        exp = GetExpAtLevelStatic(level, isBoss, type);
        // The reduction tiers are checked from low to high, and each one overrides the last. The
        // highest threshold reached wins, e.g. level 55 gives 50.
        if (isBoss)
        {
            hpBar.damageReduction = 20;
            if (level >= 15)
            {
                hpBar.damageReduction = 25;
            }
            if (level >= 20)
            {
                hpBar.damageReduction = 30;
            }
            if (level >= 30)
            {
                hpBar.damageReduction = 35;
            }
            if (level >= 35)
            {
                hpBar.damageReduction = 40;
            }
            if (level >= 50)
            {
                hpBar.damageReduction = 50;
            }
            if (level >= 60)
            {
                hpBar.damageReduction = 60;
            }
            if (level >= 80)
            {
                hpBar.damageReduction = 70;
            }
            if (level >= 100)
            {
                hpBar.damageReduction = 80;
            }
            if (level >= 120)
            {
                hpBar.damageReduction = 90;
            }
            if (level >= 150)
            {
                hpBar.damageReduction = 95;
            }
            // These multipliers stack on the base level gold computed above.
            if (isDarkBoss)
            {
                gold *= DarkBossGoldMultiplier;
            }
            else if (type == EnemyType.NaturalSentinel)
            {
                gold *= 20;
            }
            else if (type == EnemyType.SummonedSentinel)
            {
                gold *= 10;
            }
            if (!Game.current.hasSeenSentinelPopup) Game.current.hasSeenSentinelPopup = true;
        }
        if (type == EnemyType.Treasure_Chest)
        {
            gold *= Perks.instance.GetPerkPower(SkillId.Treasure_Hunter);
        }
        // For example, a Chill_Aura power of 20 gives 0.8.
        attackSpeedMultiplier = 1 - (Perks.instance.GetPerkPower(SkillId.Chill_Aura) / 100);

        // The delay falls 0.01s per level from 1.5s, with a floor of 0.2s, and is then divided by
        // the slow factor. For example, level 50 gives 1.0s, or 1.25s with a multiplier of 0.8.
        float calculatedAttackDelay = Mathf.Max(1.5f - level * 0.01f, 0.2f);
        attackDelay = calculatedAttackDelay / attackSpeedMultiplier;

        // Short delays speed the animation up. The 0.5s check comes second, so 3 overrides 2.
        if (attackDelay <= 0.75f)
        {
            animator.speed = 2;
        }
        if (attackDelay <= 0.5f)
        {
            animator.speed = 3;
        }
        enemyLevelText.text = (isBoss ? "<size=70%><sprite name=Skull></size> " : "") + string.Format(LoadMessageStrings.GetKey("Lv. {0}"), level) + "\n" + enemyName;
        enemyLevelText.color = isBoss ? new Color(1, 0.5f, 0) : Color.white;
        enemyNamePanel.color = isBoss ? new Color(0.4f, 0, 0, 0.9f) : new Color(0, 0, 0, 0.9f);
        // Runs after hp, gold, exp and attackDelay are set, because the popup reads them.
        RecalculateDamage();
        // The shield icon is shown only when the reduction is nonzero, and it is labeled with the
        // percent.
        shield.gameObject.SetActive(hpBar.damageReduction > 0);
        if (shield.gameObject.activeSelf)
        {
            shield.GetComponentInChildren<TMP_Text>().text = hpBar.damageReduction.ToString() + "%";
        }
    }
    /// <summary>
    /// Returns rage to a clean, unlit state. The rage bar shows only for bosses at level 50 or
    /// above (25 in the demo) when rage is enabled.
    /// </summary>
    public void OnSpawn()
    {
        int rageBarLevel = Main.instance.gameData.isDemo ? 25 : 50;
        rageBar.gameObject.SetActive((isBoss && level >= rageBarLevel && Main.instance.gameData.hasRage));
        rageBar.setValues(Game.current.enemyRageDuration, Perks.instance.GetPerkPower2(SkillId.Temper_Tamer));
        rageBar.regen = 1;
        isRaging = false;
        rageBarFillAnimator.enabled = false;
        currentRageDamageMult = 1;
        currentRageAttackSpeedMult = 1;
        Game.current.enemyFullRageDuration = 0;
        foreach (var item in fires)
        {
            item.SetActive(false);
        }
        if (onSpawnEnemy != null) onSpawnEnemy();
    }

    /// <summary>
    /// Forces canDie for a moment so the kill goes through, then restores the previous flag.
    /// </summary>
    [Button]
    public void InstaKill()
    {
        bool initialCanDie = hpBar.canDie;
        hpBar.canDie = true;
        hpBar.InstaKill(true);
        hpBar.canDie = initialCanDie;
    }
    /// <summary>
    /// Drops 1 coin, or 5 on a Jackpot power2 roll, plus one more on a power3 roll, 0.05s apart.
    /// Every coin's amount is set to the full gold value. The percent argument is 0.7 when several
    /// coins drop and 0.8 for a single coin.
    /// </summary>
    IEnumerator DropCoinsCR(double gold)
    {
        int coinsToDrop = 1;
        if (UnityEngine.Random.Range(0, 100) < Perks.instance.GetPerkPower2(SkillId.Jackpot))
        {
            coinsToDrop = 5;
        }
        if (UnityEngine.Random.Range(0, 100) < Perks.instance.GetPerkPower3(SkillId.Jackpot))
        {
            coinsToDrop++;
        }
        for (int i = 0; i < coinsToDrop; i++)
        {
            float amountPercent = coinsToDrop > 1 ? 0.7f : 0.8f;
            LootDrop.CreateLoot(LootType.Coin, transform.position, null, null, amountPercent).amount = gold;
            yield return new WaitForSeconds(0.05f);
        }
    }
    private float lastClickTime;

    /// <summary>
    /// Runs through hpBar.onDead. It plays the death animation, clears the rage time, spawns loot,
    /// updates counters, and fires onDead last.
    /// </summary>
    void Die()
    {
        animator.Play("Die");
        Game.current.enemyRageDuration = 0;
        StartCoroutine(DropCoinsCR(gold));

        // Dark bosses always pass this roll, but the exp feature checks below still apply.
        bool shouldDropExp = UnityEngine.Random.Range(0, 100) < Turtle.instance.expOrbFinalDropRatePercent || isDarkBoss;
        if (Main.instance.gameData.hasExp && shouldDropExp && exp > 0 && Game.current.hasUnlockedExpSystem)
        {
            // Two orbs drop on a doubleExpOrbChance roll. A single 5x roll applies to every orb.
            int count = UnityEngine.Random.Range(0, 100) < Turtle.instance.doubleExpOrbChance ? 2 : 1;
            bool x5 = UnityEngine.Random.Range(0, 100) < Turtle.instance.chanceOf5xEXP;
            for (int i = 0; i < count; i++)
            {
                LootDrop lootDrop = LootDrop.CreateLoot(LootType.Exp, transform.position, null, null, 1f);
                if (x5)
                    lootDrop.amount = exp * 5;
                else
                    lootDrop.amount = exp;
            }
        }

        fadeSkinnedMeshRenderer.FadeOut(0.6f);
        Game.current.enemiesKilled += 1;
        Game.current.enemiesKilledLifetime += 1;

        if (type == EnemyType.HermitKing)
        {
            Game.current.areaBossesKilled += 1;
            Game.current.areaBossesKilledLifetime += 1;
        }

        if (this.isSentinel)
        {
            Game.current.sentinelsKilledLifetime += 1;

            if (this.type == EnemyType.NaturalSentinel)
            {
                Game.current.naturalSentinelsKilled += 1;
                Game.current.naturalSentinelsKilledThisAscension += 1;

                // Drop random equips
                int count = 4;
                // Checked before the lifetime record is raised below. While that record is 2 or
                // less, 6 equips drop instead of 4.
                if (Game.current.highestLevelNaturalSentinelDefeatedLifetime <= 2) 
                {
                    count += 2;
                }
                for (int i = 0; i < count; i++)
                {
                    EquipManager.instance.DropNewRandomEquip();
                }

                // The per-ascension record is set to this level unconditionally, while the
                // lifetime record only ever rises.
                Game.current.highestLevelNaturalSentinelDefeated = this.level;
                if (this.level > Game.current.highestLevelNaturalSentinelDefeatedLifetime)
                {
                    Game.current.highestLevelNaturalSentinelDefeatedLifetime = this.level;
                }

                if (ChallengeManager.instance.currentChallenge != null && !Game.current.hasCompletedChallenge)
                {
                    ChallengeManager.instance.currentChallenge.CheckChallengeCompletion();
                }

                OnDefeatNaturalSentinel();
            }
            else
            {
                Game.current.summonedSentinelsKilled += 1;
                EquipManager.instance.DropNewRandomEquip();
            }

            UIManager.instance.expBar.TryToUnlockExpFeature(level);

            // Drop extra equips
            float equipDropRatePercentBonus = Turtle.instance.equipDropRatePercentBonus;
            // Each full 100% of bonus gives one guaranteed drop, and the remainder is a chance for
            // one more. For example, 250 gives 2 drops plus a 50% roll.
            int guaranteedCount = Mathf.FloorToInt(equipDropRatePercentBonus / 100);
            float extraChance = equipDropRatePercentBonus % 100;
            for (int i = 0; i < guaranteedCount; i++)
            {
                EquipManager.instance.DropNewRandomEquip();
            }
            if (UnityEngine.Random.Range(0f, 100f) < extraChance)
            {
                EquipManager.instance.DropNewRandomEquip();
            }
        }

        if (isBoss)
        {
            Game.current.bossesKilled += 1;
            Game.current.bossesKilledLifetime += 1;
        }

        // The chance is doubled while lifetime essence drops are 20 or fewer.
        float essenceChance = Turtle.instance.essenceDropRatePercent;
        if (Game.current.essenceDropsLootedLifetime <= 20)
        {
            essenceChance *= 2;
        }
        if (UnityEngine.Random.Range(0, 100) < essenceChance && Main.instance.gameData.hasEquipmentAndEssence && Game.current.hasEssenceFeature)
        {
            int essenceAmount = Mathf.RoundToInt(Turtle.instance.baseEssenceAmount * Turtle.instance.essenceMult);

            LootDrop.CreateLoot(LootType.Essence, transform.position, null, null, 1f).essenceAmount = essenceAmount;
        }

        if (UnityEngine.Random.Range(0, 100f) <= Turtle.instance.potionFinalDropRate && Game.current.canDropPotions && Main.instance.gameData.hasPotions)
        {
            LootDrop.CreateLoot(LootType.Potion, transform.position, null, Potion.CreateRandom(0), 1f);
        }

        Perk butterflies = Perks.instance.GetPerk(SkillId.Butterflies);
        // Needs the Butterflies perk learned, a power2 roll and an expired cooldown, and the drop
        // restarts that cooldown. Bosses get power3 rounded, others get power.
        if (butterflies.baseLevel > 0 && UnityEngine.Random.Range(0, 100f) < butterflies.power2 && butterflies.currentCooldown <= 0)
        {
            LootDrop.CreateLoot(LootType.Purplesand, transform.position, null, Potion.CreateRandom(0), 1f).PurplesandAmount = isBoss ? Mathf.RoundToInt(butterflies.power3) : butterflies.power;
            butterflies.currentCooldown = butterflies.cooldown;
        }
        if (this.isDarkBoss)
        {
            #region Dark Matter
            LootDrop lootDrop = LootDrop.CreateLoot(LootType.Dark_Matter, transform.position, null, null, 1f);
            lootDrop.darkMatterReward = this.GetDarKMatterRewardFromDefeatingBossIndex(this.darkBossIndex);
            #endregion

            #region Skill point
            // Computed before highestDarkBossIndexDefeated is raised below, so only newly passed
            // indices pay skill points.
            int spAmount = this.GetSkillPointRewardFromDefeatingDarkBossIndex(this.darkBossIndex);
            if (spAmount > 0)
            {
                Inventory.instance.AddItem(ItemType.Skill_Point, spAmount, true);
                if (Toolbox.instance.onGainedSP != null) Toolbox.instance.onGainedSP();
            }
            #endregion

            // Indices beyond the array are still counted in the totals but not per boss.
            if (this.darkBossIndex < Game.current.darkBossesDefeated.Length)
            {
                Game.current.darkBossesDefeated[this.darkBossIndex] += 1;
            }
            Game.current.darkBossesDefeatedCount += 1;
            Game.current.darkBossesDefeatedCountLifetime += 1;

            if (Game.current.highestDarkBossIndexDefeated < this.darkBossIndex)
            {
                Game.current.highestDarkBossIndexDefeated = this.darkBossIndex;
            }
            if (this.darkBossIndex > Game.current.highestDarkBossIndexDefeatedLifetime)
            {
                Game.current.highestDarkBossIndexDefeatedLifetime = this.darkBossIndex;
            }
        }

        Perk dash = Perks.instance.GetPerk(SkillId.Dash);
        // Dash can fire only when the current distance is below dash.power percent of the furthest
        // distance, e.g. under 500 with power 50 and a furthest distance of 1000. Before the first
        // death this condition always holds.
        bool isBehindFurthestDistance = Game.current.distance < Game.current.furthestDistance * dash.power / 100;
        if (Game.current.timesDiedLifetime <= 0)
        {
            isBehindFurthestDistance = true;
        }
        if (dash.baseLevel > 0
            && dash.autocast
            && dash.currentCooldown <= 0.01f
            && Game.current.isWalking
            && !Turtle.instance.isFlying
            && isBehindFurthestDistance
            && dash.TryToCast(false))
        {
            Turtle.instance.dashFx.SetActive(true);
        }

        Game.current.isFightingASummonedSentinel = false;
        foreach (Transform item in buffIcons)// SetActive false all buff icons, because the buffmanager cooldown expired before disabling them
        {
            item.gameObject.SetActive(false);
        }

        if (onDead != null) onDead();
    }

    void OnDefeatNaturalSentinel()
    {
        
    }
    #region Dark Boss Prize
    /// <summary>
    /// Rounds ceil(1.5^index) times the multiplier. For example, index 3 gives ceil(3.375) = 4
    /// before the multiplier.
    /// </summary>
    public long GetDarKMatterRewardFromDefeatingBossIndex(int darkBossIndex)
	{
        long dmAmount = (long)Mathf.Round(Mathf.Ceil(Mathf.Pow(1.5f, darkBossIndex)) * Turtle.instance.darkMatterMultiplier);
        return dmAmount;
    }

    /// <summary>
    /// Sums BossDungeon.GetSpReward for every index above the highest defeated, up to this one, so
    /// skipping ahead also pays for the skipped bosses. Returns 0 when this index is not beyond
    /// that record.
    /// </summary>
    public int GetSkillPointRewardFromDefeatingDarkBossIndex(int darkBossIndex)
    {
        var highestIndexDefeated = Game.current.highestDarkBossIndexDefeated;
        if (darkBossIndex <= highestIndexDefeated)
        {
            return 0;
        }

        int totalAmount = 0;
        for (int i = highestIndexDefeated + 1; i <= darkBossIndex; i++)
        {
            totalAmount += BossDungeon.GetSpReward(i);
        }
        return totalAmount;
    }
    #endregion
    void Update()
    {
        if (!hpBar.isAlive)
        {
            sleepDuration = 0;
        }

        if (sleepDuration > 0)
        {
            sleepDuration -= Time.deltaTime;
            rageBar.SetCanRegen(false);
            sleepIcon.gameObject.SetActive(true);
            sleepFx.SetActive(true);
            animator.enabled = false;
        }
        else
        {
            elapsed += Time.deltaTime;
            rageBar.SetCanRegen(true);
            sleepIcon.gameObject.SetActive(false);
            sleepFx.SetActive(false);
            animator.enabled = true;
        }

        // Rage divides the delay, so with a multiplier of 2 a 1.0s delay becomes 0.5s.
        float calculatedAttackDelay = attackDelay / currentRageAttackSpeedMult;

        // Attacks happen only while both fighters are alive.
        if (elapsed >= calculatedAttackDelay && Turtle.instance.hpBar.isAlive && hpBar.isAlive)
        {
            elapsed = 0;
            Attack();
        }

        boxCollider.enabled = hpBar.isAlive;

        if (rageBar.gameObject.activeSelf)
        {
            if (!hpBar.isAlive)
            {
                rageBar.gameObject.SetActive(false);
                // Once the enemy is dead, the bar is hidden and the rest of the rage logic is
                // skipped.
                return;
            }
            Game.current.enemyRageDuration = rageBar.currValue;
            if (rageBar.currValue >= rageBar.maxValue)
            {
                if (!isRaging)
                {
                    isRaging = true;
                    rageBarFillAnimator.enabled = true;
                    currentRageAttackSpeedMult = 2f;
                    // The first rage frame sets 10x damage; rage stacks then replace this with
                    // 2 raised to the stack count.
                    currentRageDamageMult = 10f;
                    // -1 never equals a floored duration, so the stack block below runs in this
                    // same frame.
                    rageStacks = -1;
                    RecalculateDamage();
                    foreach (var item in fires)
                    {
                        item.SetActive(true);
                    }
                }
                Game.current.enemyFullRageDuration += Time.deltaTime;
                // One stack is added per full second at max rage, and the damage multiplier
                // becomes 2^stacks. For example, 3.4 seconds gives 8x.
                int calculatedRageStacks = Mathf.FloorToInt(Game.current.enemyFullRageDuration);
                if (calculatedRageStacks != rageStacks)//Recalculate on a new level because we don't need to check for it every frame
                {
                    rageStacks = calculatedRageStacks;
                    currentRageDamageMult = Mathf.Pow(2, rageStacks);
                    RecalculateDamage();
                }
            }
        }
    }
    int rageStacks = 0;
    /// <summary>
    /// Phantom_Step can turn an attack into a miss when the roll is under Turtle's evasion, the
    /// perk autocasts and enough MP remains. A miss spends that MP. Otherwise dmg lands after 0.2s.
    /// </summary>
    void Attack()
    {
        animator.SetTrigger("Attack");
        float chance = UnityEngine.Random.Range(0f, 100f);
        Perk phantomStep = Perks.instance.GetPerk(SkillId.Phantom_Step);
        if (chance < Turtle.instance.evasion && phantomStep.autocast && Turtle.instance.mpBar.currValue >= phantomStep.mpCost)
        {
            ObjectPool.createText(LoadGeneralStrings.GetKey("MISS"), Turtle.instance.transform.position + new Vector3(0, 0.2f, 0));
            Turtle.instance.mpBar.decreaseCurrValue(phantomStep.mpCost, false, "white", false);
            return;
        }
        Turtle.instance.hpBar.TakeDamageAfterDelay(dmg, 0.2f, "white", 0.0f);
    }

    /// <summary>
    /// Deals 5% of Turtle's average damage, with a minimum of 1, and is throttled by
    /// minClickInterval. For example, an average of 10 gives 0.5, which is raised to 1.
    /// </summary>
    public void ClickedEnemy()
    {
        float time = Time.time;
        if (time - this.lastClickTime >= this.minClickInterval)
        {
            float clickPowerPercent = 0.05f;
            double clickPower = Turtle.instance.averageDamage * clickPowerPercent;
            if (clickPower < 1) clickPower = 1;

            hpBar.TakeDamage(clickPower, true, "white", 0, true);
            Game.current.timesTappedToDamage += 1;
            this.lastClickTime = time;
            AudioPlayer.PlaySound(0);
            ObjectPool.createObject("CFX_Hit_A Yellow", this.transform, this.transform.position + new UnityEngine.Vector3(0.3f, 0.3f, -0.1f));
        }
    }
}
