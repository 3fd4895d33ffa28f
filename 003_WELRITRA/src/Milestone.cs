/// <summary>
/// One milestone of the idle adventure: each level claimed grants a bonus, and the bonus type goes
/// round the six bonus types level by level.
/// </summary>
public static class Milestone
{
	static readonly BonusType[] bonusTypesByLevel =
	{
		BonusType.Health, BonusType.Damage, BonusType.Gold, BonusType.HP_Regen, BonusType.Essence, BonusType.Darkness
	};

	public static BonusType GetBonusTypeForLevel(int level)
	{
		return bonusTypesByLevel[level % bonusTypesByLevel.Length];
	}
}

/// <summary>
/// The milestones with a reward waiting, one bit per milestone. No milestone goals are held in
/// this version, so no reward is waiting.
/// </summary>
public static class MilestonesHelper
{
	public static int GetClaimableMask()
	{
		return 0;
	}

	public static int CountBits(int mask)
	{
		int count = 0;
		for (; mask != 0; mask &= mask - 1)
		{
			count++;
		}
		return count;
	}
}
