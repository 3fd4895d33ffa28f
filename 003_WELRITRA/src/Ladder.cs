/*
 * Attaches a player to a ladder while they are inside its trigger and releases them at either end.
 * Entering the trigger picks the bottom or top snap point. Update compares the player's height
 * with the landing and bottom points each frame. Leaving the trigger drops the player at the top
 * landing and forgets them.
 */
using UnityEngine;

public class Ladder : MonoBehaviour
{
    PlayerScript p;

    [Tooltip("The position to snap to when u climb the ladder from the bottom")]
    public Transform btmPos;
    [Tooltip("The position to snap to when u stop climbing the ladder")]
    public Transform topLandingPos;
    [Tooltip("The position to snap to when u climb the ladder from the top")]
    public Transform topPos;

    /// <summary>
    /// True from the player's trigger entry until trigger exit; the releases in Update do not clear
    /// it.
    /// </summary>
    public bool playerPresent
    {
        get
        {
            return p != null;
        }
    }
    
    void Update()
    {
        if (playerPresent && p.transform.position.y > topLandingPos.transform.position.y)
        {
            p.OffLadder(topLandingPos.position);
        }
        if (playerPresent && p.transform.position.y < (btmPos.position.y - 0.02f))
        {
            p.OffLadder(p.transform.position);
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            p = other.GetComponent<PlayerScript>();
            if (p)
            {
                // A player below the ladder's own pivot starts at btmPos, anyone else at topPos,
                // and then faces the ladder's rotation.
                p.OnLadder(p.transform.position.y < transform.position.y ? btmPos.position : topPos.position, this);
                p.transform.rotation = this.transform.rotation;
            }
        }
    }
    
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            p = other.GetComponent<PlayerScript>();
            if (p != null)
            {
                p.OffLadder(topLandingPos.position);
                p = null;
            }
        }
    }
}
