/*
 * Runs the EXP and level display. GainExp adds EXP to the save totals and calls LevelUp until EXP
 * falls below the threshold, and each level grants growth points. GetExpTnl derives that threshold
 * from the level and two reductions, and the bar is resynced after every level. The class also
 * picks the growth stat boosted by the current biome, has EXPBonuses recompute, and keeps the red
 * dot and flash in step with whether any growth row is affordable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using UnityEngine.Localization;

public class ExpBar : MonoBehaviour
{
    public BarScript bar;

	public TMP_Text levelText;
    public TMP_Text pointsText;
    [Obsolete] public TMP_Text buttonPointsText;
    
    public Button button;
    public Button button2;
	public Button resetGpButton;

    public GameObject redDot;

    public GameObject levelUI;
	public GameObject expUi;
    public GameObject whiteFlashRect;
    public GameObject outerGlow;
    public ParticleSystem ps;

    public Transform growthRowGroup;
	/// <summary>
	/// Filled in Start from the row group, inactive rows included; empty until then.
	/// </summary>
	public GrowthRow[] growthRows { get; private set; } = new GrowthRow[0];

    [Header("Tooltips")]
    public PopupScript popupScript;

    public LocalizedString clickToAssignGrowthPtsReference = new("MessageTable", "Click to assign growth points");
    public LocalizedString defeatSentinelToGainExpReference = new("MessageTable", "Defeat the sentinel at {0}m to start gaining EXP.");
    public LocalizedString onlyAvailableInFulLReference = new("MessageTable", "You cannot gain EXP in the demo.");

	/// <summary>
	/// The level UI needs at least one death and a lifetime furthest distance of at least 11 m.
	/// </summary>
	public bool canShowUI => Game.current.timesDiedLifetime > 0 && Game.current.furthestDistanceLifetime >= 11;

	private bool isPermanentlyDeactivated;

	/// <summary>
	/// Right after sentinel is defeated, EXP is unlocked.
	/// </summary>
    public const int SENTINEL_DISTANCE_REQUIRED = 50;

    public bool isOpen => expUi.activeSelf;

    /// <summary>
    /// Set by SetCurrentBiomeBonus and read by EXPBonuses to choose which multiplier gets the perk
    /// factor; None while the perk is not learned.
    /// </summary>
    public BonusType activeBoostedGrowthStat { get; private set; } = BonusType.None;

    public Action onLevelUp;
    public Action onBoughtUpgrade;
    
    private void Start()
    {
        if (isPermanentlyDeactivated || !canShowUI)
            SetActive(false);
        if (isOpen)
			ToggleUI();

		growthRows = growthRowGroup.GetComponentsInChildren<GrowthRow>(true);
		foreach (GrowthRow row in growthRows)
		{
            row.Initialize();
			row.onUpgrade += UpdateRedDotActiveSelf;
        }

		button.onClick.AddListener(ToggleUI);
		button2.onClick.AddListener(ToggleUI);
		resetGpButton.onClick.AddListener(ResetAllGpAndRefundGpSpent);

        // Unlocks at once for saves that have already beaten the level-5 sentinel.
        TryToUnlockExpFeature(Game.current.highestLevelNaturalSentinelDefeated);

		Perks.instance.onLevelUpSpell += SetCurrentBiomeBonus;
        SkyboxManager.instance.onSkyboxChanged += SetCurrentBiomeBonus;
        // Runs now, and again whenever a spell levels up or the skybox changes.
        SetCurrentBiomeBonus();

        UIManager.instance.expBar.onBoughtUpgrade += UpdateExpAndLevelText;
		UpdateExpAndLevelText();
        UpdateRedDotActiveSelf();
        UpdateTooltip();
		// A zero gain syncs the bar and runs any pending level-ups if saved EXP already reaches
		// the threshold.
		GainExp(0);
    }

    public void ResetAllGpAndRefundGpSpent()
    {
        foreach (GrowthRow row in growthRows)
            row.ResetAllGpAndRefundGpSpent();
        
        // The counter and the local timestamp are recorded after every row has refunded.
        Game.current.timesResetGp++;
        Game.current.dateLastResetGp = DateTime.Now;
    }

    public void UpdateExpTnl()
    {
        UpdateExpAndLevelText();
		// Use after factors behind GetExpTnl change: it reapplies the threshold and levels up if
		// EXP now reaches it.
		GainExp(0);
    }

    private void SetCurrentBiomeBonus()
    {
        if (Perks.instance.GetSkillLevel(SkillId.Macho_Turtle) > 0)
        {
            // The skybox index cycles through three biomes: 0 damage, 1 health, 2 gold; skybox 4
            // gives 1, which is health.
            int currentBiomeIndex = SkyboxManager.instance.currentSkybox % 3 % 3;
            switch (currentBiomeIndex)
            {
                case 0:
                    activeBoostedGrowthStat = BonusType.Damage;
                    break;

                case 1:
                    activeBoostedGrowthStat = BonusType.Health;
                    break;

                case 2:
                    activeBoostedGrowthStat = BonusType.Gold;
                    break;

                default:
                    break;
            };
        }
        else
		{
            activeBoostedGrowthStat = BonusType.None;
        }

		// Bonuses are recomputed right away so the new boosted stat takes effect, then each row
		// refreshes its boosted overlay.
		Toolbox.instance.globalBonuses.expBonuses.RecalculateBonuses();

		foreach (GrowthRow row in growthRows)
			row.UpdateOrangeOverlayActiveSelf();
    }

    public void TryToUnlockExpFeature(int level)
    {
        // The level for 50 m is 5; the unlock happens once and refreshes the tooltip.
        if (!Game.current.hasUnlockedExpSystem && level >= EnemySpawner.GetLevelFromDistance(SENTINEL_DISTANCE_REQUIRED))
        {
            Game.current.hasUnlockedExpSystem = true;
            UIManager.instance.expBar.UpdateTooltip();
        }
    }

	private void Update()
	{
		if (expUi.activeSelf)
        {
            // Rows are updated only while the panel is open.
            foreach (GrowthRow row in growthRows)
                row.ManualUpdate();
		}
	}

    public void SetActive(bool _active) => levelUI.SetActive(_active && !isPermanentlyDeactivated);

    public void ToggleUI()
    {
        expUi.SetActive(!expUi.activeSelf);
		// Opening or closing the panel clears both the red dot and the flash until the next check.
		redDot.SetActive(false);
        whiteFlashRect.SetActive(false);
    }
    
    public void UpdateExpAndLevelText()
    {
        bar.setValues(Game.current.exp, GetExpTnl());
        // Example: level 7 with 3 GP and one affordable row reads Level 7 (3), with the count in
        // green; it is yellow when no row is affordable.
        levelText.text = LoadGeneralStrings.GetKey("Level") + " " + Game.current.level.ToString();

        // Prompt to spend growth points.
        if (Game.current.growthPoints > 0)
            levelText.text += " <color=" + (CheckIfCanAffordAnyUpgrade() ? "green" : "yellow") + ">(" + Game.current.growthPoints.ToString() + ")</color>";

        pointsText.text = "GP: <b>" + Game.current.growthPoints.ToString() + "</b>";
        buttonPointsText.text = "(" + Game.current.growthPoints.ToString() + ")";
    }

    public void UpdateTooltip()
    {
		// The demo message overrides the unlock state; the locked message fills its placeholder
		// with 50.
		if (Main.instance.gameData.isDemo)
			popupScript.title = onlyAvailableInFulLReference.GetLocalizedString();
		else
			popupScript.title = Game.current.hasUnlockedExpSystem ? clickToAssignGrowthPtsReference.GetLocalizedString() : string.Format(defeatSentinelToGainExpReference.GetLocalizedString(), SENTINEL_DISTANCE_REQUIRED);

		bar.updateText();
    }

    private bool CheckIfCanAffordAnyUpgrade()
	{
		foreach (GrowthRow row in growthRows)
		{
			if (row.canAfford)
				return true;
		}

		return false;
	}

	/// <summary>
	/// If a growth stat can be afforded, show red dot next to EXP progress bar.
	/// </summary>
	private void UpdateRedDotActiveSelf()
	{
		bool newActive = CheckIfCanAffordAnyUpgrade(); // Auto turn off red dot if EXP/LVL UI is open.
		if (newActive && Game.current.growthUpgradesLifetime < 10 && !isOpen) // Only show exclamation for the first 10 upgrades just for extra visuals (still show red dot though).
			whiteFlashRect.SetActive(true);
		else
			whiteFlashRect.SetActive(false);

        redDot.SetActive(newActive && !isOpen);
    }

    public void GainExp(double amt)
    {
        // Negative amounts are ignored; zero still runs the level-up loop.
        if (amt < 0)
            return;

        Game.current.exp += amt;
		Game.current.expGainedThisRun += amt;
        Game.current.totalExp += amt;
        Game.current.totalExpLifetime += amt;

		bar.increaseCurrValue(amt);
		// Each LevelUp subtracts the old threshold and raises bar.maxValue, so a large gain can
		// pass several levels. Example with no reductions: level 1, 0 EXP, gain 120 gives level 2
		// with 70 left (threshold 55), then level 3 with 15 left.
		while (Game.current.exp >= bar.maxValue)
			LevelUp();
    }

	/// <summary>
	/// Gains exactly the current threshold, so at least one level; EXP already in the bar carries
	/// over.
	/// </summary>
	public void InstantLevelUp() => GainExp(bar.maxValue);

    public void LevelUp()
    {
        Game.current.level++;
        Game.current.exp -= bar.maxValue;

        if (Game.current.level > Game.current.highestTurtleLevel)
            Game.current.highestTurtleLevel = Game.current.level;

        // Base chance 1 growth point for each level.
        int num = 1;

        // Every 10th level, get 1 bonus growth point.
        if (Game.current.level % 10 == 0)
            num += Mathf.RoundToInt(Perks.instance.GetPerkPower2(SkillId.Enlightened)); // 1 growth point per level of the enlightened skill.

		// If player has extra growth points per level EXP.
		if (Random.Range(0, 100) < Turtle.instance.percentChanceOfAdditionalOneGrowthPoint)
			num += 1;
		// The two rolls are independent, so one level can add up to 3 extra points. Example: level
		// 20, Enlightened power 2, both rolls succeed: 1 + 2 + 1 + 2 = 6.
		if (Random.Range(0, 100) < Turtle.instance.percentChanceOfAdditionalTwoGrowthPoint)
			num += 2;

        Game.current.growthPoints += num;
        Game.current.growthPointsTotal += num;
        Game.current.growthPointsTotalLifetime += num;
        // The bar is resynced because EXP just dropped by the old threshold; the new threshold is
        // read after the level increment.
        bar.currValue = Game.current.exp;
        bar.maxValue = GetExpTnl();

        onLevelUp?.Invoke();

        UpdateExpAndLevelText();
		UpdateRedDotActiveSelf();
        ps.gameObject.SetActive(true);
        // Stopping first restarts the burst even if it is still playing.
        ps.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        ps.Play();
        outerGlow.SetActive(true);
    }

    public static double GetExpTnl()
    {
        int baseExp = SENTINEL_DISTANCE_REQUIRED;

        double reductionMult = Perks.instance.GetPerk(SkillId.Enlightened).costFraction;
        float coralishMult = (100 - Turtle.instance.expTnlPercentReduction) / 100f;

        // Threshold = round(1.1^(level - 1) * 50 * costFraction * (100 - reduction) / 100).
        // Example: level 2, costFraction 0.8, no reduction: 1.1 * 50 * 0.8 = 44.
        return Math.Round(Math.Pow(1.1, Game.current.level - 1) * baseExp * reductionMult * coralishMult);
    }
}
