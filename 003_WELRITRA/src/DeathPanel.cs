/*
 * Shows the end-of-run screen. On enable it works out the skill-point reward from boss and
 * sentinel kills, applies the early-death penalty and the ascension multiplier, and fills the
 * summary texts and the tooltip breakdown. It also picks a flavour message by progress toward the
 * distance goal and records SP-per-second bests. Update counts down to an automatic rebirth: 2s
 * when the auto-reborn setting is on, 20s otherwise. Reborn, reached from the button, the timer or
 * PublicReborn, resets the run, respawns enemies, revives the turtle, grants the stored SP and
 * closes the panel.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.UI;

public class DeathPanel : UIPanel
{
    public TMP_Text text1, text2, text3, messageText, barText;
    public SettingToggle autoRespawnToggle;
    public Button rebornBtn;
    public BarScript timerBar, homeProgressBar;
    public PopupScript spGainBreakdownPopupScript;

    /// <summary>
    /// Reward for this death, set in OnEnable and granted in Reborn, so Reborn pays out the value
    /// computed at the last enable.
    /// </summary>
    private int spGained;
    private float autoRebornDuration;
    private float elapsed;
    /// <summary>
    /// Set by CalculatePenalty; the distance below which the penalty applies, also shown in the
    /// tooltip's penalty line.
    /// </summary>
    private int minimumDistanceToAvoidEarlyDeathPenalty;
    private void OnEnable()
    {
        int distanceGoal = EndGame.EndingDistanceGoal;
        // Must run before the next line because it sets penaltyMultiplier, which the reward uses.
        CalculatePenalty();
        // Example: 4 kills gives 1+1+1+2 = 5 from CalculateTotalSP, plus 1 base = 6, so 6 SP with
        // no penalty and a multiplier of 1. With the 0.1 penalty this becomes 0.6, which
        // CustomRoundToInt floors to 0.
        spGained = CustomRoundToInt((CalculateTotalSP(Game.current.naturalSentinelsKilled + Game.current.areaBossesKilled) + 1) * this.penaltyMultiplier * Ascension.SpGainMult);

        // Runs after spGained is set because the tooltip's final total reads it.
        SetSpBreakdownTooltip();

        text1.text = string.Format(LoadMessageStrings.GetKey("You travelled {0}m this run! (Furthest: {1}m)"), "<color=yellow>" + Game.ConvertToString(Game.current.distance, true, false, 2) + "</color>", "<color=yellow>" + Game.ConvertToString(Game.current.furthestDistance, true, false, 2) + "</color>");
        if (spGained > 0)
        {
            text2.text = string.Format(LoadMessageStrings.GetKey("{0} area bosses killed: {1}"), Game.current.areaBossesAndNaturalSentinelsKilled, "<rainb>+" + spGained + " SP</rainb>");
        }
        else
        {
            // A zero reward, such as a penalised 0.6 rounded down, shows a plain "+0 SP" with no
            // kill count.
            text2.text = "+" + spGained + " SP";
        }
        text3.text = string.Format(LoadMessageStrings.GetKey("Dying resets your distance, but you keep everything."), "<color=yellow>" + Game.ConvertToString(1000000) + "</color>");
        homeProgressBar.gameObject.SetActive(false);
        // The home-goal line and progress bar appear before the first win when there is no
        // ascension. With ascension they appear only while this run's distance is below the goal;
        // otherwise the bar stays hidden from the line above.
        if (!Game.current.hasWon && !Main.instance.gameData.hasAscension)
        {
            text3.text += "\n" + string.Format(LoadMessageStrings.GetKey("Get to {0} to reach home."), "<color=yellow>" + distanceGoal.ToString("N0") + "m</color>");
            homeProgressBar.gameObject.SetActive(true);
        }
        else if(Main.instance.gameData.hasAscension && Game.current.distance < distanceGoal)
        {
            text3.text += "\n" + string.Format(LoadMessageStrings.GetKey("Reach {0} to Ascend and earn Corals."), "<color=yellow>" + distanceGoal.ToString("N0") + "m</color>");
            homeProgressBar.gameObject.SetActive(true);
        }

        // Stops a looping sentinel summon on death unless the Owls_Foresight skill has a level.
        if (Perks.instance.GetSkillLevel(SkillId.Owls_Foresight) == 0 && UIManager.instance.summonSentinelUi.isLooping)
        {
            UIManager.instance.summonSentinelUi.ClickedLoop();
        }

        // Restarts the auto-rebirth countdown every time the panel opens.
        elapsed = 0f;

        int timesReborn = Game.current.timesRebornLifetime;
        // Sets the bar's ratio, which picks the message below even when the bar is hidden.
        homeProgressBar.setValues(Game.current.distance, distanceGoal);
        // At or above 0.7 a late message, at or above 0.33 a mid one, otherwise an early one. The
        // index rotates with lifetime rebirths: 15 rebirths in the late tier gives 15 % 7 = 1, key
        // "lateRunMsg001", since {0:000} pads to three digits.
        if (homeProgressBar.ratio >= 0.7f)
        {
            int numberOfMessages = 7;
            int index = timesReborn % numberOfMessages;
            messageText.text = LoadMessageStrings.GetKey(string.Format("lateRunMsg{0:000}", index));
        }
        else if (homeProgressBar.ratio >= 0.33f)
        {
            int numberOfMessages = 8;
            int index = timesReborn % numberOfMessages;
            messageText.text = LoadMessageStrings.GetKey(string.Format("midRunMsg{0:000}", index));
        }
        else
        {
            int numberOfMessages = 11;
            int index = timesReborn % numberOfMessages;
            messageText.text = LoadMessageStrings.GetKey(string.Format("earlyRunMsg{0:000}", index));
        }
        CalculateSpPerSec();
    }

    private void CalculateSpPerSec()
    {
        // Offline time counts toward the run's length only when there is no home.
        float playtime = Game.current.runPlaytime;
        if (!Main.instance.gameData.hasHome)
        {
            playtime += Game.current.durationOfflineThisRun;
        }

        // Playtimes of 0.5s or less are skipped, so a near-zero divisor never produces a huge
        // rate.
        if (playtime > 0.5f)
        {
            float spPerSecCur = Game.current.previousRunSpPerSecond = spGained / (float)playtime;

            // A NaN best would make the comparison below false forever, so an invalid best is
            // reset to 0 first.
            if (Game.current.bestSpPerSecond >= float.PositiveInfinity || float.IsNaN(Game.current.bestSpPerSecond))
            {
                Debug.LogError("BestSpPerSec is somehow infinity or NaN:" + Game.current.bestSpPerSecond + "\nResetting to 0 to prevent bugs!");
                Game.current.bestSpPerSecond = 0f;
            }

            // A new best updates the run best and lifetime best together with the run's duration
            // and SP.
            if (spPerSecCur > Game.current.bestSpPerSecond)
            {
                Game.current.bestSpPerSecond = spPerSecCur;
                Game.current.bestSpPerSecondLifetime = spPerSecCur;
                Game.current.bestRunDuration = playtime;
                Game.current.bestRunSp = spGained;
            }
        }
    }

    /// <summary>
    /// Rounds up only when the fraction is at least 0.8: 5.79 gives 5, 5.8 gives 6, 0.6 gives 0.
    /// </summary>
    public int CustomRoundToInt(float value)
    {
        int integerPart = Mathf.FloorToInt(value);
        float decimalPart = value - integerPart;
        if (decimalPart < 0.8f)
        {
            return integerPart;
        }
        else
        {
            return integerPart + 1;
        }
    }

    private void Awake()
    {
        rebornBtn.onClick.AddListener(Reborn);
        autoRespawnToggle.Initialize();
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        // Read every frame, so toggling the setting mid-countdown changes the duration at once.
        autoRebornDuration = (SaveLoad.settings.AutoReborn) ? 2 : 20;
        if (elapsed >= autoRebornDuration)
        {
            Reborn();
        }

        timerBar.setValues(elapsed, autoRebornDuration);
        // Rounds the remaining time up: 20 - 3.2 = 16.8 shows 17.
        barText.text = string.Format(LoadMessageStrings.GetKey("Auto respawn in {0}s"), Mathf.CeilToInt(autoRebornDuration - elapsed));
    }

    public void PublicReborn()
    {
        Reborn();
    }

    private void Reborn()
    {
        Game.current.Reset();
        // Each death grants one card until all cards are maxed.
        if (!Game.current.hasMaxedAllCards)
        {
            Game.current.cards++;
            Toolbox.instance.CheckIfCanShowCard();
        }
        Toolbox.instance.enemySpawner.HideCurrentEnemyObj();
        Toolbox.instance.enemySpawner.HandleAreaEnemiesVisuals();
        Toolbox.instance.enemySpawner.SpawnNewEnemy(EnemyType.Normal);
        Turtle.instance.RecalculateStats();
        Turtle.instance.Revive();
        Inventory.instance.AddItem(ItemType.Skill_Point, spGained, showItemPanel: true);
        Toolbox.instance.onGainedSP?.Invoke();
        Game.current.previousRunSpGained = spGained;
        Toolbox.instance.environmentManager.ResetToDefaultPositions();
        Game.current.timesReborn++;
        Game.current.timesRebornLifetime++;
        Game.current.isWalking = true;
        Close();
    }

    /// <summary>
    /// Tier parameters shared by CalculateTotalSP and the tooltip breakdown, so both stay
    /// consistent when these change.
    /// </summary>
    int bossesPerStep = 3;
    int startSP = 1;
    int spIncrease = 1;
    float penaltyMultiplier = 1f;
    /// <summary>
    /// Share of the furthest distance a run must reach to avoid the penalty.
    /// </summary>
    int percentageOfMaxDistance = 60;
    /// <param name="bossesKilled">Area bosses and natural Sentinels killed</param>
    private int CalculateTotalSP(int bossesKilled)
    {
        int sp = 0;
        // Kill x earns startSP + ((x-1)/bossesPerStep)*spIncrease. With the defaults, kills 1-3
        // earn 1 each and kills 4-6 earn 2 each, so 7 kills gives 3+6+3 = 12; zero kills gives 0.
        for(int x = 1; x <= bossesKilled; x++)        
        {
            int idx = (x - 1) / bossesPerStep;
            int currentSp = startSP + idx * spIncrease;
            sp += currentSp;
        }
        return sp;
    }

    private void SetSpBreakdownTooltip()
    {
        int bossKilledsIncludingSentinel = Game.current.naturalSentinelsKilled + Game.current.areaBossesKilled;

        StringBuilder sb = new StringBuilder();

        // Base SP reward, regardless of kills or distance,
        sb.AppendLine(LoadGeneralStrings.GetKey("Base") + ": 1 " + Item.GetSprite(ItemType.Skill_Point));

        int spGainedBeforeRoundingAndSpGainMultiplier = 0;
        // Groups kills into steps of bossesPerStep, giving the same sum as CalculateTotalSP. For 7
        // kills the steps at k = 0, 3, 6 give 3×1, 3×2 and 1×3, listed as 150m +3, 300m +6, 350m
        // +3.
        for(int k = 0; k < bossKilledsIncludingSentinel; k += bossesPerStep)
        {
            int killedEnd = Mathf.Min(k + bossesPerStep, bossKilledsIncludingSentinel);
            int killedInThisStep = killedEnd - k;           // How many kills from this distance
            int idx = k / bossesPerStep;
            int currentSpGain = (startSP + idx * spIncrease) * killedInThisStep;

            spGainedBeforeRoundingAndSpGainMultiplier += currentSpGain;

            // The row label is the step's last kill count times 50m.
            int distanceEnd = killedEnd * 50;

            sb.AppendLine($"{distanceEnd}m: +{currentSpGain} {Item.GetSprite(ItemType.Skill_Point)}");
        }

        float spGainMult = Ascension.SpGainMult;
        StringBuilder sbSpGainTotal = new StringBuilder();
        // Total before the multiplier, penalty and rounding, plus the 1 base SP.
        sbSpGainTotal.AppendLine($"<color=yellow>{LoadGeneralStrings.GetKey("Total")}: {spGainedBeforeRoundingAndSpGainMultiplier + 1} {Item.GetSprite(ItemType.Skill_Point)}</color>");
        // The small margin above 1 avoids showing a +0% line for float noise. A multiplier of 1.25
        // shows +25%.
        if (Ascension.SpGainMult > 1.0001f)
        {
            Perk spMultPerk = Perks.instance.GetPerk(SkillId.ASC_SP);
            int percentageToGain = Mathf.RoundToInt((spGainMult - 1f) * 100f);
            sbSpGainTotal.AppendLine($"{spMultPerk.name}: +{percentageToGain}%");
        }
        if (this.penaltyMultiplier < 1f)
        {
            // A 0.1 multiplier shows as -90.
            int percentageSpGain = -Mathf.RoundToInt((1f - this.penaltyMultiplier) * 100f);
            var smartData = new SmartDataDeath
            {
                penaltyPercentage = percentageSpGain,
                percentageOfMaxDistance = percentageOfMaxDistance,
                minimumDistanceToAvoidEarlyDeathPenalty = this.minimumDistanceToAvoidEarlyDeathPenalty,
            };
            // Smart.Format fills the named placeholders from the SmartDataDeath fields.
            sbSpGainTotal.AppendLine(Smart.Format(LoadMessageStrings.GetKey("EarlyDeathPenaltyLine"), smartData));
        }

        // The final rounded reward, which can differ from the yellow pre-multiplier total.
        spGainBreakdownPopupScript.body3 = $"<color=green>{LoadGeneralStrings.GetKey("Total")}: {spGained} {Item.GetSprite(ItemType.Skill_Point)}</color>";
        spGainBreakdownPopupScript.body = sb.ToString();
        spGainBreakdownPopupScript.body2 = sbSpGainTotal.ToString();
    }

    /// <summary>
    /// The rule is that you have to beat at least 60% of your best distance before becoming dead.
    /// This prevents farming easy enemies at early distances with full auto
    /// </summary>
    private void CalculatePenalty()
    {
        int furthestDistance = (int)Game.current.furthestDistance;
        // Example: furthest 1234m gives 0.6 × 1234 = 740.4, rounded to 740; dying before 740m
        // applies the 0.1 multiplier.
        this.minimumDistanceToAvoidEarlyDeathPenalty = Mathf.RoundToInt(percentageOfMaxDistance / 100.0f * furthestDistance);
        if(Game.current.distance < this.minimumDistanceToAvoidEarlyDeathPenalty)
        {
            penaltyMultiplier = 0.1f;
        }
        else
        {
            penaltyMultiplier = 1f;
        }
    }

    /// <summary>
    /// Field names are looked up by Smart.Format as placeholder names in the localized penalty
    /// line.
    /// </summary>
    private class SmartDataDeath
    {
        public int penaltyPercentage;
        public int percentageOfMaxDistance;
        public int minimumDistanceToAvoidEarlyDeathPenalty;
    }
}
