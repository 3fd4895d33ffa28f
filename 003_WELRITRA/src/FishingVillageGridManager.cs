/*
 * Each time this object is enabled, hides the grid buttons, in child order, that lie beyond the
 * count the Shanty Shack's level allows.
 */
using UnityEngine;

public class FishingVillageGridManager : MonoBehaviour
{
    public RepeatableObject repeatableObject;

    private GridButton[] gridBtns;

    private void Awake()
    {
        gridBtns = GetComponentsInChildren<GridButton>();
    }

    private void OnEnable()
    {
        // Level 1 with maxPerRow 5 gives (1 + 2) * 5 * 2 = 30 visible buttons.
        int maxBuilt = (BuildingManager.instance.GetBuildingByType(BuildingType.Shanty_Shack).level + 2) * repeatableObject.maxPerRow * 2;
        int count = 0;
        foreach (GridButton gridButton in gridBtns)
        {
            gridButton.isHidden = count >= maxBuilt;
            count++;
        }
    }
}
