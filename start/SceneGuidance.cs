// The start's game scene, its guidance part: achievements, objectives, guidebook, notifications, journal, logbook, hints (see README).
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static AchievementUI achievementUI;

    /// <summary>The achievement manager in the Toolbox's slot, the listener that grants, and the button that opens the list.</summary>
    static void Achievements(SceneKit k, Toolbox tb, GameObject canvas)
    {
        k.Slots(tb, "achievementManager");
        tb.achievementManager.achievementUIPrefab = AchievementUIPrefab();
        // GRANTS: k.Add<GrantAchievements>(k.Root("GrantAchievements"));
        ToggleAchievementsButton toggle = k.New<ToggleAchievementsButton>("ToggleAchievementsButton", canvas);
        toggle.button = k.Add<Button>(toggle.gameObject);
    }

    /// <summary>The achievement list (one template button, cloned for each achievement) and the unlock popup.</summary>
    static AchievementUI AchievementUIPrefab()
    {
        if (achievementUI != null) return achievementUI;
        var k = new SceneKit(isPrefab: true);
        achievementUI = k.Add<AchievementUI>(k.Root("AchievementUI"));
        k.Slots(achievementUI, "achievementsUI", "achievementPanel", "bar");
        k.Own(achievementUI.achievementPanel, "animator", "audioSource");
        achievementUI.achievementButtonsGroup = k.Go("AchievementButtons", achievementUI.achievementsUI).transform;
        // The button's serialized achievement, as the engine gives a [Serializable] field that has no default constructor.
        k.New<AchievementButton>("AchievementButton (0)", achievementUI.achievementButtonsGroup.gameObject).achievement =
            (Achievement)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Achievement));
        achievementUI.icons = new Sprite[System.Enum.GetValues(typeof(AchievementType)).Length];
        for (int i = 0; i < achievementUI.icons.Length; i++) achievementUI.icons[i] = (Sprite)SceneKit.NewArt(typeof(Sprite), "Achievement" + i);
        k.Wake();
        return achievementUI;
    }
}
