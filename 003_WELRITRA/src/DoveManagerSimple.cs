/*
 * Manages doves within a box area: CreateDove casts a ray down from a random point inside the box
 * and lands a new dove where it hits the floor. The timer doesn't spawn doves; every 60 seconds it
 * sends each dove away with a 60 percent chance. All doves are advanced each frame, as in the
 * building-based manager.
 */
using Photon.Pun;
using NaughtyAttributes;
using UnityEngine;


public class DoveManagerSimple : DoveManagerBase
{
    float spawnInterval = 60;
    int chanceToFlyAwayAfterSomeTime = 60;
    [Tooltip("Layer masks of the deck, buildings, etc, EXCEPT invisible quads that we dont want the doves to land on.")]
    public LayerMask floorLayerMask;
    public GameObject dovePrefab;
    public GameObject blackDovePrefab;
    [ReadOnly]
    public BuildingScript targetBuilding;

    float elapsed;

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= spawnInterval)
        {
            elapsed = 0;
            MakeSomeExistingDovesFlyAway();
        }

        for (int i = doves.Count - 1; i >= 0; i--)
        {
            doves[i].ManualUpdate();
        }
    }

    void MakeSomeExistingDovesFlyAway()
    {
        foreach (Dove dove in doves)
        {
            if (UnityEngine.Random.Range(0, 100) < chanceToFlyAwayAfterSomeTime)
            {
                dove.FlyAway();
            }
        }
    }

    public void CreateDove(Vector3 spawnPosition)
    {
        // Overrides the start point after the dove has picked its own random spawn; the landing
        // target stays the raycast hit.
        Dove dove = CreateDove();
        if (dove)
            dove.transform.position = spawnPosition;
    }

    [Button]
    Dove CreateDove()
    {
        BoxCollider collider = GetComponent<BoxCollider>();

        // Random x and z within the collider's half-size times the object's scale; for example, a
        // size of 10 with scale 2 gives -10..10.
        Vector3 random = new Vector3(UnityEngine.Random.Range(-collider.size.x / 2 * transform.localScale.x, collider.size.x / 2 * transform.localScale.x), 0, UnityEngine.Random.Range(-collider.size.z / 2 * transform.localScale.z, collider.size.z / 2 * transform.localScale.z));
        Vector3 position = Vector3.zero;
        // Casts 20 units downward against the floor mask; a miss returns null and creates no dove.
        if (Physics.Raycast(transform.position + random, transform.TransformDirection(Vector3.down), out RaycastHit hit, 20, floorLayerMask))
        {
            position = hit.point;
        } else
        {
            Debug.Log("No valid position for dove to land on");
            return null;
        }

        Dove dove = ObjectPool.createObject(Random.Range(0, 100) < 2 ? blackDovePrefab.name : dovePrefab.name, transform, Vector3.one).GetComponent<Dove>();
        dove.doveManager = this;
        dove.SpawnAndSetTargetPosition(position);
        doves.Add(dove);

        return dove;
    }

    public void DestroyAllDoves()
    {
        // Doves are only sent away here; each one is pooled and removed once it reaches its exit
        // point.
        foreach (Dove dove in doves)
        {
            dove.FlyAway();
        }
    }
}
