/*
 * Holds static multipliers for home upgrades, each defaulting to 1 (no effect). RecalculateBonuses
 * rebuilds all nine from a fresh HomeUpgrade per type, which reads the saved dream-shop level.
 * Being static, the values are shared by every reader, whichever instance ran the recalculation.
 */
using UnityEngine;
public class HomeBonuses : MonoBehaviour
{
    public static float DreamsandMult = 1;
    public static float HpMult = 1;
    public static float MpMult = 1;
    public static float DmgMult = 1;
    public static float GoldMult = 1;
    public static float HpRegenMult = 1;
    public static float MpRegenMult = 1;
    public static float DarknessMult = 1;
    public static float ExpMult = 1;
    public void RecalculateBonuses()
    {
        // The multiplier is power / 100. For example, DreamsandRate at level 2 has power 100 + 2 ×
        // 50 = 200 and gives 2.
        DreamsandMult = new HomeUpgrade(HomeUpgradeType.DreamsandRate).powerMultiplier;
        GoldMult = new HomeUpgrade(HomeUpgradeType.Gold).powerMultiplier;
        DmgMult = new HomeUpgrade(HomeUpgradeType.Damage).powerMultiplier;
        HpMult = new HomeUpgrade(HomeUpgradeType.Health).powerMultiplier;
        MpMult = new HomeUpgrade(HomeUpgradeType.Mana).powerMultiplier;
        HpRegenMult = new HomeUpgrade(HomeUpgradeType.HP_Regen).powerMultiplier;
        MpRegenMult = new HomeUpgrade(HomeUpgradeType.MP_Regen).powerMultiplier;
        DarknessMult = new HomeUpgrade(HomeUpgradeType.Darkness).powerMultiplier;
        ExpMult = new HomeUpgrade(HomeUpgradeType.ExperienceGain).powerMultiplier;
    }
}
