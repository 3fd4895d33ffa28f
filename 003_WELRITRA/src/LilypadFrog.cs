/*
 * Plays the frog's Attack animation while the building is Working and Idle_A otherwise. It updates
 * on each state-change event and unsubscribes when destroyed.
 */
using UnityEngine;

public class LilypadFrog : MonoBehaviour
{
    public BuildingScript bs;
    public Animator animator;

    void Reset()
    {
        bs = GetComponentInParent<BuildingScript>();
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        // Without a bs reference, the frog never subscribes and its animator is left as it is.
        if (bs)
        {
            bs.onStateChanged += UpdateFrogAnimator;
            UpdateFrogAnimator();
        }
    }
	private void OnDestroy()
	{
        if (bs)
        {
            bs.onStateChanged -= UpdateFrogAnimator;
        }
    }

    void UpdateFrogAnimator()
    {
        animator.Play(bs.state == BuildingScript.BuildingState.Working ? "Attack" : "Idle_A");
    }
}
