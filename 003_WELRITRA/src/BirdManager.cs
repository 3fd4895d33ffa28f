/*
 * Keeps the scene's per-species bird managers and the save and load path for every bird they own.
 * Awake stores this instance in a static field, and the static GetBirdManager lookup falls back on
 * that field. Initialize sorts the managers into typed properties by the character type of each
 * manager's spawn prefab. Start waits one frame and then LoadParrots copies
 * Game.current.parrotSaveDatas onto the live birds by position. SaveParrots writes the records in
 * that same manager-then-bird order, so both methods must walk parrotManagers identically.
 * CheckIfBirdCanTakeThisJob holds the per-species rules for which buildings a bird may carry
 * between.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class BirdManager : MonoBehaviour
{
    /// <summary>
    /// The editor Reset fills this from the components on this object. Order matters: save records
    /// are matched to birds by position across these managers, and entry 0 is what GetBirdManager
    /// returns when no type matches.
    /// </summary>
    public ParrotManager[] parrotManagers;
    public SeagullManager[] seagullManagers;
    /// <summary>
    /// These typed properties are filled only by Initialize. Each stays null if no manager in
    /// parrotManagers has a prefab of that type.
    /// </summary>
    public DroneManager droneManager { get; private set; }
    public SeagullManager seagullManager { get; private set; }
    public ClownfishManager clownfishManager { get; private set; }
    public KewiManager kewiManager { get; private set; }
    public WispManager wispManager { get; private set; }

    public List<Parrot> allParrots = new List<Parrot>();

    public delegate void OnBirdAdded();
    public OnBirdAdded onBirdAdded;

    /// <summary>
    /// Static handle set in Awake. GetBirdManager falls back to Toolbox.instance.birdManager if it
    /// is still null when called.
    /// </summary>
    static BirdManager birdManager;

    /// <summary>
    /// Set at the end of LoadParrots, after saved stats have been applied. It is set even when the
    /// bird and record counts differ.
    /// </summary>
    public bool hasFinishedLoadingAllBirds;

    public bool debugLog;

    private void Reset()
    {
        parrotManagers = GetComponents<ParrotManager>();
    }

    /// <summary>
    /// Scans parrotManagers in order and returns the first one whose prefab has the given character
    /// type. If none matches it returns parrotManagers[0], so an unlisted type maps silently to the
    /// first manager.
    /// </summary>
    public static ParrotManager GetBirdManager(CharacterType characterType)
    {
        if (birdManager == null)
        {
            birdManager = Toolbox.instance.birdManager;
        }

        foreach (ParrotManager pm in birdManager.parrotManagers)
        {
            if (pm.prefabToSpawn.characterType == characterType)
            {
                return pm;
            }
        }

        return birdManager.parrotManagers[0];
    }

    /// <summary>
    /// Each matching manager overwrites the property for its type, so with two managers of one type
    /// the later one wins. GetComponent yields null if that manager's object lacks the typed
    /// component.
    /// </summary>
    public void Initialize()
    {
        foreach (ParrotManager pm in Toolbox.instance.birdManager.parrotManagers)
        {
            if (pm.prefabToSpawn.characterType == CharacterType.Drone)
            {
                droneManager = pm.GetComponent<DroneManager>();
            }
            else if (pm.prefabToSpawn.characterType == CharacterType.Seagull)
            {
                seagullManager = pm.GetComponent<SeagullManager>();
            }
            else if (pm.prefabToSpawn.characterType == CharacterType.Clownfish)
            {
                clownfishManager = pm.GetComponent<ClownfishManager>();
            }
            else if (pm.prefabToSpawn.characterType == CharacterType.Kewi)
            {
                kewiManager = pm.GetComponent<KewiManager>();
            }
            else if (pm.prefabToSpawn.characterType == CharacterType.Wisp)
            {
                wispManager = pm.GetComponent<WispManager>();
            }
        }
    }

    void Awake()
    {
        birdManager = this;
    }

    /// <summary>
    /// Start is a coroutine only so that it can yield once, which makes loading and the seagull
    /// ranch update run on the next frame.
    /// </summary>
    IEnumerator Start()
    {
        //for waiting ProjectStart()
        yield return null;
        LoadParrots();

        // Runs after LoadParrots, so each seagull manager works on birds that already carry their
        // saved state.
        for (int i = 0; i < seagullManagers.Length; i++)
        {
            seagullManagers[i].UpdateSeagullsInRanches();
        }
    }

    /// <summary>
    /// Any character type not in this list returns false.
    /// </summary>
    public static bool IsBird(CharacterType characterType)
    {
        if (characterType == CharacterType.Parrot
            || characterType == CharacterType.Kewi
            || characterType == CharacterType.Drone
            || characterType == CharacterType.Seagull
            || characterType == CharacterType.Clownfish
            || characterType == CharacterType.Lizard
            || characterType == CharacterType.Wisp
        )
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Per-species rule for a carry job from sourceBuilding to destination. Parrots deliver only to
    /// farms, sprinklers and parrot houses, and Kewi must cross islands. Lizards, seagulls and
    /// wisps stay on one named island, and clownfish stay underwater. Drones deliver only to their
    /// assigned building, and any other type accepts every job.
    /// </summary>
    public bool CheckIfBirdCanTakeThisJob(Parrot c, BuildingScript sourceBuilding, BuildingScript destination)
    {
        if (c.characterType == CharacterType.Parrot)
        {
            return destination.buildingType == BuildingType.Farm
                                || destination.buildingType == BuildingType.Sprinkler
                                || destination.buildingType == BuildingType.Parrot_House;
        }
        if (c.characterType == CharacterType.Kewi)
        {
            //cookhouse, coffee and grill, storageBox
            List<BuildingType> buildingTypes = new List<BuildingType>();
            if (c.traitEffects.HasTrait(TraitType.KewiStorageBox))
            {
                buildingTypes.Add(BuildingType.Storage_Box);
            }
            if (c.traitEffects.HasTrait(TraitType.KewiCookhouse))
            {
                buildingTypes.Add(BuildingType.Cookhouse);
                buildingTypes.Add(BuildingType.Bar);
            }
            if (c.traitEffects.HasTrait(TraitType.KewiGrill))
            {
                buildingTypes.Add(BuildingType.Grill);
                buildingTypes.Add(BuildingType.Coffee_Maker);
            }

            bool buildingTypeOk = buildingTypes.Count == 0 || buildingTypes.Contains(destination.buildingType);

            // Source and destination must be on different islands, so a Kewi never takes a
            // same-island job even when the building type fits.
            return sourceBuilding.island != destination.island && buildingTypeOk;
        }

        if (c.characterType == CharacterType.Lizard)
        {
            // Both ends must be on Olympus; the building type is not checked.
            return sourceBuilding.island == Island.Olympus && destination.island == Island.Olympus;
        }
        if (c.characterType == CharacterType.Seagull)
        {
            return sourceBuilding.island == Island.Turtle_Island && destination.island == Island.Turtle_Island;
        }
        if (c.characterType == CharacterType.Clownfish)
        {
            return sourceBuilding.isUnderwater && destination.isUnderwater;
        }
        if (c.characterType == CharacterType.Drone)
        {
            // Only the destination is checked; the source building may be anywhere.
            return destination == c.assignedBuilding;
        }
        if (c.characterType == CharacterType.Wisp)
        {
            return sourceBuilding.island == Island.Stairship && destination.island == Island.Stairship;
        }
        return true;
    }




    /// <summary>
    /// Builds one ParrotSaveData per bird, walking managers in parrotManagers order and each
    /// manager's birds in list order. The result replaces Game.current.parrotSaveDatas.
    /// </summary>
    public void SaveParrots()
    {
        List<ParrotSaveData> saveDatas = new List<ParrotSaveData>();

        foreach (ParrotManager pm in parrotManagers)
        {
            // The index restarts at 0 for each manager, so SetIndex gives each bird its position
            // within its own manager's list.
            int index = 0;
            foreach (Parrot c in pm.parrots)
            {
                List<TraitSaveData> traitSaveDatas = new List<TraitSaveData>();
                // Only permanent traits are stored, as type number and level. A bird without trait
                // effects saves an empty trait array.
                if (c.traitEffects)
                {
                    foreach (Trait t in c.traitEffects.permTraits)
                    {
                        traitSaveDatas.Add(new TraitSaveData((int)t.traitType, t.level));
                    }
                }

                ParrotSaveData psd = new ParrotSaveData
                {
                    characterType = c.characterType,
                    xPos = c.transform.position.x,
                    yPos = c.transform.position.y,
                    zPos = c.transform.position.z,
                    hunger = c.character.hunger,
                    happiness = c.character.happiness,
                    nextInteractionProgressMultiplier = c.character.nextInteractionProgressMultiplier,
                    traitSaveDatas = traitSaveDatas.ToArray()
                };

                if (c.kewiSkin)
                {
                    psd.skin = c.kewiSkin.currentSkin;
                }
                // If a bird had both skin components, the seagull skin would win because it is
                // written last.
                if (c.seagullSkin)
                {
                    psd.skin = c.seagullSkin.currentSkin;
                }

                saveDatas.Add(psd);
                c.SetIndex(index);
                index++;
            }
        }
        Game.current.parrotSaveDatas = saveDatas.ToArray();
    }

    void PrintParrotSaveDatas()
    {
        foreach (ParrotSaveData pData in Game.current.parrotSaveDatas)
        {
            print(pData.xPos.ToString() + "," + pData.zPos.ToString());
        }
        if (debugLog)
        {
            print(Game.current.parrotSaveDatas.Length + " parrots saved.");
        }
    }

    /// <summary>
    /// Matches records to birds by position: the i-th bird across parrotManagers gets
    /// parrotSaveDatas[i]. Birds beyond the record count keep their spawned state, and extra
    /// records are ignored. A count mismatch only logs a warning.
    /// </summary>
    public void LoadParrots()
    {
        //gotta wait a frame for all the parrots have spawned in Awake()

        if (debugLog)
        {
            int skinOne = 0;
            int skinTwo = 0;
            foreach (ParrotSaveData pData in Game.current.parrotSaveDatas)
            {
                if (pData.skin == 1)
                {
                    skinOne++;
                }
                else if (pData.skin == 2)
                {
                    skinTwo++;
                }
            }
            print("<color=yellow>skinOne:" + skinOne.ToString() + "</color>");
            print("<color=yellow>skinTwo:" + skinTwo.ToString() + "</color>");
        }

        List<Parrot> allCurrentParrots = new List<Parrot>();
        foreach (ParrotManager pm in parrotManagers)
        {
            allCurrentParrots.AddRange(pm.parrots);
        }
        // This flag is one-shot. When it is set, only the seagull manager's birds are matched to
        // the records, and the flag is cleared so the next load uses all managers again.
        if (Game.current.onlyLoadSeagullsFromParrotSaveDatas)
        {
            allCurrentParrots = new List<Parrot>();
            allCurrentParrots.AddRange(seagullManager.parrots);
            Game.current.onlyLoadSeagullsFromParrotSaveDatas = false;
        }

        if (allCurrentParrots.Count != Game.current.parrotSaveDatas.Length)
        {
            Debug.LogWarning("The number of birds and saved bird datas dont match: " + allCurrentParrots.Count.ToString() + "vs" + Game.current.parrotSaveDatas.Length.ToString());
        }

        int[] skinCounts = new int[4];
        int psdIndex = 0;
        foreach (Parrot c in allCurrentParrots)
        {
            // Guards against having more birds than records. psdIndex still advances for every
            // bird, so it stays equal to the bird's position in allCurrentParrots.
            if (Game.current.parrotSaveDatas.Length > psdIndex)
            {
                c.SetStatsToSaveDataLocally(Game.current.parrotSaveDatas[psdIndex]);

                if (debugLog)
                {
                    print("psd[" + psdIndex.ToString() + "].skin:" + Game.current.parrotSaveDatas[psdIndex].skin.ToString() + "\nHunger:" + Game.current.parrotSaveDatas[psdIndex].hunger.ToString());

                    skinCounts[Game.current.parrotSaveDatas[psdIndex].skin]++;
                }
            }

            psdIndex++;
        }
        if (debugLog)
        {
            print(allCurrentParrots.Count + "/" + Game.current.parrotSaveDatas.Length + " birds loaded.");


            for (int skinIndex = 0; skinIndex < 4; skinIndex++)
            {
                print(string.Format("Bird count with skin {0}: {1}", skinIndex, skinCounts[skinIndex]));
            }

        }

        hasFinishedLoadingAllBirds = true;
    }
}
