/*
 * Keeps navmesh links for teleporters on island 0 current and answers whether settlers may
 * teleport between islands. Building or deleting regenerates the links and repositions them.
 * Moving only repositions. It also animates a pooled orb between two points over a given time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class OffMeshLinkManager : Singleton<OffMeshLinkManager>
{
    public GameObject teleportationOrbPrefab;
    private void Start()
    {
        BuildingManager.instance.onBuiltBuilding += (newBuilding) =>
        {
            UpdateOffMeshLinks();
        };
        BuildingManager.instance.onDeletedBuilding += delegate (BuildingData newBuilding) //when the building is deleted (not when it's starting to get deleted)
        {
            UpdateOffMeshLinks();
        };
        // A move changes no link set, only positions.
        BuildingManager.instance.onMovedBuilding += delegate (BuildingScript newBuilding)
        {
            UpdateAllPositions();
        };
        UpdateOffMeshLinks();
    }
    /// <summary>
    /// One end must be island 0, and both islands need a teleporter. Islands 0 and 3 qualify if
    /// both have one; 2 and 3 never do.
    /// </summary>
    public bool CanTeleportBetween(int sourceIsland, int destinationIsland)
    {
        if (!Main.instance.gameData.hasTeleporters)
        {
            return false;
        }
        if (sourceIsland == 0 || destinationIsland == 0)
        {
            if (HasTeleporterOn(sourceIsland) && HasTeleporterOn(destinationIsland))
            {
                return true;
            }
        }
        return false;
    }
    bool HasTeleporterOn(int island)
    {
        foreach (BuildingScript building in BuildingManager.instance.buildings)
        {
            if(building.data.buildingType == BuildingType.Teleporter && building.island == island)
            {
                return true;
            }
        }
        return false;
    }
    void UpdateOffMeshLinks()
    {
        foreach (BuildingScript building in BuildingManager.instance.buildings)
        {
            if (building.data.buildingType == BuildingType.Teleporter && building.island == 0)
            {
                building.teleporter.RegenerateOffMeshLinks();
            }
        }
        UpdateAllPositions();
    }
    void UpdateAllPositions()
    {
        foreach (BuildingScript building in BuildingManager.instance.buildings)
        {
            if (building.data.buildingType == BuildingType.Teleporter && building.island == 0)
            {
                building.teleporter.UpdateOffMeshLinkPosition();
            }
        }
    }

    public void CreateOrb(Vector3 startPos, Vector3 endPos, float duration)
    {
        StartCoroutine(CreateOrbCR(startPos, endPos, duration));
    }

    IEnumerator CreateOrbCR(Vector3 startPos, Vector3 endPos, float duration)
    {
        float elapsed = 0;

        Transform orb = ObjectPool.createObject(teleportationOrbPrefab.name, transform, startPos).transform;

        // elapsed is a 0–1 fraction. With a duration of 2, each frame adds half of deltaTime,
        // giving about two seconds. Lerp clamps any overshoot to endPos.
        while (elapsed < 1f)
        {
            elapsed += Time.deltaTime / duration;
            orb.position = Vector3.Lerp(startPos, endPos, elapsed);
            yield return null;
        }

        // The orb returns to the pool rather than being destroyed.
        ObjectPool.instance.PoolObject(orb.gameObject);
    }
}
