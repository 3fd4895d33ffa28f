/*
 * Widens a RectTransform at a steady rate each frame until it reaches maxWidth. Whenever the
 * object is enabled, the width restarts from startingWidth or from the width it had at Awake.
 */
using NaughtyAttributes;
using UnityEngine;

public class IncreaseRectWidth : MonoBehaviour
{
    public RectTransform rect;
    public float widthIncreasePerSec = 50;
    public float maxWidth = 9999;
    public bool onEnableSetWidth;
    [ShowIf(nameof(onEnableSetWidth))]
    public float startingWidth;
    float defaultWidth;


    private void Reset()
    {
        rect = GetComponent<RectTransform>();
    }
    private void OnEnable()
    {
        if (onEnableSetWidth) rect.sizeDelta = new Vector2(startingWidth, rect.sizeDelta.y);
        else rect.sizeDelta = new Vector2(defaultWidth, rect.sizeDelta.y);
    }

    // Update is called once per frame
    void Update()
    {
        // Growth uses scaled deltaTime and can overshoot by one frame before the clamp applies; at
        // 50 per second and 60 frames per second, each frame adds about 0.83.
        if (rect.sizeDelta.x < maxWidth)
            rect.sizeDelta = rect.sizeDelta + new Vector2(Time.deltaTime * widthIncreasePerSec, 0);
        else
            rect.sizeDelta = new Vector2(maxWidth, rect.sizeDelta.y);
    }

    private void Awake()
    {
        defaultWidth = rect.sizeDelta.x;
    }
}
