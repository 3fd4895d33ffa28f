/*
 * Slides a panel off the screen edge and back on each click, flipping an arrow to show the
 * direction. Awake records the shown position and works out the hidden one. ToggleUI picks the
 * target and starts a timed slide coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MinimizeButton : MonoBehaviour
{
    [Header("Target UI")]
    public RectTransform targetUI;

    [Header("Arrow Indicator")]
    public RectTransform arrowImage;

    [Header("Animation Settings")]
    public float animationDuration = 0.5f;

    bool isVisible = true;
    Vector2 originalAnchoredPos;
    Vector2 hiddenAnchoredPos;
    Coroutine moveCoroutine;
    Coroutine rotateCoroutine;

    float originalArrowRotationZ;
    int direction = -1; //-1 = left, 1 = right

    public bool isMinimized => !isVisible;

    void Reset()
    {
        targetUI = transform.parent.GetComponent<RectTransform>();
    }

    void Awake()
    {
        originalAnchoredPos = targetUI.anchoredPosition;

        float width = targetUI.rect.width;

        // Determine offscreen direction based on UI type
        if (targetUI.pivot.x > 0.5f || targetUI.anchorMin.x > 0.5f)
        {
            // right-side UI
            direction = 1;
        }
        else
        {
            // left-side UI
            direction = -1;
        }

        // The hidden position moves by the panel's full width toward its own side. Example: a
        // left-side panel 300 wide at (50, 0) hides at (-250, 0).
        hiddenAnchoredPos = originalAnchoredPos + direction * width * Vector2.right;
        originalArrowRotationZ = arrowImage.eulerAngles.z;

        GetComponent<Button>().onClick.AddListener(ToggleUI);
    }

    public void ToggleUI()
    {
        Vector2 targetPos = isVisible ? hiddenAnchoredPos : originalAnchoredPos;
        float targetRotation = isVisible ? originalArrowRotationZ + 180f : originalArrowRotationZ;

        // Stopping a running slide first means a click mid-animation starts the new slide from
        // wherever the panel is, since MoveUI reads its start position when it begins.
        if (moveCoroutine != null)
            StopCoroutine(moveCoroutine);
        if (rotateCoroutine != null)
            StopCoroutine(rotateCoroutine);

        moveCoroutine = StartCoroutine(MoveUI(targetPos));

        if (arrowImage != null)
            arrowImage.rotation = Quaternion.Euler(0f, 0f, targetRotation);

        isVisible = !isVisible;
    }

    IEnumerator MoveUI(Vector2 targetPos)
    {
        Vector2 startPos = targetUI.anchoredPosition;
        float elapsed = 0f;

        // A duration of zero or less skips the loop, and the assignment after it places the panel
        // straight at the target.
        while (elapsed < animationDuration)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / animationDuration);
            targetUI.anchoredPosition = Vector2.Lerp(startPos, targetPos, t);
            yield return null;
        }

        targetUI.anchoredPosition = targetPos;
        moveCoroutine = null;
    }
}
