/*
 * Shows a timed banner with an animated message and icon when a companion joins, a challenge is
 * completed, or certain features unlock. OpenUI makes the banner visible and restarts a single
 * fade coroutine, which waits, turns off the companion camera and fades the canvas group out. When
 * a companion is hired, the companion camera looks at that companion. BlendOverrideCR then
 * shortens the main CinemachineBrain's default blend to 1 second until the camera transition ends.
 * The original blend and an override counter are stored in static fields, so they are shared by
 * every instance.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class CompanionHiredUI : MonoBehaviour {
    [Header("Timings")]
    private float showDuration = 4f;
    private float fadeOutDuration = 2f;
    
    public GameObject banner;
    public AnimatedTextTMP text;
    public Image icon;
    public LocalizedString joinedPartyReference;
    public LocalizedString unlockedReference;
    public LocalizedString challengeCompletedReference;
    public CanvasGroup canvasGroup;

    [Header("Camera")]
    private Coroutine fadeRoutine;
    /// <summary>
    /// The brain's blend from before any override; it is only captured while no override is active.
    /// </summary>
    private static CinemachineBlendDefinition storedDefaultBlend;
    private static bool hasStoredDefaultBlend = false;
    /// <summary>
    /// Number of BlendOverrideCR runs still in progress; the stored blend is restored only when
    /// this returns to 0.
    /// </summary>
    private static int overrideCount = 0;

    void Start() {
        if (canvasGroup != null) {
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }

        if (banner != null) {
            banner.SetActive(false);
        }
    }

    void OpenUI() {
        banner.SetActive(true);
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;

        // Restarting the fade means a new event during an old fade shows the banner at full alpha
        // again for the full showDuration.
        if (fadeRoutine != null) {
            StopCoroutine(fadeRoutine);
        }

        fadeRoutine = StartCoroutine(FadeOutCR());
    }

    public void Reached50m() {
        OpenUI();
        

        var menuButtons = UIManager.instance.menuButtons.menuBtns;
        // The fourth entry of the menu button list; its label fills the unlocked message and its
        // icon is copied.
        MenuButton btnToShow = menuButtons[3];
        text.animateText(string.Format(unlockedReference.GetLocalizedString(), btnToShow.text.text));
        icon.sprite = btnToShow.icon.sprite;
    }

    public void OnBossDungeonUnlocked() {
        OpenUI();
        
        
        var menuButtons = UIManager.instance.menuButtons.menuBtns;
        MenuButton btnToShow = menuButtons[4];
        text.animateText(string.Format(unlockedReference.GetLocalizedString(), btnToShow.text.text));
        icon.sprite = btnToShow.icon.sprite;
    }

    public void OnFishingUnlocked() {
        OpenUI();
        
        
        var menuButtons = UIManager.instance.menuButtons.menuBtns;
        MenuButton btnToShow = menuButtons[5];
        text.animateText(string.Format(unlockedReference.GetLocalizedString(), btnToShow.text.text));
        icon.sprite = btnToShow.icon.sprite;
    }

    public void OnChallengeCompleted() {
        OpenUI();
        
        text.animateText(challengeCompletedReference.GetLocalizedString());
        icon.sprite = SpriteCache.instance.medal;
    }

    public void OnCompanionHired(CompanionData data) {
        // Only this entry point checks its references; if one is missing, nothing is shown and the
        // camera is not moved.
        if (banner == null || text == null || icon == null || canvasGroup == null) {
            return;
        }

        OpenUI();
        
        // If no localized reference is assigned, a plain format string with one {0} slot is used.
        string message = joinedPartyReference != null
            ? joinedPartyReference.GetLocalizedString()
            : "Companion {0} joined";

        string companionDisplayNameAnimated = "<color=#ffaaff><wave>" + data.displayName + "</wave></color>";

        text.animateText(string.Format(message, companionDisplayNameAnimated));
        icon.sprite = data.icon;

        Toolbox.instance.companionCamera.LookAt(data.companionType);
        StartCoroutine(BlendOverrideCR());
    }

    IEnumerator FadeOutCR() {
        yield return new WaitForSeconds(showDuration);

        // The companion camera is turned off when the fade starts, after showDuration, for every
        // banner type.
        Toolbox.instance.companionCamera.DeactivateCamera();

        float t = 0;
        float startAlpha = canvasGroup.alpha;

        while (t < fadeOutDuration) {
            t += Time.deltaTime;
            // Example: with a start alpha of 1 and a fadeOutDuration of 2, alpha is 0.5 after 1
            // second.
            float a = Mathf.Lerp(startAlpha, 0, t / fadeOutDuration);
            canvasGroup.alpha = a;
            yield return null;
        }

        // Set to 0 exactly after the loop, because the last Lerp step may stop slightly above 0.
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;

        if (banner != null) {
            banner.SetActive(false);
        }

        fadeRoutine = null;
    }

    IEnumerator BlendOverrideCR() {
        var brain = Camera.main.GetComponent<CinemachineBrain>();
        if (brain == null) {
            yield break;
        }

        // Only the first overlapping override saves the brain's blend, so a later one does not
        // store the already-shortened 1-second blend.
        if (!hasStoredDefaultBlend) {
            storedDefaultBlend = brain.m_DefaultBlend;
            hasStoredDefaultBlend = true;
        }

        overrideCount++;

        var snappyBlend = brain.m_DefaultBlend;
        snappyBlend.m_Time = 1f;
        brain.m_DefaultBlend = snappyBlend;

        float waitForStartTimeout = 1f;
        // Waits up to 1 second for the new camera blend to start, because the camera switch may
        // not begin on the same frame.
        while (waitForStartTimeout > 0f && brain.ActiveBlend == null) {
            waitForStartTimeout -= Time.deltaTime;
            yield return null;
        }

        while (brain.ActiveBlend != null) {
            yield return null;
        }

        yield return null;

        overrideCount--;
        // Example: two hires overlap, so the count goes 1, 2, 1, 0, and only the last run to
        // finish restores the stored blend.
        if (overrideCount == 0 && hasStoredDefaultBlend) {
            brain.m_DefaultBlend = storedDefaultBlend;
            hasStoredDefaultBlend = false;
        }
    }
}
