/*
 * Lets the local player's character sit on or leave a chair, by clicking the Button on this object
 * or by pressing the interact2 shortcut key. When animateChairParent is set, an Animator above the
 * chair runs only while seated. Each frame, the character is then pinned to the chair's position
 * and rotation so it follows that animation.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class SitOnChairButton : MonoBehaviour
{
    public Transform chair;

    Character localCharacter;
    public bool animateChairParent;
    Animator animator; //sets to enabled only if the character sits on the chair

    void Reset()
    {
        // Assumes this button sits two levels below the chair object in the hierarchy.
        chair = transform.parent.parent;
    }

    void Start()
    {
        localCharacter = PlayerManager.LocalPlayerInstance.playerScript.character;
        GetComponent<Button>().onClick.AddListener(ToggleSitOnChair);
        if (animateChairParent)
        {
            animator = chair.GetComponentInParent<Animator>();
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(SaveLoad.shortcutKeys.interact2Key))
        {
            ToggleSitOnChair();
        }

        if(localCharacter.isSittingOnChair && animateChairParent)
        {
            localCharacter.Teleport(chair.position);
            localCharacter.transform.rotation = chair.rotation;
        }
    }

    void ToggleSitOnChair()
    {
        if (!localCharacter.isSittingOnChair)
        {
            if (localCharacter.TryToSitOnChair(chair))
                if (animateChairParent) 
                    animator.enabled = true;
        }
        else
        {
            if (localCharacter.TryToStopSittingOnChair())
            {
                // After a successful stand-up, moves the character 0.1 units along its facing
                // direction.
                localCharacter.Teleport(localCharacter.transform.position + (localCharacter.transform.forward * .1f));
                if (animateChairParent) animator.enabled = false;
            }
        }

        localCharacter.UpdateAbilityToMove();
    }

}
