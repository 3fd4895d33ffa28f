using UnityEngine;

/// <summary>
/// Creates the prefab here once, when the player first enters the trigger or when asked to.
/// </summary>
public class OnTriggerEnterInstantiateObject : MonoBehaviour
{
    public GameObject prefab;
    GameObject instantiated;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            InstantiateObj();
        }
    }

    public void InstantiateObj()
    {
        if (instantiated != null || prefab == null)
        {
            return;
        }
        instantiated = Instantiate(prefab, transform.position, transform.rotation);
    }
}
