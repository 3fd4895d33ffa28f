/*
 * Replays the saved base as an animation, instantiating every saved building one after another
 * with short delays. The sun animator and the spawned people run faster until all land buildings
 * are placed. Start registers the scene's built-in decks, shows a summary line and launches the
 * land pass of StartBuildAnimationCR; ToggleUnderwater launches a second, underwater pass once.
 * Build places each building with its gameplay scripts disabled, and the first non-deck land
 * building triggers OnAllDecksSpawned, which bakes the nav mesh and starts SpawnPeopleCR.
 * OnAllLandBuildingsSpawned then divides out the speed-ups applied in Start and SpawnPeopleCR.
 */
using UnityEngine;
using System.Collections;
using Unity.AI.Navigation;
using TMPro;
using NaughtyAttributes;

public class BuildPlayerBase : MonoBehaviour
{
    [Header("Design Parameters")]
    public float delay = 0.05f;

    public float deckDelay = 0.01f;

    public float peopleDelay = 0.1f;

    public int decksToBuildAtOnce = 4;

    public float humanWalkSpeed = 10f;

    public int sunSpeed = 10;

    public bool spawnPeople = true;

    public bool spawnLightOnNewBuildings;

    public bool spawnLightOnNewDecks = true;

    [Header("Components")]
    public BuildingManager bm;

    public Animator sun;

    public SeedPanelContainer seedPanelContainer;

    public NavMeshSurface navMeshSurface;

    public TextMeshProUGUI text;

    public GameObject newBuildingPointLight;

    public GameObject landGroup;

    public GameObject underwaterGroup;
    /// <summary>
    /// Building prefabs are indexed by the saved building type cast to int.
    /// </summary>
    public BuildingData[] datas => BuildingManager.instance.buildingDatas;
    /// <summary>
    /// The underwater pass runs only while this group is shown, and the land pass only while it is
    /// hidden.
    /// </summary>
    public bool isUnderwater => underwaterGroup.activeSelf;

    private bool hasStartedUnderwaterCoroutine;

    /// <summary>
    /// Set once, so OnAllDecksSpawned fires only for the first non-deck land building.
    /// </summary>
    private bool hasSpawnedFirstNonDeckBuilding;
    /// <summary>
    /// Set when the land pass finishes. Characters spawned after that keep normal speed, so the
    /// division in OnAllLandBuildingsSpawned touches only characters that were sped up.
    /// </summary>
    private bool hasSpawnedAllBuildings;

