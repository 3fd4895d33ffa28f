/*
 * Maps each challenge to the ascension perks tied to it and answers lookups both ways.
 * Perk-to-challenge lookup scans every list, so it is slower than challenge-to-perks.
 */
using System.Collections.Generic;
using System;

public static class ChallengePerkLinks
{
    /// <summary>
    /// A perk should appear in only one list, or the reverse lookup returns whichever challenge it
    /// finds first.
    /// </summary>
    private static readonly Dictionary<ChallengeId, List<SkillId>> ChallengeToPerks = new()
    {
        { ChallengeId.LoneFlock, new List<SkillId> { SkillId.ASC_Darkness, SkillId.ASC_MoreDungeonBoss } },
        { ChallengeId.OneLife, new List<SkillId> { SkillId.ASC_Passive_Levels, SkillId.ASC_MaxSkillLevels } },
        { ChallengeId.Equipless, new List<SkillId> { SkillId.ASC_Sentinel, SkillId.ASC_AutoEquip } },
        { ChallengeId.SkillCap, new List<SkillId> { SkillId.ASC_SP, SkillId.ASC_ReduceMaxHP } },
        { ChallengeId.FixedSpeed, new List<SkillId> { SkillId.ASC_MoveSpeed } }
    };

    // Given a challenge, find all the perks
    public static bool TryGetPerksForChallenge(ChallengeId challengeId, out IReadOnlyList<SkillId> perkIds)
    {
        // Null or empty lists count as no perks.
        if (ChallengeToPerks.TryGetValue(challengeId, out var skills) && skills != null && skills.Count > 0)
        {
            perkIds = skills;
            return true;
        }

        // Callers get an empty list rather than null on failure.
        perkIds = Array.Empty<SkillId>();
        return false;
    }
    
    // Given a perk, find which challenge it is
    public static bool TryGetChallengeForPerk(SkillId perkId, out ChallengeId challengeId)
    {
        foreach (var kvp in ChallengeToPerks)
        {
            if (kvp.Value != null && kvp.Value.Contains(perkId))
            {
                challengeId = kvp.Key;
                return true;
            }
        }

        // ChallengeId.None means the perk belongs to no challenge.
        challengeId = ChallengeId.None;
        return false;
    }

}
