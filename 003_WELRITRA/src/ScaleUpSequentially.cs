/*
 * Each time the object is enabled, a coroutine shrinks all direct children to zero. It then grows
 * them one at a time back to the scale they had, pausing between children.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// When enabled, the children pop up one after another: each grows from zero to its own scale.
/// </summary>
public class ScaleUpSequentially : MonoBehaviour
{
    public float delayBetweenChildren = 0.1f;
    public float scaleDuration = 0.2f;

    void OnEnable()
    {
        StartCoroutine(ScaleUpCR());
    }

    IEnumerator ScaleUpCR()
    {
        Transform[] children = new Transform[transform.childCount];
        Vector3[] scales = new Vector3[children.Length];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = transform.GetChild(i);
            scales[i] = children[i].localScale;
            children[i].localScale = Vector3.zero;
        }
        for (int i = 0; i < children.Length; i++)
        {
            for (float t = 0; t < scaleDuration; t += Time.deltaTime)
            {
                // The ratio stays below 1 inside the loop, so the line after it sets the exact
                // saved scale.
                children[i].localScale = scales[i] * (t / scaleDuration);
                yield return null;
            }
            children[i].localScale = scales[i];
            yield return new WaitForSeconds(delayBetweenChildren);
        }
    }
}
