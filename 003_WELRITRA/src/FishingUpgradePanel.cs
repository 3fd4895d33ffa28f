using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the fishing upgrades list. The scroll view re-indexes the rows, so a row shows
/// whichever upgrade it was last initialized with. Levels live in Game.current.fishingLevels.
/// </summary>
public class FishingUpgradePanel : MonoBehaviour
{
    public const int MAX_LEVEL = 10;

    public FishingUpgradeType upgradeType;
    public TMP_Text titleText, levelText, costText;
    public Button buyBtn;

    /// <summary>
    /// Set by the buy-all button around its click, so one level is bought whatever modifier keys
    /// are held.
    /// </summary>
    public bool forceBuyOneLevel;

    int level => Game.current.fishingLevels[(int)upgradeType];
    public bool isMaxed => level >= MAX_LEVEL;

    /// <summary>
    /// Muscle Memory costs shiny pearls, Net costs pearls, and the rest cost gold (scaled by the
    /// manager's gold cost multiplier).
    /// </summary>
    ItemType currency
    {
        get
        {
            switch (upgradeType)
            {
                case FishingUpgradeType.Muscle_Memory: return ItemType.Shiny_Pearl;
                case FishingUpgradeType.Net: return ItemType.Pearl;
                default: return ItemType.Gold;
            }
        }
    }

    double nextCost
    {
        get
        {
            switch (upgradeType)
            {
                case FishingUpgradeType.Muscle_Memory: return Math.Pow(2, level) * 25;
                case FishingUpgradeType.Net: return Math.Pow(3, level) * 50;
                default: return Math.Pow(4, level) * 1000000 * FishingManager.instance.GoldCostMult;
            }
        }
    }

    void Awake()
    {
        if (buyBtn != null)
        {
            buyBtn.onClick.AddListener(ClickedBuy);
        }
    }

    /// <summary>
    /// Shows the upgrade with this index; rows past the last upgrade are hidden.
    /// </summary>
    public void Initialize(int index)
    {
        int count = Enum.GetValues(typeof(FishingUpgradeType)).Length;
        gameObject.SetActive(index >= 0 && index < count);
        if (!gameObject.activeSelf)
        {
            return;
        }
        upgradeType = (FishingUpgradeType)index;
        if (titleText != null)
        {
            titleText.text = LoadFishingStrings.GetKey(upgradeType.ToString().Replace('_', ' '));
        }
        ManualUpdate();
    }

    public void ManualUpdate()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (levelText != null)
        {
            levelText.text = "Lv " + level + "/" + MAX_LEVEL;
        }
        if (costText != null)
        {
            costText.text = isMaxed ? LoadGeneralStrings.GetKey("Maxed") : Item.GetSprite(currency) + " " + Game.ConvertToString(nextCost);
        }
        if (buyBtn != null)
        {
            buyBtn.interactable = !isMaxed;
        }
    }

    /// <summary>
    /// Ctrl buys up to 100 levels, Shift 10, both 1000; it stops at the first level that cannot be
    /// paid for or at the max level.
    /// </summary>
    int GetBatch()
    {
        if (forceBuyOneLevel) return 1;
        if (Game.isHoldingCtrl && Game.isHoldingShift) return 1000;
        if (Game.isHoldingCtrl) return 100;
        if (Game.isHoldingShift) return 10;
        return 1;
    }

    void ClickedBuy()
    {
        int bought = 0;
        int batch = GetBatch();
        for (int i = 0; i < batch && !isMaxed; i++)
        {
            if (!TryToPay(nextCost, showMessage: bought == 0))
            {
                break;
            }
            Game.current.fishingLevels[(int)upgradeType]++;
            bought++;
        }

        if (bought > 0)
        {
            FishingManager.instance.onBuyUpgrade?.Invoke();
        }
        ManualUpdate();
    }

    bool TryToPay(double cost, bool showMessage)
    {
        if (currency == ItemType.Gold)
        {
            if (Game.current.gold < cost)
            {
                if (showMessage)
                {
                    MessageScript.instance.DisplayMessageWithKey("Not enough {0}", Item.GetNameAndSprite(ItemType.Gold), 2);
                }
                return false;
            }
            Game.current.gold -= cost;
            return true;
        }
        return Inventory.instance.CheckIfEnoughItems(currency, (long)Math.Round(cost), showMessage);
    }
}
