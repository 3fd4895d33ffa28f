/*
 * Shows the cave gate only when the game data has a cave; it opens instantly if the save already
 * used the key, otherwise PlayOpenDoorAnimation starts the paused animator and sound.
 */
using UnityEngine;

public class SkullGate : MonoBehaviour
{
    public Animator animator;
    public GameObject quad;
    public GameObject leftDoor;
    public GameObject rightDoor;
    public GameObject pointLight;

    public AudioSource audioSrc;

    private void Start()
    {
        animator.enabled = false;

        if (Game.current.hasUsedKeyToUnlockCave) OpenDoorInstantly();

        if (!Main.instance.gameData.hasCave)
        {
            gameObject.SetActive(false);
        }
    }

    private void OpenDoorInstantly()
    {
        leftDoor.SetActive(false);
        rightDoor.SetActive(false);
        quad.SetActive(true);
    }

    public void PlayOpenDoorAnimation()
    {
        quad.SetActive(true);
        animator.enabled = true;
        audioSrc.Play();
    }
}
