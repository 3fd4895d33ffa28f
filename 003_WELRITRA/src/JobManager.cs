/*
 * Runs a recurring scheduler that turns building needs into carrying jobs and hands them to
 * parrots and characters. On the master or single-player side, a coroutine first builds a
 * priority-ordered building list. Each pass then clears per-building booking counters and plans at
 * most one job per input slot and one fuel job per listed building. It groups and sorts the
 * planned jobs, then offers them first to parrots, then to settlers staffing a related building,
 * then to the nearest able character. Accepted jobs move from availableJobs to ongoingJobs;
 * saveJobs and loadJobs convert ongoing jobs to and from index-based save records, and building or
 * deleting a building rebuilds the priority list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.AI;
using static Parrot;
using NaughtyAttributes;

public class JobManager : MonoBehaviour
{

    [Tooltip("How often to calculate jobs. Default is 1 second, meaning calculate jobs once a second")]
    public float jobInterval = 1f;
    /// <summary>
    /// Jobs a carrier has accepted. saveJobs writes exactly these, and every successful assignment
    /// or fetchNextJob call appends to it.
    /// </summary>
    public List<Job> ongoingJobs = new List<Job>();
    /// <summary>
    /// Replaced with a new list on each scheduling pass. After assignment it holds only the jobs no
    /// carrier accepted, which fetchNextJob can still hand out from the front.
    /// </summary>
    public List<Job> availableJobs = new List<Job>();
    /// <summary>
    /// When false, loadJobs logs an error and restores no saved jobs at all.
    /// </summary>
    public bool allowLoadJobs = true;
    [Tooltip("If true, characters can take steel to underwater, and bots can bring minerals up to land")]
    public bool allowBotsAndHumansToTraverseVertically = true;
    /// <summary>
    /// Forced off outside the editor in Start. When on, the planner prints the destination
    /// building's name once per input slot it checks.
    /// </summary>
    public bool debug;
    /// <summary>
    /// Set only after loadJobs has run in Start. RecalculateBuildingPriorityList returns early
    /// until then, so build or delete events raised earlier have no effect.
    /// </summary>
    bool hasStarted;
    BuildingManager bm;
    CharacterManager cm;
    /// <summary>
    /// Buildings that consume, produce or burn fuel, ordered by the player's type priorities. The
    /// planner walks this list both for destinations and for sources, so its order decides which
    /// buildings get jobs first and which jobs sort first.
    /// </summary>
    public List<BuildingScript> buildingsSortedByPriority;

    public void Initialize()
    {
        _ = PhotonManager.IsMasterOrSinglePlayer;
    }

    IEnumerator Start()
    {
        bm = BuildingManager.instance;
        cm = CharacterManager.instance;
        if (!Application.isEditor) debug = false;

        // Waiting one frame makes loadJobs run on the next frame, after the Start calls of the
        // first frame have run.
        yield return null;
        loadJobs();
       
        hasStarted = true;
        // Only the master or a single-player game plans and assigns jobs. Other clients still
        // restore saved jobs and keep the priority list current, but never fill availableJobs.
        if (PhotonManager.IsMasterOrSinglePlayer)
        {
            StartCoroutine(recalculateJobs());
        }

        // Both a build and a delete rebuild the whole priority list rather than patching it.
        bm.onBuiltBuilding += delegate (BuildingScript bs)
        {
            RecalculateBuildingPriorityList();
        };
        bm.onDeletedBuilding += delegate (BuildingData bs)
        {
            RecalculateBuildingPriorityList();
        };
    }

    /// <summary>
    /// Replaces Game.current.jobSaveDatas with one record per ongoing job, in list order. Carriers
    /// are stored by their index and buildings by saveIndex. loadJobs reads these numbers back as
    /// positions in the character, parrot and building lists, so they must line up with those lists
    /// when loading.
    /// </summary>
    public void saveJobs()
    {
        Game.current.jobSaveDatas = new JobSaveData[ongoingJobs.Count];
        int i = 0;
        foreach (Job job in ongoingJobs)
        {
            JobSaveData jsd = new JobSaveData
            {
                character = job.c.index,
                source = job.source.saveIndex,
                resourceIndexToPickup = job.resourceIndexToPickup,
                destination = job.destination.saveIndex,
                itemType = job.itemType,
                itemsCarried = job.itemsCarried,
                status = job.status,
                characterType = job.c.characterType,
                isFuel = job.isFuel
            };
            Game.current.jobSaveDatas[i] = jsd;

            i++;
        }

    }
    /// <summary>
    /// Rebuilds ongoing jobs from Game.current.jobSaveDatas. A record is dropped with a log when it
    /// is null, when its carrier or building index is out of range, when the carrier cannot carry
    /// items or already has a job, or when the route crosses islands the carrier cannot cross.
    /// Otherwise the job is offered to the carrier and kept only if assignJob accepts it.
    /// </summary>
    public void loadJobs()
    {
        if (!allowLoadJobs)
        {
            Debug.LogError("LoadJobs is disabled!");
            return;
        }
        foreach (JobSaveData jsd in Game.current.jobSaveDatas)
        {
            if (jsd == null)
            {
                Debug.LogError("jsd null");
                continue;
            }
            // Settler and goat records are range-checked against the character list before the
            // parrot managers are scanned.
            if (jsd.characterType == CharacterType.Settler || jsd.characterType == CharacterType.Goat)
            {
                if (jsd.character >= Toolbox.instance.characterManager.characters.Count || jsd.character < 0)
                {
                    Debug.LogError(string.Format("Trying to assign to characters[{0}] but there are only {1} characters! Discarding this job", jsd.character, Toolbox.instance.characterManager.characters.Count));
                    continue;
                }
            }
            Entity e = null;
            bool isInvalid = false;
            // The first parrot manager whose prefab type equals the saved type owns the record.
            // The saved character number then indexes that manager's parrots list; for example, a
            // matching type with character 3 resolves to parrots[3].
            foreach (ParrotManager pm in Toolbox.instance.birdManager.parrotManagers)
            {
                if (jsd.characterType == pm.prefabToSpawn.characterType)
                {
                    if (jsd.character >= pm.parrots.Count || jsd.character < 0)
                    {
                        Debug.LogError(string.Format("Trying to assign to parrots[{0}] but there are only {1} parrots! Discarding this job", jsd.character, pm.parrots.Count));
                        isInvalid = true;
                        break;
                    }
                    e = pm.parrots[jsd.character];
                    break;
                }
            }
            if (isInvalid) continue;

            // Saved building indexes are used directly as positions in buildingManager.buildings.
            if (jsd.source >= Toolbox.instance.buildingManager.buildings.Count || jsd.source < 0)
            {
                Debug.LogError(string.Format("Trying to take from building[{0}] but there are only {1} buildings! Discarding this job", jsd.source, Toolbox.instance.buildingManager.buildings.Count));
                continue;
            }
            if (jsd.destination >= Toolbox.instance.buildingManager.buildings.Count || jsd.destination < 0)
            {
                Debug.LogError(string.Format("Trying to deliver to building[{0}] but there are only {1} buildings! Discarding this job", jsd.destination, Toolbox.instance.buildingManager.buildings.Count));
                continue;
            }
            // When no ParrotManager claimed this type, it falls back to the character list. An
            // index out of range there discards the job.
            if (e == null)
            {
                if (jsd.character >= Toolbox.instance.characterManager.characters.Count || jsd.character < 0)
                {
                    Debug.LogError(string.Format("Trying to assign to characters[{0}] but there are only {1} characters! Discarding this job", jsd.character, Toolbox.instance.characterManager.characters.Count));
                    continue;
                }
                e = Toolbox.instance.characterManager.characters[jsd.character];
            }
            // Checked before the job is built, so a carrier with item carrying switched off never
            // receives a restored job.
            if (!e.doJobs.canCarryItems)
            {
                Debug.LogError("Should not be assigning job to " + e.charName + ", they have 'canWork' disabled.");
                continue;
            }
            Job clone = new Job
            {
                c = e,
                resourceIndexToPickup = jsd.resourceIndexToPickup,
                source = Toolbox.instance.buildingManager.buildings[jsd.source],
                destination = Toolbox.instance.buildingManager.buildings[jsd.destination],
                itemType = jsd.itemType,
                itemsCarried = jsd.itemsCarried,
                status = jsd.status,
                isFuel = jsd.isFuel
            };

            // A carrier that already holds a job, for example when two records point at the same
            // index, rejects the record rather than having its job replaced.
            if (clone.c.doJobs.hasJob)
            {
                print(string.Format("JobSaveData WRONG!\n{0}[{1}]", jsd.characterType, jsd.character));
                continue;
            }

            // Ensure job is possible (doesn't attempt to deliver underwater to above or vice versa)
            if (!CanTransferBetweenIslands(e, clone))
            {
                Debug.LogError(string.Format("{0} is trying to deliver to building on another island! ({1}vs{2}). Discarding this job@{3}", e.charName, e.island, clone.destination.island, clone.destination.name));
                continue;
            }
            if (clone.c.doJobs.assignJob(clone))
            {
                ongoingJobs.Add(clone);
                // Only a job saved as Completed sends the carrier straight toward its destination
                // after being restored.
                if (clone.status == JobStatus.Completed)
                {
                    clone.c.doJobs.goToJobDestination();
                }
            }
        }

    }

    /// <summary>
    /// The [Button] attribute exposes these debug printers as inspector buttons. This one lists
    /// every ongoing job as carrier:source&gt;destination(source count/1 item)isFuel, followed by
    /// the source&gt;destination of each available job.
    /// </summary>
    [Button]
    void printJobs()
    {
        string s = "Cm.Characters.Count: " + cm.characters.Count;

        s += string.Format("\n<{0} Ongoing Jobs>\n", ongoingJobs.Count);
        foreach (Job j in ongoingJobs)
        {
            s += j.c.name + string.Format(":{0}>{1}({2}/1 {3})isFuel:{4}\n", j.source.name, j.destination.name, j.source.GetItemCount(j.itemType), j.itemType, j.isFuel);
        }

        s += "<Available>\n";
        foreach (Job j in availableJobs)
        {
            s += j.source.name + ">" + j.destination.name + "\n";
        }

        print(s);

    }
    [Button]
    void PrintCharacters()
    {
        string s = "";

        foreach (Job j in ongoingJobs)
        {
            Character c = j.c.GetComponent<Character>();
            // Reports settler and goat jobs where the source and destination are both off island 0
            // but the carrier is on island 0.
            if (j.source.island != 0 && j.destination.island != 0 && j.c.GetComponent<Character>().island == 0)
            {
                if (c.characterType == CharacterType.Settler || c.characterType == CharacterType.Goat)
                {
                    s += j.source.island.ToString() + "vs" + j.destination.island.ToString() + ",c: " + j.c.GetComponent<Character>().island.ToString() + "[" + j.c.name + "]\n";
                }
            }
        }
        if (s != "")
        {
            print(s);
        }
    }

    [Button]
    void PrintGameBsd()
    {
        string s = "";

        foreach (BuildingSaveData bsd in Game.current.buildingSaveDatas)
        {
            // Prints one line per building save record: its type and first resource, then the
            // second resource after "@".
            if (bsd.currentResources.Length > 0)
            {
                s = s + bsd.buildingType + ":" + bsd.currentResources[0];
            }

            if (bsd.currentResources.Length > 1)
            {
                s += "@" + bsd.currentResources[1];
            }
            s += "\n";
        }


        print(s);

    }
    [Button]
    void PrintGameBsd2()
    {
        string s = "";

        foreach (BuildingSaveData bsd in Game.current.buildingSaveDatas)
        {
            if (bsd.currentResources.Length > 0)
            {
                // Unlike PrintGameBsd, this skips the type and first resource when that resource
                // is zero, but it still appends the second resource.
                if (bsd.currentResources[0] > 0)
                {
                    s = s + bsd.buildingType + ":" + bsd.currentResources[0];
                }
            }

            if (bsd.currentResources.Length > 1)
            {
                s += "@" + bsd.currentResources[1];
            }
            s += "\n";
        }

        print(s);
    }

    /// <summary>
    /// Rebuilds buildingsSortedByPriority from the priority type list, then applies the Havendock
    /// filter and appends nets. Events that arrive before Start finishes are ignored.
    /// </summary>
    public void RecalculateBuildingPriorityList()
    {
        if (!hasStarted) return;
        BuildingType[] buildingPriorityList;
        
        // Takes the player's priority list from Toolbox whenever a Toolbox exists or in the game
        // scene. Otherwise it uses every building type flagged for the priority list, in data
        // order.
        if (Scenes.isGameScene || Toolbox.instance != null) //This section should only be for GameScene or tests
        {
            buildingPriorityList = Toolbox.instance.buildingPriorities.priorityList.ToArray();
        }
        else //This section should only be for customisation scene
        {
            List<BuildingType> bl = new List<BuildingType>();
            foreach (BuildingData bd in bm.buildingDatas)
            {
                if (bd.canShowInPriorityList) bl.Add(bd.buildingType);
            }
            buildingPriorityList = bl.ToArray();

            if (Scenes.isGameScene) Debug.LogError("buildingPriorityList is empty and is being auto-generated. If you are not in a test scene (e.g. GameScene), this is NOT fine as it means players' preferred priority sorting is NOT applied!");
        }

        buildingsSortedByPriority = new List<BuildingScript>();
        // Runs one pass per priority type plus one final pass. Only buildings with inputs, outputs
        // or a fuel type qualify. For example, with the list [Farm, Mill], pass 0 adds all farms,
        // pass 1 adds all mills, and pass 2 adds every remaining qualifying building in
        // bm.buildings order.
        for (int priorityLvl = 0; priorityLvl < buildingPriorityList.Length + 1; priorityLvl++)
        {
            foreach (BuildingScript b in bm.buildings)
            {
                if ((b.resourcesConsumed.Length > 0 || b.resourcesProduced.Length > 0) || b.data.fuelConsumed != ItemType.None)
                {
                    if (priorityLvl == buildingPriorityList.Length)
                    {
                        bool exists = false;
                        // A linear scan, so that a building already placed by its type is not
                        // added a second time in the final pass.
                        for (int j = 0; j < buildingsSortedByPriority.Count; j++)
                        {
                            if (buildingsSortedByPriority[j] == b) exists = true;
                        }
                        if (!exists) buildingsSortedByPriority.Add(b);
                        continue;
                    }
                    if (b.buildingType == buildingPriorityList[priorityLvl])
                    {
                        buildingsSortedByPriority.Add(b);
                    }
                }
            }
        }

        // In Havendock, while the chicken island cannot be reached, this drops island-0 land
        // buildings whose x is at or beyond the chicken deck's x, with 0.1 of slack. It walks
        // backwards so that Remove does not shift entries that have not been visited yet.
        if (Game.isHavendock && !Toolbox.instance.aiManager.canReachChickenIsland)
        {
            for (int i = buildingsSortedByPriority.Count - 1; i >= 0; i--)
            {
                BuildingScript bs = buildingsSortedByPriority[i];
                if (bs.position.x >= Toolbox.instance.aiManager.chickenDeck.position.x - 0.1f && bs.island == 0 && bs.isOnLand)
                {
                    buildingsSortedByPriority.Remove(bs);
                }
            }
        }

        // When settlers may take from nets, the building of every Basic_Net deck is appended after
        // the sorted ones, so nets come last in priority order.
        if (Main.instance.gameData.canSettlersTakeFromNets)
        {
            foreach(Deck d in BuildingManager.instance.decks)
            {
                if(d.buildingScript.data.buildingType == BuildingType.Basic_Net)
                {
                    buildingsSortedByPriority.Add(d.buildingScript);
                }
            }
        }

    }


    /// <summary>
    /// Scheduler loop that never ends. Each pass resets bookings, plans jobs per destination, sorts
    /// them, assigns them, then waits.
    /// </summary>
    IEnumerator recalculateJobs()
    {
        // Rebuilt once before the first pass; later rebuilds come only from build and delete
        // events.
        RecalculateBuildingPriorityList();

        while (true)
        {
            // Updates list of available jobs
            availableJobs = new List<Job>();

            // Reset the resources being taken in the queue for each building before calculating each job update
            foreach (BuildingScript b in buildingsSortedByPriority)
            {
                // The booking arrays are recreated to match the building's current slot counts, so
                // they index the same way as resourcesProduced and resourcesConsumed. Only listed
                // buildings are reset, and only listed buildings serve as sources or destinations
                // below.
                b.resourcesBookedByAvailableJobs = new int[b.resourcesProduced.Length];
                b.resourcesDeliveredByAvailableJobs = new int[b.resourcesConsumed.Length];
                b.fuelDeliveredByAvailableJobs = 0;
            }

            // This for loop assigns taking jobs and delivery jobs to buildings
            foreach (BuildingScript b in buildingsSortedByPriority)
            {
                BuildingScript sourceFarmBuilding = null;
                BuildingScript destBuilding = null;
                bool refuels = b.data.mustRefuel || b.options[BuildingOption.Refuel]; //This doesn't guarantee it has fuel
                if (b.isAFarmAndNextToSprinkler)
                {
                    // It refuels but doesn't function with fuel
                    refuels = false;
                }
                // Buildings skipped here get no deliveries this pass, but they can still act as
                // sources for other buildings.
                if (b.buildingType == BuildingType.Farm && b.seedData == null) continue; // If farm is without a seed, continue
                if (b.data.canCraftItems && !b.isProducingSomething) continue;
                if (b.data.isWildShrubAndCannotDeliverResourcesToIt) continue;
                bool wildShrubTagRight = false;

                // A building that has a DJParrot assigned receives deliveries even when its
                // GetResources option is off.
                foreach (ParrotManager ppp in Toolbox.instance.birdManager.parrotManagers)
                {
                    foreach (Parrot p in ppp.parrots)
                    {
                        if (p.characterType == CharacterType.DJParrot && p.assignedBuilding == b)
                        {
                            wildShrubTagRight = true;
                            break;
                        }
                    }
                    if (wildShrubTagRight) break;
                }

                // Fuel planning also sits inside this block. A building that refuels but neither
                // accepts resources nor has a DJParrot therefore gets no fuel jobs.
                if (b.options[BuildingOption.GetResources] || wildShrubTagRight)
                {

                    // Look for delivery building
                    int rr = 0;
                    for (int i = 0; i < b.resourcesConsumed.Length; i++)
                    {
                        ItemType itemNeeded = b.resourcesConsumed[i];
                        // rr follows i and indexes the destination's
                        // resourcesDeliveredByAvailableJobs when a job is planned.
                        rr = i;
                        if (debug) print(b.name);
                        try
                        {
                            // An input slot asks for another delivery while its stock plus
                            // in-flight deliveries plus jobs planned this pass stays below its
                            // max. For example, with consumeMax 5, currConsumablesWithJobs 3 and
                            // one job planned, 4 < 5, so one more job is planned. Each slot is
                            // searched once per pass, and a max of 0 or an item of None disables
                            // the slot.
                            if (b.currConsumablesWithJobs(i) + b.resourcesDeliveredByAvailableJobs[i] < b.consumeMax[i] && b.consumeMax[i] > 0 && itemNeeded != ItemType.None)
                            {
                                destBuilding = b;
                                BuildingScript nearestBuilding = null;
                                float distance = float.MaxValue;
                                int desiredResourceIndex = 0;
                                foreach (BuildingScript otherbuilding in buildingsSortedByPriority)
                                {
                                    // A source must give resources. Joshs_Grill is never a source,
                                    // and a storage building is not drawn from by a destination of
                                    // its own type.
                                    if (otherbuilding.options[BuildingOption.GiveResources] && otherbuilding.data.buildingType != BuildingType.Joshs_Grill)
                                    {
                                        if (!otherbuilding.data.isStorage || otherbuilding.buildingType != b.buildingType)
                                        {
                                            int j = 0;
                                            foreach (ItemType itemType in otherbuilding.resourcesProduced)
                                            {
                                                if (itemType == itemNeeded && itemNeeded != ItemType.None)
                                                {
                                                    if (otherbuilding.isOnLand == b.isOnLand || allowBotsAndHumansToTraverseVertically){
                                                   
                                                    int count = 0;

                                                    // Count resources
                                                    if (otherbuilding.data.useInventoryForStorage)
                                                    {
                                                        count = otherbuilding.inventory.getItemCount(itemNeeded);
                                                    }
                                                    else if (otherbuilding.currResourcesWithJobs(j) - otherbuilding.resourcesBookedByAvailableJobs[j] > 0 && otherbuilding.currResources[j] > 0)
                                                    {
                                                        count = otherbuilding.currResourcesWithJobs(j) - otherbuilding.resourcesBookedByAvailableJobs[j];
                                                    }

                                                    // If deliverable from this source
                                                    if (count >= ItemData.GetCarryAmount(itemNeeded))
                                                    {
                                                        float d = Toolbox.getDistanceSquared(b.transform.position, otherbuilding.transform.position);
                                                        if (d < distance)
                                                        {
                                                            nearestBuilding = otherbuilding;
                                                            distance = d;
                                                            desiredResourceIndex = j;
                                                            // The break stops scanning this source's outputs at
                                                            // its first slot that is nearer. The outer loop
                                                            // still compares every other source, so the nearest
                                                            // source by squared distance wins.
                                                            break;
                                                        }
                                                            
                                                    }}
                                                }
                                                j++;
                                            }
                                        }
                                    }
                                }

                                // Found a nearest building that can give this resource
                                if (nearestBuilding != null)
                                {
                                    // If no parrot or character could ever carry this, no job is
                                    // created and no stock is booked for it; continue moves on to
                                    // the next input slot.
                                    if (!ExistsEligibleCarrierFor(nearestBuilding, destBuilding, itemNeeded, isFuelJob: false))
                                    {
                                        continue;
                                    }
                                    sourceFarmBuilding = nearestBuilding;
                                    Job tempJob = new Job
                                    {
                                        source = sourceFarmBuilding,
                                        resourceIndexToPickup = desiredResourceIndex,
                                        destination = destBuilding,
                                        itemType = itemNeeded,
                                        distanceSq = distance
                                    };
                                    availableJobs.Add(tempJob);  // Adds the job to the list.
                                                                 // Lock the source resources for this available job. Prevents a source building having multiple jobs made that need the same resource.
                                    nearestBuilding.resourcesBookedByAvailableJobs[desiredResourceIndex]++;

                                    // Lock the destination for the newly planned job
                                    b.resourcesDeliveredByAvailableJobs[rr]++;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // An exception in one slot is logged and marks the building with a
                            // fatal error warning. The remaining input slots of that building are
                            // still planned.
                            Debug.LogException(e);
                            b.AddFatalErrorWarning();
                        }
                    }

                    if (refuels)
                    {
                        ItemType fuel = b.data.fuelConsumed;
                        // Fuel is wanted while current fuel, including in-flight deliveries, plus
                        // fuel planned this pass stays below maxFuel.
                        if (b.currFuelWithJobs + b.fuelDeliveredByAvailableJobs < b.data.maxFuel && fuel != ItemType.None)
                        {
                            destBuilding = b; // The destination is this building
                            BuildingScript nearestBuilding = null;
                            float distance = float.MaxValue;
                            int desiredResourceIndex = 0;
                            // Uses the same nearest-source search as for inputs, but without the
                            // Joshs_Grill and storage exclusions, and a source qualifies with any
                            // positive count.
                            foreach (BuildingScript otherbuilding in buildingsSortedByPriority)
                            {
                                if (otherbuilding.options[BuildingOption.GiveResources])
                                {
                                    int j = 0;
                                    foreach (ItemType itemType in otherbuilding.resourcesProduced)
                                    {

                                        // The desired item matchese the the produced item
                                        if (itemType == fuel && fuel != ItemType.None)
                                        {
                                            // Within range
                                            if (otherbuilding.isOnLand == b.isOnLand || allowBotsAndHumansToTraverseVertically)
                                            {
                                                int count = 0;

                                                // Count resources
                                                if (otherbuilding.data.useInventoryForStorage)
                                                {
                                                    count = otherbuilding.inventory.getItemCount(fuel);
                                                }
                                                else if (otherbuilding.currResourcesWithJobs(j) - otherbuilding.resourcesBookedByAvailableJobs[j] > 0 && otherbuilding.currResources[j] > 0)
                                                {
                                                    count = otherbuilding.currResourcesWithJobs(j) - otherbuilding.resourcesBookedByAvailableJobs[j];
                                                }

                                                // If deliverable from this source
                                                if (count > 0)
                                                {
                                                    float d = Toolbox.getDistanceSquared(b.transform.position, otherbuilding.transform.position);
                                                    if (d < distance)
                                                    {
                                                        nearestBuilding = otherbuilding;
                                                        distance = d;
                                                        desiredResourceIndex = j;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        j++;
                                    }
                                }
                            }

                            // Found a nearest building that can give this resource
                            if (nearestBuilding != null && ExistsEligibleCarrierFor(nearestBuilding, destBuilding, fuel, isFuelJob: true))
                            {
                                sourceFarmBuilding = nearestBuilding;
                                Job tempJob = new Job
                                {
                                    source = sourceFarmBuilding,
                                    resourceIndexToPickup = desiredResourceIndex,
                                    destination = destBuilding,
                                    itemType = fuel,
                                    isFuel = true,
                                    distanceSq = distance
                                };
                                availableJobs.Add(tempJob);  // Adds the job to the list.

                                // Lock the source resources for this available job. Prevents a source building having multiple jobs made that need the same resource.
                                nearestBuilding.resourcesBookedByAvailableJobs[desiredResourceIndex]++;

                                // Lock the destination for the newly planned job
                                b.fuelDeliveredByAvailableJobs++;
                            }
                        }
                    }
                }
            }

            // Sort jobs by priority of the destination building
            List<Job> availableJobsSorted = new List<Job>();
            // Groups runs of consecutive jobs that share a destination building type, and sorts
            // each group by its squared source-to-destination distance. Jobs were added while
            // walking buildingsSortedByPriority, so the groups keep priority order, and nearer
            // sources lead within each group.
            List<Job> tempJobSortingList = new List<Job>();
            BuildingType currentBuildingType = BuildingType.None;

            foreach (Job j in availableJobs)
            {
                if (currentBuildingType != j.destination.buildingType)
                {

                    // Order the templist by distance from destination and sort to the front of the job list
                    tempJobSortingList.Sort(delegate (Job p1, Job p2) { return p1.distanceSq.CompareTo(p2.distanceSq); });
                    availableJobsSorted.AddRange(tempJobSortingList);

                    // Reset the templist
                    currentBuildingType = j.destination.buildingType;
                    tempJobSortingList = new List<Job>();
                }
                tempJobSortingList.Add(j);  //Should only be the same type of jobs
            }

            // Order the components in the templist by distance from destination and sort to the the front of the job list
            tempJobSortingList.Sort(delegate (Job p1, Job p2) { return p1.distanceSq.CompareTo(p2.distanceSq); });
            // Flushes the last group, since no later type change triggers a flush for it.
            availableJobsSorted.AddRange(tempJobSortingList);

            availableJobs = availableJobsSorted;

            // Assigning parrot tasks. Important! This has to be above settler tasks first, as they are much more rarer to do.
            foreach (ParrotManager pm in Toolbox.instance.birdManager.parrotManagers)
            {
                for (int i = 0; i < availableJobs.Count; i++)
                {
                    Job j = availableJobs[i];
                    BuildingScript source = j.source;
                    BuildingScript dest = j.destination;
                    // Pair nearest parrot that can take jobs
                    Parrot nearestParrot = null;
                    float distance = float.MaxValue;

                    foreach (Parrot p in pm.parrots)
                    {
                        if (p.ai.canTakeJobs && CanCharacterEverDoJob(p, source, dest, j))
                        {
                            float d = Toolbox.getDistanceSquared(p.transform.position, source.CenterPosition);
                            if (d <= distance)
                            {
                                nearestParrot = p;
                                distance = d;
                            }
                        }
                    }

                    //assign job
                    AssignJobToParrot(j, nearestParrot);
                }
            }

            //Assigning important Job.

            //For settler
            foreach (Character c in cm.characters)
            {
                // Settlers with an assigned building take only jobs tied to that building. Because
                // distance starts at MaxValue and each match breaks out of the loop, the first
                // eligible job in sorted order wins.
                if (c.canTakeJobs && c.assignedBuilding)
                {
                    float distance = float.MaxValue;
                    Job nearestJob = null;
                    foreach (Job j in availableJobs)
                    {
                        if (CanCharacterEverDoJob(c, j.source, j.destination, j))
                        {
                            // If this settler is staffing a building with an output
                            if (c.assignedBuilding.resourcesConsumed.Length == 0 && j.source == c.assignedBuilding)
                            {
                                float d = Toolbox.getDistanceSquared(c.transform.position, j.destination.CenterPosition);
                                if (d > distance) continue;
                                nearestJob = j;
                                distance = d;
                                break;
                            }
                            // If this settler is staffing a building with an input
                            if (j.destination == c.assignedBuilding)
                            {
                                float d = Toolbox.getDistanceSquared(c.transform.position, j.source.CenterPosition);
                                if (d <= distance)
                                {
                                    nearestJob = j;
                                    distance = d;
                                    break;
                                }
                            }
                        }
                    }

                    // The job moves to ongoing and records its carrier only if assignJob accepts
                    // it; otherwise it stays available for the general pass.
                    if (nearestJob != null && c.doJobs.assignJob(nearestJob))
                    {
                        nearestJob.c = c;
                        availableJobs.Remove(nearestJob);
                        ongoingJobs.Add(nearestJob);
                    }

                }
            }

            // Pair jobs with characters
            for (int i = 0; i < availableJobs.Count; i++)
            {
                Job j = availableJobs[i];
                BuildingScript source = j.source;
                BuildingScript dest = j.destination;

                // Pair nearest entity and job
                Character nearestEntity = null;
                float distance = float.MaxValue;

                // Settler
                foreach (Character c in cm.characters)
                {
                    // Goats are never picked here. The destination must accept resources, and the
                    // carrier must be able to travel between the two islands.
                    if (c.characterType != CharacterType.Goat && j.destination.options[BuildingOption.GetResources] && CanTransferBetweenIslands(c, j))
                    {
                        
                        // A miner may carry only to the building it staffs, or to a building
                        // adjacent to it while the staffed building is Working.
                        if(c.characterType == CharacterType.Miner)
                        {
                            bool canMine = false;
                            if(c.assignedBuilding != null && c.assignedBuilding.CheckIfAdjacentToBuilding(dest))
                            {
                                if (c.assignedBuilding.state == BuildingScript.BuildingState.Working) canMine = true;
                            }else if(dest == c.assignedBuilding)
                            {
                                canMine = true;
                            }

                            if (!canMine) continue;
                        }

                        // When vertical travel is off, humans need both buildings on land and bots
                        // need both underwater.
                        if ((c.isHuman && source.isOnLand && dest.isOnLand) || (c.isBot && source.isUnderwater && dest.isUnderwater) || allowBotsAndHumansToTraverseVertically)
                        {
                            // Characters skip destinations whose building type is in their
                            // exclusion list.
                            if (c.excludedBuildings.Count != 0 && c.excludedBuildings.Contains(dest.buildingType))
                                continue;


                            if (c.canTakeJobs)
                            {
                                float d = Toolbox.getDistanceSquared(c.transform.position, source.CenterPosition);
                                if (d <= distance)
                                {
                                    nearestEntity = c;
                                    distance = d;
                                }
                            }
                        }
                    }
                }



                if (nearestEntity != null)
                {
                    // More debug messages if hasJob == true
                    if (nearestEntity.doJobs.hasJob)
                    {
                        Debug.Log(nearestEntity.name + " should NOT be assigned a job as he is doing one alrdy!!!!");
                    }

                    if (nearestEntity.doJobs.assignJob(j))
                    {
                        j.c = nearestEntity;
                        availableJobs.Remove(j);
                        ongoingJobs.Add(j);
                    }

                }
            }

            // The wait length is read from the settings on every pass, so a changed interval
            // applies from the next wait.
            yield return new WaitForSeconds(SaveLoad.settings.RecalculateJobsInterval);
        }
    }

    /// <summary>
    /// Buildings in space never pass. A parrot passes only when both buildings match its own
    /// underwater state, whatever allowVertical is. Other entities pass when allowVertical is true;
    /// otherwise only a human with both buildings on land, or a bot with both underwater, passes.
    /// </summary>
    static bool IsSamePlaneFor(Entity e, BuildingScript src, BuildingScript dst, bool allowVertical)
    {
        if (src.isInSpace || dst.isInSpace) return false;

        if (e is Parrot par)
        {
            bool isSame = (!par.ai.isUnderwater && src.isOnLand && dst.isOnLand) ||
                          (par.ai.isUnderwater && src.isUnderwater && dst.isUnderwater);
            switch (par.characterType)
            {
                default:
                    if (!isSame) return false;
                    break;
            }
            return true;
        }

        if (allowVertical) return true;

        bool isSameHumanOrBot = (e is Character chh && chh.isHuman && src.isOnLand && dst.isOnLand) ||
                            (e is Character chb && chb.isBot && src.isUnderwater && dst.isUnderwater);
        return isSameHumanOrBot;
    }

    /// <summary>
    /// Combines the checks that decide whether an entity could take a job: level, canTakeJobs, the
    /// bird manager's rule for parrots, the island route, the miner adjacency rule and the building
    /// exclusions. An entity that is neither a Parrot nor a Character fails.
    /// </summary>
    bool CanCharacterEverDoJob(Entity e, BuildingScript src, BuildingScript dst, Job protoJob)
    {
        if (!IsSamePlaneFor(e, src, dst, allowVertical: allowBotsAndHumansToTraverseVertically)) return false;
        if (e is Parrot p)
        {
            if (!p.ai.canTakeJobs) return false;

            bool jobOk = Toolbox.instance.birdManager.CheckIfBirdCanTakeThisJob(p, src, dst);
            if (!jobOk) return false;

            if (!CanTransferBetweenIslands(e, protoJob)) return false;

            return true;
        }

        if (e is Character c)
        {
            if (c == null) return false;
            if (!c.canTakeJobs) return false;

            if (!CanTransferBetweenIslands(c, protoJob)) return false;

            // miner constraint from scheduling logic
            if (c.characterType == CharacterType.Miner)
            {
                bool canMine = false;
                if (c.assignedBuilding != null)
                {
                    if (dst == c.assignedBuilding) canMine = true;
                    else if (c.assignedBuilding.state == BuildingScript.BuildingState.Working && c.assignedBuilding.CheckIfAdjacentToBuilding(dst)) canMine = true;
                }
                if (!canMine) return false;
            }

            // respect character's building exclusions
            if (c.excludedBuildings.Count > 0 && c.excludedBuildings.Contains(dst.buildingType)) return false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Used at planning time. It returns true as soon as any parrot, then any character, passes
    /// CanCharacterEverDoJob for a temporary job that has only its source, destination, item and
    /// fuel flag set.
    /// </summary>
    bool ExistsEligibleCarrierFor(BuildingScript src, BuildingScript dst, ItemType itemTypeNeeded, bool isFuelJob)
    {
        Job proto = new Job
        {
            source = src,
            destination = dst,
            itemType = itemTypeNeeded,
            isFuel = isFuelJob
        };

        foreach (ParrotManager pm in Toolbox.instance.birdManager.parrotManagers)
        {
            foreach (Parrot p in pm.parrots)
            {
                if (CanCharacterEverDoJob(p, src, dst, proto)) return true;
            }
        }
        foreach (Character c in CharacterManager.instance.characters)
        {
            if (CanCharacterEverDoJob(c, src, dst, proto)) return true;
        }
        return false;
    }


    /// <summary>
    /// A parrot that is already busy is only logged, and assignJob is still tried. Only an accepted
    /// job records the parrot as carrier and moves to ongoing. A null parrot leaves the job
    /// available.
    /// </summary>
    private void AssignJobToParrot(Job job, Parrot nearestParrot)
    {
        if (nearestParrot != null)
        {
            if (nearestParrot.doJobs.hasJob)
            {
                Debug.Log(nearestParrot.name + " should NOT be assigned a job as he is doing one alrdy!!!!");
            }
            if (nearestParrot.doJobs.assignJob(job))
            {
                job.c = nearestParrot;
                availableJobs.Remove(job);
                ongoingJobs.Add(job);
            }
        }
    }

    /// <summary>
    /// The route is passable when the entity can cross islands, when an off-mesh link connects the
    /// source and destination islands, or when source, destination and entity all share one island.
    /// </summary>
    bool CanTransferBetweenIslands(Entity c, Job job)
    {
        return c.canTransferBetweenIslands || 
            Singleton<OffMeshLinkManager>.instance.CanTeleportBetween(job.source.island, job.destination.island) || //This means settlers can use off mesh links
            (job.source.island == job.destination.island && job.destination.island == c.island); //This means settlers can travel within same island
    }

    /// <summary>
    /// Moves the front job, which after sorting is the highest priority with the nearest source,
    /// from availableJobs into ongoingJobs without setting its carrier. Returns null when no jobs
    /// remain.
    /// </summary>
    public Job fetchNextJob()
    {
        if (availableJobs.Count > 0)
        {
            Job j = availableJobs[0];
            availableJobs.Remove(j);
            ongoingJobs.Add(j);
            return j;
        }
        else
        {
            return null;
        }
    }
}
