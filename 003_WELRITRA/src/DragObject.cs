using UnityEngine;
using NaughtyAttributes;
using UnityEngine.EventSystems;

public class DragObject : MonoBehaviour, IPointerClickHandler // Scene C - Object
{
    [Tooltip("The layer to detect as the floor")]
    public LayerMask floor;


    private float zCoord;
    private Vector3 offset;

    public bool allowDraggingWhenClickingOnObject = false; // Disables the dragging of objects by mouse dragging, but allow dragging when in Build Mode in general

    float durationDragging;

    PlaceableObject _placeableObject;
    PlaceableObject placeableObject
    {
        get
        {
            if (_placeableObject == null)
            {
                _placeableObject = GetComponent<PlaceableObject>();
            }

            return _placeableObject;
        }
    }

    #region debug
    [ReadOnly]
    public bool isMouseDown;
    #endregion

    //Detect current clicks on the GameObject (the one with the script attached)
    public void OnPointerClick(PointerEventData eventData)
    {
        // Determine which button was clicked
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            Debug.Log("Right button pressed.");
        }

        //If the left mouse button was clicked over the GameObject
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            Debug.Log("Left button pressed.");
        }
    }

    void Update()
    {

        if (isMouseDown)
        {
            durationDragging += Time.deltaTime;

            // With dragging allowed on click, a tiny offset means the grab was at the pivot, so
            // the object stays put until the offset is larger.
            if (!allowDraggingWhenClickingOnObject || offset.magnitude > 0.1f)
            {
                // MOVE THE DRAG
                RaycastHit raycastHit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out raycastHit, Mathf.Infinity, floor))
                {
                    // Keeps the grab point under the cursor instead of jumping the pivot to it.
                    transform.position = raycastHit.point + offset;

                    if (PlaceObjects.instance.snapObjects)
                    {
                        PlaceObjects.instance.SnapObjectPosition(placeableObject, true);
                    }
                }
            }
        }

    }

    void OnMouseDown()
    {
        if (!allowDraggingWhenClickingOnObject)
            return;

        if (CafeCanvas.IsPointerOverUIObject())
            return;

        if (PlaceObjects.instance.inBuildMode)
            return;
        {
            isMouseDown = true;
            // The screen-plane offset is immediately replaced by the floor raycast below; the
            // floor offset is the one used.
            zCoord = Camera.main.WorldToScreenPoint(gameObject.transform.position).z;
            offset = transform.position - GetMouseWorldPos();

            // ray cast against the floor to get the mousedown offset
            RaycastHit raycastHit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out raycastHit, Mathf.Infinity, floor))
            {
                offset = transform.position - raycastHit.point;
            }
            else
            {
                offset = Vector3.zero;
            }
        }
    }

    // Quit moving the placeable object. I can't find a better place name for it.
    void OnMouseUp()
    {
        if (!allowDraggingWhenClickingOnObject)
            return;

        StopMoving();
    }

    /// <summary>
    /// Quit moving the placeable object. I can't find a better place name for it.
    /// </summary>
    public void StopMoving()
    {
        isMouseDown = false;

        // Listeners hear of the move before the object is deselected.
        PlaceObjects.instance.onMovedObject?.Invoke(placeableObject);

        durationDragging = 0;

        placeableObject.Deselect();
    }

    private Vector3 GetMouseWorldPos()
    {
        //pixel coordinates
        Vector3 mousePoint = Input.mousePosition;

        //z coordinate of game object on screen
        mousePoint.z = zCoord;

        //Convert it to world points
        return Camera.main.ScreenToWorldPoint(mousePoint);
    }
}
