/*
 * On mobile, fits a RectTransform to the device safe area by turning the pixel safe area, narrowed
 * by extra side padding, into normalized anchors. It runs once in Awake, and lastSafeArea skips
 * reapplying an unchanged area.
 */
using UnityEngine;
[RequireComponent(typeof(RectTransform))]
public class SafeAreaFitter : MonoBehaviour
{
    private RectTransform panel;
    private Rect lastSafeArea;
    public float extraLeftPadding;
    public float extraRightPadding = 60;

    void Awake()
    {
        panel = GetComponent<RectTransform>();
        if (Game.isMobile())
            ApplySafeArea();
    }

    void ApplySafeArea()
    {
        Rect safeArea = Screen.safeArea;
        safeArea.xMin += extraLeftPadding; // Add extra padding to the left side
        safeArea.xMax -= extraRightPadding; // Add extra padding to the right side
        if (safeArea != lastSafeArea)
        {
            lastSafeArea = safeArea;

            var anchorMin = safeArea.position;
            var anchorMax = safeArea.position + safeArea.size;

            // Example: on a 2000-pixel-wide screen with a safe area from x 100 to 1900, no left
            // padding and right padding 60, xMax becomes 1840, giving anchors 0.05 to 0.92.
            anchorMin.x /= Screen.width;
            anchorMin.y /= Screen.height;
            anchorMax.x /= Screen.width;
            anchorMax.y /= Screen.height;

            panel.anchorMin = anchorMin;
            panel.anchorMax = anchorMax;
        }
    }
}
