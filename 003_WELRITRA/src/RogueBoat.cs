/*
 * Runs a roguelike boat run. The boat travels toward a chosen map encounter, plays it out and
 * grants rewards, and at the end of the expedition moves what it carried into the home inventory.
 * StartTravelling picks the encounter and sets a one-unit leg. Update advances distance through
 * HandleMovement, which calls StartEncounter on arrival; Update then watches the timer, the kill
 * count or the instant-end flag and calls EndEncounter, which resets the leg and schedules a
 * production Tick. Distance, encounter and combat flags are shared state that islands, UI and the
 * wheel visuals read. EndExpedition goes through a Photon RPC so every client runs the teardown.
 */
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using Photon.Pun;
using UnityEngine;

public class RogueBoat : MonoBehaviour
{
    /// <summary>
    /// Expedition inventory, separate from the Boathouse main inventory; production, map travel
    /// costs and the end-of-expedition transfer all read this one.
    /// </summary>
    public Inventory inventory;
    
    /// <summary>
    /// Changed through SetEnginesIsOn; while false, isBoatMoving is false and HandleMovement adds
    /// no distance.
    /// </summary>
    [ReadOnly] public bool isEnginesOn = true;
    /// <summary>
    /// Path distance gained per second; with legs of 1 unit, 0.1 makes each leg last 10 seconds.
    /// </summary>
    public float moveSpeed = 0.1f;
    
    public FishingMinigame fishingMinigame;
    public Encounter currentEncounter;
    /// <summary>
    /// Reads through currentEncounter, so that field must be assigned before anything checks the
    /// type.
    /// </summary>
    public EncounterType currentEncounterType => currentEncounter.encounterType;
    
    public WorldObjectSpawner worldObjectSpawner;
    public BlockEntity blockEntity;
    public RogueIsland touristIsland;
    public RogueIsland treasureIsland;
    
    public PhotonView photonView;
    
    [Header("World Objs")]
    public EmissiveMesh[] wheelMeshes;
    public GameObject shipWheelEcanvas;
    public GameObject shipWheel;
    public GameObject shipEngine;
    
    [Header("Sounds")] 
    public AudioClip encounterClearedSnd;
    public AudioClip encounterFailedSnd;
    
    [Header("Distances")]
    [ReadOnly] public float currentPathDistanceTravelled;
    /// <summary>
    /// Length of the current leg; StartTravelling sets it to 1.
    /// </summary>
    [ReadOnly] public float totalDistanceToNextEncounter;
    /// <summary>
    /// Total distance at the last arrival, used as a checkpoint to rebuild totalDistanceTravelled
    /// without frame overshoot.
    /// </summary>
    public float distanceTravelledAfterLastEncounter { get; private set; }
    [ShowNativeProperty] public float totalDistanceTravelled { get; private set; }
    [ShowNativeProperty] public bool isTravellingToDestination { get; private set; }
    /// <summary>
    /// Movement needs all three: engines on, no encounter running and a destination chosen.
    /// </summary>
    [ShowNativeProperty] public bool isBoatMoving => isEnginesOn && !isEncounterOngoing && isTravellingToDestination;
    
    [ShowNativeProperty] 
    public float encounterDurationLeft => maxEncounterDuration - encounterElapsed;
    [ShowNonSerializedField] float encounterElapsed;
    /// <summary>
    /// -1 means untimed; only Fishing sets a limit, of 60 seconds.
    /// </summary>
    [ShowNonSerializedField] float maxEncounterDuration;
    
    [ShowNativeProperty] public bool isEncounterOngoing { get; private set; }
    /// <summary>
    /// Set for Combat encounters or by TriggerCombatNow; it drives wave setup, the kill-count end
    /// check and enemy cleanup.
    /// </summary>
    [ShowNativeProperty] public bool isCurrentlyInCombat { get; private set; }
    
    Boathouse bh;
    /// <summary>
    /// Cached in Start for the out-of-gunpowder bubble shown in Update.
    /// </summary>
    Sprite gunpowderIcon;

    void Awake()
    {
        // bh caches the Boathouse singleton; EndExpeditionRpc reads the meal cap through it.
        bh = Boathouse.instance;
    }

    void Start()
    {
        gunpowderIcon = Inventory.instance.getItemData(ItemType.Gunpowder).icon;
        
        // Sets the wheel glow and canvas to match the idle starting state; this reads
        // currentEncounter.allowEncounterToBeSkipped.
        UpdateWheelGlowStateAndTextVisibility();
    }

