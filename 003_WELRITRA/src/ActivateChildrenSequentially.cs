/*
 * Hides every listed child when enabled, waits delay seconds, then reactivates them one by one,
 * interval seconds apart, in array order. If deactivateChildren is set, a second coroutine starts
 * right after the delay, waits one more second and hides them again at the same pace, alongside
 * the reveal. childrenToActivate is rebuilt on each enable, and both coroutines and the skip
 * method walk it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateChildrenSequentially : MonoBehaviour
{
    public Transform[] children;
    public float delay = 1f;
    public float interval = 0.1f;
    public bool deactivateChildren = false;
    List<GameObject> childrenToActivate = new List<GameObject>();

    private void OnEnable()
    {
        StartCoroutine(ActivateCR());
    }

    IEnumerator ActivateCR()
    {
        childrenToActivate.Clear();
        foreach (var child in children)
        {
            childrenToActivate.Add(child.gameObject);
            child.gameObject.SetActive(false);
        }

        // Example: three children, delay 1 and interval 0.1 appear at 1.0, 1.1 and 1.2 seconds;
        // with deactivateChildren they hide at 2.0, 2.1 and 2.2.
        yield return new WaitForSeconds(delay);

        if(deactivateChildren)
            StartCoroutine(DeactivateChildrenCR());

        int childrenActivated = 0;
        while (childrenActivated < childrenToActivate.Count)
        {
            childrenToActivate[childrenActivated].SetActive(true);
            childrenActivated++;

            yield return new WaitForSeconds(interval);
        }
    }

    IEnumerator DeactivateChildrenCR()
    {
        yield return new WaitForSeconds(1);

        int childrenDeactivated = 0;
        while (childrenDeactivated < childrenToActivate.Count)
        {
            childrenToActivate[childrenDeactivated].SetActive(false);
            childrenDeactivated++;

            yield return new WaitForSeconds(interval);
        }
    }

    public void SkipAnimationAndInstantlyActivateAllObjs()
    {
        foreach (var child in childrenToActivate)
        {
            child.SetActive(true);
        }
    }

    private void Reset()
    {
        children = new Transform[transform.childCount];
        int i = 0;
        foreach (Transform child in transform)
        {
            children[i++] = child;
        }
    }
}
