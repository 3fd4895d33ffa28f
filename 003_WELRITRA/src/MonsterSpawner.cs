/*
 * Respawns the monsters placed under this object at their original pose a fixed time after each
 * one dies. Start records each child monster's position, rotation and prefab by index and
 * subscribes to its death event; the respawn coroutine instantiates a new copy at that index and
 * subscribes it in turn.
 */
using System.Collections;
using UnityEngine;

public class MonsterSpawner : MonoBehaviour
{
    Vector3[] spawnPositions;
    Quaternion[] spawnRotations;
    Monster[] spawnedMonsters;
    Monster[] prefabArray;
    [Tooltip("After dying, a monster respawns after this duration")]
    public float spawnDuration = 30;

    void Start()
    {
        spawnedMonsters = GetComponentsInChildren<Monster>();
        spawnPositions = new Vector3[spawnedMonsters.Length];
        spawnRotations = new Quaternion[spawnedMonsters.Length];
        prefabArray = new Monster[spawnedMonsters.Length];
        int i = 0;
        foreach (Monster monster in spawnedMonsters)
        {
            spawnPositions[i] = monster.transform.position;
            spawnRotations[i] = monster.transform.rotation;
            spawnedMonsters[i] = monster;
            prefabArray[i] = monster.monsterData.prefab;
            // The loop variable is copied because the lambda would otherwise capture i itself and
            // see its final value, which is one past the last index.
            int monsterIndexToRespawn = i;
            monster.onDied += () => { StartCoroutine(RespawnAfterDurationCR(monsterIndexToRespawn)); };
            i++;
        }
    }

    /// <summary>
    /// The clone made here gets its own onDied subscription, so it is respawned again each time
    /// it dies.
    /// </summary>
    private IEnumerator RespawnAfterDurationCR(int monsterIndexToRespawn)
    {
        yield return new WaitForSeconds(spawnDuration);
        Monster respawned = Instantiate(prefabArray[monsterIndexToRespawn], spawnPositions[monsterIndexToRespawn],
        spawnRotations[monsterIndexToRespawn], transform);
        spawnedMonsters[monsterIndexToRespawn] = respawned;
        respawned.onDied += () => { StartCoroutine(RespawnAfterDurationCR(monsterIndexToRespawn)); };
    }
}
