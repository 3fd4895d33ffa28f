/*
 * Keeps a HUD of settlement food, water and booze stock, refreshed every tickInterval seconds
 * while at least one human exists and the setting allows it. Each tick rebuilds per-item lists by
 * scanning every building. On Statue Island it reads water tank and snack stand consumables, plus
 * food and drink held by switched-on producers of the types each indicator lists. At Iron Horse
 * Fort it reads booze and edible items. The totals drive the counters and their warning color, and
 * once per in-game hour they go into the graphs and are compared with the previous hour for trend
 * arrows. The breakdown panel shows one indicator's lists from the latest tick.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class SettlementStats : Singleton<SettlementStats>
{
    [Header("UI")]
    public Canvas parentInherittedCanvas;

    public Canvas canvas;

    public TimeButton timeButton;
    public SettlementFoodWaterIndicator[] settlementFoodWaterIndicators;

    /// <summary>
    /// Indicator indexes are fixed: 0 food, 1 water, 2 booze; the same indexes choose the lists in
    /// UpdateBreakdownPanelUI.
    /// </summary>
    public TextMeshProUGUI foodText => settlementFoodWaterIndicators[0].countText;
    public TextMeshProUGUI waterText => settlementFoodWaterIndicators[1].countText;
    public TextMeshProUGUI boozeText => settlementFoodWaterIndicators[2].countText;

    /// <summary>
    /// Hour count used to detect an hour change; without a time button it is derived from the save,
    /// e.g. 2 days survived and dayTimer 0.5 give 2 * 24 + 12 = 60.
    /// </summary>
    private int currentHour =>
        timeButton != null ? timeButton.hour : Game.current.daysSurvived * 24 + Mathf.FloorToInt(Game.current.dayTimer * 24);

    /// <summary>
    /// Only checks that at least one human exists.
    /// </summary>
    private bool isOpenAndHasAtLeastOneSettler => CharacterManager.instance.humanCount > 0;

    [Header("Breakdown Panel")]
    public GameObject breakdownPanel;

    public TMP_Text breakdownText;
    public LocalizedString noFoodBreakdownString;
    public LocalizedString noWaterBreakdownString;

    [Header("Graphs")]
    public Window_Graph foodGraph;

    public Window_Graph waterGraph;
    public Window_Graph boozeGraph;

    [Header("Read Only - For Debugging")]
    private int previousHourMeasured = -1;

    public float tickInterval = 0.5f;

    /// <summary>
    /// Starting above tickInterval makes the first Update tick at once instead of waiting.
    /// </summary>
    private float elapsed = 99;
    private int food = 0, water = 0, booze = 0;

    /// <summary>
    /// Item and count lists run in parallel by index and are replaced on every tick, so they
    /// describe only the latest scan.
    /// </summary>
    public List<ItemData> foodDatas;
    public List<int> foodCounts;

    public List<ItemData> waterDatas;
    public List<int> waterCounts;

    public List<ItemData> boozeDatas;
    public List<int> boozeCounts;

    private ItemRow[] itemRows = new ItemRow[0];

    /// <summary>
    /// Adds quantity to the existing entry of the same item type, or appends a new entry, keeping
    /// both lists index-aligned; e.g. two stands holding 3 and 4 of one item give a single entry of
    /// 7. The parameter names match the food fields, but any category's pair is passed in.
    /// </summary>
    private void AddEntry(List<ItemData> foodDatas, List<int> foodCounts, ItemType output, int quantity)
    {
        for (int i = 0; i < foodDatas.Count; i++)
        {
            if (foodDatas[i].itemType == output)
            {
                foodCounts[i] += quantity;
                return;
            }
        }

        foodDatas.Add(Inventory.instance.getItemData(output));
        foodCounts.Add(quantity);
    }

    private void Start()
    {
        // Rows are collected once, inactive ones included, and reused for every panel refresh.
        if (itemRows == null || itemRows.Length == 0)
        {
            itemRows = breakdownPanel.GetComponentsInChildren<ItemRow>(true);
        }

        // Re-evaluates which indicators show each time the local player changes island, plus once
        // now for the current island.
        PlayerManager.LocalPlayerInstance.playerScript.onChangedIsland += OnSwitchIslandsChangeIndicatorsActiveSelf;
        OnSwitchIslandsChangeIndicatorsActiveSelf();
    }

    private void OnSwitchIslandsChangeIndicatorsActiveSelf()
    {
        // At the fort only the booze counter is visible; anywhere else food and water show and
        // booze hides.
        if (Game.current.currentIsland == Island.Iron_Horse_Fort)
        {
            settlementFoodWaterIndicators[0].gameObject.SetActive(false);
            settlementFoodWaterIndicators[1].gameObject.SetActive(false);
            settlementFoodWaterIndicators[2].gameObject.SetActive(true);
        }
        else
        {
            settlementFoodWaterIndicators[0].gameObject.SetActive(true);
            settlementFoodWaterIndicators[1].gameObject.SetActive(true);
            settlementFoodWaterIndicators[2].gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= tickInterval)
        {
            elapsed = 0;

            if (isOpenAndHasAtLeastOneSettler && Main.instance.gameData.showSettlementStatsUI)
            {
                // Visible only when the parent canvas is, or always when no parent canvas is
                // assigned.
                canvas.enabled = parentInherittedCanvas != null ? parentInherittedCanvas.enabled : true;

                // Fresh lists and zeroed totals each tick, so nothing carries over from the
                // previous scan.
                foodDatas = new List<ItemData>();
                waterDatas = new List<ItemData>();
                boozeDatas = new List<ItemData>();

                foodCounts = new List<int>();
                waterCounts = new List<int>();
                boozeCounts = new List<int>();

                food = water = booze = 0;

                foreach (BuildingScript building in BuildingManager.instance.buildings)
                {
                    if (building.island == Island.Statue_Island)
                    {
                        // Tanks and stands are read only at their first consumable slot, keyed by
                        // the first resourcesConsumed type.
                        int j = 0;
                        if (building.buildingType is BuildingType.Water_Tank)
                        {
                            if (building.currConsumables.Length > 0 && building.currConsumables[j] > 0)
                            {
                                water += building.currConsumables[j];
                                AddEntry(waterDatas, waterCounts, building.resourcesConsumed[j], building.currConsumables[j]);
                            }
                        }

                        if (building.buildingType is BuildingType.Snack_Stand)
                        {
                            if (building.currConsumables.Length > 0 && building.currConsumables[j] > 0)
                            {
                                food += building.currConsumables[j];
                                AddEntry(foodDatas, foodCounts, building.resourcesConsumed[j], building.currConsumables[j]);
                            }
                        }

                        j = 0;
                        // Switched-on buildings of a type listed for the food indicator count
                        // their stock of each produced item; j pairs each resourcesProduced entry
                        // with its currResources slot and is checked against that array's length.
                        if (building.options[(int)ActiveExtraOptions.ExtraOptions.OnOff] &&
                            settlementFoodWaterIndicators[0].buildingTypes.Contains(building.buildingType))
                        {
                            foreach (ItemType curr in building.resourcesProduced)
                            {
                                if (building.currResources.Length > j && building.currResources[j] > 0)
                                {
                                    ItemData data = Inventory.instance.getItemData(curr);
                                    // An item that restores both hunger and thirst is added to
                                    // food and to water.
                                    if (data.isFood && data.canBeEatenAtDiningTable)
                                    {
                                        if (data.HungerRestored > 0)
                                        {
                                            food += building.currResources[j];
                                            AddEntry(foodDatas, foodCounts, curr, building.currResources[j]);
                                        }

                                        if (data.ThirstRestored > 0)
                                        {
                                            water += building.currResources[j];
                                            AddEntry(waterDatas, waterCounts, curr, building.currResources[j]);
                                        }
                                    }
                                }

                                j++;
                            }
                        }

                        j = 0;
                        if (building.options[(int)ActiveExtraOptions.ExtraOptions.OnOff] &&
                            settlementFoodWaterIndicators[1].buildingTypes.Contains(building.buildingType))
                        {
                            foreach (ItemType curr in building.resourcesProduced)
                            {
                                if (building.currResources.Length > j && building.currResources[j] > 0)
                                {
                                    ItemData data = Inventory.instance.getItemData(curr);
                                    // Water producers count dirty water or any food that restores
                                    // thirst.
                                    if (data.itemType == ItemType.Dirty_Water_No_Salt
                                        || (data.isFood && data.ThirstRestored > 0))
                                    {
                                        water += building.currResources[j];
                                        AddEntry(waterDatas, waterCounts, curr, building.currResources[j]);
                                    }
                                }

                                j++;
                            }
                        }
                    }

                    else if (building.island == Island.Iron_Horse_Fort)
                    {
                        int j = 0;
                        if (building.options[(int)ActiveExtraOptions.ExtraOptions.OnOff] &&
                            settlementFoodWaterIndicators[2].buildingTypes.Contains(building.buildingType))
                        {
                            foreach (ItemType curr in building.resourcesProduced)
                            {
                                if (building.currResources.Length > j && building.currResources[j] > 0)
                                {
                                    ItemData data = Inventory.instance.getItemData(curr);
                                    // Fort producers count booze or any food that restores thirst
                                    // or hunger, all as booze.
                                    if (data.itemType == ItemType.Booze
                                        || (data.isFood && (data.ThirstRestored > 0 || data.HungerRestored > 0)))
                                    {
                                        booze += building.currResources[j];
                                        AddEntry(boozeDatas, boozeCounts, curr, building.currResources[j]);
                                    }
                                }

                                j++;
                            }
                        }
                    }
                }

                foodText.text = food.ToString();
                waterText.text = water.ToString();
                boozeText.text = booze.ToString();

                // The threshold is 1 + humans / 10 in integer division, so with 25 humans a total
                // of 3 or less turns yellow; booze scales with fishermen instead.
                foodText.color = food <= (1 + CharacterManager.instance.humanCount / 10) ? Color.yellow : Color.white;
                waterText.color = water <= (1 + CharacterManager.instance.humanCount / 10) ? Color.yellow : Color.white;
                boozeText.color = booze <= (1 + CharacterManager.instance.fishermanCount / 10) ? Color.yellow : Color.white;

                // Hourly work runs on the first tick that sees a new hour, so it can lag the hour
                // by up to one tick.
                if (previousHourMeasured != currentHour)
                {
                    previousHourMeasured = currentHour;
                    OnHourJustPassed();
                }
            }
            else
            {
                // Hidden when no human exists or the stats UI is turned off in the game data.
                canvas.enabled = false;
            }
        }
    }

    /// <summary>
    /// Totals from the previous hourly measurement; they start at 0, so the first hour with stock
    /// shows an upward arrow.
    /// </summary>
    private int prevFood = 0, prevWater = 0, prevBooze = 0;

    /// <summary>
    /// Adds one graph point per series labelled with the clock text (empty without a time button),
    /// sets each arrow to 1, -1 or 0 by comparing with the last hour, then stores the totals for
    /// the next comparison.
    /// </summary>
    private void OnHourJustPassed()
    {
        string displayedTime = "";
        if (timeButton != null) displayedTime = timeButton.displayedTime;

        foodGraph.AddPoint(food, displayedTime);
        waterGraph.AddPoint(water, displayedTime);
        boozeGraph.AddPoint(booze, displayedTime);

        if (food > prevFood)
        {
            settlementFoodWaterIndicators[0].SetTrendingArrowSprite(1);
        }
        else if (food < prevFood)
        {
            settlementFoodWaterIndicators[0].SetTrendingArrowSprite(-1);
        }
        else
        {
            settlementFoodWaterIndicators[0].SetTrendingArrowSprite(0);
        }

        if (water > prevWater)
        {
            settlementFoodWaterIndicators[1].SetTrendingArrowSprite(1);
        }
        else if (water < prevWater)
        {
            settlementFoodWaterIndicators[1].SetTrendingArrowSprite(-1);
        }
        else
        {
            settlementFoodWaterIndicators[1].SetTrendingArrowSprite(0);
        }

        if (booze > prevBooze)
        {
            settlementFoodWaterIndicators[2].SetTrendingArrowSprite(1);
        }
        else if (booze < prevBooze)
        {
            settlementFoodWaterIndicators[2].SetTrendingArrowSprite(-1);
        }
        else
        {
            settlementFoodWaterIndicators[2].SetTrendingArrowSprite(0);
        }

        prevFood = food;
        prevWater = water;
        prevBooze = booze;
    }

    /// <summary>
    /// Shows the panel and fills one row per item from the chosen category's latest lists; any
    /// index other than 1 or 2 falls back to food.
    /// </summary>
    public void UpdateBreakdownPanelUI(int indicatorIndex)
    {
        breakdownPanel.SetActive(true);

        List<ItemData> datas = foodDatas;
        List<int> counts = foodCounts;
        if (indicatorIndex == 1)
        {
            datas = waterDatas;
            counts = waterCounts;
        }
        else if (indicatorIndex == 2)
        {
            datas = boozeDatas;
            counts = boozeCounts;
        }

        int i = 0;
        foreach (ItemRow itemRow in itemRows)
        {
            // Rows past the list length are deactivated; if there are more items than rows, the
            // extra items are not shown.
            if (i < datas.Count)
            {
                itemRow.SetItemData(datas[i]);
                itemRow.text.text = counts[i].ToString();
            }
            else
            {
                itemRow.gameObject.SetActive(false);
            }

            i++;
        }

        // With nothing counted, a localized hint names in yellow the buildings that supply that
        // resource.
        if (datas.Count == 0)
        {
            if (indicatorIndex == 0)
            {
                breakdownText.text = string.Format(noFoodBreakdownString.GetLocalizedString(),
                    "<color=yellow>" + BuildingManager.instance.GetBuildingData(BuildingType.Cookhouse).displayName + "</color>",
                    "<color=yellow>" + BuildingManager.instance.GetBuildingData(BuildingType.Snack_Stand).displayName + "</color>");
            }
            else if (indicatorIndex == 1)
            {
                breakdownText.text = string.Format(noWaterBreakdownString.GetLocalizedString(),
                    "<color=yellow>" + BuildingManager.instance.GetBuildingData(BuildingType.Water_Tank).displayName + "</color>",
                    "<color=yellow>" + BuildingManager.instance.GetBuildingData(BuildingType.Bar).displayName + "</color>");
            }
            else if (indicatorIndex == 2)
            {
                // Booze reuses the water hint text, with the barrel name in both slots.
                breakdownText.text = string.Format(noWaterBreakdownString.GetLocalizedString(),
                    "<color=yellow>" + BuildingManager.instance.GetBuildingData(BuildingType.Booze_Barrel).displayName + "</color>",
                    "<color=yellow>" + BuildingManager.instance.GetBuildingData(BuildingType.Booze_Barrel).displayName + "</color>");
            }

            breakdownText.gameObject.SetActive(true);
            return;
        }

        // The hint stays hidden whenever at least one item row is filled.
        breakdownText.gameObject.SetActive(false);
    }

    public void CloseBreakdownPanel()
    {
        breakdownPanel.SetActive(false);
    }
}
