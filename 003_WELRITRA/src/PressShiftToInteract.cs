/*
 * Lets a character in the boathouse scene sit, sleep or dance at the nearest sittable prop by
 * pressing a key, and get up with another press. Interact toggles between the two states. It saves
 * the position before moving onto the prop's spot, restores it afterwards, and keeps the Rigidbody
 * kinematic while seated.
 */
using UnityEngine;

public class PressShiftToInteract : MonoBehaviour
{
    public KeyCode shortcutKey = KeyCode.LeftShift;
    public float interactionRange = 1f;
    bool isInteracting;
    Vector3 prevPosition;

    public bool debugLog;

    void Start()
    {
        enabled = Scenes.isBoathouseScene; //Only use in boathouse scene, but need to update if we want to use it in game scene
    }
    void Update()
    {
        if (Input.GetKeyDown(shortcutKey))
        {
            Interact();
        }
    }

    void Interact()
    {
        // Both sitting down and getting up need a prop within interactionRange; with no prop in
        // range, the press only logs.
        PlaceableObject nearestProp = PlaceObjects.instance.FindNearestProp(transform.position, FurnitureInteractionType.Sit, interactionRange);
        if (nearestProp)
        {
            if (isInteracting)
            {
                if(debugLog) print("stop interacting");
                GetComponent<Animator>().Play("Grounded");
                // Restores the position saved when sitting down, then lets physics resume.
                transform.position = prevPosition;
                GetComponent<Rigidbody>().isKinematic = false;
                isInteracting = false;
            }
            else
            {
                if (debugLog) print("interact");
                Animator anim = GetComponent<Animator>();
                // Deck chairs play the sleeping animation, dance floors play dancing, and any
                // other prop plays sitting.
                if (nearestProp.propId == PropID.DeckChair)
                {
                    anim.CrossFade("Sleeping", 0.2f);
                }
                else if (nearestProp.propId == PropID.DanceFloor)
                {
                    anim.CrossFade("Salsa Dancing0", 0.2f);
                }
                else
                {
                    anim.CrossFade("SittingHappily", 0.2f);
                }

                prevPosition = transform.position;
                transform.position = nearestProp.standHereSpot.position;
                transform.rotation = nearestProp.standHereSpot.rotation;
                // Kinematic so gravity and collisions do not pull the character off the prop spot.
                GetComponent<Rigidbody>().isKinematic = true;
                isInteracting = true;
            }
        }
        else
        {
            if (debugLog) print("No prop within range to interact");
        }
    }
}
