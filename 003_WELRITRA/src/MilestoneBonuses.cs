/*
 * Rebuilds six static stat multipliers from the claimed level of each of the 29 milestones. Every
 * multiplier restarts at 1.00, then each claimed level adds its bonusAmounts percent to the bonus
 * type that Milestone.GetBonusTypeForLevel assigns to it. Once the totals are final, Turtle
 * recomputes its stats; MilestoneBonusesUI only reads the static values.
 */
using UnityEngine;

public class MilestoneBonuses : MonoBehaviour
{
    public delegate void OnClaimMilestoneReward();
    public OnClaimMilestoneReward onClaimMilestoneReward;
    public static float HpMult;
    public static float DmgMult;
    public static float GoldMult;
    public static float HpRegenMult;
    public static float EssenceMult;
    public static float DarknessMult;
    public static int[] bonusAmounts = { 0, 0, 0, 3, 3, 3, 3 }; //Element 0~2 are +0%, Element 3 is +3%

    public void RecalculateBonuses()
    {
        // Resetting first keeps repeated calls from stacking bonuses.
        float baseMult = 1; //1.00
        DarknessMult = baseMult;
        EssenceMult = baseMult;
        HpRegenMult = baseMult;
        GoldMult = baseMult;
        DmgMult = baseMult;
        HpMult = baseMult;

        int totalMilestones = 29; //0~28
        int totalBonuses = bonusAmounts.Length;
        for (int milestone = 0; milestone < totalMilestones; milestone++)
        {
            // Clamping to 0..6 caps the loop at levels 0 to 5: a claimed value of 5 runs levels 0
            // to 4, so levels 3 and 4 each add 0.03, and a value of 9 is treated as 6.
            int maxLevel = Mathf.Clamp(Game.current.milestoneRewardsClaimed[milestone], 0, totalBonuses - 1);
            for (int level = 0; level < maxLevel; level++) //Level 0 to current level
            {
                BonusType bonusType = Milestone.GetBonusTypeForLevel(level);

                int bonusAmount = bonusAmounts[Mathf.Min(level, totalBonuses - 1)]; //+3%

                if (bonusAmount > 0)
                {
                    float mult = bonusAmount / 100f; //0.03

                    switch (bonusType)
                    {
                        case BonusType.Gold:
                            GoldMult += mult;
                            break;
                        case BonusType.Health:
                            HpMult += mult;
                            break;
                        case BonusType.Damage:
                            DmgMult += mult;
                            break;
                        case BonusType.HP_Regen:
                            HpRegenMult += mult;
                            break;
                        case BonusType.Essence:
                            EssenceMult += mult;
                            break;
                        case BonusType.Darkness:
                            DarknessMult += mult;
                            break;
                    }
                }
            }
        }

        // This is called last so that Turtle sees the finished multipliers.
        Turtle.instance.RecalculateStats();
    }
}
