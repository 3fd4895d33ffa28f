using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using NaughtyAttributes;

/// <summary>
/// CafeNPC is the customer. They are equipped with a food mesh, and if they successfully find a place to eat at, their food will disappear after a few seconds.
/// </summary>
[SelectionBase]
public class CafeNPC : MonoBehaviour
{
    #region Components
    [Header("Components")]
    public NavMeshAgent agent;
    public Animator animator;
    public CafeWanderer wanderer;
    #endregion

    #region Interaction
    [Tooltip("Minimum duration in seconds between NPC interactions.")]
    public float interactCooldown = 10;
    public float interactDuration = 1; // Used to indicate how long NPC interacts with the object. Can be for repairing, but in cafe game, its just for sitting. 
    [Header("Interaction")]
    public GameObject[] foodObjs;
    float timeLastInteracted;
    public MeshFilter customFoodMesh;
    #endregion

    #region UI Chat Bubble
    [Header("UI Chat Bubble")]
    public Image bubble, foodIcon;
    public Sprite[] foodSprites;
    public Sprite benchIcon;
    #endregion

    #region debug
    [ReadOnly]
    public CafeNPCState state;
    [ReadOnly]
    public PlaceableObject propToGoTo;
    [ReadOnly]
    public bool isHoldingFood;
    [ReadOnly]
    public int debugState;
    #endregion

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // remainingDistance can be infinity before a path exists, so the upper bound rules that
        // out.
        bool destinationReached = agent.enabled && !agent.pathPending && agent.remainingDistance < 0.1f && agent.remainingDistance < float.MaxValue;

        // This branch and the later Idle branch share the same condition, so the sit/dance branch
        // runs only when no food maker with available food is found.
        if (state == CafeNPCState.Idle && Time.time - timeLastInteracted > interactCooldown && FindNearestProp(FurnitureInteractionType.Food, true) != null) //try to find the nearest food maker with food
        {
            propToGoTo = FindNearestProp(FurnitureInteractionType.Food, true);
            debugState = 0;

            if (propToGoTo != null)
            {
                // Reserves one food item, which the maker releases in OnNpcReachedWaitingSpot.
                propToGoTo.foodMaker.npcsComnigToTakeFood++;
                state = CafeNPCState.GoingToTakeFood;
                bubble.gameObject.SetActive(true);
                agent.SetDestination(propToGoTo.standHereSpot.position);
                debugState = 1;
            }
        }
        else if (state == CafeNPCState.GoingToTakeFood && destinationReached)//reached the food
        {
            propToGoTo.foodMaker.OnNpcReachedWaitingSpot();
            bubble.gameObject.SetActive(false);
            isHoldingFood = true;
            customFoodMesh.mesh = propToGoTo.foodMaker.foodMesh;
            customFoodMesh.gameObject.SetActive(true);
            state = CafeNPCState.FindingTableToEatAt;
            debugState = 2;
        }
        else if (state == CafeNPCState.FindingTableToEatAt)
        {
            propToGoTo = FindNearestProp(FurnitureInteractionType.Sit, false);
            if (propToGoTo != null)
            {
                state = CafeNPCState.GoingToProp;
                // Every increment here is matched by the decrement in InteractCR after the
                // interaction ends.
                propToGoTo.peopleComingToOrUsingThisProp++;
                agent.SetDestination(propToGoTo.standHereSpot.transform.position);
                bubble.gameObject.SetActive(false);
                debugState = 3;
            }
            else
            {
                bubble.gameObject.SetActive(true);
                foodIcon.sprite = benchIcon;

                // Wander around so npc doesn't just stand still in place
                wanderer.Wander();
                debugState = 4;
            }
        }
        else if (state == CafeNPCState.Idle && Time.time - timeLastInteracted > interactCooldown) //wander around, look for bench to sit, or dance area
        {
            if (UnityEngine.Random.Range(0, 2) == 0) //look for bench to sit ONLY when 50% here
            {
                propToGoTo = FindNearestProp(FurnitureInteractionType.Sit, false);
            }
            else//look for dance area other wise for now for testing purpose
            {
                propToGoTo = FindNearestProp(FurnitureInteractionType.Dance, false);
            }

            if (propToGoTo != null)
            {
                state = CafeNPCState.GoingToProp;
                propToGoTo.peopleComingToOrUsingThisProp++;
                agent.SetDestination(propToGoTo.standHereSpot.transform.position);
            }
            else
            {
                // No props found? Well, reset the interact cooldown so that game don't scan for props all the time.
                timeLastInteracted = Time.time;
            }

            debugState = 5;
        }
        else if (state == CafeNPCState.GoingToProp && destinationReached) //reached bench or dance area
        {
            print("Reached:" + propToGoTo.name + ", will: " + propToGoTo.interacionType);
            state = CafeNPCState.InteractingWithProp;

            // Set the animation to look like a seated person or dancing person. Currently furnitures only can be one type.
            if (propToGoTo.interacionType == FurnitureInteractionType.Sit)
            {
                // Transtion from default idle animation to seating animation
                animator.Play("Stand To Sit");
            }
            else if (propToGoTo.interacionType == FurnitureInteractionType.Dance)
            {
                // Transtion from default idle animation to dancing animation
                animator.Play("Dancing");
            }
            else
            {
                // can only happen for food maker probably, so we just stand (dunno why they stand, but just do it)
                animator.Play("Stand To Sit");
            }

            // Interact with the prop
            StartCoroutine(InteractCR(propToGoTo));
        }
        else if (state == CafeNPCState.Idle)
        {
            // Wander randomly to push up the gameplay of cafe owner
            wanderer.Wander();
        }


