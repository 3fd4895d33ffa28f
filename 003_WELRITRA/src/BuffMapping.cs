using System.Collections.Generic;
using UnityEngine;

public static class BuffMapping
{
    /// <summary>
    /// Two dictionaries are kept in step by Map so that lookups work in both directions.
    /// </summary>
    private static readonly Dictionary<SkillId, BuffType> skillToBuff = new();
    private static readonly Dictionary<BuffType, SkillId> buffToSkill = new();

    static BuffMapping()
    {
        // Initialize Skill to Buff mappings
        Map(SkillId.Dolphin_Blessing, BuffType.Dolphin_Blessing);
        Map(SkillId.Unicorn_Power, BuffType.Unicorn_Power);
        Map(SkillId.Horn_Of_The_Abyss, BuffType.Horn_Of_The_Abyss);
        Map(SkillId.Tough_Skin, BuffType.Tough_Skin);
        Map(SkillId.Rain_Dance, BuffType.Rain_Dance);
        Map(SkillId.Crocodile_Endurance, BuffType.Crocodile_Endurance);
        Map(SkillId.Epiphany, BuffType.Epiphany);
    }

    /// <summary>
    /// Each buff maps to one skill and back. A second skill mapped to the same buff would overwrite
    /// the reverse entry.
    /// </summary>
    private static void Map(SkillId skillId, BuffType buffType)
    {
        skillToBuff[skillId] = buffType;
        buffToSkill[buffType] = skillId;
    }

    /// <summary>
    /// Converts a SkillId to its corresponding BuffType.
    /// </summary>
    public static BuffType GetBuffType(SkillId skillId)
    {
        if (skillToBuff.TryGetValue(skillId, out BuffType buffType))
        {
            return buffType;
        }

        // Unmapped skills log an error and fall back to Horn_Of_The_Abyss, so callers always get a
        // value.
        Debug.LogError($"[Error] No BuffType found for SkillId '{skillId}'.");
        return BuffType.Horn_Of_The_Abyss;
    }

    /// <summary>
    /// Converts a BuffType to its corresponding SkillId.
    /// </summary>
    public static SkillId GetSkillId(BuffType buffType)
    {
        if (buffToSkill.TryGetValue(buffType, out SkillId skillId))
        {
            return skillId;
        }

        // Falls back to Horn_Of_The_Abyss for buffs without a skill. Check HasSkillForBuff first
        // to avoid the error log.
        Debug.LogError($"[Error] No BuffType found for SkillId '{buffType}'.");
        return SkillId.Horn_Of_The_Abyss;
    }

    /// <summary>
    /// Determines if a BuffType has a corresponding SkillId.
    /// </summary>
    /// <param name="buffType">The BuffType to check.</param>
    /// <returns>True if there's a corresponding SkillId, otherwise false.</returns>
    public static bool HasSkillForBuff(BuffType buffType)
    {
        return buffToSkill.ContainsKey(buffType);
    }
}
