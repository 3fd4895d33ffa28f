/*
 * Flies one dove from a random point above its target down to a landing spot, and later out to
 * another random point, where its manager pools it. It has no Update of its own: the manager calls
 * ManualUpdate each frame, which moves the dove at a fixed speed and scares it off when the player
 * comes near. A dove tied to a building listens for that building moving or being deleted, then
 * flies away and frees the building's dove slot.
 */
using UnityEngine;
using NaughtyAttributes;
using Photon.Pun;

[SelectionBase]
public class Dove : MonoBehaviour
{
    public enum DoveState { FlyingToBuilding, FlyingAwayFromBuilding }

    public DoveState state;
    public BuildingScript targetBuilding;
    public Vector3 targetPosition;

    public FaceTowardsYAxis faceTowards;

    public Animator[] animators;

    [HideInInspector]
    public DoveManagerBase doveManager;

    Vector3 currentDestination;

    Transform player;


    /// <summary>
    /// Editor callback that fills the animator and facing references when the component is added or
    /// reset.
    /// </summary>
    void Reset()
    {
        animators = GetComponentsInChildren<Animator>();
        faceTowards = GetComponent<FaceTowardsYAxis>();
    }

    void Awake()
    {
        // Cached once; it stays null when no local player exists at wake time.
        if (LocalPlayer.instance != null)
            player = LocalPlayer.instance.transform;
    }

    public void SpawnAndSetTargetBuilding(BuildingScript targetBuilding)
    {
        this.targetBuilding = targetBuilding;
        SpawnAndSetTargetPosition(targetBuilding.doveLandingPosition);
        // Claiming the building's slot stops the managers from picking this building for another
        // dove.
        targetBuilding.dove = this;
        targetBuilding.onMove += FlyAway;
        targetBuilding.onDelete += FlyAway;
    }

    public void SpawnAndSetTargetPosition(Vector3 targetPosition)
    {
        this.targetPosition = targetPosition;
        currentDestination = targetPosition;

        faceTowards.SetTargetPositionToLookAt(targetPosition);
        faceTowards.enabled = true;

        // Starts from a random point above the target, so every dove descends onto its spot.
        transform.position = GetSpawnOrExitPosition();

        foreach (Animator animator in animators)
        {
            animator.Play("ParrotFly");
        }
        state = DoveState.FlyingToBuilding;
    }

    float spawnDistanceAway = 8;

    Vector3 GetSpawnOrExitPosition()
    {
        // Offsets x and z by up to 8 either way and y by exactly 8: a target at (0,0,0) spawns
        // somewhere in (-8..8, 8, -8..8).
        return new Vector3(targetPosition.x + UnityEngine.Random.Range(-spawnDistanceAway, spawnDistanceAway), targetPosition.y + spawnDistanceAway, targetPosition.z + UnityEngine.Random.Range(-spawnDistanceAway, spawnDistanceAway));
    }

    public void FlyAway()
    {
        faceTowards.enabled = true;
        state = DoveState.FlyingAwayFromBuilding;
        currentDestination = GetSpawnOrExitPosition();
        faceTowards.SetTargetPositionToLookAt(currentDestination);
        foreach (Animator animator in animators)
        {
            animator.Play("ParrotFly");
        }

        // Unsubscribing and clearing the slot lets the building take a new dove.
        if (targetBuilding != null)
        {
            targetBuilding.onMove -= FlyAway;
            targetBuilding.onDelete -= FlyAway;
            targetBuilding.dove = null;
        }
    }

    float moveSpeed = 4;

    float nearDist = 1;
    public void ManualUpdate()
    {
        // Scare checks are skipped outside the game scene and once the dove is already leaving, so
        // FlyAway isn't run again each frame.
        if (Scenes.isGameScene && state != DoveState.FlyingAwayFromBuilding)
        {
            if (Toolbox.checkIfNearby(player.position, transform.position, nearDist))
                FlyAway();

            foreach (BuildingScript building in BuildingManager.instance.buildings)
            {
                // Any scarecrow whose range contains the player also sends the dove away.
                if (building.data.buildingType == BuildingType.Scarecrow && Toolbox.checkIfNearby(player.position, building.position, building.range))
                    FlyAway();
            }
        }
        
        // Within 0.05 units counts as arrived; otherwise the dove moves at 4 units per second.
        if (Toolbox.checkIfNearby(transform.position, currentDestination, 0.05f))
        {
            ReachedDestination();
        } else
        {
            transform.position = Vector3.MoveTowards(transform.position, currentDestination, moveSpeed * Time.deltaTime);
        }
    }

    void ReachedDestination()
    {
        if (state == DoveState.FlyingToBuilding)
        {
            foreach (Animator animator in animators)
            {
                animator.Play("Idle_A");
            }
        }
        else if (state == DoveState.FlyingAwayFromBuilding)
        {
            // A leaving dove that reaches its exit point is pooled and removed from the manager's
            // list.
            doveManager.RemoveDove(this);
        }
        faceTowards.enabled = false;
    }
}
