/*
 * Resizes the map bounds from the highest-index engine boat the player owns, once on Start and
 * again whenever a boat is bought.
 */
using UnityEngine;

public class SetMapBounds : MonoBehaviour
{
    public MapBounds mapBounds;

    private void Reset()
    {
        // The editor's Reset fills the reference from the same object.
        mapBounds = GetComponent<MapBounds>();
    }

    private void Start()
    {
        Toolbox.instance.boatyard.onBuyBoat += UpdateMapBounds;
        UpdateMapBounds();
    }

    void UpdateMapBounds()
    {
        int index = PlayerBoat.instance.GetHighestEngineBoatIndexOwned();
        // Thresholds are checked from the highest down; for example, index 2 gives 110 by 116.
        if(index >= 3)
        {
            mapBounds.SetBounds(140, 180);
        }
        else if (index >= 2)
        {
            mapBounds.SetBounds(110, 116);
        }
        else if (index >= 1)
        {
            mapBounds.SetBounds(90, 60);
        }
        else //0 or -1
        {
            mapBounds.SetBounds(70, 30);
        }
    }
}
