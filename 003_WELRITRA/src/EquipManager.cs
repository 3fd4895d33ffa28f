/*
 * Rolls random equipment drops and moves equips between the inventory list Game.current.equips and
 * the worn list Game.current.equippedEquips. It also supplies rarity names, colours and icons. A
 * drop combines three rolls: a type picked by weight from the slots the player's progress has
 * unlocked, a rarity from the summoning-level drop table, and a level taken from distance. Equip,
 * Unequip, DismantleEquip and DeleteEquip all go through AddEquip and DeleteEquip. They then
 * recalculate the Turtle's stats and invoke the public delegates, which other code can subscribe
 * to. Initialize sets the static instance, so it has to run before anything reads
 * EquipManager.instance.
 */
using System;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Localization;

public class EquipManager : UIContainer<EquipUI>
{
    /// <summary>
    /// Icon source for GetIcon and target of InitializeRarityColors.
    /// </summary>
    public EquipSpritesData equipSprites;
    public const int MAX_EQUIPS = 49999;
    public const int EQUIP_TYPE_COUNT = 11;
    /// <summary>
    /// onAddOrRemoveEquip fires from AddEquip and from DeleteEquip, unless isBulkDismantling is
    /// set.
    /// </summary>
    public delegate void OnAddOrRemoveEquip();
    public delegate void OnDismantleEquip();
    public delegate void OnEquipOrUnequipItem();
    public delegate void OnFiltersChanged();
    public static EquipManager instance;
    public Sprite[] sprites;
    public OnAddOrRemoveEquip onAddOrRemoveEquip;
    public OnEquipOrUnequipItem onEquipOrUnequipItem;
    public OnDismantleEquip onDismantleEquip;
    public OnFiltersChanged onFiltersChanged;

    /// <summary>
    /// Summoning levels from 58 upward all land on the default row of the drop table.
    /// </summary>
    public const int MAX_SUMMONING_LEVEL = 58;
    /// <summary>
    /// These four thresholds match the first summoning level at which the table gives Epic,
    /// Legendary, Mystic and Ancient a chance above zero, for example 0.2% Epic at level 7.
    /// </summary>
    public const int EPIC_UNLOCK = 7;
    public const int LEGENDARY_UNLOCK = 13;
    public const int MYSTIC_UNLOCK = 21;
    public const int ANCIENT_UNLOCK = 32;
    /// <summary>
    /// Relative weights in PickRandomEquipType: a type added with the rare weight is half as likely
    /// as one added with the common weight.
    /// </summary>
    private const float COMMON_TYPE_WEIGHT = 1f;
    private const float RARE_TYPE_WEIGHT = 0.5f;

    /// <summary>
    /// Pendant and Ring need furthestDistance strictly above these values; Book compares the
    /// current distance with &gt;=.
    /// </summary>
    public const int DistanceToUnlockPendant = 101;
    public const int DistanceToUnlockRing = 151;
    public const int DistanceToUnlockBook = 500;


    // Normal, Uncommon, Rare, Epic, Legendary, Mystic, Ancient

    public string GetRarityString(Rarity rarity)
    {
        // The localization key is the enum name itself.
        return LoadGeneralStrings.GetKey(rarity.ToString());
    }

    public Color32 GetRarityColor(Rarity rarity)
    {
        // InitializeRarityColors copies these same values into the sprite asset. Values outside
        // the enum fall back to the Normal grey.
        return rarity switch
        {
            Rarity.Normal => new Color32(150, 150, 150, 255),
            Rarity.Uncommon => new Color32(168, 136, 84, 255),
            Rarity.Rare => new Color32(0, 150, 255, 255),
            Rarity.Epic => new Color32(153, 55, 182, 255),
            Rarity.Legendary => new Color32(0, 200, 115, 255),
            Rarity.Mystic => new Color32(218, 35, 0, 255),
            Rarity.Ancient => new Color32(200, 200, 0, 255),
            _ => new Color32(150, 150, 150, 255)
        };
    }

    public string GetRarityStringWithColor(Rarity rarity)
    {
        Color32 rarityColor = GetRarityColor(rarity);
        // Each channel is written as two hex digits with alpha last, so Rare gives
        // "<color=#0096FFFF>".
        return $"<color=#{rarityColor.r:X2}{rarityColor.g:X2}{rarityColor.b:X2}{rarityColor.a:X2}>{GetRarityString(rarity)}</color>";
    }

