/*
 * ScriptableObject asset holding one sprite array per equip type, each indexed by rarity, plus a
 * rarity colour table. EquipManager fills that table from its GetRarityColor values. GetIcon picks
 * the array by type and clamps the rarity index to the array's last sprite.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

[CreateAssetMenu(fileName = "EquipSpritesData", menuName = "ScriptableObjects/EquipSpritesData")]
public class EquipSpritesData : ScriptableObject
{
    /// <summary>
    /// Index i holds the colour for Rarity i.
    /// </summary>
    public Color[] rarityColors;

    public Sprite[] hats;
    public Sprite[] shoulderpads;
    public Sprite[] topwears;
    public Sprite[] pants;
    public Sprite[] gloves;
    public Sprite[] shoes;
    public Sprite[] belts;
    public Sprite[] capes;
    public Sprite[] pendants;
    public Sprite[] rings;
    public Sprite[] weapons;
    public Sprite[] fishingRods;
    public Sprite[] books;

    public Sprite GetIcon(EquipType type, Rarity rarity, int tier)
    {
        int index = (int)rarity;

        // Local function that captures index from the enclosing method.
        Sprite GetCapped(Sprite[] array)
        {
            // A missing or empty array returns null without logging.
            if (array == null || array.Length == 0) return null;
            // Rarities past the end reuse the last sprite, for example Ancient (index 6) with four
            // sprites gives index 3.
            return array[Mathf.Min(index, array.Length - 1)];
        }

        switch (type)
        {
            case EquipType.Hat: return GetCapped(hats);
            case EquipType.Shoulderpad: return GetCapped(shoulderpads);
            case EquipType.Topwear: return GetCapped(topwears);
            case EquipType.Pants: return GetCapped(pants);
            case EquipType.Glove: return GetCapped(gloves);
            case EquipType.Shoe: return GetCapped(shoes);
            case EquipType.Belt: return GetCapped(belts);
            case EquipType.Cape: return GetCapped(capes);
            case EquipType.Pendant: return GetCapped(pendants);
            case EquipType.Ring: return GetCapped(rings);
            case EquipType.Fishing_Rod: return GetCapped(fishingRods);
            case EquipType.Book: return GetCapped(books);
            case EquipType.Weapon: return GetCapped(weapons);
            default:
                // Types with no case here log an error and give no icon.
                Debug.LogError("Icon does not exist for EquipType." + type.ToString());
                return null;
        }
    }
}
