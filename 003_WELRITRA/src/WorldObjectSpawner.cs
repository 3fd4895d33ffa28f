/*
 * Spawns the scenery prefabs as children of this object. It slides the whole group toward negative
 * Z at 3 units per second while the rogue boat is moving. ResetToDefaultPosition returns the group
 * to where it was at Start.
 */
using Photon.Pun;
using UnityEngine;

public class WorldObjectSpawner : MonoBehaviour
{
    public GameObject[] prefabs;

    public float moveSpeed => 3;

    Vector3 originalPosition;
    void Start()
    {
        originalPosition = transform.position;

        for (int i = 0; i < prefabs.Length; i++)
        {
            Instantiate(prefabs[i], this.transform);
        }
    }

    void Update()
    {
        if (Boathouse.instance.rogueBoat.isBoatMoving)
        {
            // Moving the parent moves every spawned child with it.
            transform.position -= new Vector3(0, 0, moveSpeed * Time.deltaTime);
        }
    }

    public void ResetToDefaultPosition()
    {
        transform.position = originalPosition;
    }
}
