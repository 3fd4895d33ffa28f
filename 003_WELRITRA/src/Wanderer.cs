/*
 * Moves an idle NavMeshAgent around on its own and keeps its animation and facing in step. On the
 * master client or in single player, Wander counts up a timer. Every wanderTimer seconds it picks
 * a random NavMesh point within wanderRadius of wanderSource, fires onBeginWander and sends the
 * agent there. Every frame, Update compares the agent's remaining distance with its stopping
 * distance and drives a walking bool, or a "Forward" blend float, on every animator in the
 * hierarchy. When the agent's own rotation is off, Update turns the body toward the velocity.
 * Awake starts the timer near its end so the first wander happens almost at once. Awake can also
 * spread wanderTimer by ten percent so a group doesn't move in step.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Script for wandering NavMeshAgent.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class Wanderer : MonoBehaviourPun
{
    [Tooltip("Will random.NavSphere from this origin point for the next waypoint")]
    public Transform wanderSource;

    [Tooltip("e.g. isWalking. If blank, won't change animator")]
    public string animationString;

    // Animators in this unit's children.
    Animator[] animators;

    float timer;
    [HideInInspector]
    public float durationWandering; // How long this unit has been walking around without a destination in mind

    public float wanderRadius = 3f;
    public float wanderTimer = 3f;
    public float rotateSpeed = 5f;
    public bool agentRotateInstantly = true;
    public bool canWander = true;

    [Tooltip("If true, 'wanderTimer' will randomly +- 10% duration in Awake. This prevents rabbits from wandering at the same time, preventing a fake hive-mind look.")]
    public bool randomizeWanderTimer = true;

    public delegate void OnBeginWander();
    public OnBeginWander onBeginWander;

    public bool isMoving
    {
        get
        {
            // remainingDistance below 0.05 counts as standing still.
            return agent.remainingDistance >= 0.05f;
        }
    }

    public NavMeshAgent agent { get; private set; }

    /// <summary>
    /// The animator attached to this object
    /// </summary>
    public Animator animator { get; private set; }

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();

        // Find the animator attached to this object
        animator = GetComponent<Animator>();

        // Find all animators including children.
        animators = GetComponentsInChildren<Animator>();

        // The timer starts just under the unrandomized wanderTimer. With 3 randomized to 3.2, the
        // timer is 2.9 and the first wander comes after about 0.3 s.
        timer = wanderTimer - 0.1f; // -0.1f is to make it respond immediately the moment the homeland is done and spawned
        // agentRotateInstantly turns the agent's own rotation off, which hands facing to the Lerp
        // in Update.
        agent.updateRotation = !agentRotateInstantly;

        if (randomizeWanderTimer)
        {
            // With wanderTimer 3, the result lies between 2.7 and 3.3 seconds.
            wanderTimer += Random.Range(-wanderTimer * 0.1f, wanderTimer * 0.1f);
        }
    }

    void Start()
    {
        if (wanderSource == null)
        {
            wanderSource = transform;
        }
    }

    void Update()
    {
        // Example: stoppingDistance 0.5 gives 0.6. Anything at or below that counts as stopped for
        // the animation.
        float distToStop = agent.stoppingDistance + 0.1f; // add slight amount to make them stop. robots have decimal value issues

        // Current remaining dist
        float curRemainDist = 0;
        if(agent.enabled)
        {
            // A pending path counts as far away, so the walk animation starts at once. A disabled
            // agent reads 0 and shows idle.
            curRemainDist = agent.pathPending ? float.MaxValue : agent.remainingDistance;
        }

        // Set animation of the moble
        if (animationString != "")
        {
            foreach (Animator anim in animators)
            {
                if (animationString == "Forward")
                {
                    // "Forward" drives a blend tree with 0.5 for walking and 0 for standing. Any
                    // other name is set as a bool.
                    anim.SetFloat(animationString, curRemainDist > distToStop ? 0.5f : 0);// Blendtree for forward animation
                }
                else
                {
                    anim.SetBool(animationString, curRemainDist > distToStop);
                }
            }   
        }

        // Turn towards the movement direction when the agent doesn't rotate by itself
        if (!agent.updateRotation && agent.velocity.sqrMagnitude > 0.01f)
        {
            Quaternion newDir = Quaternion.LookRotation(agent.velocity.normalized);
            // With x and z zeroed, the target keeps only y and w, a turn about the vertical axis.
            // The body therefore never tilts toward its velocity. At rotateSpeed 5 and 60 fps,
            // each frame covers about 8% of the gap.
            newDir.x = newDir.z = 0;
            transform.rotation = Quaternion.Lerp(transform.rotation, newDir, Time.deltaTime * rotateSpeed);
        }

        // Only the master client or a single-player game picks wander targets.
        if (PhotonManager.IsMasterOrSinglePlayer && canWander && agent.enabled)
        {
            Wander();
        }
    }

    private Vector3 targetPos;

    // Works when stopped. Set random location nearby to wander to.
    public void Wander(CharState state = CharState.Idle)
    {
        // The timer grows on every call, so a non-Idle call leaves it past wanderTimer and the
        // next Idle call wanders immediately. durationWandering is never reset here.
        timer += Time.deltaTime;
        durationWandering += Time.deltaTime;

        if (timer >= wanderTimer)
        {
            if (state == CharState.Idle)
            {
                // Start wandering after X seconds
                targetPos = RandomNavSphere(wanderSource.position, wanderRadius, -1);
                onBeginWander?.Invoke();
                agent.SetDestination(targetPos);

                // The timer is reset only after a target is chosen, so the interval runs from one
                // wander start to the next.
                timer = 0;
            }
        }
    }

    public void SetTargetPos(Vector3 targetPos)
    {
        this.targetPos = targetPos;
    }

    // Used for wandering: Gets random position on navmesh withing a radius. Only returns the position, but
    // does not set agent.destination to the position, so you can manually tell the agent to set its destination.
    public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        NavMeshHit navHit;
        Vector3 randomDirection = Random.insideUnitSphere * dist + origin;
        NavMesh.SamplePosition(randomDirection, out navHit, dist, layermask);
        return navHit.position;
    }

    [ContextMenu("Assign itself as wanderer source obj")]
    void AssignWanderSourceAsItself()
    {
        wanderSource = this.transform;
    }

}
