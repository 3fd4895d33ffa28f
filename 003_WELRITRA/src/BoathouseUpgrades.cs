/*
 * Defines the boathouse upgrade catalogue and the queries that turn upgrade levels into gameplay
 * numbers. Each BoathouseUpgrade is configured by its id and reads its level from
 * Game.current.boathouseUpgrades, giving totalQuantity = level × quantity. BoathouseUpgrades
 * builds one upgrade per id from 0 to 99 in Awake and answers cap, persistence, production and
 * starting-item queries by summing totalQuantity over matching upgrades. BH is a static hub that
 * exposes this component and the Boathouse singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat;

[Serializable]
public class BoathouseUpgrade
{
    /// <summary>
    /// Also the index into Game.current.boathouseUpgrades, so the saved array needs an entry for
    /// every id that is constructed.
    /// </summary>
    public int id;
    public int level;
    public int maxLevel;
    /// <summary>
    /// Effect per level; RecalculateStats multiplies it by the level to get totalQuantity.
    /// </summary>
    public int quantity;
    public int totalQuantity;

    // RecalculateStats() must be called everytime Game.current.boatHouseUpgrades[index] changes
    public string name;
    public string desc;
    public string nameKey, descKey;

    /// <summary>
    /// maxLevel defaults to 10, and some ids lower it, for example to 5 for productive farms or 1
    /// for the cookhouse.
    /// </summary>
    public bool isMaxed { get { return level >= maxLevel; } }

    // configurable things
    public int costMultiplier = 1;
    public PropID propId = PropID.None;
    public ItemType itemType = ItemType.None;

    /// <summary>
    /// The constructor sets at most one of these four flags. Ids it does not list keep all four
    /// false, so they add nothing to any BoathouseUpgrades query.
    /// </summary>
    public bool isPersistent;
    public bool isMaximum;
    public bool isProductive;
    public bool isStartingItems;
    bool hasInitializedNameAndDescription = false;

    /// <summary>
    /// Ids are grouped by range: 0–4 persistent, 20–23 productive, 40–43 maximum, 60–63 starting
    /// items; only some of them have named constants.
    /// </summary>
    public const int PERSISTENT_FARMS = 0;
    public const int PERSISTENT_SEAWEED_FARMS = 1;
    public const int PERSISTENT_AQUARIUMS = 2;
    public const int PERSISTENT_DIVING_STATIONS = 3;
    public const int PERSISTENT_SMELTERS = 4;
    public const int PRODUCTIVE_FARMS = 20;
    public const int MAXIMUM_CANNONS = 40;
    public const int MAXIMUM_FARMS = 41;
    public const int STARTING_SCRAP = 60;

    public BoathouseUpgrade(int id)
    {
        this.id = id;
        quantity = 1;
        maxLevel = 10;
        // Ids without a case keep the defaults: quantity 1, maxLevel 10, no prop, no item type and
        // no flag.
        switch (id)
        {
            case PERSISTENT_FARMS:
                propId = PropID.TurnipFarm;
                isPersistent = true;
                break;

            case PERSISTENT_SEAWEED_FARMS:
                propId = PropID.SeaweedFarm;
                isPersistent = true;
                break;

            case PERSISTENT_AQUARIUMS:
                propId = PropID.Aquarium;
                isPersistent = true;
                break;

            case PERSISTENT_DIVING_STATIONS:
                propId = PropID.DivingStation;
                isPersistent = true;
                break;

            case PERSISTENT_SMELTERS:
                propId = PropID.Smelter;
                isPersistent = true;
                break;

            case PRODUCTIVE_FARMS:
                propId = PropID.TurnipFarm;
                isProductive = true;
                costMultiplier = 5;
                maxLevel = 5;
                break;

            case 21:
                propId = PropID.DivingStation;
                isProductive = true;
                costMultiplier = 10;
                maxLevel = 5;
                break;

            case 22:
                propId = PropID.Smelter;
                isProductive = true;
                costMultiplier = 15;
                maxLevel = 3;
                break;

            case 23:
                propId = PropID.Cookhouse;
                isProductive = true;
                costMultiplier = 50;
                maxLevel = 1;
                break;

            case MAXIMUM_CANNONS:
                propId = PropID.BasicCannon;
                isMaximum = true;
                break;

            case MAXIMUM_FARMS:
                propId = PropID.TurnipFarm;
                isMaximum = true;
                quantity = 2;
                break;

            case 42:
                propId = PropID.DivingStation;
                isMaximum = true;
                quantity = 2;
                break;

            case 43:
                propId = PropID.AutoRepairKit;
                isMaximum = true;
                quantity = 2;
                break;

            case STARTING_SCRAP:
                itemType = ItemType.Scrap;
                isStartingItems = true;
                quantity = 10;
                break;

            case 61:
                itemType = ItemType.Saw;
                isStartingItems = true;
                quantity = 5;
                break;

            case 62:
                itemType = ItemType.CornSeed;
                isStartingItems = true;
                quantity = 20;
                break;

            case 63:
                itemType = ItemType.Food;
                isStartingItems = true;
                quantity = 5;
                costMultiplier = 2;
                break;
        }
        RecalculateStats();
    }

    public void RecalculateStats()
    {
        // For example, id 41 at saved level 3 with quantity 2 gives level 3 and totalQuantity 6.
        level = Game.current.boathouseUpgrades[id];
        totalQuantity = (Game.current.boathouseUpgrades[id] * quantity);
    }

    public CostData GetCost()
    {
        // The nail cost grows linearly with the next level: costMultiplier 5 costs 5 at level 0
        // and 15 at level 2. The third argument is passed through unchanged.
        return new CostData(ItemType.NailsHeap, (level + 1) * costMultiplier, 100);
    }

    public string totalEffectsString
    {
        get
        {
            // Keys are resolved lazily, on first use.
            if (!hasInitializedNameAndDescription)
                InitializeNameAndDescription();

            // Unlike desc, this text uses totalQuantity, so it shows the summed effect at the
            // current level; a negative prop id gives an empty building name.
            return $"Lv {level}: " + Smart.Format(LoadBoathouseStrings.GetKey(descKey), new SmartData { quantity = totalQuantity, buildingName = (int)propId >= 0 ? PlaceObjects.instance.prefabs[(int)propId].displayName : "" });
        }
    }

    public void InitializeNameAndDescription()
    {
        // Name and description use the per-level quantity, not the total.
        SmartData mySmartData = new SmartData { quantity = quantity, buildingName = (int)propId >= 0 ? PlaceObjects.instance.prefabs[(int)propId].displayName : "" };

        // The id-specific keys are the fallback; the first matching flag, checked in the order
        // persistent, productive, maximum, starting items, replaces them with a shared template
        // key.
        nameKey = "BoathouseUpgrade_Name" + id;
        descKey = "BoathouseUpgrade_Desc" + id;

        if (isPersistent)
        {
            nameKey = "BoathouseUpgrade_Name_Persistent";
            descKey = "BoathouseUpgrade_Desc_Persistent";
        }
        else if (isProductive)
        {
            nameKey = "BoathouseUpgrade_Name_Productive";
            descKey = "BoathouseUpgrade_Desc_Productive";
        }
        else if (isMaximum)
        {
            nameKey = "BoathouseUpgrade_Name_Maximum";
            descKey = "BoathouseUpgrade_Desc_Maximum";
        }
        else if (isStartingItems)
        {
            nameKey = "BoathouseUpgrade_Name_StartingItem";
            descKey = "BoathouseUpgrade_Desc_StartingItem";
            // Only starting-item upgrades pass an item type into the format data.
            mySmartData.itemType = itemType;
        }
        name = Smart.Format(LoadBoathouseStrings.GetKey(nameKey), mySmartData);
        desc = Smart.Format(LoadBoathouseStrings.GetKey(descKey), mySmartData);

        hasInitializedNameAndDescription = true;
    }
}
public class BoathouseUpgrades : MonoBehaviour
{
    /// <summary>
    /// Replaced in Awake by 100 freshly constructed upgrades.
    /// </summary>
    public BoathouseUpgrade[] boathouseUpgrades = new BoathouseUpgrade[0];

    public int maxMealsToBringBack;
    public int persistentTurnipFarms;
    public int persistentSeaweedFarms;
    public int maxFarms;
    public int maxCannons;

    /// <summary>
    /// The 0–85 range stays inside the 100 upgrades; Update copies the chosen one into
    /// boathouseUpgrade.
    /// </summary>
    [Range(0, 85)]
    public int selectedUpgrade;
    public BoathouseUpgrade boathouseUpgrade;

    // misc effects
    public int chanceOfDoubleScrap;
    public int additiveFlatDamageBonus;

    void Awake()
    {
        // BH.upgrades and every BH.stats query depend on this assignment in Awake.
        BH.stats = this;

        boathouseUpgrades = new BoathouseUpgrade[100];

        for (int i = 0; i < boathouseUpgrades.Length; i++)
            boathouseUpgrades[i] = new BoathouseUpgrade(i);
    }

    public int GetMaxProps(PropID propID)
    {
        // Props without a base cap get 999. Matching maximum upgrades add to the base: TurnipFarm
        // starts at 4, and upgrade 41 at level 3 adds 6, for 10.
        int maxAmount = 999; // default scary number

        // default cap
        if (propID == PropID.TurnipFarm || propID == PropID.SeaweedFarm )
            maxAmount = 4;
        else if (propID == PropID.DivingStation)
            maxAmount = 4;
        else if (propID == PropID.BasicCannon)
            maxAmount = 2;

        // stats from upgrades
        for (int i = 0; i < boathouseUpgrades.Length; i++)
            if (boathouseUpgrades[i].propId == propID && boathouseUpgrades[i].isMaximum)
                maxAmount += boathouseUpgrades[i].totalQuantity;

        return maxAmount;
    }

    // if total > 0, that means it is persistent
    public int GetPersistentPropCount(PropID propID)
    {
        // For example, upgrade 0 at level 2 with quantity 1 makes 2 turnip farms persistent.
        int total = 0;

        // stats from upgrades
        for (int i = 0; i < boathouseUpgrades.Length; i++)
            if (boathouseUpgrades[i].propId == propID && boathouseUpgrades[i].isPersistent)
                total += boathouseUpgrades[i].totalQuantity;

        return total;
    }

    public int GetProductionBonus(PropID propID)
    {
        // For example, productive farms (id 20) at level 3 give turnip farms +3 output.
        int totalProductionBonus = 0;

        // stats from upgrades
        for (int i = 0; i < boathouseUpgrades.Length; i++)
            if (boathouseUpgrades[i].propId == propID && boathouseUpgrades[i].isProductive)
                totalProductionBonus += boathouseUpgrades[i].totalQuantity;

        return totalProductionBonus;
    }

    public int GetStartingItemsBonus(ItemType itemType)
    {
        // For example, starting scrap (id 60) at level 2 gives 20 extra scrap.
        int totalItems = 0;

        // stats from upgrades
        for (int i = 0; i < boathouseUpgrades.Length; i++)
            if (boathouseUpgrades[i].itemType == itemType && boathouseUpgrades[i].isStartingItems)
                totalItems += boathouseUpgrades[i].totalQuantity;

        return totalItems;
    }

    public void RecalculateUpgradeEffects(int upgradeId)
    {
        // Call after changing a saved upgrade level, so level and totalQuantity follow it.
        boathouseUpgrades[upgradeId].RecalculateStats();
    }

    void Update()
    {
        // Refreshes the summary fields each frame by running the same query loops as the methods
        // above.
        persistentTurnipFarms = GetPersistentPropCount(PropID.TurnipFarm);
        persistentSeaweedFarms = GetPersistentPropCount(PropID.SeaweedFarm);
        maxFarms = GetPersistentPropCount(PropID.TurnipFarm);
        maxCannons = GetPersistentPropCount(PropID.BasicCannon);

        boathouseUpgrade = boathouseUpgrades[selectedUpgrade];
    }

    [ContextMenu("CopyStringsForLocalization")]
    public void CopyStringsForLocalization()
    {
        // Writes each template key and text as a "key,value" line to the system clipboard for the
        // localization table; Smart.Format fills the placeholders at runtime.
        Dictionary<string, string> nameStrings = new Dictionary<string, string>
        {
            // persistent
            { "BoathouseUpgrade_Name_Persistent", "+{quantity} Persistent {buildingName}s" },
            { "BoathouseUpgrade_Desc_Persistent", "{quantity} {buildingName}(s) remain after an expedition permanently" },

            // productive
            { "BoathouseUpgrade_Name_Productive", "Productive {buildingName}s" },
            { "BoathouseUpgrade_Desc_Productive", "{buildingName}s produce +{quantity} extra output" },

            // maximum
            { "BoathouseUpgrade_Name_Maximum", "+{quantity} Maximum {buildingName}s" },
            { "BoathouseUpgrade_Desc_Maximum", "You can build +{quantity} extra {buildingName}s during an expedition" },

            // starting items
            { "BoathouseUpgrade_Name_StartingItem", "+{quantity} starting {itemIcon}" },
            { "BoathouseUpgrade_Desc_StartingItem", "Start each expedition with +{quantity} {itemName}" },
        };

        string clipboardString = "";
        foreach (KeyValuePair<string, string> item in nameStrings)
            clipboardString += item.Key + "," + item.Value + "\n";

        GUIUtility.systemCopyBuffer = clipboardString;
    }
}

public class BH
{
    /// <summary>
    /// Set by BoathouseUpgrades.Awake; upgrades reads through it, so it is usable only after that
    /// Awake.
    /// </summary>
    public static BoathouseUpgrades stats;
    /// <summary>
    /// Set by Boathouse.Awake, alongside Boathouse.instance.
    /// </summary>
    public static Boathouse instance;
    public static BoathouseUpgrade[] upgrades { get { return stats.boathouseUpgrades; } }
}
