using UnityEngine;

public class Wolf : MonoBehaviour
{
    /// <summary>
    /// Agent is fetched but not yet used.
    /// </summary>
    UnityEngine.AI.NavMeshAgent agent;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GoToPutOutFire() {

    }
}
