/*
 * Decides which potion type and level drop and which icon shows for them.
 * Game.current.furthestDistance is compared with TierThresholds to pick a row of TierWeights,
 * whose five columns weigh the potion levels; GetPotionDropRates returns a copy of that row,
 * optionally shifted toward higher columns by the Seahorse_Elixir perk, and RollPotionLevel draws
 * a level from it. GetRandomPotionType picks from potionTypes, leaving out Exp_Potion until the
 * game data has exp potions. GetIcon reads the sprite arrays through the PotionManager held by
 * Toolbox.
 */
using System;
using NaughtyAttributes;
using UnityEngine;
using Random = UnityEngine.Random;

public class PotionManager : MonoBehaviour
{
    public Sprite[] hpSprites; //red
    public Sprite[] mpRegenSprites; //purple
    public Sprite[] damageSprites; //blue
    public Sprite[] speedPotionSprites; //green
    public Sprite[] yellowPotionSprites; //yellow
    public Sprite[] allStatPotionSprites; //orange
    public Sprite[] cyanPotionSprites; //cyan
    public Sprite[] greyPotionSprites; //dark grey
    public Sprite[] blackPotionSprites; //dark grey
    public Sprite[] limePotionSprites; //lime
    public Sprite[] whitePotionSprites; //white
    public Action onUsePotion;

    public const int DistanceToUnlockPotions = 150;

    /// <summary>
    /// Exp_Potion must stay last: GetRandomPotionType shortens the random range by one to leave it
    /// out.
    /// </summary>
    public static readonly BuffType[] potionTypes = new[]
    {
        BuffType.Health_Potion,
        BuffType.Damage_Potion,
        BuffType.Mana_Regen_Potion,
        BuffType.Speed_Potion,
        BuffType.SP_Potion,
        BuffType.All_Stat_Potion,
        BuffType.Gold_Potion,
        BuffType.Essence_Potion,
        BuffType.Exp_Potion,
    };

    /// <summary>
    /// Reaching TierThresholds[i] unlocks TierWeights row i + 1, and below 200 row 0 is used;
    /// twelve thresholds reach row 12, so row 13 is only reached through a positive tierOffset.
    /// </summary>
    private static readonly int[] TierThresholds = new[]
    {
        200,
        250,
        300,
        400,
        500,
        600,
        700,
        800,
        1000,
        1500,
        2000,
        2500
    };

    // Base weights — index N = weights for tier N
    private static readonly int[][] TierWeights = new[]
    {
        new[] { 99, 1, 0, 0, 0 },
        new[] { 95, 5, 0, 0, 0 },
        new[] { 90, 10, 0, 0, 0 },
        new[] { 85, 14, 1, 0, 0 },
        new[] { 75, 20, 5, 0, 0 },
        new[] { 70, 22, 8, 0, 0 },
        new[] { 63, 25, 12, 0, 0 },
        new[] { 49, 35, 15, 1, 0 },
        new[] { 47, 30, 20, 3, 0 },
        new[] { 35, 35, 25, 5, 0 },
        new[] { 30, 36, 27, 7, 0 },
        new[] { 22, 37, 30, 10, 1 },
        new[] { 10, 38, 35, 14, 3 },
        new[] { 5, 35, 45, 20, 5 },
    };

    public static float[] GetPotionDropRates(int tierOffset = 0, bool applyPotionPerkBoost = true)
    {
        // Perk power is read as a percentage and clamped, so 30 becomes 0.3 and anything over 100
        // becomes 1.
        float additivePerkPower =
            Mathf.Clamp01(Perks.instance.GetPerkPower2(SkillId.Seahorse_Elixir) / 100f);

        // Determine tier based on current distance
        float distance = Game.current.furthestDistance;
        int tier = 0;
        // Counts thresholds passed and stops at the first one not reached, since the list ascends;
        // distance 450 passes 200, 250, 300 and 400, giving tier 4 and weights 75, 20, 5, 0, 0.
        for (int i = 0; i < TierThresholds.Length; i++)
        {
            if (distance >= TierThresholds[i])
                tier = i + 1;
            else
                break;
        }

        // Clamp while allowing tierOffset to go "above" logic if intended
        tier = Mathf.Clamp(tier + tierOffset, 0, TierWeights.Length - 1);

        // Copy the base weights
        var weights = new float[TierWeights[tier].Length];
        for (int i = 0; i < weights.Length; i++)
        {
            weights[i] = TierWeights[tier][i];
        }

        // Without the boost the copied base row is returned unchanged.
        if (!applyPotionPerkBoost)
            return weights;

        if (additivePerkPower > 0f)
        {
            // Runs from the second-highest column down, moving a share of each column into the
            // next one up; the higher column was already processed, so weight moved into it is not
            // moved again. With power 0.5 and row 99, 1, 0, 0, 0, column 1 gives 0.5 to column 2,
            // then column 0 gives 49.5 to column 1, leaving 49.5, 50, 0.5, 0, 0 with the same
            // total.
            for (int i = weights.Length - 2; i >= 0; i--)
            {
                float shift = weights[i] * additivePerkPower;
                weights[i] -= shift;
                weights[i + 1] += shift;
            }
        }

        return weights;
    }


