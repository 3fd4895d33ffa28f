using UnityEngine;

/// <summary>
/// Places this UI element at the screen position of a world object every frame.
/// </summary>
public class SetWorldToScreenPosition : MonoBehaviour
{
    public Transform worldObject;

    void LateUpdate()
    {
        if (worldObject == null || Camera.main == null)
        {
            return;
        }
        transform.position = Camera.main.WorldToScreenPoint(worldObject.position);
    }
}
