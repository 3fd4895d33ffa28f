/*
 * Shows this object during build mode on buildings of the type being placed that can still be
 * upgraded, and hides it otherwise.
 */
using UnityEngine;

public class ShowIfInBuildMode : MonoBehaviour
{
    public BuildingScript bs;

    void Start()
    {
        BuildingManager.instance.onEnterBuildMode += Show;
        BuildingManager.instance.onExitBuildMode += Hide;

        if (bs.data.buildingType == BuildingType.House)
        {
            bs.house.onIncreaseHeight += Show;
        }

        if (bs.isGhost || !BuildingManager.instance.inBuildingMode)
        {
            Hide();
        }
    }

    void Show()
    {
        if (BuildingManager.instance.buildingToBuild.buildingType != bs.data.buildingType) { return; }

        // Houses show while their height is below MAX_HEIGHT - 1. Other buildings, and houses at
        // that height, show while below maxLevel - 1: with maxLevel 3, levels 0 and 1 show and
        // level 2 hides.
        if (bs.data.buildingType == BuildingType.House && bs.house.height < House.MAX_HEIGHT - 1)
        {
            gameObject.SetActive(true);
        }
        else if (bs.level < bs.data.maxLevel - 1)
        {
            gameObject.SetActive(true);
        }
        else
        {
            Hide();
        }
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        BuildingManager.instance.onEnterBuildMode -= Show;
        BuildingManager.instance.onExitBuildMode -= Hide;
    }
}
