/*
 * In the editor, or when the current game has developer mode on, F2 toggles the UI safe area
 * between hidden and shown by fading a CanvasGroup on it, which is added if absent, over a quarter
 * second.
 */
using System;
using System.Collections;
using UnityEngine;

public class DeveloperModeToggleUI : MonoBehaviour
{
    bool isUiHidden;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        if (!Game.current.developerMode && !Application.isEditor)
            return;
        
        if (Input.GetKeyDown(KeyCode.F2))
        {
            isUiHidden = !isUiHidden;
            CanvasGroup cg = UIManager.instance.safeArea.gameObject.AddOrGetComponent<CanvasGroup>();
            StartCoroutine(FadeOut(cg, 0.25f, isUiHidden, () => Debug.Log("Fade complete!")));
        }
    }
    
    /// <summary>
    /// Eases alpha from its current value to 0 or 1 over duration seconds of scaled time, then
    /// snaps to the target. Interactable and raycast blocking change only at the end, and a zero
    /// duration skips the loop.
    /// </summary>
    public static IEnumerator FadeOut(CanvasGroup canvasGroup, float duration, bool isUiHidden, Action onComplete = null)
    {
        float elapsed = 0f;
        float startAlpha = canvasGroup.alpha;
        float targetAlpha = (isUiHidden) ? 0 : 1;


        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(startAlpha, targetAlpha, elapsed / duration);
            yield return null;
        }

        canvasGroup.alpha = targetAlpha;
        canvasGroup.interactable = !isUiHidden;
        canvasGroup.blocksRaycasts = !isUiHidden;

        onComplete?.Invoke();
    }
}
