/*
 * Hosts the leaderboard display and stores itself as a static instance in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardUIContainer : UIContainer<DisplayLeaderboard>
{
    public static LeaderboardUIContainer instance;

    private void Awake()
    {
        instance = this;
    }
}
