using System;
using UnityEngine;

/// <summary>
/// One caught fish, kept in the saved fish inventory. Its sale value follows the fishing manager's
/// current multipliers, so upgrades bought later raise the value of fish already held.
/// </summary>
[Serializable]
public class Fish
{
    public FishType type;
    public int level;
    public int tier;

    public Fish(FishType type, int level, int tier)
    {
        this.type = type;
        this.level = level;
        this.tier = tier;
    }

    public string displayName => LoadFishingStrings.GetKey(type.ToString());

    /// <summary>
    /// Gold when sold: base value x value multiplier x level x (tier + 1). Junk sells for a tenth;
    /// starfish sell for skill points instead of gold.
    /// </summary>
    public double price
    {
        get
        {
            if (type == FishType.Starfish)
            {
                return 0;
            }
            double value = FishingManager.instance.baseFishValue * FishingManager.instance.FishValueMultiplier * Mathf.Max(1, level) * (tier + 1);
            return type == FishType.Junk ? value * 0.1 : value;
        }
    }

    public int skillPointValue => type == FishType.Starfish ? tier + 1 : 0;
}
