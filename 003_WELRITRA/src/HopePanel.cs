using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the six hope sources as progress lines next to the hope each one adds. Tick runs on every
/// resource tick, subscribed in Start, and again whenever the panel is enabled. It does nothing
/// while the panel is inactive.
/// </summary>
public class HopePanel : MonoBehaviour
{
    public Transform gridLayoutGroup;
    public TextMeshProUGUI valuesText;
    TextMeshProUGUI[] statTexts;

    private void Awake()
    {
        // The stat texts are indexed in the child order of the grid, which must match the six rows
        // filled in Tick.
        statTexts = gridLayoutGroup.GetComponentsInChildren<TextMeshProUGUI>();
    }

    void Start()
    {
        ResourceManager.instance.onTick += Tick;
    }

    private void OnEnable()
    {
        Tick();
    }

    void Tick()
    {
        if (gameObject.activeSelf)
        {
            // There are sixteen food varieties, or seventeen once pizza is available.
            int totalFoodVarieties = 16;
            if (Main.instance.gameData.hasPizza)
            {
                totalFoodVarieties++;
            }

            // Happiness is capped at 80, so an average of 93.4 shows 80/80%.
            statTexts[0].text = $"{Mathf.FloorToInt(Mathf.Min(80f, Game.current.avgHappiness))}/{80}% " + LoadGeneralStrings.GetKey("Town Happiness");
            statTexts[1].text = $"{BuildingManager.instance.GetBuildingCount(BuildingType.Sunflower_Pot)}/5 {BuildingManager.instance.SunflowerPot}";
            statTexts[2].text = $"{Toolbox.instance.characterManager.humanCount}/50 " + LoadGeneralStrings.GetKey("Settlers");
            statTexts[3].text = (Game.current.hasBoughtGoldenRetrieverFromFarmer ? "1" : "0") + "/1 " + LoadMessageStrings.GetKey("Golden retriever");
            statTexts[4].text = (Game.current.hasBoughtHavencatFromFarmer ? "1" : "0") + "/1 " + LoadMessageStrings.GetKey("Havencat");
            statTexts[5].text = $"{ResourceManager.GetFoodVariety()}/{totalFoodVarieties} {LoadGeneralStrings.GetKey("Food Variety")}";

            // One value line per stat row, ending with the current hope bar value floored and in
            // bold.
            valuesText.text = "+" + ResourceManager.instance.happinessHopeBonus.ToString() + "\n" + "+" + 
                ResourceManager.instance.plantHope.ToString() + "\n" + "+" + ResourceManager.instance.settlersHope.ToString() + "\n" + 
                "+" + ResourceManager.instance.dogHope.ToString() + "\n" + "+" + ResourceManager.instance.dogHope.ToString() + "\n" + "+" +
                ResourceManager.instance.foodVarietyHope.ToString() + "\n<b>+" +
                Math.Floor(ResourceManager.instance.hopeBar.barScript.currValue).ToString();
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
