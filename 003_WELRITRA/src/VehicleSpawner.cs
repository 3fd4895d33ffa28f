/*
 * Spawns a random prefab with a random material as a child of this object, then waits a random
 * time between minInterval and maxInterval before the next spawn. This repeats for as long as
 * canSpawn stays true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleSpawner : MonoBehaviour
{
    public GameObject[] prefabs;
    public Material[] materials;
    public float minInterval = 2;
    public float maxInterval = 4;
    public float scale = 0.35f;
    public bool canSpawn = true;

    private IEnumerator Start()
    {
        // canSpawn is checked only between waits, so clearing it ends the loop after the current
        // wait.
        while(canSpawn)
        {
            GameObject go = Instantiate(prefabs[Random.Range(0, prefabs.Length)], transform.position, transform.rotation, transform);
            go.GetComponent<MeshRenderer>().material = materials[Random.Range(0, materials.Length)];
            go.transform.localScale = new Vector3(scale, scale, scale);
            yield return new WaitForSeconds(Random.Range(minInterval, maxInterval));
        }
    }
}
