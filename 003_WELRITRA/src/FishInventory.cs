/*
 * Stores the player's caught fish in the current game state's list, so all reads and writes go
 * through Game.current.fishes. Only one instance is kept. Each add, remove or clear that changes
 * the list raises onInventoryChanged so listeners can refresh. Counting and removal match fish by
 * type and tier only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FishInventory : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static FishInventory instance;

    [SerializeField]
    private List<Fish> fishes
    {
        get
        {
            return Game.current.fishes;
        }
        set
        {
            Game.current.fishes = value;
        }
    }
    public event Action onInventoryChanged;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Creates the shared list before anything counts or changes it.
        if (Game.current.fishes == null)
        {
            Game.current.fishes = new List<Fish>();
        }
    }

    /// <summary>
    /// Adds copies of a fish to the inventory.
    /// </summary>
    public void AddItem(Fish fish, int amount = 1)
    {
        AddItem(fish.type, fish.level, fish.tier, amount);
    }

    public void ClearAllFish()
    {
        fishes.Clear();
        onInventoryChanged?.Invoke();
    }

    /// <summary>
    /// Adds fish of the given kind, level and tier to the inventory.
    /// </summary>
    public void AddItem(FishType kind, int level, int tier, int amount = 1)
    {
        // A zero or negative amount adds nothing and raises no event.
        if (amount <= 0) return;

        for (int i = 0; i < amount; i++)
        {
            fishes.Add(new Fish(kind, level, tier));
        }

        onInventoryChanged?.Invoke();
    }


    /// <summary>
    /// Removes item from the inventory.
    /// </summary>
    public void RemoveItem(Fish fish, int amount = 1)
    {
        RemoveItem(fish.type, fish.tier, amount);
    }

    /// <summary>
    /// Removes items by kind and tier.
    /// </summary>
    public bool RemoveItem(FishType kind, int tier, int amount = 1)
    {
        if (amount <= 0) return false;
        // Checking the count first makes removal all-or-nothing. With 2 matching fish and an
        // amount of 3, nothing is removed and false is returned.
        if (GetItemCount(kind, tier) < amount)
        {
            Debug.LogWarning($"Not enough {kind} Lv{tier} fish to remove {amount}.");
            return false;
        }

        // Walks backward so RemoveAt does not shift entries not yet visited. This takes the most
        // recently added matches first, whatever their level.
        for (int i = fishes.Count - 1; i >= 0 && amount > 0; i--)
        {
            Fish f = fishes[i];
            if (f.type == kind && f.tier == tier)
            {
                fishes.RemoveAt(i);
                amount--;
            }
        }


        onInventoryChanged?.Invoke();
        return true;
    }

    /// <summary>
    /// Returns the number of fish of the given kind and tier in the inventory.
    /// </summary>
    public int GetItemCount(FishType type, int tier)
    {
        int result = 0;
        for (int i = 0; i < fishes.Count; i++)
        {
            Fish fish = fishes[i];
            if (fish.type == type && fish.tier == tier)
            {
                result++;
            }
                
        }
        return result;
    }
    public int GetCount(FishType type, int tier)
    {
        return GetItemCount(type, tier);
    }
    /// <summary>
    /// Consumes the fish when enough exist. Otherwise it shows a message, using a temporary level-1
    /// Fish only to get its display name.
    /// </summary>
    public bool CheckIfEnough(FishType type, int tier, int amount)
    {
        if (GetItemCount(type, tier) >= amount)
        {
            RemoveItem(type, tier, amount);
            return true;
        }
        else
        {
            Fish d = new Fish(type, 1, tier);
            MessageScript.instance.DisplayMessageWithKey("Not enough {0}", d.displayName, 2f);
            return false;
        }
    }
    public List<Fish> GetAllFishes()
    {
        
        // Returns the live shared list, so callers that change it bypass onInventoryChanged.
        return fishes;
    }
    public int GetTotalFishCount()
    {
        if (fishes == null)
        {
            return 0;
        }
        return fishes.Count;
    }
    public bool isMaxed
    {
        get
        {
            // Becomes true once the fish count reaches FishingManager's slot limit, for example 20
            // fish with 20 slots.
            return GetTotalFishCount() >= FishingManager.instance.CurrentInventorySlots;
        }
    }
}
