/*
 * Runs one character's need-seeking and navigation every frame. Update acts only on the master or
 * in single player, and only while the NavMeshAgent is enabled. It walks an ordered chain of check
 * methods; the first check that finds a building starts the walk there, reserves a slot on that
 * building and changes state. On later frames the branch for that state detects arrival and then
 * takes the item, interacts, sits or works. Every trip goes through Move, which either calls
 * SetDestination directly or calculates a path synchronously and tries the building's backup
 * destinations, depending on two game-data flags. The fields state, currentDestination and
 * canWander are shared by all branches, and when nothing else claims the frame the Wanderer
 * component moves the character instead.
 */
using System;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

/// <summary>
/// The members agent, currentDestination and interactionRange are used here but declared in the
/// base class chain, so the navigation target and arrival radius are shared with that code.
/// </summary>
public class AgentAI : MovementAI
{
    /// <summary>
    /// Selects which Update branch runs. The need checks only start new trips from Idle, and Move
    /// turns Idle into Walking when it succeeds.
    /// </summary>
    public CharState state;

    Animator animator;

    /// <summary>
    /// Reads the Animator parameter on every access instead of caching it; animator is only
    /// assigned in Awake.
    /// </summary>
    public bool isWalking => animator.GetBool("isWalking");

    public bool isSitting => animator.GetBool("isSitting");

    Wanderer wanderer;
    Transform target;

    Character character;

    [Tooltip("If true, will try to eat when hungry, rest when injured, go to church when unhappy, etc")]
    public bool tryToMeetNeeds = true;
    public bool canBeAssignedToBuildings = true;

    [Header("Auto assigned")]
    public bool canWander;
    /// <summary>
    /// Assigned only for characters whose isBot is true; every read of bot here sits behind an
    /// isBot test.
    /// </summary>
    Bot bot;
    DoJobs doJobs;
    /// <summary>
    /// Set when GoToNearestBuildingToInteractIfItExists starts a trip. It is cleared on arrival in
    /// the Walking branch or by StopGoingToInteractWithRock, and it tells the Walking branch to
    /// release the reservation taken for the trip.
    /// </summary>
    public bool isWalkingToBuildingToInteract;

    /// <summary>
    /// Holds float.MaxValue while the agent's path is still pending, so checks such as
    /// remainingDistance &lt;= interactionRange cannot fire on a stale value from the previous
    /// path.
    /// </summary>
    public float remainingDistance;
    /// <summary>
    /// Captured right after a destination is set in Move, so it reflects the agent's remaining
    /// distance at the moment the trip began.
    /// </summary>
    public float currentPathTotalDistance;

    /// <summary>
    /// Copied from agent.speed once in Awake; it stays 0 when no NavMeshAgent is present.
    /// </summary>
    public float baseSpeed { get; private set; }
    /// <summary>
    /// Only UpdateAgentEnabled writes this, and it only ever takes the values 0 and 1.
    /// </summary>
    public float finalSpeedMult { get; private set; }

    
    [Tooltip("If true, adjust the animator's 'forward' speed attribute based on move speed")]
    public bool isHuman = true;
    public bool allowWander = true;

    /// <summary>
    /// Decremented every Update frame with no floor, so it keeps falling below zero.
    /// Assigned-building work needs it at or below 0.
    /// </summary>
    public float interactCooldown;
    /// <summary>
    /// UpdateAgentEnabled reads this; a change only takes effect the next time that method is
    /// called.
    /// </summary>
    public bool isBotPoweredDownDueToNoPoweredAiHub;

    /// <summary>
    /// Counts seconds spent at a food source that has nothing left. It is reset when food is taken
    /// or after the 10-second give-up in Update.
    /// </summary>
    float durationWaitingForMeal;
    /// <summary>
    /// Grows by the frame time on every Update frame in which no dining table can be found.
    /// </summary>
    float durationWaitingForVacantTable;

    void Awake()
    {
        character = GetComponent<Character>();

        // Fetched only for bots, so on every other character bot stays null. character must be
        // fetched first because this test reads it.
        if(character.isBot)
            bot = GetComponent<Bot>();
        
        doJobs = GetComponent<DoJobs>();

        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        wanderer = GetComponent<Wanderer>();

        // Outside game and AI simulator scenes, need-seeking and building assignment are both
        // switched off, which leaves jobs and wandering as the only behaviour.
        if (!Scenes.isGameScene && !Scenes.isAISimulatorScene)
        {
            tryToMeetNeeds = canBeAssignedToBuildings = false;
        }

        // Some objects may have no NavMeshAgent. Update then returns early every frame, and
        // baseSpeed keeps its default.
        if (agent)
        {
            agent.enabled = true;
            baseSpeed = agent.speed;
        }

        // Sets the initial speed multiplier from the character's current flags.
        UpdateAgentEnabled();
    }

    /// <summary>
    /// If true then ai paused for the assassination cinematic. Used so that assisnation cinematics can work fine but if actual death happens set state to idle so that uitlity AI etc work fine
    /// </summary>
    public bool isAiPaused { get; private set; }

    /// <summary>
    /// Stores the state that PauseAI replaces with Fainted, so ResumeAI can put it back.
    /// </summary>
    CharState previousCharStateBeforeFainting;

    /// <summary>
    /// Freezes this character so that during the assassination cinematics, he wont continue to move.
    /// </summary>
    public void PauseAI()
    {

        // Pause and resume must be paired. A second PauseAI before ResumeAI would save Fainted as
        // the state to restore.
        isAiPaused = true;
        previousCharStateBeforeFainting = state;
        state = CharState.Fainted;
        UpdateAgentEnabled();
    }


    /// <summary>
    /// Allow this character to continue moving after assassination cinematics
    /// </summary>
    public void ResumeAI()
    {
        isAiPaused = false;
        UpdateAgentEnabled();
        // isAiPaused is cleared before UpdateAgentEnabled runs so the multiplier can go back to 1,
        // and the saved state is restored after that.
        state = previousCharStateBeforeFainting;
    }
    /// <summary>
    /// Despite its name, this sets finalSpeedMult, not agent.enabled. The value is 0 while any
    /// blocking flag holds and 1 otherwise. Nothing polls it, so callers must invoke it after
    /// changing any of these flags.
    /// </summary>
    public void UpdateAgentEnabled()
    {
        if (character.isInteracting 
            || character.isDrinkingAtBar 
            || character.isPassedOut 
            || isAiPaused
            || isBotPoweredDownDueToNoPoweredAiHub)
        {
            finalSpeedMult = 0;
            return;
        }

        finalSpeedMult = 1;
    }


