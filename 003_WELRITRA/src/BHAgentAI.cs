/*
 * Drives a boathouse villager through a three-state loop each frame. Once a prop is assigned, the
 * character walks to it with its NavMeshAgent and switches to a working pose when within 0.8
 * units. It stays pinned to the prop's stand spot until the assignment is cleared, which puts it
 * back where it stood. Update is the only caller of the other methods, and the wanderer is allowed
 * to run only while the state is Idle.
 */
using UnityEngine;
using UnityEngine.AI;

public class BHAgentAI : MonoBehaviour
{
    public Character c;
    public Wanderer wanderer;
    public enum CharState
    {
        Idle,
        MovingToAssignedProp,
        WorkingAtAssignedProp,
    }
    public CharState state;

    public PlaceableObject currentDestination;
    public float remainingDistance;
    public bool isInteracting;

    private Vector3 previousPosition;

    /// <summary>
    /// Only one of the two AI components stays enabled: in the boathouse scene this one replaces
    /// the regular agent AI, and elsewhere it turns itself off.
    /// </summary>
    void Start()
    {
        if (Scenes.isBoathouseScene)
        {
            c.agentAi.enabled = false;
            c.bhAgentAi.enabled = true;
        }
        else
            c.bhAgentAi.enabled = false;
    }

    void Update()
    {
        // While a path is still being computed the distance reads as float.MaxValue, so a pending
        // path never looks like an arrival.
        if (c.agent.enabled)
            remainingDistance = c.agent.pathPending ? float.MaxValue : c.agent.remainingDistance;

        // Branch order matters: an Idle character is first sent walking, then arrival within 0.8
        // units starts the interaction once (guarded by isInteracting), and while working the pose
        // is re-applied every frame.
        if (c.assignedProp != null)
        {
            if (state == CharState.Idle)
            {
                state = CharState.MovingToAssignedProp;
                MoveToward(c.assignedProp);
            }
            else if (Toolbox.checkIfNearby(transform.position, c.assignedProp.transform.position, 0.8f) && !isInteracting)
                Interact(c.assignedProp);
            else if (state == CharState.WorkingAtAssignedProp)
            {
                c.transform.position = c.assignedProp.standHereSpot.position;
                c.transform.rotation = c.assignedProp.standHereSpot.rotation;
            }
        }
        else if (c.assignedProp == null && isInteracting)
            StopInteracting();
        else if (state != CharState.Idle)
        {
            state = CharState.Idle;
            currentDestination = null;
        }

        // verify wanderer
        wanderer.canWander = state == CharState.Idle;
    }

    void Interact(PlaceableObject po)
    {
        isInteracting = true;
        state = CharState.WorkingAtAssignedProp;
        // Saved so StopInteracting can return the character to where it stood before being snapped
        // onto the stand spot.
        previousPosition = c.transform.position;

        // turn off
        c.transform.position = po.standHereSpot.position;
        c.transform.rotation = po.standHereSpot.rotation;
        // Collider and agent stay off while the character is parked on the stand spot;
        // StopInteracting turns both back on.
        c.capsuleCollider.enabled = false;
        c.agent.enabled = false;

        // Any prop other than the three listed falls back to the same generic animation.
        if (po.propId == PropID.TurnipFarm)
            c.animator.Play("Villager@Gathering02");
        else if (po.propId == PropID.SeaweedFarm)
            c.animator.Play("SwimScubaStation");
        else if (po.propId == PropID.Cookhouse)
            c.animator.Play("Bartending");
        else
            c.animator.Play("Checking Dice");
    }

    private void StopInteracting()
    {
        c.animator.Play("Grounded");
        c.agent.enabled = true;
        c.transform.position = previousPosition;
        state = CharState.Idle;
        isInteracting = false;
        c.capsuleCollider.enabled = true;
    }

    void MoveToward(PlaceableObject currentDestination)
    {
        this.currentDestination = currentDestination;
        c.agent.SetDestination(currentDestination.transform.position);
    }
}
