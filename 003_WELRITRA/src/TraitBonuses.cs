/// <summary>
/// Game-wide bonuses from traits, kept as statics so any script can read them. Each holds the
/// value of a game without such a bonus until a script changes it.
/// </summary>
public static class TraitBonuses
{
    public static bool isOrnithologist = false;
    public static bool farmsOnlyWorkInTheDay = false;

    public static int bonusWoodFromPlanks = 0;
    public static int SeagullCountFromSeagullRaft = 3;
    public static int ClownfishCountFromWhale = 3;

    public static float crateRewardMultiplier = 1f;
    public static float HardModeStatDepletionMult = 1f;
    public static float FarmSpeedMult = 1f;
    public static float FishingRangeBonusMultiplier = 1f;
    public static float MaxPowerStorageMult = 1f;
    public static float PowerProductionMult = 1f;
    public static float PollutionCleaningRateMult = 1f;
    public static float TrashSpawnSpeed = 1f;
    public static float potionCraftTimeAndDurationMult = 1f;
    public static float researchDurationMult = 1f;
}
