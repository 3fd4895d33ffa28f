/*
 * Describes one dream-shop upgrade of a given type: its level (read from the save unless passed
 * in), the resulting power with multiplier power / 100, and its dreamsand and purplesand costs.
 * Most types scale power linearly with level, while reward types ask OfflineRewardCalculator for a
 * yield over a fixed span and keep it in power, goldOrExpGain or the pearl fields. Nothing is
 * cached, so each constructor call rereads the save.
 */
using UnityEngine;
public class HomeUpgrade
{
    public HomeUpgradeType type;
    public int level;
    public int power;
    public long pearls;
    public long shinyPearls;
    public double goldOrExpGain;
    public float powerMultiplier;
    /// <summary>
    /// Only Health overrides this, lowering it to 10.
    /// </summary>
    public int maxLevel = 50;
    public bool usesDoubleVariableInsteadOfIntegerPower;
    public float durationAndCostMultiplier = 1;
    public bool persistsThroughAscension => PersistsThroughAscensionType(type);
    /// <summary>
    /// Stat upgrades are the enum values whose underlying number is 9 or less.
    /// </summary>
    public bool isStat => (int)type <= 9;
    public double dreamsandCost
    {
        get
        {
            if (isStat)
            {
                // Cost grows fivefold per level: level 0 costs 1 × 14400 = 14400, and level 1
                // costs 72000.
                return Mathf.Pow(5, level) * 60 * 60 * 4 * durationAndCostMultiplier;
            }
            // Non-stat cost depends on the type's multiplier set in the constructor: 1200 by
            // default, 240 at 0.2 and 6000 at 5.
            return 1200 * durationAndCostMultiplier;
        }
    }
    public double purplesandCost
    {
        get
        {
            if (isStat)
            {
                // At level 0 a stat costs 14400 × 1.5 = 21600 purplesand.
                float multiplier = 1.5f;
                return dreamsandCost * multiplier;
            }
            return dreamsandCost;
        }
    }
    public static bool PersistsThroughAscensionType(HomeUpgradeType t)
    {
        // Only DreamsandRate is kept across an ascension.
        if(t == HomeUpgradeType.DreamsandRate)
        {
            return true;
        }
        return false;
    }
    public HomeUpgrade(HomeUpgradeType type, int _level = -1)
    {
        this.type = type;

        // -1 means "use the saved level". A missing entry gives 0 and a negative saved level is
        // clamped to 0, while an explicit level is used unchanged.
        if (_level == -1)
        {
            if (Game.current.dreamShopLevels.TryGetValue(type, out int lvl))
            {
                level = Mathf.Max(0, lvl);
            }
            else
            {
                level = 0;
            }
        }
        else
        {
            level = _level;
        }

        // Default growth is +50 per level, so level 0 has power 100 and a multiplier of 1.
        power = 100 + level * 50;

        float minutes = 30 * 60f;
        float hoursMultiplier = 3;
        // minutes holds 1800, so comparisonLevel is round(1800 / 3) = 600, a fixed level used by
        // reward types that should not grow with level.
        int comparisonLevel = Mathf.RoundToInt(minutes / hoursMultiplier);
        durationAndCostMultiplier = 1;

        if (type == HomeUpgradeType.Darkness || type == HomeUpgradeType.MP_Regen)
        {
            power = 100 + level * 10;
        }
        else if(type == HomeUpgradeType.Mana)
        {
            power = 100 + level * 25;
        }
        else if(type == HomeUpgradeType.Health)
        {
            power = 100 + level * 10;
            maxLevel = 10;
        }
        else if (type == HomeUpgradeType.Skill_Point)
        {
            if (Game.current.bestSpPerSecond <= 0)
            {
                //just in case this value is not found
                //reset this value if best sp/s is 0 during NG+
                Game.current.bestSpPerSecond = Game.current.previousRunSpGained/ (Game.current.previousRunPlaytime+ Game.current.durationOfflinePreviousRun);

                Debug.Log("Try to calculate bestSpPerSecond because value is " + Game.current.bestSpPerSecond);
            }
            // A rate of 0.5 SP per second gives power round(0.5 × 1800) = 900, a multiplier of 9.
            power = Mathf.RoundToInt(Game.current.bestSpPerSecond * minutes);

            // The floor is round(1800 / 180) = 10.
            int minPower = Mathf.RoundToInt(minutes / 180f);
            Debug.Log("BestSpPerSec:" + Game.current.bestSpPerSecond);
            //cap the sp per sec for abusing this upgrade
            if (Game.current.bestSpPerSecond <= 0 || Game.current.bestSpPerSecond > 999999 ||
               power < minPower)
            {
                power= minPower;
            }
        }
        else if(type == HomeUpgradeType.GoldItemType)
        {
            double goldGain = OfflineRewardCalculator.ComputeGoldGain(minutes);
            //Gold is distributed with another formula. to check whether this goldGain is lower
            //i will use a lower amount to compare such as (gold*0.2f) instead of gold.maxGold
            float reqRatio = 0.2f;
            // Raises the gain to at least 20% of current gold. With 100000 gold and a computed
            // 5000, the gain becomes 20000, then at least 10000 after rounding.
            if (goldGain < Game.current.gold * reqRatio)
            {
                goldGain = Game.current.gold * reqRatio;
            }
            goldOrExpGain = System.Math.Round(System.Math.Max(goldGain, 10000));
            usesDoubleVariableInsteadOfIntegerPower = true;
        }
        else if (type == HomeUpgradeType.EssenceItemType)
        {
            //essence gain should be constant, use comparisonLevel instead of level
            float essGainedOffline = OfflineRewardCalculator.ComputeEssenceGainedFromKills(comparisonLevel);
            power = Mathf.RoundToInt(Mathf.Max(essGainedOffline, 1));
        }
        else if (type == HomeUpgradeType.DarknessItemType)
        {
            // This 0.2 scales both the darkness yield and the cost (1200 × 0.2 = 240), and power
            // is at least 120.
            durationAndCostMultiplier = 0.2f;
            //darkness gain should be constant, use comparisonLevel instead of level
            float darknessGained = OfflineRewardCalculator.ComputeDarknessGainedFromDistanceTravelled(OfflineRewardCalculator.CalculateDistanceTravelled(comparisonLevel));
            power = Mathf.RoundToInt(Mathf.Max(darknessGained* durationAndCostMultiplier, 120f));
        }
        else if (type == HomeUpgradeType.Potion)
        {
            durationAndCostMultiplier = 5f;
            // Uses round(600 × 5) = 3000 as the level passed to the potion calculation, and power
            // is at least 1.
            int offlinePotions = OfflineRewardCalculator.CalculateOfflinePotions(Mathf.RoundToInt(comparisonLevel* durationAndCostMultiplier));
            power = Mathf.RoundToInt(Mathf.Max(offlinePotions,1));
        }
        else if (type == HomeUpgradeType.Experience_Item)
        {
            double exp = OfflineRewardCalculator.ComputeGoldGain(minutes,true);
            // EXP is at least a quarter of the EXP to next level, then at least 300.
            exp = System.Math.Max(exp, ExpBar.GetExpTnl() *0.25f);
            goldOrExpGain = System.Math.Round(System.Math.Max(exp, 300));
            usesDoubleVariableInsteadOfIntegerPower = true;
        }
        else if (type == HomeUpgradeType.Pearl)
        {
            // Pearls are returned through out parameters and power keeps its level-based default,
            // and when the type is not a stat the multiplier of 5 makes the cost 6000.
            OfflineRewardCalculator.ComputePearlsAndShinyPearlsGained(minutes, false, out pearls, out shinyPearls);

            durationAndCostMultiplier = 5;
        }

        powerMultiplier = power / 100f;
    }
}