    public EquipUI equipUI
    {
        // Gives the base container's popup a clearer name.
        get => popup;
    }

    public void Initialize()
    {
        instance = this;

        // At startup only Pants, Cape and Shoulderpad equips are recalculated, in both the
        // inventory and the worn list.
        foreach (Equip equip in Game.current.equips)
        {
            if (equip.type == EquipType.Pants ||
                equip.type == EquipType.Cape ||
                equip.type == EquipType.Shoulderpad)
            {
                equip.RecalculateStats();
            }
        }
        foreach (Equip equip in Game.current.equippedEquips)
        {
            if (equip.type == EquipType.Pants ||
                equip.type == EquipType.Cape ||
                equip.type == EquipType.Shoulderpad)
            {
                equip.RecalculateStats();
            }
        }

    }

    public void RecalculateAllEquipStats()
    {
        foreach (Equip equip in Game.current.equips)
        {
            equip.RecalculateStats();
        }
        foreach (Equip equip in Game.current.equippedEquips)
        {
            equip.RecalculateStats();
        }
        if (Game.current.equippedEquips.Count > 0)
        {
            // Unequipping and re-equipping the first worn item sends it through the paths that
            // recalculate the Turtle and refresh the UI. As a side effect it moves to the end of
            // the worn list.
            Equip cheekEquip = Game.current.equippedEquips[0];
            Toolbox.instance.equipManager.Unequip(cheekEquip);
            Toolbox.instance.equipManager.Equip(cheekEquip);
        }
    }

    public int GetLevelFromDistance(float distance)
    {
        // Example: distance 257 gives level 25.
        return Mathf.FloorToInt(Game.current.distance / 10);
    }


    /// <summary>
    /// Read from the current summoning level each time it is accessed, so every read builds a new
    /// array.
    /// </summary>
    public float[] rarityChances => GetDropRatesAtSummoningLevel(Game.current.summoningLevel);

