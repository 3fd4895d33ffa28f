/*
 * Grid editor for building exclusions across all human settlers, with one row panel per human and
 * one column icon per listable building, sorted by tab. Icons and button listeners are set up
 * once, and the rows are rebuilt on each Open. Clicking an icon flips that building for every
 * settler. Next and Prev page through the columns by hiding or showing the leading ones, and
 * closing by any means saves the characters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SettlerPrioritiesOverview : MonoBehaviour {

    /// <summary>
    /// Number of columns left visible at the end of paging; Next stops once only this many remain.
    /// </summary>
    public int boxesPerTab = 9;

    public Transform panelsGroup;
    public Transform buildingIconsGroup;

    public SettlerPrioritiesOverviewPanel[] panels;
    public BuildingIcon[] icons;
    public Button prevBtn;
    public Button nextBtn;
    public Button resetToDefaultBtn;

    public List<BuildingType> copiedExcludedBuildings;

    bool hasInitialized;

    public bool isOpen {
        get {
            return gameObject.activeSelf;
        }
    }

    public void Open() {
        // With no characters, the panel stays closed and shows a message.
        if (Toolbox.instance.characterManager.characters.Count == 0) {
            MessageScript.instance.DisplayMessageWithKey("No settlers available", "", "", 2);
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        RefreshCharacters();
    }

    public void Toggle() {
        if (isOpen) {
            Close();
        }
        else {
            Open();
        }
    }

    public void Close() {
        gameObject.SetActive(false);
    }

    void OnDisable() {
        Toolbox.instance.characterManager.saveCharacters();
    }

    void Initialize() {
        if (hasInitialized) {
            return;
        }

        int i = 0;

        //Create icons
        int activeCount = 0;
        foreach (BuildingData data in Toolbox.instance.buildingManager.buildingDatas) {
            if (data.canShowInPriorityList) {
                activeCount++;
            }
        }
        Toolbox.SetChildCount(buildingIconsGroup, activeCount);
        icons = buildingIconsGroup.GetComponentsInChildren<BuildingIcon>();

        // Sort list by tab name
        var sortedList = new List<BuildingData>(Toolbox.instance.buildingManager.buildingDatas);
        // Icons follow this tab order, and the same index selects an icon and the box at that
        // position in every row.
        sortedList.Sort((p1, p2) => p1.tab.CompareTo(p2.tab));

        foreach (BuildingData data in sortedList) {
            if (data.canShowInPriorityList) {
                icons[i].Initialize(data);

                // A fresh copy on each pass, so each listener keeps its own column index instead
                // of sharing the loop variable.
                int tempi = i;
                icons[tempi].GetComponent<Button>().onClick.AddListener(() => ToggleEntireBuildingColumnToRedOrGreen(tempi));
                icons[tempi].popupScript.title = "";
                icons[tempi].popupScript.body = string.Format(LoadMessageStrings.GetKey("Click to toggle the {0} for all settlers"), "<color=" + "yellow" + ">" + data.displayName.ToLower() + "</color>");
                i++;
            }
        }

        nextBtn.onClick.AddListener(Next);
        prevBtn.onClick.AddListener(Prev);
        resetToDefaultBtn.onClick.AddListener(ResetToDefault);

        hasInitialized = true;
    }

    void ToggleEntireBuildingColumnToRedOrGreen(int buildingButtonIndex) {
        // The first row decides: if its box is red, the whole column becomes green, otherwise it
        // becomes red; only boxes that do not already match are toggled.
        bool targetRed = panels[0].spoBoxes[buildingButtonIndex].isRed; //if first isRed then make all green, and vice versa
        targetRed = !targetRed;

        foreach (SettlerPrioritiesOverviewPanel spoPanel in panels) {
            if (spoPanel.spoBoxes[buildingButtonIndex].isRed != targetRed) {
                spoPanel.spoBoxes[buildingButtonIndex].Toggle();
            }
        }
    }

    void ResetToDefault() {
        //Make all green
        foreach (SettlerPrioritiesOverviewPanel panelScript in panels) {
            // Invokes each row's set-all-green button, which runs whatever listeners that button
            // has.
            panelScript.setAllGreenBtn.onClick.Invoke();
        }
    }

    void RefreshCharacters() {
        Initialize();

        int i = 0;

        int humanCount = 0;
        foreach (Character c in Toolbox.instance.characterManager.characters) {
            if (c.isHuman) {
                humanCount++;
            }
        }
        // One panel per human; i advances only for humans, so panel i shows the i-th human in the
        // character list.
        Toolbox.SetChildCount(panelsGroup, humanCount);
        panels = panelsGroup.GetComponentsInChildren<SettlerPrioritiesOverviewPanel>();
        foreach (Character character in Toolbox.instance.characterManager.characters) {
            if (character.isHuman) {
                SettlerPrioritiesOverviewPanel spoPanel = panels[i];

                spoPanel.DisplayCharacter(character);
                spoPanel.settlerPrioritiesOverview = this;

                int j = 0;
                foreach (SPOBox spoBox in spoPanel.spoBoxes) {
                    // Boxes beyond the number of icons are left uninitialized.
                    if (j < icons.Length) {
                        spoBox.Initialize(character, this, j);
                    }
                    j++;
                }
                i++;
            }
        }

        UpdateAllBuildingNumberTexts();
    }

    public void UpdateAllBuildingNumberTexts() {
        foreach (BuildingIcon icon in icons) {
            int count = 0;
            foreach (Character character in Toolbox.instance.characterManager.characters) {
                // Example: with 5 humans of whom 2 exclude the building, the icon shows 3.
                if (character.isHuman && !character.excludedBuildings.Contains(icon.buildingData.buildingType)) {
                    count++;
                }
            }
            icon.GetComponentInChildren<TextMeshProUGUI>().text = count + "";
        }
    }

    void Next() {
        // Example: 20 icons at 9 per tab allow index to reach 11, leaving columns 11 to 19
        // visible. Hiding the box at the same child index keeps every row aligned with the icons.
        if (index < icons.Length - boxesPerTab) {
            //Make invisible
            foreach (SettlerPrioritiesOverviewPanel panelScript in panels) {
                panelScript.boxGroup.GetChild(index).gameObject.SetActive(false);
            }
            icons[index].gameObject.SetActive(false);

            index++;
        }
    }

    void Prev() {
        // Undoes the last Next by showing the column just before the current index.
        if (index > 0) {
            index--;
            //Make visible
            foreach (SettlerPrioritiesOverviewPanel panelScript in panels) {
                panelScript.boxGroup.GetChild(index).gameObject.SetActive(true);
            }
            icons[index].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Number of leading columns currently hidden by paging.
    /// </summary>
    public int index;
}
