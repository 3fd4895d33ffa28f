/*
 * Measures how long the agent's current path request has been pending, in seconds. duration drops
 * back to 0 whenever no path is pending or there is no agent.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavTest : MonoBehaviour
{
    private NavMeshAgent agent;
    public float duration;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }
    void Update()
    {
        if (agent && agent.pathPending)
        {
            duration += Time.deltaTime;
        }
        else
        {
            duration = 0;
        }
    }
}
