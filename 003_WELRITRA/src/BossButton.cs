/*
 * Shows one dungeon boss tier as a button. Initialize sets the level, name, icon, lock state,
 * auto-summon toggle and star badge from the index. The auto-summon toggles of all buttons act as
 * one choice stored in Game.current.bossIndexToAutoSummon, with -1 meaning none. The reward and
 * danger tooltip is rebuilt on enable and on perk level-ups, milestone claims, fishing upgrades
 * and enemy deaths, but it is skipped while the object is inactive. Clicks are handed to the
 * owning BossDungeonPanel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BossButton : MonoBehaviour
{
    public int index { get; private set; }
    public BossDungeonPanel bossDungeonPanel;
    public Sprite[] sprites;
    public Sprite[] starSprites;
    public Button btn;
    public Image icon;
    public Image rewardRect;
    public TMP_Text levelText;
    public TMP_Text spRewardText;
    public PopupScript popupScript;
    public GameObject tick;
    public Image[] stars;
    public PopupScript autoSummonToggleLock;
    public PopupScript blocker;
    public Toggle autoSummonToggle;

    public double darknessCost => Toolbox.instance.bossDungeon.GetDarknessCost(index);
    public int BOSS_COUNT => sprites.Length;
    public bool isLocked => blocker.gameObject.activeSelf;
    public int level;

    public void Initialize(int index)
    {
        this.index = index;

        // Levels step by 10 per tier: index 0 is Lv. 10 named BOSS T1, and index 4 is Lv. 50 named
        // BOSS T5. Icons repeat once the index passes the sprite count.
        level = (index + 1) * 10;
        string bossName = "BOSS T" + (index + 1);
        levelText.text = "Lv. " + level + "\n" + bossName;

        icon.sprite = sprites[index % BOSS_COUNT];

        autoSummonToggle.SetIsOnWithoutNotify(index == Game.current.bossIndexToAutoSummon);
        autoSummonToggle.onValueChanged.AddListener(OnToggle);

        // isLocked reads the blocker's active state, so the blocker must be set before the lock,
        // tooltip and star updates below.
        blocker.gameObject.SetActive(index > bossDungeonPanel.MAX_BOSS_BTN_INDEX_SUMMONABLE);
        autoSummonToggle.GetComponent<PopupScript>().enabled = !isLocked;

        UpdateLockedStatus();
        UpdateRewardTooltip();
        UpdateStarCount();
    }

    /// <summary>
    /// Turning one toggle on switches the others off without notifying them, so their handlers
    /// don't overwrite the stored index with -1.
    /// </summary>
    void OnToggle(bool isOn)
    {
        if (isOn)
        {
            foreach (var btn in bossDungeonPanel.bossBtns)
                if (btn != this) btn.autoSummonToggle.SetIsOnWithoutNotify(false);

            Game.current.bossIndexToAutoSummon = index;
        }
        else
        {
            Game.current.bossIndexToAutoSummon = -1;
        }
    }

    void OnEnable()
    {
        UpdateLockedStatus();
        UpdateRewardTooltip();
    }

    /// <summary>
    /// A locked tier shows the lock overlay with empty text. An unlocked tier shows it, naming the
    /// unlocking companion and the The_Dark_Awakens perk, only while that perk's base level is zero
    /// or less.
    /// </summary>
    void UpdateLockedStatus()
    {
        if (isLocked)
        {
            autoSummonToggleLock.gameObject.SetActive(true);
            autoSummonToggleLock.title = "";
            autoSummonToggleLock.body = "";
            return;
        }

        SkillId bossSkillId = SkillId.The_Dark_Awakens;
        CompanionData bossUnlockingCompanion = Toolbox.instance.companionManager.GetCompanionThatUnlocksThisSkill(bossSkillId);
        Perk bossSkillPerk = Perks.instance.GetPerk(bossSkillId);

        autoSummonToggleLock.gameObject.SetActive(bossSkillPerk.baseLevel <= 0);
        autoSummonToggleLock.title = "";
        autoSummonToggleLock.body = string.Format(
            LoadMessageStrings.GetKey(
                "Unlock {0} and level up {1} to unlock this feature."

            ),
            $"<color=#00ffff>{bossUnlockingCompanion.displayName}</color>",
            $"<color=yellow>{bossSkillPerk.name}</color>");
    }

    void Start()
    {

        btn.onClick.AddListener(ClickedBtn);
        Toolbox.instance.perks.onLevelUpSpell += UpdateRewardTooltip;
        Toolbox.instance.milestoneBonuses.onClaimMilestoneReward += UpdateRewardTooltip;
        FishingManager.instance.onBuyUpgrade += UpdateRewardTooltip;
        Enemy.instance.onDead += UpdateRewardTooltip;
    }

    void UpdateRewardTooltip()
    {
        if (!gameObject.activeInHierarchy)
            return;

        long summonSpReward = BossDungeon.GetSpReward(index);

        // A tier counts as defeated once the highest defeated dark boss index has reached it. The
        // skill point line is then left out, as it also is when that reward is zero.
        bool defeatedBefore = Game.current.highestDarkBossIndexDefeated >= index;

        double bossGold;
        double bossExp;
        long bossDarkMatter;

        BossDungeon.GetDungeonBossReward(index, out bossGold, out bossExp, out bossDarkMatter);
        popupScript.body = LoadGeneralStrings.GetKey("Rewards:") + "\n" +
            Item.GetSprite(ItemType.Gold) + " +" + Game.ConvertToString(
                bossGold,
                showDecimals: true) +
            (Main.instance.gameData.hasExp ? "\n" + Item.GetSprite(ItemType.Experience) + " +" + Game.ConvertToString(bossExp, showDecimals: true) : "") +
            "\n" + Item.GetSprite(ItemType.Dark_Matter) + " +" + Game.ConvertToString(bossDarkMatter,
            showDecimals: true) +
            ((summonSpReward == 0 || defeatedBefore) ? "" : $"\n{Item.GetSprite(ItemType.Skill_Point)} +{summonSpReward}");

        double enemyHp = Enemy.instance.GetHpAtLevel(level, true, true);
        double enemyDamage = Enemy.instance.GetDamageAtLevel(level, true);

        double turtleTakenDamage = Turtle.instance.hpBar.PreviewDamageTaken(enemyDamage);

        // The previewed damage turns orange at half the turtle's max HP or more, e.g. 500 taken
        // against 1000 max.
        string stringColor = turtleTakenDamage >= Turtle.instance.hpBar.maxValue * 0.5 ? "#ffaa00" : "white";
        popupScript.body2 = "<sprite name=Health> " + Game.ConvertToString(enemyHp, showDecimals: true) +
            "\n<sprite name=Damage> <color=" + stringColor + ">" + Game.ConvertToString(turtleTakenDamage, showDecimals: true) + "</color>";

        tick.SetActive(defeatedBefore);
        rewardRect.color = defeatedBefore ? new Color(0.0f, 0.2f, 0.0f, 0.8f) : new Color(0.1f, 0.1f, 0.1f, 0.8f);

        spRewardText.text = "+" + summonSpReward + " " + Item.GetSprite(ItemType.Skill_Point);

        if (isLocked)
        {
            string perkName = LoadPerkStrings.GetName((int)SkillId.The_Dark_Awakens);
            popupScript.title = LoadGeneralStrings.GetKey("Locked").ToUpper();
            popupScript.body = "";
            popupScript.body3 = string.Format(LoadMessageStrings.GetKey("Level up {0} to unlock!"), $"{perkName}");
        }
        else
        {
            popupScript.title = "";
            popupScript.body3 = "";
        }
    }

    /// <summary>
    /// Tiers below index 10 show no stars. From index 10 on, each BOSS_COUNT tiers add one visible
    /// star (1 to 3), and each round of three moves to the next star sprite. Past the last sprite,
    /// all three stars show with that sprite. Example with 5 boss sprites: index 17 gives n 7 and
    /// monthIndex 1, so two stars of sprite 0. Index 25 gives monthIndex 3, so one star of sprite
    /// 1.
    /// </summary>
    void UpdateStarCount()
    {
        if (stars == null || stars.Length < 3 || starSprites == null || starSprites.Length == 0 || BOSS_COUNT <= 0)
            return;

        int visibleCount = 0;
        int starType = 0;//index of star sprite

        if (index >= 10)
        {
            int n = index - 10; 
            int monthIndex = (n / BOSS_COUNT); 
            visibleCount = (monthIndex % 3) + 1; 
            int cycle = monthIndex / 3; 
            starType = Mathf.Clamp(cycle, 0, starSprites.Length - 1);

            if (cycle >= starSprites.Length)
            {
                starType = starSprites.Length - 1; 
                visibleCount = 3; 
            }
        }

        for (int i = 0; i < 3; i++)
        {
            stars[i].sprite = starSprites[starType];
            stars[i].gameObject.SetActive(i < visibleCount);
        }
    }

    public void ClickedBtn()
    {
        bossDungeonPanel.ClickedBossBtn(this);
    }
}
