/*
 * Controls cinematic black bars. They are shown and hidden through an Animator, with text animated
 * onto them. A click on the bars, when allowed, triggers the hide animation and then calls
 * OnClickedBlackBarsDelegate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class Letterbox : MonoBehaviour
{
    public Button blackBars;
    public AnimatedTextTMP animatedText;
    public Animator animator;

    public bool allowClicksToHideBlackBars { get; private set; } = true;
    public bool isBlackBarsActive;

    public delegate void MyDelegate();
    public MyDelegate OnClickedBlackBarsDelegate;

    void Start()
    {
        // The click handler is registered in Start.
        blackBars.onClick.AddListener(ClickedBlackBars);
    }

    public void showBlackBars(bool allowClicksToHideBlackBars) {
        this.allowClicksToHideBlackBars = allowClicksToHideBlackBars;
        blackBars.gameObject.SetActive(true);

        // Rewinds the animator to time 0 so the show animation replays each time.
        animator.Play(0, -1, 0f);

        // Clears any previous message when the bars reopen.
        SetText("");

        isBlackBarsActive = true;
    }

    public void hideBlackBars() {
        //play hide anim
        animator.SetTrigger("Disappear");
        
        isBlackBarsActive = false;
    }

    public void hideBlackBarsInstantly() {
        blackBars.gameObject.SetActive(false);
        // Unlike hideBlackBars, this deactivates this whole GameObject at once, with no animation.
        gameObject.SetActive(false);
        isBlackBarsActive = false;
    }

    public void ClickedBlackBars() {
        if (allowClicksToHideBlackBars) {
            hideBlackBars();

            // Listeners run only when clicks are allowed, after the hide has been triggered.
            OnClickedBlackBarsDelegate?.Invoke();
        }
    }

    public void SetText(string msg, float delay = 0) {
        StartCoroutine(AnimateTextCR(msg, delay));
    }

    IEnumerator AnimateTextCR(string msg, float delay) {
        yield return new WaitForSeconds(delay);
        animatedText.animateText(msg);
    }
}