    public float[] GetDropRatesAtSummoningLevel(int level)
    {
        // Each row gives percentages in Rarity order, Normal through Ancient. Index i is cast to
        // Rarity in GetRandomRarity. EnsureRatesAddTo100 checks that every row sums to 100.
        return level switch
        {
            0 => new float[] { 100f, 0, 0, 0, 0, 0, 0 },
            1 => new float[] { 98f, 2f, 0f, 0f, 0f, 0f, 0f },
            2 => new float[] { 96.9f, 3f, 0.1f, 0f, 0f, 0f, 0f },
            3 => new float[] { 95f, 4.5f, 0.5f, 0f, 0f, 0f, 0f },
            4 => new float[] { 94f, 5f, 1f, 0f, 0f, 0f, 0f },
            5 => new float[] { 90f, 7.5f, 2.5f, 0f, 0f, 0f, 0f },
            6 => new float[] { 88f, 8f, 4f, 0f, 0f, 0f, 0f },
            7 => new float[] { 84.8f, 9f, 6f, 0.2f, 0f, 0f, 0f },
            8 => new float[] { 82f, 10.5f, 7.1f, 0.4f, 0f, 0f, 0f },
            9 => new float[] { 80f, 11f, 8.4f, 0.6f, 0f, 0f, 0f },
            10 => new float[] { 77f, 12f, 10f, 1f, 0f, 0f, 0f },
            11 => new float[] { 73f, 13f, 12f, 2f, 0f, 0f, 0f },
            12 => new float[] { 68f, 15f, 14f, 3f, 0f, 0f, 0f },
            13 => new float[] { 64.9f, 17f, 14f, 5f, 0.1f, 0f, 0f },
            14 => new float[] { 59.8f, 20f, 14f, 6f, 0.2f, 0f, 0f },
            15 => new float[] { 55.1f, 23f, 15f, 6.5f, 0.4f, 0f, 0f },
            16 => new float[] { 53.4f, 24f, 15f, 7f, 0.6f, 0f, 0f },
            17 => new float[] { 49f, 26f, 16f, 8f, 1f, 0f, 0f },
            18 => new float[] { 43.5f, 29f, 17f, 9f, 1.5f, 0f, 0f },
            19 => new float[] { 30f, 37f, 20f, 10.5f, 2.5f, 0f, 0f },
            20 => new float[] { 27.9f, 37f, 21f, 11f, 3.1f, 0f, 0f },
            21 => new float[] { 24.9f, 38.1f, 22f, 11.5f, 3.4f, 0.1f, 0f },
            22 => new float[] { 23.2f, 37.9f, 23f, 12f, 3.7f, 0.2f, 0f },
            23 => new float[] { 21.3f, 38f, 24f, 12.5f, 3.9f, 0.3f, 0f },
            24 => new float[] { 19f, 38.5f, 25f, 13f, 4.1f, 0.4f, 0f },
            25 => new float[] { 15f, 40.6f, 26f, 13.5f, 4.4f, 0.5f, 0f },
            26 => new float[] { 10f, 43.6f, 27f, 14f, 4.8f, 0.6f, 0f },
            27 => new float[] { 5f, 46.5f, 28f, 14.5f, 5.2f, 0.8f, 0f },
            28 => new float[] { 0f, 49.4f, 29f, 15f, 5.6f, 1.0f, 0f },
            29 => new float[] { 0f, 47f, 30f, 15.5f, 6f, 1.5f, 0f },
            30 => new float[] { 0f, 44.5f, 31f, 16f, 6.5f, 2f, 0f },
            31 => new float[] { 0f, 42f, 32f, 16.5f, 7f, 2.5f, 0f },
            32 => new float[] { 0f, 39.4f, 33f, 17f, 7.5f, 3f, 0.1f },
            33 => new float[] { 0f, 36.8f, 34f, 17.5f, 8f, 3.5f, 0.2f },
            34 => new float[] { 0f, 34.2f, 35f, 18f, 8.5f, 4f, 0.3f },
            35 => new float[] { 0f, 31.6f, 36f, 18.5f, 9f, 4.5f, 0.4f },
            36 => new float[] { 0f, 29f, 37f, 19f, 9.5f, 5f, 0.5f },
            37 => new float[] { 0f, 26.4f, 38f, 19.5f, 10f, 5.5f, 0.6f },
            38 => new float[] { 0f, 23.8f, 39f, 20f, 10.5f, 6f, 0.7f },
            39 => new float[] { 0f, 21.2f, 40f, 20.5f, 11f, 6.5f, 0.8f },
            40 => new float[] { 0f, 18.6f, 41f, 21f, 11.5f, 7f, 0.9f },
            41 => new float[] { 0f, 16f, 42f, 21.5f, 12f, 7.5f, 1f },
            42 => new float[] { 0f, 13.4f, 43f, 22f, 12.5f, 8f, 1.1f },
            43 => new float[] { 0f, 10.8f, 44f, 22.5f, 13f, 8.5f, 1.2f },
            44 => new float[] { 0f, 8.2f, 45f, 23f, 13.5f, 9f, 1.3f },
            45 => new float[] { 0f, 5.6f, 46f, 23.5f, 14f, 9.5f, 1.4f },
            46 => new float[] { 0f, 3f, 47f, 24f, 14.5f, 10f, 1.5f },
            47 => new float[] { 0f, 0.4f, 48f, 24.5f, 15f, 10.5f, 1.6f },
            48 => new float[] { 0f, 0f, 46.8f, 25f, 15.5f, 11, 1.7f },
            49 => new float[] { 0f, 0f, 45.2f, 25.5f, 16f, 11.5f, 1.8f },
            50 => new float[] { 0f, 0f, 43.6f, 26f, 16.5f, 12f, 1.9f },
            51 => new float[] { 0f, 0f, 42f, 26.5f, 17f, 12.5f, 2.0f },
            52 => new float[] { 0f, 0f, 40.4f, 27f, 17.5f, 13f, 2.1f },
            53 => new float[] { 0f, 0f, 38.8f, 27.5f, 18f, 13.5f, 2.2f },
            54 => new float[] { 0f, 0f, 37.2f, 28f, 18.5f, 14f, 2.3f },
            55 => new float[] { 0f, 0f, 35.6f, 28.5f, 19f, 14.5f, 2.4f },
            56 => new float[] { 0f, 0f, 34f, 29f, 19.5f, 15f, 2.5f },
            57 => new float[] { 0f, 0f, 32.4f, 29.5f, 20f, 15.5f, 2.6f },
            _ => new float[] { 0f, 0f, 30.8f, 30f, 20.5f, 16f, 2.7f }
        };
    }

