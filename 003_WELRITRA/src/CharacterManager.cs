/*
 * Keeps the scene's roster of settlers, bots, mice, penguins and creatures, and handles selecting,
 * spawning, removing, saving and loading them. Every spawn path ends in spawnCharacter, which
 * builds a character from a CharacterSaveData that came either from a save file or from one of the
 * spawn methods. Outside offline mode, the spawn methods pass the work to the master client
 * through RPCs. A character's index, its position in characters, is the key that the removal,
 * trait and assignment RPCs send between peers, so the list and every index are rewritten together
 * after each change. saveCharacters turns the roster into save data; loadCharacters reverses that
 * and also restores the local player's stats.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class CharacterManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for instance. Awake sets it, and otherwise the getter fills it lazily.
    /// </summary>
    private static CharacterManager _instance;

    [Header("UI")]
    public CharPanel charPanel;
    public DogPanel dogPanel;
    public ParrotPanel parrotPanel;

    [Header("Objects")]
    public PersonSpawner personSpawner;
    public GameObject dogPrefab;
    public GameObject catPrefab;
    public SettlerPrioritiesContainer settlerPrioritiesContainer;

    [Header("Assigned at runtime")]
    public Character selectedCharacter;
    public Animal selectedAnimal;
    public Dog dog;
    public Dog cat;
    public Parrot selectedParrot;
    public delegate void OnSpawnedCharacter();
    public delegate void OnSpawnedDog();
    /// <summary>
    /// SpawnDog invokes this for both dogs and cats.
    /// </summary>
    public OnSpawnedDog onSpawnedDog;
    public OnSpawnedCharacter onSpawnedCharacter;

    /// <summary>
    /// Holds every managed character in list order. A character's index is expected to equal its
    /// position here, because RPCs such as RemoveCharacterRpc and SetCharacterTraitsRpc look
    /// characters up by that number. creatures holds the subset that was added while isCreature was
    /// true.
    /// </summary>
    public List<Character> characters = new List<Character>();
    public List<Character> creatures = new List<Character>();

    public static CharacterManager instance
    {
        get
        {
            // Resolves the instance lazily: first from the Toolbox's reference, then, if that is
            // absent or still null, by searching the scene. The result is cached until something
            // assigns a new value.
            if (_instance == null)
            {
                if (Toolbox.instance)
                {
                    _instance = Toolbox.instance.characterManager;
                }
                if (_instance == null)
                {
                    _instance = FindObjectOfType<CharacterManager>();
                }
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    public bool hasSomeoneSelected
    {
        get
        {
            return selectedCharacter != null || selectedAnimal != null || selectedParrot != null;
        }
    }

    public Character lastCharacter
    {
        get
        {
            List<Character> chrs = characters;
            // Copies the list to an array and takes its final element, which is the character most
            // recently appended to characters.
            return chrs.ToArray()[chrs.Count - 1];
        }
    }

    public int humanCount
    {
        get
        {
            int count = 0;
            foreach (Character c in characters)
            {
                // Clones are left out of the count even though they are human.
                if (c.isHuman && !c.isClone)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public int creatureCount
    {
        get
        {
            int count = 0;
            foreach (Character c in characters)
            {
                if (c.isCreature)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public int fishermanCount
    {
        get
        {
            int count = 0;
            foreach (Character c in characters)
            {
                // Counts humans whose island is 7. EditorSpawnFisherman passes that same value as
                // spawnLocation, and spawnNewCharacterOnMaster copies it into island.
                if (c.isHuman && c.island == 7)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public int mouseCount
    {
        get
        {
            int count = 0;
            foreach (Character c in characters)
            {
                if (c.characterType == CharacterType.Mouse)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public int seagullCount
    {
        get
        {
            // Seagull and clownfish counts come from the bird manager's lists, not from
            // characters.
            return Toolbox.instance.birdManager.seagullManager.parrots.Count;
        }
    }

    public int clownfishCount
    {
        get
        {
            return Toolbox.instance.birdManager.clownfishManager.parrots.Count;
        }
    }

    public int charactersWhoCanLearnTraitsCount
    {
        get
        {
            int count = 0;
            foreach (Character c in characters)
            {
                if (c.canLearnNewTraitsAndLevelThemUp)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public int botCount
    {
        get
        {
            int count = 0;
            foreach (Character c in characters)
            {
                if (c.isBot)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public int deadSettlerCount
    {
        get
        {
            // Read from the game's record of dead settlers rather than from the live list.
            return Game.current.deadSettlers.Count;
        }
    }

    public int penguinCount
    {
        get
        {
            int count = 0;
            foreach (Character c in characters)
            {
                if (c.characterType == CharacterType.Penguin)
                {
                    count++;
                }
            }
            return count;
        }
    }

    void Awake()
    {
        // Registers this component as the singleton before any Start runs, so the getter's scene
        // search is only needed when something asks earlier.
        instance = this;
    }

    void Start()
    {
        // 999 serves as an effectively unlimited bed count in scenes that are neither the
        // boathouse nor Havendock.
        int beds = 999;
        if (Scenes.isBoathouseScene)
        {
            beds = PlaceObjects.instance.GetPropCount(42) + PlaceObjects.instance.GetPropCount(58);//AlternateBed#1 + AlternateBed#2 in new boathouse shop
        }
        else if (Game.isHavendock)
        {
            beds = (int)Toolbox.instance.resourceManager.getMaxResource(ResourceType.People);
        }

        // Beds are handed out in list order. With 3 beds and five characters that need a house,
        // the first three each take one, and the last two get their chat bubble switched on with
        // the house icon.
        foreach (Character c in characters)
        {
            if (c.needsHouse)
            {
                if (beds > 0)
                {
                    beds--;
                }
                else
                {
                    c.chatBubble.gameObject.SetActive(true); // enable chatbubble
                    c.chatIcon.sprite = SpriteCache.instance.house; // a frustrated settler needs a house
                }
            }
        }

        // Pets bought from the farmer are spawned again at scene start, but only by the master or
        // a single-player session. On any other client, SpawnDog would send a spawn request of its
        // own to the master.
        if (Game.current.hasBoughtGoldenRetrieverFromFarmer && PhotonManager.IsMasterOrSinglePlayer)
        {
            SpawnDog();
        }

        if (Game.current.hasBoughtHavencatFromFarmer && PhotonManager.IsMasterOrSinglePlayer)
        {
            SpawnDog(isCat: true);
        }
    }

    /// <summary>
    /// Fetches the character before the provided one in the list.
    /// At the start, loops back to the end of the list.
    /// </summary>
    public Character GetPrevCharacter(Character selectedCharacter, bool isCreatureOnly = false)
    {
        // Walks the chosen list for a matching reference. index stays 0 when nothing matches, so
        // an unknown character yields the first entry. With four entries, selecting entry 0 gives
        // index -1, which wraps to 3.
        List<Character> chrs = isCreatureOnly ? creatures : characters;
        int index = 0;
        for (int i = 0; i < chrs.Count; i++)
        {
            if (selectedCharacter == chrs[i])
            {
                index = i - 1;
                if (index < 0)
                {
                    index = chrs.Count - 1;

                }
                break;
            }
        }
        return chrs[index];
    }

    /// <summary>
    /// Fetches the character after the provided one in the list.
    /// At the end, loops back to the start of the list.
    /// </summary>
    public Character GetNextCharacter(Character selectedCharacter, bool isCreatureOnly = false)
    {
        // With four entries, selecting entry 3 gives index 4, which wraps to 0. An unmatched
        // character leaves index at 0 and returns the first entry.
        List<Character> chrs = isCreatureOnly ? creatures : characters;
        int index = 0;
        for (int i = 0; i < chrs.Count; i++)
        {
            if (selectedCharacter == chrs[i])
            {
                index = i + 1;
                if (index >= chrs.Count)
                {
                    index = 0;
                }
                break;
            }
        }
        return chrs[index];
    }

    public void selectCharacter(Character charac, bool deselectEverything = true)
    {
        // Clears every other selection first, using the boathouse's own routine in that scene and
        // the Toolbox's everywhere else.
        if (deselectEverything)
        {
            if (Scenes.isBoathouseScene)
            {
                Boathouse.instance.DeselectEverything();
            }
            else
            {
                Toolbox.instance.deselectEverything();
            }
        }
        selectedCharacter = charac;
        charac.select();

        // The character panel opens only on a full selection. With deselectEverything false, the
        // character still gets select() but the panel is left as it is.
        if (deselectEverything)
        {
            // When no panel is assigned in the boathouse scene, one is instantiated from the
            // boathouse UI prefab on first use. Its name-edit button is destroyed and the
            // reference cleared, so later code sees null rather than a destroyed object.
            if (Scenes.isBoathouseScene && charPanel == null)
            {
                charPanel = Instantiate(Boathouse.instance.uiManager.charPanelPrefab, Boathouse.instance.uiManager.charPanelContainer);
                Destroy(charPanel.editNameButton.gameObject);
                charPanel.editNameButton = null;
            }
            charPanel.OpenPanel(charac);
        }

        // As the log message notes, the priorities container can be missing in test and boathouse
        // scenes; the method stops after logging instead of using it.
        if (settlerPrioritiesContainer == null)
        {
            Debug.LogError("settlerPrioritiesContainer is null. Are you in Test or BoathouseScene?");
            return;
        }
        // The priorities UI is refreshed only while that panel is open, so it shows the newly
        // selected character.
        if (settlerPrioritiesContainer.isPanelOpen)
        {
            settlerPrioritiesContainer.settlerPriorities.UpdateUIWithSelectedCharacter();
        }
    }

    public void deselectCharacter()
    {
        // Does nothing unless a character is selected and a panel exists. Otherwise it closes the
        // panel and the settler gift panel, deselects the character, and clears both the panel's
        // character and selectedCharacter in one assignment.
        if (selectedCharacter != null && charPanel != null)
        {
            charPanel.Close();
            selectedCharacter.deselect();
            Toolbox.instance.seedPanelContainer.Close(PanelType.SettlerGiftPanel);
            charPanel.character = selectedCharacter = null;
        }
    }

    public void SelectAnimal(Animal animal)
    {
        // Goes through the Toolbox's deselect-everything even in the boathouse, then switches on
        // every outline of the animal before opening the dog panel.
        Toolbox.instance.deselectEverything();
        selectedAnimal = animal;
        foreach (var outline in animal.outlines)
        {
            outline.enabled = true;
        }
        dogPanel.OpenPanel(animal);
    }

    public void DeselectAnimal()
    {
        // Outlines are switched off only when an animal is selected, but the field is cleared and
        // the dog panel closed either way.
        if (selectedAnimal != null)
        {
            foreach (var outline in selectedAnimal.outlines)
            {
                outline.enabled = false;
            }
        }
        selectedAnimal = null;
        dogPanel.Close();
    }

    public void SelectParrot(Parrot parrot)
    {
        // Same sequence as SelectAnimal: clear other selections, enable every outline, open the
        // parrot panel.
        Toolbox.instance.deselectEverything();
        selectedParrot = parrot;
        foreach (var outline in selectedParrot.outlines)
        {
            outline.enabled = true;
        }

        parrotPanel.OpenPanel(parrot);
    }

    public void DeselectParrot()
    {
        // Requires selectedParrot to be set, because its outlines are read before the field is
        // cleared.
        foreach (var outline in selectedParrot.outlines)
        {
            outline.enabled = false;
        }
        selectedParrot = null;
        parrotPanel.Close();
    }

    public void saveCharacters()
    {
        // Replaces the save array with one sized to the current list. Each character is written at
        // its list position and given that same position as its index, so save order and runtime
        // indexes agree. The local player's data is saved separately afterwards.
        Game.current.characterSaveDatas = new CharacterSaveData[characters.Count];
        int index = 0;
        foreach (Character c in characters)
        {
            Game.current.characterSaveDatas[index] = SaveCharacterIntoCSD(c);
            c.SetIndex(index);

            index++;
        }

        SavePlayerPositionAndData();
    }

    public CharacterSaveData SaveCharacterIntoCSD(Character c)
    {
        // A multiplier of zero or below is reset to 1 on the live character before it is copied,
        // so the saved value is never zero or negative.
        if (c.nextInteractionProgressMultiplier <= 0)
        {
            Debug.LogWarning($"{c.name}'s nextInteractionProgressMultiplier is {c.nextInteractionProgressMultiplier}" +
                $"\nThis value cannot be saved at 0 or too low or it will cause problems with the next interaction when loading savefile!" +
                $"\nResetting it to 1. Is it caused by abrupt stopInteracting of water tank when it empties?");
            c.nextInteractionProgressMultiplier = 1;
        }

        List<int> traitsList = new List<int>();
        List<TraitSaveData> traitSaveDatas = new List<TraitSaveData>();
        int skinColor = 0;

        // Only permanent traits are saved, each as its index and level; a character without
        // traitEffects saves an empty list.
        if (c.traitEffects != null)
        {
            foreach (Trait trait in c.traitEffects.permTraits)
            {
                TraitSaveData sa = new TraitSaveData(trait.index, trait.level);
                traitSaveDatas.Add(sa);
            }
        }

        // Skin colour stays 0 for characters without a rig.
        if (c.rig != null)
        {
            skinColor = c.rig.skinColor;
        }

        List<int> equips = new List<int>();
        // Equipment is stored as item type numbers, and only for characters that have equip
        // effects.
        if (c.hasEquipEffects)
        {
            foreach(ItemData data in c.equips)
            {
                equips.Add((int)data.itemType);
            }
        }

        // Building links are stored as save indexes, with -1 meaning none. interactedBuilding and
        // interactedBar are read only while the character is interacting or drinking at a bar.
        // creatureType is -1 cast to the enum when there is no creature component, and the
        // learning fields are filled only for characters that can learn traits.
        CharacterSaveData csd = new CharacterSaveData
        {
            xPos = c.transform.position.x,
            yPos = c.transform.position.y,
            zPos = c.transform.position.z,
            name = c.charName,
            isMale = c.isMale,
            isBot = c.isBot,
            characterType = (int)c.characterType,
            health = c.health,
            hunger = c.hunger,
            thirst = c.thirst,
            happiness = c.happiness,
            rest = c.rest,
            electricity = c.electricity,
            iceCreamBuffDuration = c.iceCreamBuffDuration,
            productiveBuffDuration = c.productiveBuffDuration,
            motivatedBuffDuration = c.motivatedBuffDuration,
            vampiricBuffDuration = c.vampiricBuffDuration,
            prayCooldown = c.prayCooldown,
            slideCooldown = c.slideCooldown,
            danceCooldown = c.danceCooldown,
            gazeboCooldown = c.gazeboCooldown,
            rideBullCooldown = c.rideBullCooldown,
            barCooldown = c.barCooldown,
            nextInteractionProgressMultiplier = c.nextInteractionProgressMultiplier,

            assignedBuilding = c.assignedBuilding != null ? c.assignedBuilding.saveIndex : -1,
            interactedBuilding = c.isInteracting ? c.interactedBuilding.saveIndex : -1,
            interactedBar = c.isDrinkingAtBar ? c.interactedBar.saveIndex : -1,
            traits = traitsList,
            traitSaveDatas = traitSaveDatas,
            dayArrived = c.dayArrived,
            excludedBuildings = c.excludedBuildings.Cast<int>().ToList(),
            equips = equips,
            cloneDuration = c.cloneDuration,
            skeletonDuration = c.skeletonDuration,
            isClone = c.isClone,
            isSkeleton = c.isSkeleton,
            isFisherman = c.isFisherman,
            traitBeingLearnt = (c.canLearnNewTraitsAndLevelThemUp && c.learner.traitBeingLearnt != null ? c.learner.traitBeingLearnt.traitType : TraitType.Unassigned),
            learningDurationElapsed = c.canLearnNewTraitsAndLevelThemUp ? c.learner.learningDurationElapsed : 0,
            island = c.island,
            creatureType = (c.creature ? c.creature.creatureType : (CreatureType)(-1)),
            skinColor = skinColor
        };

        // Creatures write their extra data into the same record after the common fields are set.
        if (c.isCreature)
        {
            c.creature.SaveCreature(csd);
        }

        return csd;
    }

    public static void SavePlayerPositionAndData()
    {
        // The player is saved apart from the settlers, in playerCharSaveData. While the player
        // rides the boat, the boat's position is stored instead of the character's.
        Character c = PlayerManager.LocalPlayerInstance.playerScript.character;
        Transform t = Game.current.isRidingBoat ? PlayerBoat.instance.transform : c.transform;

        List<int> equips = new List<int>();
        foreach (ItemData data in c.equips)
        {
            equips.Add((int)data.itemType);
        }

        // For the player, only position, core stats, buffs, equipment, the interacted building and
        // the island are kept; name, traits and cooldowns are not.
        Game.current.playerCharSaveData = new CharacterSaveData
        {
            xPos = t.position.x,
            yPos = t.position.y,
            zPos = t.position.z,
            health = c.health,
            hunger = c.hunger,
            thirst = c.thirst,
            happiness = c.happiness,
            rest = c.rest,
            electricity = c.electricity,
            iceCreamBuffDuration = c.iceCreamBuffDuration,
            productiveBuffDuration = c.productiveBuffDuration,
            motivatedBuffDuration = c.motivatedBuffDuration,
            vampiricBuffDuration = c.vampiricBuffDuration,
            equips = equips,

            interactedBuilding = c.isInteracting ? c.interactedBuilding.saveIndex : -1,
            island = c.island
        };
    }

    public void loadCharacters()
    {
        // Settlers are rebuilt first through spawnCharacter, which creates each one from its
        // record and, once the Toolbox has started, rewrites the save data.
        foreach (CharacterSaveData csd in Game.current.characterSaveDatas)
        { // load saved settlers
            spawnCharacter(csd);
        }

        // load player
        CharacterSaveData csd_Player = Game.current.playerCharSaveData;
        // A saved height below -11 is reset to 0 before teleporting. In the boathouse, the whole
        // saved position is replaced by the visual boat's position.
        if (csd_Player.yPos < -11)
        {
            csd_Player.yPos = 0;
        }

        if (Game.current.isInBoathouseScene)
        {
            csd_Player.xPos = Toolbox.instance.visualBoatEntity.transform.position.x;
            csd_Player.yPos = Toolbox.instance.visualBoatEntity.transform.position.y;
            csd_Player.zPos = Toolbox.instance.visualBoatEntity.transform.position.z;
        }

        Toolbox.instance.player.Teleport(new Vector3(csd_Player.xPos, csd_Player.yPos, csd_Player.zPos));
        Character c_Player = Toolbox.instance.player.character;
        c_Player.health = csd_Player.health;
        c_Player.hunger = csd_Player.hunger;
        c_Player.thirst = csd_Player.thirst;
        c_Player.happiness = csd_Player.happiness;
        c_Player.rest = csd_Player.rest;
        c_Player.electricity = csd_Player.electricity;
        c_Player.iceCreamBuffDuration = csd_Player.iceCreamBuffDuration;
        c_Player.productiveBuffDuration = csd_Player.productiveBuffDuration;
        c_Player.motivatedBuffDuration = csd_Player.motivatedBuffDuration;
        c_Player.vampiricBuffDuration = csd_Player.vampiricBuffDuration;
        // The island is restored through SetIsland rather than a field write, in the same way
        // spawnCharacter restores it.
        c_Player.SetIsland(csd_Player.island);
        // Saved equips are added one by one through AddEquip; a null list is skipped.
        if(csd_Player.equips != null)
        {
            for (int i = 0; i < csd_Player.equips.Count; i++)
            {
                c_Player.equipEffects.AddEquip(Inventory.instance.getItemData((ItemType)csd_Player.equips[i]));
            }
        }

    }

    /// <summary>
    /// Renumbers every character to its current list position. This is needed after any removal,
    /// because later entries shift down and index-based RPCs would otherwise reach the wrong
    /// character.
    /// </summary>
    public void updateAllCharacterIndexes()
    {
        int index = 0;
        foreach (Character c in characters)
        {
            c.SetIndex(index);
            index++;
        }
    }

    [NaughtyAttributes.Button]
    public void EditorSpawnSettler()
    {
        editorSpawnCharacter();
    }

    [NaughtyAttributes.Button]
    public void EditorSpawnFisherman()
    {
        // 7 is the spawnLocation that spawnNewCharacterOnMaster treats as the fisherman spot.
        editorSpawnCharacter(7);
    }

    /// <summary>
    /// Called by Inventory stuff
    /// </summary>
    public void SpawnNewCreature(int eggRarity)
    {
        // Picks the sex at random, a creature type from the rarity-weighted probabilities and a
        // random name. It then spawns through spawnLocation 4, where the type number travels in
        // the traitType parameter.
        bool isMale = Random.Range(0, 2) == 0;

        var probabilities = CreatureHatcher.GetProbabilities(eggRarity, false);
        int creatureType = TrashSpawner.Choose(probabilities);
        string name = GenerateRandomCreatureName();

        // skin color
        int extremeChance = Mathf.RoundToInt(5f * (eggRarity * 0.5f + 1f));
        int skinColor = Random.Range(0, 100) < extremeChance ? 1 : 0;// color variation for this species
        Creature acm2 = personSpawner.creaturePrefab.GetComponentInChildren<Creature>();//get the creature master
        // The skin colour that is passed on is a uniform pick among the material variants of the
        // chosen type, read from the matching child of the creature prefab's object group. That
        // child order must therefore follow the creature type numbering.
        skinColor = Random.Range(0, acm2.creatureObjGroup.GetChild(creatureType).GetComponent<CreatureObj>().materials.Length);
        spawnNewCharacter(name, isMale, creatureType, 1, skinColor, spawnLocation: 4);
    }

    // The deck sandbox's calls.
    public Unity.AI.Navigation.NavMeshSurface navMeshSurface;

    /// <summary>
    /// A new settler with a random name, trait and skin.
    /// </summary>
    public void SpawnNewCharacter()
    {
        editorSpawnCharacter();
    }

    public void LoadCharacters()
    {
        loadCharacters();
    }

    public void editorSpawnCharacter(int spawnLocation = 0)
    {
        // Builds a random settler: sex, a matching name, a trait from the main dock generator and
        // a skin colour, spawned with trait level 1. For spawnLocation 4, the trait number is
        // replaced by a creature type from 0 to 9 (the int Random.Range excludes 10), and the name
        // and skin follow the creature rules.
        bool isMale = Random.Range(0, 2) == 0;
        string name = generateRandomSettlerName(isMale);
        int newTraitNumber = TraitManager.GenerateRandomTraitNumberForMainDock();
        int skinColor = PersonSpawner.GetRandomSkinColor();
        if (spawnLocation == 4)//creature
        {
            newTraitNumber = Random.Range(0, 10);
            name = GenerateRandomCreatureName();

            Creature acm2 = personSpawner.creaturePrefab.GetComponentInChildren<Creature>();//get the creature master
            skinColor = Random.Range(0, acm2.creatureObjGroup.GetChild(newTraitNumber).GetComponent<CreatureObj>().materials.Length);
        }
        spawnNewCharacter(name, isMale, newTraitNumber, 1, skinColor, spawnLocation: spawnLocation);
    }

    [NaughtyAttributes.Button]
    public void editorDeleteCharacter()
    {
        // Removes the last character in the list.
        if (characters.Count > 0)
        {
            RemoveCharacter(characters[characters.Count - 1]);
        }
    }

    [NaughtyAttributes.Button]
    public void editorDeleteAllCharacters()
    {
        // Runs at most the starting count of times and checks the list on each pass, because
        // RemoveCharacter can decline to remove, for the player character or on a client that is
        // neither offline nor master. A loop that waited for the list to empty could then spin
        // forever.
        int count = characters.Count;
        for (int i = 0; i < count; i++)
        {
            if (characters.Count > 0)
            {
                RemoveCharacter(characters[characters.Count - 1]);
            }
        }
    }

    /// <summary>
    /// Called by UI after redesigning. Check the button function manually using find reference.
    /// </summary>
    public void SpawnDog(bool isCat = false)
    {
        // Picks a navmesh point within 3 units of the player. When the player is off land, or the
        // current island is not 0, the pet is placed at the world origin instead.
        Vector3 randomSpawnPos = Wanderer.RandomNavSphere(Toolbox.instance.player.transform.position, 3f, -1);
        if (!Toolbox.instance.player.character.isOnLand || Game.current.currentIsland != 0)
        {
            randomSpawnPos = Vector3.zero;
        }
        // Offline, the prefab is instantiated directly. Online, the master creates a room object,
        // so the pet is owned by the room rather than by the client that asked.
        if (PhotonNetwork.OfflineMode)
        {
            Instantiate((isCat ? catPrefab : dogPrefab), randomSpawnPos, Quaternion.identity);
        }
        else
        {
            if (isCat)
            {
                PhotonView.Get(this).RPC(nameof(MasterSpawnCatRpc), RpcTarget.MasterClient, randomSpawnPos);
            }
            else
            {
                PhotonView.Get(this).RPC(nameof(MasterSpawnDogRpc), RpcTarget.MasterClient, randomSpawnPos);
            }
        }
        // Listeners are told right away. Online, the master may not have created the pet yet at
        // this point.
        onSpawnedDog?.Invoke();
    }

    [PunRPC]
    void MasterSpawnDogRpc(Vector3 pos)
    {
        // These resource paths are what PUN loads the room objects from, so prefabs must exist
        // under these names.
        PhotonNetwork.InstantiateRoomObject("Characters/Dog-GoldenRetriever", pos, Quaternion.identity);
    }

    [PunRPC]
    void MasterSpawnCatRpc(Vector3 pos)
    {
        PhotonNetwork.InstantiateRoomObject("Characters/Havencat", pos, Quaternion.identity);
    }

    /// <summary>
    /// Called by NotificationTrigger.cs : CheckCharacters()
    /// </summary>
    public Character GetNearestHumanCharacterWhoCanSpeak()
    {
        // Scans all characters for the one nearest the player among those above -0.5 in height,
        // not speaking, not resting and on a mission. Returns null when none qualify.
        float bestDist = float.MaxValue;
        Character c = null;
        foreach (Character character in characters)
        {
            float dist = Vector3.Distance(character.transform.position, Toolbox.instance.player.transform.position);
            if (dist < bestDist && character.transform.position.y > -0.5f && !character.speaker.isSpeaking && !character.isResting && character.isOnMission)
            {
                bestDist = dist;
                c = character;
            }
        }
        return c;
    }

    /// <summary>
    /// Collects every character within distThreshold of the player, boundary included, and picks
    /// one uniformly; returns null if none is in range.
    /// </summary>
    public Character getRandomCharacterInRangeOfPlayer(float distThreshold)
    {
        List<Character> characterList = new List<Character>();
        foreach (Character character in characters)
        {
            float dist = Vector3.Distance(character.transform.position, Toolbox.instance.player.transform.position);
            if (dist <= distThreshold)
            {
                characterList.Add(character);
            }
        }
        if (characterList.Count == 0)
        {
            return null;
        }
        return characterList[Random.Range(0, characterList.Count)];
    }

    /// <summary>
    /// powermouse event
    /// </summary>
    public void SpawnNewMouse(Vector3 pos)
    {
        // Mice, bots and penguins share one pattern. Offline or on the master, the spawn runs
        // here; otherwise the request goes to the master client, which builds the record and calls
        // spawnCharacter.
        if (PhotonNetwork.OfflineMode || PhotonNetwork.IsMasterClient)
        {
            SpawnNewMouseOnMasterRpc(pos);
        }
        else
        {
            PhotonView.Get(this).RPC(nameof(SpawnNewMouseOnMasterRpc), RpcTarget.MasterClient, pos);
        }
    }

    [PunRPC]
    void SpawnNewMouseOnMasterRpc(Vector3 spawnPosition)
    {
        // A new mouse starts at 100 in each core stat and arrives on the current day. Its empty
        // trait list keeps spawnCharacter off its null-trait error path.
        CharacterSaveData csd = new CharacterSaveData
        {
            health = 100f,
            hunger = 100f,
            thirst = 100f,
            happiness = 100f,
            rest = 100f,
            dayArrived = Game.current.daysSurvived,
            name = "Mousey",
            xPos = spawnPosition.x,
            yPos = spawnPosition.y,
            zPos = spawnPosition.z,
            traitSaveDatas = new List<TraitSaveData>(),
            characterType = (int)CharacterType.Mouse,
        };

        spawnCharacter(csd);
    }

    /// <summary>
    /// Called by Geryon research
    /// </summary>
    public void SpawnNewBot(Vector3 pos)
    {
        if (PhotonNetwork.OfflineMode || PhotonNetwork.IsMasterClient)
        {
            SpawnNewBotOnMasterRpc(pos);
        }
        else
        {
            PhotonView.Get(this).RPC(nameof(SpawnNewBotOnMasterRpc), RpcTarget.MasterClient, pos);
        }
    }

    [PunRPC]
    void SpawnNewBotOnMasterRpc(Vector3 spawnPosition)
    {
        // Bots get electricity equal to ResearchManager.BotLifetime and have isBot set. That flag
        // alone makes spawnCharacter choose the bot prefab and skip the underwater reset.
        CharacterSaveData csd = new CharacterSaveData
        {
            health = 100f,
            hunger = 100f,
            thirst = 100f,
            happiness = 100f,
            rest = 100f,
            electricity = ResearchManager.BotLifetime,
            dayArrived = Game.current.daysSurvived,
            name = GenerateRandomBotName(),
            xPos = spawnPosition.x,
            yPos = spawnPosition.y,
            zPos = spawnPosition.z,
            traitSaveDatas = new List<TraitSaveData>(),
            characterType = (int)CharacterType.Bot,
            isBot = true,
        };

        spawnCharacter(csd);
    }

    public static string GenerateRandomAnimalName()
    {
        return LoadNameStrings.GetDogName();
    }

    public static string GenerateRandomBotName()
    {
        return LoadNameStrings.GetBotName();
    }

    [NaughtyAttributes.Button]
    void EditorSpawnPenguin()
    {
        SpawnNewPenguin(new Vector3(0, 0, 0));
    }

    public void SpawnNewPenguin(Vector3 pos)
    {
        if (PhotonNetwork.OfflineMode || PhotonNetwork.IsMasterClient)
        {
            SpawnNewPenguinOnMasterRpc(pos);
        }
        else
        {
            PhotonView.Get(this).RPC(nameof(SpawnNewPenguinOnMasterRpc), RpcTarget.MasterClient, pos);
        }
    }

    [PunRPC]
    void SpawnNewPenguinOnMasterRpc(Vector3 spawnPosition)
    {
        // Penguins set no electricity or arrival day, so those fields keep the record's defaults.
        CharacterSaveData csd = new CharacterSaveData
        {
            xPos = spawnPosition.x,
            yPos = spawnPosition.y,
            zPos = spawnPosition.z,
            hunger = 100,
            thirst = 100,
            happiness = 100,
            health = 100,
            rest = 100,
            name = "Pengu",
            traitSaveDatas = new List<TraitSaveData>(),
            characterType = (int)CharacterType.Penguin
        };

        spawnCharacter(csd);
    }

    public static string generateRandomSettlerName(bool isMale)
    {
        if (isMale)
        {
            return LoadNameStrings.GetMaleName();
        }
        else
        {
            return LoadNameStrings.GetFemaleName();
        }
    }

    public static string GenerateRandomCreatureName()
    {
        return LoadNameStrings.GetCreatureName();
    }

    public void spawnNewCharacter(string name, bool isMale, int traitType, int traitLevel, int skinColor, float cloneDuration = 0f, int spawnLocation = 0)
    {
        // Offline or on the master, the character is built here. Other clients hand the same
        // arguments to MultiplayerEvents.
        if (PhotonNetwork.OfflineMode || PhotonNetwork.IsMasterClient)
        {
            spawnNewCharacterOnMaster(name, isMale, traitType, traitLevel, skinColor, cloneDuration, spawnLocation);
        }
        else
        {
            MultiplayerEvents.instance.spawnCharacter(name, isMale, traitType, traitLevel, skinColor, cloneDuration, spawnLocation);
        }
    }

    /// <summary>
    /// A new settler with a random skin colour.
    /// </summary>
    public void spawnNewCharacter(string name, bool isMale, int traitType, int traitLevel)
    {
        // Uses a random skin colour and leaves cloneDuration and spawnLocation at their defaults,
        // so this is an ordinary settler at a spawner position.
        spawnNewCharacter(name, isMale, traitType, traitLevel, PersonSpawner.GetRandomSkinColor());
    }

    public void spawnNewCharacterOnMaster(string name, bool isMale, int traitType, int traitLevel, int skinColor, float cloneDuration, int spawnLocation)
    {
        // Starts from a random spawner position, which the clone, spawnLocation 7, spawnLocation 3
        // and creature cases below replace.
        Vector3 spawnPosition = personSpawner.getRandomSpawnPosition();
        // starvingMin sets the lowest hunger and thirst step, and starvingMax adds to starting
        // happiness. With fewer than 10 humans, research 11 done and no Transparent trait,
        // starvingMax is 5 + 30 = 35 and starting happiness is 45; with none of these conditions
        // it is 10.
        int starvingMin = 0;
        int starvingMax = 0;
        if (Game.current.CheckIfHasResearched(11))
            starvingMax += 5;
        if (Game.current.HasTrait(TraitType.Transparent))
            starvingMax += -5;
        if (humanCount < 10)
        {
            starvingMax += 30;
            starvingMin = 8;
        }
        bool isFisherman = false;
        bool isCreature = false;
        CreatureType creatureType = (CreatureType)(-1);
        // Clones appear within 0.1 units of the local player, at the player's height. The branches
        // are checked in order, so a clone duration overrides any spawnLocation.
        if (cloneDuration > 0.1f)
        {
            spawnPosition = Random.insideUnitSphere * 0.1f + PlayerManager.LocalPlayerInstance.transform.position;
            spawnPosition.y = PlayerManager.LocalPlayerInstance.transform.position.y;
        }
        else if (spawnLocation == 7)
        {
            spawnPosition = new Vector3(-11,0,-30.5f);
            isFisherman = true;
        }
        else if (spawnLocation == 3)
        {
            spawnPosition = Singleton<AstroIsland>.instance.aquaman.transform.position;
        }
        else if (spawnLocation == 4)
        {
            // For creatures, the traitType argument carries the creature type. It is moved out and
            // traitType is zeroed, so no trait is added below.
            isCreature = true;
            spawnPosition = LocalPlayer.instance.transform.position;
            creatureType = (CreatureType)traitType;// traitType is storing creatureType here
            traitType = 0;// creatures should not have trait by default
        }

        // Hunger and thirst are 60 plus 5 times a step from starvingMin to 8 (the int Random.Range
        // excludes 9). That gives 60 to 100 normally and exactly 100 when starvingMin is 8. island
        // takes the raw spawnLocation.
        CharacterSaveData csd = new CharacterSaveData
        {
            name = name,
            isMale = isMale,
            traitSaveDatas = new List<TraitSaveData>(),
            skinColor = skinColor,
            health = (100),
            hunger = Random.Range(starvingMin, 9) * 5 + 60,
            thirst = Random.Range(starvingMin, 9) * 5 + 60,
            happiness = (10 + starvingMax),
            rest = 100,
            xPos = spawnPosition.x,
            yPos = spawnPosition.y,
            zPos = spawnPosition.z,
            touristPolyperfectModelIndex = -1,
            dayArrived = Game.current.daysSurvived,
            cloneDuration = cloneDuration,
            isClone = cloneDuration > 0.01f,
            isSkeleton = traitType == (int)TraitType.Skeleton,
            isFisherman = isFisherman,
            creatureType = creatureType,
            island = spawnLocation,
        };
        if (isCreature)
        {
            csd.characterType = (int)CharacterType.Creature;// spawn as creature instead
            csd.level = 1;
        }

        // In the boathouse, traitType is reused as the tourist model index and the needs are set
        // to 100; no trait is added there.
        if (Scenes.isBoathouseScene)
        {
            csd.touristPolyperfectModelIndex = traitType;
            csd.hunger = 100;
            csd.thirst = 100;
            csd.happiness = 100;
        }
        else if (traitType > 0)
        {
            // Traders get a second trait record besides their own.
            csd.traitSaveDatas.Add(new TraitSaveData(traitType, traitLevel));
            if (traitType == (int)TraitType.Trader)
            {
                csd.traitSaveDatas.Add(new TraitSaveData(12, 5));
            }
        }

        spawnCharacter(csd);
    }

    public void RemoveCharacter(Character c)
    {
        // The player character is never removed here.
        if (c == Toolbox.instance.player.character)
        {
            print("Cannot remove player character!");
            return;
        }

        // Offline, removal happens locally. Online, only the master broadcasts it to all peers by
        // index, and any other client does nothing here.
        if (PhotonNetwork.OfflineMode)
        {
            RemoveCharacterRpc(c.index);
        }
        else if (PhotonNetwork.IsMasterClient)
        {
            PhotonView.Get(this).RPC(nameof(RemoveCharacterRpc), RpcTarget.All, c.index);
        }
    }

    [PunRPC]
    void RemoveCharacterRpc(int characterIndex)
    {
        print("RemoveCharacter[" + characterIndex + "]");
        // An index outside the list is ignored with a warning instead of throwing.
        if (characterIndex < 0 || characterIndex >= characters.Count)
        {
            Debug.LogWarning($"RemoveCharacterRpc: character index {characterIndex} is out of range");
            return;
        }
        Character c = characters[characterIndex];
        RemoveCharacterLocally(c);
    }

    void RemoveCharacterLocally(Character c)
    {
        // Order matters. The selection is cleared first. The character then releases its job,
        // interaction, building and prop while still in the list, and only after that is it
        // removed and everyone renumbered.
        if (selectedCharacter == c)
        {
            deselectCharacter();
        }

        if (!Scenes.isBoathouseScene)
        {
            // A character that needs a house takes one off the People resource when it leaves.
            if (c.needsHouse)
            {
                Toolbox.instance.resourceManager.gainResource(ResourceType.People, -1);
            }

            // Removing a bot refreshes the bot count in the info panel while that panel shows a
            // building.
            if (c.isBot && Toolbox.instance.infoPanel.building != null)
            {
                Toolbox.instance.infoPanel.botsUI.UpdateBotCount();
            }
        }

        if (c.doJobs.hasJob)
        {
            c.doJobs.unassignJob();
        }
        if (c.isInteracting)
        {
            c.StopInteracting();
        }
        if (c.assignedBuilding != null)
        {
            c.unassignBuildingRpc();
        }
        if (c.assignedProp != null)
        {
            c.unassignPropRpc();
        }

        // Clones leave a dust effect where they stood.
        if (c.isClone)
        {
            ObjectPool.createObject("DustExplosion", null, c.transform.position);
        }

        RemoveCharacterFromList(c);
        updateAllCharacterIndexes();

        // Destruction waits 0.1 s in a coroutine; by then the character is already out of the
        // list.
        StartCoroutine(DestroyCharacterCR(c));

        if (Scenes.isBoathouseScene)
        {
            Boathouse.instance.houseManager.UpdateHouseVacancies();
        }
        else
        {
            Toolbox.instance.houseManager.UpdateHouseVacancies();
        }

        // Save data is rewritten only in the game scene after the Toolbox has started, and that
        // renumbers every character again.
        if (Scenes.isGameScene && Toolbox.instance.hasStarted)
        {
            saveCharacters();
        }

        UpdateCharactersPanelIfItIsOpen();

        if (Toolbox.instance)
        {
            // An open priorities overview is reopened so it rebuilds without the removed
            // character, while the single-settler priorities panel is closed.
            if (Toolbox.instance.settlerPrioritiesOverview != null && Toolbox.instance.settlerPrioritiesOverview.isOpen)
            {
                Toolbox.instance.settlerPrioritiesOverview.Open();
            }
            if (settlerPrioritiesContainer.isPanelOpen)
            {
                settlerPrioritiesContainer.settlerPriorities.Close();
            }
        }
    }

    public void AddCharacterToList(Character c)
    {
        // creatures mirrors characters for creature characters, so both lists stay consistent only
        // when changes go through these two methods.
        characters.Add(c);
        if(c.isCreature)
            creatures.Add(c);
    }
    public void RemoveCharacterFromList(Character c)
    {
        characters.Remove(c);
        if (c.isCreature)
            creatures.Remove(c);
    }

    public void DeleteAllCharacters()
    {
        if (PhotonNetwork.OfflineMode)
        {
            DeleteAllCharactersRpc();
        }
        else
        {
            PhotonView.Get(this).RPC(nameof(DeleteAllCharactersRpc), RpcTarget.All);
        }
    }

    [PunRPC]
    void DeleteAllCharactersRpc()
    {
        // Walks backwards because each RemoveCharacterLocally removes the entry at the current end
        // of the list.
        for(int i = characters.Count - 1; i >= 0; i--)
        {
            RemoveCharacterLocally(characters[i]);
        }
    }

    public static void UpdateCharactersPanelIfItIsOpen()
    {
        // Refreshes the game scene's characters panel only when its menu object exists and the
        // panel is open, and refreshes the boathouse panel whenever it exists.
        if (Toolbox.instance != null && Toolbox.instance.menuPanelContainer.hasInstantiatedObject && Toolbox.instance.charactersPanel.isOpen)
        {
            Toolbox.instance.charactersPanel.RefreshCharacterButtons();
        }
        if (Boathouse.instance != null && Boathouse.instance.uiManager.charactersPanel != null)
        {
            Boathouse.instance.uiManager.charactersPanel.RefreshCharacterButtons();
        }
    }

    IEnumerator DestroyCharacterCR(Character c)
    {
        // Offline, the object is destroyed locally. Online, only the master calls
        // PhotonNetwork.Destroy, which removes it on every peer, so other clients leave it alone.
        yield return new WaitForSeconds(0.1f);
        if (PhotonNetwork.OfflineMode)
            Destroy(c.gameObject);
        else if (PhotonNetwork.IsMasterClient)
            PhotonNetwork.Destroy(c.gameObject);
        print("Character Destroyed: " + c.name + "|" + c.charName);
    }

    [NaughtyAttributes.Button]
    void KillSettler()
    {
        if (characters.Count > 0)
        {
            // Kills a random character through its loseHungerThirstHappiness component.
            characters.ToArray()[Random.Range(0, characters.Count)].loseHungerThirstHappiness.Kill();
        }
    }

    public void SyncLocalCharacterAssignmentsToClient(Player newPlayer)
    {
        // Runs on the master for a player who has just joined. It sends one targeted RPC for each
        // character with an assigned building, carrying both list indexes, so the joiner's lists
        // must already be in the same order.
        if(!PhotonNetwork.OfflineMode && PhotonNetwork.IsMasterClient)
        {
            foreach (Character c in characters)
            {
                if (c.assignedBuilding)
                {
                    PhotonView.Get(this).RPC(nameof(ClientAssignCharacterRpc), newPlayer, c.index, c.assignedBuilding.index);
                }
            }
        }
    }

    [PunRPC]
    void ClientAssignCharacterRpc(int characterIndex, int assignedBuildingIndex)
    {
        // If either index is out of range, the call is dropped with a warning. An existing
        // matching assignment is left alone, so assignBuilding runs only when the building
        // changes.
        if (characterIndex < 0 || characterIndex >= characters.Count
            || assignedBuildingIndex < 0 || assignedBuildingIndex >= Toolbox.instance.buildingManager.buildings.Count)
        {
            Debug.LogWarning($"ClientAssignCharacterRpc: index out of range (character {characterIndex}, building {assignedBuildingIndex})");
            return;
        }
        Character c = characters[characterIndex];
        BuildingScript b = Toolbox.instance.buildingManager.buildings[assignedBuildingIndex];
        if(c.assignedBuilding != b)
        {
            c.assignBuilding(b);
        }
    }


    public void EditorSpawnCharacterFromCSDPublic(CharacterSaveData csd)
    {
        spawnCharacter(csd);
    }

    public void spawnCharacter(CharacterSaveData csd)
    {
        // FishVendor records are skipped entirely.
        CharacterType type = (CharacterType)csd.characterType;
        if (type == CharacterType.FishVendor)
        {
            return;
        }

        Character newCharacter = null;
        GameObject prefabToSpawn = null;
        // Prefab choice goes in order: bot (by flag or type), penguin, mouse, creature, then male
        // or female by isMale for everything else.
        if (csd.isBot || csd.characterType == (int)CharacterType.Bot)
        {
            prefabToSpawn = personSpawner.botPrefab;
        }
        else if (csd.characterType == (int)CharacterType.Penguin)
        {
            prefabToSpawn = personSpawner.penguinPrefab;
        }
        else if (csd.characterType == (int)CharacterType.Mouse)
        {
            prefabToSpawn = personSpawner.mousePrefab;
        }
        else if (csd.characterType == (int)CharacterType.Creature)
        {
            prefabToSpawn = personSpawner.creaturePrefab;
        }
        else if (csd.isMale)
        {
            prefabToSpawn = personSpawner.malePrefab;
        }
        else
        {
            prefabToSpawn = personSpawner.femalePrefab;
        }

        // Any non-bot record below -5 in height is moved to the origin unless the submarine has
        // been built.
        if (!csd.isBot && csd.yPos < -5 && !Game.current.hasBuiltSubmarine)
        {
            Debug.LogWarning("A human spawned underwater without submarine. Respawning upstairs.");
            csd.xPos = 0;
            csd.yPos = 0;
            csd.zPos = 0;
        }
        if (PhotonNetwork.OfflineMode)
        {
            // Offline, the character is parented under the spawner's person group. Online, it
            // becomes a room object loaded by name under NPCs/, so a resource with that path and
            // the prefab's name must exist.
            newCharacter = Instantiate(prefabToSpawn, new Vector3(csd.xPos, csd.yPos, csd.zPos), Quaternion.identity, personSpawner.personGroup).GetComponent<Character>();
        }
        else
        {
            newCharacter = PhotonNetwork.InstantiateRoomObject("NPCs/" + prefabToSpawn.name, new Vector3(csd.xPos, csd.yPos, csd.zPos), Quaternion.identity).GetComponent<Character>();
        }

        newCharacter.isMale = csd.isMale;

        // Creatures get their type and skin before the generic fields are applied.
        if (csd.characterType == (int)CharacterType.Creature)
        {
            newCharacter.creature.SetCreatureType(csd.creatureType, csd.skinColor);
            newCharacter.creature.LoadCreature(csd);
        }

        // A multiplier of 0.02 or less is reset to 1 on the record before it is copied to the
        // character.
        if (csd.nextInteractionProgressMultiplier <= 0.02f)
        {
            Debug.LogWarning($"{csd.name}'s nextInteractionProgressMultiplier is {csd.nextInteractionProgressMultiplier}" +
                $"\nThis value cannot be loaded at 0 or too low or it will cause problems with the next interaction when loading savefile!" +
                $"\nResetting it to 1.");
            csd.nextInteractionProgressMultiplier = 1;
        }

        // A random name is generated only for a nameless record of type Unassigned; other types
        // keep whatever name they carry. charName is set before SetGameObjectName, so the object's
        // name can use it.
        if (csd.name == "" && type == CharacterType.Unassigned)
        {
            csd.name = generateRandomSettlerName(csd.isMale);
        }
        newCharacter.charName = csd.name;
        newCharacter.SetGameObjectName();
        newCharacter.BeforeAwake();

        if (csd.traitSaveDatas == null)
        {
            Debug.LogError($"{newCharacter.name}'s csd.traitList is null");
            csd.traitSaveDatas = new List<TraitSaveData>();
        }
        // Traits are split into parallel type and level lists, because the RPC below sends them as
        // two int arrays.
        List<int> traitsToSpawn = new List<int>();
        List<int> traitLevelsToSpawn = new List<int>();
        foreach (TraitSaveData sa in csd.traitSaveDatas)
        {
            traitsToSpawn.Add((int)sa.traitType);
            traitLevelsToSpawn.Add(sa.level);
        }
        // Equipment is restored only for characters that have equip effects.
        if (newCharacter.hasEquipEffects && csd.equips != null)
        {
            for (int i = 0; i < csd.equips.Count; i++)
            {
                newCharacter.equipEffects.AddEquip(Inventory.instance.getItemData((ItemType)csd.equips[i]));
            }
        }
        if (csd.excludedBuildings == null)
        {
            csd.excludedBuildings = new List<int>();
        }
        // Excluded buildings are stored as ints and cast back to BuildingType; a missing list
        // becomes an empty one first.
        newCharacter.excludedBuildings = csd.excludedBuildings.Cast<BuildingType>().ToList();

        newCharacter.hunger = csd.hunger;
        newCharacter.thirst = csd.thirst;
        newCharacter.health = csd.health;
        newCharacter.happiness = csd.happiness;
        newCharacter.rest = csd.rest;
        newCharacter.electricity = csd.electricity;
        newCharacter.iceCreamBuffDuration = csd.iceCreamBuffDuration;
        newCharacter.productiveBuffDuration = csd.productiveBuffDuration;
        newCharacter.motivatedBuffDuration = csd.motivatedBuffDuration;
        newCharacter.vampiricBuffDuration = csd.vampiricBuffDuration;
        newCharacter.prayCooldown = csd.prayCooldown;
        newCharacter.slideCooldown = csd.slideCooldown;
        newCharacter.danceCooldown = csd.danceCooldown;
        newCharacter.gazeboCooldown = csd.gazeboCooldown;
        newCharacter.rideBullCooldown = csd.rideBullCooldown;
        newCharacter.barCooldown = csd.barCooldown;
        newCharacter.dayArrived = csd.dayArrived;
        newCharacter.nextInteractionProgressMultiplier = csd.nextInteractionProgressMultiplier;
        newCharacter.cloneDuration = csd.cloneDuration;
        newCharacter.skeletonDuration = csd.skeletonDuration;
        newCharacter.isClone = csd.isClone;
        newCharacter.isSkeleton = csd.isSkeleton;
        newCharacter.isFisherman = csd.isFisherman;
        newCharacter.SetIsland(csd.island);
        // Skeletons and clones each get a dust effect, so a character that is both gets two.
        if (csd.isSkeleton)
        {
            newCharacter.SetIsSkeleton(csd.skeletonDuration);
            ObjectPool.createObject("DustExplosion", null, newCharacter.transform.position);
        }
        // Clones and mice skip the trait and skin step; clones are set up through SetIsClone
        // instead.
        if (csd.isClone)
        {
            newCharacter.SetIsClone(csd.cloneDuration);
            ObjectPool.createObject("DustExplosion", null, newCharacter.transform.position);
        }
        else if (csd.characterType != (int)CharacterType.Mouse)
        {
            // In the boathouse, a tourist with a model index gets that model, sent to all peers
            // when online, instead of traits.
            if (Scenes.isBoathouseScene && csd.touristPolyperfectModelIndex >= 0)
            {
                print(newCharacter.name + ".touristPolyperfectModelIndex:" + csd.touristPolyperfectModelIndex);
                // set polyperfect model by touristPolyperfectModelIndex
                if (PhotonNetwork.OfflineMode)
                {
                    newCharacter.rig.SetPolyperfectCharacter(csd.touristPolyperfectModelIndex);
                }
                else
                {
                    PhotonView.Get(newCharacter.rig).RPC(nameof(Person.SetPolyperfectCharacterRpc), RpcTarget.All, csd.touristPolyperfectModelIndex);
                }
            }
            else
            {
                // Traits and skin colour are applied by the character's index, which must already
                // match its place in characters at this point. Online, every peer applies them
                // through SetCharacterTraitsRpc.
                if (PhotonNetwork.OfflineMode)
                {
                    SetCharacterTraits(newCharacter.index, traitsToSpawn, traitLevelsToSpawn, csd.skinColor);
                }
                else
                {
                    PhotonView.Get(this).RPC(nameof(SetCharacterTraitsRpc), RpcTarget.All, newCharacter.index, traitsToSpawn.ToArray(), traitLevelsToSpawn.ToArray(), csd.skinColor);
                }
            }
        }

        // Any trait learning in progress resumes with the saved elapsed time.
        if (csd.traitBeingLearnt != TraitType.Unassigned)
        {
            newCharacter.learner.ContinueLearningTrait(csd.traitBeingLearnt, csd.learningDurationElapsed);
        }

        // Each building link is restored only when its saved index lies inside the building list;
        // -1, which the save side writes for none, fails the check. House vacancies are then
        // recounted, and once the Toolbox has started the whole roster is saved again.
        if (Toolbox.instance != null)
        {
            if (csd.assignedBuilding >= 0 && csd.assignedBuilding < Toolbox.instance.buildingManager.buildings.Count)
            {
                newCharacter.assignBuilding(Toolbox.instance.buildingManager.buildings[csd.assignedBuilding]);
            }
            if (csd.interactedBuilding >= 0 && csd.interactedBuilding < Toolbox.instance.buildingManager.buildings.Count)
            {
                Toolbox.instance.buildingManager.buildings[csd.interactedBuilding].interact(newCharacter);
            }
            if (csd.workBuilding >= 0 && csd.workBuilding < Toolbox.instance.buildingManager.buildings.Count)
            {
                Toolbox.instance.buildingManager.buildings[csd.workBuilding].Work(newCharacter);
            }
            Toolbox.instance.houseManager.UpdateHouseVacancies();
            if (Toolbox.instance.hasStarted)
            {
                saveCharacters();
            }
        }
        else if (Scenes.isBoathouseScene)
        {
            Boathouse.instance.houseManager.UpdateHouseVacancies();
        }

    }

    [PunRPC]
    void SetCharacterTraitsRpc(int characterIndex, int[] traitTypeArray, int[] traitLevelArray, int skinColor)
    {
        // The level array is read at the same positions as the type array, so both must have the
        // same length.
        if (characterIndex < 0 || characterIndex >= characters.Count)
        {
            Debug.LogWarning($"SetCharacterTraitsRpc: character index {characterIndex} is out of range");
            return;
        }
        List<int> traitTypes = new List<int>();
        List<int> traitLevels = new List<int>();
        for (int i = 0; i < traitTypeArray.Length; i++)
        {
            traitTypes.Add(traitTypeArray[i]);
            traitLevels.Add(traitLevelArray[i]);
        }
        SetCharacterTraits(characterIndex, traitTypes, traitLevels, skinColor);
    }

    void SetCharacterTraits(int characterIndex, List<int> traitTypes, List<int> traitLevels, int skinColor)
    {
        List<Trait> traits = new List<Trait>();
        for (int i = 0; i < traitTypes.Count; i++)
        {
            traits.Add(new Trait(traitTypes[i], traitLevels[i], false));
        }
        // Replaces the character's permanent traits wholesale. Skin colour is set only when the
        // trait effects have a rig and the character is a settler.
        characters[characterIndex].traitEffects.SetPermanentTraits(traits);
        if (characters[characterIndex].traitEffects.rig && characters[characterIndex].isSettler)
        {
            characters[characterIndex].traitEffects.rig.SetSkinColor(skinColor);
        }
    }

    public List<Character> GetCharactersWithLeastStats(ItemType statType, int characterCount)
    {
        // Works on a copy, so characters keeps its order. The copy is sorted ascending by the
        // chosen stat and then trimmed to the first characterCount. Example: hunger values 40, 10,
        // 70, 20, 90 with characterCount 2 give the characters at 10 and 20. Any other stat type
        // leaves the copy unsorted, so the result is just the first characters in the list.
        List<Character> charList = new List<Character>(characters);
        if (statType == ItemType.Hunger)
        {
            charList.Sort(delegate (Character p1, Character p2)
            {
                return p1.hunger.CompareTo(p2.hunger);
            });
        }
        else if (statType == ItemType.Thirst)
        {
            charList.Sort(delegate (Character p1, Character p2)
            {
                return p1.thirst.CompareTo(p2.thirst);
            });
        }
        else if (statType == ItemType.Happiness)
        {
            charList.Sort(delegate (Character p1, Character p2)
            {
                return p1.happiness.CompareTo(p2.happiness);
            });
        }
        else if (statType == ItemType.Rest)
        {
            charList.Sort(delegate (Character p1, Character p2)
            {
                return p1.rest.CompareTo(p2.rest);
            });
        }
        else if (statType == ItemType.Electricity)
        {
            charList.Sort(delegate (Character p1, Character p2)
            {
                return p1.electricity.CompareTo(p2.electricity);
            });
        }
        while (charList.Count > characterCount)
        {
            charList.RemoveAt(characterCount);
        }
        return charList;
    }

    public int TeleportCharactersToDestination(int maxCharacters)
    {
        // Moves characters that have a job, or are walking to their assigned building, straight to
        // their navmesh agent's destination in list order, and returns how many were moved. The
        // limit is checked after each move, so a limit of 0 still moves one character if any
        // qualifies.
        int characterCount = 0;

        foreach (Character c in characters)
        {
            if (c.doJobs != null && c.doJobs.hasJob)
            {
                c.Teleport(c.agent.destination);
                characterCount++;
                if (characterCount >= maxCharacters)
                {
                    return characterCount;
                }
            }
            else if (c.agentAi != null && c.agentAi.state == CharState.MovingToAssignedBuilding)
            {
                c.Teleport(c.agent.destination);
                characterCount++;
                if (characterCount >= maxCharacters)
                {
                    return characterCount;
                }
            }
        }
        return characterCount;
    }

    public Character[] GetRandomHumansOrBots(int count)
    {
        // Keeps humans and bots that are not clones, then draws count picks with replacement. The
        // same character can therefore appear more than once, and count may exceed the pool. An
        // empty pool returns an empty array instead of count nulls.
        List<Character> humans = new List<Character>(characters);
        for (int i = humans.Count - 1; i >= 0; i--)
        {
            if (!humans[i].isHuman && !humans[i].isBot)
            {
                humans.RemoveAt(i);
            }
            else if (humans[i].isClone)
            {
                humans.RemoveAt(i);
            }
        }
        if (humans.Count == 0)
            return new Character[0];

        Character[] chrs = new Character[count];
        for (int i = 0; i < count; i++)
        {
            chrs[i] = humans[Random.Range(0, humans.Count)];
        }
        return chrs;
    }
    public Character[] GetRandomHumans(int count)
    {
        // Like GetRandomHumansOrBots, but the pool holds only non-clone characters whose isHuman
        // is true.
        List<Character> humans = new List<Character>(characters);
        for (int i = humans.Count - 1; i >= 0; i--)
        {
            if (!humans[i].isHuman)
            {
                humans.RemoveAt(i);
            }
            else if (humans[i].isClone)
            {
                humans.RemoveAt(i);
            }
        }
        if (humans.Count == 0)
            return new Character[0];

        Character[] chrs = new Character[count];
        for (int i = 0; i < count; i++)
        {
            chrs[i] = humans[Random.Range(0, humans.Count)];
        }
        return chrs;
    }



}