        // Debug - update UI bubble ref
        if (bubble.gameObject.activeSelf && state == CafeNPCState.GoingToTakeFood)
        {
            // Shows the first stocked slot from the café stock, not from the food maker being
            // visited.
            foodIcon.sprite = foodSprites[CafeManager.instance.firstAvailableFoodIndex];
        }

        animator.SetFloat("Forward", agent.enabled && agent.remainingDistance > 0.1f ? 0.5f : 0); //If agent is still not that close, move by running
    }

    /// <summary>
    /// Use the prop for a while, then go back to idle and finish the food.
    /// </summary>
    IEnumerator InteractCR(PlaceableObject propToInteractWith)
    {
        // The NPC is snapped onto the stand spot because the agent is off and will not move it.
        propToInteractWith.characters.Add(this);

        // StandHereSpot positions and rotations are all matching, we want NPC to FACE the food maker (towards the inside)
        transform.position = propToInteractWith.standHereSpot.position;
        transform.rotation = propToInteractWith.standHereSpot.rotation;

        // Turn off the nav mesh, as its not using the nav mesh while its sitting
        agent.enabled = false;

        yield return new WaitForSeconds(interactDuration);

        propToInteractWith.characters.Remove(this);
        // Uses the field rather than the parameter; it still refers to the same prop unless
        // propToGoTo changed during the wait.
        propToGoTo.peopleComingToOrUsingThisProp--;

        agent.enabled = true;
        state = CafeNPCState.Idle;

        #region reset anim
        animator.Play("Grounded");
        #endregion

        #region eat food
        isHoldingFood = false;
        customFoodMesh.gameObject.SetActive(false);
        // Turn off all food objs
        foreach (var foodObj in foodObjs)
        {
            foodObj.SetActive(false);
        }
        #endregion

        #region reset cooldown
        // Starts the cooldown only after the interaction finishes.
        timeLastInteracted = Time.time;
        #endregion
    }

    /// <summary>
    /// Find nearest prop with the same interaction type
    /// </summary>
    PlaceableObject FindNearestProp(FurnitureInteractionType furnitureInteractionType, bool requiresAnAvailableFood = false)
    {
        return PlaceObjects.instance.FindNearestProp(transform.position, furnitureInteractionType, interactionRange: float.MaxValue, requiresAnAvailableFood);
    }
}