    /// <summary>
    /// NaughtyAttributes shows this as an inspector button. It checks levels 0 to 99, where every
    /// level from 58 up reads the default row. A tolerance of 0.001 absorbs float rounding, for
    /// example 96.9 + 3 + 0.1 at level 2.
    /// </summary>
    [Button]
    private void EnsureRatesAddTo100()
    {
        bool anyMistakes = false;
        for (int i = 0; i < 100; i++)
        {
            float[] rates = GetDropRatesAtSummoningLevel(i);
            float sum = 0;
            foreach (float rate in rates)
            {
                sum += rate;
            }

            if (Mathf.Abs(sum - 100) > 0.001f)
            {
                Debug.LogError($"Level {i} rates sum to {sum}, NOT 100!");
                anyMistakes = true;
            }
        }

        if (!anyMistakes)
        { Debug.Log("<color=green>Check complete! All sum = 100</color>"); }
    }

    private Rarity GetRandomRarity()
    {
        float totalChance = 0;
        foreach (float weight in rarityChances)
        {
            totalChance += weight;
        }
        // The float overload of Random.Range can return the maximum itself.
        float choice = UnityEngine.Random.Range(0f, totalChance);

        // Iterate through weights to find the selected item
        float currentWeight = 0;
        // Cumulative walk. At level 1 a roll of 99 passes Normal's 98 and stops at 100, giving
        // Uncommon.
        for (int i = 0; i < rarityChances.Length; i++)
        {
            currentWeight += rarityChances[i];
            if (choice <= currentWeight)
            {
                return (Rarity)(i);
            }
        }

        // Reached only when float rounding leaves the roll above the last running sum; the highest
        // rarity is then returned.
        return (Rarity)(rarityChances.Length - 1);
    }


    /// <summary>
    /// Adding to both lists together keeps types[i] and weights[i] in step.
    /// </summary>
    void AddTypeWithWeight(List<EquipType> types, List<float> weights, EquipType type, float weight)
    {
        types.Add(type);
        weights.Add(weight);
    }

    public bool IsEquipTypeUnavailableInDemo(EquipType equipType)
    {
        // The cast compares enum values, so every type declared at or after Fishing_Rod counts as
        // unavailable.
        return (equipType == EquipType.Belt ||
               equipType == EquipType.Ring ||
               equipType == EquipType.Pendant ||
               (int)equipType >= (int)EquipType.Fishing_Rod);
    }

    public EquipType PickRandomEquipType()
    {
        List<EquipType> types = new List<EquipType>();
        List<float> weights = new List<float>();

        AddTypeWithWeight(types, weights, EquipType.Hat, COMMON_TYPE_WEIGHT);
        AddTypeWithWeight(types, weights, EquipType.Shoulderpad, COMMON_TYPE_WEIGHT);
        AddTypeWithWeight(types, weights, EquipType.Topwear, COMMON_TYPE_WEIGHT);
        AddTypeWithWeight(types, weights, EquipType.Pants, COMMON_TYPE_WEIGHT);
        AddTypeWithWeight(types, weights, EquipType.Glove, COMMON_TYPE_WEIGHT);
        // Shoes are left out of the pool while the FixedSpeed challenge is active.
        if (!Game.current.IsDoingChallenge(ChallengeId.FixedSpeed)) { AddTypeWithWeight(types, weights, EquipType.Shoe, COMMON_TYPE_WEIGHT); }
        AddTypeWithWeight(types, weights, EquipType.Cape, COMMON_TYPE_WEIGHT);
        if (Game.current.furthestDistance > 51)
        { AddTypeWithWeight(types, weights, EquipType.Belt, COMMON_TYPE_WEIGHT); }
        if (Game.current.furthestDistance > DistanceToUnlockPendant)
        { AddTypeWithWeight(types, weights, EquipType.Pendant, RARE_TYPE_WEIGHT); }
        if (Game.current.furthestDistance > DistanceToUnlockRing)
        { AddTypeWithWeight(types, weights, EquipType.Ring, RARE_TYPE_WEIGHT); }

        // Fishing rods need both the save's unlock flag and the game-data flag.
        if (Game.current.hasUnlockedFishing && Main.instance.gameData.hasFishing)
        { AddTypeWithWeight(types, weights, EquipType.Fishing_Rod, RARE_TYPE_WEIGHT); }

        if ((Game.current.distance >= DistanceToUnlockBook) && Main.instance.gameData.hasBookEquipment)
        { AddTypeWithWeight(types, weights, EquipType.Book, RARE_TYPE_WEIGHT); }

        // calculate weight
        float totalWeight = 0f;
        for (int i = 0; i < weights.Count; i++)
        {
            totalWeight += weights[i];
        }

        // Example: furthestDistance 200 without fishing, book or challenge gives 8 common types
        // plus Pendant and Ring at 0.5, total 9. A roll of 8.7 passes Belt at 8 and Pendant at
        // 8.5, then lands on Ring at 9.
        float choice = UnityEngine.Random.Range(0f, totalWeight);

        // Iterate through weights to find the selected item
        float currentWeight = 0;
        for (int i = 0; i < types.Count; i++)
        {
            currentWeight += weights[i];
            if (choice <= currentWeight)
            {
                return types[i];
            }
        }

        // Fallback for a roll just above the final running sum.
        return types[types.Count - 1];
    }

