using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Handle UI for shop
/// </summary>
public class HomeShopUI : UIPanel
{
    /// <summary>
    /// A recycling scroll view: only a few panels exist, and they are reassigned as the view
    /// scrolls.
    /// </summary>
    public ScrollViewWELRITRA scrollView;
    public Image bg;
    private HomeShopPanel[] homeShopPanels;
    List<HomeUpgradeType> skillDisplayOrder;
    public bool isStat { get; private set; }
    public Color upgradeColor = Color.magenta, itemColor = Color.green;

    void Start()
    {
        this.scrollView.onUpdateUI += this.UpdateUI;
    }

    public void Open(bool isStat)
    {
        base.Open(); // open the UIPanel
        this.isStat = isStat;
        this.bg.color = isStat ? upgradeColor : itemColor;

        // Panels are fetched once, including inactive ones, and reused on every later open.
        if (this.homeShopPanels == null || this.homeShopPanels.Length == 0)
        {
            this.homeShopPanels = this.scrollView.content.GetComponentsInChildren<HomeShopPanel>(true);
        }

        // The end value is exclusive, so stat types run 0–8 and item types run 100–106.
        int start = this.isStat ? 0   : 100;
        int end = this.isStat   ? 9   : 107;


        HomeUpgradeType[] preferredOrder = new HomeUpgradeType[0];
        if (!isStat) {
            preferredOrder = new HomeUpgradeType[] {
                HomeUpgradeType.Skill_Point,
                HomeUpgradeType.GoldItemType,
                HomeUpgradeType.Experience_Item,
                HomeUpgradeType.EssenceItemType,
                HomeUpgradeType.DarknessItemType,
                HomeUpgradeType.Potion,
                HomeUpgradeType.Pearl
            };
        }

        skillDisplayOrder = new List<HomeUpgradeType>(end - start);
        // Filter and add items from preferredOrder that are within the specified range and don't have repeats
        foreach (HomeUpgradeType type in preferredOrder)
        {
            int value = (int)type;
            if (value >= start && value < end && !skillDisplayOrder.Contains(type))
            {
                skillDisplayOrder.Add(type);
            }
        }
        // Add the rest of the enum numbers from start to end that aren't already in the list
        for (int i = start; i < end; i++)
        {
            HomeUpgradeType type = (HomeUpgradeType)i;
            if (!skillDisplayOrder.Contains(type))
            {
                skillDisplayOrder.Add(type);
            }
        }

        this.scrollView.SetElementCount(skillDisplayOrder.Count);
        UpdateUI();
    }

    void UpdateUI()
    {
        for (int i = 0; i < homeShopPanels.Length; i++)
        {
            // get the index that this button represents by adding the top index to it
            int skillIndex = i + this.scrollView.currentElementAtTop;

            // check if that skill is available
            if (skillIndex < skillDisplayOrder.Count)
            {
                HomeUpgradeType upgradeType = skillDisplayOrder[skillIndex];
                // initialize the skill button with the skill type
                homeShopPanels[i].Initialize(upgradeType, this);
                homeShopPanels[i].gameObject.SetActive(true);
            }
            else
            {
                // if the skill index is out of range of available skills, deactivate the skill
                // button
                homeShopPanels[i].gameObject.SetActive(false);
            }
        }
    }
}
