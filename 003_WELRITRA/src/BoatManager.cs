using System;
using System.Collections.Generic;
using DamageNumbersPro;
using NaughtyAttributes;
using Photon.Pun;
using UnityEngine;

//Handles the settler boat sub-types and the trader boats
//Also handles the spawning, despawning of boats, and how they interact with dock points

public class BoatManager : MonoBehaviour
{
    //Previous spawn timers
    public float settlerBoatElapsed;
    /// <summary>
    /// Counts up only while a trader may spawn and none is present; it is reset to zero whenever a
    /// trader spawns.
    /// </summary>
    public float traderBoatElapsed;

     //Multiplayer
     public float boatSpeedMult;
    /// <summary>
    /// Base seconds between settler boats, before the hope multiplier and the sandbox percent scale
    /// it.
    /// </summary>
    public float settlerBoatInterval = 30;
    public float traderBoatInterval = 30;

    //How long the player has to wait before being able to summon another penguin after just dismissing one
    [Tooltip("After dismissing a penguin (and u have a zoologist in the base, how long before u meet another penguin)")]
    public float penguinCooldown = 1200; //20 mins
    /// <summary>
    /// Starts negative so the first penguin check can pass at game start when penguinCooldown is at
    /// most 901 seconds; with the default 1200 it cannot until about five minutes have passed.
    /// </summary>
    float timeMetPenguin = -901;

    /// <summary>
    /// Recomputed every frame on the master client: 1 without Romance research, down to 0.5 at a
    /// full hope bar.
    /// </summary>
    [NaughtyAttributes.ReadOnly] 
    public float intervalMultiplier;

    /***
     * All boats that are associated with the pier group
     */
    [ReadOnly] public List<Boat> settlerBoats = new List<Boat>();

    [Header("Settler Boats")] public GameObject[] settlerBoatPrefabs;

    public Transform spawnPoint;
    public DockPoint[] dockPoints;
    public Transform destinationPoint;

    [ReadOnly] public Boat selectedBoat;

    public int maxSettlerBoats = 1;

    public Boat boatBeingTalkedToInDialog;

    /// <summary>
    /// Filled in Initialize from the trader datas whose CanAppear is true, so indexes here do not
    /// match the trader manager's full list.
    /// </summary>
    [Header("Trader Boat")] private Boat[] traderBoatPrefabs;

    public Transform spawnPointTrader;
    public DockPoint dockPointTrader;
    public Transform destinationPointTrader;

    [Tooltip("If true, trader type is random, else it cycles between a fixed list.")]
    public bool randomTraders = false;

    [NaughtyAttributes.ReadOnly]
    public Boat traderBoat;

    [ReadOnly]
    public float finalTraderBoatInterval;

    /// <summary>
    /// Percent chance a new settler gets a trait: 40, or 60 once Mastery is researched.
    /// </summary>
    public int traitChance => 40 + (Game.current.CheckIfHasResearched(ResearchType.Mastery) ? 20 : 0);

    #region Getters

    public bool isTraderBoatCurrentlyDocked => traderBoat != null;

    bool hasBuiltPier = false;

    /// <summary>
    /// Settler boats only time and spawn after the pier is built and while fewer than
    /// maxSettlerBoats are present.
    /// </summary>
    public bool canSpawnSettlerBoats => settlerBoats.Count < maxSettlerBoats && hasBuiltPier;

    bool canSpawnTraderBoats => Game.current.fixedLighthouse && Game.current.hasDismissedBoatBefore;

    #endregion

    private bool initialized;

    /// <summary>
    /// Builds the trader prefab list; Start and SpawnNewTraderBoat both call it if it has not run
    /// yet, so a trader can be spawned before Start.
    /// </summary>
    public void Initialize() {
        // filteredTraderBoatPrefabs
        List<TraderData> filteredTraderDatas = new List<TraderData>();
        foreach (var traderData in Toolbox.instance.traderManager.traderDatas) {
            if (traderData.CanAppear) {
                filteredTraderDatas.Add(traderData);
            }
        }
        traderBoatPrefabs = new Boat[filteredTraderDatas.Count];
        for (int i = 0; i < traderBoatPrefabs.Length; i++) {
            traderBoatPrefabs[i] = filteredTraderDatas[i].prefab;
        }
        initialized = true;
    }

