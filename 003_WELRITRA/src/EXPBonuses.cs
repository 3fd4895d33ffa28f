/*
 * Holds static stat multipliers derived from the four growth levels: index 0 damage, 1 health and
 * regen, 2 gold, 3 all stats. RecalculateBonuses rebuilds them and then has the turtle recompute
 * its stats. The values are static, so they are shared by every instance, and they keep their last
 * values when the game data has no EXP.
 */
using UnityEngine;

public class EXPBonuses : MonoBehaviour
{
    public static float HpMult = 1f;
	public static float HpRegenMult = 1f; // Health regen multiplier.
	public static float DmgMult = 1f;
	public static float GoldMult = 1f;
    public static int AllStats = 0;

	/// <summary>
	/// Extra factor for the growth bonus of the stat that the current biome boosts; it is read from
	/// the perk on every call.
	/// </summary>
	public static float EFFECT_MULTIPLIER => Perks.instance.GetPerkPower2(SkillId.Macho_Turtle);

    public static float DmgPercentAdditive => 3;
	public static float HpPercentAdditive => 3;
	public static float HpRegenPercentAdditive => 3;
    public static float GoldPercentAdditive => 1;

    public void RecalculateBonuses()
	{
		// Returns before touching the turtle when Toolbox is not yet set up.
		if (Toolbox.instance == null)
			return;

        float dmgMult = Toolbox.instance.uiManager.expBar.activeBoostedGrowthStat == BonusType.Damage ? EFFECT_MULTIPLIER : 1f;
		float hpMult = Toolbox.instance.uiManager.expBar.activeBoostedGrowthStat == BonusType.Health ? EFFECT_MULTIPLIER : 1f;
		float goldMult = Toolbox.instance.uiManager.expBar.activeBoostedGrowthStat == BonusType.Gold ? EFFECT_MULTIPLIER : 1f;

        // Only update if game data has exp or health regen stats.
        if (Main.instance.gameData.hasExp)
        {
            // Example: damage growth level 10 gives 1 + 0.03 * 10 = 1.3; if damage is the boosted
            // stat with a factor of 2, 1 + 0.3 * 2 = 1.6.
            DmgMult = 1f + (DmgPercentAdditive / 100f * Game.current.growthLevels[0]) * dmgMult;
            HpMult = 1f + (HpPercentAdditive / 100f * Game.current.growthLevels[1]) * hpMult;

            // Regen shares the health growth level and the health boost factor.
            if (Main.instance.gameData.hasHpRegenGrowthStat)
            	HpRegenMult = 1f + (HpRegenPercentAdditive / 100f * Game.current.growthLevels[1]) * hpMult;

			GoldMult = 1f + (GoldPercentAdditive / 100f * Game.current.growthLevels[2]) * goldMult;
            AllStats = Game.current.growthLevels[3];
		}

		Turtle.instance.RecalculateStats();
    }
}
