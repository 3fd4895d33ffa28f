/*
 * Wave spawner that runs only on the master client or in single-player. Start collects the spawn
 * point children and disables the component everywhere else. Update spawns one enemy per interval
 * while enemies remain to spawn, the live count is under maxEnemies and canSpawn is set. Spawned
 * enemies are chosen by strength and tracked in enemies. EnemyEntity removes itself from that list
 * and updates the wave and kill counters.
 */
using System.Collections.Generic;
using Photon.Pun;
using NaughtyAttributes;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public EnemyEntity[] enemyPrefabs;
    public float spawnInterval = 5;
    /// <summary>
    /// The inspector value of spawnInterval, captured in Awake. spawnInterval is recomputed from it
    /// every frame, so runtime edits to spawnInterval are overwritten.
    /// </summary>
    private float defaultSpawnInterval = 5;
    public Transform spawnPointsGroup;
    Transform[] spawnPoints;
    float elapsed;

    [Tooltip("How many enemies left to spawn. Decreases when one is spawned.")]
    public int enemiesToSpawn;
    public bool canSpawn = true;

    public int totalEnemiesKilled;

    [Header("Current Wave Info")]
    public int enemiesSpawnedThisWave;
    public int enemiesKilledThisWave;
    public int totalEnemiesThisWave;

    public int strength = 0;
    public float spawnSpeedMultiplier = 1f;

    [Tooltip("If at this enemy level, will not spawn more until an enemy dies.")]
    public int maxEnemies = 6;
    public int strengthRange = 1;

    public List<EnemyEntity> enemies = new List<EnemyEntity>();

    private void Awake()
    {
        defaultSpawnInterval = spawnInterval;
    }

    // Start is called before the first frame update
    void Start()
    {
        spawnPoints = new Transform[spawnPointsGroup.childCount];
        int i = 0;
        foreach (Transform t in spawnPointsGroup)
        {
            spawnPoints[i] = t;
            i++;
        }

        // Disabling the component stops Update, so other clients never spawn on their own timer.
        enabled = PhotonManager.IsMasterOrSinglePlayer;
    }

    // Update is called once per frame
    void Update()
    {
        elapsed += Time.deltaTime;

        // For example, a default of 5 s with multiplier 2 gives 2.5 s. A multiplier of 0 yields an
        // infinite interval, which elapsed never reaches.
        spawnInterval = defaultSpawnInterval / spawnSpeedMultiplier;
        if (elapsed >= spawnInterval && enemies.Count < maxEnemies && enemiesToSpawn > 0 && canSpawn)
        {
            // elapsed resets only on a spawn, so after waiting at the cap the next enemy appears
            // as soon as a slot opens.
            elapsed = 0;
            SpawnNewEnemy();
        }
    }

    [Button]
    public void SpawnNewEnemy()
    {
        // Integer Random.Range excludes its maximum, which makes every index from 0 to Length-1
        // selectable.
        Vector3 pos = spawnPoints[Random.Range(0, spawnPoints.Length)].position;

        EnemyEntity enemy = null;

        if (PhotonNetwork.OfflineMode)
        {
            enemy = Instantiate(GetEnemyWithSpecifiedStrength(), pos, Quaternion.identity, transform);
        }
        else
        {
            if (PhotonNetwork.IsMasterClient)
            {
                // Networked room objects are loaded by resource path, so a prefab with the same
                // name must exist under Enemies/.
                GameObject newEnemy = PhotonNetwork.InstantiateRoomObject("Enemies/" + GetEnemyWithSpecifiedStrength().name, pos, Quaternion.identity, 0);
                enemy = newEnemy.GetComponent<EnemyEntity>();
            }
        }
        // Names use the current list count, so a name can repeat after enemies leave the list.
        enemy.name = "Enemy" + enemies.Count.ToString();
        enemies.Add(enemy);

        enemiesToSpawn -= 1;    
    }

    /// <summary>
    /// Picks a random enemy whose strength is within strengthRange of the manager's strength.
    /// </summary>
    /// <returns></returns>
    public EnemyEntity GetEnemyWithSpecifiedStrength()
    {
        List<EnemyEntity> list = new List<EnemyEntity>();
        foreach (EnemyEntity e in enemyPrefabs)
        {
            // For example, strength 3 with range 1 accepts prefabs of strength 2, 3 and 4.
            if (Mathf.Abs(e.data.strength - strength) <= strengthRange)
            {
                list.Add(e);
            }
        }

        // Falls back to any prefab when none is within range.
        if (list.Count == 0)
        {
            print("H");
            return enemyPrefabs[Random.Range(0, enemyPrefabs.Length)];
        }
        return list[Random.Range(0, list.Count)];
    }

    public void DestroyAllEnemies()
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            if (PhotonNetwork.OfflineMode)
                Destroy(enemies[i].gameObject);
            else
            {
                if(PhotonNetwork.IsMasterClient)
                    PhotonNetwork.Destroy(enemies[i].gameObject);
            }
        }
    }
}
