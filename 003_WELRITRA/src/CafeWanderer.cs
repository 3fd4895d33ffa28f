/*
 * Moves a NavMeshAgent to a random reachable point near a source every wanderTimer seconds, with
 * each Wander call advancing the timer. Wander runs from Update when callWanderInUpdate is set;
 * otherwise another script calls it. When agent rotation is off, Update turns the object toward
 * its velocity itself.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class CafeWanderer : MonoBehaviour
{
    public float wanderRadius = 6;
    public float wanderTimer = 3;
    public float rotateSpeed = 5;
    public bool agentRotateInstantly = true;
    public bool canWander = true;
    [Tooltip("If true, 'wanderTimer' will randomly +- 10% duration in Awake. This prevents rabbits from wandering at the same time, preventing a fake hive-mind look.")]
    public bool randomizeWanderTimer = true;
    [Tooltip("False for NPCs as Wander() is called in CafeNPC, but true for animals that dont have external AI scripts")]
    public bool callWanderInUpdate;
    [Tooltip("Will random.NavSphere from this origin point for the next waypoint")]
    public Transform wanderSource;
    [Tooltip("e.g. isWalking. If blank, won't change animator")]
    public string animationString;
    float baseSpeed;
    [HideInInspector]
    public NavMeshAgent agent;
    Animator animator;
    Animator[] animators;
    float timer;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        // Set before the randomization, so the first Wander call picks a destination at once or
        // after a small extra wait.
        timer = wanderTimer;
        baseSpeed = agent.speed;
        // True here disables agent rotation and hands turning to the manual Lerp in Update.
        agent.updateRotation = !agentRotateInstantly;

        if (randomizeWanderTimer)
        {
            // wanderTimer by 10% up and down.
            wanderTimer += Random.Range(-wanderTimer * 0.1f, wanderTimer * 0.1f);
        }
    }

    void Start()
    {
    }


    void Update()
    {
        if (callWanderInUpdate)
        {
            Wander();
        }

        if (!agent.updateRotation)
        {
            if (agent.velocity.sqrMagnitude > Mathf.Epsilon)
            {
                Quaternion lookDirection = Quaternion.LookRotation(agent.velocity.normalized);
                // Zeroing x and z leaves only rotation about the vertical axis, and
                // Quaternion.Lerp normalizes the result.
                lookDirection.x = 0;
                lookDirection.z = 0;
                transform.rotation = Quaternion.Lerp(transform.rotation, lookDirection, Time.deltaTime * rotateSpeed);
            }
        }
    }

    public void Wander()
    {
        timer += Time.deltaTime;

        if (timer >= wanderTimer)
        {
            Vector3 newPos = RandomNavSphere(wanderSource == null ? transform.position : wanderSource.position, wanderRadius, -1);
            agent.SetDestination(newPos);
            timer = 0;
        }
    }

    public bool isMoving
    {
        get
        {
            return agent.remainingDistance >= 0.05f;
        }
    }

    public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        NavMeshHit navHit;
        // Area mask -1 allows every NavMesh area; the sample searches within dist of a random
        // point in the sphere.
        NavMesh.SamplePosition(Random.insideUnitSphere * dist + origin, out navHit, dist, layermask);
        return navHit.position;
    }
}
