/*
 * Fills a shop's upgrade slots from BH.upgrades according to shopType. Start, also reached through
 * RegenerateUpgrades, collects the non-maxed upgrades from a fixed index range. It initializes
 * their texts and hands them to the trigger objects in order. Triggers without a matching upgrade
 * are deactivated, so maxed upgrades drop out and the remaining ones shift forward.
 */
using System.Collections.Generic;
using UnityEngine;

public class RogueShop : MonoBehaviour
{
    public ShopType shopType;
    public OnTriggerEnterShowShopUpgrade[] triggers;

    public enum ShopType
    {
        Persistent,
        Productive,
        Maximum,
        Starting_Items,
        Fishing,
    }

    public List<BoathouseUpgrade> boathouseUpgrades = new List<BoathouseUpgrade>();

    private void Reset()
    {
        // Editor Reset derives the shop type from Toolbox.getIndex of the object's name, cast
        // straight to the enum, and collects the child triggers.
        shopType = (ShopType)Toolbox.getIndex(name);
        triggers = GetComponentsInChildren<OnTriggerEnterShowShopUpgrade>();
    }

    /// <summary>
    /// Reruns the whole slot assignment. RogueShopPanel calls this after an upgrade becomes maxed.
    /// </summary>
    public void RegenerateUpgrades()
    {
        Start();
    }

    void Start()
    {
        // Initialize boathouse upgrades
        boathouseUpgrades = new List<BoathouseUpgrade>();
        if (shopType == ShopType.Persistent)
        {
            // Persistent covers indices 0 to 4 (five upgrades). The other types use four-index
            // blocks starting at 20, 40 and 60. Fishing matches no branch, so its list stays empty
            // and all its triggers are hidden.
            for (int i = 0; i <= 4; i++)
            {
                if (!BH.upgrades[i].isMaxed)
                    boathouseUpgrades.Add(BH.upgrades[i]);
            }
        }
        else if (shopType == ShopType.Productive)
        {
            for (int i = 20; i <= 23; i++)
            {
                if (!BH.upgrades[i].isMaxed)
                    boathouseUpgrades.Add(BH.upgrades[i]);
            }
        }
        else if (shopType == ShopType.Maximum)
        {
            for (int i = 40; i <= 43; i++)
            {
                if (!BH.upgrades[i].isMaxed)
                    boathouseUpgrades.Add(BH.upgrades[i]);
            }
        }
        else if (shopType == ShopType.Starting_Items)
        {
            for (int i = 60; i <= 63; i++)
            {
                if (!BH.upgrades[i].isMaxed)
                    boathouseUpgrades.Add(BH.upgrades[i]);
            }
        }

        foreach (var boathouseUpgrade in boathouseUpgrades)
        {
            boathouseUpgrade.InitializeNameAndDescription();
        }

        int upgradeIndex = 0;
        // The trigger at position i gets the upgrade at position i. For example, with three
        // non-maxed upgrades and four triggers, the fourth trigger is disabled.
        foreach (var trigger in triggers)
        {
            if (boathouseUpgrades.Count > upgradeIndex)
            {
                trigger.SetUpgrade(boathouseUpgrades[upgradeIndex]);
                trigger.gameObject.SetActive(true);
            }
            else
            {
                trigger.gameObject.SetActive(false);
            }
            upgradeIndex++;
        }
    }
}