    /// <summary>
    /// Returns the next threshold not yet reached, or null once all are passed; at distance 450 the
    /// tier is 4 and the result is 500.
    /// </summary>
    public static int? GetNextImprovementDistance()
    {
        float distance = Game.current.furthestDistance;

        int tier = 0;
        for (int i = 0; i < TierThresholds.Length; i++)
        {
            if (distance >= TierThresholds[i])
                tier = i + 1;
            else
                break;
        }

        if (tier >= TierWeights.Length - 1)
            return null;

        if (tier >= TierThresholds.Length)
            return null;

        return TierThresholds[tier];
    }


    public static int RollPotionLevel(int tierOffset = 0)
    {
        // Adds 1 to the column picked by Toolbox.Choose so the first column maps to level 1.
        return Toolbox.Choose(GetPotionDropRates(tierOffset)) + 1;
    }

    public static BuffType GetRandomPotionType()
    {
        int excludeCount = 0;
        if (!Main.instance.gameData.hasExpPotions)
            excludeCount = -1;
        // Random.Range with ints excludes its maximum, so potionTypes.Length as the bound allows
        // every entry and Length - 1 drops the last one, Exp_Potion.
        return potionTypes[UnityEngine.Random.Range(0, potionTypes.Length + excludeCount)];
    }


    public static Sprite GetIcon(BuffType buffType, int level)
    {
        PotionManager pm = Toolbox.instance.potionManager;

        // Only hpSprites bounds the level, so every other sprite array needs at least as many
        // entries.
        if (level < 1 || level > pm.hpSprites.Length)
        {
            Debug.LogError($"{buffType} potion should not be level {level}!");
            return null;
        }

        switch (buffType)
        {
            case BuffType.Health_Potion:
                return pm.hpSprites[level - 1];
            case BuffType.Damage_Potion:
                return pm.damageSprites[level - 1];
            case BuffType.Mana_Regen_Potion:
                return pm.mpRegenSprites[level - 1];
            case BuffType.Speed_Potion:
                return pm.speedPotionSprites[level - 1];
            case BuffType.SP_Potion:
                return pm.greyPotionSprites[level - 1];
            case BuffType.All_Stat_Potion:
                // Once exp potions exist, Exp_Potion takes the orange sprites and All_Stat_Potion
                // switches to white.
                if (!Main.instance.gameData.hasExpPotions)
                    return pm.allStatPotionSprites[level - 1];
                else
                    return pm.whitePotionSprites[level - 1];
            case BuffType.Gold_Potion:
                return pm.yellowPotionSprites[level - 1];
            case BuffType.Essence_Potion:
                return pm.cyanPotionSprites[level - 1];
            case BuffType.Darkness_Potion:
                return pm.blackPotionSprites[level - 1];
            case BuffType.Exp_Potion:
                return pm.allStatPotionSprites[level - 1];
            // Any other buff type falls back to the damage potion sprites.
            default:
                return pm.damageSprites[level - 1];
        }
    }


    public void CheatDebugGainRandomPotion()
    {
        // Holding Left Shift spawns a loot drop at this object's position; otherwise the potion
        // goes straight into the inventory.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            LootDrop.CreateLoot(LootType.Potion, this.transform.position, null, Potion.CreateRandom());
        }
        else
        {
            BuffType potionType = GetRandomPotionType();
            // Level is drawn uniformly from 1 to 6, as the int Random.Range excludes 7, bypassing
            // the distance-based weights.
            int randomLevel = Random.Range(1, 7);
            PotionInventory.instance.AddItem(potionType, randomLevel, 1);
            MessageScript.instance.displayMessageDirectly($"Gain: {potionType.ToString()} L{randomLevel}", 2f);
        }
    }
}
