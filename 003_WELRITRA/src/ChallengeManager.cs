/*
 * Mirrors the saved active challenge as a live Challenge and ends it either by clearing or by
 * completing. Completion stamps the challenge won this run with its total online and offline
 * duration, refunds SkillCap SP while the challenge is still active, clears it, then updates the
 * info panel and the companion UI. Clearing always wipes both the saved stamp and currentChallenge
 * and recalculates challenge bonuses. Editor-only helpers print or reset completion state.
 */
using System;
using System.Linq;
using NaughtyAttributes;
using UnityEngine;

public class ChallengeManager : MonoBehaviour
{
    public static ChallengeManager instance;

    [NonSerialized] public Challenge currentChallenge;
    public ChallengeInfoPanel challengeInfoPanel;

    public void Initialize()
    {
        // Sets the static instance other code reaches this manager through.
        instance = this;

        if (Game.current.activeChallenge != null)
        {
            // A fresh Challenge is built from the saved stamp's id and tier.
            currentChallenge = new Challenge(Game.current.activeChallenge.id, Game.current.activeChallenge.tier);
        }
        else
        {
            currentChallenge = null;
        }
    }

    public void SetCurrentChallengeToNull()
    {
        Game.current.activeChallenge = null;
        currentChallenge = null;
        Toolbox.instance.globalBonuses.challengeBonuses.RecalculateBonuses();
    }

    public void CompleteAndRemoveCurrentChallenge()
    {
        // With no active challenge, no stamp or duration is recorded, yet the completed flag and
        // panel update below still run.
        if (Game.current.activeChallenge != null)
        {
            Game.current.challengeCompletedThisRun = new ChallengeStamp(Game.current.activeChallenge.id, Game.current.activeChallenge.tier);
            Game.current.totalDurationToWinChallenge = Game.current.ascensionPlaytime + Game.current.totalDurationOfflineThisAscension;

            // Example: If 1 SP was lost from Calamities and Game.current.activeChallenge = ChallengeId.SkillCap, re-add that 1 SP to their wallet.
            if (Game.current.IsDoingChallenge(ChallengeId.SkillCap))
            {
                challengeInfoPanel.RefundExtraSpFromChallenge();
            }
        }

        // Clearing comes after the refund and the stamp, because both read the active challenge.
        SetCurrentChallengeToNull();

        Game.current.hasCompletedChallenge = true;
        challengeInfoPanel.SetComplete();
        challengeInfoPanel.OnChallengeAbandonedOrFinished();

        UIManager.instance.companionHiredUi.OnChallengeCompleted();
    }

    /// <summary>
    /// NaughtyAttributes shows this as an inspector button.
    /// </summary>
    [Button]
    private void DebugPrintChallengesCompleted()
    {
        if (Game.current.completedChallenges == null || Game.current.completedChallenges.Count == 0)
        {
            Debug.Log("No challenges completed.");
            return;
        }
        
        var completedStrings = string.Join("\n", Game.current.completedChallenges);
        Debug.Log("Completed challenges:\n" + completedStrings);

        if (Game.current.claimedChallenges == null || Game.current.claimedChallenges.Count == 0)
        {
            Debug.Log("No challenges claimed.");
            return;
        }

        // Removes duplicate claims from the saved list itself, not just from the printout.
        Game.current.claimedChallenges = Game.current.claimedChallenges.Distinct().ToList();

        var claimedStrings = string.Join("\n", Game.current.claimedChallenges);
        Debug.Log("Claimed challenges:\n" + claimedStrings);
    }

    // Haven't found a way to "uncomplete" a challenge yet, so this un-completes Loneflock Ascension to play the challenge again.
    private void EditorHackilyUncompleteAChallenge()
    {
        Game.current.hasCompletedChallenge = false;
        Game.current.highestLevelNaturalSentinelDefeated = 10; // Could prevent Sentinel failing from recently defeating it
        Game.current.completedChallenges.Remove(new ChallengeStamp(ChallengeId.LoneFlock, 1));
        
        Game.current.challengeCompletedThisRun = null;
        Game.current.totalDurationToWinChallenge = 0;

        // Restores LoneFlock tier 1 as active and places the run at distance 499, standing still.
        Game.current.activeChallenge = new ChallengeStamp(ChallengeId.LoneFlock, 1);

        Game.current.furthestDistance = 499;
        Game.current.SetDistance(499);
        Game.current.isWalking = false;
    }
}
