/*
 * Drives the leaderboard window. Open activates it and shows the stat buttons only when logged in
 * to PlayFab. HideBoard swaps the row group for a loading animation and clears every row, and
 * UpdateLeaderboard fills the rows from a PlayFab result before swapping back. The rows are the
 * LeaderboardPanel children collected in Start, each given a back-reference to this component,
 * while DisplayPlayerRank fills the separate playerRankPanel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Leaderboard : MonoBehaviour
{
    /// <summary>
    /// The demo shows only the distance leaderboard; the others belong to the full version.
    /// </summary>
    public static bool IsLockedInDemo(string leaderboardName)
    {
        // Ordinal, case-sensitive comparison: any other name, including a different casing, counts
        // as locked.
        return leaderboardName != "Distance";
    }

    public GameObject leaderboardPanelGroup,
        loadingAnimation,
        blackTransBg,
        displayLeaderboardButtonGroup;
    public RectTransform panel;
    public TextMeshProUGUI loginText;
    public LeaderboardPanel[] leaderboardPanels;
    public LeaderboardPanel playerRankPanel;

    public bool isOpen {
        get {
            // Uses activeSelf, so this stays true even while a parent is inactive.
            return gameObject.activeSelf;
        }
    }

    void Start() {
        // The true argument includes inactive children, and the result replaces whatever the
        // inspector assigned.
        leaderboardPanels = GetComponentsInChildren<LeaderboardPanel>(true);
        foreach (LeaderboardPanel lp in leaderboardPanels) {
            lp.leaderboard = this;
            lp.Hide();
        }
    }

    public void Open() {
        gameObject.SetActive(true);
        displayLeaderboardButtonGroup.SetActive(LoginPlayFab.isLoggedIn);
    }

    public void HideBoard() {
        leaderboardPanelGroup.SetActive(false);
        loadingAnimation.SetActive(true);
        foreach (LeaderboardPanel lp in leaderboardPanels) {
            lp.ResetTexts();
        }
    }

    void ShowBoard() {
        leaderboardPanelGroup.SetActive(true);
        loadingAnimation.SetActive(false);
    }

    public void UpdateLeaderboard(PlayFab.ClientModels.GetLeaderboardResult result) {
        foreach (LeaderboardPanel lp in leaderboardPanels) {
            // Rows marked as the local player stay visible; all other rows are hidden before
            // refilling.
            if (!lp.isLocalPlayer) {
                lp.Hide();
            }
        }

        int i = 0;
        foreach (PlayFab.ClientModels.PlayerLeaderboardEntry player in result.Leaderboard)
        {
            // Entries go to rows in order, so entry n fills leaderboardPanels[n].
            DisplayPlayer(leaderboardPanels[i], player, player.PlayFabId);
            i++;
        }

        ShowBoard();
    }

    public void DisplayPlayerRank(PlayFab.ClientModels.GetLeaderboardAroundPlayerResult result) {
        if (result.Leaderboard.Count == 0) {
            playerRankPanel.Hide();
        } else {
            playerRankPanel.Show();
        }
        // Every entry writes to the same panel, passing the logged-in player's id rather than the
        // entry's.
        foreach (PlayFab.ClientModels.PlayerLeaderboardEntry player in result.Leaderboard) {
            DisplayPlayer(playerRankPanel, player, LoginPlayFab.playfabId);
        }
    }

    void DisplayPlayer(LeaderboardPanel leaderboardPanel, PlayFab.ClientModels.PlayerLeaderboardEntry player, string playFabId) {
        leaderboardPanel.DisplayPlayer(player, playFabId);
    }
}
