/*
 * Runs in-scene building from one singleton component. It keeps the list of placed
 * PlaceableObjects, the current selection and move state, and a see-through ghost copy of the
 * chosen prefab that follows the mouse while a prop type is picked. Each Update places the ghost,
 * handles the shortcut keys, checks the ghost or the moved object against existing props, and on a
 * click spends materials or checks inventory before building. Offline, creation and deletion run
 * locally; online, building is done by the master client through an RPC and deletion is broadcast
 * to every client by PhotonView ID. PropButton calls in to enter or leave build mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using UnityEngine.UI;
using Photon.Pun;
using UnityEngine.Serialization;
using System.Linq;
using UnityEngine.EventSystems;

public class PlaceObjects : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other components can use it only after this one has awoken.
    /// </summary>
    public static PlaceObjects instance;
    public CafeCanvas cafeCanvas;

    /// <summary>
    /// Indexed by object type: objectTypeToBuild, ghost creation and BuildRpc all use the type
    /// number as the array index. The online build path also loads a resource by each prefab's
    /// name.
    /// </summary>
    public PlaceableObject[] prefabs;
    [Tooltip("The parent transform for all props")]
    public PropGroup propGroup;
    GameObject roofs;


    /// <summary>
    /// Stays empty until Start has waited one frame, so DeselectAllPropButtons loops over nothing
    /// before then.
    /// </summary>
    private PropButton[] propButtons = new PropButton[0];
    [Tooltip("Whether objects should snap to a grid")]
    public bool snapObjects = true;
    /// <summary>
    /// Base grid steps in the prop group's local units. SnapObjectPosition scales each step by the
    /// object's own per-axis and overall multipliers.
    /// </summary>
    [ShowIf("snapObjects")]
    public float snapX = 0.25f;
    [ShowIf("snapObjects")] public float snapY = 1f;
    [ShowIf("snapObjects")] public float snapZ = 0.25f;

    public bool detectEscKeypress = true;

    public bool preventPropsOverlap = true;
    public bool preventFloorsAndWallsOverlap = true;

    [Header("Placement and Ghost Properties")]

    public bool dragAndDropToBuild;
    [Tooltip("Layer mask to detect raycast as the floor for building objects")]
    [FormerlySerializedAs("layerMask")] public LayerMask floorLayerMask;

    /// <summary>
    /// -1 means not building. Any other value is an index into prefabs and makes the ghost appear
    /// on the next ManageGhostVisibilityAndPosition.
    /// </summary>
    public int objectTypeToBuild = -1;

    public bool showingGhost;
    public Material ghostMaterial;
    public Material ghostMaterialRed;
    [ReadOnly] public PlaceableObject ghost;

    [Header("Audio")]
    public AudioClip buildSnd;
    public AudioClip upgradeSnd;
    public AudioClip deleteSnd;


    /// <summary>
    /// Rewritten every frame while the ghost is shown, from the floor-layer raycast.
    /// CheckBuildValidity fails whenever a ghost exists and this is false.
    /// </summary>
    bool isGhostOnFloorLayer;

    [Header("Read Only - For Debugging")]
    [SerializeField] private bool DebugLog = true;
    [ReadOnly]
    public List<PlaceableObject> placeableObjects = new List<PlaceableObject>();

    [ReadOnly] 
    public PlaceableObject selectedObj;
    /// <summary>
    /// While true, the Update check that drops a moved object ignores mouse release. LateUpdate
    /// clears the flag on the first release, which comes after Update has already skipped it, so
    /// the release of the click that started the move does not place the object at once.
    /// </summary>
    public bool hasJustClickedMoveButtonInThisFrame;
    /// <summary>
    /// Saved when a move starts so that PressEscape can put the object back.
    /// </summary>
    Vector3 objBeingMovedOriginalLocalPos;

    public GameObject interactObjButtons => CafeCanvas.instance.interactObjButtons;
    public Transform propBtnGroup => CafeCanvas.instance.bottomGroup;

    
    public bool canSelectProps = true;

    [Header("UI Design")]
    public Vector3 interactObjButtonsPositionOffset = new Vector3(0f, 50f, 0f);

    public bool inBuildMode => objectTypeToBuild != -1;

    public bool hasStarted { get; private set; }

    /// <summary>
    /// Logging happens only inside the editor and only when the serialized DebugLog toggle is on.
    /// </summary>
    public bool debugLog => Application.isEditor && DebugLog;
    
    /// <summary>
    /// Cleared in LateUpdate at the end of every frame.
    /// </summary>
    public bool hasJustBuiltSomethingInThisFrame { get; private set; }

    public delegate void OnCreateGhost(PlaceableObject po);
    public delegate void OnBuildObject(PlaceableObject po);
    public delegate void OnDeleteObject(PlaceableObject po);
    public delegate void OnRotateObject(PlaceableObject po);
    public delegate void OnMovedObject(PlaceableObject po);
    public delegate void OnSelectObject(PlaceableObject po);


    public OnCreateGhost onCreateGhost;
    public OnBuildObject onBuildObject;
    public OnDeleteObject onDeleteObject;
    public OnRotateObject onRotateObject;
    public OnMovedObject onMovedObject;
    public OnSelectObject onSelectObject;

    void Awake()
    {
        // Both singletons are published in Awake, before any Start runs, because PropButton and
        // the interactObjButtons/propBtnGroup properties read them.
        instance = this;
        CafeCanvas.instance = cafeCanvas;

    }

    /// <summary>
    /// Waits one frame before collecting buttons, so buttons created under bottomGroup during the
    /// first frame are found too. hasStarted becomes true only after that.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        propButtons = CafeCanvas.instance.bottomGroup.GetComponentsInChildren<PropButton>();
        hasStarted = true;
    }

    public void DeselectAllPropButtons()
    {
        if (debugLog)
        {
            Debug.Log("DeselectAllPropButtons", this);
        }
        // Leaves build mode before resetting the buttons, so the ghost is destroyed on the next
        // ManageGhostVisibilityAndPosition.
        ExitBuildMode();
        foreach (PropButton i in propButtons)
        {
            i.Deselect();
        }
    }

    public void EnterBuildMode(int objTypeToBuild)
    {
        objectTypeToBuild = objTypeToBuild;
        CafeCanvas.instance.buildInstructions.SetActive(true);
    }

    void ExitBuildMode()
    {
        objectTypeToBuild = -1;
        CafeCanvas.instance.buildInstructions.SetActive(false);
    }

    [ReadOnly]
    public bool isMovingObj;
    [ReadOnly]
    public PlaceableObject objectBeingMoved;


   

    /// <summary>
    /// Walks backwards because an offline deletion removes the entry from placeableObjects at once.
    /// Going forwards would skip the element that shifts into the freed slot. Objects that cannot
    /// be deleted only show a message.
    /// </summary>
    public void DeleteAllObjects()
    {
        for (int i = placeableObjects.Count - 1; i >= 0; i--)
        {
            TryToDeleteObject(placeableObjects[i]);
        }
    }

    public int GetPropCount(PropID propId)
    {
        return GetPropCount((int)propId);
    }
    /// <summary>
    /// Counts placed objects whose type equals the prefab index, for example to compare against a
    /// build limit.
    /// </summary>
    public int GetPropCount(int objectType)
    {
        int count = 0;
        foreach (var placeableObject in placeableObjects)
        {
            if (placeableObject.type == objectType)
            {
                count++;
            }
        }
        return count;
    }

    
    public int GetPropCount(FurnitureInteractionType interactionType)
    {
        int count = 0;
        foreach (var placeableObject in placeableObjects)
        {
            if (placeableObject.interacionType == interactionType)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Runs on each client that receives it and deletes locally without refunds. Only objects that
    /// are roguelike, not persistent and saveable are removed. Iterates from the end because each
    /// removal shrinks the list.
    /// </summary>
    [PunRPC]
    public void DeleteAllRoguelikeObjectsRpc()
    {
        for (int i = placeableObjects.Count - 1; i >= 0; i--)
        {
            if(placeableObjects[i].isRoguelike && !placeableObjects[i].isPersistent && placeableObjects[i].allowSaving)
            {
                ForcefullyDeleteObjectLocally(placeableObjects[i]);
            }
        }
    }

    public void DeleteSelectedObject()
    {
        TryToDeleteObject(selectedObj);
    }

    /// <summary>
    /// Null input does nothing. Refunds the first cost entry to CafeManager materials, then adds
    /// each finalCost item to the inventory plus the matching upgradeCosts entry once per level.
    /// Example: level 2, cost 5 of an item and upgrade cost 3 adds 5 + 3 + 3 = 11 of it.
    /// </summary>
    public void TryToDeleteObject(PlaceableObject obj)
    {
        if (obj != null)
        {
            if (!obj.canBeDeleted)
            {
                MessageScript.instance.DisplayMessageWithKey("Cannot destroy {0}", obj.displayName);
                return;
            }
            CafeManager.instance.materials += obj.finalCost[0].cost;
            for (int i = 0; i < obj.finalCost.Length; i++)
            {
                Inventory.instance.AddItem(obj.finalCost[i].itemType, obj.finalCost[i].cost);
                for (int upgradeLvl = 0; upgradeLvl < obj.level; upgradeLvl++)
                {
                    Inventory.instance.AddItem(obj.upgradeCosts[i].itemType, obj.upgradeCosts[i].cost);
                }

            }
            // Offline the object is removed at once. Online the removal is broadcast to all
            // clients, this one included, so every list drops the object by its view ID.
            if (PhotonNetwork.OfflineMode)
            {
                ForcefullyDeleteObjectLocally(obj);
            }
            else
            {
                PhotonView.Get(this).RPC("ForcefullyDeleteObjectRpc", RpcTarget.All,
                    obj.photonView.ViewID);
            }
        }
    }

    [PunRPC]
    void ForcefullyDeleteObjectRpc(int viewId)
    {
        for (int i = 0; i < placeableObjects.Count; i++)
        {
            print(placeableObjects[i].photonView.ViewID.ToString() + "==" + viewId.ToString());
            if (placeableObjects[i].photonView.ViewID == viewId)
            {
                ForcefullyDeleteObjectLocally(placeableObjects[i]);
                break;
            }
        }
    }

    void ForcefullyDeleteObjectLocally(PlaceableObject obj)
    {
        // The entry is removed and listeners are told before destruction, so onDeleteObject
        // handlers still see a live object.
        placeableObjects.Remove(obj);
        onDeleteObject?.Invoke(obj);
        if (PhotonNetwork.OfflineMode)
        {
            Destroy(obj.gameObject);
        }
        else
        {
            // Online, only the master client calls PhotonNetwork.Destroy, which removes the
            // networked object on the other clients. Those clients only drop it from their lists
            // here.
            if (PhotonNetwork.IsMasterClient)
            {
                PhotonNetwork.Destroy(obj.gameObject);
            }
        }
        if (Scenes.isBoathouseScene)
        {
            Boathouse.instance.houseManager.RecalculateMaxHousingBoathouse();
        }
        AudioPlayer.PlaySound(instance.deleteSnd);
    }

    /// <summary>
    /// Shows or hides the ghost according to objectTypeToBuild and moves it under the mouse. Update
    /// and PressEscape both call it.
    /// </summary>
    void ManageGhostVisibilityAndPosition()
    {
        showingGhost = objectTypeToBuild >= 0;
        if (!showingGhost)
        {
            if (ghost != null)
            {
                if (debugLog)
                {
                    Debug.Log("DestroyGhost", this);
                }
                Destroy(ghost.gameObject);
            }
        }

        //Instantiate Ghost
        if (showingGhost)
        {
            if (ghost == null)
            {
                // The ghost is a full prefab copy under the current prop group. onCreateGhost runs
                // before its component, drag script and colliders are turned off, so the ghost
                // cannot be picked, dragged or hit by its own raycast.
                ghost = Instantiate(prefabs[objectTypeToBuild], propGroup.transform);
                ghost.propGroup = propGroup;
                
                ghost.isGhost = true;
                onCreateGhost?.Invoke(ghost);

                ghost.enabled = false;
                Destroy(ghost.GetComponent<DragObject>());
                Destroy(ghost.GetComponent<SphereCollider>());
                foreach (var collider in ghost.GetComponentsInChildren<Collider>())
                {
                    collider.enabled = false;
                }
            }
        }
        if (showingGhost)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            
            RaycastHit hit;
            // Only floor-layer hits count as valid placement, and only those are snapped to the
            // grid.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, floorLayerMask)) //raycast detect floor layer mask
            {
                ghost.transform.position = hit.point;
                isGhostOnFloorLayer = true;//ghost is on valid floor
                if (snapObjects)
                {
                    SnapObjectPosition(ghost);
                }
            }
            else
            {
                //make the ghost follow wherever
                if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                {
                    ghost.transform.position = hit.point;
                }
                isGhostOnFloorLayer = false;//ghost is not on floor
            }
        }
    }
    public void SetPropGroup(PropGroup activePropGroup)
    {
        // Logs this component's name, not the new group's.
        if (debugLog)
        {
            print("propGroup=" + name);
        }
        // Only later ghosts and builds use the new parent; existing objects keep the propGroup
        // they were given.
        propGroup = activePropGroup;
    }

    /// <summary>
    /// Snaps the local position to the grid: cell size = base step × the object's axis multiplier ×
    /// snapMultiplier. Example with a 0.25 step: x = 0.3 gives round(1.2) = 1, so x becomes 0.25.
    /// </summary>
    public void SnapObjectPosition(PlaceableObject obj, bool roundUpIfRoof = true)
    {

        float gridSizeX = snapX * obj.snapToGridDistMultiplier.x * obj.snapMultiplier;
        float gridSizeY = snapY * obj.snapToGridDistMultiplier.y * obj.snapMultiplier;
        float gridSizeZ = snapZ * obj.snapToGridDistMultiplier.z * obj.snapMultiplier;


        float oddXOffset = 0;
        float oddZOffset = 0;
        // Walls, except stairs, sit half a cell off the grid across their facing. With a 0.25
        // step, a wall at 0° and z = 0.3 gives round((0.3 + 0.125) / 0.25) = 2, then 0.5 − 0.125 =
        // 0.375. Rotated walls get the same half-cell shift on x.
        if (obj.isWall && obj.propId != PropID.Stairs)
        {
            if (obj.transform.eulerAngles.y % 180 <= 1)
            {
                oddZOffset = gridSizeZ / 2f;
            }
            else
            {
                oddXOffset -= gridSizeX / 2f;
            }
        }

        float x = (Mathf.RoundToInt((obj.transform.localPosition.x + oddXOffset) / gridSizeX) * gridSizeX) - oddXOffset;
        float y = 0;

        // Roofs always round up past a 0.1 margin. With gridSizeY = 1, y = 0 becomes ceil(0.1) = 1
        // and y = 1 becomes ceil(1.1) = 2. Other objects round to the nearest level.
        if (obj.isRoof && roundUpIfRoof)
        {
            y = Mathf.CeilToInt((obj.transform.localPosition.y + 0.1f) / gridSizeY) * gridSizeY;
        }
        else
        {
            y = Mathf.RoundToInt(obj.transform.localPosition.y / gridSizeY) * gridSizeY;
        }
        float z = (Mathf.RoundToInt((obj.transform.localPosition.z + oddZOffset) / gridSizeZ) * gridSizeZ) - oddZOffset;

        //Prevent props from going inside world floor (ie. negative y)
        if (y < 0)
        {
            y = 0;
        }
        obj.transform.localPosition = new Vector3(x, y, z);
    }


    /// <summary>
    /// Order matters: the ghost is positioned first so the validity check and the build click use
    /// this frame's position. Then come shortcuts, the drop of a moved object, the build click, and
    /// finally the screen position of the selection buttons.
    /// </summary>
    void Update()
    {
        ManageGhostVisibilityAndPosition();

        if (Input.GetKeyDown(KeyCode.Escape) && detectEscKeypress)
            PressEscape();

        if (Input.GetKeyDown(SaveLoad.shortcutKeys.deleteKey))
        {
            // With a ghost out, the delete key only cancels build mode. Otherwise it deletes the
            // selection.
            if (ghost != null)
            {
                DeselectAllPropButtons();
            } else if (selectedObj != null)
            {
                DeleteSelectedObject();
            }
        }
        if (Input.GetKeyDown(SaveLoad.shortcutKeys.rotateKey))
        {
            if (ghost != null)
            {
                // The ghost is local only, so its 90° turn is not synced. Its world y angle is
                // passed to the build when it is placed.
                ghost.transform.Rotate(new Vector3(0, 90, 0));
            }
            else if (selectedObj != null)
            {
                RotateSelectedObj();
            }
        }
        if (Input.GetKeyDown(SaveLoad.shortcutKeys.moveKey))
        {
            if (selectedObj != null)
            {
                MoveSelectedObject();
            }
        }
        if (Input.GetKeyDown(SaveLoad.shortcutKeys.upgradeKey))
        {
            if (selectedObj != null)
            {
                UpgradeSelectedObject();
            }
        }

        if (isMovingObj)
        {
            // An object deleted mid-move, for example by another player, ends the move instead of
            // being used.
            if (objectBeingMoved == null)
            {
                Debug.LogError("This should never happen. You deleted the object while it was being moved? Or you were moving an object that got deleted by another player. Exitting move as this is fatal.");
                StopMovingSelectedObject();
            }
            else
            {
                bool validToBuild = CheckBuildValidity();
                if (Boathouse.instance)
                {
                    // Yellow outline when the spot is valid, red when it is not.
                    Boathouse.instance.camOutline.lineColor0 = validToBuild ? new Color(1, (196 / 255f), 0, 1)/* yellow*/ : Color.red;
                }
                if (Input.GetMouseButtonUp(0) && !hasJustClickedMoveButtonInThisFrame)
                {
                    // A valid drop sends the final position and rotation to the other clients
                    // before the move ends. An invalid drop keeps the object moving and shows
                    // floating text.
                    if (validToBuild)
                    {
                        if (objectBeingMoved != null)
                        {
                            objectBeingMoved.SendCurrentPositionAndRotationToOtherMultiplayerClients();
                        }
                        StopMovingSelectedObject();
                    }
                    else
                    {
                        objectBeingMoved.isInvalidBuild = true;
                        ObjectPool.createTextWithKey("Overlapping with other buildings", objectBeingMoved.transform.position);
                    }
                }
            }
        }
        

        

        bool buildObject = false;
        // Drag-and-drop builds on mouse release; otherwise a build happens on press.
        if (dragAndDropToBuild)
        {
            buildObject = Input.GetMouseButtonUp(0);
        }
        else
        {
            buildObject = Input.GetMouseButtonDown(0);
            if (buildObject && debugLog)
            {
                print("Clicked");
            }
        }
        // Stays true when there is no ghost, but the build below also needs showingGhost, so
        // nothing is built then.
        bool ValidToBuild = true;
        if (inBuildMode && ghost != null)
        {
            ValidToBuild = CheckBuildValidity();
            ghost.SetGhostMaterial(ValidToBuild ? ghostMaterial : ghostMaterialRed);
            if (debugLog)
            {
                Debug.Log("ValidToBuild:" + ValidToBuild + "|buildObject:" + buildObject + "\nshowingGhost:" +
                          showingGhost + "|IsPointerOverUIObject:" + IsPointerOverUIObject());
            }
        }

        if (buildObject)
        {
            if (showingGhost)
            {
                if (!IsPointerOverUIObject())
                {
                    if (ValidToBuild)
                    {
                        // Builds at the ghost's snapped local position and world y rotation.
                        TryToCreateObject(objectTypeToBuild, ghost.transform.localPosition, ghost.transform.eulerAngles.y);
                        if (debugLog)
                        {
                            print("hasJustBuiltSomethingInThisFrame = true");
                        }

                        // Holding either Shift key stays in build mode, so the same prop can be
                        // placed again.
                        if (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift))
                        {
                            DeselectAllPropButtons();
                        }
                    }
                    else
                    {
                        // The popup appears only when the click failed because the ghost was off
                        // the floor in the game scene. Overlap failures show nothing here.
                        if (!isGhostOnFloorLayer && Scenes.isGameScene)
                            PopupBox.instance.OpenPopup(56);
                    }
                }
            }
        }
        
        // The object action buttons are hidden during a move and follow the selection in screen
        // space, shifted by the object's own offset and the UI offset.
        interactObjButtons.SetActive(selectedObj != null && !isMovingObj);
        if (interactObjButtons.activeSelf)
        {
            var sel = selectedObj.transform.position;
            interactObjButtons.transform.position = Camera.main.WorldToScreenPoint(sel + selectedObj.positionOffset) - interactObjButtonsPositionOffset;
        }
    }

    /// <summary>
    /// Runs after every Update, so the move-click flag and the built-this-frame flag last for the
    /// whole of the frame's Update logic.
    /// </summary>
    void LateUpdate()
    {
        if (hasJustClickedMoveButtonInThisFrame)
        {
            framesElapsedAfterClickingMoveButton++;
            if (Input.GetMouseButtonUp(0))
            {
                hasJustClickedMoveButtonInThisFrame = false;
            }
        }
        else
        {
            framesElapsedAfterClickingMoveButton = 0;
        }
        hasJustBuiltSomethingInThisFrame = false;
    }
    public void DeselectEverything()
    {
        PressEscape();
    }
    public void PressEscape()
    {
        
        // Cancelling a move restores the saved local position of selectedObj before the move state
        // is cleared.
        if (isMovingObj)
        {
            selectedObj.transform.localPosition = objBeingMovedOriginalLocalPos;
            StopMovingSelectedObject();
        }
        DeselectObject();
        DeselectAllPropButtons();
        // Called at once so the ghost is destroyed this frame instead of on the next Update.
        ManageGhostVisibilityAndPosition();
    }

    int framesElapsedAfterClickingMoveButton;
    /// <summary>
    /// Expects selectedObj to be set; Update checks this before calling. Setting the drag script's
    /// mouse-down flag makes the object follow the cursor without a new press.
    /// </summary>
    public void MoveSelectedObject()
    {

        if (selectedObj.canBeMoved)
        {
            isMovingObj = true;
            objectBeingMoved = selectedObj;
            objBeingMovedOriginalLocalPos = selectedObj.transform.localPosition;
            selectedObj.dragObject.isMouseDown = true;//to allow it to be moved immediately
            selectedObj.additionalHelpToPlaceFloorsBesideWallsEasily.SetActive(false);
        }
        else
        {
            MessageScript.instance.DisplayMessageWithKey("Cannot move {0}", selectedObj.displayName);
        }
    }

    void StopMovingSelectedObject()
    {
        isMovingObj = false;
        if (objectBeingMoved != null)
        {
            objectBeingMoved.dragObject.StopMoving();
            // The floor helper comes back only for walls.
            objectBeingMoved.additionalHelpToPlaceFloorsBesideWallsEasily.SetActive(objectBeingMoved.isWall);
            objectBeingMoved = null;
        }
        if (debugLog)
        {
            Debug.Log("StopMovingSelectedObject()", this);
        }
    }
    public void UpgradeSelectedObject()
    {
        selectedObj.TryToUpgrade();
    }

    /// <summary>
    /// Checks whichever object is in play: the moved object during a move, otherwise the ghost. Any
    /// physics overlap fails. A floor fails when another floor is within 0.1 units (squared
    /// distance ≤ 0.01). A wall fails only when another wall is at the same spot with y angles
    /// within 1°, so 0° and 180° walls can share a spot. A prop fails when another non-floor,
    /// non-wall object is within 0.1 units.
    /// </summary>
    bool CheckBuildValidity()
    {
        PlaceableObject objB = isMovingObj ? objectBeingMoved : ghost;
        if (ghost != null && !isGhostOnFloorLayer)
            return false;
        if (objB.GetOverlappingColliderCount() > 0)
            return false;
        if (objB.isFloor)
        {
            if (preventFloorsAndWallsOverlap)
            {
                foreach (var objA in placeableObjects)
                {
                    // The checked object is skipped so it is never compared with itself.
                    if (objA == objB || !objA.isFloor)
                        continue;

                    if ((objA.transform.position - objB.transform.position).sqrMagnitude <= .01f)
                        return false;
                }
            }
        }
        else if (objB.isWall)
        {
            if (preventFloorsAndWallsOverlap)
            {
                foreach (var objA in placeableObjects)
                {
                    if (objA == objB || !objA.isWall)
                        continue;

                    if ((objA.transform.position - objB.transform.position).sqrMagnitude <= .01f)
                    {
                        if (Mathf.Abs(objA.transform.eulerAngles.y - objB.transform.eulerAngles.y) <= 1f)
                        {
                            return false;
                        }
                    }
                }
            }
        }
        else
        { //props
            if (preventPropsOverlap)
            {
                foreach (var objA in placeableObjects)
                {
                    if (objB == null)
                    {
                        print("A");
                    }

                    if (objA.isWall || objA.isFloor)
                        continue;

                    if ((objA.transform.position - objB.transform.position).sqrMagnitude <= .01f)
                    {
                        if (objB != objA)
                            return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Walls turn 180°; everything else turns 90°. The new rotation is sent to the other clients,
    /// then onRotateObject is raised.
    /// </summary>
    public void RotateSelectedObj()
    {
        if (selectedObj != null)
        {
            if (selectedObj.canBeRotated)
            {
                if (selectedObj.isWall)
                {
                    selectedObj.transform.Rotate(new Vector3(0f, 180f, 0f));
                }
                else
                {
                    selectedObj.transform.Rotate(new Vector3(0f, 90f, 0f));
                }

                selectedObj.SendCurrentPositionAndRotationToOtherMultiplayerClients();
                onRotateObject?.Invoke(selectedObj);
            }
        }
    }

    /// <summary>
    /// A limit exists only when a Boathouse instance is present; anywhere else this always returns
    /// false.
    /// </summary>
    public bool HasHitBuildLimit(int objectTypeToBuild)
    {
        if (Boathouse.instance)
        {
            return GetPropCount(objectTypeToBuild) >= Boathouse.instance.rogueUpgrades.GetMaxProps((PropID)objectTypeToBuild);
        }
        return false;
    }

    /// <summary>
    /// Two economies. Havendock checks the build limit and the inventory items before building.
    /// Elsewhere only the first cost entry is paid from materials, deducted before the build; for
    /// example 10 materials and cost 4 leave 6, while 3 materials build nothing.
    /// </summary>
    void TryToCreateObject(int objectTypeToBuild, Vector3 localPos, float eulerAnglesY)
    {
        int cost = prefabs[objectTypeToBuild].finalCost[0].cost;
        if (Game.isHavendock)
        {
            if (HasHitBuildLimit(objectTypeToBuild))
            {
                MessageScript.instance.DisplayMessageWithKey("Cannot build any more", prefabs[objectTypeToBuild].displayName);
                AudioPlayer.PlaySound(4);
            }
            else if (Inventory.instance.CheckIfEnoughItems(prefabs[objectTypeToBuild].finalCost))
            {
                Build(objectTypeToBuild, localPos, eulerAnglesY);
            }
        }
        else
        {
            if (CafeManager.instance.materials >= cost)
            {
                CafeManager.instance.materials -= cost;
                Build(objectTypeToBuild, localPos, eulerAnglesY);
            }
        }
    }

    /// <summary>
    /// Offline or on the master client the object is built at once and returned. Other clients ask
    /// the master by RPC and get null, so callers must accept null.
    /// </summary>
    public PlaceableObject Build(int objectTypeToBuild, Vector3 localPos, float localEulerAnglesY)
    {
        if (debugLog)
        {
            Debug.Log("CreateObject() inside:" + (propGroup != null ? propGroup.name : "nullParentGrp"));
        }
        if(PhotonNetwork.OfflineMode || PhotonNetwork.IsMasterClient)
        {
            return BuildRpc(objectTypeToBuild, localPos, localEulerAnglesY);
        }
        else
        {
            PhotonView.Get(this).RPC("BuildRpc", RpcTarget.MasterClient,
                objectTypeToBuild, localPos, localEulerAnglesY);
            return null;
        }
    }
    /// <summary>
    /// Builds on the master only. An out-of-range or empty prefab slot logs a warning and returns
    /// null. The local pose is turned into world space through propGroup.
    /// </summary>
    [PunRPC]
    PlaceableObject BuildRpc(int objectTypeToBuild, Vector3 localPos, float localEulerAnglesY)
    {
        PlaceableObject newObj = null;
        if (prefabs == null || objectTypeToBuild < 0 || objectTypeToBuild >= prefabs.Length || prefabs[objectTypeToBuild] == null)
        {
            Debug.LogWarning("BuildRpc: invalid object type " + objectTypeToBuild, this);
            return null;
        }
        var objPos = propGroup.transform.TransformPoint(localPos);
        var objRot = propGroup.transform.rotation * Quaternion.Euler(0, localEulerAnglesY, 0);
        if (PhotonNetwork.OfflineMode)
        {
            newObj = Instantiate(prefabs[objectTypeToBuild], objPos, objRot, propGroup.transform);
        }
        else
        {
            // Online objects are room objects loaded by name from the CafeProps resource folder,
            // so each prefab must exist there under the same name.
            var objView = PhotonNetwork.InstantiateRoomObject(
                "CafeProps/" + prefabs[objectTypeToBuild].name, objPos, objRot, 0);
            newObj = objView.GetComponent<PlaceableObject>();
            newObj.transform.SetParent(propGroup.transform);
        }
        // Renaming drops the instantiated "(Clone)" suffix, so the object carries its prefab's
        // name.
        newObj.name = prefabs[objectTypeToBuild].name;

        newObj.propGroup = propGroup;

        return newObj;
    }

    public void DeselectObject()
    {
        if (selectedObj != null)
        {
            if (debugLog)
            {
                Debug.Log("DeselectObject()", selectedObj);
            }
            selectedObj.Deselect();
            selectedObj = null;
        }
    }

    /// <summary>
    /// Counts any hit from the EventSystem's raycasters at the mouse position, so clicks over UI do
    /// not build.
    /// </summary>
    public bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    /// <summary>
    /// Returns null when nothing matches. It first keeps props of the given interaction type that
    /// nobody is using or heading to, optionally only those with food left. It then picks the
    /// closest one within interactionRange; on equal distances the earlier one in the list wins.
    /// </summary>
    public PlaceableObject FindNearestProp(Vector3 playerPos, FurnitureInteractionType interactionType, float interactionRange = float.MaxValue, bool requiresAnAvailableFood = false)
    {
        PlaceableObject nearestProp = null;

        List<PlaceableObject> savedInteractionTypeObjects = new List<PlaceableObject>();
        foreach (var po in placeableObjects)
        {
            if (requiresAnAvailableFood && po.foodMaker.availableFood <= 0)//make sure there is atleast a number of avialable food left, before using the prop
            {
                continue;
            }
            if (po.interacionType == interactionType)
            {
                if (po.peopleComingToOrUsingThisProp <= 0)
                    savedInteractionTypeObjects.Add(po);
            }
        }

        float dist = float.MaxValue;
        foreach (var po in savedInteractionTypeObjects)
        {
            float newDist = Vector3.Distance(playerPos, po.transform.position);
            if (newDist < dist)
            {
                if (newDist <= interactionRange)
                {
                    dist = newDist;
                    nearestProp = po;
                }
            }
        }
        return nearestProp;
    }
}