    /// <summary>
    /// Returns false while more than 30 units of ice-cream buff remain. Otherwise it tries the
    /// nearest Desert_Stand, then the nearest storage holding Snack_Lv1, and on a successful walk
    /// reserves an item and enters GoingToTakeFood, whose Update branch takes the item and then
    /// looks for a dining table.
    /// </summary>
    public bool CheckIfGotIceCreamToEat()
    {
        if(character.iceCreamBuffDuration > 30)
            return false;

        BuildingScript bs = BuildingManager.instance.getNearestSpot(BuildingType.Desert_Stand, character, 1, false);
        if (bs == null)
        {
            bs = GetNearestStorageWithStatToRestore(ItemType.Snack_Lv1);
        }

        if (bs == null)
            return false;

        // Assumes the building has at least one depositHere point, because the walk target is
        // taken from the first one.
        Vector3 foodTablePosition = bs.depositHere[0].transform.position;

        if (Move(foodTablePosition, bs))
        {
            currentDestination = bs;
            // The reservation counter and name list are indexed by resourceIndexToTakeFood. The
            // GoingToTakeFood branch of Update decrements them again when the item is taken.
            bs.peopleComingToTake[resourceIndexToTakeFood]++;
            bs.peopleNamesComingToTake[resourceIndexToTakeFood].Add(character);
            state = CharState.GoingToTakeFood;

            return true;
        }

        return false;
    }

    public bool canEatAtCookhouse(BuildingType buildingType)
    {
        // All three conditions must hold: the type is Cookhouse, hunger is at or below
        // cookhouseMinHunger, and eatCooldown has run out.
        return buildingType == BuildingType.Cookhouse && character.hunger <= Game.current.cookhouseMinHunger && character.eatCooldown <= 0f;
    }

    public bool canEatFromBoozeBarrel(BuildingType buildingType)
    {
        if (buildingType == BuildingType.Booze_Barrel)
        {
            // Either low hunger or low thirst qualifies, both compared against the same
            // cookhouseMinHunger threshold; the cooldown still has to have expired.
            if (character.hunger <= Game.current.cookhouseMinHunger || character.thirst <= Game.current.cookhouseMinHunger)
            {
                return character.eatCooldown <= 0f;
            }
        }
        return false;
    }

    /// <summary>
    /// Set to true on every false return, including when the building type does not match or the
    /// character is not hungry; only a trip that actually starts leaves it false.
    /// </summary>
    public bool isHungryAndCouldNotFindCookhouseWithAvailableMeals;
    /// <summary>
    /// Array index shared by every reservation made in the food, coffee, ice-cream and
    /// storage-drink checks, and by the take-out in the GoingToTakeFood branch.
    /// </summary>
    public int resourceIndexToTakeFood;
    public bool checkIfHungryAndShouldGoToCookhouse(BuildingType buildingType)
    {
        isHungryAndCouldNotFindCookhouseWithAvailableMeals = false;

        if (canEatAtCookhouse(buildingType) || canEatFromBoozeBarrel(buildingType))
        {

            BuildingScript bs = BuildingManager.instance.getNearestSpot(buildingType, character, 1, false);
                
            // The storage fallback needs low hunger. Example: a Booze_Barrel check passed only
            // because of low thirst, and no barrel is found, so no storage is tried and the method
            // returns false.
            if (bs == null && character.hunger <= Game.current.cookhouseMinHunger)
            {
                //If hungry, check storage containers to see whether there still got spare food/crops to eat. It can be stored in storage, box or fridge.
                bs = GetNearestStorageWithStatToRestore(ItemType.Food_Lv1);
            }

            if (bs == null)
            {
                isHungryAndCouldNotFindCookhouseWithAvailableMeals = true;
                return false;
            }

            // A Cookhouse puts customers at customerStandHere. Barrels and storage found by the
            // fallback have no Cookhouse component, so the first depositHere point is used
            // instead.
            Cookhouse cookhouse = bs.GetComponent<Cookhouse>();
            bool cookhouseExists = cookhouse != null;

            Vector3 foodTablePosition = bs.depositHere[0].transform.position;
            if(cookhouseExists)
                foodTablePosition = cookhouse.customerStandHere.position;

            // Success means the destination was set, so the reservation below is only made for
            // characters that are actually walking there.
            if (Move(foodTablePosition, bs))
            {
                currentDestination = bs;
                bs.peopleComingToTake[resourceIndexToTakeFood]++;
                bs.peopleNamesComingToTake[resourceIndexToTakeFood].Add(character);

                state = CharState.GoingToTakeFood;

                isHungryAndCouldNotFindCookhouseWithAvailableMeals = false;
                return true;
            }

            isHungryAndCouldNotFindCookhouseWithAvailableMeals = true;
            return false;
        }
        else
        {
            isHungryAndCouldNotFindCookhouseWithAvailableMeals = true;
            return false;
        }
    }

    /// <summary>
    /// Searches only one kind of container: Storage_Box when the game data says storage boxes
    /// exist, and plain Storage otherwise.
    /// </summary>
    BuildingScript GetNearestStorageWithStatToRestore(ItemType itemType)
    {
        if (Main.instance.gameData.hasStorageBox)
        {
            //If hungry, check storage containers to see whether there still got spare food/crops to eat. It can be stored in storage, box or fridge.
            return BuildingManager.instance.getNearestSpot(BuildingType.Storage_Box, character, 1, false, itemType);
        }
        else
        {
            //If hungry, check storage containers to see whether there still got spare food/crops to eat. It can be stored in storage, box or fridge.
            return BuildingManager.instance.getNearestSpot(BuildingType.Storage, character, 1, false, itemType);
        }
    }


    public bool checkIfSleepyAndShouldGoToCoffeeMaker()
    {
        // Either test triggers a coffee trip. Example: with minimumRestBeforeBreaking at 60, a
        // rest value of 55 passes the second test even though it fails the first.
        if (character.rest <= 50f || character.rest <= Game.current.minimumRestBeforeBreaking)
        {
            BuildingScript bs = BuildingManager.instance.getNearestSpot(BuildingType.Coffee_Maker, character, 1, false);

            if (bs == null)
            {
                //If sleepy, check storage containers to see whether there still got spare coffee to drink. It can be stored in storage, box or fridge.
                bs = GetNearestStorageWithStatToRestore(ItemType.Coffee_Lv1);
            }

            if (bs == null)
            {
                return false;
            }

            Vector3 foodTablePosition = bs.depositHere[0].transform.position;

            if (Move(foodTablePosition, bs))
            {
                currentDestination = bs;
                bs.peopleComingToTake[resourceIndexToTakeFood]++;
                bs.peopleNamesComingToTake[resourceIndexToTakeFood].Add(character);
                // Coffee shares the GoingToTakeFood state, so after pickup it follows the same
                // dining-table flow as a meal.
                state = CharState.GoingToTakeFood;

                return true;
            }

            return false;

        }
        return false;
    }


