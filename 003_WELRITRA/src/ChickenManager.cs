/*
 * Spawns and removes farm animals on all clients. At start, the master or single player spawns
 * each coop's starting animals. SpawnChicken calls SpawnChickenRpc directly when offline, or sends
 * it to every client when online. Each client then instantiates the prefab at the building's first
 * stand point and links it to the building. The animals list holds registered animals, and each
 * one's index is its list position, which RemoveChickenRpc takes as its argument.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Photon.Pun;

public class ChickenManager : MonoBehaviour
{
    public GameObject chickPrefab;
    public GameObject chickenPrefab;
    public GameObject peacockPrefab;

    public List<Animal> animals = new List<Animal>();

    void Start()
    {
        // Only the master spawns, because each spawn is broadcast to all clients.
        if (PhotonManager.IsMasterOrSinglePlayer)
        {
            foreach (BuildingScript bs in Toolbox.instance.buildingManager.buildings)
            {
                if (bs.buildingType == BuildingType.Coop)
                {
                    for (int i = 0; i < bs.animalsToSpawnInStart; i++)
                    {
                        SpawnChicken(bs, bs.coopAnimal);
                    }
                }
            }
        }
    }

    public void SpawnChicken(BuildingScript bs, ItemType animalType)
    {
        if (PhotonNetwork.OfflineMode)
        {
            // In offline mode the RPC body runs locally. Online, the call goes through the
            // PhotonView to every client, including this one.
            SpawnChickenRpc(bs.index, (int)animalType);
        }
        else
        {
            // Only the building index and the item type number are sent, so the buildings list
            // must be in the same order on every client.
            PhotonView.Get(this).RPC("SpawnChickenRpc", RpcTarget.All, bs.index, (int)animalType);
        }
    }

    [PunRPC]
    public void SpawnChickenRpc(int buildingIndex, int animalType)
    {
        int buildingCount = Toolbox.instance.buildingManager.buildings.Count();
        // Out-of-range indexes are logged and ignored rather than throwing.
        if (buildingIndex < 0 || buildingIndex >= buildingCount)
        {
            Debug.LogError("Error: Trying to spawn an animal at buildings[" + buildingIndex.ToString() + "], but buildings count is:" + buildingCount.ToString());
            return;
        }

        BuildingScript bs = Toolbox.instance.buildingManager.buildings[buildingIndex];

        Vector3 randomDir = Random.insideUnitSphere * 2;
        randomDir.y = 0;
        Vector3 spawnPos = bs.standHere[0].transform.position;

        // Any type other than Chick or Peacock falls back to the chicken prefab.
        GameObject animalPrefab = chickenPrefab;
        if ((ItemType)animalType == ItemType.Chicken)
        {
            animalPrefab = chickenPrefab;
        }
        else if ((ItemType)animalType == ItemType.Chick)
        {
            animalPrefab = chickPrefab;
        }
        else if ((ItemType)animalType == ItemType.Peacock)
        {
            animalPrefab = peacockPrefab;
        }
        GameObject go = Instantiate(animalPrefab, spawnPos, Quaternion.identity, transform);
        Animal c = go.GetComponent<Animal>();

        // The animal wanders around its building. The building recalculates its elapsed duration
        // after gaining the animal.
        c.wanderer.wanderSource = bs.transform;

        bs.animals.Add(c);
        bs.RecalculateElapsedDuration();
        c.building = bs;
    }

    /// <summary>
    /// Appends the animal and renumbers the whole list, so each animal's index equals its list
    /// position.
    /// </summary>
    public void AddAnimal(Animal a)
    {
        animals.Add(a);
        UpdateAllCharacterIndexes();
    }

    void UpdateAllCharacterIndexes()
    {
        int i = 0;
        foreach (Animal c in animals)
        {
            c.SetIndex(i);
            i++;
        }
    }

    [PunRPC]
    public void RemoveChickenRpc(int characterIndex)
    {
        // characterIndex is a position in animals as numbered by UpdateAllCharacterIndexes;
        // out-of-range values are logged and ignored.
        if (characterIndex < 0 || animals.Count <= characterIndex)
        {
            Debug.LogError("Error: Trying to remove animals[" + characterIndex.ToString() + "], but animals.Count is:" + animals.Count.ToString());
            return;
        }

        Animal c = animals[characterIndex];
        animals.Remove(c);
        // Renumbering shifts every later animal down by one. Example: removing index 1 of 4 makes
        // the former index 3 become 2.
        UpdateAllCharacterIndexes();

        foreach (BuildingScript bs in Toolbox.instance.buildingManager.buildings)
        {
            for (int i = 0; i < bs.animals.Count; i++)
            {
                if (bs.animals[i] == c)
                {
                    bs.animals.Remove(c);
                    bs.RecalculateElapsedDuration();
                }
            }
        }

        // Clears the selection before the object is destroyed, so the selection does not point at
        // it.
        if (Toolbox.instance.characterManager.selectedAnimal == c)
        {
            Toolbox.instance.characterManager.DeselectAnimal();
        }

        Destroy(c.gameObject);
    }
}
