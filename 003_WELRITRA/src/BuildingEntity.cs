/*
 * Holds a building's level, ghost flag, upgrade callback and stored position, and sorts the
 * building into height bands: y ≤ -5 is underwater, 8 ≤ y < 90 is air, y ≥ 90 is space, and
 * anything else is land.
 */
using NaughtyAttributes;
using Photon.Pun;
using System;
using UnityEngine;


public class BuildingEntity : MonoBehaviourPunCallbacks
{
    [HideInInspector]
    public int level;
    [HideInInspector]
    public int goldenLevel;

    [ReadOnly]
    public bool isGhost;

    public delegate void OnUpgraded();
    public OnUpgraded onUpgraded;

    public Vector3 position;


    public bool isOnLand { get { return !isUnderwater && !isInAir && !isInSpace; } }
    public bool isUnderwater { get { return position.y <= -5; } }
    public bool isInSpace { get { return position.y >= 90; } }
    public bool isInAir
    {
        get
        {
            try
            {
                // isInAir reads transform.position while the other bands read the position field.
                // Reading the transform of a destroyed object throws, so the error is logged and
                // the building is treated as not in air.
                return transform.position.y >= 8 && transform.position.y < 90;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }
    }
}
