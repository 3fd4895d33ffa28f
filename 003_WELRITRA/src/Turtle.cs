/*
 * Drives a pet turtle. Whenever its wanderer begins a wander, it heads for the player if the
 * player is on land. It toggles the isMoving animation from the agent's remaining distance.
 * Without a wanderer, Update runs UpdateAdventure instead.
 */
using UnityEngine;

public partial class Turtle : MonoBehaviour
{
    public Wanderer wanderer;
    public UnityEngine.AI.NavMeshAgent agent;
    public float dogRunSpeed = 4;
    public Animator animator;
    bool hasReachedDestination;
    
    void Start()
    {
        // The adventure's turtle has no wanderer: it fights instead of following the player.
        if (wanderer == null) return;
        wanderer.onBeginWander += TryToGoTowardPlayer;
    }

    // Update is called once per frame
    void Update()
    {
        if (wanderer == null) { UpdateAdventure(); return; }
        // The 0.1 buffer lets the turtle count as arrived slightly outside the stopping distance.
        float stoppingDistancePlusBuffer = wanderer.agent.stoppingDistance + 0.1f;
        float remainingDistance = 0;
        
        if (wanderer.agent.enabled)
        {
            // A pending path counts as far away, so isMoving stays on until the path is computed.
            // A disabled agent counts as distance 0, which means arrived.
            remainingDistance = wanderer.agent.pathPending
                ? float.MaxValue
                : wanderer.agent.remainingDistance;
        }
        
        wanderer.animator.SetBool("isMoving", remainingDistance > stoppingDistancePlusBuffer);

        // The flag is set once per trip and cleared by TryToGoTowardPlayer.
        if (remainingDistance <= stoppingDistancePlusBuffer && !hasReachedDestination)
        {
            wanderer.animator.SetBool("isMoving", false);
            hasReachedDestination = true;
        }
    }


    void TryToGoTowardPlayer() {
        if (Toolbox.instance.player.character.isOnLand)
        {
            wanderer.SetTargetPos(Toolbox.instance.player.transform.position);
            animator.SetBool("isMoving", true);
            hasReachedDestination = false;
        }
    }
}
