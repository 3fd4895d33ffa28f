/*
 * Pairs an item with an amount, either as a cost to pay (CostData, with a success value) or as a
 * reward to grant (RewardData, with a drop chance).
 */
using System;
using NaughtyAttributes;
using UnityEngine;
using Steamworks;

[Serializable]
public class CostData
{
    public ItemType itemType { get { return itemData.itemType; } }
    public ItemData itemData;
    public long amount;
    /// <summary>
    /// The colony's name for the amount.
    /// </summary>
    public int cost { get { return (int)amount; } set { amount = value; } }

    [HideInInspector] public int success = 100;

    public CostData(ItemType itemType, long cost, int success = 100)
    {
        // itemData is always null in a new instance, so the item asset is fetched from
        // Inventory.instance by type; Clone relies on this to rebuild it from the type.
        if (itemData == null) itemData = Inventory.instance.getItemData(itemType);
        amount = cost;
        this.success = success;
    }

    public CostData Clone()
    {
        return new CostData(itemType, this.amount, this.success);
    }
}

[Serializable]
public class RewardData
{
    public ItemType itemType { get { return itemData.itemType; } }
    public float dropChance = 100;
    public long amount = 1;
    public ItemData itemData;
}
