/*
 * Shows the running challenge, or the one completed this run, with its name, description and goal.
 * While a challenge runs, it wires the Abandon button, prices the OneLife abandon in SP, and locks
 * abandoning until an hour of online plus offline play this ascension. Abandoning applies
 * challenge-specific side effects, clears the challenge through ChallengeManager and recomputes
 * dependent systems. ChallengeManager calls SetComplete, RefundExtraSpFromChallenge and
 * OnChallengeAbandonedOrFinished on completion. Hovering shows the tooltip and permanently clears
 * the red dot.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChallengeInfoPanel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public ChallengeManager challengeManager;
    public GameObject tooltip;
    public TMP_Text completedText;
    public TMP_Text timeTakenText;
    public TMP_Text goalText;

    public TMP_Text challengeNameText;
    public TMP_Text challengeDescText;

    public TMP_Text abandonChallengeBtnText2; // Description text for Abandon Challenge btn (e.g. cost of One Life challenge)
    public Button abandonChallengeBtn;
    public PopupScript abandonChallengeBtnPopupScript;

    public GameObject redDot;

    private bool updateEveryFrame = false;

    private int spCostToAbandon;
    private Challenge c;

    private void Start()
    {
        // currentChallenge is set to null after completing a challenge,
        // so use the 'hasCompletedChallenge' bool to decide whether to show the last completed challenge
        // or the current challenge.
        if (Game.current.hasCompletedChallenge)
        {
            // A fresh Challenge is built from the stored stamp's id and tier.
            c = new Challenge(Game.current.challengeCompletedThisRun.id, Game.current.challengeCompletedThisRun.tier);
        }
        else if (challengeManager.currentChallenge != null) // This should be true because the gameobject is inactive if it's null.
        {
            c = challengeManager.currentChallenge;
        }
        else
        {
            gameObject.SetActive(false);
            return;
        }
        
        challengeNameText.text = c.displayName;
        challengeDescText.text = c.desc;
        goalText.text = c.goalText;

        if (Game.current.hasCompletedChallenge)
        {
            SetComplete();
        }
        else
        {
            // Hide these if the challenge window is activated, but the player hasn't completed a challenge yet.
            completedText.gameObject.SetActive(false);
            timeTakenText.gameObject.SetActive(false);
        }

        // If this is a running challenge (not the panel showing windows from earlier)
        if (challengeManager.currentChallenge != null)
        {
            // The listener is only attached for a running challenge, since a completed one has its
            // Abandon button hidden by SetComplete.
            abandonChallengeBtn.onClick.AddListener(TryToAbandonChallenge);

            if (Game.current.hasSeenChallengeTooltip)
                redDot.SetActive(false);
            else
                redDot.SetActive(true);

            // Add SP cost to abandoning challenge if applicable.
            if (challengeManager.currentChallenge.id == ChallengeId.OneLife)
            {
                // Costs 100 SP on the first abandon and 150 (100 × 1.5) after any earlier one;
                // further abandons don't raise it.
                spCostToAbandon = Mathf.RoundToInt(1f * 100 * (Game.current.timesAbandonedOneLifeChallenge > 0 ? 1.5f : 1));

                abandonChallengeBtnText2.text = $"<color=yellow>-{spCostToAbandon}</color> {Item.GetSprite(ItemType.Skill_Point)}";
                abandonChallengeBtnText2.gameObject.SetActive(true);
            }

            // With this true, Update applies the one-hour lock below every frame.
            updateEveryFrame = true;
        }
    }

    private void Update()
    {
        // Stays false for a completed-challenge panel, so no lock logic runs there.
        if (updateEveryFrame == false) return;

        const double min = 60 * 60;
        // One hour minus online and offline play this ascension; for example, 2400 s online plus
        // 600 s offline leaves 600 s.
        double timeLeft = min - Game.current.ascensionPlaytime - Game.current.totalDurationOfflineThisAscension;

        // The lock is only applied while the tooltip shows, so before the first hover the button
        // keeps whatever interactable state it already had.
        if (tooltip.activeSelf) // Update tooltip window if the mouse is over this object
        {
            if (timeLeft > 0)
            {
                abandonChallengeBtn.interactable = false;
                abandonChallengeBtnPopupScript.body =  string.Format(LoadChallengeStrings.GetKey("You can abandon the challenge after {0}."), Game.FormatTimeSpanToString((float)timeLeft, true));
            }
            else
            {
                abandonChallengeBtn.interactable = true;
            }
        }
    }

    private void TryToAbandonChallenge()
    {
        if (Game.current.IsDoingChallenge(ChallengeId.Equipless))
        {
            // Equipless asks for Yes/No confirmation, and only on Yes resets summoningLevel to 0
            // and abandons.
            PopupBox.instance.OpenPopup(65, null, () =>
            {
                Game.current.summoningLevel = 0;
                AbandonChallenge();
            }, null, BtnOptions.YesNo);
            return;
        }

        if (Game.current.IsDoingChallenge(ChallengeId.OneLife))
        {
            // Abandons only when the SP check returns true.
            if (Inventory.instance.CheckIfEnoughItems(ItemType.Skill_Point, spCostToAbandon, true, true))
            {
                AbandonChallenge();
            }
            return;
        }

        AbandonChallenge();
    }

    private void AbandonChallenge()
    {
        // The OneLife counter feeds the 1.5 SP cost factor in Start.
        if (Game.current.IsDoingChallenge(ChallengeId.Equipless))
        {
            Game.current.timesAbandonedEquiplessChallenge++;
        }

        if (Game.current.IsDoingChallenge(ChallengeId.OneLife))
        {
            Game.current.timesAbandonedOneLifeChallenge++;
        }

        if (Game.current.IsDoingChallenge(ChallengeId.EscalatingTribute))
        {
            Game.current.timesAbandonedEscalatingTributeChallenge++;
        }

        // Abandoning FixedSpeed with at least 5 ascensions zeroes entry 5 of cardsTaken and clears
        // the all-cards-maxed flag.
        if (Game.current.IsDoingChallenge(ChallengeId.FixedSpeed) && Game.current.ascensions >= 5)
        {
            Game.current.cardsTaken[5] = 0;
            Game.current.hasMaxedAllCards = false;
        }

        if (Game.current.IsDoingChallenge(ChallengeId.SkillCap))
        {
            // The refund runs while the challenge is still active, before
            // SetCurrentChallengeToNull clears it.
            RefundExtraSpFromChallenge();
        }

        // Clearing the challenge also recalculates challenge bonuses; the panel then hides and the
        // dependent systems are recomputed.
        challengeManager.SetCurrentChallengeToNull();
        gameObject.SetActive(false);
        OnChallengeAbandonedOrFinished();
    }

    /// <summary>
    /// Also called by ChallengeManager when a challenge is won during play.
    /// </summary>
    public void SetComplete()
    {
        completedText.gameObject.SetActive(true);
        timeTakenText.gameObject.SetActive(true);

        // A zero or negative duration leaves the time text empty.
        if (Game.current.totalDurationToWinChallenge > 0)
            timeTakenText.text = $"{Game.FormatTimeSpanToString((float)Game.current.totalDurationToWinChallenge, true)}";
        else
            timeTakenText.text = "";

        challengeDescText.gameObject.SetActive(false);
        abandonChallengeBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shared by the abandon and completion paths so attributes, equipment, companions and perks
    /// all drop challenge effects.
    /// </summary>
    public void OnChallengeAbandonedOrFinished()
    {
        UIManager.instance.attributePanelManager.OnEquiplessChallengeStartOrEnd();
        Toolbox.instance.equipManager.RecalculateAllEquipStats();
        Toolbox.instance.companionManager.RecalculateMaxCompanions();
        Perks.instance.RecalculateAllPerks();
    }

    /// <summary>
    /// Sums every perk's extra SP spent during the challenge; only a positive total is added back,
    /// so zero or negative totals refund nothing.
    /// </summary>
    public void RefundExtraSpFromChallenge()
    {
        long extraSpSpent = 0;
        
        foreach (var perk in Perks.instance.perks)
        {
            extraSpSpent += perk.GetExtraSpSpentInSkillDuringChallenge();
        }
        
        if (extraSpSpent > 0)
        {
            Inventory.instance.AddItem(ItemType.Skill_Point, extraSpSpent, true);
            Debug.Log($"Refunded {extraSpSpent} SP from SkillCap challenge.\n[RefundExtraSpFromChallenge]");
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        tooltip.SetActive(true);

        redDot.SetActive(false);
        // Persisting the seen flag keeps Start from re-showing the red dot later.
        Game.current.hasSeenChallengeTooltip = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tooltip.SetActive(false);
    }
}
