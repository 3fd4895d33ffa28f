// The game's Steam leaderboard helper. Steam is never initialised here (see README), so no leaderboard is found
// or updated.
using Steamworks;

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

    public static bool s_initialized;

    public static void Init()
    {
    }

    public static void UpdateScore(string leaderboardName, int score, bool forceUpdate)
    {
    }

    public static bool TryGetLocalLeaderboardByName(string leaderboardName, out SteamLeaderboard_t leaderboard)
    {
        leaderboard = default(SteamLeaderboard_t);
        return false;
    }
}
