using UnityEngine;

/// <summary>
/// Holds the trait icons and the stat data, and rolls the traits of arriving settlers.
/// </summary>
public class TraitManager : MonoBehaviour
{
    public static TraitManager instance;

    [Tooltip("Looked up by name with getIcon; a trait's pngName is its icon's name.")]
    public Sprite[] traitIcons = new Sprite[0];

    [Tooltip("One entry per StatType, in the order of the enum.")]
    public StatData[] statDatas = new StatData[0];

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns the icon with this name, or null when none has it.
    /// </summary>
    public Sprite getIcon(string pngName)
    {
        foreach (Sprite icon in traitIcons)
        {
            if (icon != null && icon.name == pngName)
            {
                return icon;
            }
        }
        return null;
    }

    public Trait getTrait(int traitIndex)
    {
        return new Trait(traitIndex);
    }

    public StatData GetStatData(StatType statType)
    {
        foreach (StatData statData in statDatas)
        {
            if (statData.statType == statType)
            {
                return statData;
            }
        }
        return null;
    }

    /// <summary>
    /// A random settler trait, from the first one (Chef) up to the last before TraitType.Last.
    /// </summary>
    public static int GenerateRandomTraitNumberForMainDock()
    {
        return Random.Range(1, (int)TraitType.Last);
    }
}
