using UnityEngine;

/// <summary>
/// Lists the dark bosses that can be summoned with darkness. Buttons past the highest summonable
/// index stay behind their blockers until The Dark Awakens (or the ascension perk) opens more.
/// </summary>
public class BossDungeonPanel : UIPanel
{
    public const int BASE_BOSS_COUNT = 5;
    public const double BASE_MAX_DARKNESS = 1000;

    /// <summary>
    /// Darkness held at most: the base plus what The Dark Awakens adds.
    /// </summary>
    public static double MaxDarkness => BASE_MAX_DARKNESS + Perks.instance.GetPerkPower(SkillId.The_Dark_Awakens);

    public int MAX_BOSS_BTN_INDEX_SUMMONABLE => BASE_BOSS_COUNT - 1 + Perks.instance.GetSkillLevel(SkillId.The_Dark_Awakens) + Ascension.MaxBossDungeonsAdditive;

    public BossButton[] bossBtns;

    void Start()
    {
        bossBtns = GetComponentsInChildren<BossButton>(true);
        for (int i = 0; i < bossBtns.Length; i++)
        {
            bossBtns[i].bossDungeonPanel = this;
            bossBtns[i].Initialize(i);
        }
    }

    /// <summary>
    /// Summons the boss of the clicked button; the panel closes when the summon went through.
    /// </summary>
    public void ClickedBossBtn(BossButton btn)
    {
        if (btn.isLocked)
        {
            return;
        }
        if (Toolbox.instance.bossDungeon.TryToSummon(btn.index, true, true))
        {
            Close();
        }
    }
}
