/*
 * Lets a child collider select its parent PlaceableObject when clicked.
 */
using UnityEngine;

public class OnClickSelectPlaceableObject : MonoBehaviour
{
    public PlaceableObject po;

    /// <summary>
    /// Reset fills po when the component is added in the editor, and Awake fills it again at
    /// runtime.
    /// </summary>
    void Reset()
    {
        po = GetComponentInParent<PlaceableObject>();
    }

    void Awake()
    {
        po = GetComponentInParent<PlaceableObject>();
        gameObject.tag = "PlaceableObject";
    }

    void OnMouseDown()
    {
        po.ClickedObj();
    }
}
