/*
 * Clicking the floor deselects the current object, unless the pointer is over UI or the Move
 * button was pressed this frame.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
    void OnMouseUp()
    {
        if (CafeCanvas.IsPointerOverUIObject())
            return;

        if (PlaceObjects.instance.hasJustClickedMoveButtonInThisFrame)
            return;

        if (PlaceObjects.instance.debugLog)
        {
            Debug.Log("Clicked on floor. DeselectObejct().", this);
        }

        PlaceObjects.instance.DeselectObject();
    }
}
