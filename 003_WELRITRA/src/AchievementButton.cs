/*
 * One slot in the achievements grid. It shows the achievement's icon, or a grey locked icon, and
 * forwards hover to AchievementUI for the details view. It plays a sparkle and an exclamation mark
 * the first time an unlocked achievement is displayed. AchievementUI.Initialize calls Initialize
 * with the slot index, which fetches the Achievement at that index from AchievementManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementButton : MonoBehaviour
{
    public Image icon;
    public Sprite lockedIcon;
	public Achievement achievement;
    public GameObject sparkleFX;
    public GameObject exclamationIcon;
    /// <summary>
    /// Slot index, used to pick the icon. It matches achievement.saveIndex because the manager's
    /// list is built in enum order.
    /// </summary>
    int saveIndex = 0;
    bool useHierarchyOrder = false;
    bool manuallyStarted = false;
    Color originalIconColor;
    public bool isLocked
    {
        get { return !Game.current.achievements[achievement.saveIndex]; }
    }

    public void Initialize(int btnIndex)
	{
        // Later calls are no-ops, which keeps the first index and the cached original colour.
        if (manuallyStarted)
            return;
        manuallyStarted = true;
        saveIndex = btnIndex;
        
        achievement = AchievementManager.instance.achievements[saveIndex];
        // Cached before updateIcon can grey the icon, so a later unlock restores the real tint.
        originalIconColor = icon.color;
        updateIcon();
    }
    public void updateIcon()
    {
        icon.sprite = isLocked ? lockedIcon : AchievementUI.instance.icons[saveIndex];
        icon.color = isLocked ? Color.grey : originalIconColor;
    }

    void OnEnable()
    {
        // The flag is set on display, so the highlight shows on only one enable per achievement;
        // later openings take the else branch.
        if (!isLocked && !Game.current.seenAchievements[achievement.saveIndex])
        {
            sparkleFX.SetActive(true);
            exclamationIcon.SetActive(true);
            Game.current.seenAchievements[achievement.saveIndex] = true;
        }
        else
        {
            sparkleFX.SetActive(false);
            exclamationIcon.SetActive(false);
        }
    }
    void OnDisable()
    {
        exclamationIcon.SetActive(false);
        sparkleFX.SetActive(false);
    }

    public void OnPointerEnter()
    {

        AchievementUI.instance.SelectAchievement(achievement);
        exclamationIcon.SetActive(false);
        sparkleFX.SetActive(false);
    }
    public void OnPointerExit()
    {
        // On mobile the details stay visible after the pointer leaves.
        if (!Game.isMobile())
        {
            AchievementUI.instance.DeselectAchievement();
        }
    }
}
