/*
 * Sends the current save's lifetime stats to Steam leaderboards through
 * SteamLeaderboardManager.UpdateScore, after a chain of guard clauses that each return early. The
 * guards stop a non-Steam build or a cheating flag, a lifetime SP total out of range, a save
 * without the post-1.0 flag, the editor or one fixed persona name, and a fixed list of excluded
 * persona names. Past the guards, nothing is sent unless the leaderboard manager reports it is
 * initialized. The two speedrun boards are sent only for a won game, and SP Per Minute only when
 * positive; the persona name is then stored in the save.
 */
using System.Linq;
using Steamworks;
using UnityEngine;

public class SubmitLeaderboard : MonoBehaviour
{
    private void Start()
    {
    }

    public static void SubmitScores()
    {
        // The lifetime SP total is corals already spent plus corals still held, kept as a long for
        // the range check below.
        long totalSpSpentLifetime = Game.current.GetTotalCoralsSpent() + Inventory.instance.getItemCount(ItemType.Coral);
        Debug.Log(totalSpSpentLifetime);
        //Cheating if more than 999,990 coral (exceeded the 999,999 limit) or if negative coral count

        //no need if there is no steam
        if (!Main.instance.gameData.isSteam || Game.current.isCheating)
        {
            Debug.LogError("Not Steam, or cheating. Can't submit scores");
            return;
        }
        // Totals of 999,990 or more, or negative ones, end the submission with nothing logged; for
        // example, 999,995 returns here.
        if (totalSpSpentLifetime >= 999990 || totalSpSpentLifetime < 0)
        {
            return;
        }
        // Only saves whose isSavefileCreatedAfter1PointZero flag is true get past this point.
        if (!Game.current.isSavefileCreatedAfter1PointZero)
        {
            Debug.Log("Save file created before 1.0");
            return;
        }
        // Running in the editor, or under one specific persona name, also blocks submission.
        if (Application.isEditor || SteamFriends.GetPersonaName() == "welritra291")
        {
            Debug.LogError("Editor or SteamID 'welritra291' cannot submit scores");
            return;
        }

        //Auto-exclude banned players
        if (SteamFriends.GetPersonaName() == "BannedUser01" || 
            SteamFriends.GetPersonaName() == "BannedUser02" || 
            SteamFriends.GetPersonaName() == "BannedUser03" || 
            SteamFriends.GetPersonaName() == "BannedUser04" || 
            SteamFriends.GetPersonaName() == "BannedUser05" || 
            SteamFriends.GetPersonaName() == "BannedUser06" || 
            SteamFriends.GetPersonaName() == "BannedUser07" ||
            SteamFriends.GetPersonaName() == "BannedUser08" || 
            SteamFriends.GetPersonaName() == "BannedUser09" || 
            SteamFriends.GetPersonaName() == "BannedUser10" || 
            SteamFriends.GetPersonaName() == "BannedUser11" || 
            SteamFriends.GetPersonaName() == "BannedUser12" || 
            SteamFriends.GetPersonaName() == "BannedUser13" || 
            SteamFriends.GetPersonaName() == "BannedUser14" || 
            SteamFriends.GetPersonaName() == "BannedUser15" || 
            SteamFriends.GetPersonaName() == "BannedUser16" || 
            SteamFriends.GetPersonaName() == "BannedUser17" || 
            SteamFriends.GetPersonaName() == "BannedUser18" || 
            SteamFriends.GetPersonaName() == "BannedUser19" || 
            SteamFriends.GetPersonaName() == "BannedUser20" 
            || 
            SteamFriends.GetPersonaName() == "BannedUser21" || 
            SteamFriends.GetPersonaName() == "BannedUser22" || 
            SteamFriends.GetPersonaName() == "BannedUser23" || 
            SteamFriends.GetPersonaName() == "BannedUser24" || 
            SteamFriends.GetPersonaName() == "BannedUser25" || 
            SteamFriends.GetPersonaName() == "BannedUser26" || 
            SteamFriends.GetPersonaName() == "BannedUser27" || 
            SteamFriends.GetPersonaName() == "BannedUser28" || 
            SteamFriends.GetPersonaName() == "BannedUser29" || 
            SteamFriends.GetPersonaName() == "BannedUser30" || 
            SteamFriends.GetPersonaName() == "BannedUser22"
            || 
            SteamFriends.GetPersonaName() == "BannedUser31" || 
            SteamFriends.GetPersonaName() == "BannedUser20" || 
            SteamFriends.GetPersonaName() == "BannedUser17" || 
            SteamFriends.GetPersonaName() == "BannedUser32" || 
            SteamFriends.GetPersonaName() == "BannedUser18" || 
            SteamFriends.GetPersonaName() == "BannedUser19" || 
            SteamFriends.GetPersonaName() == "BannedUser33" || 
            SteamFriends.GetPersonaName() == "BannedUser34" || 
            SteamFriends.GetPersonaName() == "BannedUser29" || 
            SteamFriends.GetPersonaName() == "BannedUser35" ||
            SteamFriends.GetPersonaName() == "BannedUser36" ||
            SteamFriends.GetPersonaName() == "BannedUser37"
            || 
            SteamFriends.GetPersonaName() == "BannedUser38" || 
            SteamFriends.GetPersonaName() == "BannedUser39" || 
            SteamFriends.GetPersonaName() == "BannedUser40" || 
            SteamFriends.GetPersonaName() == "BannedUser41" || 
            SteamFriends.GetPersonaName() == "BannedUser42" || 
            SteamFriends.GetPersonaName() == "BannedUser43" || 
            SteamFriends.GetPersonaName() == "BannedUser44" || 
            SteamFriends.GetPersonaName() == "BannedUser45" ||
            SteamFriends.GetPersonaName() == "BannedUser46" ||
            SteamFriends.GetPersonaName() == "BannedUser47" ||
            SteamFriends.GetPersonaName() == "BannedUser39"
            || 
            SteamFriends.GetPersonaName() == "BannedUser48" || 
            SteamFriends.GetPersonaName() == "BannedUser49" || 
            SteamFriends.GetPersonaName() == "BannedUser50" || 
            SteamFriends.GetPersonaName() == "BannedUser51" || 
            SteamFriends.GetPersonaName() == "BannedUser52" || 
            SteamFriends.GetPersonaName() == "BannedUser53" ||
            SteamFriends.GetPersonaName() == "BannedUser54" ||
            SteamFriends.GetPersonaName() == "BannedUser55" ||
            SteamFriends.GetPersonaName() == "BannedUser56"
            ||
            SteamFriends.GetPersonaName() == "BannedUser57" ||
            SteamFriends.GetPersonaName() == "BannedUser49" ||
            SteamFriends.GetPersonaName() == "BannedUser58" ||
            SteamFriends.GetPersonaName() == "BannedUser59" ||
            SteamFriends.GetPersonaName() == "BannedUser60"
            ||
            SteamFriends.GetPersonaName() == "BannedUser50" ||
            SteamFriends.GetPersonaName() == "BannedUser61" ||
            SteamFriends.GetPersonaName() == "BannedUser51" ||
            SteamFriends.GetPersonaName() == "BannedUser01" ||
            SteamFriends.GetPersonaName() == "BannedUser01"
            )
        {
            // A match against any name in the list ends the submission without a log;
            // GetPersonaName is called again for each comparison until one matches.
            return;
        }
        // Scores are sent only once SteamLeaderboardManager has initialized; otherwise the else
        // branch just logs, and nothing is stored in the save.
        if (SteamLeaderboardManager.s_initialized)
        {           
            Debug.Log($"AppID={SteamUtils.GetAppID().m_AppId}");

            // Every UpdateScore call here passes false as its third argument. The (int) cast on
            // distance drops any fractional part, so 523.9 becomes 523.
            SteamLeaderboardManager.UpdateScore("Distance", (int)Game.current.furthestDistanceLifetime, false); //Distance
            SteamLeaderboardManager.UpdateScore("SP Spent", Game.current.GetTotalSpSpent(), false); //SP Spent
            SteamLeaderboardManager.UpdateScore("Equipment Found", Game.current.equipmentsFoundLifetime, false); //Equipment Found
            SteamLeaderboardManager.UpdateScore("Ascensions", Game.current.ascensions, false); //Ascensions
            // Sum, from System.Linq, adds every shiny pearl level into one score.
            SteamLeaderboardManager.UpdateScore("Shiny Pearl Levels", Game.current.shinyPearlLevels.Sum(), false); //Shiny Pearl Levels
            SteamLeaderboardManager.UpdateScore("Dungeon Bosses Defeated", Game.current.darkBossesDefeatedCountLifetime, false); //Dungeon Bosses Defeated
            SteamLeaderboardManager.UpdateScore("Starfish Caught", Game.current.starfishCaughtLifetime, false); //Starfish Caught
            // Total attributes are taken without potion effects, through Turtle.instance.
            SteamLeaderboardManager.UpdateScore("Total Attributes", Turtle.instance.GetTotalAttributesWithoutPotions(), false); //Total Attributes
            // Speedrun boards are skipped until hasWon is true, so an unfinished run never posts a
            // time.
            if (Game.current.hasWon)
            {
                // Online and offline times are added and rounded to the nearest whole number; for
                // example, 100.4 + 20.3 = 120.7 gives 121.
                SteamLeaderboardManager.UpdateScore("Fastest 500m", Mathf.RoundToInt(Game.current.timeTakenToReach500mOnline + Game.current.timeTakenToReach500mOffline), false); //Fastest 500m
                // This board rounds up instead, so a playtime plus offline duration of 3600.2 is
                // sent as 3601.
                SteamLeaderboardManager.UpdateScore("Fastest Ascension", Mathf.CeilToInt(Game.current.ascensionPlaytime + Game.current.totalDurationOfflineThisAscension), false); //Fastest Ascension
            }

            // The best SP per second is scaled to per minute and floored; for example, 2.345 × 60
            // = 140.7 is sent as 140.
            int sp = Mathf.FloorToInt(Game.current.bestSpPerSecondLifetime*60f);
            // Values that floor to zero, e.g. 0.01 * 60, are not sent.
            if(sp > 0)
                SteamLeaderboardManager.UpdateScore("SP Per Minute", sp, false); //SP Per Minute

            // The persona name is written into the save only after every score request above has
            // been made.
            Game.current.steamUsername = SteamFriends.GetPersonaName();

            Debug.Log("<color=green>Submitted scores!</color>");
        }
        else
        {
            Debug.Log("Can't submit to leaderboard as not on Steam or leaderboard is not initialized");
        }
        
    }
}
