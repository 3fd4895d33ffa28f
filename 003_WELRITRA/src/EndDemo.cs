/*
 * Handles events at the end of the demo. On start it opens the full-version popup once after a
 * demo win. Each frame it watches for the first natural sentinel beaten at a distance of 500 or
 * more, records the online and offline times, and submits Steam scores.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndDemo : MonoBehaviour
{
    private bool hasShownPopup = false;

    private void Start()
    {
        if (Game.current.hasWon && !Game.current.hasSeenFullVersionPopupAfterWinningDemo && Main.instance.gameData.isDemo && !SaveLoad.settings.hasWishlisted)
        {
            // Both flags are set before the popup opens, so it does not reappear for this save and
            // OnQuitShowPopup treats it as already shown this playthrough.
            Game.current.hasSeenFullVersionPopupAfterWinningDemo = true;
            OnQuitShowPopup.hasShownInThisPlaythrough = true;
            FullVersionPopupContainer.instance.Open();
        }
    }

    void Update()
    {
        if (!Game.current.hasBeatenSentinelAt500m && EnemySpawner.GetDistanceFromLevel(Game.current.highestLevelNaturalSentinelDefeated) >= 500)
        {
            Game.current.timeTakenToReach500mOnline = Game.current.ascensionPlaytime;
            Game.current.timeTakenToReach500mOffline = Game.current.totalDurationOfflineThisAscension;
            // Setting this flag keeps the recorded times from being overwritten on later frames.
            Game.current.hasBeatenSentinelAt500m = true;
            if (Main.instance.gameData.isSteam)
            {
                SubmitLeaderboard.SubmitScores();
            }
        }
    }

    void GoToFullVersionScene()
    {
        // Saves before the scene loads so that progress is written first.
        SaveGame.DoSaveOperations(false);
        SaveLoad.Autosave();
        SceneManager.LoadScene("FullVersion");
        PopupBox.instance.ForceClosePopup();
    }
}
