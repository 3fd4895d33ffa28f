/*
 * Resets the static challenge multipliers to 1, overrides them during an Equipless or OneLife
 * challenge, then has the Turtle recompute its stats; GoldMult instead grows with claimed
 * challenges.
 */
using UnityEngine;

public class ChallengeBonuses : MonoBehaviour
{
    /// <summary>
    /// Adds 5% per claimed challenge, so 4 claimed gives 1 + 4 × 0.05 = 1.2.
    /// </summary>
    public static float GoldMult => 1 + Game.current.GetTotalChallengesClaimed() * 0.05f;

    public static float HpMult = 1;
    public static float HpRegenMult = 1;

    public static float MpMult = 1;
    public static float MpRegenMult = 1;

    public static float EssenceMult = 1;

    public void RecalculateBonuses()
    {
        float val = 1;
        EssenceMult = HpMult = HpRegenMult = MpMult = MpRegenMult = val;

        if (Game.current.IsDoingChallenge(ChallengeId.Equipless))
        {
            EssenceMult = 0.2f;
        }
        else if (Game.current.IsDoingChallenge(ChallengeId.OneLife))
        {
            HpMult = MpMult = 100;
            HpRegenMult = MpRegenMult = Challenge.OneLife_REGEN_MULT(Game.current.activeChallenge.tier);
        }

        Turtle.instance.RecalculateStats();
    }
}
