using UnityEngine;

/// <summary>
/// While active, drops a copy of the prefab at a random point around this object every interval.
/// </summary>
public class SpawnObjects : MonoBehaviour
{
    public GameObject prefab;
    public float interval = 0.5f;
    public float radius = 10f;
    public float lifetime = 5f;
    float elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < interval || prefab == null)
        {
            return;
        }
        elapsed = 0;
        Vector3 offset = new Vector3(Random.Range(-radius, radius), 0, Random.Range(-radius, radius));
        GameObject spawned = Instantiate(prefab, transform.position + offset, Quaternion.identity);
        Destroy(spawned, lifetime);
    }
}