    /// <summary>
    /// Photon entry point so a destination chosen on one client runs the same StartTravelling on
    /// each receiver.
    /// </summary>
    [PunRPC]
    public void StartTravellingRpc(int rogueMapBtnArrayIndex)
    {
        StartTravelling(rogueMapBtnArrayIndex);
    }
    public void StartTravelling(int encounterIndex)
    {
        Game.current.currentMapDestinationBtnArrayIndex = encounterIndex;
        // The index selects from RogueMap's encounter array, so it must be within it (0 to 6 after
        // RogueMap.Initialize).
        currentEncounter = Boathouse.instance.rogueMap.encounters[encounterIndex];
        isTravellingToDestination = true;
        // Each leg is one distance unit; this is set before the island placement below, which
        // reads the remaining distance.
        totalDistanceToNextEncounter = 1f;
        
        UpdateWheelGlowStateAndTextVisibility();
        Boathouse.instance.UpdateWallGroupColliderVisibility();
        
        // Tourist and treasure islands are moved ahead of the boat now so they come into view as
        // the leg finishes.
        if (currentEncounter.encounterType == EncounterType.Tourists)
        {
            Boathouse.instance.rogueBoat.touristIsland.SetPositionAsNextDestination();
        }
        else if (currentEncounter.encounterType == EncounterType.Treasure)
        {
            Boathouse.instance.rogueBoat.treasureIsland.SetPositionAsNextDestination();
        }
    }
    public void StartEncounter()
    {
        // Clearing the travel flag stops HandleMovement, so an arrival cannot start a second
        // encounter.
        isEncounterOngoing = true;
        isTravellingToDestination = false;

        encounterElapsed = 0;
        // Untimed by default; Update applies the limit only when it is above 1.
        maxEncounterDuration = -1;
        
        UpdateWheelGlowStateAndTextVisibility();
        
        if (currentEncounterType == EncounterType.Fishing)
        {
            maxEncounterDuration = 60f;
            
            fishingMinigame.StartEncounter();
        }
        else if (currentEncounterType == EncounterType.Combat)
        {
            isCurrentlyInCombat = true;
            
            // Strength steps with combat wins: 0 to 4 wins gives 0, 5 to 9 gives 1, 10 or more
            // gives 2.
            TD.instance.enemyManager.strength = 0;
            if (Game.current.combatEncountersBeaten >= 10)
            {
                TD.instance.enemyManager.strength = 2;
            }
            else if (Game.current.combatEncountersBeaten >= 5)
            {
                TD.instance.enemyManager.strength = 1;
            }
        }
        else if (currentEncounterType == EncounterType.Tourists)
        {
            touristIsland.AlignPositionToBoat();
        }
        else if (currentEncounterType == EncounterType.Treasure)
        {
            treasureIsland.AlignPositionToBoat();
        }

        // Checked apart from the type so that TriggerCombatNow can force a wave during any
        // encounter type.
        if (isCurrentlyInCombat)
        {
            // The wave scales with wins: with 4 wins, 12 enemies spawn every 5 / 1.2 ≈ 4.17
            // seconds.
            int enemyCount = 8 + Game.current.combatEncountersBeaten;
            float combatSpeedMultiplier = 1 + Game.current.combatEncountersBeaten * 0.05f;
            TD.instance.enemyManager.totalEnemiesThisWave = TD.instance.enemyManager.enemiesToSpawn = enemyCount;
            TD.instance.enemyManager.spawnInterval = 5 / combatSpeedMultiplier;
            // Counters restart so Update's kill check compares only this wave.
            TD.instance.enemyManager.enemiesSpawnedThisWave = 0;
            TD.instance.enemyManager.enemiesKilledThisWave = 0;
        }
    }
    
    /// <summary>
    /// Forces a combat wave; when the current encounter is itself Combat, StartEncounter recomputes
    /// strength from the win count and replaces the argument.
    /// </summary>
    public void TriggerCombatNow(int strength = 0)
    {
        isCurrentlyInCombat = true;
        TD.instance.enemyManager.strength = strength;

        StartEncounter();
    }