    /// <summary>
    /// Only resets state and destination; reservation counters on the building are left as they
    /// are.
    /// </summary>
    public override void SetIdle()
    {
        state = CharState.Idle;
        currentDestination = null;
    }

    /// <summary>
    /// Lowest happiness/thirst at which AI will try to visit bars. Set to a threshold which both beer and juice will restore, unless AI is low in both, so that he will try their luck either way. Beverages restore different amts of happiness/thirst based on settings. Must be <=80 (beer), <=100 (juice)
    /// </summary>
    bool hasLowThirstOrHappiness => character.happiness <= 100 - Toolbox.HAPPINESS_RESTORED_AT_HAPPYPLACES || character.thirst <= 80f;

    /// <summary>
    /// The bar needs the bar cooldown to have expired and low thirst or low happiness, as defined
    /// in the property above.
    /// </summary>
    bool conditionToVisitBar(BuildingType buildingType) => buildingType == BuildingType.Bar && character.barCooldown <= 0f && hasLowThirstOrHappiness;
    /// <summary>
    /// The water tank has its own thirst threshold from the game settings and uses drinkCooldown
    /// rather than barCooldown.
    /// </summary>
    bool conditionToVisitTank(BuildingType buildingType) => buildingType == BuildingType.Water_Tank && character.thirst <= Game.current.waterTankMinThirst && character.drinkCooldown <= 0f;

    public bool foundAvailableWaterTank;
    public bool foundAvailableBar;

    /// <summary>
    /// Only the flag for the type being checked is reset, so the other flag keeps the result of its
    /// own most recent check.
    /// </summary>
    public bool checkIfThirstyAndShouldGoToDrink(BuildingType buildingType)
    {
        if (buildingType == BuildingType.Bar)
        {
            foundAvailableBar = false;
        }
        else if (buildingType == BuildingType.Water_Tank)
        { 
            foundAvailableWaterTank = false;
        }
        
        if (conditionToVisitBar(buildingType) || conditionToVisitTank(buildingType))
        {
            // The search needs at least one Beverage_Lv1 and a free stand spot.
            BuildingScript bs = BuildingManager.instance.getNearestSpot(buildingType, character, 1, true, ItemType.Beverage_Lv1);

            if (bs == null)
            {
                return false;
            }

            //If theres a ready (cold) beer, go to break area. Else go to standhere
            bool moving = false;
            // A building with a waitingSpot is handled on arrival by SitInBarAndDrink; any other
            // building is handled by interact. The arrival branch makes the same test.
            if (bs.waitingSpot != null)
            {
                moving = Move(bs.waitingSpot.position, bs);
            }
            else
            {
                // If theres no ready ice cold beer, just go to standhere to drink water or warm beer
                moving = Move(bs.standHere[0].transform.position, bs);
            }

            if (moving)
            {
                currentDestination = bs;
                // This counter is decremented once, on arrival in the GoingToTankOrBarOrSnack
                // branch of Update, whether or not the drink succeeds.
                bs.peopleComingHereForWater++;
                state = CharState.GoingToTankOrBarOrSnack;
                if (buildingType == BuildingType.Bar)
                {
                    foundAvailableBar = true;
                }
                else if (buildingType == BuildingType.Water_Tank)
                {
                    foundAvailableWaterTank = true;
                }

                return true;
            }

            return false;
        }
        
        return false;
    }


    public bool checkIfThirstyAndHasStorageWithDrink()
    {
        // A fixed threshold of 50, not a game setting. The drink is picked up through the same
        // GoingToTakeFood flow as food.
        if (character.thirst <= 50f)
        {

            BuildingScript bs = GetNearestStorageWithStatToRestore(ItemType.Beverage_Lv1);

            if (bs == null)
            {
                return false;
            }

            Vector3 foodTablePosition = bs.depositHere[0].transform.position;

            if (Move(foodTablePosition, bs))
            {
                currentDestination = bs;
                bs.peopleComingToTake[resourceIndexToTakeFood]++;
                bs.peopleNamesComingToTake[resourceIndexToTakeFood].Add(character);

                state = CharState.GoingToTakeFood;

                return true;
            }

            return false;
        }

        return false;
    }


