/*
 * Forwards a click on this collider to its parent PlaceableObject's click handler.
 */
using UnityEngine;

public class AdditionalHelpToPlaceFloorsBesideWallsEasilyObj : MonoBehaviour
{
    void OnMouseDown()
    {
        // Select the parent's object
        GetComponentInParent<PlaceableObject>().ClickedObj();
    }
}
