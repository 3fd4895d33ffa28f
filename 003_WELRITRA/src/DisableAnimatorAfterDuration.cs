/*
 * After duration seconds, disables the first Animator on this object or its children.
 */
using UnityEngine;

public class DisableAnimatorAfterDuration : MonoBehaviour
{
    public float duration = 0.05f;

    System.Collections.IEnumerator Start() {
        yield return new WaitForSeconds(duration);
        GetComponentInChildren<Animator>().enabled = false;
    }
}
