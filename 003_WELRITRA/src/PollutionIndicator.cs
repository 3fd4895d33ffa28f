/*
 * Shows a per-building-type breakdown of one stat in a hover panel. While the pointer is over the
 * indicator, Update runs every updateInterval seconds. Each run sums the stat over working
 * buildings, grouping them by building type. It then sorts the totals and writes them into the
 * pooled ItemRow children of breakdownPanel. OnPointerEnter places the panel and forces an
 * immediate refresh. OnPointerExit hides the panel and stops the refreshes, so the work only
 * happens while hovering.
 */
using RoboRyanTron.SearchableEnum;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;

/// <summary>
/// Used in DataPanel to show which buildings need to be serviced or increase pollution/cleanliness
/// </summary>
public class PollutionIndicator : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    // Add this package to unity hub and unity to use: https://assetstore.unity.com/packages/tools/utilities/searchable-enum-160899#content
    [SearchableEnum]
    public ItemType stat = ItemType.Pollution;
    /// <summary>
    /// The ItemRow children of this panel form a fixed pool, so building types beyond the pool size
    /// are not displayed.
    /// </summary>
    public GameObject breakdownPanel;
    /// <summary>
    /// Starts as an empty array, so the check in Start always fills it from breakdownPanel.
    /// </summary>
    ItemRow[] itemRows = new ItemRow[] { };

    private void Start()
    {
        if (itemRows == null || itemRows.Length == 0)
        {
            // Passing true also collects inactive rows, which matters because a previous refresh
            // may have hidden some of them.
            itemRows = breakdownPanel.GetComponentsInChildren<ItemRow>(true);
        }
    }

    /// <summary>
    /// One aggregated line per building type; data keeps the BuildingData of the first building of
    /// that type that was found.
    /// </summary>
    public class RowData
    {
        public BuildingData data;
        public float amount;
    }

    // Only need to do this when mousing over
    private float updateInterval = 0.1f; // Update every 0.1 seconds, adjust this value as needed
    private float elapsed = 0;
    /// <summary>
    /// True only between OnPointerEnter and OnPointerExit, and gates all work in Update.
    /// </summary>
    bool isActive = false;

    void Update()
    {
        if (!isActive)
        {
            return;
        }
        // Increase the timer each frame
        elapsed += Time.deltaTime;

        // Check if it's time to run the costly function
        if (elapsed >= updateInterval)
        {
            elapsed = 0f;  // Reset the timer
            List<RowData> rows = new List<RowData>();
            foreach (BuildingScript b in BuildingManager.instance.buildings)
            {
                // Buildings whose stat is zero or that are not Working add nothing and get no row.
                if (b.GetStat(stat) != 0 && b.state == BuildingScript.BuildingState.Working)
                {
                    bool found = false;
                    // Linear search over rows by buildingType, so the grouping costs buildings ×
                    // distinct types.
                    for (int i = 0; i < rows.Count; i++)
                    {
                        if (rows[i].data.buildingType == b.data.buildingType)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // The first building of a type seeds its row; for example, two working
                        // buildings of one type with 3 and 2 give a single row with amount 5.
                        rows.Add(new RowData() { data = b.data, amount = b.GetStat(stat) });
                    }
                    else
                    {
                        for (int i = 0; i < rows.Count; i++)
                        {
                            if (rows[i].data.buildingType == b.data.buildingType)
                            {
                                rows[i].amount += b.GetStat(stat);
                            }
                        }
                    }
                }
            }
            if (stat == ItemType.Pollution)
            {
                // Pollution lists the largest contributors first, while every other stat lists the
                // lowest amounts first.
                rows = rows.OrderByDescending(b => b.amount).ToList();
            }
            else
            {
                rows = rows.OrderBy(b => b.amount).ToList();
            }

            int n = 0;
            foreach (ItemRow row in itemRows)
            {

                if (n < rows.Count)
                {
                    row.gameObject.SetActive(true);
                    row.SetBuildingData(rows[n].data);
                    if (stat == ItemType.Pollution)
                    {
                        row.text.text = "<color=" + (rows[n].amount > 0 ? "orange>+" : "green>") + Game.ConvertToString(rows[n].amount, true) + "</color>";
                    }
                    else
                    {
                        row.text.text = "<color=" + (rows[n].amount > 0 ? "green>+" : "orange>") + Game.ConvertToString(rows[n].amount, true) + "</color>";
                    }
                }
                else
                {
                    // Unused rows are hidden; they are shown again when more rows are needed later.
                    row.gameObject.SetActive(false);
                }
                // Advances for every pooled row, so pooled row n always shows rows[n].
                n++;
            }
            // Stays hidden, even while hovered, when no working building contributes to the stat.
            breakdownPanel.SetActive(rows.Count > 0);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Placed 50 units below the indicator, measured in the indicator's own position space.
        breakdownPanel.transform.position = transform.position + new Vector3(0, -50);
        // Any value at or above updateInterval makes the next Update refresh at once instead of
        // waiting 0.1 s.
        elapsed = 999;
        isActive = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Hiding here together with clearing isActive prevents Update from reactivating the panel
        // after the pointer leaves.
        breakdownPanel.SetActive(false);
        isActive = false;
    }
}
