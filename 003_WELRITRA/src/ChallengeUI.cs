/*
 * Drives the challenge panel. On start it gathers the challenge buttons and gives each tier button
 * a 1-based tier number, then hooks up the activate and claim buttons. Clicking a challenge button
 * stores it and replays the current tier. That builds a Challenge from the button's id and the
 * tier, and fills the right panel with texts, rewards, completion and claim state. Activating
 * switches Game.current.activeChallenge between null and the selected challenge. Claiming pays
 * coral, records the claim and refreshes the buttons and the medal count. A challenge button must
 * be clicked before any tier, activate or claim click, since those handlers read
 * selectedChallengeBtn and selectedChallenge.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Localization.SmartFormat;

public class ChallengeUI : Singleton<ChallengeUI>
{
    // Each challenge has 2 difficulty tiers
    public const int TIER_COUNT = 2;
    
    // Like the number of dungeons without the "None" option
    public static int CHALLENGE_COUNT => (Enum.GetValues(typeof(ChallengeId)).Length - 1) * TIER_COUNT;

    public Transform tierBtnGroup;
    /// <summary>
    /// Tiers are 1-based, matching the numbers Start gives the tier buttons. The value survives
    /// challenge button clicks, so switching challenge keeps the chosen tier.
    /// </summary>
    private int tierSelected = 1;
    public Transform challengeBtnGroup;

    [Header("Assigned at runtime")]
    public ChallengeButton[] challengeBtns;  // assigned at runtime
    public ChallengeButton selectedChallengeBtn; // assigned at runtime
    public Challenge selectedChallenge;  // assigned at runtime

    public Action onChallengedClaimed;
    public Action onChallengeActivatedOrDeactivated;

    public Button activateChallengeBtn;

    public Button claimBtn;
    public TMP_Text claimBtnText;
    public GameObject claimBtnGlow;

    public GameObject rightPanel;
    public GameObject claimTick;

    [Header("Texts")]
    public TMP_Text titleText;
    public TMP_Text descText;
    public TMP_Text goalText;
    public TMP_Text rewardText;
    public TMP_Text medalText;
    public TMP_Text goldGainText;
    public TMP_Text challengeBtnText;
    public TMP_Text activatedChallengeText;
    public TMP_Text abandonAnytimeText;

    public Image descriptionPanelRectBg;
    public Image panelBg;

    public CheatChallengeButton cheatBtn0;
    public CheatChallengeButton cheatBtn1;

    public bool isOpen => gameObject.activeSelf;

    private void Start()
    {
        // Hidden until SelectChallenge first fills it.
        rightPanel.SetActive(false);
        // Buttons are collected in hierarchy order. UpdateMedalCount at the end of Start reads
        // this array, so it has to run after this line.
        challengeBtns = challengeBtnGroup.GetComponentsInChildren<ChallengeButton>();
        foreach (var btn in challengeBtns) btn.Initialize();

        // Select a tier, and select a challenge of that tier
        var challengeTierBtns = tierBtnGroup.GetComponentsInChildren<Button>();
        int tier = 1;
        foreach (var challengeTierBtn in challengeTierBtns)
        {
            // Each lambda needs its own copy. Capturing tier itself would hand every button the
            // value left after the loop, which is 3 with two buttons.
            int tierToSelect = tier;
            challengeTierBtn.onClick.AddListener(() => ClickedTierButton(tierToSelect));
            tier ++;
        }

        activateChallengeBtn.onClick.AddListener(ClickedActivateChallenge);
        claimBtn.onClick.AddListener(ClickedClaim);

        UpdateMedalCount();
    }

    public void ReselectChallenge()
    {
        SelectChallenge(selectedChallenge);
    }

    /* Main panel */
    public void SelectChallenge(Challenge challenge)
    {
        rightPanel.SetActive(true);
        selectedChallenge = challenge;

        titleText.text = challenge.name;
        descText.text = challenge.desc;
        goalText.text = LoadGeneralStrings.GetKey("Goal:") + " " + challenge.goalText;

        // Reward string
        rewardText.text = LoadGeneralStrings.GetKey("Rewards:") + $"\n+{challenge.coralReward} {Item.GetSpriteAndName(ItemType.Coral)}" + "\n+1 <sprite name=Medal> " + LoadChallengeStrings.GetKey("Challenger's Medal");
        // A null or empty perk list adds no lines, and perk ids that GetPerk cannot resolve are
        // skipped.
        if (challenge.perksUnlocked != null && 
            challenge.perksUnlocked.Count > 0)
        {
            foreach (var perkId in challenge.perksUnlocked)
            {
                var perk = Perks.instance.GetPerk(perkId);
                if (perk == null) continue;

                rewardText.text += "\n+" + string.Format(LoadChallengeStrings.GetKey("New ascension ability: {0}"), perk.name);
            }
        }

        rewardText.text += challenge.additionalRewardString;

        // Don't even show the "Do or cancel challenge" button if you've completed the challenge
        var isCompleted = Game.current.completedChallenges.Contains(new ChallengeStamp(challenge.id, challenge.tier));
        activateChallengeBtn.gameObject.SetActive(!isCompleted);
        
        // Can be abandoned?
        abandonAnytimeText.gameObject.SetActive(challenge.canBeAbandonedAnytimeWithoutConsequences);
        
        // Claiming is possible only when the challenge is completed and not yet claimed; the
        // claimed branch below clears it.
        bool canClaim = isCompleted;
        if (Game.current.claimedChallenges.Contains(new ChallengeStamp(challenge.id, challenge.tier)))
        {
            claimTick.SetActive(true);
            
            // Make description panel green
            var c = Color.green * 0.3f;
            c.a = 0.5f;
            descriptionPanelRectBg.color = c;
            descText.color = Color.green;

            canClaim = false;
        }
        else
        {
            var c = Color.black * 0.5f;
            c.a = 0.5f;
            descriptionPanelRectBg.color = c;
            descText.color = Color.white;

            claimTick.SetActive(false);
        }

        claimBtn.interactable = canClaim;
        // The button sprite and the glow both follow the interactable state set just above.
        claimBtn.image.sprite = SpriteCache.GetBtnSprite(claimBtn.interactable);
        claimBtnGlow.SetActive(claimBtn.interactable);
        claimBtnText.text = $"+{challenge.coralReward} {Item.GetSprite(ItemType.Coral)}";

        UpdateChallengeBtnSprite();

        cheatBtn0.UpdateActiveSelf();
        cheatBtn1.UpdateActiveSelf();
    }

    public void ClickedChallengeButton(ChallengeButton selectedBtn)
    {
        selectedChallengeBtn = selectedBtn;
        foreach (var btn in challengeBtns) btn.UpdateGlow();
        // The stored tier is applied to the newly chosen button's challenge.
        ClickedTierButton(tierSelected);
    }

    private void ClickedTierButton(int tier)
    {
        tierSelected = tier;
        var challenge = new Challenge(selectedChallengeBtn.challenge.id, tier);
        SelectChallenge(challenge);
    }

    /// <summary>
    /// Both id and tier must match, so an active tier 1 does not count as doing tier 2 of the same
    /// challenge.
    /// </summary>
    private bool isDoingThisChallenge =>
        Game.current.activeChallenge != null &&
        Game.current.activeChallenge.id == selectedChallenge.id &&
        Game.current.activeChallenge.tier == selectedChallenge.tier;

    public bool hasChallengeActivated => Game.current.activeChallenge != null;

    public void ClickedActivateChallenge()
    {
        // One button both starts and stops the selected challenge.
        if (isDoingThisChallenge)
        {
            Game.current.activeChallenge = null;
            activatedChallengeText.text = "";
        }
        else
        {
            Game.current.activeChallenge = new ChallengeStamp(selectedChallenge.id, selectedChallenge.tier);
            activatedChallengeText.text = LoadGeneralStrings.GetKey("Activated") + ": " +  selectedChallenge.displayName;
            AudioPlayer.PlaySound(SoundId.SweepSuccess);
        }

        UpdateChallengeBtnSprite();
        // Listeners run after the panel already shows the new state.
        onChallengeActivatedOrDeactivated?.Invoke();
    }
    
    private void UpdateChallengeBtnSprite()
    {
        activateChallengeBtn.image.sprite = SpriteCache.GetBtnSprite(isDoingThisChallenge);
        challengeBtnText.text = isDoingThisChallenge ? LoadChallengeStrings.GetKey("Deactivate Challenge") : LoadChallengeStrings.GetKey("Activate Challenge");
        panelBg.color = isDoingThisChallenge ? Color.yellow : Color.white;
    }

    public void ClickedClaim()
    {
        // GIVE REWARDS!
        Inventory.instance.AddItem(ItemType.Coral, selectedChallenge.coralReward, true);

        // Mark complete
        Game.current.MarkChallengeClaimed(selectedChallenge.id, selectedChallenge.tier);
        
        // UI
        ReselectChallenge();
        foreach (var btn in challengeBtns)
        {
            btn.UpdateStars();
            btn.UpdateRedDot();
        }
        UpdateMedalCount();
        onChallengedClaimed?.Invoke();
        Perks.instance.panel.Open(PerkType.Ascension);
        AudioPlayer.PlaySound(SoundId.DungeonStart);
    }

    private void UpdateMedalCount()
    {
        // Two tiers per button, so four buttons with three claims read "3 / 8".
        int challengeCount = challengeBtns.Length * 2;
        medalText.text = Game.current.GetTotalChallengesClaimed().ToString() + " / " + challengeCount.ToString();

        // The multiplier is turned into a whole percent, so a GoldMult of 1.15 gives 15.
        var data = new SmartData()
        {
            power = Mathf.RoundToInt((ChallengeBonuses.GoldMult - 1f)*100),
        };
        goldGainText.text = Smart.Format(LoadPerkStrings.GetKey("perkEffect005"), data);
    }

    /* Open / Close */
    public void Open()
    {
        gameObject.SetActive(true);
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
    public void Toggle()
    {
        // Uses the object's own active flag, so it switches to the opposite of whatever state it
        // is in now.
        if (gameObject.activeSelf) Close();
        else Open();
    }

    /// <summary>
    /// Smart.Format finds the power placeholder in the perk string through this field's name.
    /// </summary>
    public class SmartData
    {
        public int power;
    }
}
