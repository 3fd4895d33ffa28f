/*
 * Moves a character through a two-step delivery job: walk to a source building and take items,
 * then walk to the destination and insert them as inputs, fuel or storage. assignJob chooses the
 * first building from the job status, starts the walk, and raises the "coming to take" and "coming
 * to deposit" counters and name lists on both buildings. unassignJob lowers the same counters,
 * removes the job from the job manager's ongoing list and idles movement, so every assign needs
 * exactly one matching unassign. DoJob checks whether the character has arrived and, if so,
 * performs the step for the current status. Building changes go through PunRPC methods that
 * address buildings by index, called directly offline and sent to all clients online.
 */
using Photon.Pun;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles a person's job (carrying resources that's required for a job to progress)
/// </summary>
public class DoJobs : MonoBehaviourPun
{
    /// <summary>
    /// Some buildings like Igloo doesn't allow Penguin Person to go to work
    /// </summary>
    [Tooltip("Whether this character can work at assigned workplaces (e.g. false for penguin to prevent it going to work at Igloo)")]
    public bool canWorkAtAssignedBuildings = true;

    /// <summary>
    /// False if this person cannot carry items to buildings
    /// </summary>
    [Tooltip("Whether this character can carry items to buildings")]
    public bool canCarryItems = true;

    /// <summary>
    /// Sibling components cached in Awake; agentAi may be absent, which DoJob checks before using
    /// it.
    /// </summary>
    private MovementAI movementAi;
    private AgentAI agentAi;
    private Character character;

    // Automatically updated
    [Header("Auto Assigned")]
    public bool hasJob;
    /// <summary>
    /// Set and cleared together with hasJob by assignJob and unassignJob, so job is null whenever
    /// hasJob is false.
    /// </summary>
    public Job job;

    void Awake()
    {
        character = GetComponent<Character>();
        movementAi = GetComponent<MovementAI>();
        agentAi = GetComponent<AgentAI>();
        job = null;
    }

    /// <summary>
    /// Switches the carried-item visual to the job's item and heads for the destination. The result
    /// of MoveToBuilding is not checked here.
    /// </summary>
    public void goToJobDestination()
    {
        character.carryItem.CarryItemType(job.itemType);
        movementAi.MoveToBuilding(job.destination);
        movementAi.currentDestination = job.destination;
    }

