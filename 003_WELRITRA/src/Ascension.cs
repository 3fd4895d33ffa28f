/*
 * Turns the levels of ascension perks into static multipliers and bonuses that other code reads
 * directly, such as Ascension.GoldMult. Until RecalculateBonuses runs, the fields hold neutral
 * values: 1 for multipliers and 0 for additive counts. RecalculateBonuses copies each perk's
 * power, second power or third power into them. Awake registers the instance and runs one
 * recalculation, so Perks.instance and Game.current must already exist when this object wakes.
 * Later perk changes are picked up only when RecalculateBonuses is called again.
 */
using UnityEngine;

public class Ascension : MonoBehaviour
{

    public static Ascension instance;

    public static int GoldMult = 1;
    public static int ExpMult = 1;
    public static int DmgMult = 1;
    public static int HpMult = 1;
    public static int HpRegenMult = 1;
    public static int MpMult = 1;
    public static int MpRegenMult = 1;
    public static float EssenceMult = 1;
    public static int MaxSummonsAdditive = 0;
    public static int DarknessMult = 1;
    public static float AllStatsMult = 1;
    public static int StartingSkillPoints = 0;
    public static int MaxBossDungeonsAdditive = 0;
    public static float SpGainMult = 1;
    public static float PotionEffectivenessMult = 1;
    public static float PotionDropRateMult = 1;
    public static float TurtleMoveSpeedMult = 1;
    public static int PearlMult = 1;
    public static float ShardMultiplier = 1;
    public static float SummoningUpgradeCostMultiplier = 1;
    public static float CoralMultiplier = 1;
    public static float MaxDarknessMult = 1;
    public static float DreamsandPersistMult = 1;
    public static float SummonBossDarknessCostMult = 1;
    public static double EnemyMaxHpMult = 1;
    public static int BonusCompanions = 0;
    public static int DistanceOfLastBonusCompanions = 0;

    void Awake()
    {
        instance = this;
        RecalculateBonuses();
    }
    /// <summary>
    /// Overwrites every static field from Perks. Some perks feed several fields through different
    /// power getters: ASC_Essence supplies EssenceMult, ShardMultiplier and MaxSummonsAdditive.
    /// </summary>
    public void RecalculateBonuses()
    {
        GoldMult = Perks.instance.GetPerkPower(SkillId.ASC_Gold);
        ExpMult = Perks.instance.GetPerkPower(SkillId.ASC_Experience);
        DmgMult = Perks.instance.GetPerkPower(SkillId.ASC_Damage);
        HpMult = Perks.instance.GetPerkPower(SkillId.ASC_Health);
        HpRegenMult = Perks.instance.GetPerkPower(SkillId.ASC_HpRegen);
        MpMult = Perks.instance.GetPerkPower(SkillId.ASC_Mana);
        MpRegenMult = Mathf.RoundToInt(Perks.instance.GetPerkPower2(SkillId.ASC_Mana));
        EssenceMult = Perks.instance.GetPerkPower2(SkillId.ASC_Essence);
        ShardMultiplier = Perks.instance.GetPerkPower3(SkillId.ASC_Essence);
        MaxSummonsAdditive = Mathf.RoundToInt(Perks.instance.GetPerkPower(SkillId.ASC_Essence));
        DarknessMult = Perks.instance.GetPerkPower(SkillId.ASC_Darkness);
        MaxDarknessMult = Perks.instance.GetPerkPower2(SkillId.ASC_Darkness);
        MaxBossDungeonsAdditive = Perks.instance.GetPerkPower(SkillId.ASC_MoreDungeonBoss);
        SummonBossDarknessCostMult = 1 - Perks.instance.GetPerkPower2(SkillId.ASC_MoreDungeonBoss) / 100;
        // Dividing by 100f keeps the fraction: an int power of 25 gives 1.25, where integer
        // division would give 1.
        AllStatsMult = 1 + Perks.instance.GetPerkPower(SkillId.ASC_AllStats) / 100f;
        StartingSkillPoints = Mathf.RoundToInt(Perks.instance.GetPerkPower(SkillId.ASC_SP));
        SpGainMult = 1 + Perks.instance.GetPerkPower2(SkillId.ASC_SP) / 100;
        PotionEffectivenessMult = Perks.instance.GetPerkPower2(SkillId.ASC_Potion);
        PotionDropRateMult = Perks.instance.GetPerkPower3(SkillId.ASC_Potion);
        TurtleMoveSpeedMult = Perks.instance.GetPerkPower2(SkillId.ASC_MoveSpeed);
        PearlMult = Perks.instance.GetPerkPower(SkillId.ASC_Pearls);
        SummoningUpgradeCostMultiplier = 1 - Perks.instance.GetPerkPower2(SkillId.ASC_Sentinel) / 100;
        CoralMultiplier = Perks.instance.GetPerkPower2(SkillId.ASC_Corals);
        DreamsandPersistMult = Perks.instance.GetPerkPower(SkillId.ASC_Dreamsand) / 100f;
        // Taken from the perk's costFraction instead of one of its power getters.
        EnemyMaxHpMult = Perks.instance.GetPerk(SkillId.ASC_ReduceMaxHP).costFraction;
        BonusCompanions = Perks.instance.GetPerkPower(SkillId.ASC_StartingCompanions);
        DistanceOfLastBonusCompanions = Mathf.RoundToInt(Perks.instance.GetPerkPower3(SkillId.ASC_StartingCompanions));


        // Before any ascension the companion bonus is fixed at 6, whatever the perk level, and the
        // last companion sits at distance 6 * 50 = 300.
        if (Game.current.ascensions == 0)
        {
            BonusCompanions = 6;
            DistanceOfLastBonusCompanions = BonusCompanions * 50;
        }


    }
}