    public bool CheckIfHungryAndShouldGoToSnacktables(BuildingType buildingType)
    {
        // A strict comparison: hunger exactly equal to snackTableMinHunger does not trigger a
        // snack trip.
        if (character.hunger < Game.current.snackTableMinHunger)
        {
            BuildingScript bs = BuildingManager.instance.getNearestSpot(buildingType, character, 1, true);

            if (bs == null)
            {
                return false;
            }

            Vector3 foodTablePosition = bs.standHere[0].transform.position;

            if (Move(foodTablePosition, bs))
            {
                currentDestination = bs;
                // Snack stands share the water counter and the GoingToTankOrBarOrSnack state, so
                // arrival is handled by the same branch as tanks and bars.
                bs.peopleComingHereForWater++;
                state = CharState.GoingToTankOrBarOrSnack;

                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Only checks if building exists and if we can walk to it, if not just a a certain action AI should do like skill, wander, etc. Doesnt check other workign conditions
    /// </summary>
    bool GoToNearestBuildingToInteractIfItExists(BuildingType buildingType, int minimumProducts, bool requiresFreeStandHereSpot)
    {
        // minimumProducts is passed straight to the search; every caller here except the recharge
        // check passes 0.
        BuildingScript bs = BuildingManager.instance.getNearestSpot(buildingType, character, minimumProducts, requiresFreeStandHereSpot);

        if (bs == null)
        {
            return false;
        }

        // MoveToBuilding walks to the first deposit point, else the first stand point, else the
        // building's centre.
        if (MoveToBuilding(bs))
        {
            currentDestination = bs;

            // A reservation is made only when the caller requires a free spot and the building's
            // data opts into reserving on approach. The Contains test keeps the character listed
            // at most once.
            if (requiresFreeStandHereSpot && bs.data.reserveSpotWhenNpcWalksTowardBuilding)
            {
                bs.peopleComingHereToInteract++;
                if (!bs.charactersComingToInteract.Contains(character))
                {
                    bs.charactersComingToInteract.Add(character);
                }
            }

            // The Walking branch reads this flag on arrival to release the reservation made above.
            isWalkingToBuildingToInteract = true;
            return true;
        }

        // When the game-data flag is on and a Rock on island 0, on the character's own island,
        // cannot be reached, the character is teleported to its first deposit point. The method
        // still returns false, so no trip is recorded.
        if (Main.instance.gameData.teleportToRockHack && buildingType == BuildingType.Rock && bs.island == character.island && bs.island == 0)
        {
            Debug.LogWarning(name + " unable to MoveToRock due to AI bug(?). but since it legitimately exists, we help player cheat by teleporting them to the rock if not they get stuck permanently. This is a temp hotfix for v0.66.12. TODO: find out why AI actually breaks");
            character.Teleport(bs.depositHere[0].transform.position);
        }
        return false;
    }

    /// <summary>
    /// Undoes a trip started by GoToNearestBuildingToInteractIfItExists. It assumes
    /// currentDestination is set and that a reservation was counted on it.
    /// </summary>
    public void StopGoingToInteractWithRock()
    {
        currentDestination.peopleComingHereToInteract--;
        currentDestination.charactersComingToInteract.Remove(character);
        currentDestination = null;
        isWalkingToBuildingToInteract = false;
        state = CharState.Idle;   
    }

    public bool isABotAtZeroPower => character.isBot && character.electricity <= 0;
    /// <summary>
    /// Calls getNearestSpot on every read, and uses UnityEngine.Object's implicit bool conversion:
    /// a found station counts as true.
    /// </summary>
    public bool isBotAtLowPowerAndRechargeStationWithBatteryAndSpotIsAvailable => character.isBot && character.hasLowPower && BuildingManager.instance.getNearestSpot(BuildingType.Recharge_Station, character, 1, true);
    /// <summary>
    /// Read by CheckIfCanGoToWorkAtAssignedToBuilding to keep bots with no power, or low-powered
    /// bots with a station available, away from work.
    /// </summary>
    public bool isBotAtLowEnoughPowerToStopWorking => isABotAtZeroPower || isBotAtLowPowerAndRechargeStationWithBatteryAndSpotIsAvailable;
    public bool CheckIfNeedsToRechargeAtStation()
    {
        if (!character.isBot)
            return false;

        // The bot must be below its own lowPowerThreshold, and a station with at least one product
        // and a free spot must be reachable. This check runs without tryToMeetNeeds.
        return character.electricity < bot.lowPowerThreshold && GoToNearestBuildingToInteractIfItExists(BuildingType.Recharge_Station, 1, true);
    }

    public bool isInjuredAndHasMattressWithMedicine;
    public bool checkIfInjuredAndShouldGoToMattress()
    {
        if (character.isInjured)
        {
            // Passes 0 as the product minimum, so any mattress with a free spot qualifies.
            isInjuredAndHasMattressWithMedicine = GoToNearestBuildingToInteractIfItExists(BuildingType.Mattress, 0, true);
            return isInjuredAndHasMattressWithMedicine;
        }
        else
        {
            isInjuredAndHasMattressWithMedicine = false;
            return isInjuredAndHasMattressWithMedicine;
        }
    }


    /// <summary>
    /// Example: maxHappiness 100 gives 95. canPray compares happiness against the literal 95, not
    /// against this property.
    /// </summary>
    public int prayHappinessThreshold => character.maxHappiness - 5;

    public bool canPray => character.happiness <= 95f && character.prayCooldown <= 0f;
    /// <summary>Checks if AI is low on happiness and church exists. If so, he will try to pray. If he cannot pray (sick, etc) then he will try do some other stuff to restore happiness like wander, trashbin, etc</summary>
    public bool isAbleToFindChurch;
    public bool CheckIfCanPray()
    {

        if (canPray)
        {
            isAbleToFindChurch = GoToNearestBuildingToInteractIfItExists(BuildingType.Church, 0, true);
            return isAbleToFindChurch;
        }
        else
        {
            isAbleToFindChurch = false;
            return isAbleToFindChurch;
        }
    }

    /// <summary>
    /// The &amp;&amp; chain short-circuits, so the walk to the building only starts once the stat
    /// and cooldown tests have passed.
    /// </summary>
    public bool CheckIfCanSlide() => character.happiness <= 95f && character.slideCooldown <= 0f && GoToNearestBuildingToInteractIfItExists(BuildingType.Water_Slide, 0, true);
    public bool CheckIfCanDance(BuildingType danceFloor, float characterDanceCooldown) => character.happiness <= 95f && characterDanceCooldown <= 0f && !character.isInjured && GoToNearestBuildingToInteractIfItExists(danceFloor, 0, true);
    public bool CheckIfCanRideBull() => character.happiness <= 95f && character.rideBullCooldown <= 0f && !character.isInjured && GoToNearestBuildingToInteractIfItExists(BuildingType.Mechanical_Bull, 0, true);
    /// <summary>
    /// Has no stat or cooldown condition. Any idle character that reaches this branch walks to the
    /// statue if one exists.
    /// </summary>
    public bool CheckIfCanWorship() => BuildingManager.instance != null && GoToNearestBuildingToInteractIfItExists(BuildingType.Player_Statue, 0, true);

    /// <summary>
    /// Whichever threshold is higher decides. Example: with rockMinSleep 30 and
    /// minimumRestBeforeBreaking 40, a rest value of 35 already counts as tired.
    /// </summary>
    public bool isTired => character.rest <= Game.current.rockMinSleep || character.rest <= Game.current.minimumRestBeforeBreaking;
    public bool isTiredAndCouldFindARock;
    /// <summary>
    /// Takes the building type as a parameter so the caller can pick Rock or Rock_FV.
    /// </summary>
    public bool CheckIfCanGoToRest(BuildingType type)
    {
        if (isTired)
        {
            isTiredAndCouldFindARock = GoToNearestBuildingToInteractIfItExists(type, 0, true);
            return isTiredAndCouldFindARock;
        }
        else
        {
            isTiredAndCouldFindARock = false;
            return isTiredAndCouldFindARock;
        }

    }


    public bool foundSchool;

    public bool CheckIfHasSomethingToLearnAndCanGoToSchool()
    {
        // Only characters that can learn, and that have a trait currently selected, look for a
        // school. foundSchool is not touched when this test fails.
        if (character.canLearnNewTraitsAndLevelThemUp && character.learner.traitBeingLearnt != null)
        {
            foundSchool = GoToNearestBuildingToInteractIfItExists(BuildingType.School, 0, true);
            return foundSchool;
        }
        return false;
    }

    /// <summary>
    /// Set to true at the start of each Update and to false only in its final fallback branch.
    /// </summary>
    public bool ableToMeetNeeds;
    /// <summary>
    /// Accumulates while the character is idle with minimum stats but nothing could be done; it is
    /// reset whenever the character is working.
    /// </summary>
    public float durationIdleWaitingToMeetNeedsWhileLowStats;

    /// <summary>
    /// Debug button
    /// </summary>
    public void DebugSetDestinationToTargetBuildingAgain()
    {
        if (currentDestination != null)
        {
            // If the walk cannot be set, a message is shown and the agent is sent straight to the
            // first deposit point, bypassing Move's bookkeeping.
            if (!MoveToBuilding(currentDestination))
            {
                MessageScript.instance.DisplayMessageWithKey("Failed to re-set destination");
                if (currentDestination.depositHere.Length > 0 && currentDestination.depositHere[0] != null)
                {
                    agent.SetDestination(currentDestination.depositHere[0].transform.position);
                }
            }
            else
            {
                MessageScript.instance.DisplayMessageWithKey("Successfully re-set destination");
            }
        }
    }
    
    //debug 2022-11-12
    public float overdriveDuration;
    
    // debug
    public int stateId;

    void Update()
    {
        // Runs before the master check, so it happens on every client.
        HandlePooping();
        
        if (tryToMeetNeeds && character.hasMinimumStats && character.isWorking && !character.isOnMission)
        {
            // overdriveDuration counts seconds of work while needs are enabled and minimum stats
            // hold. The final branch of this method resets it when the character is idle.
            overdriveDuration += Time.deltaTime;
            durationIdleWaitingToMeetNeedsWhileLowStats = 0;
        } 

        
        // Everything below runs only on the master or in single player, and only with an enabled
        // agent.
        if (agent == null || agent.enabled == false || !PhotonManager.IsMasterOrSinglePlayer)
            return;
        
        var hasJob = doJobs != null && doJobs.hasJob;
        
        // Starting value for this frame. The branches below may set it either way, and the
        // wanderer only runs at the end if it is still true.
        canWander = tryToMeetNeeds == false && hasJob == false 
                                            && state == CharState.Idle;

        // The value is MaxValue while a path is pending, so arrival tests cannot pass early.
        remainingDistance = agent.pathPending ? float.MaxValue : agent.remainingDistance;
        
        interactCooldown -= Time.deltaTime;

        ableToMeetNeeds = true;
        
        
        //debug
        stateId = 0;

        
        // ### update logic starts here
        if (hasJob)
        {
            // A job takes priority over every need and state. canWander stays false here because
            // hasJob is true.
            doJobs.DoJob(doJobs.job);
                // stateId only labels the branch taken for inspection; the numbers carry no other
                // meaning.
                stateId = 1;
        }
        else if (state == CharState.Idle 
                 && character.transformIntoChick != null 
                 && character.transformIntoChick.isTransformed)
        {
            // A transformed idle character skips need-seeking and wanders.
            canWander = true;
        }
        else if (state != CharState.Interacting_With_Building && !character.isOnMission)
        {
            // Checks run in priority order, and each call may start a walk. When state is not Idle
            // every check short-circuits on the state test, so control reaches the handler for the
            // current state further down.
            if (state == CharState.Idle && CheckIfNeedsToRechargeAtStation())
            {
                canWander = false;
                stateId = 3;
            }
            else if(tryToMeetNeeds && state == CharState.Idle && checkIfInjuredAndShouldGoToMattress())
            {
                    
                    stateId = 4;
            }
            else if (tryToMeetNeeds &&  state == CharState.Idle && CheckIfCanGoToRest(character.island == 7 ? BuildingType.Rock_FV : BuildingType.Rock))
            {
                    // On island 7 the Rock_FV variant is tried first.
                    stateId = 5;
            }
            else if(tryToMeetNeeds && state == CharState.Idle && CheckIfCanGoToRest(BuildingType.Rock))
            {
                // On island 7 this falls back to a plain Rock; on other islands it repeats the
                // same query.
                stateId = 5;
            }
            else if (tryToMeetNeeds && state == CharState.Idle &&
                     checkIfHungryAndShouldGoToCookhouse(BuildingType.Cookhouse))
            {
                    stateId = 6;
            }
            else if (tryToMeetNeeds && state == CharState.Idle &&
                     checkIfHungryAndShouldGoToCookhouse(BuildingType.Booze_Barrel))
            {
                    stateId = 8;
            }
            else if (tryToMeetNeeds && state == CharState.Idle &&
                     checkIfThirstyAndShouldGoToDrink(BuildingType.Bar))
            {
                    stateId = 9;
            }
            else if (tryToMeetNeeds && state == CharState.Idle &&
                     checkIfThirstyAndShouldGoToDrink(BuildingType.Water_Tank))
            {
                    stateId = 10;
            }
            else if (tryToMeetNeeds && state == CharState.Idle && checkIfThirstyAndHasStorageWithDrink())
            {
                    stateId = 11;
            }
            else if (tryToMeetNeeds && state == CharState.Idle && checkIfSleepyAndShouldGoToCoffeeMaker())
            {
                    stateId = 14;
            }
            else if(tryToMeetNeeds && state == CharState.Idle && CheckIfCanPray())
            {
                    stateId = 16;
            }
            else if(tryToMeetNeeds && state == CharState.Idle && CheckIfCanDance(BuildingType.Dance_Floor, character.danceCooldown))
            {
                    stateId = 17;
            }
            else if(tryToMeetNeeds && state == CharState.Idle && CheckIfCanDance(BuildingType.Gazebo, character.gazeboCooldown))
            {
                    stateId = 17;
            }
            else if(tryToMeetNeeds && state == CharState.Idle && CheckIfCanRideBull())
            {
                    stateId = 18;
            }
            else if(tryToMeetNeeds && state == CharState.Idle && CheckIfGotIceCreamToEat())
            {
                    // Comes after every stat check, so ice cream is only sought when no more
                    // pressing need found a building.
                    stateId = 19;
            }
            else if(tryToMeetNeeds && state == CharState.Idle && CheckIfCanSlide() && !character.isInjured)
            {
                    // The not-injured test runs after CheckIfCanSlide, so an injured character may
                    // already have been sent walking when this branch is rejected.
                    stateId = 20;
            }
            else if (tryToMeetNeeds && state == CharState.Idle && CheckIfHungryAndShouldGoToSnacktables(BuildingType.Snack_Stand))
            {
                    stateId = 22;
            }
            else if (state == CharState.Idle && CheckIfHasSomethingToLearnAndCanGoToSchool())
            {
                    stateId = 23;
            }
            else if(state == CharState.Idle && CheckIfCanWorship())
            {
                    stateId = 24;
            }
            else if (state == CharState.GoingToTakeFood)
            {
                // With no destination the state is left unchanged, and only the stateId label
                // records the case.
                if (currentDestination == null)
                {
                    stateId = 30;
                }
                else
                {
                    // Arrival here is judged by the agent's remaining path distance, not by the
                    // position check other branches use.
                    if (remainingDistance <= interactionRange)
                    {
                        // Takes one unit, releases this character's reservation, hands the item to
                        // carryItem and moves on to looking for a dining table.
                        if (!currentDestination.hasNoResources())
                        {
                            state = CharState.FindingNearestDiningTable;
                            int index = resourceIndexToTakeFood;
                            currentDestination.TakeOutResources(index, 1);
                            currentDestination.peopleComingToTake[index]--;
                            currentDestination.peopleNamesComingToTake[index].Remove(character);
                            character.carryItem.CarryItemType(currentDestination.resourcesProduced[index]);
                            currentDestination = null;

                            durationWaitingForMeal = 0f;
                            stateId = 31;
                        }
                        else
                        {
                            // Waits at an empty source for up to 10 seconds; about 600 frames at
                            // 60 fps. After that the character goes idle, wanders and gives up its
                            // index 0 reservation.
                            durationWaitingForMeal += Time.deltaTime;

                            if (durationWaitingForMeal >= 10f)
                            {
                                state = CharState.Idle;
                                canWander = true;
                                durationWaitingForMeal = 0f;
                                // No more in-queue for that food item (cooked food).
                                //+assumption +hack is that we go to cookhouse first/exclusively, so food index = 0 always

                                int index = 0;
                                currentDestination.peopleComingToTake[index]--;
                                currentDestination.peopleNamesComingToTake[index].Remove(character);
                            }

                            // Speaks the request on every waiting frame, including the frame on
                            // which it gives up.
                            string spriteTag = Item.GetSprite(currentDestination.resourceProduced);
                            character.speaker.speak(
                                string.Format(LoadMessageStrings.GetKey("speaker_can_i_have_food"), spriteTag), -1f);
                            stateId = 32;

                        }


                    }
                }


            }
            else if (state == CharState.FindingNearestDiningTable)
            {
                BuildingScript bs = null;


                // On island 7 the Dining_Table_FV variant is searched instead of Dining_Table.
                if (character.island != 7)
                {
                    bs = BuildingManager.instance.getNearestSpot(BuildingType.Dining_Table, character, 0, true);
                }
                else
                {
                    bs = BuildingManager.instance.getNearestSpot(BuildingType.Dining_Table_FV, character, 0, true);
                }

                // With no free table the character says so and wanders. After 10 seconds of
                // continuous wandering in this state, the check at the end of Update makes them
                // eat on the spot.
                if (bs == null)
                {
                    if (SaveLoad.settings.SinglishMode)
                    {
                        character.speaker.speak("No dining tables? How to eat liddat?", Color.yellow);
                    }
                    else
                    {
                        character.speaker.speak(LoadMessageStrings.GetKey("I need a dining table."), Color.yellow);
                    }

                    canWander = true;


                    durationWaitingForVacantTable += Time.deltaTime;

                    stateId = 33;
                }
                else
                {
                    currentDestination = bs;
                    // The result of the move is ignored, so the state advances even if no path was
                    // set.
                    MoveToBuilding(bs);
                    state = CharState.GoingToDiningTableToEat;
                    stateId = 34;
                }


            }
            else if (state == CharState.GoingToDiningTableToEat)
            {
                if (currentDestination == null)
                {
                    // A cleared destination sends the character back to searching for a table.
                    state = CharState.FindingNearestDiningTable;
                    stateId = 38;
                }
                else
                {
                    if (CheckIfNearbyCurrentDestinationPosition())
                    {
                        // On success the destination is cleared. On failure it is kept and the
                        // character wanders, so the interaction is retried if they come back
                        // within range before the 10-second fallback.
                        bool isEating = currentDestination.interact(character);

                        if (isEating)
                        {
                            currentDestination = null;
                        }
                        else
                        {
                            canWander = true;
                        }

                        stateId = 39;
                    }
                }
            }
            else if (state == CharState.GoingToTankOrBarOrSnack)
            {
                if (currentDestination == null)
                {
                    Debug.LogWarning(name + ": This should never happen. I came to the bar/tank/snackTable but it's null.\n" +
                                             "Likely cause: Water tank run out of water? Thus wanderingAI.interact failed, returning a false and setting currDestination to null.\n" +
                                             "This tends to happen as characters can drink more than 1 water at a time, but JobManager's check assume every1 drinks only 1 water when telling ppl to come here.");
                    state = CharState.Idle;
                }
                else
                {
                    if (CheckIfNearbyCurrentDestinationPosition())
                    {
                        // Uses the same waitingSpot test as checkIfThirstyAndShouldGoToDrink, to
                        // match how the walk was aimed.
                        if (currentDestination.waitingSpot != null)
                        {
                                
                            // otherwise if we arrived from the builfing sitHere, drink!
                            bool drinkSuccess = currentDestination.SitInBarAndDrink(character, true);
                            if (!drinkSuccess)
                            {
                                canWander = true;
                                Debug.LogWarning(name + " came to the bar but it was full or had no drinks. :(");
                            }

                        }
                        else
                        {
                            bool isInteracting = currentDestination.interact(character);
                            if (!isInteracting)
                            {
                                canWander = true;
                            }
                        }
                        // Releases the water reservation exactly once per trip, whether or not the
                        // drink or interaction worked.
                        currentDestination.peopleComingHereForWater--;
                        currentDestination = null;
                    }
                        
                    stateId = 40;
                }
            }
            else
            {
                // Reached when no need was met while idle, or when the state has no handler above.
                ableToMeetNeeds = false;

                // Counts idle time while the character has minimum stats and needs are enabled,
                // and resets the work counter.
                if (tryToMeetNeeds && character.hasMinimumStats)
                {
                    if (state == CharState.Idle)
                    {
                        overdriveDuration = 0;
                        durationIdleWaitingToMeetNeedsWhileLowStats += Time.deltaTime;
                    }
                    
                    stateId = 42;
                }
                
                

                if (state == CharState.MovingToAssignedBuilding)
                {
                    // On arrival the character starts work; if the building refuses, the character
                    // goes back to Idle.
                    if (CheckIfNearbyCurrentDestinationPosition())
                    {
                        if (!character.assignedBuilding.Work(character))
                        {
                            SetIdle();
                        }
                    }

                    canWander = false;
                    stateId = 43;
                }
                else if (CheckIfCanGoToWorkAtAssignedToBuilding())
                {
                    // Move first turns Idle into Walking, and the next line then replaces that
                    // with MovingToAssignedBuilding.
                    if (state != CharState.MovingToAssignedBuilding && MoveToBuilding(character.assignedBuilding))
                    {
                        state = CharState.MovingToAssignedBuilding;
                        canWander = false;
                    }

                    stateId = 44;
                }
                else if (state == CharState.Walking)
                {
                    // Generic arrival: BeginInteract runs, and if the trip reserved a spot the
                    // reservation is handed back whatever the result.
                    if (currentDestination != null && CheckIfNearbyCurrentDestinationPosition())
                    {
                        var b = currentDestination.BeginInteract(character);

                        if (currentDestination.data.reserveSpotWhenNpcWalksTowardBuilding && isWalkingToBuildingToInteract)
                        {
                            currentDestination.peopleComingHereToInteract--;
                            currentDestination.charactersComingToInteract.Remove(character);
                        }

                        isWalkingToBuildingToInteract = false;

                        // A refused interaction keeps the destination and lets the character
                        // wander.
                        if (b)
                        {
                            currentDestination = null;
                        }
                        else
                        {
                            canWander = true;
                            Debug.LogWarning(name + " couldnt interact with " + currentDestination.name);
                        }

                        stateId = 45;
                    }
                    else if (isWalkingToBuildingToInteract)
                    {
                        // The character is still on the way to the building; a stopped agent is
                        // only logged.
                        if (agent.isStopped)
                        {
                            print("Agent somehow stopped");
                        }

                        stateId = 48;
                    }
                    else if (remainingDistance < 0.5f)
                    {
                        // Reached when the character is within half a unit of the end of a walk
                        // that had no building interaction, so the state returns to Idle.
                        Debug.LogError(name + " is still walking whn he shld be idle. " + (currentDestination == null ? "Null" : currentDestination.name));
                        state = CharState.Idle;

                        stateId = 49;
                    }
                    else
                    {
                        // Any other walk, such as one the wanderer started, keeps wandering.
                        canWander = true;
                        stateId = 50;
                    }
                }
                else
                {
                    canWander = true;
                    stateId = 50;
                }
            }
        }
        
        
        // durationWandering is zeroed on every frame without wandering, so the 10-second test
        // measures continuous wandering only.
        if (canWander && allowWander)
        {
            wanderer.Wander(state);

            if (wanderer.durationWandering >= 10f && (state == CharState.GoingToDiningTableToEat || state == CharState.FindingNearestDiningTable))
            {
                print("Character shld sit on the floor and eat");
                // The character eats without a table, says so and goes idle; return ends this
                // frame's update.
                character.eatInstantly();
                character.speaker.speak(LoadMessageStrings.GetKey("I had to stand and eat"), Color.yellow);
                state = CharState.Idle;
                return;
            }
        }
        else
        {
            wanderer.durationWandering = 0f;
        }
    }

    public bool CheckIfCanGoToWorkAtAssignedToBuilding()
    {
        // A bot with too little power never goes to work, whatever else holds.
        if (isBotAtLowEnoughPowerToStopWorking)
        {
            return false;
        }

        if (canBeAssignedToBuildings)
        {
            // && binds tighter than ||, so the last group passes in three cases: the building has
            // no worker; it is Working with room left, counting walkers plus those inside against
            // maxCharactersAssigned; or it is Working and its data allows assignment. Example: max
            // 3, one walking and one inside gives 2 < 3, so the test passes.
            if (!character.isInjured && character.assignedBuilding != null && !character.assignedBuilding.isDepleted && 
                (state == CharState.Idle || state == CharState.MovingToAssignedBuilding) &&
                state != CharState.Interacting_With_Building && 
                interactCooldown <= 0f && 
                !character.assignedBuilding.isOnFire
                && character.assignedBuilding.freeSpots > 0
                && (character.assignedBuilding.state == BuildingScript.BuildingState.No_Worker ||
                    character.assignedBuilding.state == BuildingScript.BuildingState.Working && 
                    character.assignedBuilding.charactersComingToInteract.Count + character.assignedBuilding.characters.Count <
                            character.assignedBuilding.maxCharactersAssigned ||
                    character.assignedBuilding.state == BuildingScript.BuildingState.Working && character.assignedBuilding.data.canAssignWorkers))
            {
                    
                if (character.doJobs.canWorkAtAssignedBuildings)
                {
                    // Characters below minimum stats go straight to work; the others only go once
                    // the character reports it is not overworked and has waited idle long enough.
                    if (!character.hasMinimumStats || character.isNotOverworkedAndIdlyWaitingLongEnough)
                        return true;
                }

            }
        }


        return false;
    }

    /// <summary>
    /// Walk target order: first deposit point if present and not null, otherwise first stand point,
    /// otherwise CenterPosition.
    /// </summary>
    public override bool MoveToBuilding(BuildingScript bs)
    {
        if (bs.depositHere.Length > 0 && bs.depositHere[0] != null)
        {
            return Move(bs.depositHere[0].transform.position, bs);
        }
        else if (bs.standHere.Length > 0)
        {
            return Move(bs.standHere[0].transform.position, bs);
        }
        else
        {
            return Move(bs.CenterPosition, bs);
        }
    }

    public bool MoveForCinematics(Vector3 target)
    {
        // Calls Move with the target only, so no building is attached to the walk.
        return Move(target);
    }

    /// <summary>
    /// For debugging only. Wether agent had we stil had to calculate path. Ie character never moved before this
    /// (as oppposed to backup path value)
    /// </summary>
    public bool hadToCalculatePath { get; private set; } = false;

    /// <summary>
    /// For debugging only. Whether we had to use SetDestination instead of setPath for unknown reasons.
    /// </summary>
    public bool usedSetDestination { get; private set; } = false;

    /// <summary>
    /// For debugging only. Whether we used SetPath (instead of SetDestination when it fails) because it has a path and it is calculating.
    /// </summary>
    public bool usedSetPath { get; private set; } = false;
    
    /// <summary>
    /// Set only by Move when a destination is accepted; the proximity check measures against it.
    /// </summary>
    public Vector3 currentDestinationPosition { get; private set; } = Vector3.zero;

    /// <summary>
    /// Has non destructive side effects (speed etc settings will update)
    /// </summary>
    /// <returns></returns>
    public bool CheckIfNearbyCurrentDestinationPosition()
    {
        // A square test on x and z only; height is ignored. Example: interactionRange 1 and an
        // offset of (0.8, 5, 0.9) counts as nearby.
        if (Mathf.Abs(transform.position.x - currentDestinationPosition.x) <= interactionRange && Mathf.Abs(transform.position.z - currentDestinationPosition.z) <= interactionRange)
        {
            return true;
        }
        

        // ditch old position xyz comparison as premature idle leads to cant interact with popup, which then idles the character
        if ( BuildingManager.instance.CheckIfNearbyBuilding(transform.position, currentDestination, interactionRange))
        {
            // Falls back to distance from the building itself, so a character next to the building
            // counts as arrived even if away from the exact point.
            return true;
        }

        return false;
    }


    /// <summary>
    /// Gates the editor warnings inside Move.
    /// </summary>
    bool allowLogs => Main.instance.gameData.allowLogs;

    /// <summary>
    /// Depending on two game-data flags, this either sets the destination directly or calculates a
    /// path synchronously first. It returns true for complete and partial paths and false for a
    /// disabled agent or an invalid path. On success a walk started from Idle becomes Walking.
    /// </summary>
    public bool Move(Vector3 target, BuildingScript optionalBuildingScriptForDebugging)
    {
        // Reset on every call, so the two debug flags describe only the latest move.
        usedSetDestination = usedSetPath = false;

        // A disabled agent leaves every field untouched and reports failure.
        if (!agent.enabled)
        {
            print(name + " has agent disabled. Unable to move!");
            return false;
        }

        bool forceCalculate = Main.instance.gameData.forceAgentsToMoveOnlyIfSyncrhonousPathCalculated;
        
        
        // In the default mode the destination and bookkeeping are recorded at once. The agent may
        // compute the path asynchronously, so the remaining distance read here may not describe
        // the new path.
        if (forceCalculate == false)
        {
            agent.SetDestination(target);
            currentPathTotalDistance = agent.remainingDistance;
            currentDestinationPosition = target;
            currentDestination = optionalBuildingScriptForDebugging;
            usedSetDestination = true;
        }
        var path = agent.path;
        
        //if try recalculate path mode is on, OR if we want to manually force agents to move now only if their path is calculated

        if (Main.instance.gameData.tryToRecalculateAiPath || forceCalculate)
        {
            hadToCalculatePath = false;
            // Calculates synchronously when forced, or when the path from SetDestination is still
            // pending.
            if (forceCalculate || agent.pathPending)
            {
                var success = agent.CalculatePath(target, path);

                // On failure, each backup destination on the building is tried in order, and the
                // first one that succeeds wins.
                if (!success && optionalBuildingScriptForDebugging != null )
                {
                    //Failed to calculate path, try alternate backup destinations
                    for (int i = 0; i < optionalBuildingScriptForDebugging.backupAiDestinations.Length; i++)
                    {
                        success = agent.CalculatePath(optionalBuildingScriptForDebugging.backupAiDestinations[i].position, path);

                        if (success)
                        {
                            break;
                        }
                    }
                }

                // An unreachable target shows the path-not-found warning on the building; the
                // editor also logs the path status.
                if (!success)
                {
                    if (Application.isEditor)
                    {
                        Debug.LogError("Path not found for " + agent.name + ":" + path.status.ToString() + "\nTo:" + (optionalBuildingScriptForDebugging == null ? "?" + target.ToString() : optionalBuildingScriptForDebugging.name));
                    }

                    if (optionalBuildingScriptForDebugging != null)
                    {
                        optionalBuildingScriptForDebugging.ShowPathNotFoundWarning(character);
                    }
                }
                else if (optionalBuildingScriptForDebugging != null)
                {
                    // Reaching the building again removes the character from its list of
                    // characters that could not get there.
                    if (optionalBuildingScriptForDebugging.charactersThatCouldNotMoveHere.Contains(character))
                    {
                        //remove from red X report
                        optionalBuildingScriptForDebugging.charactersThatCouldNotMoveHere.Remove(character);
                    }
                }
                
                // Set even when the calculation failed; the code below uses it to decide whether
                // the calculated path is handed to the agent.
                hadToCalculatePath = true;
            }
        }
        
        if (forceCalculate)
        {
            // In forced mode only a complete path commits the move; SetDestination is used if
            // SetPath is refused.
            if (path.status == NavMeshPathStatus.PathComplete)
            {
                if (!agent.SetPath(path))
                {

                if (Application.isEditor)
                    {
                        Debug.LogWarning("AgentAI.SetPath Failed! Falling back to SetDestination.");
                    }
                    agent.SetDestination(target);
                    usedSetDestination = true;
                }

                if (state == CharState.Idle)
                {
                    state = CharState.Walking;
                }
                
                currentPathTotalDistance = agent.remainingDistance;
                currentDestinationPosition = target;
                currentDestination = optionalBuildingScriptForDebugging;
                usedSetPath = true;
                

                if (optionalBuildingScriptForDebugging != null)
                {
                    if (optionalBuildingScriptForDebugging.charactersThatCouldNotMoveHere.Contains(character))
                    {
                        //remove from red X report
                        optionalBuildingScriptForDebugging.charactersThatCouldNotMoveHere.Remove(character);
                    }
                }
                return true;
            }
            else
            {
                // An incomplete path in forced mode is only reported here; the status checks below
                // then decide the result.
                if (Application.isEditor && allowLogs)
                {
                    Debug.LogWarning(name + " failed to find path to " + (optionalBuildingScriptForDebugging == null ? "?" : optionalBuildingScriptForDebugging.name));
                }
                
                if (optionalBuildingScriptForDebugging != null)
                {
                    optionalBuildingScriptForDebugging.ShowPathNotFoundWarning(character);
                }
            }
        }
        

        // A partial path still counts as success: the agent goes as near as it can.
        if (path.status == NavMeshPathStatus.PathPartial)
        {

            if (Application.isEditor && allowLogs)
            {
                Debug.LogWarning(name + " will try to get as close to " + target.ToString() + "\nTo:" + (optionalBuildingScriptForDebugging == null ? "?" : optionalBuildingScriptForDebugging.name));
            }

            // When the path was calculated in this call, SetDestination to the real target is
            // issued, replacing the partial path, and the bookkeeping is recorded.
            if (hadToCalculatePath)
            {
                agent.SetDestination(target);
                usedSetDestination = true;
                currentPathTotalDistance = agent.remainingDistance;
                currentDestinationPosition = target;
                currentDestination = optionalBuildingScriptForDebugging;
            }

            if (state == CharState.Idle)
            {
                state = CharState.Walking;
            }
            return true;
        }
        else if (path.status == NavMeshPathStatus.PathInvalid)
        {
            // In the default mode SetDestination and the bookkeeping have already run before this
            // false return.
            print(name + "'s target unreachable: " + target.ToString());
            return false;
        }

        // Hands the calculated path to the agent; in the default mode with no recalculation the
        // destination from SetDestination stands.
        if (hadToCalculatePath)
        {
            agent.SetPath(path);
        }

        usedSetPath = true;

        // Every remaining status counts as success, and a walk started from Idle is marked
        // Walking.
        if (state == CharState.Idle)
        {
            state = CharState.Walking;
        }
        return true;

    }


}
