using System;
using UnityEngine;

public class OfflineRewardCalculator
{
    /// <summary>
    /// Calculates the total distance traveled for the given monstersKilled.
    /// </summary>
    /// <param name="monstersKilled"></param>
    /// <returns></returns>
    public static float CalculateDistanceTravelled(int monstersKilled)
    {
        float multiplier = Perks.instance.GetPerkPower2(SkillId.Dash);
        float extraDistanceFromKills = monstersKilled * .25f * multiplier;
        // e.g. 100 kills add 100 * 0.25 * Dash power on top of the distance walked between spawns.
        return (monstersKilled * EnemySpawner.baseSpawnInterval * Turtle.instance.moveSpeed) + extraDistanceFromKills;
    }
    public static double ComputeGoldGain(float secondsOffline, bool computeExpInstead = false)
    {
        Turtle tt = Turtle.instance;

        // ---------- throughput ----------
        double damagePerSec = CalculateAverageDamage(tt) / tt.attackDelay;

        // Use live-ish level estimate (85% of furthestDistance for level lag)
        int level = EnemySpawner.GetLevelFromDistance(Game.current.furthestDistance * 0.85f);
        double expectedHpAtLevel = Enemy.GetMaxHpAtLevel(level, false, true);

        // Approx time to kill one monster, including spawn interval and small overheads
        const float overhead = 0.2f; // attack windup + light animation slack
        // e.g. 1000 HP at 100 DPS with a 1 s spawn interval gives 10 + 1 + 0.2 = 11.2 s per kill.
        double secondsPerKill =
            (expectedHpAtLevel / damagePerSec) + EnemySpawner.baseSpawnInterval + overhead;

        // Some efficiency loss from miss/jitter, katana timing, etc.
        const float efficiency = .90f;
        double killsDesired = (secondsOffline / secondsPerKill) * efficiency;
        // Truncated, so fractional kills are dropped.
        int killsAwardable = (int)killsDesired;

        if (computeExpInstead)
        {
            //This calculation is a bit wonky. 
            int lvlToKillDb = 50;
            // The division is integer, so kills under 50 give no bosses; e.g. 149 kills gives 2.
            int numBossMonsters = Mathf.RoundToInt((float)(killsAwardable / lvlToKillDb));
            double expPerKilledBoss = Enemy.GetExpAtLevelStatic(level, true, EnemyType.DarkBoss);
            double expFromBossMonsters = numBossMonsters * expPerKilledBoss;

            // Drop rate is capped at 100%, so exp is never multiplied above 1.
            float realPctGain = Mathf.Min(tt.expOrbFinalDropRatePercent / 100f, 1);
            return ((killsAwardable * Enemy.GetExpAtLevelStatic(level, false, EnemyType.Normal)) + expFromBossMonsters) * realPctGain;
        }
        else//gold calc
        {
            // ---------- Treasure Hunter / Jackpot weighting ----------
            float glitterPct = Mathf.Clamp01(Perks.instance.GetPerkPower2(SkillId.Treasure_Hunter) / 100f);
            float glitterX = Mathf.Max(1f, Perks.instance.GetPerkPower(SkillId.Treasure_Hunter));
            // Expected multiplier: the proc chance times its factor, else 1; e.g. 20% at 3x gives
            // 0.8 + 0.6 = 1.4.
            double glitterWeight = (1.0 - glitterPct) * 1.0 + glitterPct * glitterX;

            float darkPct = Mathf.Clamp01(Perks.instance.GetPerkPower2(SkillId.Jackpot) / 100f);
            float darkX = Mathf.Max(1f, Perks.instance.GetPerkPower(SkillId.Jackpot));
            double darkWeight = (1.0 - darkPct) * 1.0 + darkPct * darkX;

            double goldPerKill = Enemy.GetGoldAtLevelStatic(level) * glitterWeight * darkWeight;
            double goldEarned = killsAwardable * goldPerKill;
            return goldEarned;
        }
    }

