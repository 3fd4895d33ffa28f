/*
 * Sends the attached NavMeshAgent toward target on start, every frame or on an inspector button.
 * It also mirrors the agent's remaining distance and pending state into read-only fields for
 * viewing.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.AI;

public class NavAgentGoToTarget : MonoBehaviour
{
    public Transform target;
    public bool goToTargetOnStart;

    public bool goToTargetInUpdate;
    private NavMeshAgent agent;

    [ReadOnly]
    public float remainingDist;
    [ReadOnly]
    public bool isPathPending;
    
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        if (goToTargetOnStart)
            GoToTarget();
    }

    void Update()
    {
        // Refreshed each frame before any new destination is set in this frame.
        remainingDist = agent.remainingDistance;
        isPathPending = agent.pathPending;
        if (goToTargetInUpdate)
            GoToTarget();
    }

    [Button]
    void GoToTarget()
    {
        agent.SetDestination(target.position);
    }
}