    // Initialization
    void Start() {
        if (!initialized) {
            Initialize();
        }
        
        // A save that has never dismissed a boat always meets the Alchemist first, and only once
        // the lighthouse is fixed.
        bool firstMeetingWithTrader = !Game.current.hasDismissedBoatBefore;
        bool traderIsSavedAsDocked = Game.current.hasTraderDocked;

        //Spawns the trader boat, if the final run is completed
        if (firstMeetingWithTrader) {
            if (Game.current.fixedLighthouse) {
                SpawnFirstSteelTrader(true);
            }
        } else if (traderIsSavedAsDocked) {
            SpawnNewTraderBoat(Game.current.traderType, Game.current.traderBaseTax, true);
        }

        //Spawn a scientist that was rescued from underwater and is very ill
        if (Game.current.hasUsedUnderwaterFlare && !Game.current.hasRescuedInjuredScientistAndObtainedMap) {
            // Assuming lone scientist already arrived at this point
            maxSettlerBoats = 2; // need space for the first recruit

            SpawnInjuredScientistBoat();
            // Docks the boat at once so the injured scientist is already at the pier on load.
            if (settlerBoats.Count > 0) {
                settlerBoats[settlerBoats.Count - 1].DockImmediately();
            }
        }
    }

    public void SpawnFirstSteelTrader(bool isInstantlyDockedAtPier) {
        int traderType = (int)TraderType.Alchemist;
        int tax = 50;
        SpawnNewTraderBoat(traderType, tax, isInstantlyDockedAtPier);
    }

    // This function is used for cheat only as the spawning of this NPC is when you have used the sub flare.
    // If u re-enter the game, it spawns on load, otherwise it requires can immediate leave and revisit the base.
    [NaughtyAttributes.Button]
    public void SpawnInjuredScientistBoat() {
        // Raised to 2 so the scientist fits beside the boat already waiting; DestroySubBoatType
        // puts it back to 1 when the scientist boat goes.
        maxSettlerBoats = 2; // need space for the first recruit
        if (settlerBoats.Count >= maxSettlerBoats) {
            // Most likely to be the Lone Scientist. It won't work if there is someone in your crew
            DestroyBoat(settlerBoats[0]);
        }

        MultiplayerEvents.instance.spawnNewSettlerBoat((int) SubBoatType.Injured_Scientist
            , Array.Empty<string>()
            , Array.Empty<bool>()
            , Array.Empty<int>()
            , Array.Empty<int>()
            , Array.Empty<int>());

    }

    [NaughtyAttributes.Button]
    public void EditorSpawnSettlerBoat() {
        // Setting elapsed to the base interval only forces a spawn when the multipliers make the
        // real interval no longer than that.
        settlerBoatElapsed = settlerBoatInterval;
    }

    [NaughtyAttributes.Button]
    public void InstantlySpawnTraderBoat() {
        traderBoatElapsed = traderBoatInterval;
    }

    [NaughtyAttributes.Button]
    public void EditorSpawnSailor() {
        // Speeds up every boat spawned from here on, not just this one, since spawns multiply
        // their speed by it.
        boatSpeedMult = 30f;
        var nerdGuy = new BoatSettler(name: "Bob", isMale: true, traitType: 1416, traitLevel: 1, skinColor: -1);
        MultiplayerEvents.instance.spawnNewSettlerBoat(
            (int) SubBoatType.Sailors
            , new[] { nerdGuy.name }
            , new[] { nerdGuy.isMale }
            , new[] { nerdGuy.traitType } // nerdy trait id
            , new[] { nerdGuy.traitLevel } // level 1
            , new[] { nerdGuy.skinColor }
        );
    }

    [NaughtyAttributes.Button]
    public void EditorSpawnChickenBoat() {
        boatSpeedMult = 30f;
        MultiplayerEvents.instance.spawnNewSettlerBoat(
            (int) SubBoatType.Chicken
            , Array.Empty<string>()
            , Array.Empty<bool>()
            , Array.Empty<int>()
            , Array.Empty<int>()
            , Array.Empty<int>()
        );
    }

