/*
 * Holds global static stat multipliers for potions, each starting at 1; ResetMultipliers sets
 * every one back to 1, and isMultiplicative always reports false.
 */
using NaughtyAttributes;
using UnityEngine;

public class Potions
{
    public static float HpMult = 1f;
    public static float HpRegenMult = 1f;
    public static float MpMult = 1f;
    public static float MpRegenMult = 1f;
    public static float GoldMult = 1f;
    public static float ExpMult = 1f;
    public static float DmgMult = 1f;
    public static float MoveSpeedMult = 1f;
    public static bool isMultiplicative => false;

    public static void ResetMultipliers()
    {
        float baseMult = 1f;
        MoveSpeedMult = baseMult;
        DmgMult = baseMult;
        ExpMult = baseMult;
        GoldMult = baseMult;
        MpRegenMult = baseMult;
        MpMult = baseMult;
        HpRegenMult = baseMult;
        HpMult = baseMult;
    }
}
