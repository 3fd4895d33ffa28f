/*
 * Shows this object while the player is on a boat or on the chosen island and hides it otherwise,
 * checking again each time PlayerBoat reports boarding or alighting.
 */
using UnityEngine;

public class EnableOnIsland : MonoBehaviour
{
    [Tooltip("If the player is docked on this island, we show activate this object.")]
    public IslandType island;

    private void Reset()
    {
        // Defaults the island to that of the nearest dock when the component is reset in the
        // editor.
        island = (IslandType)FindObjectOfType<DockManager>().GetNearestDock(transform.position).island;
    }

    private void Start()
    {
        PlayerBoat.instance.onRideOrExitBoat += ActivateOrDeactivateObject;
        ActivateOrDeactivateObject();
    }

    private void ActivateOrDeactivateObject()
    {
        if (PlayerBoat.instance.isRidingBoat || Game.current.currentIsland == (int)island)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
