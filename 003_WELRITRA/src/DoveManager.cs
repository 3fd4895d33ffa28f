/*
 * Places doves on farm buildings and empty deck tiles from time to time, and drives the movement
 * of every live dove. After each 300 seconds of on-land time, it first sends some existing doves
 * away. It then spawns a batch scaled to the number of free spots. Each spawn rebuilds the
 * candidate list because the new dove claims its building. UpdateDoveVisibility hides all doves
 * while the player is off land.
 */
using Photon.Pun;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;


public class DoveManager : DoveManagerBase
{
    public static DoveManager instance;
    public GameObject dovePrefab;
    public GameObject blackDovePrefab;
    float spawnInterval = 300;
    int chanceToFlyAwayAfterSomeTime = 60;
    [ReadOnly]
    public BuildingScript targetBuilding;

    System.Collections.Generic.List<BuildingScript> buildingsThatCanHaveNewDove = new System.Collections.Generic.List<BuildingScript>();

    private void Awake()
    {
        instance = this;
    }

    float elapsed;

    private void Update()
    {
        // Off land, both the spawn timer and dove movement pause.
        if (Toolbox.instance && !Toolbox.instance.player.character.isOnLand)
            return;

        elapsed += Time.deltaTime;
        if (elapsed >= spawnInterval)
        {
            elapsed = 0;
            SpawnMultipleDoves();
        }

        // Walks backward because a dove that finishes leaving removes itself from this list during
        // ManualUpdate.
        for (int i = doves.Count - 1; i >= 0; i--)
        {
            doves[i].ManualUpdate();
        }
    }

    public void UpdateDoveVisibility()
    {
        foreach (Dove dove in doves)
        {
            dove.gameObject.SetActive(Toolbox.instance.player.character.isOnLand);
        }
    }

    void MakeSomeExistingDovesFlyAway()
    {
        foreach (Dove dove in doves)
        {
            // Each dove leaves with a 60 percent chance; FlyAway only changes the dove's state, so
            // the list isn't modified during this loop.
            if (UnityEngine.Random.Range(0, 100) < chanceToFlyAwayAfterSomeTime)
            {
                dove.FlyAway();
            }
        }
    }

    [Button]
    void SpawnMultipleDoves()
    {
        MakeSomeExistingDovesFlyAway();

        GenerateListOfBuildingsThatCanHaveDovesOnThem();
        // One dove per 20 free spots, truncated: 45 spots give 2 and 19 give 0. Low graphics
        // quality caps this at 1, and the count is also capped at 20.
        int spawnAmount = (int)(buildingsThatCanHaveNewDove.Count / 20f);
        if (!SaveLoad.settings.HighQualityGraphics && spawnAmount > 1)
        {
            spawnAmount = 1;
        }
        if (spawnAmount > 20)
        {
            spawnAmount = 20;
        }
        for (int i = 0; i < spawnAmount; i++)
        {
            CreateDove();
            GenerateListOfBuildingsThatCanHaveDovesOnThem();
        }

    }

    void GenerateListOfBuildingsThatCanHaveDovesOnThem()
    {
        buildingsThatCanHaveNewDove = new List<BuildingScript>();

        foreach (BuildingScript building in BuildingManager.instance.buildings)
        {
            if (building.dove == null && building.data.buildingType == BuildingType.Farm)
            {
                buildingsThatCanHaveNewDove.Add(building);
            }
        }

        foreach (Deck deck in BuildingManager.instance.decks)
        {
            // Deck tiles qualify only while nothing is built on their grid button.
            if (deck.buildingScript.dove == null && deck.buildingScript.gridButton != null  && !deck.buildingScript.gridButton.hasBuilding)
            {
                buildingsThatCanHaveNewDove.Add(deck.buildingScript);
            }
        }
    }


    [Button]
    void CreateDove()
    {
        if (buildingsThatCanHaveNewDove.Count == 0) return;

        targetBuilding = buildingsThatCanHaveNewDove[UnityEngine.Random.Range(0, buildingsThatCanHaveNewDove.Count)];

        // Picks the black variant when the roll is 0 or 1 out of 0..99, about 2 percent of the
        // time.
        Dove dove = ObjectPool.createObject(Random.Range(0, 100) < 2 ? blackDovePrefab.name : dovePrefab.name, transform, Vector3.one).GetComponent<Dove>();
        dove.doveManager = this;
        dove.SpawnAndSetTargetBuilding(targetBuilding);

        doves.Add(dove);
    }
}
