/*
 * Prices and runs dark-boss summons, which are paid in darkness. GetDarknessCost scales a base of
 * 200 by 1.3 per boss index and by the challenge and ascension multipliers, and it stores the
 * challenge part in challengeCostMultiplier for the kill-count panel to read. Update auto-summons
 * the chosen boss each frame while enough darkness is held. TryToSummon checks blocking states and
 * spends the darkness, then either spawns the boss or, under fast clear, pays out a tenth of its
 * reward at once through GetDungeonBossReward.
 */
using UnityEngine;

public class BossDungeon : MonoBehaviour
{
    public float challengeCostMultiplier;

    public const int SP_REWARD_PER_BOSS = 5;
    /// <summary>
    /// Grows linearly with the boss index: index 0 gives 5 and index 2 gives 15.
    /// </summary>
    public static int GetSpReward(int bossIndex)
    {
        return SP_REWARD_PER_BOSS * (bossIndex + 1);
    }
    
    /// <summary>
    /// Also writes challengeCostMultiplier as a side effect, so that field reflects only the last
    /// index priced. For index 2 with both multipliers at 1: 1.3^2 × 200 = 1.69 × 200 = 338.
    /// </summary>
    public double GetDarknessCost(int index)
    {
        challengeCostMultiplier = 1f;
        if (Game.current.IsDoingChallenge(ChallengeId.EscalatingTribute))
        {
            // With no dark bosses defeated this is 80 / 100 = 0.8; each defeat adds the per-defeat
            // percent to the 80.
            challengeCostMultiplier = (80 + Challenge.EscalatingTribute_PERCENT_COST_INCREASE * Game.current.darkBossesDefeatedCount) / 100f;
        }
        return System.Math.Round(System.Math.Pow(1.3, index) * 200 * challengeCostMultiplier * Ascension.SummonBossDarknessCostMult);
    }

    void Update()
    {
        // Auto-summon passes isManualSummon as false, so TryToSummon still requires the
        // The_Dark_Awakens skill and, unless fast clear is on, the spawn cooldown.
        if (Game.current.bossIndexToAutoSummon >= 0 && Game.current.darkness >= autoSummonCost &&
            Game.current.hasUnlockedBossDungeons)
        {
            TryToSummon(Game.current.bossIndexToAutoSummon, false, false);
        }
    }
    
    /// <summary>
    /// A negative index means auto-summon is off, and the cost is then 0.
    /// </summary>
    public double autoSummonCost => Game.current.bossIndexToAutoSummon < 0 ? 0 : GetDarknessCost(Game.current.bossIndexToAutoSummon);

    public const int DistanceToUnlockBossDungeon = 101;

    public bool TryToSummon(int index, bool showMessages, bool isManualSummon)
    {
        if (Turtle.instance.isFlying)
        {
            if (showMessages)
            {
                MessageScript.instance.DisplayMessageWithKey("Unable to summon while using jetpack.");
            }
            return false;
        }
        if (Enemy.instance.type != EnemyType.Normal && Enemy.instance.hpBar.isAlive)
        {
            if (showMessages)
            {
                MessageScript.instance.DisplayMessageWithKey("Unable to summon while fighting a special enemy.");
            }
            return false;
        }

        if (Toolbox.instance.enemySpawner.needsToSpawnWorldSentinelOrAreaBoss)
            return false;

        // Manual summons skip this skill requirement and the spawn cooldown check below.
        if (Perks.instance.GetSkillLevel(SkillId.The_Dark_Awakens) == 0 && isManualSummon == false)
            return false;
        
        if (!Toolbox.instance.enemySpawner.elapsedCooldownToSpawnNewMonster && !isManualSummon && !Game.current.fastClearBossDungeons)
            return false;

        double cost = GetDarknessCost(index);;
        if (Game.current.darkness >= cost)
        {
            Game.current.darkness -= cost;

            // Fast clear applies only once at least one dark boss has been defeated; before that
            // the boss is spawned normally. The cast truncates the dark matter share, so 25 × 0.1
            // = 2.5 becomes 2.
            if (Game.current.fastClearBossDungeons && Game.current.highestDarkBossIndexDefeated >= 0)
            {
                float percentReceived = 0.1f;
                GetDungeonBossReward(index, out var gold, out var exp, out var darkMatter);
                Game.current.gold += gold * percentReceived;
                Game.current.exp += exp * percentReceived;
                Inventory.instance.AddItem(ItemType.Dark_Matter, (long)(darkMatter * percentReceived));
            }
            else
            {
                Toolbox.instance.enemySpawner.SpawnNewEnemy(EnemyType.DarkBoss, index);
            }
            return true;
        }
        else
        {
            // Unlike the other refusals, this message is shown even when showMessages is false.
            MessageScript.instance.displayMessageDirectly("Not enough " + Item.GetSprite(ItemType.Darkness) + "\n<color=yellow>" + "(" + Game.ConvertToString(Game.current.darkness) + " / " + Game.ConvertToString(cost) + ")</color>", 2);
            return false;
        }
    }

    public static void GetDungeonBossReward(int darkBossIndex, out double gold, out double exp, out long darkMatter)
    {
        // Boss index 0 is rewarded as level 10 and index 4 as level 50.
        int level = (darkBossIndex + 1) * 10;
        gold = Enemy.instance.GetGoldAtLevel(level) * Enemy.DarkBossGoldMultiplier;
        exp = Main.instance.gameData.hasExp ? Enemy.GetExpAtLevelStatic(level, true, EnemyType.DarkBoss) : 0;
        darkMatter = Enemy.instance.GetDarKMatterRewardFromDefeatingBossIndex(darkBossIndex);
    }
}
