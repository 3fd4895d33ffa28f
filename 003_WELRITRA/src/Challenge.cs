/*
 * Describes one challenge at a given tier and detects when it is complete. The Challenge
 * constructor sets the reward and goal distance from the tier. It then fills the localized name
 * and description, formatting each description with the challenge's tuning constants.
 * ChallengeStamp is the small id-and-tier record kept as Game.current.activeChallenge.
 * CheckChallengeCompletion builds a fresh Challenge from that stamp to read its goal distance, and
 * once the goal is reached it marks every tier up to the active one as complete.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Challenge {
	public ChallengeId id;
	public int tier;
	
	public bool completed;
	
	public string name;
	public string desc;
	public string additionalRewardString = "";
	public int coralReward, goalDistance;
	public string perkName = "";
	public int startingCompanions = 0;
	/// <summary>
	/// Filled by ChallengePerkLinks only under the constructor's tier condition; otherwise it stays
	/// an empty list.
	/// </summary>
	public IReadOnlyList<SkillId> perksUnlocked = new List<SkillId>();

	// GLOBAL CONSTANTS for some challenges
	public const bool EscalatingTributeHasConsequences = false;
	public const int Equipless_START_SUMMON_LEVEL = 8;
	public const int Equipless_STATMULT = 10;
	public const float Equipless_EssenceMult = 0.2f;
	public const int OneLife_STARTING_SP = 100;
	public const int OneLife_HP_MP_MULT = 100;
	public const int LoneFlock_FREE_COMPANIONS = 5; //These are only used to generate descriptions
	public const int LoneFlock_FREE_REROLLS = 50;
	public const int SkillCap_LEVEL25 = 25;
	public const int SkillCap_LEVEL50 = 50;
	public const int SkillCap_MAX_LEVEL_T1 = 70;
	public const int SkillCap_MAX_LEVEL_T2 = 80;
	public const int EscalatingTribute_BASE_PERCENT_COST = 80;
	public const float EscalatingTribute_PERCENT_COST_INCREASE_T1 = 15;
	public const float EscalatingTribute_PERCENT_COST_INCREASE_T2 = 20;
	public const float FixedSpeed_BaseSpeed = 0.2f;
	public static float OneLife_REGEN_MULT(int tier) => (tier == 1) ? 0.01f : 0;
	public static float OneLife_HEALING_MULT(int tier) => (tier == 1) ? 0.01f : 0;
	/// <summary>
	/// Reads the active challenge, so Game.current.activeChallenge must be set. Tier 1 gives 15 and
	/// any other tier gives 20.
	/// </summary>
	public static float EscalatingTribute_PERCENT_COST_INCREASE => (Game.current.activeChallenge.tier == 1) ? EscalatingTribute_PERCENT_COST_INCREASE_T1 : EscalatingTribute_PERCENT_COST_INCREASE_T2;
	public static float FixedSpeed_SpeedPerSentinel(int tier) => (tier == 1) ? 0.06f : 0.05f;
	/// <summary>
	/// Returns 70 at tier 1 and 80 at any other tier; it also needs an active challenge.
	/// </summary>
	public static int SkillCap_CURRENT_SKILL_CAP => (Game.current.activeChallenge.tier == 1) ? SkillCap_MAX_LEVEL_T1 : SkillCap_MAX_LEVEL_T2;

	public string displayName => name + " T" + tier;
	public string goalText => string.Format(LoadChallengeStrings.GetKey("Defeat sentinel at {0}m"), goalDistance);

	public bool canBeAbandonedAnytimeWithoutConsequences {
		get {
			// FixedSpeed is the only challenge that cannot be abandoned freely.
			return ! (this.id == ChallengeId.FixedSpeed);
		}
	}
	
	// Create normal challenge
	public Challenge(ChallengeId id, int tier) {
		this.id = id;
		this.tier = tier;
		
		// Tiers outside 1 to 3 leave coralReward and goalDistance at 0.
		switch(tier) {
			case 1 :
				coralReward = 5;
				goalDistance = 500;
				break;
			case 2 :
				coralReward = 10;
				goalDistance = 1000;
				break;
			case 3 :
				coralReward = 15;
				goalDistance = 1500;
				break;
		}
		
		// None keeps only the tier values; name and desc stay null.
		if(id == ChallengeId.None) return;
		
		name = LoadChallengeStrings.GetChallengeName(id);
		// The key pads the numeric id to three digits, so id 7 gives challengeDesc_007.
		desc = LoadChallengeStrings.GetKey($"challengeDesc_{(int)id:D3}");
		if(id == ChallengeId.OneLife) {
			desc = string.Format(desc, OneLife_STARTING_SP, OneLife_REGEN_MULT(tier), OneLife_HP_MP_MULT, OneLife_HEALING_MULT(tier));
		}
		if(id == ChallengeId.EscalatingTribute) {
			// A base cost of 80 gives -20, so no plus sign is added and the text shows -20.
			int EscalatingTribute_COST_INCREASE = EscalatingTribute_BASE_PERCENT_COST - 100;
			string token = (EscalatingTribute_COST_INCREASE >= 0) ? "+" : "";
			desc = string.Format(desc, token + EscalatingTribute_COST_INCREASE, tier == 1 ? EscalatingTribute_PERCENT_COST_INCREASE_T1 : EscalatingTribute_PERCENT_COST_INCREASE_T2);
		}
		if(id == ChallengeId.LoneFlock) {
			desc = string.Format(desc, LoneFlock_FREE_REROLLS, LoneFlock_FREE_COMPANIONS);
		}
		if(id == ChallengeId.Equipless) {
			desc = string.Format(desc, Equipless_START_SUMMON_LEVEL, Equipless_EssenceMult);
			desc = string.Format("Attributes cannot be bought<br>Equipment give x{0} attributes, start with T1 Normal equips<br>", Equipless_STATMULT) + desc;
		}
		if(id == ChallengeId.SkillCap) {
			desc = string.Format(desc, (tier == 1) ? SkillCap_MAX_LEVEL_T1 : SkillCap_MAX_LEVEL_T2, SkillCap_LEVEL25, SkillCap_LEVEL50);
		}
		if(id == ChallengeId.FixedSpeed) {
			desc = string.Format(desc, FixedSpeed_BaseSpeed, FixedSpeed_SpeedPerSentinel(tier));
		}

		// Perks are listed at tier 1, and at higher tiers when tier 1 is unclaimed or this tier is
		// already claimed.
		if(tier <= 1 || Game.current.IsChallengeClaimed(id, 1) == false || Game.current.IsChallengeClaimed(id, tier)) {
			ChallengePerkLinks.TryGetPerksForChallenge(id, out perksUnlocked);
		}

		if(id == ChallengeId.LoneFlock) {
			additionalRewardString = "\n" + string.Format(LoadChallengeStrings.GetKey("Starting companions +{0}"), 1);
		}
		else if(id == ChallengeId.Equipless) {
			additionalRewardString = "\n" + string.Format(LoadChallengeStrings.GetKey("Attributes from equipment +{0}%"), Equipless_STATMULT);
		}
	}
	
	// Completes active challenge if the player is past the goal
	public void CheckChallengeCompletion() {
		// Does nothing without an active challenge that is not None and still open. It compares
		// the distance of the highest naturally defeated sentinel level with the goal. For
		// example, tier 2 needs 1000m, and completing it marks tiers 1 and 2.
		ChallengeStamp activeChallenge = Game.current.activeChallenge;
		if(activeChallenge == null) return;
		if(activeChallenge.id == ChallengeId.None) return;
		if(activeChallenge.completed) return;
		int neededDist = new Challenge(activeChallenge.id, activeChallenge.tier).goalDistance;
		if(EnemySpawner.GetDistanceFromLevel(Game.current.highestLevelNaturalSentinelDefeated) >= neededDist) {
			activeChallenge.completed = true;
			for(int t = 1; t <= activeChallenge.tier; t++)
				Game.current.MarkChallengeCompleted(activeChallenge.id, t);
			ChallengeManager.instance.CompleteAndRemoveCurrentChallenge();
		}
	}
}



/// <summary>
/// Equality and hashing use only id and tier, so a completed stamp and an open stamp of the same
/// challenge compare equal.
/// </summary>
[Serializable]
public class ChallengeStamp : IEquatable<ChallengeStamp> {
	public ChallengeId id = ChallengeId.None;
	public int tier;
	public bool completed;
	
	public ChallengeStamp(ChallengeId id, int tier) {
		this.id = id;
		this.tier = tier;
	}
	public bool Equals(ChallengeStamp other) {
		return id == other.id &&
			tier == other.tier;
	}
	public override bool Equals(object obj) {
		ChallengeStamp other = obj as ChallengeStamp;
		return other != null && Equals(other);
	}
	public override int GetHashCode() {
		// The id is multiplied by 397 before the XOR. For example, id 3 at tier 2 gives 1191 ^ 2 =
		// 1189.
		return (int)id * 397 ^ tier;
	}
	public override string ToString() {
		return $"{id}-T{tier}";
	}
}
