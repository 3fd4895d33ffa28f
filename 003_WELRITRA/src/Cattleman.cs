/*
 * Drives one scripted character through a loop around a clothes line, a grill and a deck chair.
 * When idle it takes the first available errand in priority order: collect a dry shirt, collect
 * grilled food, or hang a wet shirt on an empty line. On arrival ReachedDestination rechecks the
 * building, since its contents may have changed on the way, then returns to idle, complains, or
 * after eating walks to the chair and sits for the chair's duration.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

[SelectionBase]
public class Cattleman : MonoBehaviour
{
    public BuildingScript clothesLine;
    public BuildingScript grill;
    public BuildingScript chair;

    NavMeshAgent agent;
    Animator animator;
    Speaker speaker;
    Character c;

    public enum CattlemanAIState
    {
        Idle, WalkingToClothesLineToTakeDryShirt, WalkingToClothesLineToInsertWetShirt, WalkingToGrill, WalkingToChair, Interacting
    }

    public CattlemanAIState state;

    void Start()
    {
        // The agent is searched in parents as well, and is handed to the Character so both drive
        // the same NavMeshAgent.
        agent = GetComponentInParent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        speaker = GetComponent<Speaker>();
        c = GetComponent<Character>();
        c.agent = agent;
    }

    void Reset()
    {
        // Runs when the component is added or reset in the editor, filling the references by exact
        // scene object names; a missing name makes Find return null and throws here.
        clothesLine = GameObject.Find("Clothes_Line").GetComponent<BuildingScript>();
        chair = GameObject.Find("Deck_Chair").GetComponent<BuildingScript>();
        grill = GameObject.Find("Grill").GetComponent<BuildingScript>();
        c = GetComponent<Character>();
    }

    void Update()
    {
        // Plays the walk animation at half blend whenever the agent moves faster than 0.01.
        animator.SetFloat("Forward", (agent.velocity.magnitude >= 0.01f) ? 0.5f : 0f);

        if (state == CattlemanAIState.Idle)
        {
            if (clothesLine.currResource > 0)
            {
                agent.SetDestination((clothesLine.depositHere[0].transform.position));
                state = CattlemanAIState.WalkingToClothesLineToTakeDryShirt;
            }
            else if (grill.currResource > 0)
            {
                agent.SetDestination((grill.depositHere[0].transform.position));
                state = CattlemanAIState.WalkingToGrill;
            }
            else if (clothesLine.currConsumables.Length > 0 && clothesLine.currConsumables[0] == 0)
            {
                agent.SetDestination((clothesLine.depositHere[0].transform.position));
                state = CattlemanAIState.WalkingToClothesLineToInsertWetShirt;
            }
        }
        // Waiting for pathPending to clear keeps a stale remaining distance from the previous trip
        // from counting as arrival right after a new destination is set.
        bool reachedDestination = agent.enabled && !agent.pathPending && agent.remainingDistance < 0.1f && agent.remainingDistance < float.MaxValue;
        if (state != CattlemanAIState.Idle && reachedDestination)
        {
            ReachedDestination();
        }
    }

    private void ReachedDestination()
    {
        if (state == CattlemanAIState.WalkingToClothesLineToTakeDryShirt)
        {
            if (clothesLine.currResource > 0)
            {
                clothesLine.TakeOutResources(0, clothesLine.currResource);
                state = CattlemanAIState.Idle;
            }
            else
            {
                speaker.speak(LoadDialogStrings.GetKey("cattleman_NoDryShirt"));
                state = CattlemanAIState.Idle;
                // no dry shirt!
            }
        }
        else if (state == CattlemanAIState.WalkingToClothesLineToInsertWetShirt)
        {
            if (clothesLine.currConsumables[0] == 0)
            {
                clothesLine.insertInputItem(0, 1);
                state = CattlemanAIState.Idle;
            }
            else
            {
                speaker.speak(LoadDialogStrings.GetKey("cattleman_ExtraWetShirt"));
                state = CattlemanAIState.Idle;
            }
        }
        else if (state == CattlemanAIState.WalkingToGrill)
        {
            if (grill.currResource > 0)
            {
                // we have something to eat!
                grill.TakeOutResources(0, grill.currResource);
                // Eating leads straight into the next trip instead of idling, so the chair is
                // visited only after food was taken.
                state = CattlemanAIState.WalkingToChair;
                agent.SetDestination((chair.depositHere[0].transform.position));
            }
            else
            {
                // no food!
                speaker.speak(LoadDialogStrings.GetKey("cattleman_MissingDrumstick"));
                state = CattlemanAIState.Idle;
            }
        }
        else if (state == CattlemanAIState.WalkingToChair)
        {
            // The state stays WalkingToChair here, so the check and the complaint repeat on each
            // frame the seat stays occupied.
            if (chair.standHere[0].isOccupied)
            {
                // don't sit here
                speaker.speak(LoadDialogStrings.GetKey("cattleman_GetOutOfMyChair"));
            }
            else
            {
                chair.InteractSimpleSingleplayer(c);
                // The coroutine ends the sit and returns to idle after the chair's duration; until
                // then the Interacting state keeps Update from picking another errand.
                StartCoroutine(StopInteractingAfterDurationCR(chair.data.duration));
                state = CattlemanAIState.Interacting;
            }
        }
    }

    private IEnumerator StopInteractingAfterDurationCR(float duration)
    {
        yield return new WaitForSeconds(duration);
        chair.StopInteractingSimpleSingleplayer(c);
        state = CattlemanAIState.Idle;
    }

    void OnDisable()
    {
        // Disabling mid-sit ends the interaction so the Character is not left interacting.
        if (c && c.isInteracting)
        {
            c.StopInteracting();
            state = CattlemanAIState.Idle;
        }
    }
}
