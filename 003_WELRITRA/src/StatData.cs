using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "New Stat", menuName = "ScriptableObjects/StatData")]
public class StatData : ScriptableObject
{
    public StatData statData;
    public StatType statType;
    public LocalizedString statNameReference;
    public LocalizedString statDescReference;

    [Range(0, 1000)]
    public int power = 5; // Represents each stat's strength (to the player it's like "adding 5 ATK")
                          // Value not in an enum because we want the index of the enum to determine which sprite is associated with it.

    public string statName => statNameReference.GetLocalizedString();
    public string displayDescription => string.Format(statDescReference.GetLocalizedString(), power);

    public const int ADDITIVE_SPEED_PERCENT_PER_RANCHING_STAT = 10;

    public static string GetStatName(StatType statType)
    {
        // Returns the enum identifier, not the localized name held in statNameReference.
        return statType.ToString();
    }
}