    /// <summary>
    /// The job parameter hides the field of the same name. Everything inside this method reads the
    /// parameter, while unassignJob and goToJobDestination act on the field.
    /// </summary>
    public void DoJob(Job job)
    {
        // Check if this person is nearby to the current destination
        bool isNearby = false;
        if (movementAi.agent != null)
        {
            // A path still being computed is treated as infinitely far away, so a freshly set
            // destination is never taken for an arrival.
            float remainingDist = movementAi.agent.pathPending ? float.MaxValue : movementAi.agent.remainingDistance;
            // A character using a teleporter never counts as nearby. Otherwise it is enough to be
            // within interactionRange or to pass AgentAI's own destination check.
            isNearby = !character.isUsingTeleporter && (remainingDist <= movementAi.interactionRange || (agentAi != null && agentAi.CheckIfNearbyCurrentDestinationPosition()));
        }
        else
        {
            // Characters without a NavMeshAgent fall back to the building manager's distance test
            // against currentDestination.
            isNearby = Toolbox.instance.buildingManager.CheckIfNearbyBuilding(transform.position, movementAi.currentDestination, movementAi.interactionRange, false);
        }

        if (isNearby)
        {
            // If status is 0, go and take something from the source
            if (job.status == JobStatus.gettingItem)
            {
                if (job.source == null)
                {
                    Debug.LogError("job.source null. Was it destroyed?" + job.itemType);
                    unassignJob();
                    return;
                }

                int itemIndex = job.resourceIndexToPickup;

                // Sanity check in case the building/facility tasks@ hasn't been updated.
                // This shouldn't happen, but if it does, discard and unassign this job.
                if (job.source.currResources.Length <= itemIndex)
                {
                    Debug.LogWarning($"{job.source.currResources.Length}/{itemIndex}:Delivering {job.itemType} from {job.source.name}->{job.destination.name}\nJob Discarded!");
                    unassignJob();
                    return;
                }

                if (job.source.currResources[itemIndex] >= 1) // Check if there's at least 1 resource in the source
                {
                    // Get carry amount from character
                    int carryAmount = 1;

                    // Character traits that increase items carried
                    carryAmount += character.GetTraitLevel(TraitType.mule); // Donkeys carry +1 item
                    carryAmount += character.GetTraitLevel(TraitType.bearBuilder); // Bears carry +1 item

                    // Sandbox things
                    carryAmount += BuffManager.instance.additionalItemsCarried;
                    carryAmount += Game.current.sandboxData.settlerCarryBonus;

                    // Multiply
                    carryAmount *= ItemData.GetCarryAmount(job.itemType);

                    // No more than what's available
                    carryAmount = Mathf.Min(carryAmount, job.source.currResources[itemIndex]);

                    // Take item
                    if (PhotonNetwork.OfflineMode)
                    {
                        // Offline, the RPC body runs locally. Online it goes to RpcTarget.All, so
                        // the sender runs it too, and every client takes the same amount from its
                        // own copy of the building.
                        reachedSourceRpc(job.source.index, itemIndex, carryAmount, job.source.data.isDeck);
                    }
                    else
                    {
                        photonView.RPC(nameof(reachedSourceRpc), RpcTarget.All,
                                    job.source.index, itemIndex, carryAmount, job.source.data.isDeck);
                    }

                    // Move onto the next job step
                    job.status = JobStatus.deliveringItem;
                    job.itemsCarried += carryAmount;
                    job.source.peopleComingToTake[itemIndex]--;
                    job.source.peopleNamesComingToTake[itemIndex].Remove(character);

                    goToJobDestination();
                }
                else
                {
                    // Source ran out of stock (e.g. another person took the item while this person is walking there)
                    if (job.source)
                    {
                        Debug.LogWarning($"{job.source.name} had no {job.itemType}@[{job.resourceIndexToPickup}]\n{character.charName}");
                    }
                    else
                    {
                        Debug.LogWarning("Facility destroyed? " + character.charName + " was going to take " +
                            job.itemType);
                    }

                    // End this job
                    unassignJob();
                }
            }
            // If status is 1, deliver stuff to the job destination
            else if (job.status == JobStatus.deliveringItem)
            {
                // Without a destination, the carried item is cleared and the job dropped.
                if (job.destination == null)
                {
                    Debug.LogError("job.destination null.");
                    character.carryItem.CarryItemType(ItemType.NIL);
                    unassignJob();
                    return;
                }

                // Put resources into storage building
                if (job.destination.data.useInventoryForStorage)
                {
                    job.destination.inventory.AddItem(job.itemType, job.itemsCarried, true);
                    character.carryItem.CarryItemType(ItemType.NIL);
                    unassignJob();
                    return;
                }
                else if (job.isFuel)
                {
                    // Destination wants fuel.
                    if (PhotonNetwork.OfflineMode)
                    {
                        reachedDestinationAskingForFuelRpc(job.destination.index, job.itemsCarried);
                    }
                    else
                    {
                        photonView.RPC(nameof(reachedDestinationAskingForFuelRpc), RpcTarget.All,
                                       job.destination.index, job.itemsCarried);

                    }

                }
                else
                {
                    // Try to add resources to destination.
                    int itemIdx = job.GetInputSlotIndexToInsertInto();

                    // Add resource to destination (e.g. tree -> chair workshop)
                    if (PhotonNetwork.OfflineMode)
                    {
                        reachedDestinationRpc(job.destination.index, itemIdx, job.itemsCarried);
                    }
                    else
                    {
                        photonView.RPC(nameof(reachedDestinationRpc), RpcTarget.All, job.destination.index, itemIdx, job.itemsCarried);
                    }
                }

                // Reached after both the fuel path and the input-slot path, so both end with empty
                // hands and an unassigned job.
                character.carryItem.CarryItemType(ItemType.NIL);

                // Completed job, so remove from jobs list.
                unassignJob();
            }
        }
    }

    // Unit has reached the source, and is deducting the physical object on field, adding the number of items carried to the job, 
    // and marks the # of items to take to building as -1

    [PunRPC]
    void reachedSourceRpc(int buildingIndex, int outputIndex, int amountToTake, bool isDeck)
    {
        // The isDeck flag picks the list the index refers to, so deck buildings and normal
        // buildings can share index values.
        BuildingScript bs = null;
        if (isDeck)
        {
            bs = Toolbox.instance.buildingManager.decks[buildingIndex].buildingScript;
        }
        else
        {
            bs = Toolbox.instance.buildingManager.buildings[buildingIndex];
        }
        
        bs.TakeOutResourcesRpc(outputIndex, amountToTake);
    }

    // Unit has reached the destination, deduct the item being carried, and add the number of carried items to the storage of
    // the destination
    [PunRPC]
    void reachedDestinationRpc(int buildingIndex, int inputIndex, int amountToInsert)
    {
        BuildingScript bs = Toolbox.instance.buildingManager.buildings[buildingIndex];

        // An input index beyond currConsumables is logged and the insert skipped, so a mismatched
        // slot never throws inside the RPC.
        if (bs.currConsumables.Length > inputIndex)
        {
            bs.insertInputItem(inputIndex, amountToInsert);
        }
        else
        {
            Debug.LogError($"buildings[{buildingIndex}].currConsumables.Length=" + bs.currConsumables.Length + $", setting consumables[{inputIndex}] in {bs.data.displayName}");
        }
    }

    [PunRPC]
    void reachedDestinationAskingForFuelRpc(int buildingIndex, int amountOfFuelToInsert)
    {
        // Fuel deliveries always resolve the index in the buildings list, never in decks.
        BuildingScript bs = Toolbox.instance.buildingManager.buildings[buildingIndex];
        bs.InsertFuelRpc(amountOfFuelToInsert);
    }

