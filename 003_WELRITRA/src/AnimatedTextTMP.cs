/*
 * Reveals a TextMeshPro label a few characters at a time. A coroutine raises maxVisibleCharacters;
 * it starts on enable or when animateText(string) sets new text. Awake hides every character
 * first. The coroutine counts characters after a mesh update. skipAnimation stops it and shows
 * everything, and a left click runs skipAnimation when allowClicksToSkipAnimation is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class AnimatedTextTMP : MonoBehaviour {

    public float interval = 0.02f;

    [Range(1, 6)]
    public int revealSpeed = 1;

    public bool allowClicksToSkipAnimation = true;

    public bool isAnimating { get; private set; }

    public bool onEnableStartAnimating { get; private set; } = true;

    TMP_Text text;

    int totalVisibleCharacters;

    int visibleCount;

    string originalText = "";

    void Awake() {

        text = GetComponent<TMP_Text>();

        text.maxVisibleCharacters = 0;

    }

    void OnEnable()
    {
        if (!onEnableStartAnimating) {

            return;

        }

        // Deactivating the GameObject stops its coroutines but leaves isAnimating true, so
        // enabling it again mid-reveal resumes from visibleCount instead of starting over.
        if (!isAnimating) {

            isAnimating = true;
            StartCoroutine( animateText( true ) );

        } else {

            StartCoroutine( animateText( false ) );

        }

    }

    // Update is called once per frame
    void Update()
    {

        if ( allowClicksToSkipAnimation && Input.GetMouseButtonDown( 0 ) ) {

            skipAnimation();

        }

    }

    public void skipAnimation() {

        isAnimating = false;
        StopAllCoroutines();
        text.maxVisibleCharacters = totalVisibleCharacters;

    }

    public void animateText( string msg ) {

        if ( text == null ) {

            text = GetComponent<TMP_Text>();

        }

        originalText = text.text = msg;

        StopAllCoroutines();
        StartCoroutine( animateText( true ) );

    }

    IEnumerator animateText(bool restart = true) {

        isAnimating = true;

        // Lays out the current text now, so characterCount is right even for text set this frame.
        text.ForceMeshUpdate();

        totalVisibleCharacters = text.textInfo.characterCount;

        if ( restart ) {

            text.maxVisibleCharacters = visibleCount = 0;

        }

        // The last step may overshoot: 45 characters at revealSpeed 2 take 23 steps ending at 46,
        // about 0.46 s at the default interval, unaffected by timeScale.
        while ( visibleCount < totalVisibleCharacters ) {

            visibleCount += revealSpeed;
            text.maxVisibleCharacters = visibleCount;
            yield return new WaitForSecondsRealtime( interval );

        }

        isAnimating = false;

    }

    // Disable auto animation on enable
    public void DisableAutoAnimateOnEnable() {

        onEnableStartAnimating = false;

    }

}
