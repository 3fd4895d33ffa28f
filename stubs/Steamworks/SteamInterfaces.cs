// Stand-in for Steamworks.NET's interfaces: the Steam client is never running here, so every call answers as it does
// when Steam is not initialised (false, empty, invalid handles; no achievement or stat is set) (see README).
namespace Steamworks
{
    public static partial class SteamFriends
    {
        /// <summary>
        /// Steamworks.NET throws InvalidOperationException from these calls when Steam is not
        /// initialised. This stub never throws: each method returns a fixed empty string, 0, false,
        /// zero out values or SteamAPICall_t.Invalid.
        /// </summary>
        public static string GetPersonaName()
        {
            return "";
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            return "";
        }

        public static int GetMediumFriendAvatar(CSteamID steamIDFriend)
        {
            return 0;
        }

        /// <summary>
        /// This body is empty, so no overlay opens. Steam would show the store page for nAppID in
        /// its overlay.
        /// </summary>
        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
        {
        }
    }

    public static partial class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return new CSteamID(0);
        }
    }

    public static partial class SteamUtils
    {
        public static AppId_t GetAppID()
        {
            return new AppId_t(0);
        }

        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            pnWidth = 0;
            pnHeight = 0;
            return false;
        }

        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            return false;
        }
    }

    public static partial class SteamUserStats
    {
        public static bool SetAchievement(string pchName)
        {
            return false;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            return false;
        }

        public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
        {
            return "";
        }

        public static bool SetStat(string pchName, int nData)
        {
            return false;
        }

        public static bool StoreStats()
        {
            return false;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            return false;
        }

        public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard)
        {
            return "";
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            return SteamAPICall_t.Invalid;
        }

        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            return SteamAPICall_t.Invalid;
        }

        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            return SteamAPICall_t.Invalid;
        }

        public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers)
        {
            return SteamAPICall_t.Invalid;
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = default(LeaderboardEntry_t);
            return false;
        }
    }
}
