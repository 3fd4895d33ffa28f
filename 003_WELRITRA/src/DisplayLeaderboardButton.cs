/*
 * Wires this Button so each click requests the statName leaderboard from the PlayFabLeaderboard
 * found among its parents; an empty statName adds no listener.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

public class DisplayLeaderboardButton : MonoBehaviour
{
    [Tooltip("Name of the stat on PlayFab's leaderboard")]
    public string statName = "Experience";

    PlayFabLeaderboard playFabLeaderboard;

    void Start() {
        if (statName != "") {
            GetComponent<Button>().onClick.AddListener(GetLeaderboard);
        }
    }

    void GetLeaderboard() {
        // Resolved on the first click, then cached for later clicks.
        if (playFabLeaderboard == null) {
            playFabLeaderboard = GetComponentInParent<PlayFabLeaderboard>();
        }
        playFabLeaderboard.GetLeaderboard(statName);
    }
}
