/*
 * Restarts the child animator from normalized time 0 each time a character interacts with the
 * building; Reset fills both references.
 */
using UnityEngine;
public class WaterSlide : MonoBehaviour
{
    public Animator slideDownAnimatorPosition;
    public BuildingScript bs;

    void Reset()
    {
        slideDownAnimatorPosition = GetComponentInChildren<Animator>();
        bs = GetComponent<BuildingScript>();
    }

    void Start()
    {
        bs.onInteract += MakeCharacterSlideDown;
    }

    void MakeCharacterSlideDown(Character c)
    {
        slideDownAnimatorPosition.Play(0, -1, 0);
    }
}
