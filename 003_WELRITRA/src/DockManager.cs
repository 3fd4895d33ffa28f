/*
 * Keeps the Dock children of this object, including inactive ones, and finds a dock by island
 * number, by array index or by distance. A lookup by island that finds nothing logs an error and
 * falls back to the first dock.
 */
using UnityEngine;

public class DockManager : MonoBehaviour
{
    public static DockManager instance;

    Dock[] docks = new Dock[0];

    void Awake()
    {
        instance = this;
        // Inactive docks are included, so docks turned off in Dock.Start can still be found.
        docks = GetComponentsInChildren<Dock>(true);
    }

    public Dock GetDockByIsland(IslandType islandType)
    {
        return GetDockByIsland((int) islandType);
    }

    public Dock GetDockByIndex(int index)
    {
        // index must lie within the collected docks.
        return docks[index];
    }

    public Dock GetDockByIsland(int island)
    {
        foreach(Dock dock in docks)
        {
            if (dock.island == island)
            {
                return dock;
            }
        }
        Debug.LogError("Error in DockManager.cs: Unable to find dock with island '" + island + "'");
        return docks[0];
    }

    public Dock GetNearestDock(Vector3 position)
    {
        if (docks.Length == 0)
        {
            // If nothing has been collected yet, docks are gathered here, and this time only
            // active ones.
            docks = GetComponentsInChildren<Dock>();
        }

        // Linear scan keeps the dock with the smallest distance; on a tie the earlier dock stays.
        float closest = float.MaxValue;
        Dock dock = docks[0];

        foreach (Dock dck in docks)
        {
            float distance = Vector3.Distance(dck.transform.position, position);
            if (distance < closest)
            {
                closest = distance;
                dock = dck;
            }
        }

        return dock;
    }
}
