/*
 * Lends this object's avatar to the player's Animator while this component is enabled, puts the
 * player's own avatar back when it is disabled, and shows one geometry child at a time.
 */
using UnityEngine;

public class PlayerFakePolyperfectAnimator : MonoBehaviour
{
    public Animator animator;
    public Animator playerAnimator;
    public Transform geometryGroup;
    Avatar playerDefaultAvatar;
    Avatar customAvatar;

    private void Reset()
    {
        animator = GetComponent<Animator>();
        playerAnimator = transform.parent.GetComponent<Animator>();
        geometryGroup = transform.Find("Geometry");
        if (geometryGroup == null)
        {
            geometryGroup = transform;
        }
    }

    void Awake()
    {
        playerDefaultAvatar = playerAnimator.avatar;
        customAvatar = animator.avatar;
        // Both avatars are cached before the local Animator is destroyed, which leaves the
        // player's Animator as the only one driving the rig.
        Destroy(animator);
    }

    private void OnEnable()
    {
        playerAnimator.avatar = customAvatar;
    }

    private void OnDisable()
    {
        playerAnimator.avatar = playerDefaultAvatar;
    }

    public void ActivateChild(int childToActivate)
    {
        int i = 0;
        foreach (Transform t in geometryGroup)
        {
            t.gameObject.SetActive(i == childToActivate);
            i++;
        }
    }
}
