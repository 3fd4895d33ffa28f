/*
 * Keeps the CanvasScaler's width/height match in step with the screen's aspect ratio: Start
 * applies it once, and Update reapplies it only when the ratio changes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasScaler))]
public class CanvasScalerAspectRatioAdjuster : MonoBehaviour
{
    [Tooltip("Canvas Scaler to modify")]
    public CanvasScaler canvasScaler;

    [Tooltip("Threshold aspect ratio (e.g. 1.777 is 16:9). Taller than this uses Match Width.")]
    public float aspectThreshold = 1.777f;

    private float lastAspect = 0;

    private void Reset() {
        canvasScaler = GetComponent<CanvasScaler>();
    }

    void Start()
    {
        lastAspect = (float)Screen.width / Screen.height;
        ApplyMatchMode();
    }

    void Update()
    {
        float currentAspect = (float)Screen.width / Screen.height;
        if (!Mathf.Approximately(currentAspect, lastAspect))
        {
            lastAspect = currentAspect;
            ApplyMatchMode();
        }
    }

    void ApplyMatchMode()
    {
        if (canvasScaler == null) return;

        float currentAspect = (float)Screen.width / Screen.height;

        // Width over height at or below the threshold matches width (0), and anything wider
        // matches height (1); e.g. 4:3 gives 1.333 and matches width, while 21:9 gives about 2.33
        // and matches height.
        if (currentAspect <= aspectThreshold)
        {
            canvasScaler.matchWidthOrHeight = 0; //Match Width
        }
        else
        {
            canvasScaler.matchWidthOrHeight = 1; //Match Height
        }
    }
}