    public void EndEncounter(bool grantRewards = true)
    {
        if (!isEncounterOngoing)
        {
            Debug.Log("Encounter has already ended. Returning to avoid rewarding player twice.");
            return;
        }
            
        // Resets the leg so the next StartTravelling begins from zero.
        currentPathDistanceTravelled = 0;
        isEncounterOngoing = false;

        if (grantRewards)
        {
            // Because these counts rise here, the next StartEncounter builds a larger and possibly
            // stronger wave.
            Game.current.encountersBeaten++;
            if (currentEncounterType == EncounterType.Combat)
            {
                Game.current.combatEncountersBeaten++;
            }
            
            Boathouse.instance.uiManager.clearedPanel.SetActive(true);
            AudioPlayer.PlaySound(encounterClearedSnd);
            // The production Tick runs two seconds after the cleared panel appears, not at once.
            StartCoroutine(TickAfterOneSecondCR());
           
            // Each AutoRepairKit prop heals the boat by its own amount when the inventory holds at
            // least one RepairKitC, so several props heal several times.
            for (int i = 0; i < PlaceObjects.instance.placeableObjects.Count; i++)
            {
                if (PlaceObjects.instance.placeableObjects[i].propId == PropID.AutoRepairKit)
                {
                    if (Inventory.instance.CheckIfEnoughItems(ItemType.RepairKitC, 1))
                    {
                        blockEntity.AddHealth(PlaceObjects.instance.placeableObjects[i].hpToHealAfterEncounter);
                    }
                }
            }
        }

        UpdateWheelGlowStateAndTextVisibility();
        // Cannons return to identity local rotation after every encounter, rewarded or not.
        ResetCannonsToDefaultRotations();
        
        if (currentEncounterType == EncounterType.Fishing)
        {
            fishingMinigame.EndEncounter();
        }

        // Runs whether or not rewards were granted, so any end clears enemies and stops further
        // spawns.
        if (isCurrentlyInCombat)
        {
            TD.instance.enemyManager.DestroyAllEnemies();
            TD.instance.enemyManager.enemiesToSpawn = 0;
            isCurrentlyInCombat = false;
        }
    }

    void ResetCannonsToDefaultRotations()
    {
        foreach (PlaceableObject placeableObject in PlaceObjects.instance.placeableObjects)
        {
            if (placeableObject.canShoot)
            {
                foreach (ShootEntity shootEntity in placeableObject.blockEntity.shootEntities)
                {
                    // reset rotation
                    shootEntity.objToRotate.localRotation = Quaternion.identity;
                }
            }
        }
    }

    /// <summary>
    /// Waits two seconds, then runs Tick on the boat held by Boathouse.
    /// </summary>
    IEnumerator TickAfterOneSecondCR()
    {
        yield return new WaitForSeconds(2);
        
        Boathouse.instance.rogueBoat.Tick();
    }

    /// <summary>
    /// Production pass: snapshots item counts, lets each object whose consumed items are available
    /// spawn loot for what it produces, then shows the change per item; 5 Fuel before and 8 after
    /// shows "+3" under the Fuel slot.
    /// </summary>
    public void Tick()
    {
        List<Item> itemsBefore = new List<Item>();
        foreach (Item item in inventory.items)
        {
            // Copied into new Item objects so later changes to inventory entries do not alter the
            // snapshot.
            itemsBefore.Add(new Item(item.itemType, item.count));
        }
        List<PlaceableObject> sortedObjs = new List<PlaceableObject>(PlaceObjects.instance.placeableObjects);
        sortedObjs.Sort((PlaceableObject p1, PlaceableObject p2) => p1.boathouseProductionSortPriority.CompareTo(p2.boathouseProductionSortPriority));
        // Produced items become loot spawned at the object's position and sent toward the visual
        // boat entity, not items added here directly.
        foreach (PlaceableObject placeableObject in PlaceObjects.instance.placeableObjects)
        {
            if (inventory.CheckIfEnoughItems(placeableObject.itemsConsumed))
            {
                foreach (CostData costData in placeableObject.itemsProduced)
                {
                    Boathouse.instance.lootManager.CreateLootAtThisExactPosition(
                        costData.itemType, placeableObject.transform.position, 
                        Boathouse.instance.visualBoatEntity.position, costData.cost, 0.5f);
                }
            }
        }
        inventory.SortInventory();
        foreach (Item item in inventory.items)
        {
            // Types missing from the snapshot count as 0, so a newly gained type shows its whole
            // count.
            int itemCountBefore = 0;
            foreach (Item itemBefore in itemsBefore)
            {
                if (itemBefore.itemType == item.itemType)
                {
                    itemCountBefore = (int)itemBefore.count;
                    break;
                }
            }
            // Unchanged counts show nothing; the text sits 60 units below the item's slot.
            if (item.count > itemCountBefore)
            {
                ObjectPool.createText("+" + (item.count - itemCountBefore), ObjectPool.instance.canvas.transform, 
                inventory.GetItemSlotWorldPosition(item.itemType) + 
                new Vector3(0, -60, 0));
            }
            else if (item.count < itemCountBefore)
            {
                ObjectPool.createText("-" + (itemCountBefore - item.count), ObjectPool.instance.canvas.transform, 
                inventory.GetItemSlotWorldPosition(item.itemType) + 
                new Vector3(0, -60, 0));
            }
        }
    }

