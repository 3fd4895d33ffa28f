/*
 * Marks a berth for a boat; it counts as occupied while a boat is assigned.
 */
using UnityEngine;

public class DockPoint : MonoBehaviour
{
    public Boat boat;

    public bool isOccupied => boat != null;
}