    [NaughtyAttributes.Button]
    public void EditorSpawnSeagullBoat() {
        boatSpeedMult = 30f;
        MultiplayerEvents.instance.spawnNewSettlerBoat(
            (int) SubBoatType.Seagulls
            , Array.Empty<string>()
            , Array.Empty<bool>()
            , Array.Empty<int>()
            , Array.Empty<int>()
            , Array.Empty<int>()
        );
    }

    public void EditorSpawnGoldenSeagullBoat() {
        boatSpeedMult = 30f;
         MultiplayerEvents.instance.spawnNewSettlerBoat(
            (int) SubBoatType.GoldenSeagull
            , Array.Empty<string>()
            , Array.Empty<bool>()
            , Array.Empty<int>()
            , Array.Empty<int>()
            , Array.Empty<int>()
        );
    }

    [NaughtyAttributes.Button]
    public void EditorSpawnPenguin() {
        var peng = new BoatSettler(name: "Peng", isMale: true, traitType: 0, traitLevel: 1, skinColor: -1);
        MultiplayerEvents.instance.spawnNewSettlerBoat(
            (int) SubBoatType.Penguin
            , new[] {peng.name}
            , new[] {peng.isMale}
            , new[] {peng.traitType}
            , new[] {peng.traitLevel}
            , new[] { peng.skinColor }
        );
    }

    [NaughtyAttributes.Button]
    void EditorSpawnSanta() {
        boatSpeedMult = 30f;
        var santa = new BoatSettler(name: "Santa", isMale: true, traitType: 9, traitLevel: 1, skinColor: -1);
        MultiplayerEvents.instance.spawnNewSettlerBoat(
            (int) SubBoatType.Santa
            , new[] {santa.name}
            , new[] {santa.isMale}
            , new[] {santa.traitType}
            , new[] {santa.traitLevel}
            , new[] { santa.skinColor }
        );
    }

    public void SpawnWitchTrader() {
        Game.current.traderType = (int) TraderType.Witch;
        print(Game.current.traderType);
        // The next trader index is taken from the type after this one in cycle mode, so setting
        // Witch makes the trader after the witch come next.
        traderBoatElapsed = traderBoatInterval * intervalMultiplier;
    }