    [Button]
    public LootDrop DropNewRandomEquip()
    {
        // Returns null when the game data has no equipment feature, so callers must handle a
        // missing drop.
        if (!Main.instance.gameData.hasEquipmentAndEssence) return null;

        // Constructor order is type, rarity, tier, level; the tier is one more than the value
        // Toolbox.Choose gives for these four weights.
        Equip equip = new Equip(PickRandomEquipType(), GetRandomRarity(), Toolbox.Choose(55f, 25f, 15f, 5f) + 1, GetLevelFromDistance(Game.current.distance));
        // The loot spawns at the current enemy's position.
        LootDrop lootDrop = LootDrop.CreateLoot(LootType.Equip, Enemy.instance.transform.position, equip);
        lootDrop.equip = equip;
        return lootDrop;
    }
    public void CheatGainRandomEquip(Rarity minimumRarity = Rarity.Normal)
    {
        // Every EquipType except None is equally likely, including types that PickRandomEquipType
        // gates or never adds.
        EquipType[] equipValues = (EquipType[])Enum.GetValues(typeof(EquipType));
        List<EquipType> valid = new List<EquipType>();
        foreach (var e in equipValues)
            if (e != EquipType.None) valid.Add(e);
        EquipType type = valid[UnityEngine.Random.Range(0, valid.Count)];

        // Rolls below the minimum are raised to it, which makes the minimum rarity more likely
        // than any other.
        Rarity rarity = (Rarity)UnityEngine.Random.Range(0, Enum.GetValues(typeof(Rarity)).Length);
        if (rarity < minimumRarity) rarity = minimumRarity;

        // The int overload of Random.Range excludes its upper bound, so the tier is 1 to 4.
        int tier = UnityEngine.Random.Range(1, 5);

        int level = instance.GetLevelFromDistance(Game.current.distance);
        // Goes straight into the inventory without a loot drop.
        instance.AddEquip(new Equip(type, rarity, tier, level));
    }
    public Sprite GetIcon(Equip equip)
    {
        return equipSprites.GetIcon(equip.type, equip.rarity, equip.tier);
    }
    public void AddEquip(Equip equip)
    {
        Game.current.equips.Add(equip);
        onAddOrRemoveEquip?.Invoke();
    }
    public void DismantleEquip(Equip equip)
    {
        // Worn items are unequipped first.
        if (Game.current.equippedEquips.Contains(equip))
        {
            // Unequipping first puts the item back in the inventory list, where DeleteEquip then
            // removes it.
            Unequip(equip);
        }

        // The shard value is read before the equip is deleted.
        int shardsToGive = equip.shardValue;

        DeleteEquip(equip);
        Game.current.shards += shardsToGive;

        onDismantleEquip?.Invoke();
    }