    public static double ComputePurplesandGained(double secondsOffline)
    {
        int skillLevel = Perks.instance.GetSkillLevel(SkillId.Butterflies);
        // Without the Butterflies skill no purplesand is granted.
        if (skillLevel <= 0) return 0;
        float SIP_INTERVAL_SECONDS = 4f;//Same value as in Sip chest reward.  
        float percentChance = Perks.instance.GetPerkPower2(SkillId.Butterflies);
        int perkLevel = Perks.instance.GetPerkPower(SkillId.Butterflies);
        // One roll every 4 seconds; e.g. 3600 s at 10% and power 2 gives 900 * 0.1 * 2 = 180.
        return Math.Round((secondsOffline / SIP_INTERVAL_SECONDS) * percentChance/100 * perkLevel);
    }

    /// <summary>
    /// Calculates the darkenss gained from distance travelled. 
    /// </summary>
    /// <param name="distTravelled"></param>
    /// <returns></returns>
    public static float ComputeDarknessGainedFromDistanceTravelled(float distTravelled)
    {
        if (Game.current.hasUnlockedBossDungeons)
        {
            // One darkness per unit of distance, scaled by the multiplier, only once boss dungeons
            // are unlocked.
            return (distTravelled / 1) * Turtle.instance.darknessMultiplier;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Calculates the average damage you would do. Should be very close to what your avg damage stat says in options panel.
    /// </summary>
    /// <param name="tt">Turtle object that has all the turtle stats</param>
    /// <returns></returns>
    public static double CalculateAverageDamage(Turtle tt)
    {
        double baseDmg = tt.averageDamage;

        // Clamp percentages.
        double critRate = Mathf.Clamp01((float)(tt.critRate / 100.0));
        double superCritRate = Mathf.Clamp01((float)(tt.superCritRate / 100.0));
        double megaCritRate = Mathf.Clamp01((float)(tt.megaCritRate / 100.0));
        double ultraCritRate = Mathf.Clamp01((float)(tt.ultraCritRate / 100.0));
        double omegaCritRate = Mathf.Clamp01((float)(tt.omegaCritRate / 100.0));

        // Keep odds in [0..1] and damage multipliers where 1.0 = no effect.
        double critDmg = tt.critDmg / 100.0;
        double superCritDmg = tt.superCritDmg;
        double megaCritDmg = tt.megaCritDmg;
        double ultraCritDmg = tt.ultraCritDmg;
        double omegaCritDmg = tt.omegaCritDmg;

        // Per-tier expected multiplier = 1 + p*(d - 1)
        double dmgMultCrit = 1.0 + critRate * (critDmg - 1.0);
        double dmgMultSuper = 1.0 + superCritRate * (superCritDmg - 1.0);
        double dmgMultMega = 1.0 + megaCritRate * (megaCritDmg - 1.0);
        double dmgMultUltra = 1.0 + ultraCritRate * (ultraCritDmg - 1.0);
        double dmgMullOmega = 1.0 + omegaCritRate * (omegaCritDmg - 1.0);

        return baseDmg * dmgMultCrit * dmgMultSuper * dmgMultMega * dmgMultUltra * dmgMullOmega;
    }

    /// <summary>
    /// Returns the exact number of essence gained for the given number of monsters killed.
    /// </summary>
    /// <param name="monstersKilled"></param>
    /// <returns></returns>
    public static float ComputeEssenceGainedFromKills(int monstersKilled)
    {
        // Zero or negative kills return 0 before the multiplications.
        if (monstersKilled <= 0) return 0;
        float expectedEssencePerKill =
            Turtle.instance.baseEssenceAmount
            * Turtle.instance.essenceDropRatePercent / 100f
            * Turtle.instance.essenceMult;

        float totalEssence = monstersKilled * expectedEssencePerKill;
        totalEssence = Mathf.Round(totalEssence);
        // Zeroed when equipment and essence are switched off in game data.
        if (!Main.instance.gameData.hasEquipmentAndEssence) totalEssence = 0;
        return totalEssence;
    }

    /// <summary>
    /// Returns the final number of potions gained from offline monster kills.
    /// </summary>
    /// <param name="monstersKilled">Number of monsters killed while offline</param>
    /// <returns>Number of potions gained (rounded down)</returns>
    public static int CalculateOfflinePotions(int monstersKilled)
    {
        if (monstersKilled <= 0) return 0;

        // Get the final potion drop rate (already includes perk bonuses, etc.)
        float potionDropRate = Turtle.instance.potionFinalDropRate / 100f;

        // Calculate expected potions and round down
        return Mathf.FloorToInt(monstersKilled * potionDropRate);
    }

    /// <summary>
    /// Computes how many Pearls and Shiny Pearls should be awarded while offline.
    /// </summary>
    /// <param name="secondsOffline">Elapsed offline seconds</param>
    /// <param name="addPearlsToInventory">If true, directly adds the currencies to Inventory.</param>
    /// <param name="pearls">[out] Pearls to award.</param>
    /// <param name="shinyPearls">[out] Shiny Pearls to award.</param>
    public static void ComputePearlsAndShinyPearlsGained(double secondsOffline, bool addPearlsToInventory, out long pearls, out long shinyPearls)
    {
        int catchesSimulated = 0;
        int fishToGain = 0;
        double goldFromAutoSoldFish = 0;

        int previousFishCount = Game.current.fishes.Count;

        // Simulate fishing-related timers first to find how many catches/sells can happen
        SimulateFishingOffline(secondsOffline, previousFishCount, out fishToGain, out goldFromAutoSoldFish, out catchesSimulated, true);

        // --- Pearls ---
        float pearlChance = FishingManager.instance.PearlChance / 100f;
        int pearlsPerSuccess = FishingManager.instance.PearlAmount;
        // Effective accuracy: CurrentAccuracyPercent is stored as 0..125 (100 = perfect)
        float effectiveAccuracy = FishingManager.instance.CurrentAccuracyPercent / 100f;

        double pearlRemainder = 0;

        double expectedPearls = ComputeExpectedPearls(catchesSimulated, pearlChance, pearlsPerSuccess, effectiveAccuracy);
        // The remainder is reset inside the call, so the fraction is dropped; e.g. 4.7 expected
        // gives 4.
        pearls = GrantWithRemainder(expectedPearls, ref pearlRemainder);

        if (addPearlsToInventory && pearls > 0)
        {
            Inventory.instance.AddItem(ItemType.Pearl, pearls, true);
        }

        // --- Shiny Pearls ---
        float shinyPearlChance = FishingManager.instance.ShinyPearlChance / 100f;
        // Shiny pearls use the regular pearl amount per success.
        int shinyPearlPerSuccess = FishingManager.instance.PearlAmount;

        double expectedShiny = ComputeExpectedPearls(catchesSimulated, shinyPearlChance, shinyPearlPerSuccess, effectiveAccuracy);
        shinyPearls = GrantWithRemainder(expectedShiny, ref pearlRemainder);

        if (addPearlsToInventory && shinyPearls > 0)
        {
            Inventory.instance.AddItem(ItemType.Shiny_Pearl, shinyPearls, true);
        }
    }

    public static void SimulateFishingOffline(double secondsOffline, int previousFishCount, out int fishToGain, out double goldFromAutoSoldFish, out int catchesSimulated, bool simulateOnly = false)
    {
        goldFromAutoSoldFish = 0;
        catchesSimulated = 0;
        // Capture manager settings and current state.
        float catchInterval = FishingManager.instance.CurrentCatchTime;
        float autoSellInterval = FishingManager.instance.CurrentSellInterval;
        int inventorySlots = FishingManager.instance.CurrentInventorySlots;
        int fishCount = Game.current.fishes.Count; // caught-but-unsold

        // Interval floored to stop a zero or negative value from stalling the loop.
        if (catchInterval < 0.0001f) catchInterval = 0.0001f;
        if (autoSellInterval < 0f) autoSellInterval = 0f;

        // Time model:
        //  ticking the current cycles FIRST (two-stage, no phase shift).
        double remaining = secondsOffline;

        // Time until next fire for each timer. Persist leftover from today's elapsed.
        float nextCatch = Mathf.Max(0.0001f, catchInterval - FishingManager.instance.elapsed);
        // A zero sell interval disables selling by making its timer infinite.
        float nextSell = (autoSellInterval > 0f) ? Mathf.Max(0.0001f, autoSellInterval - FishingManager.instance.sellElapsed) : float.PositiveInfinity;
        bool prevSuppress = FishingManager.instance.suppressPearlAwardsDuringOffline;
        // Pearl awards are muted during the simulation and the previous setting is restored
        // afterward.
        FishingManager.instance.suppressPearlAwardsDuringOffline = true;
        // A few thousand iterations is plenty; capping avoids pathological tiny-interval loops.
        const int hardCap = 500000;
        int iterations = 0;

        while (remaining > 0.0)
        {
            // Jumps to whichever timer fires next, not in fixed steps.
            float dt = (nextCatch < nextSell) ? nextCatch : nextSell;

            // Safety: if both are infinite (autoSell = 0 and computed 0?), break.
            if (float.IsInfinity(dt) || dt <= 0f || dt > remaining) break;

            remaining -= dt;
            nextCatch -= dt;
            nextSell -= dt;

            // Handle events that come due at the same advanced time, in TicTimer() order:
            // catch first, then sell.
            if (nextCatch <= 0f)
            {
                // A full inventory skips the catch but still uses up the catch time.
                if (fishCount < inventorySlots)
                {
                    if (!simulateOnly)
                    {
                        FishingManager.instance.CatchFish();
                        fishCount = Game.current.fishes.Count;
                    }
                    else
                    {
                        fishCount += 1;
                    }
                    catchesSimulated++;
                }
                // Advance to next catch regardless of inventory capacity (mirrors TicTimer)
                nextCatch += catchInterval;
            }

            if (nextSell <= 0f)
            {
                if (autoSellInterval > 0f && fishCount > 0)
                {
                    if (!simulateOnly)
                    {
                        double gold = FishingManager.instance.SellOneFish();
                        goldFromAutoSoldFish += gold;
                        fishCount = Game.current.fishes.Count;
                    }
                    else
                    {
                        fishCount = Mathf.Max(0, fishCount - 1);
                    }
                }

                if (autoSellInterval > 0f)
                {
                    nextSell += autoSellInterval;
                }
                else
                {
                    nextSell = float.PositiveInfinity; // disable until re-enabled
                }
            }

            // Keep the loop bounded.
            iterations++;
            // Stops after 500000 events even if offline time remains.
            if (iterations >= hardCap) break;
        }
        FishingManager.instance.suppressPearlAwardsDuringOffline = prevSuppress;
        // Everything already adjusted by CatchFish() / SellOneFish().
        if (!simulateOnly)
        {
            // Clamped at 0 because sales can leave fewer fish than before.
            fishToGain = Game.current.fishes.Count - previousFishCount;
            if (fishToGain < 0) fishToGain = 0;
        }
        else
        {
            fishToGain = catchesSimulated;
        }
    }

    // Converts a floating-point expectation into an integer reward using a rolling remainder.
    private static int GrantWithRemainder(double expected, ref double remainder)
    {
        // The carried remainder is cleared on entry, so each call floors its own expectation.
        remainder = 0;
        double total = expected + remainder;
        if (total < 0) total = 0;
        // Floors through float, so very large totals lose precision.
        int award = Mathf.FloorToInt((float)total);
        remainder = total - award;
        return award;
    }

    // Single success uses guaranteed accuracy; only successes roll pearl chance.
    private static double ComputeExpectedPearls(int catches, float pearlChance, int pearlsPerSuccess, float effectiveAccuracy)
    {
        if (catches <= 0) return 0;
        if (pearlChance <= 0f || pearlsPerSuccess <= 0) return 0;
        if (effectiveAccuracy <= 0f) return 0;

        // Expected pearls per catch attempt
        return (double)catches * (double)effectiveAccuracy * pearlChance * pearlsPerSuccess;
    }
}
