/*
 * A paged, searchable list of buildings shown through a fixed set of BuildingPanel rows. Each
 * refresh rebuilds the filtered list from BuildingManager, sorts it by building type and shows the
 * slice for the current page. A refresh runs on enable, on every search edit, on page clicks and
 * once per second while enabled. A separate inspector button totals every building's produced
 * resources into a given inventory for display.
 */
using NaughtyAttributes;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingsOverviewPanel : Singleton<BuildingsOverviewPanel>
{
    public BuildingPanel[] buildingPanels;
    public Button nextPageButton;
    public Button prevPageButton;
    public TMP_InputField searchInputField;

    /// <summary>
    /// Ceiling division with a floor of 1. With 10 panels, 23 buildings give (23+9)/10 = 3 pages,
    /// and 0 buildings give 1 page.
    /// </summary>
    int maxPages { get { return Mathf.Max(1, (buildings.Count + buildingPanels.Length - 1) / buildingPanels.Length); } }

    public TMP_Text pageText;

    [Tooltip("If true, will display buildings that don't produce or consume resources like Houses, Workshop, which are excluded if set to False.")]
    public bool displayNonWorkingBuildings;

    [Tooltip("If true, will display buildings that don't produce or consume stuff at any point in time such as turbines (meaning cookhouses with no recipe still get displayed regardless.)")]
    public bool displayTurbines;

    [Header("Settlement Total Resources")]
    public Inventory inventory;


    List<BuildingScript> buildings;
    int page;
    bool initialized = false;

    void Initialize()
    {
        buildingPanels = GetComponentsInChildren<BuildingPanel>();
        nextPageButton.onClick.AddListener(NextPage);
        prevPageButton.onClick.AddListener(PreviousPage);
        searchInputField.onValueChanged.AddListener(a => UpdateUI());

        InputFieldManager.instance.AddInputField(searchInputField);
    }

    void OnEnable()
    {
        if (!initialized)
        {
            Initialize();
            initialized = true;
        }

        UpdateUI();
        // Unity stops this coroutine when the object is deactivated, and a new one starts on each
        // enable.
        StartCoroutine(UpdateUICR());
    }

    void NextPage()
    {
        page++;
        // Paging wraps around at both ends.
        if (page >= maxPages)
            page = 0;
        UpdateUI();
    }
    void PreviousPage()
    {
        page--;
        if (page < 0)
            page = maxPages - 1;
        UpdateUI();
    }
    IEnumerator UpdateUICR()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            UpdateUI();
        }
    }
    void UpdateUI()
    {
        buildings = new List<BuildingScript>();
        // Search is a case-insensitive substring match on the display name. It includes
        // non-working buildings whatever the flag is set to.
        if (searchInputField.text != "")
        {
            foreach (BuildingScript bs in BuildingManager.instance.buildings)
            {
                if (bs.data.displayName.ToLower().Contains(searchInputField.text.ToLower()))
                {
                    buildings.Add(bs);
                }
            }
        }
        else if (displayNonWorkingBuildings)
        {
            buildings = new List<BuildingScript>(BuildingManager.instance.buildings);
        }
        else
        {
            // This branch is only reached when the flag is false, so it keeps just the buildings
            // that can work.
            foreach (BuildingScript bs in BuildingManager.instance.buildings)
            {
                if (!bs.data.cannotWork || displayNonWorkingBuildings)
                {
                    buildings.Add(bs);
                }
            }
        }

        // Groups buildings by type. The order within one type is not guaranteed to stay the same
        // between refreshes.
        buildings.Sort((p1, p2) => p1.buildingType.CompareTo(p2.buildingType));

        // Resets to the first page when the list has shrunk, for example after a narrower search.
        if (page >= maxPages)
            page = 0;
        pageText.text = (page + 1).ToString() + "/" + maxPages.ToString();
        //For building in each panel
        for (int i = 0; i < buildingPanels.Length; i++)
        {
            // With 10 panels, page 1 covers list indexes 10 to 19.
            int index = i + page * buildingPanels.Length;
            if (index < buildings.Count)
            {
                BuildingScript building = buildings[index];
                buildingPanels[i].DisplayBuilding(building);

                buildingPanels[i].gameObject.SetActive(true);
            }
            else
            {
                buildingPanels[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Returns whether the panel was closed, so the caller can tell if this call did anything.
    /// </summary>
    public bool CloseIfOpen()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            return true;
        }
        return false;
    }

    #region Show the total resources produced by the settlement
    [NaughtyAttributes.Button]
    void OpenInventory()
    {
        // Clears the inventory before summing, so each run shows fresh totals. currResources[i] is
        // paired with resourcesProduced[i].
        inventory.DeleteAllItems();
        foreach (BuildingScript bs in BuildingManager.instance.buildings)
        {
            for (int i = 0; i < bs.resourcesProduced.Length; i++)
            {
                inventory.AddItem(bs.resourcesProduced[i],
                    bs.currResources[i], showItemPanel: true);
            }
            // Only water tanks and snack stands also add the consumables they hold.
            if (bs.data.buildingType == BuildingType.Water_Tank || bs.data.buildingType == BuildingType.Snack_Stand)
            {
                for (int i = 0; i < bs.resourcesConsumed.Length; i++)
                {
                    inventory.AddItem(bs.resourcesConsumed[i],
                        bs.currConsumables[i], showItemPanel: true);
                }
            }

        }
        inventory.SortInventory();
        inventory.gameObject.SetActive(true);
        inventory.updateInventoryUI();
    }
    #endregion
}
