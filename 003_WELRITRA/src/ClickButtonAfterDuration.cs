/*
 * Waits delay seconds after the object starts, then fires its Button's click listeners once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ClickButtonAfterDuration : MonoBehaviour
{
    public float delay = 0.5f;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(delay);
        this.GetComponent<Button>().onClick.Invoke();
    }
}
