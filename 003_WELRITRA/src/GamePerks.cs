using System.Collections.Generic;

/// <summary>
/// The part of the saved game that prices its skill levels with the perks' own costs; apart from
/// Game.cs because it needs the idle adventure's Perk class.
/// </summary>
public partial class Game
{
    public int GetTotalSpSpent()
    {
        return GetTotalCost(false);
    }

    public int GetTotalCoralsSpent()
    {
        return GetTotalCost(true);
    }

    /// <summary>
    /// What the saved levels cost, summed level by level at today's prices; ascension perks (ids
    /// from 200 on) cost corals, the others skill points.
    /// </summary>
    int GetTotalCost(bool ascensionPerks)
    {
        int total = 0;
        foreach (KeyValuePair<SkillId, int> pair in skillLevels)
        {
            if (((int)pair.Key >= 200) != ascensionPerks)
                continue;
            Perk perk = Perks.instance.GetPerk(pair.Key);
            for (int level = 0; level < pair.Value; level++)
                total += perk.GetSpCostAtLevel(level);
        }
        return total;
    }
}
