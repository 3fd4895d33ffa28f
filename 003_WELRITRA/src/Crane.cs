using System.Collections.Generic;
using UnityEngine;

/*
    state-driven based class
    !!keep in mind script order - THIS WILL EXECUTE AFTER FACETOWARDS and itembox instead of directly inside animation clips.
    Things should all be centralized here for better code flow.
 */
public class Crane : MonoBehaviour {

    /// <summary>
    /// Idle finds a trip, the crane rotates and plays take, rotates again and plays drop, then
    /// animation events return it to Idle.
    /// </summary>
    public enum CraneState {
        Idle,
        RotatingToSource,
        Taking,
        RotatingToDestination,
        Dropping
    }
    CraneState state;
    public List<BuildingScript> adjacentBuildings = new List<BuildingScript>();

    public FaceTowardsYAxis faceTowards;
    public float pickUpAnimationDuration = 1;
    public ItemBox itemBox;
    /// <summary>
    /// -1 marks that no trip is planned; Idle checks it before picking a source.
    /// </summary>
    ItemType itemToDeliver = (ItemType)(-1);
    int resourcesCarried = 1;
    BuildingScript destinationBuilding;
    BuildingScript sourceBuilding;
    BuildingScript bs;
    Animator animator;
    int resourceIndexToTake;
    int resourceIndexToDeposit;
    bool isDeliveringFuel = false;

    public bool isIdle {
        get {
            return state == CraneState.Idle;
        }
    }

    // debug
    public GameObject[] diagonalSquares;

    float basePickUpDuration;
    float baseRotateDuration;

    /// <summary>
    /// Base durations are read before UpdateSpeed divides them, so repeated upgrades scale from the
    /// original values.
    /// </summary>
    void Start () {
        basePickUpDuration = pickUpAnimationDuration;
        baseRotateDuration = faceTowards.duration;
        itemBox.gameObject.SetActive(false);
        bs = GetComponent<BuildingScript>();
        animator = GetComponent<Animator>();
        if (bs.isGhost) {
            // Ghost cranes neither animate nor turn; they only show the diagonal reach squares.
            this.enabled = faceTowards.enabled = false;
            UpdateDiagonalGridVisibility();
        }

        bs.onUpgraded += UpdateSpeed;
        UpdateSpeed();
    }

    void UpdateDiagonalGridVisibility () {
        foreach (GameObject obj in diagonalSquares)
            obj.SetActive(bs.level2 > 0); // if any of the upgrades happened
    }

    /// <summary>
    /// Each level makes the crane three times faster: at level 2 durations are divided by 9 and the
    /// animator runs at 9 over the base duration.
    /// </summary>
    void UpdateSpeed () {
        faceTowards.duration = baseRotateDuration/Mathf.Pow(3, bs.level);
        pickUpAnimationDuration = basePickUpDuration/Mathf.Pow(3, bs.level);
        animator.speed = 1/pickUpAnimationDuration;
    }

