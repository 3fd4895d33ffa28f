/*
 * Fetches leaderboards from PlayFab into the Leaderboard UI. Enabling the object requests the
 * current statistic, and switching to another statistic hides the board and requests again. Each
 * fetch sends two calls, one for the top ten and one for the player's own entry. A flag blocks new
 * fetches while the top-ten call is pending.
 */
using PlayFab.ClientModels;
using PlayFab;
using UnityEngine;
using NaughtyAttributes;

[RequireComponent(typeof(Leaderboard))]
public class PlayFabLeaderboard : MonoBehaviour
{
    [Tooltip("The default leaderboard to display")]
    public string statName = "Wins";

    public static PlayFabLeaderboard instance;

    [Tooltip("The UI to display")]
    public Leaderboard leaderboard;
    bool hasGottenLeaderboard;
    bool isGettingLeaderboard;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        instance = this;
        GetLeaderboard();
    }

    public void GetLeaderboard(string statName)
    {
        // Only refresh if you want different stat
        if(statName != this.statName)
        {
            // Asking again for the statistic already shown does nothing, even if the earlier fetch
            // failed.
            this.statName = statName;
            leaderboard.HideBoard();
            GetLeaderboard();
        }
    }

    [Button]
    void GetLeaderboard()
    {
        if(CheckIfNotLoggedInOrAlreadyRequesting())
            return;

        PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest()
        {
            StartPosition = 0,
            StatisticName = statName,
            MaxResultsCount = 10
        }, OnGetLeaderboard, OnErrorLeaderboard);
        // The flag is cleared when the top-ten call succeeds or when either call fails, but not by
        // the player-rank reply.
        isGettingLeaderboard = true;


        PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest()
        {
            StatisticName = statName,
            MaxResultsCount = 1
        }, OnGetPlayerRank, OnErrorLeaderboard);
    }

    bool CheckIfNotLoggedInOrAlreadyRequesting()
    {
        // When not logged in, it shows the login prompt's parent and stops the loading animation
        // instead of sending a request.
        if (!LoginPlayFab.isLoggedIn)
        {
            leaderboard.loginText.transform.parent.gameObject.SetActive(true);
            leaderboard.loadingAnimation.SetActive(false);
            return true;
        }
        if (isGettingLeaderboard)
        {
            return true;
        }
        leaderboard.loginText.transform.parent.gameObject.SetActive(false);
        return false;
    }

    void OnGetLeaderboard(GetLeaderboardResult result)
    {
        leaderboard.UpdateLeaderboard(result);

        hasGottenLeaderboard = true;
        isGettingLeaderboard = false;
    }
    void OnGetPlayerRank(GetLeaderboardAroundPlayerResult result)
    {
        leaderboard.DisplayPlayerRank(result);
    }

    void OnErrorLeaderboard(PlayFabError error)
    {
        Debug.Log(error.GenerateErrorReport());
        isGettingLeaderboard = false;
    }
}
