/*
 * Static wizard bonus values derived from skill levels and powers, shared by all code. They hold
 * their defaults until RecalculateBonuses runs, and change only when it runs again.
 */
using NaughtyAttributes;
using UnityEngine;

public class WizardBonuses : MonoBehaviour
{
	public const int cooldownReductionPercentPerLevel = 5;

	public static float passiveManaRegen = 0f;

	public static float expMult = 1f;

	public static float friendshipMult = 1f;

	public static float interactionRangeMult = 1f;

	public static int maxStacks = 3;

	/// <summary>
	/// Each level of ReduceSkillCooldown cuts cooldowns by 5%: level 4 gives 0.8.
	/// </summary>
	public static float skillCooldownMultiplier => 1f - 0.05f * Game.current.wizardSkillLevels[(int)SkillId.ReduceSkillCooldown];

	public static void RecalculateBonuses()
	{
		passiveManaRegen = WizardManager.instance.GetSkillPower(SkillId.ManaRegen);
		// This value is overwritten below; the stack cap is always 3 plus the level of IncreaseMaxStacks.
		maxStacks = WizardManager.instance.GetSkillPower(SkillId.IncreaseMaxStacks);
		// Percent powers become multipliers: a MoreExperience power of 20 gives 1.2. Friendship
		// and interaction range follow the same rule.
		expMult = (float)(100 + WizardManager.instance.GetSkillPower(SkillId.MoreExperience)) / 100f;
		friendshipMult = (float)(100 + WizardManager.instance.GetSkillPower(SkillId.MoreFriendship)) / 100f;
		interactionRangeMult = 1f + WizardManager.instance.GetSkillPower(SkillId.InteractionRangeBuff) / 100f;
		maxStacks = 3 + Game.current.wizardSkillLevels[(int)SkillId.IncreaseMaxStacks];
	}

	/// <summary>
	/// Inspector button that logs current mana and each bonus.
	/// </summary>
	[Button(null, EButtonEnableMode.Always)]
	private void PrintBonuses()
	{
		print(Game.current.mana + "/" + WizardManager.instance.maxMana);
		print("passiveManaRegen:" + passiveManaRegen + "\nskillCooldownMultiplier:" + skillCooldownMultiplier + "\nexpMult:" + expMult + "\nfriendshipMult:" + friendshipMult + "\ninteractionRangeMult:" + interactionRangeMult + "\nmaxStacks:" + maxStacks);
	}
}
