/*
 * Links a sprinkler to the farms it waters, using one of two layouts chosen by the sandbox
 * setting: the 8 surrounding tiles with free rotation, or a fixed 3-by-3 block in front.
 * UpdateAffectedFarmList records those farms and registers this sprinkler in each farm's list.
 * HasWorkingAdjacentFarmThatNeedsWater then asks whether any of them is busy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Sprinkler : MonoBehaviour
{
    public BuildingScript bs;
    public GameObject sprinklerFX;
    public SpriteRenderer[] frontalGreenSquareGridSprites;
    public RotateScript rotateScript;

    List<BuildingScript> adjacentFarms = new List<BuildingScript>();

    bool isAdjacentLayout => !Game.current.sandboxData.isNewFrontalSprinklers;

    void Start()
    {
        sprinklerFX.SetActive(!bs.isGhost);

        // Rotating changes which tiles a sprinkler covers, so all farm and sprinkler links are
        // rebuilt.
        bs.onRotate += () =>
        {
            FarmSprinklerManager.instance.UpdateAllFarmAndSprinklerReferencesToEachOther();
        };

        rotateScript.SetAllowRotation(isAdjacentLayout);
        if (!isAdjacentLayout)
        {
            // Frontal sprinklers cannot rotate and are turned to face the other way.
            rotateScript.transform.localRotation = Quaternion.Euler(0, 180, 0); //turn it around
        }


        bs.onSelect += () =>
        {
            // The grid preview of covered tiles shows on selection only in the frontal layout.
            foreach (SpriteRenderer sr in frontalGreenSquareGridSprites)
            {
                sr.enabled = !isAdjacentLayout;
            }
        };
    }

    /// <summary>
    /// Does this building have adjacent farms that are either:
    /// >is currently producing something
    /// >has fuel
    /// </summary>
    /// <returns></returns>
    public bool HasWorkingAdjacentFarmThatNeedsWater()
    {
        foreach (BuildingScript farm in adjacentFarms)
        {
            // A farm counts if it is working or still has fuel time left.
            if (farm.state == BuildingScript.BuildingState.Working || farm.fuelElapsed > 0)
            {
                return true;
            }
        }

        return false;
    }
    public void UpdateAffectedFarmList()
    {
        if (isAdjacentLayout)
        {
            adjacentFarms = bs.Get8AdjacentBuildings(BuildingType.Farm); //use 8 adjacent
            foreach (BuildingScript farm in adjacentFarms)
            {
                farm.farm.sprinklers.Add(bs);
            }
        }
        else //frontal layout
        {
            Vector3 pos = bs.position;
            adjacentFarms = new List<BuildingScript>();
            // x from -1 to 1 across and y from 1 to 3 ahead cover nine tiles, starting one tile in
            // front of the sprinkler.
            for (int x = -1; x <= 1; x++)
            {
                for (int y = 1; y <= 3; y++)
                {
                    BuildingScript bld = BuildingManager.instance.GetBuildingAtPositionImproved(pos + bs.buildingObj.right * x + bs.buildingObj.forward * y);
                    if (bld != null && bld.data.buildingType == BuildingType.Farm) //if a farm exists, add this sprinkler to the targeted farm
                    {
                        bld.farm.sprinklers.Add(bs);
                        adjacentFarms.Add(bld);
                    }
                }
            }
        }
    }
}
