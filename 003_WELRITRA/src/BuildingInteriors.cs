/*
 * Reports whether the player is in any listed house interior and teleports the player out of each
 * one that says so. Reset fills the list with every HouseInterior in the scene, so interiors added
 * afterwards need another Reset.
 */
using UnityEngine;


public class BuildingInteriors : MonoBehaviour
{
    public HouseInterior[] interiors;


    void Reset()
    {
        interiors = FindObjectsOfType<HouseInterior>();
    }

    void Start()
    {
    }

    public bool IsPlayerInsideAnyInterior()
    {
        foreach (HouseInterior interior in interiors)
        {
            if (interior.isPlayerInHouse)
            {
                return true;
            }
        }

        return false;
    }

    public void TeleportOutOfAllHouses()
    {
        foreach (HouseInterior interior in interiors)
        {
            if (interior.isPlayerInHouse)
            {
                interior.TeleportOutOfHouse();
            }
        }
    }
}
