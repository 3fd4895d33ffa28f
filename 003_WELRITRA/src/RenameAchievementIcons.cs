/*
 * Editor helper that holds an AchievementUI and its prefab, exposes the UI's icon array, and
 * offers an index plus two NaughtyAttributes inspector buttons for shifting icons.
 */
using NaughtyAttributes;
using UnityEngine;

public class RenameAchievementIcons : MonoBehaviour
{
    public AchievementUI achievementUi;
    public AchievementUI achievementUiPrefab;

    public Sprite[] icons
    {
        get
        {
            // Null when no AchievementUI is assigned.
            if (achievementUi != null) return achievementUi.icons;
            return null;
        }
    }

    [Tooltip("A value of 3 means insert a new Ach003.png, shifting all later ones up by one. For shifting down, use ShiftDownFromIndex.")]
    public int indexToRename = 3;
    [Button("Shift Up and Insert New")]
    private void InsertAndShiftIcons()
    {
    }
    [Button("Shift Down From Index")]
    private void ShiftDownFromIndex()
    {
    }
}
