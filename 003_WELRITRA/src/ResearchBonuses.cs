using UnityEngine;

/// <summary>
/// Bonuses from research, kept as statics so any script can read them. ResearchManager sets most of
/// them in RecalculateResearchBonuses; the rest are set here in RecalculateBonuses.
/// </summary>
public static class ResearchBonuses
{
    // Set by ResearchManager.RecalculateResearchBonuses.
    public static float InteractionDistanceMultiplier = 1f;
    public static float BuildDistanceMultiplier = 1f;
    public static float BotSpeedMultiplier = 1f;
    public static float JetpackDurationAdded = 0f;
    public static float JetpackFuelDurationMultiplier = 1f;
    public static float KewiLearnSpeedMult = 1f;
    public static float ParrotSpeedMult = 1f;
    public static float ParrotHungerLossRatePercentReduction = 0f;
    public static float ManaShroomPowerConsumptionMultiplier = 1f;
    public static float ManaMultiplier = 1f;
    public static float SlugSpeedMultiplier = 1f;
    public static float SmasherSpeedMultiplier = 1f;
    public static float SmasherPollutionMultiplier = 1f;
    public static float MeteorMagnetsPowerMult = 1f;

    /// <summary>
    /// Set while a Large Antenna stands, and back to 1 when it is deleted.
    /// </summary>
    public static float MeteorMagnetSpeedMultFromLargeAntenna = 1f;

    // Buff strengths, set in RecalculateBonuses.
    public static float SettlerSpeedMultiplier = 1f;
    public static float IceCreamSpeedPercentAdded = BaseIceCreamSpeedPercent;
    public static float IceCreamBuffDurationAdded = 0f;
    public static float ProductiveBuffPercentBonus = BaseProductiveBuffPercent;
    public static float VampiricBuffDurationAdded = 0f;
    public static int VampiricBuffNightOwlLevelBonus = BaseVampiricNightOwlLevelBonus;
    public static float VampireDaySleepLoss = BaseVampireDaySleepLoss;

    public const float BaseIceCreamSpeedPercent = 20f;
    public const float BaseProductiveBuffPercent = 20f;
    public const int BaseVampiricNightOwlLevelBonus = 1;
    public const float BaseVampireDaySleepLoss = 20f;

    /// <summary>
    /// No research raises the buff strengths, so they are put back to their base values.
    /// </summary>
    public static void RecalculateBonuses()
    {
        SettlerSpeedMultiplier = 1f;
        IceCreamSpeedPercentAdded = BaseIceCreamSpeedPercent;
        IceCreamBuffDurationAdded = 0f;
        ProductiveBuffPercentBonus = BaseProductiveBuffPercent;
        VampiricBuffDurationAdded = 0f;
        VampiricBuffNightOwlLevelBonus = BaseVampiricNightOwlLevelBonus;
        VampireDaySleepLoss = BaseVampireDaySleepLoss;
    }

    /// <summary>
    /// Trait level of a newly arriving settler: 1, or up to one more per Bloodlines research level.
    /// </summary>
    public static int GetNewSettlerRandomTraitLevel()
    {
        int bloodlinesLevel = Toolbox.instance.researchManager.GetResearchLevel(ResearchType.Bloodlines);
        return Random.Range(1, 2 + bloodlinesLevel);
    }
}