    private void Update()
    {
        if (isEncounterOngoing)
        {
            encounterElapsed += Time.deltaTime;
            // Checks run in order: the time limit first, then the combat kill count, then the
            // instant-end flag that Tourists and Treasure encounters carry, which ends them on the
            // first frame after they start.
            if (maxEncounterDuration > 1 && encounterElapsed >= maxEncounterDuration)
            {
                EndEncounter();
            }
            else if (isCurrentlyInCombat)
            {
                if (TD.instance.enemyManager.enemiesKilledThisWave >= TD.instance.enemyManager.totalEnemiesThisWave)
                {
                    EndEncounter();
                }
            }
            else if (currentEncounter.endEncounterInstantly)
            {
                // Whether this instant end pays out comes from the encounter's own flag.
                EndEncounter(currentEncounter.giveRewardsWhenEncounterEnds);
            }
        }
        // Bubble rules for each object: hidden outside roguelike runs, shown when fewer characters
        // are assigned than required, shown with the gunpowder icon when its first shooter uses
        // Gunpowder and none is left, otherwise hidden.
        foreach (PlaceableObject placeableObject in PlaceObjects.instance.placeableObjects)
        {
            if(!Boathouse.instance.isRoguelike){
                placeableObject.bubble.gameObject.SetActive(false);
            }else if(placeableObject.assignedCharacters.Count < placeableObject.requiredAssignedCharacters){
                placeableObject.bubble.gameObject.SetActive(true);
            }else if(placeableObject.canShoot && placeableObject.blockEntity.shootEntities[0].ammoType == ItemType.Gunpowder && 
                Inventory.instance.getItemCount(ItemType.Gunpowder) == 0){
                placeableObject.bubble.gameObject.SetActive(true);
                placeableObject.bubbleIcon.sprite = gunpowderIcon;
            }else{
                placeableObject.bubble.gameObject.SetActive(false);
            }
        }
        // Movement runs every frame after the encounter checks.
        HandleMovement();
    }

    void HandleMovement()
    {
        if (isBoatMoving)
        {
            // Both totals grow by moveSpeed per second, and only while isBoatMoving holds.
            totalDistanceTravelled += Time.deltaTime * moveSpeed;
            currentPathDistanceTravelled += Time.deltaTime * moveSpeed;
            
            if(currentPathDistanceTravelled >= totalDistanceToNextEncounter)
            {
                // Clamps the leg and rebuilds the total from the checkpoint so frame overshoot is
                // dropped: with checkpoint 2 and a leg reaching 1.004, the total becomes 3, which
                // is the new checkpoint.
                currentPathDistanceTravelled = totalDistanceToNextEncounter;
                
                totalDistanceTravelled = distanceTravelledAfterLastEncounter + currentPathDistanceTravelled;
                
                distanceTravelledAfterLastEncounter = totalDistanceTravelled;
                
                StartEncounter();
                
                Boathouse.instance.UpdateWallGroupColliderVisibility();
            }
        }
    }

    void UpdateWheelGlowStateAndTextVisibility()
    {
        // The wheel glows only when idle; its canvas also shows during encounters that allow
        // skipping, which Encounter's constructor sets for Fishing.
        bool newShouldAnimateState = !isEncounterOngoing && !isTravellingToDestination;
        
        shipWheelEcanvas.SetActive(newShouldAnimateState || currentEncounter.allowEncounterToBeSkipped);
        foreach (EmissiveMesh wheelMesh in wheelMeshes)
        {
            if (newShouldAnimateState)
            {
                wheelMesh.animate = true;
            }
            else
            {
                wheelMesh.StopEmissiveAnimation();
            }
        }
        
        Boathouse.instance.uiManager.selectDestinationPanel.UpdateTextAndActiveSelf();
    }

