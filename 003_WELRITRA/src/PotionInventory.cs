/*
 * Keeps the player's potion stacks, one per type and tier, and merges each addition into the
 * matching stack or starts a new one. Additions made outside a BeginViewing/EndViewing bracket are
 * also totalled per type and tier as unseen. AcknowledgeAllNew is the only thing that clears those
 * totals. EndViewing raises onPotionsViewed but clears nothing itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Potions held by the player, one entry per potion type and tier. Potions that arrive while the
/// potion panel is not being viewed count as unseen until it is opened again.
/// </summary>
public class PotionInventory : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one kept.
    /// </summary>
    public static PotionInventory instance;

    public List<Potion> potions = new List<Potion>();

    public event Action onInventoryChanged;
    public event Action onPotionsViewed;

    private readonly Dictionary<(BuffType, int), int> unseenCounts = new Dictionary<(BuffType, int), int>();
    private bool isViewing;

    private void Awake()
    {
        instance = this;
    }

    public void AddItem(Potion potion)
    {
        AddItem(potion.type, potion.tier, potion.count);
    }

    public void AddItem(BuffType type, int tier, int count)
    {
        // Zero or negative counts change nothing and raise no event.
        if (count <= 0) return;

        Potion existing = GetPotion(type, tier);
        if (existing != null)
        {
            existing.count += count;
        }
        else
        {
            potions.Add(new Potion(type, tier, count));
        }

        // The lifetime total rises by the full count whether the stack existed or not, and it
        // needs Game.current to be set.
        Game.current.potionsCollectedLifetime += count;
        if (!isViewing)
        {
            // TryGetValue leaves unseen at 0 for a new key, so adding 3 to a key holding 2 stores
            // 5.
            unseenCounts.TryGetValue((type, tier), out int unseen);
            unseenCounts[(type, tier)] = unseen + count;
        }

        onInventoryChanged?.Invoke();
    }

    public int GetTotalPotionCount()
    {
        int total = 0;
        foreach (Potion potion in potions)
        {
            total += potion.count;
        }
        return total;
    }

    public int GetTotalUnseenCount()
    {
        int total = 0;
        foreach (int count in unseenCounts.Values)
        {
            total += count;
        }
        return total;
    }

    /// <summary>
    /// Counts every potion collected so far as seen.
    /// </summary>
    public void AcknowledgeAllNew()
    {
        unseenCounts.Clear();
    }

    public void BeginViewing()
    {
        isViewing = true;
    }

    public void EndViewing()
    {
        isViewing = false;
        onPotionsViewed?.Invoke();
    }

    /// <summary>
    /// Linear search; AddItem takes the null return as the cue to start a new stack.
    /// </summary>
    private Potion GetPotion(BuffType type, int tier)
    {
        foreach (Potion potion in potions)
        {
            if (potion.type == type && potion.tier == tier)
            {
                return potion;
            }
        }
        return null;
    }
}
