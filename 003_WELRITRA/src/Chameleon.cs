/*
 * Grants one of six potion buffs at random through the shared buff manager. Its strength comes
 * from the Chameleon perk's first power and its duration from the perk's second power.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class Chameleon : Singleton<Chameleon>
{
    public void CastPotionBuff()
    {
        BuffType[] array = new BuffType[]
        {
            BuffType.Damage_Potion,
            BuffType.Gold_Potion,
            BuffType.Health_Potion,
            BuffType.Mana_Regen_Potion,
            BuffType.Speed_Potion,
            BuffType.Exp_Potion
        };
        // Integer Random.Range excludes the upper bound, so indices 0 to 5 are all possible.
        BuffType buffType = array[UnityEngine.Random.Range(0, array.Length)];
        int amount = Perks.instance.GetPerkPower(SkillId.Chameleon);
        Buff buff = new Buff(buffType, amount);
        buff.durationLeft = Perks.instance.GetPerkPower2(SkillId.Chameleon);
        Toolbox.instance.buffManager.AddBuff(buff);
    }
}
