using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Settings;

/// <summary>
/// Holds the order in which building types are prioritized. The saved order is used when one
/// exists, otherwise a default list.
/// </summary>
public class BuildingPriorities : MonoBehaviour
{
    public List<BuildingType> priorityList;
    void Start()
    {
        LoadPrioritiesInStart();
    }
    public void LoadPrioritiesInStart()
    {
        priorityList = new List<BuildingType>();
        if (Game.current.buildingPriorities.Length > 0)
        {
            priorityList = new List<BuildingType>();
            for (int i = 0; i < Game.current.buildingPriorities.Length; i++)
            {
                // Saved types that no longer qualify for the list are dropped when loading.
                if(Toolbox.instance.buildingManager.GetBuildingData((BuildingType)Game.current.buildingPriorities[i]).canShowInPriorityList)
                    priorityList.Add((BuildingType)Game.current.buildingPriorities[i]);
            }
            // Types that became eligible after the save are appended at the end.
            AddNewUnlockedBuildingToListIfItIsNotAdded();
        }
        else
        {
            priorityList.Add(BuildingType.Cookhouse);
            priorityList.Add(BuildingType.Water_Tank);
            priorityList.Add(BuildingType.Distiller);
            priorityList.Add(BuildingType.Sprinkler);
            priorityList.Add(BuildingType.Farm);
            priorityList.Add(BuildingType.Mattress);
            priorityList.Add(BuildingType.Kewi_Nest);//I put this below the mattress in the priorities because Kewi Nest produces much less than the mattress so it should be prioritized for the mattress first.
            AddNewUnlockedBuildingToListIfItIsNotAdded();
            // Remove then Add moves the storage box to the end whether or not it was appended
            // above.
            priorityList.Remove(BuildingType.Storage_Box);//add storage box last so that the player is aware right away that there are new BuildingTypes available
            priorityList.Add(BuildingType.Storage_Box);
        }
    }

    public void AddNewUnlockedBuildingToListIfItIsNotAdded()
    {
        foreach (BuildingData building in Toolbox.instance.buildingManager.buildingDatas)
        {
            if (building.canShowInPriorityList && !priorityList.Contains(building.buildingType))
            {
                priorityList.Add(building.buildingType);
            }
        }
    }
}
