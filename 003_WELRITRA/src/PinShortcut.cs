/*
 * Keeps this element in place while its grandparent slides horizontally. Awake records both
 * starting positions, and every LateUpdate shifts this element by the opposite of the
 * grandparent's x drift.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class PinShortcut : MonoBehaviour
{
    RectTransform self;
    RectTransform parentRect;
    Vector2 initialAnchored;
    float initialParentX;

    void Awake()
    {
        self = GetComponent<RectTransform>();
        parentRect = transform.parent.parent as RectTransform;
        initialAnchored = self.anchoredPosition;
        initialParentX = parentRect.anchoredPosition.x;
    }

    void LateUpdate()
    {
        // If the grandparent moves from x 0 to 120, drift is 120 and this element sits 120 left of
        // its start, so their sum stays constant.
        float drift = parentRect.anchoredPosition.x - initialParentX;
        self.anchoredPosition = new Vector2(
            initialAnchored.x - drift,
            initialAnchored.y
        );
    }

}
