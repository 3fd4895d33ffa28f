using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Companion panel. Holds the list of companions that are out in the game, used by the slot counts
/// and the ascension picks.
/// </summary>
public class CompanionUI : UIPanel
{
    /// <summary>
    /// Set when the companions changed while the panel was shut; the panel rebuilds on opening.
    /// </summary>
    public bool isDirty { get; private set; }

    public void SetDirty()
    {
        isDirty = true;
    }

    /// <summary>
    /// Every companion from Unicorn up to Last (the turtle and the unreleased ones excluded). The
    /// demo gets only its own companions unless the full game's list is asked for.
    /// </summary>
    public static List<CompanionType> GetReleasedCompanionsCompleteList(bool fullGame = false)
    {
        List<CompanionType> types = new List<CompanionType>();
        bool demoOnly = Main.instance.gameData.isDemo && !fullGame;
        for (CompanionType type = CompanionType.Unicorn; type < CompanionType.Last; type++)
        {
            if (demoOnly && System.Array.IndexOf(CompanionData.DemoCompanions, type) < 0)
            {
                continue;
            }
            types.Add(type);
        }
        return types;
    }
}
