/*
 * Button that re-sends every unlocked achievement to Steam, and shows only on Steam builds.
 * ResubmitAchievements is static, so other code can call it without the button.
 */
using Steamworks;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResendAchievementsBtn : MonoBehaviour
{
    void Start()
    {
        // On other builds the object is hidden, though the click listener is still added.
        gameObject.SetActive(Main.instance.gameData.isSteam);
        GetComponent<Button>().onClick.AddListener(ResubmitAchievements);
    }

    public static void ResubmitAchievements()
    {
        if (!Main.HAS_STEAM_ACHIEVEMENTS)
            return;
        try
        {
            // Uses the same "ACH_" plus index ids as GainAchievement. It sets only the
            // achievements flagged in the save, then sends them all with one StoreStats call.
            for (var i = 0; i < AchievementManager.TotalAchievementCount; i++)
            {
                if (Game.current.achievements[i])
                {
                    SteamUserStats.SetAchievement("ACH_" + (i).ToString());
                }
            }
            SteamUserStats.StoreStats();

        }
        catch (Exception e)
        {
            Debug.LogError("ERROR:EXCEPTION:AchievementManager.cs: Failed to grant Steam achievement.\n" + e.Message + "\n" + e.StackTrace);

            // On failure, English players get a popup with the exception text. There is no
            // once-only guard, so every failed press shows it.
            if (Game.IsEnglish)
                PopupBox.instance.OpenPopup(e.Message + "\n" + e.StackTrace, 
                    "Error: Faield to grant Steam achievement", 
                    "Okay", "", "", 1, null, null);
        }
    }
}
