/*
 * Shows a popup for completed research or for newly unlocked buildings. The panel prefab is
 * instantiated on the first Open, and its text and icon children are found by name, so Close
 * before any Open finds panel null. Both Open overloads hide all icons and fill the header text.
 * ShowBuildingUnlocked fills icons in order, unlocks the matching building buttons, and adds each
 * building type to the new-tag list in Game.current.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Localization;
public class ResearchCompletePanel : MonoBehaviour
{
    public GameObject prefab;
    private GameObject panel;
    private TMP_Text researchNameText;
    private TMP_Text researchCompleteText;
    public LocalizedString researchCompleteReference;
    public LocalizedString buildingUnlockedReference;
    private Transform unlockedIconsGroup;
    private BuildingIcon[] unlockedIcons;

    /// <summary>
    /// Returns false until the panel has been instantiated.
    /// </summary>
    public bool isOpen
    {
        get
        {
            return panel != null && panel.activeSelf == true;
        }
    }

    /// <summary>
    /// Runs the lookup only once. The prefab must have children named ResearchCompleteText,
    /// ResearchNameText and UnlockedIcons. Icons are collected including inactive ones, so they can
    /// be toggled later.
    /// </summary>
    private void Initialize()
    {
        if (panel == null)
        {
            panel = Instantiate(prefab, transform);
            researchCompleteText = panel.transform.Find("ResearchCompleteText").GetComponent<TMP_Text>();
            researchNameText = panel.transform.Find("ResearchNameText").GetComponent<TMP_Text>();
            unlockedIconsGroup = panel.transform.Find("UnlockedIcons");
            unlockedIcons = unlockedIconsGroup.GetComponentsInChildren<BuildingIcon>(true);
        }
    }

    public void Close()
    {
        panel.SetActive(false);
    }

    public void Open(ResearchData currentResearchData)
    {
        Initialize();
        panel.SetActive(true);

        researchCompleteText.text = researchCompleteReference.GetLocalizedString();
        researchNameText.text = currentResearchData.displayName;

        for (int i = 0; i<unlockedIcons.Length; i++)
        {
            unlockedIcons[i].gameObject.SetActive(false);
        }

        // Lunch_Route reports showUnlockedBuildings as false, so it shows the research itself even
        // though it lists buildings.
        if (currentResearchData.BuildingsUnlocked.Length > 0 && currentResearchData.showUnlockedBuildings)
        {
            ShowBuildingUnlocked(currentResearchData.BuildingsUnlocked);
        }
        else
        {
            //Use unlocked icon for image and name for research complete panel
            unlockedIcons[0].Initialize(currentResearchData);
        }
    }

    public void Open(BuildingData[] buildingsUnlocked)
    {
        Initialize();
        panel.SetActive(true);

        researchCompleteText.text = buildingUnlockedReference.GetLocalizedString();
        // The title is the first building's name, so an empty array throws here.
        researchNameText.text = buildingsUnlocked[0].displayName;

        ShowBuildingUnlocked(buildingsUnlocked);
    }

    private void ShowBuildingUnlocked(BuildingData[] buildingsUnlocked)
    {
        for (int i = 0; i < unlockedIcons.Length; i++)
        {
            unlockedIcons[i].gameObject.SetActive(false);
        }

        int count = 0;

        // An icon is filled only when the building appears in buildingManager.buildingDatas. When
        // the icons run out, an error is logged, but the buttons are still unlocked and the type
        // is still tagged.
        foreach (BuildingData unlockedBuilding in buildingsUnlocked )
        {
            foreach(BuildingData data in Toolbox.instance.buildingManager.buildingDatas)
            {
                if(data == unlockedBuilding)
                {
                    if (unlockedIcons.Length > count)
                    {
                        unlockedIcons[count].Initialize(unlockedBuilding);
                        count++;
                    }
                    else
                    {
                        Debug.LogError("ResearchCompletePanel.cs: Not enough unlockedIcons in researchCompletePanel to show all unlockables\n" + data.buildingType.ToString());
                    }
                }
            }

            foreach(BuildingButton button in BuildingManager.instance.buildingButtons.buildingButtons)
            {
                if(button.buildingType == unlockedBuilding.buildingType)
                {
                    button.unlock();
                }
            }

            Game.current.buildingTypesWithNewTag.Add((int)unlockedBuilding.buildingType);
        }
    }

}
