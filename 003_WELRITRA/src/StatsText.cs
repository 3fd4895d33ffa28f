/*
 * Builds the statistics text for a save as one rich-text string of localized labels and values.
 * Update rebuilds it every frame from Game.current.
 */
using System;
using TMPro;
using UnityEngine;

public class StatsText : MonoBehaviour
{
    public TextMeshProUGUI text;
    public TextMeshProUGUI patchNotesText;
    void Reset()
    {
        text = GetComponent<TextMeshProUGUI>();
    }
    /// <summary>
    /// The string is rebuilt every frame, so values that change during play stay current.
    /// </summary>
    void Update()
    {
        text.text = GetStatsTextFromGame(Game.current);
    }

    /// <summary>
    /// Static so that a save can be summarised without a scene instance. Playtime is cut to whole
    /// seconds, so 3725.8 becomes 1 h 2 min 5 s. Only the first trait is shown, as its enum name,
    /// or "-" when there are none. The boat timer lines are added only when a Toolbox instance
    /// exists.
    /// </summary>
    public static string GetStatsTextFromGame(Game game)
    {
        return $"<b><color=#00ffff>{LoadMessageStrings.GetKey("Statistics")}</color></b>\n\n" +
            $"{LoadMessageStrings.GetKey("Date started")}: {game.dateStartedGame}\n" +
            $"{LoadMessageStrings.GetKey("Playtime")}: {Game.FormatTimeSpanToString(new TimeSpan(0, 0, (int)game.totalPlaytime), false)}\n\n" +
            $"{LoadMessageStrings.GetKey("Days survived")}: {game.daysSurvived}\n" +
            $"<sprite name=People>{LoadGeneralStrings.GetKey("Settlers")}: {game.humanCount}\n" +
            $"<sprite name=Bot>{LoadGeneralStrings.GetKey("Bots")}: {game.botCount}\n" +
            $"<sprite name=House>{LoadGeneralStrings.GetKey("Buildings")}: {game.buildingSaveDatas.Length}\n" +
            $"<sprite name=Research>{LoadGeneralStrings.GetKey("Researches")}: {game.totalResearchLevels}\n" +
            $"{LoadMessageStrings.GetKey("Inventory size")}: {game.items.Count}\n" +
            $"{LoadMessageStrings.GetKey("Planks collected")}: {game.woodCollected}\n" +
            $"{LoadMessageStrings.GetKey("Fishes collected")}: {game.fishesCollected}\n" +
            $"{LoadMessageStrings.GetKey("Crates collected")}: {game.cratesCollected}\n" +
            $"{LoadMessageStrings.GetKey("Baby Seagull")}: {game.babySeagulls}\n" +
            $"{LoadMessageStrings.GetKey("Total seagulls")}: {game.babySeagullsTotal}\n" +
            $"{LoadMessageStrings.GetKey("Total times settlers injured")}: {game.injuries}\n" +
            $"{LoadMessageStrings.GetKey("Potions used")}: {game.potionsUsed}\n" +
            $"{LoadMessageStrings.GetKey("Times collected items")}: {game.timesObjectFlown}\n" +
            $"{LoadMessageStrings.GetKey("Times struck by lightning")}: {game.timesStruckByLightning}\n" +
            $"{LoadMessageStrings.GetKey("Times gifted to dog")}: {game.timesGiftedToDog}\n" +
            $"{LoadMessageStrings.GetKey("Traders dismissed")}: {game.tradersDismissed}\n" +
            $"{LoadMessageStrings.GetKey("Time of day")}: {game.dayTimer}\n" +
            $"{LoadGeneralStrings.GetKey("Traits")}: {(game.playerCharSaveData.traits != null && game.playerCharSaveData.traits.Count > 0 ? ((TraitType)game.playerCharSaveData.traits[0]).ToString() : "-")}\n" +
            $"{LoadMessageStrings.GetKey("Guidebooks found")}: {getGuideBookCount(game)}\n" +
            $"\n<b>{LoadMessageStrings.GetKey("Story")}</b>\n" +
            $"     {LoadMessageStrings.GetKey("Pier")}: {GetYesNoStringFromBoolean(game.hasBuiltPier)}\n" +
            $"     {LoadMessageStrings.GetKey("Fixed lighthouse")}: {GetYesNoStringFromBoolean(game.fixedLighthouse)}\n" +
            $"     {LoadMessageStrings.GetKey("Golden retriever")}: {GetYesNoStringFromBoolean(game.hasBoughtGoldenRetrieverFromFarmer)}\n" +
            $"     {LoadMessageStrings.GetKey("Havencat")}: {GetYesNoStringFromBoolean(game.hasBoughtHavencatFromFarmer)}\n" +
            $"     {LoadMessageStrings.GetKey("Times fed penguin")}: {game.timesFedPenguinFishTotal}\n" +
            "\n<b>###</b>\n" +
            $"     {GetUserType(game)}\n" +
            $"     {LoadMessageStrings.GetKey("Savefile Version")}: {game.GetVersion()}\n" +
            $"     {LoadMessageStrings.GetKey("Start Version")}: {game.GetVersion()}\n" +
            $"     {LoadMessageStrings.GetKey("Savefile Name")}: {game.savefileName}\n" +
            $"     {LoadMessageStrings.GetKey("Multiplayer inventory seed")}: {game.guid}" +
            (Toolbox.instance == null ? "" : 
            ($"\n     {LoadGeneralStrings.GetKey("Settler Arrival Duration")}: {Toolbox.instance.boatManager.settlerBoatElapsed.ToString("F1")}/{Toolbox.instance.boatManager.settlerBoatInterval.ToString("F1")}\n" +
            $"     {LoadGeneralStrings.GetKey("Trader Arrival Duration")}: {Toolbox.instance.boatManager.traderBoatElapsed.ToString("F1")}/{Toolbox.instance.boatManager.traderBoatInterval.ToString("F1")}")
            );
    }

    /// <summary>
    /// A demo flag wins over a paid flag; with neither set the line is blank.
    /// </summary>
    static string GetUserType(Game game)
    {
        if (game.isSteamDemoUser) return LoadMessageStrings.GetKey("Steam Demo");
        if (game.isPaidUser) return LoadMessageStrings.GetKey("Paid");
        return "";
    }

    public static string GetYesNoStringFromBoolean(bool isTrue)
    {
        return isTrue ? LoadGeneralStrings.GetKey("Yes") : LoadGeneralStrings.GetKey("No");
    }

    /// <summary>
    /// Counts the true entries, so three unlocked guidebooks out of any array length give 3.
    /// </summary>
    public static int getGuideBookCount(Game g)
    {
        int count = 0;

        for (int i = 0; i < g.guidebookUnlocked.Length; i++)
            if (g.guidebookUnlocked[i]) count++;

        return count;
    }
}
