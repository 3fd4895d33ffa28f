/*
 * On startup, snapshots the stat levels and waits one frame. For a returning save it then grants
 * offline rewards and auto-buys the cheapest attribute, and the popup shows stat gains by
 * comparing the snapshot with the live stats. It then flags completion, respawns a normal enemy if
 * a summoned sentinel was being fought, restores the saved enemy HP and damage reduction, and
 * clears the new-game flag. GrantRewards detects a clock set backwards, caps elapsed time by
 * Hibernator hours, and adds dreamsand and purplesand.
 */
using System;
using System.Collections;
using UnityEngine;

public class GrantOfflineRewards : MonoBehaviour
{
    public OfflineRewardsPanelContainer offlineRewardsPanelContainer;
    public bool hasFinishedGrantingOfflineProgress;

    private int[] statsBeforeOfflineProgress;
    private int[] statsAfterOfflineProgress;

    IEnumerator Start()
    {
        //Record the stats before giving offline progress
        statsBeforeOfflineProgress = new int[Game.current.statLevels.Length];
        // A real copy is needed because statsAfterOfflineProgress below holds the live array
        // itself. Without the copy, before and after would be the same array.
        Array.Copy(Game.current.statLevels, statsBeforeOfflineProgress, Game.current.statLevels.Length);

        // Defers the rest to the next frame, after the Start calls of this frame have run.
        yield return null;
        if (!Game.current.isNewGame)
        {
            // Grant rewards BEFORE auto-buy so it doesn't consume the offline progress
            GrantRewards();

            // Auto buy the cheapest item
            UIManager.instance.attributePanelManager.AutoBuyCheapest();
        }
        else
        {
            print("isNewGame: true. No offline rewards.");
        }
        // This assigns the array reference, so later stat changes also show up here.
        statsAfterOfflineProgress = Game.current.statLevels;
        if (offlineRewardsPanelContainer.isOpen) 
        {
            //Show a text that says how many stats we gained. 
            offlineRewardsPanelContainer.popup.ShowStatGainText(statsBeforeOfflineProgress, statsAfterOfflineProgress);
        }
        hasFinishedGrantingOfflineProgress = true;

        if (Game.current.isFightingASummonedSentinel)
        {
            Toolbox.instance.enemySpawner.SpawnNewEnemy(EnemyType.Normal);
        }

        // Saved HP is restored only when it is positive and no higher than the bar's max.
        // Otherwise the freshly spawned enemy keeps its own HP.
        if (Game.current.enemyHp > 0 && Game.current.enemyHp <= Enemy.instance.hpBar.maxValue && !Game.current.isNewGame)
        {
            Enemy.instance.hpBar.currValue = Game.current.enemyHp;
            Enemy.instance.hpBar.damageReduction = Game.current.enemyDamageReduction;
        }
        // Cleared last so that every check above still sees the new-game state.
        Game.current.isNewGame = false;
    }

    private void GrantRewards()
    {
        // Check if player cheated by submiting a lower system clock
        bool cheatedThisLaunch = System.DateTime.Now < Game.current.latestDateSaved;
        // The counter persists, so a backward clock counts once per launch it is seen.
        if (cheatedThisLaunch)
        {
            Game.current.timesCheatedSystemClock++;
            Game.current.isCheating = true;
        }

        // On the first detection, popup 54 opens and latestDateSaved is set to now, and no rewards
        // are given this launch.
        if (cheatedThisLaunch && Game.current.timesCheatedSystemClock == 1)
        {
            PopupBox.instance.OpenPopup(54);
            Game.current.latestDateSaved = DateTime.Now;
            return;
        }
        // From the second detection on, every later launch gets nothing, even if the clock is now
        // correct.
        if (Game.current.timesCheatedSystemClock >= 2)
        {
            if (Application.isEditor) Debug.Log("Cheaters dont get offline progress");
            return;
        }

        // 1) Compute real-world seconds offline
        double diffSecondsRaw = (DateTime.Now - Game.current.dateLastSaved).TotalSeconds;
        double diffSeconds = diffSecondsRaw;

        // 2) Cap by Perk 101 hours
        int hibH = Mathf.RoundToInt(Perks.instance.GetPerkPower(SkillId.Hibernator));
        // Hours become seconds here. For example, hibH 8 gives 28800, so 10 hours offline (36000
        // s) is cut to 28800.
        double capSeconds = new TimeSpan(hibH, 0, 0).TotalSeconds;
        if (diffSeconds >= capSeconds) diffSeconds = capSeconds;

        // Gaps of 10 seconds or less return before any timer or currency changes.
        if (diffSeconds <= 10f)
        {
            Debug.Log("Skipped offline rewards becuz it's too low: " + diffSeconds);
            return;
        }

        // 3) Increment offline timers
        Game.current.durationOfflineThisRun += (float)diffSeconds;
        Game.current.totalDurationOfflineThisAscension += (float)diffSeconds;
        Game.current.totalOfflineDurationLifetime += diffSeconds;

        // 4) Dreamsand offline gains
        double dsGained = Math.Round(diffSeconds * Home.dreamsandPerSec);
        // Dreamsand is rounded to a whole amount before it is added.
        Game.current.dreamsand += dsGained;

        // 5) Purplesand offline gains
        double pgGained = OfflineRewardCalculator.ComputePurplesandGained(diffSeconds);
        Game.current.purplesand += pgGained;
        // Currencies are already added at this point. Only the popup is skipped, and only when
        // running in the editor with the disable flag set.
        if (!Main.instance.gameData.disableOfflineProgressInEditor || !Application.isEditor) 
        {
            // 6) Open and set the popup
            offlineRewardsPanelContainer.Open();
            offlineRewardsPanelContainer.popup.SetText(diffSeconds, dsGained, pgGained, hibH);
        }
    }
}