    public bool isBulkDismantling;
    public void DeleteEquip(Equip equip)
    {
        // Clears the UI selection first when it points at the equip being removed.
        if (equipUI != null && equip == equipUI.selectedEquip)
        {
            equipUI.Deselect();
        }
        Game.current.equips.Remove(equip);

        if (!isBulkDismantling) { onAddOrRemoveEquip?.Invoke(); }
    }

    public void Equip(Equip newEquip)
    {
        // At most one worn equip per type is expected; the first worn item of the same type is the
        // one replaced.
        for (int i = 0; i < Game.current.equippedEquips.Count; i++)
        {
            if (Game.current.equippedEquips[i].type == newEquip.type)
            {
                // The old item goes back to the inventory, firing the add event, before the new
                // one is taken out.
                AddEquip(Game.current.equippedEquips[i]);
                DeleteEquip(newEquip);
                // The new item takes the old one's index in the worn list.
                Game.current.equippedEquips[i] = newEquip;
                equipUI.UpdateUI();
                Turtle.instance.RecalculateStats();
                onEquipOrUnequipItem?.Invoke();
                return;
            }
        }
        // With the slot empty, the new equip is appended to the worn list and taken out of the
        // inventory.
        Game.current.equippedEquips.Add(newEquip);
        DeleteEquip(newEquip);
        Turtle.instance.RecalculateStats();
        equipUI.UpdateUI();
    }

    public void Unequip(Equip equip)
    {
        // The item returns to the inventory through AddEquip, which fires onAddOrRemoveEquip
        // before onEquipOrUnequipItem fires.
        Game.current.equippedEquips.Remove(equip);
        AddEquip(equip);
        Turtle.instance.RecalculateStats();
        onEquipOrUnequipItem?.Invoke();
    }

    static float ScoreRingOrPendant(Equip e)
    {
        if (e == null) return 0f;
        // Ring and pendant strength is the plain sum of these five percentage bonuses.
        return e.goldPercent + e.essencePercentBonus + e.equipDropPercent + e.itemDropPercent + e.expPercent;
    }

    public static int CompareSameTypeStrength(Equip a, Equip b)
    {
        if (ReferenceEquals(a, b)) return 0;
        // A null counts as weaker than any equip.
        if (a == null) return -1;
        if (b == null) return 1;

        bool accA = a.type == EquipType.Ring || a.type == EquipType.Pendant;
        bool accB = b.type == EquipType.Ring || b.type == EquipType.Pendant;
        if (accA && accB)
        {
            float sa = ScoreRingOrPendant(a);
            float sb = ScoreRingOrPendant(b);
            // Near-equal scores, as judged by Mathf.Approximately, fall through to the rarity,
            // tier and stars checks below.
            if (!Mathf.Approximately(sa, sb)) return sa > sb ? 1 : -1;
        }

        // Compared in turn by rarity enum order, then tier, then stars. Example: two Rares of tier
        // 2 and tier 3 give -1.
        if (a.rarity != b.rarity) return a.rarity.CompareTo(b.rarity);
        if (a.tier != b.tier) return a.tier.CompareTo(b.tier);
        if (a.stars != b.stars) return a.stars.CompareTo(b.stars);
        return 0;
    }

    /// <summary>
    /// True if a matching equip is already equipped and it is at least as strong as <paramref name="newEquip"/>.
    /// False if nothing in that slot (first of that type).
    /// </summary>
    public static bool IsWeakerThanCurrent(Equip newEquip)
    {
        if (newEquip == null) return false;
        // Find returns the first worn equip of the same type.
        Equip current = Game.current.equippedEquips.Find(e => e.type == newEquip.type);
        if (current == null) return false;
        // A tie counts as weaker, so an equal item is not treated as an upgrade.
        return CompareSameTypeStrength(newEquip, current) <= 0;
    }

    [ContextMenu("Editor Init Rarity Colours")]
    public void InitializeRarityColors()
    {
        if (equipSprites == null)
        {
            // Builds a new data object when none is assigned.
            equipSprites = new EquipSpritesData();
        }

        // Seven entries, indexed by the Rarity value cast to int.
        equipSprites.rarityColors = new Color[7];
        for (int index = 0; index < equipSprites.rarityColors.Length; index++)
        {
            equipSprites.rarityColors[index] = GetRarityColor((Rarity)index);
        }
    }
}