    private void Start()
    {
        // Decks already placed in the scene are registered in the manager's list and cache the
        // same way Build registers spawned decks.
        foreach (Deck worldDeck in bm.worldDecks)
        {
            bm.decks.Add(worldDeck);
            bm.buildingListCache.AddDeck(worldDeck);
        }
        if (Game.current == null)
        {
            print("Game.current is null");
        }
        Game current = Game.current;
        string summary = string.Format(LoadJournalStrings.GetKey("BuildPlayerBaseText"), current.buildingSaveDatas.Length, current.totalResearchLevels, current.daysSurvived, current.humanCount, current.botCount);
        text.GetComponent<AnimatedTextTMP>().animateText(summary);
        // Speeds the sun up for the replay. OnAllLandBuildingsSpawned divides by the same factor,
        // so with sunSpeed 10 a speed of 1 becomes 10 and then 1 again.
        sun.speed *= sunSpeed;
        StartCoroutine(StartBuildAnimationCR());
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape opens a popup, and the delegate passed to it loads the main menu scene.
            PopupBox.instance.OpenPopup(22, null, delegate
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenuScene");
            });
        }
    }

    private IEnumerator SpawnPeopleCR()
    {
        // Characters spawn one per peopleDelay in save order, and each is read back from the
        // manager's list at the same index as its save data.
        for (int humansSpawned = 0; humansSpawned < Game.current.characterSaveDatas.Length; humansSpawned++)
        {
            CharacterManager.instance.EditorSpawnCharacterFromCSDPublic(Game.current.characterSaveDatas[humansSpawned]);
            Character character = CharacterManager.instance.characters[humansSpawned];
            if (!hasSpawnedAllBuildings)
            {
                // While the replay is still running, movement, animation and wandering are scaled
                // by humanWalkSpeed. With 10, an agent speed of 3.5 becomes 35 and a wander timer
                // of 5 becomes 0.5.
                character.agent.speed *= humanWalkSpeed;
                if (character.animator != null)
                {
                    character.animator.speed *= humanWalkSpeed;
                }
                Wanderer component = character.GetComponent<Wanderer>();
                component.wanderTimer /= humanWalkSpeed;
                component.wanderRadius *= humanWalkSpeed;
            }
            yield return new WaitForSeconds(peopleDelay);
        }
    }

    public void ToggleUnderwater()
    {
        underwaterGroup.SetActive(!underwaterGroup.activeSelf);
        // The first toggle starts the underwater pass. Later toggles only show or hide the group,
        // and that pass pauses while the group is hidden.
        if (!hasStartedUnderwaterCoroutine)
        {
            StartCoroutine(StartBuildAnimationCR(_isUnderwater: true));
            hasStartedUnderwaterCoroutine = true;
        }
    }

    private void OnAllDecksSpawned()
    {
        // The nav mesh is baked once the decks exist, and only then are characters spawned onto
        // it.
        if (navMeshSurface.enabled)
        {
            navMeshSurface.BuildNavMesh();
        }
        if (spawnPeople)
        {
            StartCoroutine(SpawnPeopleCR());
        }
    }
    private void OnAllLandBuildingsSpawned()
    {
        // Reverses the SpawnPeopleCR speed-up for every current character: speed and animation are
        // divided, the wander timer is multiplied back and the radius is divided.
        foreach (Character character in CharacterManager.instance.characters)
        {
            character.agent.speed /= humanWalkSpeed;
            if (character.animator != null)
            {
                character.animator.speed /= humanWalkSpeed;
            }
            Wanderer component = character.GetComponent<Wanderer>();
            component.wanderTimer *= humanWalkSpeed;
            component.wanderRadius /= humanWalkSpeed;
        }
        sun.speed /= sunSpeed;
    }

    private IEnumerator StartBuildAnimationCR(bool _isUnderwater = false)
    {
        int buildingsBuilt = 0;
        // The foreach increments buildingsBuilt once per save entry, so the outer loop ends after
        // a single pass over the saves.
        while (buildingsBuilt < Game.current.buildingSaveDatas.Length)
        {
            BuildingSaveData[] buildingSaveDatas = Game.current.buildingSaveDatas;
            foreach (BuildingSaveData bsd in buildingSaveDatas)
            {
                // Waits while the visible group does not match this pass; for example, the land
                // pass pauses whenever the underwater group is shown.
                while (_isUnderwater != isUnderwater)
                {
                    yield return new WaitForSeconds(delay);
                }
                //Only land or sea buildings will be spawned under respective circumstances.
                if ((_isUnderwater && bsd.yPosition <= -5f) || (!_isUnderwater && bsd.yPosition > -5f && bsd.yPosition < 5f))
                {
                    //Build land or sea building.
                    BuildingScript bs = Build((int)bsd.buildingType, (int)bsd.xPos, bsd.yPosition, (int)bsd.zPos, bsd.rotationY, bsd);
                    // Decks wait deckDelay, other buildings wait delay.
                    yield return new WaitForSeconds(bs.data.isDeck ? deckDelay : delay);
                }
                // Counted even when skipped; an entry with y of 5 or more matches neither pass and
                // is never built here.
                buildingsBuilt++;
            }
        }
        // Only the land pass ends the speed-up, and only once.
        if (hasSpawnedAllBuildings == false && _isUnderwater == false)
        {
            hasSpawnedAllBuildings = true;
            OnAllLandBuildingsSpawned();
        }
    }

    public BuildingScript Build(int buildingType, int x, float y, int z, int rotationY, BuildingSaveData bsd)
    {
        // x and z arrive as ints and the rotation as whole degrees around Y; the object is
        // parented under this component's transform.
        GameObject gameObject = Instantiate(datas[buildingType].prefab, new Vector3(x, y, z), Quaternion.Euler(0f, rotationY, 0f), base.transform);
        BuildingScript component = gameObject.GetComponent<BuildingScript>();
        // The BuildingScript is disabled here, and the pump, haymaker or incubator component is
        // disabled below, so placed buildings stay inert during the replay.
        component.enabled = false;
        // Both fields end up holding one shared array of eight ones, because the chained
        // assignment stores the same reference.
        component.baseProduceAmt = (component.bonusProduceAmt = new int[8] { 1, 1, 1, 1, 1, 1, 1, 1 });
        if (component.data.buildingType == BuildingType.Farm)
        {
            // A negative var1 leaves the farm without seed data; otherwise var1 is read as a
            // SeedType.
            if (bsd.var1 >= 0)
            {
                component.seedData = seedPanelContainer.getSeedData((SeedType)bsd.var1);
            }
        }
        else if (component.data.buildingType == BuildingType.Pump || component.data.buildingType == BuildingType.Plankton_Net)
        {
            component.GetComponentInChildren<Pump>().enabled = false;
        }
        else if (component.data.buildingType == BuildingType.Haymaker)
        {
            component.GetComponentInChildren<Haymaker>().enabled = false;
        }
        else if (component.data.buildingType == BuildingType.Mealworm_Grower)
        {
            component.GetComponentInChildren<Incubator>().enabled = false;
        }
        // Decks join the manager's deck list and cache, then rebuild their fences.
        if (component.data.isDeck)
        {
            bm.decks.Add(component.deck);
            bm.buildingListCache.AddDeck(component.deck);
            component.deck.recalculateFences(true);
        }
        else if (!hasSpawnedFirstNonDeckBuilding && component.isOnLand)
        {
            hasSpawnedFirstNonDeckBuilding = true;
            OnAllDecksSpawned();
        }
        // Lights spawn 0.5 units above the new object and can be switched on separately for decks
        // and for other buildings.
        if ((spawnLightOnNewDecks && component.data.isDeck) || (spawnLightOnNewBuildings && !component.data.isDeck))
        {
            Instantiate(newBuildingPointLight, component.transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
        }
        return component;
    }

    [Button]
    private void PrintBSD()
    {
        string text = "";
        int num = 0;
        BuildingSaveData[] buildingSaveDatas = Game.current.buildingSaveDatas;
        foreach (BuildingSaveData buildingSaveData in buildingSaveDatas)
        {
            text = text + buildingSaveData.buildingType.ToString() + ":" + buildingSaveData.xPos + "," + buildingSaveData.yPosition + "," + buildingSaveData.zPos + "\n";
            num++;
        }
        print(text);
    }
}
