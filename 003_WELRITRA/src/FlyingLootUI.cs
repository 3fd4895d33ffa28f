/*
 * Flies a UI icon from a world point's screen position to a UI element, destroying it after
 * travelTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyingLootUI : MonoBehaviour
{
    public RectTransform targetUI;
    public Image image;
    private RectTransform rectTransform;
    private Vector3 startWorldPos;
    private Vector3 targetScreenPos;
    private float timer = 0f;
    public float travelTime = 0.5f;
    private bool initialized = false;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void LaunchFrom(Vector3 worldPosition, RectTransform coinUI)
    {
        startWorldPos = worldPosition;
        targetUI = coinUI;
        timer = 0f;

        Vector3 p = Camera.main.WorldToScreenPoint(startWorldPos);
        rectTransform.position = p;

        // Sampled once, so later movement of the element is not followed.
        targetScreenPos = RectTransformUtility.WorldToScreenPoint(null, targetUI.position);
        initialized = true;
    }

    void Update()
    {
        if (!initialized) return;

        // Unscaled time keeps it moving while timeScale is zero.
        timer += Time.unscaledDeltaTime;
        float t = Mathf.Clamp01(timer / travelTime);

        // Lerping from the current position eases out; t reaches 1 after travelTime (0.5 s
        // default), landing exactly on target.
        rectTransform.position = Vector3.Lerp(rectTransform.position, targetScreenPos, t);

        if (t >= 1f)
        {
            Destroy(gameObject);
        }
    }
}
