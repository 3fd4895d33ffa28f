/*
 * Each time the component is enabled, waits delay seconds, then spawns one enemy every interval
 * seconds until enemiesToSpawn is reached, registering each with TDEnemyManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;

public class TDEnemySpawner : MonoBehaviour
{
    public int enemiesSpawned;
    public float delay = 2;
    public float interval = 2;
    public int enemiesToSpawn = 5;
    public TDEnemy prefab;

    private void OnEnable()
    {
        StartCoroutine(StartSpawningEnemiesCR());
    }

    IEnumerator StartSpawningEnemiesCR()
    {
        // Only the master client or a single-player session spawns; elsewhere the coroutine ends
        // at once.
        if(PhotonManager.IsMasterOrSinglePlayer == true)
        {
            yield return new WaitForSeconds(delay);

            // enemiesSpawned is not reset here; TDIsland.ActivateSpawnPoints zeroes it when
            // enabling.
            while (enemiesSpawned < enemiesToSpawn)
            {
                SpawnEnemy();
                yield return new WaitForSeconds(interval);
            }
        }
    }

    private void SpawnEnemy()
    {
        // Enemies are parented to the spawner.
        TDEnemyManager.instance.enemies.Add(Instantiate(prefab, transform.position, transform.rotation, transform));
        enemiesSpawned++;
    }
}
