// The game's Steam leaderboard helper: finds each leaderboard the game submits to by name, keeps their handles and
// uploads scores to them. Until Steam is initialised it finds none (see README).
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public static partial class SteamLeaderboardManager
{
    /// <summary>
    /// The leaderboards the game submits to, in the order it submits them.
    /// </summary>
    public static readonly string[] s_leaderboardNames =
    {
        "Distance",
        "SP Spent",
        "Equipment Found",
        "Ascensions",
        "Shiny Pearl Levels",
        "Dungeon Bosses Defeated",
        "Starfish Caught",
        "Total Attributes",
        "Fastest 500m",
        "Fastest Ascension",
        "SP Per Minute"
    };

    /// <summary>True once every leaderboard has been found.</summary>
    public static bool s_initialized;

    static readonly Dictionary<string, SteamLeaderboard_t> s_leaderboards = new Dictionary<string, SteamLeaderboard_t>();

    // Each request keeps its call result alive until Steam answers.
    static readonly List<CallResult<LeaderboardFindResult_t>> s_findResults = new List<CallResult<LeaderboardFindResult_t>>();

    /// <summary>Asks Steam for every leaderboard by name (again, when called again).</summary>
    public static void Init()
    {
        if (!SteamManager.Initialized)
        {
            Debug.Log("Steam is not initialised: no leaderboards to find");
            return;
        }
        s_initialized = false;
        s_leaderboards.Clear();
        s_findResults.Clear();
        foreach (string leaderboardName in s_leaderboardNames)
        {
            CallResult<LeaderboardFindResult_t> findResult = new CallResult<LeaderboardFindResult_t>();
            findResult.Set(SteamUserStats.FindLeaderboard(leaderboardName), OnLeaderboardFound);
            s_findResults.Add(findResult);
        }
    }

    static void OnLeaderboardFound(LeaderboardFindResult_t result, bool bIOFailure)
    {
        if (bIOFailure || result.m_bLeaderboardFound == 0)
        {
            Debug.Log("A Steam leaderboard was not found");
            return;
        }
        s_leaderboards[SteamUserStats.GetLeaderboardName(result.m_hSteamLeaderboard)] = result.m_hSteamLeaderboard;
        s_initialized = s_leaderboards.Count == s_leaderboardNames.Length;
    }

    /// <summary>Uploads a score; Steam keeps the best one unless forceUpdate.</summary>
    public static void UpdateScore(string leaderboardName, int score, bool forceUpdate)
    {
        if (!TryGetLocalLeaderboardByName(leaderboardName, out SteamLeaderboard_t leaderboard))
        {
            Debug.Log("No Steam leaderboard '" + leaderboardName + "' to submit to");
            return;
        }
        SteamUserStats.UploadLeaderboardScore(leaderboard, forceUpdate ? ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate
            : ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);
    }

    public static bool TryGetLocalLeaderboardByName(string leaderboardName, out SteamLeaderboard_t leaderboard)
    {
        return s_leaderboards.TryGetValue(leaderboardName, out leaderboard);
    }
}
