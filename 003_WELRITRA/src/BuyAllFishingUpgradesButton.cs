/*
 * Shows the combined price of the next level of every fishing upgrade panel that is not maxed, and
 * buys one level of each when clicked. Update rebuilds the price text every frame from
 * per-currency totals, using a cost formula and currency that must match the panels' own pricing.
 * A click sets each panel's forceBuyOneLevel flag, invokes that panel's own buy button, and then
 * clears the flag, so the purchase checks stay inside the panel. Start wires the click and fills
 * the panel list when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class BuyAllFishingUpgradesButton : MonoBehaviour
{
    [Header("Panels to control")]
    public FishingUpgradePanel[] fishingUpgradePanels;

    [Header("UI")]
    public Button buyAllButton;
    public TMP_Text totalCostText;

    void Start()
    {
        if (buyAllButton == null)
        {
            // With no button assigned, a Button on the same GameObject is used.
            buyAllButton = GetComponent<Button>();
        }

        if (buyAllButton != null)
        {
            buyAllButton.onClick.AddListener(ClickedBuyAll);
        }

        if (fishingUpgradePanels == null || fishingUpgradePanels.Length == 0)
        {
            // Passing true makes FindObjectsOfType include inactive objects, so panels on hidden
            // tabs are found too.
            fishingUpgradePanels = FindObjectsOfType<FishingUpgradePanel>(true);
        }
    }

    void Update()
    {
        UpdateCostPreview();
    }

    private static double GetNextCost(FishingUpgradePanel panel)
    {
        // The panel's current level is read from the save, indexed by the upgrade type's enum
        // value.
        int level = Game.current.fishingLevels[(int)panel.upgradeType];

        switch (panel.upgradeType)
        {
            case FishingUpgradeType.Muscle_Memory:
                // Example: level 3 costs 2^3 * 25 = 200 shiny pearls.
                return System.Math.Pow(2, level) * 25;

            case FishingUpgradeType.Net:
                // Example: level 2 costs 3^2 * 50 = 450 pearls.
                return System.Math.Pow(3, level) * 50;

            default:
                // Every other type is priced in gold, for example level 1 with a multiplier of 1
                // costs 4^1 * 1,000,000 = 4,000,000.
                return System.Math.Pow(4, level) * 1000000 * FishingManager.instance.GoldCostMult;
        }
    }

    private static ItemType GetCurrency(FishingUpgradePanel panel)
    {
        // The currency for each case must match the branch GetNextCost uses for that type, or the
        // preview adds costs into the wrong total.
        switch (panel.upgradeType)
        {
            case FishingUpgradeType.Muscle_Memory:
                return ItemType.Shiny_Pearl;

            case FishingUpgradeType.Net:
                return ItemType.Pearl;

            default:
                return ItemType.Gold;
        }
    }

    private void UpdateCostPreview()
    {
        if (totalCostText == null) return;

        double goldCost = 0;
        double pearlCost = 0;
        double shinyPearlCost = 0;

        foreach (var panel in fishingUpgradePanels)
        {
            if (panel == null) continue;
            // Maxed panels add nothing, so once all are maxed every total stays zero.
            if (panel.isMaxed) continue;

            double cost = GetNextCost(panel);
            ItemType currency = GetCurrency(panel);

            switch (currency)
            {
                case ItemType.Gold:
                    goldCost += cost;
                    break;
                case ItemType.Pearl:
                    pearlCost += cost;
                    break;
                case ItemType.Shiny_Pearl:
                    shinyPearlCost += cost;
                    break;
            }
        }

        List<string> parts = new List<string>();

        if (goldCost > 0)
            parts.Add(Item.GetSprite(ItemType.Gold) + " " + Game.ConvertToString(goldCost));

        if (pearlCost > 0)
            parts.Add(Item.GetSprite(ItemType.Pearl) + " " + Game.ConvertToString(System.Math.Round(pearlCost)));

        if (shinyPearlCost > 0)
            parts.Add(Item.GetSprite(ItemType.Shiny_Pearl) + " " + Game.ConvertToString(System.Math.Round(shinyPearlCost)));

        // Nothing left to buy shows the localized "Maxed" key in place of a price.
        if (parts.Count == 0)
        {
            totalCostText.text = LoadGeneralStrings.GetKey("Maxed");
            return;
        }

        totalCostText.text = string.Join(" ", parts);
    }

    private static int GetDesiredBatch()
    {
        // Ctrl = x100, Shift = x10, Ctrl+Shift = x1000, default = x1
        if (Game.isHoldingCtrl && Game.isHoldingShift) return 1000;
        if (Game.isHoldingCtrl) return 100;
        if (Game.isHoldingShift) return 10;
        return 1;
    }

    private void ClickedBuyAll()
    {
        int batch = 1;

        for (int i = 0; i < batch; i++)
        {
            foreach (FishingUpgradePanel panel in fishingUpgradePanels)
            {
                if (panel == null) continue;
                if (panel.isMaxed) continue;

                // The flag is on only while that panel's own click handler runs, and is switched
                // off again right after.
                panel.forceBuyOneLevel = true;

                // Reuse the exact same logic + currency/cost checks as the normal buy button
                if (panel.buyBtn != null)
                {
                    // A panel with no buy button is passed over and nothing is bought for it.
                    panel.buyBtn.onClick.Invoke();
                }

                panel.forceBuyOneLevel = false;
            }
        }

        // The text is refreshed at once so it shows the new prices in the same frame as the
        // purchase.
        UpdateCostPreview();
    }
}
