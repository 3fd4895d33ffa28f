/*
 * Builds the statistics text each time the panel is enabled, but only in the game scene, where
 * Turtle.instance and Inventory.instance exist. It reads lifetime records, the current run, the
 * previous run and whole-file totals from the save. Labels are localized, and values come from
 * Game.current except the highest turtle stat, which is scanned here, and the coral count, which
 * comes from the inventory.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using WELRITRA;

public class StatScreen : MonoBehaviour
{
    public TMP_Text text;

    private void OnEnable()
    {
        // Outside the game scene the text is left as it was.
        if (!Scenes.isGameScene)
        {
            return;
        }

        // Starting at 0 means a turtle whose stats are all zero or below shows 0.
        int highestStat = 0;
        for (int i = 0; i < Turtle.instance.stats.Length; i++)
        {
            if (Turtle.instance.stats[i] > highestStat)
            {
                highestStat = Turtle.instance.stats[i];
            }
        }

        // Sections follow one another: lifetime records, then grey headers for the current run,
        // the previous run and the file. Large values go through Game.ConvertToString, while some
        // counts are concatenated raw, such as fish caught, ascensions, previous dark matter and
        // previous distance. Corals show as (spent+unspent). Best SP per second is followed by the
        // run SP and duration in seconds it came from. The version reads as v major.version.minor.
        text.text = LoadGeneralStrings.GetKey("Furthest:") + " " + Game.ConvertToString(Game.current.furthestDistance) + " m" +

            "\n" + LoadGeneralStrings.GetKey("Equipment Found") + ": " + Game.current.equipmentsFoundLifetime +
            "\n" + LoadGeneralStrings.GetKey("Highest gold") + ": " + Game.ConvertToString(Game.current.highestGold) +

            "\n" + LoadGeneralStrings.GetKey("Highest damage dealt") + ": " + Game.ConvertToString(Game.current.highestDamageDealt) +
            "\n" + LoadGeneralStrings.GetKey("Highest stat") + ": " + highestStat +

            "\n" + LoadGeneralStrings.GetKey("SP Spent") + ": " + Game.ConvertToString(Game.current.GetTotalSpSpent()) +

            "\n" + LoadGeneralStrings.GetKey("Skill levels") + ": " + Game.current.GetTotalSkillLevels() +
            "\n" + LoadGeneralStrings.GetKey("Passive levels") + ": " + Game.current.GetTotalPassiveLevels() +
            "\n" + LoadGeneralStrings.GetKey("Monsters killed") + ": " + Game.ConvertToString(Game.current.enemiesKilledLifetime) +
            "\n" + LoadGeneralStrings.GetKey("Area bosses killed") + ": " + Game.ConvertToString(Game.current.areaBossesKilledLifetime) +

            "\n" + LoadGeneralStrings.GetKey("Dungeon bosses defeated") + ": " + Game.ConvertToString(Game.current.darkBossesDefeatedCountLifetime) +
            "\n" + LoadGeneralStrings.GetKey("Highest level sentinel defeated") + ": " + Game.current.highestLevelNaturalSentinelDefeated +
            "\n" + LoadGeneralStrings.GetKey("Fish Caught") + ": " + Game.current.fishCaughtLifetime +
            "\n" + LoadGeneralStrings.GetKey("Starfish Caught") + ": " + Game.current.starfishCaughtLifetime +
            "\n" + LoadGeneralStrings.GetKey("Junk caught") + ": " + Game.current.junkCaughtLifetime +
            "\n" + string.Format("{0}: ({1}+{2})", LoadGeneralStrings.GetKey("Corals (spent+unspent)"),  Game.current.GetTotalCoralsSpent(), Inventory.instance.getItemCount(ItemType.Coral)) +
            "\n" + LoadGeneralStrings.GetKey("Ascensions") + ": " + Game.current.ascensions +
            "\n" + LoadGeneralStrings.GetKey("Previous ascension time") + ": " + Game.FormatTimeSpanToString(Game.current.previousAscensionPlaytime) +
            "\n" + LoadGeneralStrings.GetKey("Best SP per sec") + ": " + Game.ConvertToString(Game.current.bestSpPerSecond) + " (" + Game.ConvertToString(Game.current.bestRunSp) + " SP / " + Game.ConvertToString(Game.current.bestRunDuration) + "s)" +

            "\n<color=grey>---" + LoadGeneralStrings.GetKey("Current Run Stats") + "---</color>" +
            "\n" + LoadGeneralStrings.GetKey("EXP gained") + ": " + Game.ConvertToString(Game.current.expGainedThisRun) +
            "\n" + LoadGeneralStrings.GetKey("Run time") + ": " + Game.FormatTimeSpanToString(Game.current.runPlaytime) +
            "\n" + LoadGeneralStrings.GetKey("Dark Matter gained") + ": " + Game.ConvertToString(Game.current.darkMatterThisRun) +

            "\n<color=grey>---" + LoadGeneralStrings.GetKey("Previous Run Stats") + "---</color>" +
            "\n" + LoadGeneralStrings.GetKey("Playtime") + ": " + Game.FormatTimeSpanToString(Game.current.previousRunPlaytime) +
            "\n" + string.Format(LoadGeneralStrings.GetKey("Previous {0}"), Item.GetSprite(ItemType.Skill_Point)) + ": " + Game.ConvertToString(Game.current.previousRunSpGained) +
            "\n" + string.Format(LoadGeneralStrings.GetKey("Previous {0}"), Item.GetSprite(ItemType.Experience)) + ": " + Game.ConvertToString(Game.current.expGainedPreviousRun) +
            "\n" + string.Format(LoadGeneralStrings.GetKey("Previous {0}"), Item.GetSprite(ItemType.Dark_Matter)) + ": " + Game.current.darkMatterPreviousRun +
            "\n" + LoadGeneralStrings.GetKey("Previous distance") + ": " + Game.current.previousRunDistance + "m" +

            "\n<color=grey>---" + LoadGeneralStrings.GetKey("File Stats") + "---</color>" +
            "\n" + LoadGeneralStrings.GetKey("Playtime") + ": " + Game.FormatTimeSpanToString(Game.current.totalPlaytime) +
            "\n" + LoadGeneralStrings.GetKey("Offline duration") + ": " + Game.FormatTimeSpanToString(Game.current.totalOfflineDurationLifetime) +
            "\n" + LoadGeneralStrings.GetKey("Version started") + ": v" + Game.current.startMajorVersion + "." + Game.current.startVersion + "." + Game.current.startMinorVersion; ;
    }
}
