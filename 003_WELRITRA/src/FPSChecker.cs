/*
 * Measures the frame rate each frame while the application has focus and is outside the Beyond the
 * Sea scene. When the rate stays below minimumFPS for minimumDuration seconds in a row, it opens a
 * low-FPS popup whose action toggles the settings panel. It then disables itself, so the popup
 * appears once per enable.
 */
using NaughtyAttributes;
using UnityEngine;

public class FPSChecker : MonoBehaviour
{

    [Tooltip("If FPS drops below this amount, we register it as crappy FPS.")]
    public int minimumFPS = 24;

    [Tooltip("Show popup after x seconds of going below minimumFPS, where this value is x")]
    public float minimumDuration = 15;

    [NaughtyAttributes.ReadOnly] public float fps;

    [NaughtyAttributes.ReadOnly] public float durationLagging;

    [Tooltip("If true, won't prompt an annoying popup in the editor when your editor lags.")]
    public bool disableInEditor = true;

    void Start()
    {
        if (Application.isEditor && disableInEditor)
        {
            enabled = false;
        }
    }

    void Update()
    {
        if (!Application.isFocused) return;
        if (Scenes.isBeyondTheSeaScene) return;
        
        // Uses unscaled time so that a change to timeScale does not skew the result; for example,
        // a frame of 0.05 s gives 20 fps.
        fps = 1 / Time.unscaledDeltaTime;

        if (fps < minimumFPS)
        {
            durationLagging += Time.unscaledDeltaTime;
        }
        else
        {
            // Any frame at or above the minimum resets the count, so the lag has to be continuous.
            durationLagging = 0;
        }

        if (durationLagging >= minimumDuration)
        {
            PopupBox.instance.OpenPopup(
                BasePopupMessage.LowFPS,
                null,
                () => { CanvasGlobal.instance.settingsPanel.Toggle(); }
            );
            enabled = false;
        }
    }
}
