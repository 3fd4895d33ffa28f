/*
 * Each tab button takes its index from Toolbox.GetIndex of its object name and labels itself with
 * the localized name of leaderboard 0 to 10. On click it asks DisplayLeaderboard for the scores of
 * SteamLeaderboardManager.s_leaderboardNames at that index, so the two orderings must agree. Index
 * 9 is hidden in the demo and index 10 outside it. Clicks within one second of the last accepted
 * one are ignored.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardTabButton : MonoBehaviour
{
    public TMP_Text text;
    public Button button;
    /// <summary>
    /// Starts far in the past so that the first click always passes the cooldown check.
    /// </summary>
    float timeLastPressed = -999f;
    float buttonCooldown = 1f;

    public int index;

    private void Reset()
    {
        text = GetComponentInChildren<TMP_Text>();
        button = GetComponent<Button>();
    }

    private void Awake()
    {
        index = Toolbox.GetIndex(name);

        // Indices outside 0 to 10 keep whatever label the text already had.
        switch (index)
        {
            case 0:
                text.text = LoadGeneralStrings.GetKey("Distance");
                break;

            case 1:
                text.text = LoadGeneralStrings.GetKey("Total Attributes");
                break;

            case 2:
                text.text = LoadGeneralStrings.GetKey("SP Spent");
                break;

            case 3:
                text.text = LoadGeneralStrings.GetKey("Equipment Found");
                break;

            case 4:
                text.text = LoadGeneralStrings.GetKey("Dungeon Bosses Defeated");
                break;

            case 5:
                text.text = LoadGeneralStrings.GetKey("SP Per Minute");
                break;

            case 6:
                text.text = LoadGeneralStrings.GetKey("Starfish Caught");
                break;

            case 7:
                text.text = LoadGeneralStrings.GetKey("Shiny Pearl Levels");
                break;

            case 8:
                text.text = LoadGeneralStrings.GetKey("Ascension");
                break;

            case 9:
                text.text = LoadGeneralStrings.GetKey("Fastest Ascension");
                break;

            case 10:
                text.text = LoadGeneralStrings.GetKey("Fastest 500m");
                break;
        }

        if (Main.instance.gameData.isDemo)
        {
            if (index == 9) //hide ascension speedrun button in demo since it can't ascend
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (index == 10) //Fastest 500m
            {
                gameObject.SetActive(false);
            }
        }
        button.onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        //prevent spam
        if (Time.time - buttonCooldown < timeLastPressed) return;
        // With the one-second cooldown, a click at 5.6 after one accepted at 5.0 returns early
        // (4.6 < 5.0); only a click that passes reaches here and restarts the window.
        timeLastPressed = Time.time;

        //query this button's leaderboard
        DisplayLeaderboard.GetScores(SteamLeaderboardManager.s_leaderboardNames[index]);
    }
}
