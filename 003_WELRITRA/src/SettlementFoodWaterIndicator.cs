/*
 * Shows the food (index 0) or water (index 1) indicator in the settlement stats. Start derives the
 * index from the GameObject's name and wires the panel and warning buttons. Clicking the panel
 * shows the matching graph on the shared SettlementStats singleton and hides the other one.
 * OnPointerEnter moves that singleton's breakdown panel under this indicator and fills it for this
 * index; OnPointerExit closes it. The settler count and trend arrow are set by callers through the
 * public setters.
 */
using RoboRyanTron.SearchableEnum;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SettlementFoodWaterIndicator : MonoBehaviour
{
    /// <summary>
    /// Index 0 means food. In ClickedBtn every other index counts as water.
    /// </summary>
    public bool isFood => index == 0;
    public Image trendingArrow;
    int index;

    public TextMeshProUGUI countText;
    public TextMeshProUGUI unmetNeedsSettlersText;

    public Sprite upArrowSprite;
    public Sprite downArrowSprite;
    public Sprite neutralSprite;

    public GameObject warningCircle;

    public Button panelButton;
    public Button warningButton;

    public EventTrigger eventTrigger;

    [SearchableEnum]
    public List<BuildingType> buildingTypes;

    void Start()
    {
        // Until Start runs, index is 0, so isFood reports true.
        index = Toolbox.getIndex(name);

        panelButton.onClick.AddListener(() => ClickedBtn());
        warningButton.onClick.AddListener(() => ClickedWarningBtn());
    }

    void ClickedWarningBtn()
    {
        // Opens guidebook page 5 for food and page 7 for index 1; any other index does nothing.
        if (isFood)
        {
            Toolbox.instance.guidebook.Display(5);
        }
        else if (index == 1)
        {
            Toolbox.instance.guidebook.Display(7);
        }
    }

    public void SetUnmetNeedsSettlerCount(int settlerCount)
    {
        // The circle shows only for a positive count. At zero the text is left unchanged but
        // hidden.
        warningCircle.SetActive(settlerCount > 0);

        if (settlerCount > 0)
        {
            unmetNeedsSettlersText.text = settlerCount.ToString() ?? "";
        }
    }

    void ClickedBtn()
    {
        if (isFood)
        {
            Singleton<SettlementStats>.instance.foodGraph.gameObject.SetActive(true);
            Singleton<SettlementStats>.instance.waterGraph.gameObject.SetActive(false);
        }
        else
        {
            Singleton<SettlementStats>.instance.foodGraph.gameObject.SetActive(false);
            Singleton<SettlementStats>.instance.waterGraph.gameObject.SetActive(true);
        }
    }

    public void OnPointerEnter()
    {
        // Takes x from this indicator, keeps the panel's own y, and sets z to 0.
        Singleton<SettlementStats>.instance.breakdownPanel.transform.localPosition = new Vector3(transform.localPosition.x,
            Singleton<SettlementStats>.instance.breakdownPanel.transform.localPosition.y, 0);
        Singleton<SettlementStats>.instance.UpdateBreakdownPanelUI(index);
    }

    public void OnPointerExit()
    {
        Singleton<SettlementStats>.instance.CloseBreakdownPanel();
    }

    public void SetTrendingArrowSprite(int trend)
    {
        // -1 shows a red down arrow, 0 a yellow neutral mark and 1 a green up arrow; any other
        // value leaves the arrow unchanged.
        switch (trend)
        {
            // Negative Trend
            case -1:
                trendingArrow.sprite = downArrowSprite;
                trendingArrow.color = Color.red;
                break;
            // Neutral Trend
            case 0:
                trendingArrow.sprite = neutralSprite;
                trendingArrow.color = Color.yellow;
                break;
            // Positive Trend
            case 1:
                trendingArrow.sprite = upArrowSprite;
                trendingArrow.color = Color.green;
                break;
        }
    }
}