    public void SetTotalDistanceTravelled(float totalDistanceTravelled)
    {
        this.totalDistanceTravelled = totalDistanceTravelled;
    }
    /// <summary>
    /// Only sets the flag and shows a two-second message; movement pauses through isBoatMoving.
    /// </summary>
    public void SetEnginesIsOn(bool isOn)
    {
        this.isEnginesOn = isOn;

        if (isOn)
        {
            MessageScript.instance.DisplayMessageWithKey("Engines are on", "", "", 2f);
        }
        else
        {
            MessageScript.instance.DisplayMessageWithKey("Engines are off", "", "", 2f);
        }
    }
    
    /// <summary>
    /// Fixed starting stock plus each upgrade marked as starting items with a positive quantity;
    /// EndExpeditionRpc subtracts the same 10 RepairKitM and the starting bonus when it settles the
    /// expedition.
    /// </summary>
    public void GainResourcesAndRefillHP()
    {
        inventory.AddItem(ItemType.Fuel, 100);
        
        inventory.AddItem(ItemType.Gunpowder, 150);
        inventory.AddItem(ItemType.RepairKitM, 10);
        inventory.AddItem(ItemType.FoodMeat, 10);
        
        for (int i = 0; i < Boathouse.instance.rogueUpgrades.boathouseUpgrades.Length; i++)
        {
            if (Boathouse.instance.rogueUpgrades.boathouseUpgrades[i].isStartingItems 
                && Boathouse.instance.rogueUpgrades.boathouseUpgrades[i].totalQuantity > 0)
            {
                inventory.AddItem(Boathouse.instance.rogueUpgrades.boathouseUpgrades[i].itemType, 
                    Boathouse.instance.rogueUpgrades.boathouseUpgrades[i].totalQuantity);
            }
        }
        
        // Stats are recalculated before the refill so the refill uses the updated values.
        blockEntity.RecalculateStats();
        blockEntity.RefillToFullHealth();
    }
    
