/*
 * Turns pearl and shiny pearl levels into static stat multipliers that are read across the game.
 * RecalculateBonuses rebuilds all six from 1 using the level arrays in Game.current, then has the
 * turtle recalculate its stats and raises onPearlBonusesChanged for listeners.
 */
using System;
using UnityEngine;

public class PearlBonuses : MonoBehaviour
{
    public const int PEARL_PERCENT_BONUS = 10;
    public const int SHINY_PEARL_PERCENT_BONUS = 100;
    public const int PEARL_PERCENT_BONUS_DARKMATTER = 5;
    public const int SHINY_PEARL_PERCENT_BONUS_DARKMATTER = 50;
    
    /// <summary>
    /// These hold 0 until RecalculateBonuses first runs.
    /// </summary>
    public static float HpMult = 0;
    public static float DmgMult = 0;
    public static float GoldMult = 0;
    public static float HpRegenMult = 0;
    public static float EssenceMult = 0;
    public static float DarkMatterMult = 0;
    
    public event Action onPearlBonusesChanged;

    public void RecalculateBonuses()
    {
        // Resetting before summing means repeated calls give the same result instead of stacking.
        float neutral = 1;
        DarkMatterMult = neutral;
        EssenceMult = neutral;
        HpRegenMult = neutral;
        GoldMult = neutral;
        DmgMult = neutral;
        HpMult = neutral;

        // The slots are 0 Gold, 1 Health, 2 Damage, 3 HP regen and 4 dark matter. Gold at pearl
        // level 3 and shiny level 1 gives 1 + 0.3 + 1.0 = 2.3.
        GoldMult += Game.current.pearlLevels[0] * PEARL_PERCENT_BONUS/100f + Game.current.shinyPearlLevels[0] * SHINY_PEARL_PERCENT_BONUS/100f;
        HpMult += Game.current.pearlLevels[1] * PEARL_PERCENT_BONUS/100f + Game.current.shinyPearlLevels[1] * SHINY_PEARL_PERCENT_BONUS/100f;
        DmgMult += Game.current.pearlLevels[2] * PEARL_PERCENT_BONUS/100f + Game.current.shinyPearlLevels[2] * SHINY_PEARL_PERCENT_BONUS/100f;
        HpRegenMult += Game.current.pearlLevels[3] * PEARL_PERCENT_BONUS/100f + Game.current.shinyPearlLevels[3] * SHINY_PEARL_PERCENT_BONUS/100f;
        // Dark matter uses halved rates, so pearl level 3 gives 1 + 0.15 = 1.15.
        DarkMatterMult += Game.current.pearlLevels[4] * PEARL_PERCENT_BONUS_DARKMATTER/100f + Game.current.shinyPearlLevels[4] * SHINY_PEARL_PERCENT_BONUS_DARKMATTER/100f;
        // Runs after all multipliers are final so that the turtle reads the new values.
        Turtle.instance.RecalculateStats();
        onPearlBonusesChanged?.Invoke();
    }

    [ContextMenu("Print Pearl Bonuses")]
    void PrintBonuses()
    {
        Debug.Log("HP: " + HpMult + ", " +
            "DMG: " + DmgMult + ", " +
            "Gold: " + GoldMult + ", " +
            "Regen: " + HpRegenMult + ", " +
            "Essence: " + EssenceMult + ", " +
            "DarkMatter: " + DarkMatterMult);
    }
}
