/*
 * A ParrotManager that sets its spawn count from saved data and hands its birds to ranch
 * buildings. Awake counts the saved entries matching the prefab's type into parrotsToSpawn. Start
 * subscribes to building built and deleted events and to bird add and remove events. Ranch
 * assignments are redone whenever ranches or birds change. Cheat buttons spawn or remove birds and
 * print the saved skin counts.
 */
using UnityEngine;
using RoboRyanTron.SearchableEnum;

public class SeagullManager : ParrotManager
{
    [SearchableEnum]
    public BuildingType ranch = BuildingType.Ranch;
    
    void Awake() {
        int parrotCount = 0;
        foreach (ParrotSaveData sd in Game.current.parrotSaveDatas) {
            // Only entries whose type matches the prefab's are counted, so other bird types in the
            // shared save array are ignored.
            if (sd.characterType == prefabToSpawn.characterType) parrotCount++;
        }
        parrotsToSpawn = parrotCount;
    }
    public override void Start()
    {
        base.Start();

        BuildingManager.instance.onBuiltBuilding += (BuildingScript bs) => 
        {
            if (bs.data.buildingType == ranch)
            {
                UpdateSeagullsInRanches();
            }
        };
        BuildingManager.instance.onDeletedBuilding += (BuildingData bs) => 
        {
            if (bs.buildingType == ranch)
            {
                UpdateSeagullsInRanches();
            }
        };

        onAddOrRemoveParrot += UpdateSeagullsInRanches;
    }   

    [NaughtyAttributes.Button]
    void CheatSpawnSeagull() {
        for (int i = 0; i < 1; i++) {
            // The loop runs once. -1 is passed where the permanent variant passes 3, the index
            // ParrotPanel treats as permanent.
            BirdManager.GetBirdManager(prefabToSpawn.characterType).SpawnNewParrot(LocalPlayer.instance.transform.position + new Vector3(Random.Range(-1f, 1f), 1.7f, Random.Range(-1f, 1f)), -1);
        }
    }

    [NaughtyAttributes.Button]
    void CheatSpawnPermanentSeagull() {
        for (int i = 0; i < 1; i++) {
            BirdManager.GetBirdManager(prefabToSpawn.characterType).SpawnNewParrot(LocalPlayer.instance.transform.position + new Vector3(Random.Range(-1f, 1f), 1.7f, Random.Range(-1f, 1f)), 3);
        }
    }

    [NaughtyAttributes.Button]
    void CheatRemoveSeagull() {
        BirdManager.GetBirdManager(prefabToSpawn.characterType).RemoveParrots(1);
    }

    /// <summary>
    /// Ranches in building-list order get parrots[0], parrots[1], and so on. With three ranches and
    /// two birds, the third ranch gets null.
    /// </summary>
    public void UpdateSeagullsInRanches() {
        int seagullIndex = 0;
        foreach (BuildingScript bs in BuildingManager.instance.buildings) {
            if (bs.data.buildingType == ranch) {
                if (seagullIndex < birdCount) {
                    bs.seagull = parrots[seagullIndex];
                    seagullIndex++;
                } else {
                    bs.seagull = null;
                }
            }
        }
    }

    [NaughtyAttributes.Button]
    void PrintParrotSaveData()
    {
        // Saves first so the printed data matches the current birds.
        Toolbox.instance.birdManager.SaveParrots();
        // Holds counts for skins 0 to 3.
        int[] skinCounts = new int[4];
        for (int i = 0; i < Game.current.parrotSaveDatas.Length; i++)
        {
            if (Game.current.parrotSaveDatas.Length > i && Game.current.parrotSaveDatas[i].characterType == prefabToSpawn.characterType)
            {
                print ("psd[" + i + "].skin:" + Game.current.parrotSaveDatas[i].skin + "\nHunger:" + Game.current.parrotSaveDatas[i].hunger);
                skinCounts[Game.current.parrotSaveDatas[i].skin]++;
            }
        }
        for (int i = 0; i < 4; i++)
        {
            print (string.Format("Bird count with skin {0}: {1}", i, skinCounts[i]));
        }
    }
}
