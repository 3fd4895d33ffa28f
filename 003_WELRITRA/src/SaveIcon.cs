/*
 * Shows a save indicator. Show makes the icon opaque with a spinner, then a coroutine waits one
 * real second, hides the spinner, fades the icon over about a third of a second and deactivates
 * it. Unscaled time keeps this running while the game is paused.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SaveIcon : MonoBehaviour
{
    public static SaveIcon instance;
    public Image saveIcon;
    public GameObject loadingCircle;
    public CanvasGroup canvasGroup;

    private void Reset()
    {
        saveIcon = transform.Find("SaveIcon").GetComponent<Image>();
        loadingCircle = saveIcon.transform.GetChild(0).gameObject;
        canvasGroup = saveIcon.GetComponent<CanvasGroup>();
    }

    private void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        // Stopping first restarts the sequence on repeated saves instead of running two fades
        // against the same icon.
        StopAllCoroutines();
        saveIcon.gameObject.SetActive(true);
        loadingCircle.SetActive(true);
        saveIcon.color = Color.white;

        StartCoroutine(HideCR());
    }

    IEnumerator HideCR()
    {
        yield return new WaitForSecondsRealtime(1);
        loadingCircle.SetActive(false);
        float alpha = 1;
        while (alpha > 0)
        {
            alpha -= Time.unscaledDeltaTime * 3;
            saveIcon.color = new Color(1, 1, 1, alpha);
            yield return null;
        }
        saveIcon.gameObject.SetActive(false);
    }
}
