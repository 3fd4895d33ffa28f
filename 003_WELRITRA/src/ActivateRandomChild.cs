/*
 * Leaves one direct child active and deactivates all others. The index is either the one set in
 * the inspector or, when negative, one picked at random in Start.
 */
using UnityEngine;


public class ActivateRandomChild : MonoBehaviour
{
    public int childToActivate = -1;//set -1 to randomize

    bool hasActivatedChild;

    void Start()
    {
        // If ActivateChild already ran before Start, keep that choice rather than replacing it.
        if (hasActivatedChild)
        {
            return;
        }

        if (childToActivate < 0) {
            // The integer Range excludes its upper bound, so with 3 children this yields 0, 1 or
            // 2.
            childToActivate = Random.Range(0, transform.childCount);
        }
        ActivateChild(childToActivate);
    }

    public void ActivateChild(int childToActivate) {
        int i = 0;
        foreach (Transform child in transform) {
            child.gameObject.SetActive(i == childToActivate);
            i++;
        }
        hasActivatedChild = true;
    }
}