    void Update () {
        // Published every frame so the building knows whether the crane is busy.
        bs.isCraneAndIdle = isIdle;

        // should no longer be allowed to produce something with no crane, and crane delivers both resources and consumables
        bool allowCrane = bs.state != BuildingScript.BuildingState.No_Power;

        // Without power both the rotation and the animation freeze where they are.
        faceTowards.allowUpdate = animator.enabled = allowCrane;

        if (allowCrane && !bs.isOnFire) {

            //--- IDLE STATE: Find a destination-source pair that needs things transporting
            if (state == CraneState.Idle) {
                // get sorted adjacent buildings
                if (bs.level2 >= 1) {
                    adjacentBuildings = bs.Get8AdjacentBuildings(BuildingType.None);
                } else {
                    adjacentBuildings = bs.Get4AdjacentBuildings(BuildingType.None);
                }
                // Ascending cranePriority, so lower values are served first as destinations and
                // sources.
                adjacentBuildings.Sort((BuildingScript a, BuildingScript b) => a.data.cranePriority.CompareTo(b.data.cranePriority));

                foreach (BuildingScript building in adjacentBuildings) {

                    // if bush is still growing, don't allow this step
                    if (building.buildingType == BuildingType.Farm && building.seedData != null)
                        continue;
                    // Crafting buildings only receive goods while they are producing something.
                    if (building.data.canCraftItems && !building.isProducingSomething)
                        continue;
                    if (building.data.isWildShrubAndCannotDeliverResourcesToIt)
                        continue;
                    
                    // check if building is empty for any consumable required
                    for (int i = 0; i < building.resourcesConsumed.Length; i++) {
                        // A slot is refilled only while below its maximum; the first match returns
                        // at once, so one trip is planned per frame at most.
                        if (building.currConsumables[i] < building.consumeMax[i] && itemToDeliver == (ItemType)(-1)) {
                            // look for any dropoff detecting this food type in their adjacent buildings
                            ItemType demandedConsumable = building.resourcesConsumed[i];
                            foreach (BuildingScript building2 in adjacentBuildings) {
                                // No transfers from one storage box to another, which would move
                                // goods back and forth between them.
                                if (building2.buildingType == BuildingType.Storage_Box && building.buildingType == BuildingType.Storage_Box)
                                    continue;

                                if (building2 == building)
                                    continue;

                                for (int j = 0; j < building2.resourcesProduced.Length; j++) {
                                    if (building2.currResources[j] > 0 && building2.resourcesProduced[j] == demandedConsumable) {
                                        // start assembling the trip
                                        itemToDeliver = demandedConsumable;
                                        sourceBuilding = building2;
                                        destinationBuilding = building;
                                        resourceIndexToTake = j;
                                        // i is the consumable slot in the destination and j the
                                        // resource slot in the source.
                                        resourceIndexToDeposit = i;
                                        isDeliveringFuel = false;
                                        state = CraneState.RotatingToSource;
                                        faceTowards.SetTargetToLookAt(sourceBuilding.transform);
                                        return;
                                    }
                                }
                            }
                        }
                    }

                    // check for fuel around
                    if (itemToDeliver == (ItemType)(-1) && building.data.fuelConsumed != (ItemType)(-1) && building.currFuel < building.data.maxFuel) {
                        // look for any dropoff detecting this food type in their adjacent buildings
                        ItemType demandedConsumable = building.data.fuelConsumed;
                        // Unlike consumables, this search does not skip the destination or
                        // storage-box pairs.
                        foreach (BuildingScript building2 in adjacentBuildings) {
                            for (int j = 0; j < building2.resourcesProduced.Length; j++) {
                                if (building2.currResources[j] > 0 && building2.resourcesProduced[j] == demandedConsumable) {
                                    // start assembling the trip
                                    itemToDeliver = demandedConsumable;
                                    sourceBuilding = building2;
                                    destinationBuilding = building;
                                    resourceIndexToTake = j;
                                    resourceIndexToDeposit = 0;
                                    isDeliveringFuel = true;
                                    state = CraneState.RotatingToSource;
                                    faceTowards.SetTargetToLookAt(sourceBuilding.transform);
                                    return;
                                }
                            }
                        }
                    }

                    if (itemToDeliver != (ItemType)(-1))
                        break;
                }
            }

            //--- ROTATING TO SOURCE ANIMATION STATE
            else if (state == CraneState.RotatingToSource) {
                // cancel if source no longer exists
                if (sourceBuilding == null) {
                    // A source destroyed mid-rotation cancels the trip.
                    SetStateToIdle();
                    return;
                }

                // if target reached, go to take state
                if (faceTowards.isFacingTarget) {
                    state = CraneState.Taking;
                    faceTowards.enabled = false; //-- also legacy, since allow update is toggled now.
                    // Animation events on this clip call ActivateItembox and then
                    // RotateToDestination.
                    animator.Play("CraneTakeAnim", -1, 0f);
                }
            }

            //--- ROTATING TO DESTINATION ANIMATION STATE
            else if (state == CraneState.RotatingToDestination) {
                // check if deposit still exists
                if (destinationBuilding == null) {
                    SetStateToIdle();
                    return;
                }

                // if target reached, go to transfer to deposit and to take state            
                if (faceTowards.isFacingTarget) {
                    state = CraneState.Dropping;
                    faceTowards.enabled = false;
                    // Animation events on this clip call DeactivateItembox and then
                    // SetStateToIdle.
                    animator.Play("CraneDepositAnim", -1, 0f);
                }
            }
        }
    }

    /// <summary>
    /// Take-animation event; the stock is checked again because it may have been used up while the
    /// crane was rotating.
    /// </summary>
    public void ActivateItembox () {
        itemBox.gameObject.SetActive(true);

        // take resources from source building
        if (sourceBuilding.currResources.Length > resourceIndexToTake && sourceBuilding.currResources[resourceIndexToTake] > 0) {
            // Carries the item's carry amount, capped at what the source holds: carry 5 with 2 in
            // stock takes 2.
            resourcesCarried = ItemData.GetCarryAmount(itemToDeliver);
            if (resourcesCarried > sourceBuilding.currResources[resourceIndexToTake]) {
                resourcesCarried = sourceBuilding.currResources[resourceIndexToTake];
            }
            sourceBuilding.TakeOutResources(resourceIndexToTake, resourcesCarried);
            // Show the object being carried
            itemBox.gameObject.SetActive(true);
            itemBox.UpdateMesh (itemToDeliver, -100, true);
        }
        else {
            // source lost its item - cancel delivery
            SetStateToIdle();
        }
    }

    public void DeactivateItembox () {
        // deposit it in the deposit
        if (isDeliveringFuel) {
            // Fuel goes into the fuel store; other goods go through the manager into the recorded
            // consumable slot.
            destinationBuilding.InsertFuel(resourcesCarried);
        } 
        else if (destinationBuilding.currConsumables.Length > resourceIndexToDeposit) {
            BuildingManager.instance.addConsumablesInto(destinationBuilding.arrayIndex, resourcesCarried, resourceIndexToDeposit);
        }
        itemBox.gameObject.SetActive(false);
    }

    // called as onAnimationFinish
    public void RotateToDestination () {
        state = CraneState.RotatingToDestination;
        if (destinationBuilding != null) {
            faceTowards.SetTargetToLookAt(destinationBuilding.transform);
        }
    }

    // called as onAnimationFinish
    public void SetStateToIdle () {
        state = CraneState.Idle;
        itemBox.gameObject.SetActive(false);
        faceTowards.SetTargetToLookAt(null);
        itemToDeliver = (ItemType)(-1);
        sourceBuilding = destinationBuilding = null;
        animator.Play("Default State", -1, 0f); // reset the crane!
    }
}
