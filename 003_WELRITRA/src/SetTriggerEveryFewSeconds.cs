/*
 * Fires an animator trigger again and again, once every interval seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetTriggerEveryFewSeconds : MonoBehaviour
{
    public float interval = 3;
    public string triggerName = "Jump";
    Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // Each enable starts a loop whose first trigger comes only after one full interval.
        StartCoroutine(SetTrigger());
    }
    IEnumerator SetTrigger()
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);

            animator.SetTrigger(triggerName);

        }
    }
}
