/*
 * Drives the player's boat or swimming state. RideBoat picks a boat index, sets the movement
 * speed, shows the matching mesh and switches the player's animations, and Hide undoes them. While
 * the object is active, Update pins the player to the current StandHere point every frame. When
 * mouse-to-move is on, Update also moves and turns the boat toward the marker placed by
 * MoveBoatToMouseClickedPosition. ShowMesh is what assigns standHere, so RideBoat must run before
 * Update relies on it. The move marker and the click hitbox are detached in Awake, and
 * onRideOrExitBoat fires after each ride or hide.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.AI;
using NaughtyAttributes;

public class PlayerBoat : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last PlayerBoat to wake is the one held here.
    /// </summary>
    public static PlayerBoat instance;

    [Header("Swimming")]
    public bool forcedToSwim = true;
    public float swimHeightOffset = -0.3f;
    public float swimSpeed = 0.5f;

    public StandHere defaultStandHere;
    StandHere standHere;

    [Header("ShipScene")]
    [Tooltip("Set to false for ShipScene that has no Toolbox or Game.current")]
    public bool hasToolbox = true;

    public ThirdPersonCharacter thirdPersonCharacter;
    public AICharacterControl aiCharacterControl;
    public ThirdPersonUserControl thirdPersonUserControl;
    public NavMeshAgent agent;
    public Vector3 positionOffset;
    public RotateScript rotateScript;

    [Header("Read Only")]
    public int currentBoatIndex;
    /// <summary>
    /// The world y captured in Awake, reused as the water height for the boat and for the mouse
    /// target.
    /// </summary>
    float defaultY;
    public Transform boatMeshGroup;

    [Header("Mouse to Move")]
    public GameObject hitboxForMouseClicksToMoveBoat;

    /// <summary>
    /// Counts as riding whenever there is no Game.current.
    /// </summary>
    public bool isRidingBoat => Game.current == null || Game.current.isRidingBoat;

    public Rigidbody rb;

    [Header("Optional")]
    public PlayerScript player;
    public Boatyard boatyard;

    //Cheats
    public bool useCustomBoat;
    [ShowIf("useCustomBoat")] public int customBoatToUse;

    //Events
    public delegate void OnRideOrExitBoat();
    public OnRideOrExitBoat onRideOrExitBoat;

    /// <summary>
    /// The world-space destination for mouse movement, with y pinned to the boat height.
    /// </summary>
    Vector3 targetPositionForMouseMovement;

    private void Awake()
    {
        instance = this;
        defaultY = transform.position.y;

        // Detached so the move marker and the click hitbox keep their world positions while the
        // boat moves.
        aiCharacterControl.target.SetParent(null);
        hitboxForMouseClicksToMoveBoat.transform.SetParent(null);

        // Empty inspector slots fall back to the Toolbox references.
        if (player == null)
        {
            player = Toolbox.instance.player;
        }
        if (boatyard == null)
        {
            boatyard = Toolbox.instance.boatyard;
        }
    }

    void Start()
    {
        if (!instance)
            Debug.LogError("NullExceptionError: PlayerBoat.instance is null in <PlayerBoat>! Why?");

        //SHIP SCENE: IsRidingBoat is always true in ShipScene
        if (!hasToolbox || Game.current.isRidingBoat)
        {
            // Keeps the player's x and z but puts the boat at its water height before riding.
            Vector3 pos = player.transform.position;
            pos.y = defaultY;
            transform.position = pos;
            RideBoat();
        }
        else
        {
            //It doesn't work if we call Hide() before Awake()...
            Hide();
            // Needed separately because Hide reparents the mesh group to the grandparent, so
            // deactivating this object no longer hides it.
            boatMeshGroup.gameObject.SetActive(false);
        }
    }

    void HandleMovement()
    {
        // Keyboard movement is always allowed without a Toolbox; otherwise it follows the
        // Toolbox's allowInputKeys.
        thirdPersonUserControl.canMove = !hasToolbox || Toolbox.instance.allowInputKeys;
        // The body is kinematic in mouse mode, so physics does not fight the direct position
        // writes in HandleMouseMovement.
        rb.isKinematic = SaveLoad.settings.MouseToMove;
    }

    public void MoveBoatToMouseClickedPosition(Vector3 mouseHitPosition)
    {
        targetPositionForMouseMovement = mouseHitPosition;
        // Pinned to the boat height so the boat travels on a flat plane.
        targetPositionForMouseMovement.y = GetBoatHeight();

        aiCharacterControl.target.gameObject.SetActive(true);
        // Restarts the marker's animation from normalized time 0 on each click.
        aiCharacterControl.target.GetComponent<Animator>().Play(0, -1, 0);
        aiCharacterControl.target.transform.position = targetPositionForMouseMovement;
    }

    void HandleMouseMovement()
    {
        //Move
        if ((targetPositionForMouseMovement - transform.position).sqrMagnitude >= 0.0025f)
        {
            // Steps at the character's move speed and stops within 0.05 units; 0.0025 is that
            // distance squared.
            transform.position = Vector3.MoveTowards(transform.position, targetPositionForMouseMovement, thirdPersonCharacter.GetMoveSpeed() * Time.deltaTime);
        }

        //Rotate
        if ((targetPositionForMouseMovement - transform.position).sqrMagnitude >= 0.01f)
        {
            // The 0.1 unit threshold (0.01 squared) is larger than the move threshold, so turning
            // stops before the boat arrives and LookRotation never gets a near-zero vector. Lerp
            // clamps its factor, so at frame rates below 90 fps (deltaTime * 90 >= 1) the boat
            // faces the target in a single frame.
            float rotateSpeed = 90;
            Quaternion lookRot = Quaternion.LookRotation(targetPositionForMouseMovement - transform.position);
            // Zeroing x and z keeps only the yaw part, so the boat turns about the vertical axis;
            // Lerp normalizes the result.
            lookRot.x = 0;
            lookRot.z = 0;
            transform.rotation = Quaternion.Lerp(transform.rotation, lookRot, Time.deltaTime * rotateSpeed);
        }
    }

    void Update()
    {
        HandleMovement();
        if (SaveLoad.settings.MouseToMove)
        {
            HandleMouseMovement();
        }
        // The player is repositioned every frame to follow the boat's StandHere point.
        player.Teleport(standHere.transform.position);

        //When swimming, player's position is a bit lower than standHere (sometimes player's head goes underwater)
        if(currentBoatIndex == -1)
            player.transform.position += new Vector3(0, swimHeightOffset, 0);

        Quaternion rotToUse = standHere.transform.rotation;
        if(currentBoatIndex == 0) //We use an axe instead of paddle for this boat, so we rotate 180 degrees so the player is facing forward
            rotToUse *= Quaternion.Euler(0, 180, 0);
        player.transform.rotation = rotToUse;

        rotateScript.enabled = isMoving && isRidingBoat; //Only rotate when moving

        // The rowing animation uses the same isMoving flag that gates rotateScript.
        player.character.animator.SetBool("IsRowing", isMoving);
    }

    bool isMoving => thirdPersonCharacter.isMoving;

    public float GetBoatHeight() => defaultY;

    void Show()
    {
        gameObject.SetActive(true);
        boatMeshGroup.gameObject.SetActive(true);

        if (Game.current != null)
            Game.current.isRidingBoat = true;

        boatMeshGroup.transform.SetParent(transform); //Remove from Boathouse before we hide it
        // Zeroing the local transform snaps the mesh back onto the boat after Hide parked it at
        // the grandparent.
        boatMeshGroup.localPosition = Vector3.zero;
        boatMeshGroup.localRotation = Quaternion.identity;

        if (hasToolbox)
        {
            Toolbox.instance.islandManager.ShowIslands(true);
            Toolbox.instance.UpdateCanvasEnabled();
        }
    }

    public void Hide()
    {
        // Deactivating first stops Update. The rest of this method still runs to reset the
        // player's animator flags and movement.
        gameObject.SetActive(false);
        rotateScript.enabled = false;
        player.character.animator.SetBool("SittingPose", false);
        player.character.animator.SetBool("isSwimming", false);

        Game.current.isRidingBoat = false;
        player.character.enableMovement();
        // Moved up to the grandparent so the mesh is not disabled along with this object; Show
        // reparents it.
        boatMeshGroup.transform.SetParent(transform.parent.parent);

        if (hasToolbox)
        {
            Toolbox.instance.islandManager.ShowIslands(false);
            Toolbox.instance.UpdateCanvasEnabled();
        }

        hitboxForMouseClicksToMoveBoat.SetActive(false);

        // Listeners see isRidingBoat already set to false.
        onRideOrExitBoat?.Invoke();
    }

    public void ShowMesh(int index)
    {
        // Children are matched by sibling order, so boat index i shows the i-th child of
        // boatMeshGroup. An index of -1 matches no child, which hides every mesh and leaves
        // standHere at its previous value.
        int i = 0;
        foreach (Transform t in boatMeshGroup)
        {
            t.gameObject.SetActive(i == index);
            if (i == index)
            {
                StandHere sh = t.GetComponentInChildren<StandHere>();
                if (sh != null)
                {
                    standHere = sh;
                }
                else
                {
                    // Meshes without their own StandHere use the default point.
                    standHere = defaultStandHere;
                }
            }
            i++;
        }
    }

    public int GetCurrentBoatToUse()
    {
        // Priority runs as follows: forced swimming in the editor, then the custom cheat boat,
        // then the saved index, and swimming when there is no game.
        if (forcedToSwim && Application.isEditor)
        {
            return -1; //Swim
        }
        else if (useCustomBoat)
        {
            return customBoatToUse;
        }

        return Game.current != null ? Game.current.currentBoatIndex : -1;
    }

    /// <summary>
    /// Check which boat gives maximum speed
    /// </summary>
    public int GetHighestEngineBoatIndexOwned()
    {
        // The loop keeps overwriting, so the result is the highest owned index whose data has
        // isEngine. For example, owning 0, 1 and 3 with engines on 1 and 3 returns 3, and owning
        // no engine boat returns -1.
        int idxToUse = -1;
        for (int i = 0; i < Game.current.boatsOwned.Length; i++)
        {
            if (Game.current.boatsOwned[i] > 0) //Check if owned
            {
                BoatData boatData = Toolbox.instance.boatyard.GetBoatData(i); //Check if can drive
                if (boatData.isEngine)
                {
                    idxToUse = i;
                }
            }
        }
        return idxToUse;
    }

    public void RecalculateSpeed()
    {
        if (currentBoatIndex == -1)
        {
            //Swim
            thirdPersonCharacter.m_MoveSpeedMultiplier = swimSpeed;
            aiCharacterControl.speedMult = swimSpeed;
        }
        else
        {
            BoatData boatData = boatyard.datas[currentBoatIndex];
            float speedPercent = Game.current != null ? Game.current.sandboxData.boatSpeedPercent : 100f;
            // Both percentages are divided by 100 and multiplied: boat speed 150 at 80% world
            // speed gives 1.5 * 0.8 = 1.2. Without Game.current, the world percentage counts as
            // 100.
            thirdPersonCharacter.m_MoveSpeedMultiplier = boatData.speed / 100f * speedPercent / 100f;
            aiCharacterControl.speedMult = boatData.speed / 100f * speedPercent / 100f;
        }
    }

    //Ride boat again (called by sandbox options)
    public void UpdateBoatVisualMesh()
    {
        // Refreshes only the mesh and the stand point; currentBoatIndex and the speed stay as they
        // were.
        ShowMesh(GetCurrentBoatToUse());
    }

    //Ride boat
    public void RideBoat()
    {
        if (Game.current != null)
            Game.current.hasRiddenBoatBefore = true;

        // Stored first because RecalculateSpeed reads currentBoatIndex.
        int index = currentBoatIndex = GetCurrentBoatToUse();
        BoatType boatType = (BoatType)index;

        RecalculateSpeed();
        // ShowMesh assigns standHere before Show reactivates the object, so Update has a stand
        // point on its first frame.
        ShowMesh(index);
        Show();

        if (hasToolbox)
        {
            // Interaction and jetpack flight are stopped only where a Toolbox exists, and a ghost
            // jetpack is left flying.
            player.character.StopInteracting();
            if (!player.jetpack.isGhost)
                player.jetpack.StopFlying();
        }
        // Movement is disabled because Update sets the player's position and rotation from the
        // boat every frame.
        player.character.disableMovement();

        if (index == -1)
        {
            //Swim
            player.character.animator.SetBool("isSwimming", true);
        }
        else
        {
            if(boatType == BoatType.Dragonboat || boatType == BoatType.Giant_Clam)
            {
                //Handpick standing pose?
                player.character.animator.SetFloat("Forward", 0);
                player.character.animator.SetFloat("Turn", 0);
                player.character.animator.Play("Grounded"); //Transition sucks, hardcode it
            }
            else
            {
                // Other boats use the sitting pose, which Hide clears.
                player.character.animator.SetBool("SittingPose", true);
            }
        }

        if (hasToolbox)
        {
            MusicPlayer.instance.PlayMusic(9, true, false, false);
        }

        // Resetting the target to the current spot makes mouse mode start at rest instead of
        // heading to an old target.
        MoveBoatToMouseClickedPosition(transform.position); //We don't want goPosTarget to spawn at (0, 0, 0)
        hitboxForMouseClicksToMoveBoat.SetActive(true);

        onRideOrExitBoat?.Invoke();
    }

    void OnDestroy()
    {
        // Needed because Awake detached these objects, so they are not destroyed along with the
        // boat.
        if (aiCharacterControl.target) Destroy(aiCharacterControl.target.gameObject);
        if (hitboxForMouseClicksToMoveBoat) Destroy(hitboxForMouseClicksToMoveBoat.gameObject);
    }
}
