/*
 * Shows a map-edge barrier only while the player's boat touches it. A collision with an object
 * tagged PlayerBoat shows a message and makes this mesh and a linked wall visible; ending that
 * contact hides both again. Start hides them, so they begin unseen.
 */
using UnityEngine;

public class MapBoundsWall : MonoBehaviour
{
    public GameObject wallToShow;

    void Start()
    {
        HideWalls();
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.CompareTag("PlayerBoat"))
        {
            DisplayWaterTooDeepMessage();
            GetComponent<MeshRenderer>().enabled = true;
            wallToShow.SetActive(true);
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if(collision.gameObject.CompareTag("PlayerBoat"))
        {
            HideWalls();
        }
    }

    void HideWalls()
    {
        GetComponent<MeshRenderer>().enabled = false;
        wallToShow.SetActive(false);
    }

    public static void DisplayWaterTooDeepMessage()
    {
        // A boat index of -1 is treated as having no boat, so the message asks for a boat rather
        // than a better one. Being static, the method can be called without an instance.
        if (PlayerBoat.instance.currentBoatIndex == -1)
        {
            MessageScript.instance.DisplayMessageWithKey("Water too deep. A <color=yellow>boat</color> is needed to go further.");
        } else
        {
            MessageScript.instance.DisplayMessageWithKey("Water too deep. A <color=yellow>better boat</color> is needed to go further.");
        }
    }
}
