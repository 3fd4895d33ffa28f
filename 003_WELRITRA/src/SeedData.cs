/*
 * ScriptableObject that describes a seed: the item it produces and how many, its icon and farm
 * prefab, the consumable and research it requires, and the islands it belongs to. Its effective
 * grow time combines the serialized base duration, a research-based multiplier and a static speed
 * multiplier.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using SearchableEnum = RoboRyanTron.SearchableEnum.SearchableEnumAttribute;
using Debug = UnityEngine.Debug;
using static Game;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "Seed", menuName = "ScriptableObjects/SeedData")]
public class SeedData : ScriptableObject
{
    public SeedData data;

    public SeedType seedType;

    /// <summary>
    /// This is static, so every seed shares one multiplier; a higher value shortens every
    /// growDuration.
    /// </summary>
    public static float farmSpeedMultiplier = 1.0f;

    [SearchableEnum]
    public ItemType consumableRequired = ItemType.Yarn;

    public ItemData resourceProducedData;
    public ItemType resourceProduced => resourceProducedData.itemType;

    [ShowAssetPreview(64, 64)]
    public Sprite icon;

    [ShowAssetPreview(64, 64)]
    [Tooltip("Prefab to instantiate on farms. They should not contain any scripts/logic.")]
    public GameObject prefab;

    [TextArea(3, 40)]
    [SerializeField] private string desc;

    public LocalizedString descriptionStringReference;
    /// <summary>
    /// Fills the localized text's {0} with the produced item's sprite and {1} with the converted
    /// grow duration, using an empty string when the conversion returns null.
    /// </summary>
    public string displayDesc => string.Format(descriptionStringReference.GetLocalizedString(), Item.GetSprite(resourceProduced), ConvertToString(growDuration) ?? "");

    [SearchableEnum]
    public ResearchType requiredResearch = ResearchType.None;
    
    /// <summary>
    /// With ExtraStrongFertilizer researched, the multiplier is (100 - power) / 100; for example,
    /// power 25 gives 0.75. Without it, the multiplier is 1.
    /// </summary>
    public static float farmDurationMultiplier
    {
        get
        {
            if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.ExtraStrongFertilizer))
            {
                var faster = Toolbox.instance.researchManager.GetData(ResearchType.ExtraStrongFertilizer);
                float percentFaster = (100f - faster.power) / 100f;
                return percentFaster;
            }
            else
            {
                return 1f;
            }
        }
    }

    [SerializeField] private float GrowDuration = 90;

    public float growDuration
    {
        // For example, a base of 90 with multiplier 0.75 and farmSpeedMultiplier 2 gives 90 * 0.75
        // / 2 = 33.75.
        get => GrowDuration * farmDurationMultiplier / farmSpeedMultiplier;
    }

    public float baseGrowDuration
    {
        // The serialized duration, without research or speed multipliers.
        get => GrowDuration;
    }

    public List<IslandType> islands = new List<IslandType>() { IslandType.Main };

    public string displayName
    {
        get => resourceProducedData.displayName;
    }

    [Button]
    void CopyToClipboard()
    {
        // Needs a Toolbox in the open scene; it reads the seed list from its seed panel container.
        SeedData[] all = FindObjectOfType<Toolbox>().seedPanelContainer.seedDatas;

        string final = "";

        for (int i = 0; i < all.Length; i++)
        {
            // Writes one line per seed, with a key padded to three digits (for example
            // seed007_description), the seed type and the raw description.
            final += $"seed{i.ToString("D3")}_description,{all[i].seedType},{all[i].desc}" + "\n";
        }
        GUIUtility.systemCopyBuffer = final;
    }

    [Tooltip("How many outputs the farm produces from this seed (eg for pine this is 2, means 1 seed produces 2 wood when completed)")]
    public int productAmts = 1; // how many outputs the farm produces from this seed (eg for pine this is 2, means 1 seed produces 2 wood when completed)
}
