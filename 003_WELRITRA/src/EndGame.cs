/*
 * Each frame, checks whether the highest natural sentinel level defeated has reached the level for
 * the ending-distance goal. Once that has held for one unbroken second, with the app focused and
 * no warp running, it picks up all loose loot. It then opens a popup that cannot be closed, whose
 * callback marks the game won, saves, submits scores and loads the end scene. hasShownPopup stops
 * the popup from opening a second time while this component lives.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndGame : MonoBehaviour
{
    bool hasShownPopup;
    float durationWon;
    public const int FIRST_ASCENSION_DISTANCE = 500;
    public const int GOAL_DIST_INCREASE_PER_ASCENSION = 50;
    public const int DIST_INCREASE_PER_ASCENSION = 100;
    public static int EndingDistanceGoal
    {
        get
        {
            // The goal starts at 501 and rises by 50 per ascension, capped at 1001. For example, 3
            // ascensions give 500+1+150 = 651, and 10 or more give 1001.
            return Mathf.Min(FIRST_ASCENSION_DISTANCE + 1 + (GOAL_DIST_INCREASE_PER_ASCENSION * Game.current.ascensions),1001);
        }
    }

    void Update()
    {
        if (Game.current.highestLevelNaturalSentinelDefeated >= EnemySpawner.GetLevelFromDistance(EndingDistanceGoal) && !Game.current.hasWon && !hasShownPopup && !Trailer.instance.warp && Application.isFocused)
        {
            // This builds up only while every condition holds. A single failing frame resets it to
            // zero at the else branch, so the second must be continuous.
            durationWon += Time.deltaTime;
            if (durationWon >= 1f)
            {
                foreach (LootDrop lootDrop in FindObjectsOfType<LootDrop>())
                {
                    if (!lootDrop.isPickedUp)
                        lootDrop.PickUp();
                }

                hasShownPopup = true;
                PopupBox.instance.OpenPopup(51, null, () =>
                {
                    Game.current.hasWon = true;
                    SaveGame.DoSaveOperations();
                    SaveLoad.Autosave();
                    SubmitLeaderboard.SubmitScores();
                    SceneManager.LoadScene("EndScene");
                    PopupBox.instance.ForceClosePopup();
                }, null);
                // Blocking dismissal makes the callback the only way out of the popup.
                PopupBox.instance.DisablePopupFromBeingClosed();
            }
            return;
        }
        else
        {
            durationWon = 0;
        }
    }
}
