/*
 * Places an island encounter ahead of the boat so it scrolls into view as the leg ends, then snaps
 * it beside the boat and sets up its NPCs when the encounter starts. SetPositionAsNextDestination
 * has to come first: it sets the flag that lets AlignPositionToBoat run the one-time setup, and it
 * disables the nav agents that AlignPositionToBoat turns back on.
 */
using UnityEngine;
using UnityEngine.AI;

public class RogueIsland : MonoBehaviour
{
    public TouristNPC[] touristNpcs;
    public GameObject[] objsToActivate;
    public OnClickedNPC[] npcsToReset;
    public NavMeshAgent[] agents;
    
    bool alignRogueIslandPositionWhenEncounterStarts;
    
    /// <summary>
    /// Editor helper; only npcsToReset includes inactive children.
    /// </summary>
    private void Reset()
    {
        touristNpcs = GetComponentsInChildren<TouristNPC>();
        agents = GetComponentsInChildren<NavMeshAgent>();
        npcsToReset = GetComponentsInChildren<OnClickedNPC>(true);
    }

    void Awake()
    {
        
    }

    public void SetPositionAsNextDestination()
    {
        // The remaining leg divided by the boat's speed gives seconds to arrival, and times the
        // spawner's world speed gives the z offset: 1 unit left at 0.1 per second is 10 s, and a
        // spawner speed of 2 puts the island 20 units ahead.
        float distanceToTravel = Boathouse.instance.rogueBoat.totalDistanceToNextEncounter - Boathouse.instance.rogueBoat.currentPathDistanceTravelled;
        float movingSpeed = Boathouse.instance.rogueBoat.worldObjectSpawner.moveSpeed;
        transform.position = 
            new Vector3(
                transform.position.x,
                transform.position.y,
                (Boathouse.instance.visualBoatEntity.position.z + (distanceToTravel / Boathouse.instance.rogueBoat.moveSpeed) * movingSpeed)
                );
        
        alignRogueIslandPositionWhenEncounterStarts = true;
        
        foreach (NavMeshAgent agent in agents)
        {
            agent.enabled = false;
        }
        
        gameObject.SetActive(true);
    }
    public void AlignPositionToBoat()
    {
        // The flag makes the NPC and object setup run once per placement, even if this is called
        // again.
        if (alignRogueIslandPositionWhenEncounterStarts)
        {
            transform.position = new Vector3(
                transform.position.x,
                transform.position.y,
                Boathouse.instance.visualBoatEntity.position.z
            );
            alignRogueIslandPositionWhenEncounterStarts = false;
            foreach (TouristNPC touristNpc in touristNpcs)
            {
                touristNpc.gameObject.SetActive(true);
                touristNpc.InitializeAppearanceAndItemQuest();
            }
            foreach (GameObject o in objsToActivate)
            {
                o.gameObject.SetActive(true);
            }
            foreach (OnClickedNPC onClickedNPC in npcsToReset)
            {
                onClickedNPC.ResetNextDialogToDefault();
            }
        }
        
        foreach (NavMeshAgent agent in agents)
        {
            agent.enabled = true;
        }
    }
}
