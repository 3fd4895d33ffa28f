/*
 * Handles salvaging a wreck. The first time its bar fills, a saved game flag is set, assigned
 * characters are released and the rocket model is swapped out. If the flag is already set, Start
 * applies the swap straight away.
 */
using UnityEngine;

public class UnderwaterWreckage : MonoBehaviour
{
    public BuildingScript bs;
    public GameObject objToActivate;
    public GameObject objToDeactivate;

    void Start()
    {
        bs.onFilledBar += () =>
        {
            if (!Game.current.hasSalvagedUnderwaterWreckage)
            {
                Game.current.hasSalvagedUnderwaterWreckage = true;
                UnassignAllBots();
                HideBigRocket();
            }
        };

        if (Game.current.hasSalvagedUnderwaterWreckage)
        {
            HideBigRocket();
        }
    }

    void UnassignAllBots()
    {
        bs.UnassignAllAssignedCharacters();
    }

    void HideBigRocket()
    {
        objToDeactivate.SetActive(false);

        if (objToActivate)
        {
            objToActivate.SetActive(true);
        }

        //reduce its hitbox
        bs.boxCollider.size = new Vector3(bs.boxCollider.size.x, bs.boxCollider.size.y / 5, bs.boxCollider.size.z);
        // The collider's height and centre height both shrink to a fifth: 10 and 5 become 2 and 1.
        bs.boxCollider.center = new Vector3(bs.boxCollider.center.x, bs.boxCollider.center.y / 5, bs.boxCollider.center.z);
    }
}
