using System.Collections;
using UnityEngine;

/// <summary>
/// Shows an effect object for a short time, e.g. after a purchase.
/// </summary>
public class OnClickShowFxObj : MonoBehaviour
{
    public GameObject fxObj;
    public float duration = 1f;

    public void ShowObjectTemporarily()
    {
        if (fxObj == null)
        {
            return;
        }
        StopAllCoroutines();
        fxObj.SetActive(false);
        fxObj.SetActive(true);
        StartCoroutine(HideCR());
    }

    IEnumerator HideCR()
    {
        yield return new WaitForSeconds(duration);
        fxObj.SetActive(false);
    }
}
