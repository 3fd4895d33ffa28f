using System;

/// <summary>
/// World settings of a savefile. Percents are 100 by default, i.e. the normal game.
/// </summary>
[Serializable]
public class SandboxData
{
    public bool isSandboxMode;
    public bool characterDeaths = true;
    public bool pollution = true;
    public bool fires = true;
    public bool canKickSettlers;
    /// <summary>
    /// New games use the new sprinklers. Saves from before the field existed load it as false.
    /// </summary>
    public bool isNewFrontalSprinklers = true;

    public int buildingSpeedPercent = 100;
    public int hungerThirstRestDepletionRatePlayerPercent = 100;
    public int hungerThirstRestDepletionRateSettlersPercent = 100;
    public int happinessDepletionRatePercent = 100;
    public int taxAmountPercent = 100;
    public int buildingCostPercent = 100;
    public int researchDurationPercent = 100;
    public int researchCostPercent = 100;
    public int settlerArrivalDurationPercent = 100;
    public int traderArrivalDurationPercent = 100;
    public int buildSpacePercent = 100;
    public int boatSpeedPercent = 100;
    public int playerBuildRangePercent = 100;
    public int settlerMoveSpeedPercent = 100;
    public int craneLimitPercent = 100;
    public int craneAndOilRigResearchesMaxLevelBonus;
    public int settlerCarryBonus;
}