    // Update is called once per frame
    void Update() {
        // Fixing Boat Docking
        MoveExistingBoatsToFrontmostDockPositions();

        // Only for the server
        if ((!PhotonNetwork.OfflineMode) && (!PhotonNetwork.IsMasterClient))
            return;

        //spawn boats
        if (canSpawnSettlerBoats) {
            settlerBoatElapsed += Time.deltaTime;
        }

        if (traderBoat == null && canSpawnTraderBoats) {
            traderBoatElapsed += Time.deltaTime;
        }

        //update spawn chance
        float maxPercent = 0.5f; //add on a 50% more at most depending on hope level
        float additionalPercentDependingOnHopeLevel = 0;
        if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Romance)) {
            // Example: hope 60 of 100 gives 0.6 * 0.5 = 0.3, so intervals shrink to 70%.
            additionalPercentDependingOnHopeLevel = (float) (Toolbox.instance.resourceManager.hopeBar.barScript.currValue / Toolbox.instance.resourceManager.hopeBar.barScript.maxValue * maxPercent);
        }

        intervalMultiplier = 1 - additionalPercentDependingOnHopeLevel;

        // Sandbox sliders in percent; 100 leaves the interval unchanged, 50 halves it.
        float settlerArrivalDurationPercentMult = Game.current.sandboxData.settlerArrivalDurationPercent / 100f;
        float traderArrivalDurationPercentMult = Game.current.sandboxData.traderArrivalDurationPercent / 100f;

        //settler boats
        if (settlerBoatElapsed >= settlerBoatInterval * intervalMultiplier * settlerArrivalDurationPercentMult && canSpawnSettlerBoats) {
            settlerBoatElapsed = 0;

            int humanCount = Toolbox.instance.characterManager.humanCount;

            //Randomize this boat with 1 settler
            BoatSettler[] boatSettlers = new BoatSettler[1];
            for (int i = 0; i < boatSettlers.Length; i++) {
                //test male chance inversely to most male chance
                int maleChance = 50;
                int maleCount = 0;
                int femaleCount = 0;
                foreach (var c in Toolbox.instance.characterManager.characters) {
                    if (c.isHuman) {
                        if (c.isMale)
                            maleCount++;
                        else
                            femaleCount++;
                    }
                }

                // Each extra man over women lowers the male chance by 5 points; clamped to 20..80.
                // Example: 6 men, 2 women gives 50 - 20 = 30%.
                maleChance -= (maleCount - femaleCount) * 5;
                maleChance = Mathf.Clamp(maleChance, 20, 80);

                int randGenderNumber = UnityEngine.Random.Range(0, 100);
                bool isMale = randGenderNumber < maleChance;

                //choose trait randomly from entierty of all traits
                int chosenTraitType = 0; //0 is no trait
                int traitLevel = ResearchBonuses.GetNewSettlerRandomTraitLevel();

                const int lackOfVictorySlotScreen = 3;

                // No trait is rolled until there are more than 3 humans.
                if (humanCount > lackOfVictorySlotScreen && UnityEngine.Random.Range(0, 100) < traitChance)
                {
                    chosenTraitType = TraitManager.GenerateRandomTraitNumberForMainDock();
                }
                
                int skinColor = PersonSpawner.GetRandomSkinColor();
           
                boatSettlers[i] =
                    new BoatSettler(
                        name: CharacterManager.generateRandomSettlerName(isMale),
                        isMale: isMale,
                        traitType: chosenTraitType,
                        traitLevel: traitLevel,
                        skinColor: skinColor);
            }

            //Randomize settler type
            SubBoatType subBoatType = SubBoatType.Settlers;

            int scrapChanceThreshold = 10; //Min number of people to have before the player can get the Boatyard chance

            // Example: 14 humans gives 20 + 4 * 5 = 40% scrap chance; below 10 humans scrap boats
            // never come.
            int scrapBoatChance =
                (humanCount < scrapChanceThreshold) ? 20 : 20 + (humanCount - scrapChanceThreshold) * 5; //Increase chance the more settlers u have

            // Example: 5 seagulls gives 40 - 10 = 30%; the floor below keeps it at least 2% once
            // there are 2 humans.
            float chickenBoatChance =
                (humanCount < 2) ? 0 : 40 - Toolbox.instance.birdManager.seagullManager.birdCount * 2; // Decrease the chance by birdCount up to 20 chance

            //Min chance of a chicken boat if re-eneabled
            if (chickenBoatChance < 2) {
                chickenBoatChance = 2;
            }

            // Needs 6 humans; Laboratory adds 3 points, and without super chickens the chance is
            // always 0.
            int chickenChance = (humanCount < 6) ? 0 : 5;
            if(Game.current.CheckIfHasResearched(ResearchType.Laboratory)) chickenChance += 3;
            if (!Main.instance.gameData.hasSuperChickens) {
                chickenChance = 0;
            }

            int goldenSeagullChance = (Game.current.babySeagulls >= 100 && !Game.current.birdPetsUnlocked[(int) PetType.Golden_Seagull]) ? 3 : 0;
            int petParrotChance = (BuildingManager.instance.parrotHouses.Count >= 2 && !Game.current.birdPetsUnlocked[(int)PetType.Parrot]) ? 3 : 0;
            int petKewiChance = (BirdManager.GetBirdManager(CharacterType.Bird_Kewi).birdCount >= 100 && !Game.current.birdPetsUnlocked[(int)PetType.Kewi]) ? 3 : 0;

            //Increase chance
            if (Inventory.instance.getItemCount(ItemType.BirdBoom) > 0) {
                goldenSeagullChance *= 3;
                petParrotChance *= 3;
                petKewiChance *= 3;
            }
            
            // Branches are tried in order and each roll is independent, so a later type only gets
            // its chance when every earlier one fails.
            if (humanCount >= scrapChanceThreshold && !Game.current.hasScraps && !Game.current.builtBoatyard && UnityEngine.Random.Range(0, 100) < scrapBoatChance && !CheckIfThereAreOtherBoatsOfThisType(SubBoatType.Scrap))
            {
                subBoatType = SubBoatType.Scrap;
                var someSailors = new BoatSettler(name: "Bob", isMale: true, traitType: 1416, traitLevel: 1, skinColor: -1);
                boatSettlers = new BoatSettler[]{ someSailors}; //Settler boats always have settlers, and you dont want an invisible settler Ie a number of 0
            }
            else if (UnityEngine.Random.Range(0, 100) < chickenBoatChance)
            {
                subBoatType = SubBoatType.Seagulls;
                boatSettlers = new BoatSettler[0]; //No inhabitants
            }
            else if (UnityEngine.Random.Range(0, 100) < chickenChance)
            {
                subBoatType = SubBoatType.Chicken;
                boatSettlers = new BoatSettler[0]; //No inhabitants
            }
            else if (humanCount >= 5 && !Game.current.hasGottenWhip && !CheckIfThereAreOtherBoatsOfThisType(SubBoatType.WhipChest))
            { 
                subBoatType = SubBoatType.WhipChest;
                boatSettlers = new BoatSettler[0]; //No inhabitants
            }
            else
            {
                //Penguin meeting
                if (!Game.current.hasTalkedToRaftPenguin || Game.current.zoologistRescued) {
                    int maxPenguins = 1;
                    int humanThreshold = 6;

                    //To reset the cooldown for first time players
                    if (Game.current.hasProducedSushiBefore && !Game.current.hasSpawnedPenguinAfterMakingFirstSushi) {
                        Game.current.hasSpawnedPenguinAfterMakingFirstSushi = true;
                        penguinCooldown = 0; //set cooldown reset back to 0
                    }

                    //make sure theres only 1
                    //Make sure it hasn't been longer than the cooldown duration since your first penguin meeting.
                    if (Toolbox.instance.characterManager.penguinCount < maxPenguins && humanCount >= humanThreshold &&
                        Time.time - timeMetPenguin >= penguinCooldown) {
                        subBoatType = SubBoatType.Penguin;
                        var peng = new BoatSettler(name: "Peng", isMale: true, traitType: 1416, traitLevel: 1, skinColor: -1);
                        boatSettlers = new BoatSettler[]{ peng};

                        timeMetPenguin = Time.time;
                    }

                } else if (UnityEngine.Random.Range(0, 100) < petParrotChance && Main.instance.gameData.hasBirdPets) {
                    subBoatType = SubBoatType.PetParrot;
                    boatSettlers = new BoatSettler[0];
                } else if (UnityEngine.Random.Range(0, 100) < goldenSeagullChance && Main.instance.gameData.hasBirdPets) {
                    subBoatType = SubBoatType.GoldenSeagull;
                    boatSettlers = new BoatSettler[0]; //No inhabitants
                } else if (UnityEngine.Random.Range(0, 100) < petKewiChance && Main.instance.gameData.hasBirdPets) {
                    subBoatType = SubBoatType.Kewi;
                    boatSettlers = new BoatSettler[0]; //No inhabitants
                }
            }

            // Splits settlers into parallel arrays for the network event; all five must keep the
            // same length and order.
            string[] names = new string[boatSettlers.Length];
            bool[] isMales = new bool[boatSettlers.Length];
            int[] traits = new int[boatSettlers.Length];
            int[] traitLevels = new int[boatSettlers.Length];
            int[] skinColors = new int[boatSettlers.Length];
            for (int i = 0; i < boatSettlers.Length; i++) {
                names[i] = boatSettlers[i].name;
                isMales[i] = boatSettlers[i].isMale;
                traits[i] = boatSettlers[i].traitType;
                traitLevels[i] = boatSettlers[i].traitLevel;
                skinColors[i] = boatSettlers[i].skinColor;
            }

            //Multiplayer Spawn Event
            MultiplayerEvents.instance.spawnNewSettlerBoat((int) subBoatType, names, isMales, traits, traitLevels, skinColors);
        }

        //trader boats
        finalTraderBoatInterval = traderBoatInterval * intervalMultiplier * traderArrivalDurationPercentMult;
        if (traderBoat == null && traderBoatElapsed >= finalTraderBoatInterval && canSpawnTraderBoats) {
            // In cycle mode this random pick is replaced by the type after the last trader.
            int traderIndex = UnityEngine.Random.Range(0, traderBoatPrefabs.Length);
            if (!randomTraders) {
                traderIndex = GetTraderBoatIndexOfTraderType((TraderType)Game.current.traderType);
                traderIndex++;
                // Wraps to the start; the witch skip can step past the end, so the wrap is checked
                // again below.
                if (traderIndex >= traderBoatPrefabs.Length) {
                    traderIndex = 0; //go back to the start of the traders list if complete the loop
                }

                //check if we should have witch trader or not
                if (!canSpawnWitchTrader && traderBoatPrefabs[traderIndex].trader.traderData.traderType == TraderType.Witch) {
                    traderIndex++;
                }

                if (traderIndex >= traderBoatPrefabs.Length) {
                    traderIndex = 0;
                }
            }

            //Choose traders depending on the different types
            TraderType traderType = traderBoatPrefabs[traderIndex].trader.traderData.traderType;
            // Until the Explorers map is researched every trader is the Lone Blacksmith, whatever
            // the index chose.
            if (!Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Explorers_Map)) {
                traderType = TraderType.Lone_Blacksmith;
            }

            SpawnTraderBoat(traderType);
        }
    }
    
    //Fill up any empty docks position automatically
    void MoveExistingBoatsToFrontmostDockPositions()
    {
        // One pass per frame moves each boat at most one slot forward, so a long gap fills over
        // several frames.
        for (int i = (dockPoints.Length-1); i > 0; i--)
        {
            if ((dockPoints[i].isOccupied) && (dockPoints[i-1].isOccupied == false))
            {
                dockPoints[i].boat.dockPoint = dockPoints[i - 1];
                dockPoints[i - 1].boat = dockPoints[i].boat;
                dockPoints[i].boat = null;
            }
        }
    }

    public bool canSpawnWitchTrader {
        get {
            return BuildingManager.instance.GetBuildingCount(BuildingType.Bone_Altar) > 0;
        }
    }    
    
    //Spawns the trader boat and assigns its type
    public void SpawnTraderBoat(TraderType traderType) {
        traderBoatElapsed = 0;
        // Upper bound +1 because the int Range excludes the maximum.
        int tax = UnityEngine.Random.Range(Toolbox.instance.tradePanel.minMaxTax.x, Toolbox.instance.tradePanel.minMaxTax.y + 1);
        if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Easy_Trader)) {
            tax += 5;
        }

        Game.current.durationTraderDocked = 0;
        MultiplayerEvents.instance.SpawnNewTraderBoat((int)traderType, tax, false);
    }
    
    int GetTraderBoatIndexOfTraderType(TraderType traderType) {
        for (int i = 0; i < traderBoatPrefabs.Length; i++) {
            if (traderType == traderBoatPrefabs[i].trader.traderData.traderType)
                return i;
        }

        // Unknown types fall back to index 2, so the filtered list needs at least 3 entries.
        return 2; //return scrapyard trader if can;t find it
    }

    //Destroy any boats by their type
    public void DestroySubBoatType(SubBoatType subBoatType) {
        if (subBoatType == SubBoatType.Injured_Scientist)
            maxSettlerBoats = 1;
        
        // Removes only the newest boat of that type and stops.
        for (int i = settlerBoats.Count-1; i >= 0; i--)
        {
            if (settlerBoats[i].subBoatType == subBoatType)
            {
                DestroyBoat(settlerBoats[i]);
                return;
            }
        }
    }
    
    public void DestroyBoat(Boat boat)
    {
        settlerBoats.Remove(boat);
        Destroy(boat.gameObject);
    }

    public void enableSettlerBoatsToSpawn()
    {
        hasBuiltPier = true;
    }

    //Checks if there is another settler boat of the same type
    public bool CheckIfThereAreOtherBoatsOfThisType(SubBoatType subBoatType)
    {
        foreach (Boat settlerBoat in settlerBoats)
        {
            if (settlerBoat.subBoatType == subBoatType)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Runs on every client from the spawn event; the five arrays must be the same length.
    /// </summary>
    public void spawnNewSettlerBoatLocally(int subBoatTypeInt, string[] names, bool[] isMales, int[] traits, int[] traitLevels, int[] skinColors) {
        settlerBoatElapsed = 0;

        //Randomize settler type
        SubBoatType subBoatType = (SubBoatType) subBoatTypeInt;
        BoatSettler[] boatSettlers = new BoatSettler[names.Length];

        for (int j = 0; j < boatSettlers.Length; j++) {
            boatSettlers[j] = new BoatSettler(names[j], isMales[j], traits[j], traitLevels[j], skinColors[j]);
        }

        //instantiate prefab
        Boat boat = Instantiate(settlerBoatPrefabs[subBoatTypeInt], spawnPoint.position, spawnPoint.rotation).GetComponent<Boat>();
        boat.speed *= boatSpeedMult;
        settlerBoats.Add(boat);

        if (names.Length > 0) boat.name = boat.name + "-" + names[0];

        //Assign random sub boat type to be radnomised
        boat.SetSubBoatType(subBoatType);

        //Set up visuals
        boat.activatePeople(boatSettlers);

        //Take note of spawn, destination points
        boat.spawnPoint = spawnPoint;
        boat.destinationPoint = destinationPoint;

        //Assign settlers
        boat.settlers = boatSettlers;

        // Assign first first empty dock
        DockPoint dockPointFound = dockPoints[0]; //Auto assign as first boat position regardless

        DockPoint emptyDockPoint = null;
        for (int i = 0; i < dockPoints.Length; i++) {
            if (dockPoints[i].isOccupied == false) {
                emptyDockPoint = dockPoints[i];
                break;
            }
        }

        if (emptyDockPoint != null) {
            dockPointFound = emptyDockPoint; //Actually assign the empty one if there is one
        }

        boat.dockPoint = dockPointFound;
        dockPointFound.boat = boat;

        //Make camera follow the boat when its first spawned
        Toolbox.instance.vcams[4].m_Follow = boat.transform;
    }

    public void leaveBoat(int[] settlerRecruitedIndexes, int boatIndexToLeave) {
        //auto close dialog if its one of the boats visit panels
        if (Dialog.instance.isOpen) {
            // These dialog indexes are the boat visit panels; other dialogs stay open.
            if (Dialog.instance.index == 1 || Dialog.instance.index == 2 || Dialog.instance.index == 4 || Dialog.instance.index == 5 || Dialog.instance.index == 6) {
                Dialog.instance.close();
            }
        }

        //leave boat
        Boat boat = null;
        // An index out of range is ignored, so a late or repeated leave does nothing.
        if (boatIndexToLeave < settlerBoats.Count)
            boat = settlerBoats[boatIndexToLeave];
        if (boat != null) {
            //play sound
            if (settlerRecruitedIndexes.Length > 0 && boat.settlers.Length > 0) {
                //play recruited sound individually depending on whether male/female
                if (boat.settlers[settlerRecruitedIndexes[0]].isMale) AudioPlayer.PlaySound(5);
                else AudioPlayer.PlaySound(6);
            }

            boat.empty(settlerRecruitedIndexes);
            boat.leave();
        }

        //tutorial stuff
        Game.current.hasHiredAlf = true;
    }
    
    public void SpawnNewTraderBoat(int traderType, int tax, bool isInstantlyDockedAtPier)
    {
        if (!initialized)
        {
            Initialize();
        }
      
        int trader_index = GetTraderBoatIndexOfTraderType((TraderType)traderType);
        
        Boat boat;
        // Only one trader is tracked; a new spawn overwrites the reference.
        boat = traderBoat = Instantiate(traderBoatPrefabs[trader_index], spawnPointTrader.position, spawnPointTrader.rotation);
        boat.name = traderBoatPrefabs[trader_index].name;
        
        boat.speed *= boatSpeedMult;

        //Take note of spawn, destination points
        boat.spawnPoint = spawnPointTrader;
        boat.dockPoint = dockPointTrader;
        boat.destinationPoint = destinationPointTrader;

        //Instantly show it docked at the pier
        if (isInstantlyDockedAtPier)
        {
            // Only the position moves; boat state is left to the Boat.
            boat.transform.position = dockPointTrader.transform.position;
        }

        traderBoatElapsed = 0;

        Game.current.durationTraderDocked = 0; //RESET how long trader is docked for

        //Make camera follow trader boat when its first spawned
        Toolbox.instance.vcams[10].m_Follow = boat.transform;
        
        Toolbox.instance.traderManager.InitializeNewTrader(traderType, tax, boat.trader);
    }
    
    public void DismissTraderBoat() {
    }
}
