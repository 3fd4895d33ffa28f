using System.Collections.Generic;
using UnityEngine;

public class PlaneManager : MonoBehaviour
{
    public GameObject planePrefab;

    public List<Plane> planes = new();

    public int maxPlanes = 20; //Max amount of planes can be built, assigned by hangar count
    /// <summary>
    /// Counts only planes still assigned to an island, so planes flying home after RemovePlaneFrom
    /// no longer use up the limit.
    /// </summary>
    public int planeCount
    {
        get
        {
            int count = 0;
            foreach (Plane item in planes)
            {
                if (item.island != null)
                    count++;
            }
            return count;
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //send plane to an island
    //island: the island to send to
    public void SendPlaneTo(Island island)
    {
        // The limit is one plane per hangar and is reread on every send.
        maxPlanes = Toolbox.instance.buildingManager.GetBuildingCount(BuildingType.Hangar);
        if (planeCount >= maxPlanes) //Not enough planes
        {
            MessageScript.instance.displayMessage(string.Format("Not enough planes, build more <color=yellow>{0}s</color>", BuildingType.Hangar), 2f, false, "");
            return;
        }

        Vector3 spawnPosition = Air.instance.transform.position;
        spawnPosition.y -= 1f;
        // Pooled planes keep their old state, so Initialize resets speed to the level 0 value.
        Plane plane = ObjectPool.createObject(planePrefab.name, transform, spawnPosition).GetComponent<Plane>();
        plane.Initialize();
        plane.island = island;
        island.planesAssignedToThisIsland.Add(plane);
        planes.Add(plane);
    }

    //remove planes going to island
    public void RemovePlaneFrom(Island island)
    {
        foreach (Plane item in planes)
        {
            if (item.island == island)
            {
                island.planesAssignedToThisIsland.Remove(item);
                item.state = PlaneState.ReturningToBase;
                // Planes stay in the list until they reach base and Dock removes them.
                item.island = null;
            }
        }
    }
}
