/*
 * Moves the whole airship as one container transform (airBuildings) that holds every building
 * flagged isInAir, and drives the speed multiplier of the third-person controller on that
 * container. Start loads the saved XZ position, sums weight and uplift, and subscribes to building
 * and engine events so that every build, upgrade, airborne deletion or engine state change re-runs
 * RecalculateWeightAndSpeed. That recalculation picks targetHeight, and each Update eases the
 * shared AIR_Y_FLOOR toward it through SetHeight, carrying an airborne player along. Update also
 * saves the XZ position into Game.current and raises onEnterOrExitAirspace when the player crosses
 * between land and air. Initialize must have run before Update, which reads the cached controller.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using WELRITRA;
using Research = ResearchType;

public class Air : MonoBehaviour
{
    /// <summary>
    /// Assigned in both Awake and Initialize, so it is set by whichever runs first.
    /// </summary>
    public static Air instance;
    /// <summary>
    /// Current height of the air layer, shared statically: SetHeight writes it, HandleHeightChange
    /// compares it with targetHeight, and GameSceneAir builds at it. It starts at 20, the top of
    /// the targetHeight range.
    /// </summary>
    public static float AIR_Y_FLOOR = 20;
    public const float AIR_Y_THRESHOLD = 8;
    public delegate void OnEnterOrExitAirspace();
    public OnEnterOrExitAirspace onEnterOrExitAirspace;
    public int weight; // Total air engines, sail, hangar, planes, etc.
    public int uplift; // Total weight capacity

    [Header("Debug")]
    public bool dynamicHeight = true;
    public bool loadPosition = true;
    public float speedMultDueToWeight = 1f;
    public float sailSpeedMult = 1f;
    public float speedMultDueToPowerAmount = 1f;
    private float riseAndFallHeightSpeed = 1;

    /// <summary>
    /// The zero check short-circuits before the division; e.g. weight 19 with uplift 20 gives 0.95,
    /// which already counts as heavy.
    /// </summary>
    public bool isHeavy => uplift == 0 || ((float)weight / uplift) >= 0.95f;
    /// <summary>
    /// Reads back the product that RecalculateWeightAndSpeed last wrote into the controller, so it
    /// needs Initialize to have cached thirdPersonCharacter.
    /// </summary>
    public float totalSpeedMult => thirdPersonCharacter.m_MoveSpeedMultiplier;
    public bool isHeightChanging { get; private set; } = false;

    /// <summary>
    /// Land position saved just before flying up; TeleportBetweenAir returns the player here, and
    /// until the first flight it is the origin.
    /// </summary>
    private Vector3 prevLandPos = new Vector3(0, 0, 0);

    [Header("Components")]
    public PlaneManager planeManager = default;
    public AirEntityManager airEntityManager = default;

    private ThirdPersonUserControl thirdPersonUserControl = default;
    private ThirdPersonCharacter thirdPersonCharacter = default;
    public BuildingScript airEngineBuilding = default;

    public AirUI airUI = default;

    [Header("Objects")]
    [Tooltip("This object is only shown when you're in the air.")]
    public GameObject airGroup = default;
    [Tooltip("A container for all the things in the air. This is the object being moved.")]
    public Transform airBuildings = default;
    [Tooltip("A container for all grid buttons in the air.")]
    public Transform airGridGroup = default;

    [Header("ReadOnly")]
    public bool isMoving = false;

    private bool initialized = false;
    private bool characterPreviouslyInAir = false;
    /// <summary>
    /// Written by RecalculateWeightAndSpeed, between 10 and 20, and approached a little each frame
    /// by HandleHeightChange.
    /// </summary>
    private float targetHeight = default;

    void Reset()
    {
        // Editor default: both containers point at this object's own transform.
        airBuildings = airGridGroup = transform;
    }

    public void Show()
    {
        airBuildings.gameObject.SetActive(true);
    }

    public void Hide()
    {
        airBuildings.gameObject.SetActive(false);
    }

    /// <summary>
    /// With alsoSetY false only X and Z change and the current height is kept. Grid positions of
    /// the engine and of every airborne building are refreshed afterwards so they match the moved
    /// container.
    /// </summary>
    public void MoveAirEngineTo(Vector3 worldPos, bool alsoSetY)
    {
        Vector3 newPos = worldPos;
        if (!alsoSetY)
        {
            newPos.y = airBuildings.transform.position.y;
        }
        airBuildings.transform.position = newPos;
        this.airEngineBuilding.updateGridPositions();

        foreach (BuildingScript buildingInAir in BuildingManager.instance.buildings)
        {
            if (buildingInAir.isInAir)
            {
                buildingInAir.updateGridPositions();
            }
        }
    }

    void Awake()
    {
        instance = this;
        // Starts this object at y 20, the same value AIR_Y_FLOOR starts at.
        transform.position = new Vector3(transform.position.x, 20, transform.position.z);
    }

    public void Initialize()
    {
        // GameSceneAir.Awake calls this explicitly and Start calls it again; the flag makes the
        // second call do nothing.
        if (initialized) return;
        initialized = true;

        instance = this;

        // Both components live on the airBuildings container, the same object MoveAirEngineTo
        // moves.
        thirdPersonUserControl = airBuildings.GetComponent<ThirdPersonUserControl>();
        thirdPersonCharacter = airBuildings.GetComponent<ThirdPersonCharacter>();
    }

    public static bool CanBuildAndSeeAirEngine => !Game.isFreeVers && Main.instance.gameData.HasAirEngine;

    void Start()
    {
        Initialize();

        airUI = AirUI.instance;

        // The airship is shown only when it has been built in this save and the game data allows
        // the engine.
        if (Game.current.hasBuiltAirengine && CanBuildAndSeeAirEngine)
        {
            Show();
        }
        else
        {
            Hide();
        }

        if (loadPosition)
        {
            // The y of 0 is ignored because alsoSetY is false, so the saved XZ is applied at the
            // current height.
            MoveAirEngineTo(new Vector3(Game.current.airEngineWorldPositionX, 0, Game.current.airEngineWorldPositionZ), false);
        }

        RecalculateWeightAndSpeed();

        // These handlers run for every built building, not only airborne ones; deletions, by
        // contrast, recalculate only when the deleted data is buildable in air.
        BuildingManager.instance.onBuiltBuilding += (BuildingScript bs) => { PlaySinkAnim(); };
        BuildingManager.instance.onBuiltBuilding += (BuildingScript bs) => { RecalculateWeightAndSpeed(); };
        BuildingManager.instance.onUpgradedBuilding += RecalculateWeightAndSpeed;
        BuildingManager.instance.onDeletedBuilding += (BuildingData buildingData) =>
        {
            if (buildingData.isBuildableInAir)
            {
                RecalculateWeightAndSpeed();
            }
        };
        airEngineBuilding.onStateChanged += RecalculateWeightAndSpeed;
    }

    private Animator animator;

    /// <summary>
    /// Lazily caches the Animator found on the container or its parents, then restarts playback at
    /// normalized time 0.
    /// </summary>
    private void PlaySinkAnim()
    {
        if (animator == null)
        {
            animator = airBuildings.GetComponentInParent<Animator>();
        }
        animator.Play(0, -1, 0f);
    }

    [Header("3D Meshes")]
    public MeshRenderer airEngineBuildingTopPipe;
    public Material emissiveGreen;
    public Material emissiveYellowNight;
    public Material emissiveRed;
    public GameObject smokeFx;

    private float weightRatio;

    private void RecalculateWeightAndSpeed()
    {
        // Totals are rebuilt from zero over both decks and buildings, counting only those flagged
        // isInAir.
        this.weight = 0;
        this.uplift = 0;
        foreach (Deck deck in BuildingManager.instance.decks)
        {
            BuildingScript buildingScript = deck.buildingScript;
            if (buildingScript.isInAir)
            {
                this.weight += buildingScript.data.weight;
                this.uplift += buildingScript.data.uplift;
            }
        }
        foreach (BuildingScript buildingScript in BuildingManager.instance.buildings)
        {
            if (buildingScript.isInAir)
            {
                this.weight += buildingScript.data.weight;
                this.uplift += buildingScript.data.uplift;
            }
        }

        // With no uplift the method stops here, so the multipliers, pipe material and targetHeight
        // keep their previous values.
        if (this.uplift == 0)
        {
            print("no uplift, don't calculate speed or weight to prevent dividing by zero");
            return;
        }

        // Without power the stored uplift itself is cut to a tenth, e.g. 30 becomes 3, so the UI
        // and isHeavy see the reduced figure too.
        if (airEngineBuilding.state == BuildingScript.BuildingState.No_Power)
        {
            uplift = Mathf.RoundToInt(uplift * 0.1f);
        }
        weightRatio = (float)this.weight / this.uplift;

        // if weight ratio is close to 1, we want to start slowing down
        float oldMin = 1;
        float oldMax = 2;
        // Maps weightRatio 1..2 onto 0..1; Lerp clamps, so ratio 1 or less gives a factor of 1,
        // 1.5 gives 0.505 and 2 or more gives 0.01.
        float oldValue = (weightRatio - oldMin) / (oldMax - oldMin);

        float newMin = 0.01f;
        speedMultDueToWeight = Mathf.Lerp(newMin, 1, 1 - oldValue);

        // Each sail level adds power percent; e.g. 3 total levels with power 10 gives (100 + 30) /
        // 100 = 1.3.
        sailSpeedMult = (100 + (BuildingManager.instance.GetBuildingTotalLevels(BuildingType.Sail) * BuildingManager.instance.GetBuildingData(BuildingType.Sail).power)) / 100f;

        // speedMultDueToPowerAmount is not changed here, only multiplied in at its current value.
        thirdPersonCharacter.m_MoveSpeedMultiplier = sailSpeedMult * speedMultDueToWeight * speedMultDueToPowerAmount;
        // Runs after the multiplier is written because the UI reads totalSpeedMult.
        airUI.UpdateWeightBarAndUI();

        // The pipe goes red at a total multiplier of 0.1 or less or without power, yellow at 0.5
        // or less, green otherwise.
        if (thirdPersonCharacter.m_MoveSpeedMultiplier <= 0.1f || airEngineBuilding.state == BuildingScript.BuildingState.No_Power)
        {
            airEngineBuildingTopPipe.material = emissiveRed;
        }
        else if (thirdPersonCharacter.m_MoveSpeedMultiplier <= 0.5f)
        {
            airEngineBuildingTopPipe.material = emissiveYellowNight;
        }
        else
        {
            airEngineBuildingTopPipe.material = emissiveGreen;
        }
        // Smoke appears once the weight factor is 0.25 or below, which the mapping above reaches
        // at a ratio of about 1.76.
        smokeFx.SetActive(speedMultDueToWeight <= 0.25f);

        if (dynamicHeight)
        {
            // Ratio 1 or less keeps 20, 1.5 gives 15, and 2 or more sinks to 10.
            targetHeight = Mathf.Lerp(20, 10, Mathf.Clamp01(weightRatio - 1f));
        }
        else
        {
            targetHeight = 10;
        }
    }

    /// <summary>
    /// Moves by the difference from the old y, and the local player is moved by the same amount
    /// when airborne and not interacting so they ride along instead of being left behind. Airborne
    /// grid positions are then refreshed.
    /// </summary>
    void SetHeight(float newHeight)
    {
        AIR_Y_FLOOR = newHeight;
        float oldY = transform.position.y;
        transform.position = new Vector3(transform.position.x, newHeight, transform.position.z);

        if (!PlayerManager.LocalPlayerInstance.playerScript.character.isInteracting && PlayerManager.LocalPlayerInstance.playerScript.character.isInAir)
            PlayerManager.LocalPlayerInstance.playerScript.character.Teleport(PlayerManager.LocalPlayerInstance.playerScript.character.transform.position + new Vector3(0, (newHeight - oldY), 0));

        foreach (BuildingScript buildingInAir in BuildingManager.instance.buildings)
        {
            if (buildingInAir.isInAir)
            {
                buildingInAir.updateGridPositions();
            }
        }
    }

    /// <summary>
    /// Editor button: sets the research level, moves the container over the FakeAirEngine's XZ,
    /// shows it, teleports the player aboard and deactivates the fake.
    /// </summary>
    [ButtonAttribute] private void CheatInstantlyBuildAirEngine()
    {
        if (!Game.current.hasBuiltAirengine)
        {
            Game.current.researchLevels[(int)Research.Build_Airengine] = 1;
            FakeAirEngine fakeAirEngine = FindObjectOfType<FakeAirEngine>();
            MoveAirEngineTo(fakeAirEngine.transform.position, false);
            Show();
            TeleportToAirEngine();
            fakeAirEngine.Deactivate();
        }
    }

    public void CheatInstantlyUnbuildAirEngine()
    {
        Game.current.hasBuiltAirengine = false;
        Game.current.researchLevels[(int)Research.Build_Airengine] = 0;
        Game.current.dayBuiltAirEngine = 0;
        print("Air Engine unbuilt.");
    }

    void Update()
    {
        // Steering input is allowed only while input keys are enabled and building mode is off.
        thirdPersonUserControl.canMove = Toolbox.instance.allowInputKeys && !Toolbox.instance.buildingManager.inBuildingMode;

        // Acts only on the frame isInAir changes, so the group toggle, tooltip refresh and event
        // fire once per crossing.
        if (characterPreviouslyInAir != Toolbox.instance.player.character.isInAir)
        {
            characterPreviouslyInAir = Toolbox.instance.player.character.isInAir;
            airGroup.SetActive(Toolbox.instance.player.character.isInAir);
            airUI.flyButton.UpdateTooltips();
            onEnterOrExitAirspace?.Invoke();
        }

        // Saved every frame; Start reads these back when loadPosition is on.
        Game.current.airEngineWorldPositionX = airBuildings.position.x;
        Game.current.airEngineWorldPositionZ = airBuildings.position.z;

        HandleHeightChange();

        // Keeps the selection wireframe on the selected building while the airship moves or
        // changes height.
        if (isMoving || isHeightChanging)
        {
            if (BuildingManager.instance.selectedBuilding)
            {
                BuildingManager.instance.UpdateWireframeBoxPositionAndRotation();
            }
        }
    }

    /// <summary>
    /// Moves at riseAndFallHeightSpeed units per second, e.g. from 20 to 15 in about 5 seconds at
    /// speed 1. Within 0.02 of the target it snaps exactly, and isHeightChanging turns false only
    /// once the values are equal.
    /// </summary>
    void HandleHeightChange()
    {
        if (AIR_Y_FLOOR < targetHeight - 0.02f)
        {
            SetHeight(AIR_Y_FLOOR + (Time.deltaTime * riseAndFallHeightSpeed));
            isHeightChanging = true;
        }
        else if (AIR_Y_FLOOR > targetHeight + 0.02f)
        {
            SetHeight(AIR_Y_FLOOR - (Time.deltaTime * riseAndFallHeightSpeed));
            isHeightChanging = true;
        }
        else if (AIR_Y_FLOOR != targetHeight)
        {
            SetHeight(targetHeight);
            isHeightChanging = true;
        }
        else
        {
            isHeightChanging = false;
        }
    }

    /// <summary>
    /// Disabling the controller and making the Rigidbody kinematic stops physics from moving the
    /// airship while movement is off.
    /// </summary>
    public void ToggleAirshipMovement(bool canMove)
    {
        isMoving = canMove;

        thirdPersonUserControl.enabled = canMove;

        thirdPersonUserControl.GetComponent<Rigidbody>().isKinematic = !canMove;
    }

    /// <summary>
    /// In air the player returns to the saved land spot; on land the spot is saved first and then
    /// the player goes aboard; in neither state only a message is shown.
    /// </summary>
    public void TeleportBetweenAir()
    {
        if (Toolbox.instance.player.character.isInAir)
        {
            Toolbox.instance.player.Teleport(prevLandPos);
        }
        else if (Toolbox.instance.player.character.isOnLand)
        {
            prevLandPos = Toolbox.instance.player.transform.position;

            TeleportToAirEngine();
        }
        else
        {
            MessageScript.instance.DisplayMessageWithKey("Must be on land to go up.", "", "", 2);
        }

        // Recalculate Button visibility because you just flew/fell.
        BuildingManager.instance.buildingButtons.UpdateButtonsVisibility();
    }

    public void TeleportToAirEngine()
    {
        // Needs at least one standHere point on the engine building; the player takes its position
        // and rotation.
        Toolbox.instance.player.Teleport(airEngineBuilding.standHere[0].transform.position);
        Toolbox.instance.player.transform.rotation = airEngineBuilding.standHere[0].transform.rotation;

        // Recalculate Button visibility because you just flew/fell.
        BuildingManager.instance.buildingButtons.UpdateButtonsVisibility();
    }

    /// <summary>
    /// FloatDown calls this when the local player lands or drops below its minimum height.
    /// </summary>
    public void JustLandedOnGround()
    {
        BuildingManager.instance.buildingButtons.UpdateButtonsVisibility();
    }
}