    [Button]
    void InstantlyDie()
    {
        blockEntity.TakeDamage(999, true);
    }
    /// <summary>
    /// Offline the teardown runs directly; online it goes to all clients, this one included.
    /// </summary>
    public void EndExpedition(int causeOfDeath)
    {
        if (PhotonNetwork.OfflineMode){
            EndExpeditionRpc();
        }else{
            photonView.RPC("EndExpeditionRpc", RpcTarget.All);
        }
    }
    [PunRPC]
    private void EndExpeditionRpc(){
        // Shared by roguelike and fishing expeditions: ends any encounter without rewards, stops
        // travel, closes the map and clears loot.
        if (Boathouse.instance.isRoguelikeOrFishingExpedition)
        {
            EndEncounter(false);
            
            isTravellingToDestination = false;
            
            Boathouse.instance.uiManager.rogueMapUiContainer.Close();
            
            Boathouse.instance.lootManager.DestroyAllLoot();
        }
        if (Boathouse.instance.isRoguelike)
        {
            // Sums RepairKitM spent on objects that are neither persistent nor saved, from their
            // build cost plus each upgrade up to the current level.
            int legacyAndHolderMobsRepaired = 0;
            foreach (PlaceableObject placeableObject in PlaceObjects.instance.placeableObjects)
            {
                if (!placeableObject.isPersistent && !placeableObject.allowSaving)
                {
                    foreach (CostData costData in placeableObject.finalCost)
                    {
                        if (costData.itemType == ItemType.RepairKitM)
                        {
                            legacyAndHolderMobsRepaired += costData.cost;
                        }
                    }

                    for (int i = 0; i < placeableObject.level; i++)
                    {
                        if (placeableObject.upgradeCosts[i].itemType == ItemType.RepairKitM)
                        {
                            legacyAndHolderMobsRepaired += placeableObject.upgradeCosts[i].cost;
                        }
                    }
                }
            }

            // Net RepairKitM to return: the count held, minus the 10 granted at start and the
            // starting bonus, plus what was spent on those objects, floored at 0; holding 30 with
            // a bonus of 5 and 12 spent gives 30 - 10 - 5 + 12 = 27.
            int repairKitMLeft = inventory.getItemCount(ItemType.RepairKitM) -
                                 10 -
                                 Boathouse.instance.rogueUpgrades.GetStartingItemsBonus(ItemType.RepairKitM) + 
                                 legacyAndHolderMobsRepaired;
            if (repairKitMLeft < 0)
            {
                repairKitMLeft = 0;
            }
            
            // Offline the objects are deleted directly; online only the master client broadcasts
            // the deletion, so it is sent once.
            if (PhotonNetwork.OfflineMode)
                PlaceObjects.instance.DeleteAllRoguelikeObjectsRpc();
            else if (PhotonNetwork.IsMasterClient)
                PlaceObjects.instance.GetComponent<PhotonView>().RPC("DeleteAllRoguelikeObjectsRpc", RpcTarget.All);
            
            // Counted before DeleteAllCharacters empties the list; each lost character adds one
            // DamnedSoul on top of those carried.
            int charactersLost = CharacterManager.instance.characters.Count;
            int damnedSoulsLost = charactersLost + inventory.getItemCount(ItemType.DamnedSoul);
            
            CharacterManager.instance.DeleteAllCharacters();
            
            int unitsLost = 3; // how many units of distance travelled per repair kit brought back
            // Floor of the distance over 3: 10.5 units travelled returns 3 RepairKitL.
            int repairKitMReturned = Mathf.FloorToInt(totalDistanceTravelled / unitsLost);
            
            // transfer repair kits from this expedtion's inventory to boathouse inventory
            Boathouse.instance.mainInventory.AddItem(ItemType.RepairKit, repairKitMLeft + inventory.getItemCount(ItemType.RepairKit));
            
            // transfer repair kits earned by distance travelled to boathouse inventory
            Boathouse.instance.mainInventory.AddItem(ItemType.RepairKitL, repairKitMReturned);
            
            // transfer damned soul to boathouse inventory
            Boathouse.instance.mainInventory.AddItem(ItemType.DamnedSoul, damnedSoulsLost);
            
            // transfer a limited number of food items from expedition's inventory to boathouse inventory
            Boathouse.instance.mainInventory.AddItem(ItemType.FoodMeat, 
                Mathf.Min(bh.rogueUpgrades.maxMealsToBringBack, inventory.getItemCount(ItemType.FoodMeat)));
            // Oysters use the same maxMealsToBringBack cap as FoodMeat, each capped separately.
            Boathouse.instance.mainInventory.AddItem(ItemType.Oysters, 
                Mathf.Min(bh.rogueUpgrades.maxMealsToBringBack, inventory.getItemCount(ItemType.Oysters)));
            
            // Emptied only after every transfer above has read its counts.
            inventory.Empty();
            Boathouse.instance.isRoguelike = false;
            Boathouse.instance.OnExpeditionStartOrEnd();
            
            blockEntity.RefillToFullHealth();
            
            MusicPlayer.instance.fadeOutToSilence();
            AudioPlayer.PlaySound(encounterFailedSnd);
            
            // The popup reads the arguments in this order; the distance is read here, before
            // ReturnToSafeHavenCR resets it.
            PopupBox.instance.OpenPopup(PopupRef.EndExpedition, 
                new string[] 
                {
                    Boathouse.instance.rogueBoat.totalDistanceTravelled.ToString("0.00"), 
                    unitsLost.ToString(), 
                    repairKitMReturned.ToString(), (Item.GetNameAndSprite(ItemType.RepairKitL)), 
                    repairKitMLeft.ToString(), (Item.GetNameAndSprite(ItemType.RepairKit)),
                    damnedSoulsLost.ToString(), (Item.GetNameAndSprite(ItemType.DamnedSoul)),
                    charactersLost.ToString()
                });
            
            // The return waits until the popup is closed.
            PopupBox.instance.onClosePopup += () =>
            {
                StartCoroutine(ReturnToSafeHavenCR());
            };
        }
        else
        {
            // Fishing expeditions skip the settlement and return at once.
            Boathouse.instance.EndFishingExpedition();
            StartCoroutine(ReturnToSafeHavenCR());
        }
    }

    /// <summary>
    /// Fades to black over 0.5 s and resets position, map index and distances only once the screen
    /// is black.
    /// </summary>
    IEnumerator ReturnToSafeHavenCR()
    {
        Singleton<FadeBlackscreen>.instance.FadeToBlack(0.5f);
        
        yield return new WaitForSeconds(0.5f);
        
        worldObjectSpawner.ResetToDefaultPosition();
        Game.current.currentMapDestinationBtnArrayIndex = 0;
        totalDistanceTravelled = 0;
        distanceTravelledAfterLastEncounter = 0;
    }
}
