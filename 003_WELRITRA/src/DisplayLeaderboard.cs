/*
 * Shows a Steam leaderboard in a panel of LeaderboardEntry rows whose last row is reserved for the
 * local player. GetScores is called statically through the instance set in Awake. It hides the
 * panel behind a loading circle and starts two asynchronous Steam downloads: the global top nine
 * and the player's own entry. Their callbacks fill the top rows through ProcessDownloadedScores
 * and the last row respectively, or show a failure or no-scores popup. Start opens the first tab
 * after one frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Steamworks;
using System.Linq;

public class DisplayLeaderboard : UIPanel
{
    public static DisplayLeaderboard instance;

    public GameObject panelGroup;
    public GameObject loadingCircle;
    public GameObject failedToLoadPopup;
    public GameObject noScoresAvailablePopup;
    public GameObject onlyAvailableInPaidVersionPopup;
    public TabButtons tabButtons;
    /// <summary>
    /// Starts empty so GetScores can detect the first call and cache the child rows then; the order
    /// from GetComponentsInChildren decides which row is last.
    /// </summary>
    private LeaderboardEntry[] leaderboardEntries = new LeaderboardEntry[0];
    /// <summary>
    /// The last cached row. Only OnPlayerRankDownloaded fills it, and ProcessDownloadedScores never
    /// resets it.
    /// </summary>
    private LeaderboardEntry playerLeaderboardEntry;
    private SteamLeaderboardEntries_t m_SteamLeaderboardEntries;

    // constants
    public const int TOP_PLAYER_COUNT_TO_DOWNLOAD = 9; // it displays 10, but one of the SLOTS is for the player.

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        // Waiting to the end of the first frame lets other objects finish Awake and Start before
        // the first tab's click triggers a load.
        yield return new WaitForEndOfFrame();
        tabButtons.tabButtons[0].button.onClick.Invoke();
    }

    public static void GetScores(string leaderboardName)
    {
        // Demo builds stop here with the paid-version popup for locked boards; otherwise the popup
        // is hidden for this request.
        if (Leaderboard.IsLockedInDemo(leaderboardName)) {
            if (Main.instance.gameData.isDemo) {
                instance.onlyAvailableInPaidVersionPopup.SetActive(true);
                return;
            }
        }
        instance.onlyAvailableInPaidVersionPopup.SetActive(false);

        // Caches rows once; with ten rows, indexes 0 to 8 take the top nine and index 9 holds the
        // player.
        if (instance.leaderboardEntries.Length == 0)
        {
            instance.leaderboardEntries = instance.panelGroup.GetComponentsInChildren<LeaderboardEntry>();
            instance.playerLeaderboardEntry = instance.leaderboardEntries[instance.leaderboardEntries.Length - 1];
        }
        // The player row stays hidden until its own download arrives, and the panel stays hidden
        // until top scores arrive.
        instance.playerLeaderboardEntry.gameObject.SetActive(false);
        instance.panelGroup.SetActive(false);
        instance.loadingCircle.SetActive(true);

        // Without an initialized manager no board handle exists, so the loading circle stays on
        // with the failure popup shown over it.
        if (!SteamLeaderboardManager.s_initialized)
        {
            Debug.Log("Can't fetch leaderboard because it isn't loaded yet");
            instance.failedToLoadPopup.SetActive(true);
            return;
        }

        // Use SteamLeaderboardManager to find the leaderboard by name
        if (SteamLeaderboardManager.TryGetLocalLeaderboardByName(leaderboardName, out SteamLeaderboard_t leaderboard))
        {
            // Download top 9 entries
            SteamAPICall_t topEntriesCall = SteamUserStats.DownloadLeaderboardEntries(
                leaderboard,
                ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal,
                1, // Start from rank 1
                TOP_PLAYER_COUNT_TO_DOWNLOAD // Get the top 9 scores
            );
            // The two requests run independently, so the player row and the top rows may be filled
            // in either order.
            CallResult<LeaderboardScoresDownloaded_t> leaderboardScoresDownloaded_t = new CallResult<LeaderboardScoresDownloaded_t>();
            leaderboardScoresDownloaded_t.Set(topEntriesCall, OnLeaderboardScoresDownloaded);

            // Download the player's entry specifically
            CSteamID[] playerIDs = { SteamUser.GetSteamID() };
            SteamAPICall_t playerEntryCall = SteamUserStats.DownloadLeaderboardEntriesForUsers(leaderboard, playerIDs, 1);
            CallResult<LeaderboardScoresDownloaded_t> userRankDownloaded = new CallResult<LeaderboardScoresDownloaded_t>();
            userRankDownloaded.Set(playerEntryCall, OnPlayerRankDownloaded);
        }
        else
        {
            Debug.Log($"Failed to find '{leaderboardName}' leaderboard. Player either has no internet or the leaderboard name doesn't exist");
            instance.failedToLoadPopup.SetActive(true);
        }
    }

    // for steam leaderboard.
    static void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        // An IO failure or an empty board leaves the loading circle on and shows the no-scores
        // popup.
        if (bIOFailure || pCallback.m_cEntryCount <= 0) {
            Debug.Log("No scores found on the leaderboard.");
            instance.noScoresAvailablePopup.SetActive(true);
            return;
        }

        // Fetch and log the current leaderboard score
        LeaderboardEntry_t entry;
        // Reads entry 0 only for logging; passing null details with size 0 skips the detail ints.
        if (SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, 0, out entry, null, 0))
        {
            Debug.Log($"Current leaderboard score: {entry.m_nScore}");
        }

        instance.ProcessDownloadedScores(pCallback);
    }

    public void ProcessDownloadedScores(LeaderboardScoresDownloaded_t pCallback)
    {
        this.loadingCircle.SetActive(false);
        this.panelGroup.SetActive(true);

        int entryCount = pCallback.m_cEntryCount;
        this.m_SteamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;
        Debug.Log($"Processing {entryCount} scores for leaderboard ID: {pCallback.m_hSteamLeaderboard}");
        // Clears every row but the last, so rows from a previous board don't linger when the new
        // one has fewer entries; with 4 downloaded scores, rows 4 to 8 keep their default texts.
        for (int i = 0; i < leaderboardEntries.Length - 1; i++)
        {
            this.leaderboardEntries[i].ResetToDefaultTexts();
        }

        for (int i = 0; i < entryCount; i++)
        {
            // Fetch leaderboard entry info
            int[] details = new int[64];
            // Each entry may carry up to 64 detail ints, which are passed on to the row for
            // display.
            LeaderboardEntry_t entry;
            
            SteamUserStats.GetDownloadedLeaderboardEntry(
                pCallback.m_hSteamLeaderboardEntries,
                i,
                out entry,
                details,
                details.Length
            );

            // A persona name of "[UNKNOWN]" sends the panel back to loading and initializes the
            // manager again; rows already filled in this loop stay as they are.
            if (SteamFriends.GetFriendPersonaName(entry.m_steamIDUser).ToUpper() == "[UNKNOWN]")
            {
                this.loadingCircle.SetActive(true);
                this.panelGroup.SetActive(false);
                SteamLeaderboardManager.Init();
                return;
            }

            // Row i gets the i-th downloaded entry, which is global rank i+1 because the request
            // started at rank 1.
            this.leaderboardEntries[i].DisplayPlayerRank(entry, SteamUserStats.GetLeaderboardName(pCallback.m_hSteamLeaderboard), details);
        }
        this.failedToLoadPopup.SetActive(false);
        this.noScoresAvailablePopup.SetActive(false);
        this.panelGroup.SetActive(true);
        this.loadingCircle.SetActive(false);
    }

    static void OnPlayerRankDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        // Failure here only logs; the player row stays hidden and the top rows are unaffected.
        if (bIOFailure || pCallback.m_cEntryCount <= 0)
        {
            Debug.LogError("Failed to fetch the player's leaderboard rank.");
            return;
        }

        LeaderboardEntry_t entry;

        int[] details = new int[64];

        if (SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, 0, out entry, details, details.Length))
        {
            int rank = entry.m_nGlobalRank; // Player's rank (1-based index)
            int score = entry.m_nScore; // Player's score
            Debug.Log($"Player's Rank: {rank}, Score: {score}");
            // Fills the reserved last row with the player's own rank and score wherever they
            // stand, e.g. rank 57 even though only ranks 1 to 9 are listed above.
            instance.playerLeaderboardEntry.DisplayPlayerRank(entry, SteamUserStats.GetLeaderboardName(pCallback.m_hSteamLeaderboard), details);
        }
    }

}
