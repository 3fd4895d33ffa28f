using UnityEngine;

/// <summary>
/// Keeps a UI element over a world object by moving it to the object's screen position every
/// frame.
/// </summary>
public class UIFollowWorldObject : MonoBehaviour
{
    public Transform target;
    public Canvas canvas;

    void LateUpdate()
    {
        if (target == null || Camera.main == null)
        {
            return;
        }
        transform.position = Camera.main.WorldToScreenPoint(target.position);
    }
}
