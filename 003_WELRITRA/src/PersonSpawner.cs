/*
 * Spawns characters inside a box area and tracks every live Person through personList, which each
 * Person fills and empties itself. Awake publishes the latest instance as a static. A
 * subsystem-registration hook clears that static when play starts, so an instance from an earlier
 * session is not reused. spawnPerson instantiates a male or female prefab at a random point in the
 * box. It can strip the network sync component and randomize the rig. makeEveryoneSlowlyfall walks
 * the list and makes everyone fall one after another.
 */
using NaughtyAttributes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// This script places civilians at Main Menu scene and the game scene
/// </summary>
public class PersonSpawner : MonoBehaviour
{
    /// <summary>
    /// For readonly use. Do not set manually. Automatically set at Awake()
    /// </summary>
    public static PersonSpawner instance;

    /// <summary>
    /// For simultaneously keeping track of everyone's position, instead of traversing every Person/NavmeshAgent in the scene.
    /// This optimizes CPU usage
    /// </summary>
    public List<Person> personList = new List<Person>();

    public bool allowTalking = true;
    public bool allowSpawning = true;
    public GameObject malePrefab;
    public GameObject femalePrefab;
    public GameObject botPrefab;
    public GameObject mousePrefab;
    public GameObject penguinPrefab;
    public GameObject creaturePrefab;
    public Transform personGroup;
    public BoxCollider spawnArea;

    [Tooltip("Whether to disable SmoothSyncPun2 component. Enabled in MainMenu")]
    public bool disablePhotonComponentsOnSpawnedCharacters = false;

    public bool isLowPolyPerfectCharacters = true;

    [Header("Optional")]
    public NavMeshAgent defaultPerson;

    public int peopleCount = 0;

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    static void resetStaticVariables()
    {
        // Make sure PersonSpawner.instance is reset when exiting both Game Scene, so Main Menu won't
        // try to disable the light bulbs for some reason
        instance = null;
    }

    public static int GetRandomSkinColor()
    {
        // Random.Range with ints excludes the upper bound, giving 0 to 3.
        return Random.Range(0, 4); // 0-3, then Bot = 4
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // When the game starts, the default person that was secured for testing purposes will remain in special path
        if (defaultPerson != null)
        {
            // The default person's agent is switched off for 60 seconds, then re-enabled by
            // name-based Invoke.
            defaultPerson.enabled = false;
            Invoke("moveTheDefaultPerson", 60);
        }
        updatePersonCountText();
    }

    void moveTheDefaultPerson()
    {
        if (defaultPerson != null)
        {
            defaultPerson.enabled = true;
        }
    }

    public void spawnPerson(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            // Random.Range(0, 2) yields 0 or 1, so about half the spawns are male.
            spawnPerson(Random.Range(0, 2) == 0);// Spawn a random char
        }
    }

    public Person GetRandomPerson()
    {
        // Needs at least one person: on an empty list the index is 0 and the lookup throws.
        return personList[Random.Range(0, personList.Count)];
    }

    public Vector3 getRandomSpawnPosition()
    {
        // Example: box at the origin with center (2, 0, 3) and size (4, 2, 6) gives x in [0, 4]
        // and z in [0, 6]. y stays at the center height.
        Vector3 randomPosition = spawnArea.transform.position + spawnArea.center;
        randomPosition.x += Random.Range(-spawnArea.size.x / 2, spawnArea.size.x / 2);
        randomPosition.z += Random.Range(-spawnArea.size.z / 2, spawnArea.size.z / 2);
        return randomPosition;
    }

    [Button]
    public GameObject spawnPerson(bool isMale = true)
    {
        // Prevent spawning when in story mode / challenge mode
        if (!allowSpawning) return null;

        var obj = Instantiate(isMale ? malePrefab : femalePrefab, getRandomSpawnPosition(), Quaternion.identity, personGroup);
        // Counts spawns made here only and is never lowered, so it can differ from
        // personList.Count.
        peopleCount++;

        if (disablePhotonComponentsOnSpawnedCharacters)
        {
            // Removes the sync component from spawned characters when
            // disablePhotonComponentsOnSpawnedCharacters is set.
            Destroy(obj.GetComponent<Smooth.SmoothSyncPUN2>());
        }

        if (isLowPolyPerfectCharacters)
        {
            // The gender is set on Character before RandomizeCharacter runs.
            obj.GetComponent<Character>().isMale = isMale;
            obj.GetComponent<RigController>().RandomizeCharacter();
        }

        return obj;
    }

    public void updatePersonCountText()
    {
    }

    public IEnumerator makeEveryoneSlowlyfall()
    {
        // Goes backwards because falling people are later destroyed and removed from personList.
        // The bounds check skips indices that vanished during a wait. At 0.05 s each, 20 people
        // take about one second.
        for (int i = personList.Count - 1; i >= 0; i--)
        {
            if (i < personList.Count)
            {
                personList[i].fall();
                yield return new WaitForSeconds(0.05f);
            }
        }
        yield return 0;
    }
}
