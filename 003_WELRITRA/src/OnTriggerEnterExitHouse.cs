/*
 * Sends the player out of the house when they enter this trigger, but only once
 * hasStayedInHouseAtLeastAbit is set. This keeps the exit from firing during the first moments
 * after entering.
 */
using UnityEngine;

public class OnTriggerEnterExitHouse : MonoBehaviour
{
    public HouseInterior houseInterior;

    void Reset()
	{
        houseInterior = GetComponentInParent<HouseInterior>();
    }
    private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && houseInterior.hasStayedInHouseAtLeastAbit)
		{
            ExitHouse();
		}
	}

    public void ExitHouse()
	{
        houseInterior.TeleportOutOfHouse();
    }
}
