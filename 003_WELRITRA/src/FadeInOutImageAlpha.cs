using UnityEngine;
using UnityEngine.UI;     // For uGUI Image

/// <summary>
/// Loops the image alpha between 1 and minAlpha, with optional holds at each end.
/// </summary>
[RequireComponent(typeof(Image))]
public class FadeInOutImageAlpha : MonoBehaviour
{
    public float fadeDuration = 0.7f; // Duration for one fade cycle (ease in or out)
    public float minAlpha = 0.2f;     // Minimum alpha in ease-out/ease-in

    public float holdDurationAtMaxAlpha; // Hold duration at max alpha (alpha = 1)
    public float holdDurationAtMinAlpha;  // Hold duration at min alpha

    public bool startFadedOut; //fade to alpha 0

    Image img;

    Color originalColor;

    Coroutine fadeLoop;

void Awake()
    {
        img = GetComponent<Image>();
        originalColor = img.color;

        // Only the starting alpha changes; the first fade still rises from 0.
        if (startFadedOut) {
            Color c = originalColor;
            c.a = 0;
            img.color = c;
        }
    }

    void OnEnable()
    {
        // Stops any earlier loop so two loops never fight over the alpha.
        if (fadeLoop != null)
            StopCoroutine(fadeLoop);

        fadeLoop = StartCoroutine(FadeLoop());
    }

    void OnDisable()
    {
        if (fadeLoop != null)
            StopCoroutine(fadeLoop);

        // Reset alpha to zero when disabled
        Color c = originalColor;
        c.a = 0f;
        img.color = c;
    }

    System.Collections.IEnumerator FadeLoop()
    {
        while (true)
        {
            // Ease in: alpha from min → max
            yield return StartCoroutine(FadeTo(1f));
            if (holdDurationAtMaxAlpha > 0) {
                yield return new WaitForSeconds(holdDurationAtMaxAlpha);
            }

            // Ease out: alpha from max → min
            yield return StartCoroutine(FadeTo(minAlpha));
            if (holdDurationAtMinAlpha > 0) {
                yield return new WaitForSeconds(holdDurationAtMinAlpha);
            }

            // Loop repeats forever
        }
    }

    System.Collections.IEnumerator FadeTo(float targetAlpha)
    {
        // Starts from the current alpha, so an interrupted fade continues without a jump.
        float startAlpha = img.color.a;  // uGUI alpha
        float time = 0f;

        // A zero or negative fadeDuration skips the loop and sets the target alpha at once.
        while (time < fadeDuration)
        {
            float t = time / fadeDuration;

            // Linear interpolation of alpha
            float alpha = Mathf.Lerp(startAlpha, targetAlpha, t);

            img.color = new Color(originalColor.r, originalColor.g, originalColor.b, alpha);

            time += Time.deltaTime;
            yield return null;
        }

        // Ensure we reach exactly target alpha at the end
        img.color = new Color(originalColor.r, originalColor.g, originalColor.b, targetAlpha);
    }
}
