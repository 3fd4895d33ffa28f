/*
 * Clicking this object toggles the cafe food panel, except over UI, in build mode, or while the
 * component is disabled.
 */
using UnityEngine;

public class CafeObject : MonoBehaviour
{
    void Start()
    {

    }

    void OnMouseDown()
    {
        if (enabled)
        {
            if (CafeCanvas.IsPointerOverUIObject())
                return;

            if (PlaceObjects.instance.inBuildMode)
                return;

            CafeCanvas.instance.cafeFoodUI.Toggle();
        }
    }
}