    #region Assign and Unassign Job
	/// <summary>
	/// Assigns a job to this person.
	/// </summary>
	/// <param name="_job">The job to assign.</param>
	/// <returns>True if job is successfully assigned.</returns>
	public bool assignJob(Job _job)
    {
        // An existing job is only logged; assignment continues.
        if (hasJob) Debug.LogError(name + " already has a job!");

        // If status is 0, the building is the source. If 1, the building is the destination
        BuildingScript bs = null;
        // The status decides the first stop. A job already in deliveringItem walks straight to the
        // destination.
        if (_job.status == JobStatus.gettingItem)
        {
            bs = _job.source;
        }
        else
        {
            bs = _job.destination;
        }

        // First, check if we can get there
        if (!movementAi.MoveToBuilding(bs))
        {
            if (Application.isEditor && Main.instance.gameData.allowLogs)
            {
                Debug.LogWarning("Failed to assign job to " + transform.name + "\nDestination: " + bs.name);
            }

            return false;
        }
            
        // Begin the job
        hasJob = true;
        job = _job;

        movementAi.currentDestination = bs;

        // Show person icon in UI: Person will come to take item from this resource
        for (int i = 0; i < job.source.resourcesProduced.Length; i++)
        {
            if (job.source.resourcesProduced[i] == job.itemType && i == job.resourceIndexToPickup)
            {
                job.source.peopleComingToTake[i]++;
                job.source.peopleNamesComingToTake[i].Add(character);
                break;
            }
        }

        // Show person icon in UI: Person will come to bring resources
        if (job.isFuel)
        {
            job.destination.peopleComingToDepositFuel++;
            job.destination.peopleNamesComingToDepositFuel.Add(character);
        }
        else
        {
            int i = 0;
            foreach (ItemType it in job.destination.resourcesConsumed)
            {
                if (it == job.itemType)
                {
                    job.destination.peopleComingToDeposit[i]++;
                    job.destination.peopleNamesComingToDeposit[i].Add(character);
                }
                i++;
            }
        }

        return true;
    }

    /// <summary>
    /// Unassigns the current job.
    /// </summary>
    /// <returns>True if unassigned properly, false if not (e.g. didn't have a job, etc).</returns>
    public bool unassignJob()
    {
        if (hasJob)
        {
            // Removing the job from ongoingJobs happens whether the job finished or failed.
            Toolbox.instance.jobManager.ongoingJobs.Remove(job);

            // Take counters are only undone while the item hasn't been picked up yet, since DoJob
            // lowers them at pickup.
            if (job.status == JobStatus.gettingItem)
            {
                int i = 0;
                foreach (ItemType it in job.source.resourcesProduced)
                {
                    if (it == job.itemType && i == job.resourceIndexToPickup)
                    {
                        if (job.source.peopleComingToTake.Length <= i)
                        {
                            Debug.LogError(job.source.name + "(" + it + "):" + i + "/" + job.source.peopleComingToTake.Length);
                        }
                        else
                        {
                            job.source.peopleComingToTake[i]--;
                            job.source.peopleNamesComingToTake[i].Remove(character);
                            break; // Only need it in the matching iteration, as job.resourceIndexToPickup determines which index should have the +1
                        }
                    }
                    i++;
                }
            }

            // Mirrors the deposit increments in assignJob, using the same every-matching-slot
            // rule.
            if (job.isFuel)
            {
                job.destination.peopleComingToDepositFuel--;
                job.destination.peopleNamesComingToDepositFuel.Remove(character);
            }
            else
            {
                int i = 0;
                foreach (ItemType it in job.destination.resourcesConsumed)
                {
                    if (it == job.itemType)
                    {
                        job.destination.peopleComingToDeposit[i]--;
                        job.destination.peopleNamesComingToDeposit[i].Remove(character);
                    }
                    i++;
                }
            }

            // Destination and job are cleared before SetIdle so idling doesn't see a stale target.
            movementAi.currentDestination = null;
            job = null;
            hasJob = false;

            movementAi.SetIdle();

            // Carry something
            if (character.carryItem.itemTypeCarried != ItemType.NIL)
            {
                BuildingScript home = null;
                if (home == null)
                {
                    character.carryItem.CarryItemType(ItemType.NIL);
                    return true;
                }

                Job newJob = new Job();
                newJob.destination = home;
                newJob.itemType = character.carryItem.itemTypeCarried;
                newJob.itemsCarried = 1;
                newJob.status = JobStatus.deliveringItem;

                assignJob(newJob);
            }

            return true;
        }

        // With no job, the destination is still cleared, and false tells the caller nothing was
        // unassigned.
        movementAi.currentDestination = null;

        Debug.LogError("Unassigning a job when " + name + " has no job! If this happens in BuildingManager.deleteBuilding.unassignJob(), " +
            "game WILL enter infinite loop due to i--!");
        return false;
    }

    #endregion
}
