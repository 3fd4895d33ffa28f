/*
 * Runs one row of the growth-point shop, tied to a stat by the index parsed from its GameObject
 * name (0 Damage, 1 Health, 2 Gold, 3 AllStats). A click buys 1, 10, 100 or 1000 levels, each paid
 * in growth points at a price that rises every 10 levels, then recalculates the exp bonuses and
 * refreshes the row text and popup. Levels live in Game.current.growthLevels, so the row keeps
 * only its cached cost; a reset refunds the price of every level.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.UI;

public class GrowthRow : MonoBehaviour
{
    public const int Damage = 0;
    public const int Health = 1;
    public const int Gold = 2;
    public const int AllStats = 3;

    public TMP_Text text;
    public Button normalBuyBtn;
    public PopupScript btnPopupScript;
    public PopupScript orangeOverlay;

    /// <summary>
    /// Set only by UpdateCosts and 0 until Initialize has run it through UpdateUI, so canAfford
    /// means nothing before then.
    /// </summary>
    public int gpCost { get; private set; }
    private int level => Game.current.growthLevels[index];
    bool isMaxed => level >= maxLevel;
    public bool canAfford => Game.current.growthPoints >= gpCost;
    private int maxLevel = 1000;

    int index;
    BonusType bonusType;
    public Action onUpgrade;

    public class SmartData
    {
        public int power;
    }

    /// <summary>
    /// Adds listeners each time it runs, so it must be called only once per row.
    /// </summary>
    public void Initialize()
    {
        index = Toolbox.GetIndex(name);
        switch (index)
        {
            case 2: bonusType = BonusType.Gold; break;
            case 1: bonusType = BonusType.Health; break;
            case 0: bonusType = BonusType.Damage; break;
            case 3: bonusType = BonusType.AllStats; break;
        }
        normalBuyBtn.onClick.AddListener(ClickedBuy);
        Toolbox.instance.uiManager.expBar.onLevelUp += UpdateUI;
        Toolbox.instance.perks.onLevelUpSpell += UpdateUI;
        btnPopupScript.body3 = LoadMessageStrings.GetKey("Hold SHIFT to x10");
        UpdateUI();
    }

    /// <summary>
    /// After the decrement, UpdateCosts gives the price of the level just removed, and that price
    /// is refunded; going from level 10 down to 9 refunds 1.
    /// </summary>
    void LevelDownHacky()
    {
        Game.current.growthLevels[index]--;
        UpdateCosts();
        Game.current.growthPoints += gpCost;
    }

    public void UpdateOrangeOverlayActiveSelf()
    {
        // Shows the overlay only on the row whose stat the exp bar currently boosts.
        orangeOverlay.gameObject.SetActive(Toolbox.instance.uiManager.expBar.activeBoostedGrowthStat == bonusType);
        UpdateUI();
    }

    void ClickedBuy()
    {
        // In the editor a right-click first removes two levels with refunds, and the normal buy
        // below still runs afterwards.
        if (Application.isEditor && Input.GetMouseButton(1))
        {
            if (level < 2) return;
            for (int i = 0; i < 2; i++)
            {
                LevelDownHacky();
            }
        }
        
        // Ctrl gives 100, Shift gives 10, both give 1000 and neither gives 1.
        int count1 = Game.isHoldingCtrl ? 100 : Game.isHoldingShift ? 10 : 1;
        if (Game.isHoldingCtrl && Game.isHoldingShift)
            count1 = 1000;
        
        int count2 = 0;
        // Stops at the first level that is maxed or unaffordable, so a batch may buy fewer levels
        // than asked. From level 8 with 15 points, ten tries buy two levels at 1 each and then six
        // at 2 each, ending at level 16 with 1 point left.
        for (int i = 0; i < count1; i++)
        {
            if (!SpendPoint()) break;
            count2++;
        }
        
        // Sound, bonus recalculation and the onUpgrade callback fire once per batch, not once per
        // level.
        if (count2 > 0)
        {
            JustBoughtUpgrade();
            onUpgrade?.Invoke();
        }
    }

    bool SpendPoint()
    {
        if (isMaxed)
        {
            MessageScript.instance.displayMessageDirectly(LoadGeneralStrings.GetKey("Maxed"), 2);
            return false;
        }
        if (canAfford)
        {
            Game.current.growthPoints -= gpCost;
            Game.current.growthPointsSpentThisAscension += gpCost;
            Game.current.growthPointsSpentLifetime += gpCost;
            Game.current.growthLevels[index]++;
            Game.current.growthUpgradesThisAscension++;
            Game.current.growthUpgradesLifetime++;
            // Pricing again after each level lets a batch cross a 10-level tier at the right
            // price.
            UpdateCosts();
            return true;
        }
        return false;
    }

    void JustBoughtUpgrade()
    {
        UIManager.instance.expBar.onBoughtUpgrade?.Invoke();
        AudioPlayer.PlaySound(AudioPlayer.BuyClick);
        Toolbox.instance.globalBonuses.expBonuses.RecalculateBonuses();
        UpdateUI();
    }

    public void ManualUpdate()
    {
        normalBuyBtn.image.sprite = SpriteCache.GetBtnSprite(canAfford && !isMaxed);
        // The text color depends only on affordability, while the button sprite also turns off
        // when the row is maxed.
        string textColor = canAfford ? "green" : "#ffaa00";
        btnPopupScript.body2 = LoadGeneralStrings.GetKey("Cost:") + "\n<color=" + textColor + ">" + Game.ConvertToString(Game.current.growthPoints, true, false, -1) + " / " + Game.ConvertToString(gpCost, true, false, -1) + "</color>";
    }

    public void ResetAllGpAndRefundGpSpent()
    {
        int l = level;
        if (l <= 0) return;

        int refund = 0;
        // Sums the price paid for each level from 0 to l - 1; a non-AllStats row at level 12
        // refunds 10 × 1 + 2 × 2 = 14.
        for (int i = 0; i < l; i++)
        {
            refund += GetCostAtLevel(bonusType, i);
        }

        Game.current.growthPoints += refund;
        // The spent counters are clamped so they never fall below 0.
        Game.current.growthPointsSpentThisAscension = Mathf.Max(0, Game.current.growthPointsSpentThisAscension - refund);
        Game.current.growthPointsSpentLifetime = Mathf.Max(0, Game.current.growthPointsSpentLifetime - refund);
        Game.current.growthLevels[index] = 0;
        UpdateCosts();
        Toolbox.instance.globalBonuses.expBonuses.RecalculateBonuses();
        UIManager.instance.expBar.onBoughtUpgrade?.Invoke();
        UpdateUI();
    }

    /// <summary>
    /// Uses the same tiers as UpdateCosts: levels 0-9 cost 1 and levels 10-19 cost 2, and AllStats
    /// triples these to 3 and 6.
    /// </summary>
    static int GetCostAtLevel(BonusType type, int l)
    {
        int mult = Mathf.FloorToInt(l / 10f) + 1;
        return type == BonusType.AllStats ? mult * 3 : mult;
    }

    void UpdateCosts()
    {
        if (bonusType == BonusType.AllStats)
            gpCost = (Mathf.FloorToInt(level / 10) + 1) * 3;
        else
            gpCost = Mathf.FloorToInt(level / 10) + 1;
    }

    void UpdateUI()
    {
        UpdateCosts();
        orangeOverlay.body = string.Format(LoadMessageStrings.GetKey("Effect boosted by {0} companion!"), "<color=yellow>" + CompanionManager.instance.GetData(CompanionType.Sproutling).displayName + "</color>");
        // The exp-bonus multiplier for this row's stat; the normal row text shows it as a percent
        // gain, so 1.2 displays as +20%.
        float multiplier = bonusType switch
        {
            BonusType.Gold => EXPBonuses.GoldMult,
            BonusType.Health => EXPBonuses.HpMult,
            BonusType.Damage => EXPBonuses.DmgMult,
            BonusType.AllStats => EXPBonuses.AllStats,
            _ => 1f,
        };

        if (bonusType == BonusType.AllStats)
        {
            // Index 3 is the AllStats slot, so this reads the row's own level.
            var power = Game.current.growthLevels[3];
            var data = new SmartData
            {
                power = power,
            };
            text.text = Smart.Format(LoadPerkStrings.GetKey("perkEffect003"), data);
        }
        else
        {
            // --- Normal row text: "Gold +20%" ---
            var prefix = "";
            // Health rows also show the regen sprite when the game data enables an HP regen growth
            // stat.
            if (bonusType == BonusType.Health && Main.instance.gameData.hasHpRegenGrowthStat)
            {
                prefix = "<sprite name=HP_Regen>";
            }
            text.text = string.Format("<sprite name={0}>{1} +{2}%", bonusType, prefix, Game.ConvertToString(multiplier * 100f - 100f, true, false, -1));
        }

        var titleData = new SmartData
        {
            power = 1,
        };
        // Underscores become spaces so that bonus names match their string keys; the default
        // branch covers Damage.
        string nameKey = bonusType.ToString().Replace("_", " ");
        switch (bonusType)
        {
            case BonusType.Health:
                nameKey = LoadGeneralStrings.GetKey("Max HP");
                btnPopupScript.title = nameKey + " +" + Game.ConvertToString(EXPBonuses.HpPercentAdditive, true, false, -1) + "%";
                break;
            case BonusType.Gold:
                nameKey = LoadGeneralStrings.GetKey("Gold");
                btnPopupScript.title = nameKey + " +" + Game.ConvertToString(EXPBonuses.GoldPercentAdditive, true, false, -1) + "%";
                break;
            case BonusType.AllStats:
                // The title uses the perk text at power 1, while the row text uses the current
                // level.
                nameKey = Smart.Format(LoadPerkStrings.GetKey("perkEffect003"), titleData);
                btnPopupScript.title = nameKey ?? "";
                break;
            default:
                nameKey = LoadGeneralStrings.GetKey(nameKey);
                btnPopupScript.title = nameKey + " +" + Game.ConvertToString(EXPBonuses.DmgPercentAdditive, true, false, -1) + "%";
                break;
        }

        if (bonusType == BonusType.Health && Main.instance.gameData.hasHpRegenGrowthStat)
        {
            btnPopupScript.title += "\n" + LoadGeneralStrings.GetKey("HP Regen") +
                        " +" + Game.ConvertToString(EXPBonuses.HpRegenPercentAdditive, true, false, -1) + "%";
        }

        // A level of 1000 or more is labelled as maxed.
        btnPopupScript.body = "Lv. " + level + (isMaxed ? " " + LoadGeneralStrings.GetKey("Maxed") : "");
    }
}
