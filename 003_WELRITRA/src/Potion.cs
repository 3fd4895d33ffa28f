/*
 * Serializable stack of potions of one buff type and tier; CreateRandom asks PotionManager for a
 * random type and a distance-weighted tier and returns a stack of one.
 */
using System;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class Potion
{
    public BuffType type;
    public int tier;
    public int count;

    public Potion(BuffType type, int tier, int count)
    {
        this.type = type;
        this.tier = tier;
        this.count = count;
    }

    public static Potion CreateRandom(int tierOffset = 0, bool applyPotionPerkBoost = true)
    {
        BuffType randType = PotionManager.GetRandomPotionType();
        int randomTier = PotionManager.RollPotionLevel(tierOffset);
        return new Potion(randType, randomTier, 1);
    }
}
