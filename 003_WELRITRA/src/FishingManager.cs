using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Idle fishing: a fish is caught every CurrentCatchTime seconds while there is room, and one fish
/// is sold every CurrentSellInterval seconds. Upgrade levels live in Game.current.fishingLevels.
/// </summary>
public class FishingManager : MonoBehaviour
{
    public static FishingManager instance;

    [Tooltip("The avatar that fishes; floating texts appear above it.")]
    public GameObject turtle;

    [Header("Base values")]
    public double baseFishValue = 10;
    public float baseCatchTime = 10f;
    public float baseSellInterval = 60f;
    public int baseInventorySlots = 10;
    public float GoldCostMult = 1f;

    [Header("Timers")]
    public float elapsed;
    [Tooltip("While true, catches award no pearls (used while simulating offline time).")]
    public bool suppressPearlAwardsDuringOffline;

    public Action onBuyUpgrade;

    private void Awake()
    {
        instance = this;
    }

    private int Level(FishingUpgradeType upgradeType)
    {
        return Game.current.fishingLevels[(int)upgradeType];
    }

    public float FishingSpeedMultiplier => 1f + 0.2f * Level(FishingUpgradeType.FishingSpeed) + 0.1f * Level(FishingUpgradeType.Muscle_Memory);
    public float CurrentCatchTime => baseCatchTime / FishingSpeedMultiplier;
    public int CurrentInventorySlots => baseInventorySlots + 5 * Level(FishingUpgradeType.InventorySlots);
    public float FishValueMultiplier => 1f + 0.25f * Level(FishingUpgradeType.FishValue);
    public float CurrentSellInterval => baseSellInterval / (1f + 0.25f * Level(FishingUpgradeType.SellInterval));
    /// <summary>
    /// 0..125, where 100 is a perfect catch.
    /// </summary>
    public float CurrentAccuracyPercent => 50f + 7.5f * Level(FishingUpgradeType.Accuracy);
    public float PearlChance => 5f + 2f * Level(FishingUpgradeType.PearlChance);
    public float ShinyPearlChance => 1f * Level(FishingUpgradeType.ShinyPearlChance);
    private float StarfishChance => 1f * Level(FishingUpgradeType.StarfishChance);
    private float ExtraFishChance => 5f * Level(FishingUpgradeType.ExtraFishChance);
    public int PearlAmount => 1 + Level(FishingUpgradeType.Net);

    public float sellElapsed
    {
        get { return Game.current.fishAutoSellElapsed; }
        set { Game.current.fishAutoSellElapsed = value; }
    }

    public float fishProgress => Mathf.Clamp01(elapsed / CurrentCatchTime);

    private void Update()
    {
        if (Game.current == null || !Game.current.hasUnlockedFishing)
        {
            return;
        }

        // Same order as the offline simulation: the catch timer first, then the sell timer.
        elapsed += Time.deltaTime;
        if (elapsed >= CurrentCatchTime)
        {
            elapsed -= CurrentCatchTime;
            if (!FishInventory.instance.isMaxed)
            {
                CatchFish();
            }
        }

        sellElapsed += Time.deltaTime;
        if (sellElapsed >= CurrentSellInterval)
        {
            sellElapsed -= CurrentSellInterval;
            if (FishInventory.instance.GetTotalFishCount() > 0)
            {
                SellOneFish();
            }
        }
    }

    /// <summary>
    /// Adds one fish (two on an extra-fish roll, room permitting) and rolls the pearl chances.
    /// </summary>
    public void CatchFish()
    {
        AddRandomFish();
        if (UnityEngine.Random.Range(0f, 100f) < ExtraFishChance && !FishInventory.instance.isMaxed)
        {
            AddRandomFish();
        }

        if (suppressPearlAwardsDuringOffline)
        {
            return;
        }
        float accuracy = CurrentAccuracyPercent / 100f;
        if (UnityEngine.Random.Range(0f, 100f) < PearlChance * accuracy)
        {
            Inventory.instance.AddItem(ItemType.Pearl, PearlAmount, false);
        }
        if (UnityEngine.Random.Range(0f, 100f) < ShinyPearlChance * accuracy)
        {
            Inventory.instance.AddItem(ItemType.Shiny_Pearl, PearlAmount, false);
        }
    }

    private void AddRandomFish()
    {
        FishType type;
        if (UnityEngine.Random.Range(0f, 100f) < StarfishChance)
        {
            type = FishType.Starfish;
            Game.current.starfishCaughtLifetime++;
        }
        else
        {
            type = (FishType)UnityEngine.Random.Range(0, (int)FishType.Last);
        }
        // Each two quality levels open one more tier.
        int tier = UnityEngine.Random.Range(0, 1 + Level(FishingUpgradeType.FishQuality) / 2);
        FishInventory.instance.AddItem(type, 1, tier);
    }

    /// <summary>
    /// Sells one fish and returns the gold it brought; starfish give skill points instead.
    /// </summary>
    public double SellOneFish()
    {
        List<Fish> fishes = FishInventory.instance.GetAllFishes();
        if (fishes.Count == 0)
        {
            return 0;
        }
        Fish fish = fishes[0];
        double gold = fish.price;
        int skillPoints = fish.skillPointValue;
        // Takes one fish of the same kind and tier, which sells for the same price.
        FishInventory.instance.RemoveItem(fish);
        Game.current.gold += gold;
        if (skillPoints > 0)
        {
            Inventory.instance.AddItem(ItemType.Skill_Point, skillPoints, false);
        }
        return gold;
    }
}
