/*
 * Plays a one-shot trailer effect. After a delay, it hides each child's Image and slides every
 * listed child to the parent's centre while fading the parent CanvasGroup out. Start first
 * re-anchors each child to the centre without moving it visually. It then records the resulting
 * anchored positions, which the MoveAndFade coroutine interpolates from. Awake also replaces
 * Game.current with a new Game holding fixed skin and accessory indices.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AscendTrailerScene : MonoBehaviour
{
    public RectTransform[] childUIs;

    public float delay = 2f;
    public float moveDuration = 0.2f;

    Vector2[] startPositions;

    CanvasGroup parentCanvasGroup;

    /// <summary>
    /// In the editor, Reset fills childUIs with the direct children. A child that is not a
    /// RectTransform comes out as null.
    /// </summary>
    void Reset()
    {
        int childCount = transform.childCount;
        childUIs = new RectTransform[childCount];

        for (int i = 0; i < childCount; i++) {
            childUIs[i] = transform.GetChild(i) as RectTransform;
        }
    }

    void Awake() {
        Game.current = new Game();
        Game.current.skinIndex = 4;
        Game.current.accessoryIndex = 32;
    }

    void Start()
    {
        // Applies skin colour 4 to the first TurtleSkin found in the scene.
        FindAnyObjectByType<TurtleSkin>().SetSkinColor(4);

        parentCanvasGroup = GetComponentInParent<CanvasGroup>();

        foreach (RectTransform rt in childUIs) {
            if (rt == null) continue;

            // 1. Store the visual world position
            Vector3 visualPos = rt.position;

            // 2. Set anchors to a single point
            rt.anchorMin = new Vector2(0.5f, 0.5f);
            // With both anchors at the centre, anchoredPosition becomes the offset from the
            // parent's centre. That is why lerping to Vector2.zero later lands each child exactly
            // in the middle.
            rt.anchorMax = new Vector2(0.5f, 0.5f);

            // 3. Restore world position
            rt.position = visualPos;
        }

        //save positions after reset
        startPositions = new Vector2[childUIs.Length];
        for (int i = 0; i < childUIs.Length; i++)
        {
            startPositions[i] = childUIs[i].anchoredPosition;
        }

        StartCoroutine(MoveAndFade());
    }

    IEnumerator MoveAndFade()
    {
        //wait
        yield return new WaitForSeconds(delay);

        //disable center image
        foreach (Transform t in transform)
        {
            // Each direct child must have an Image component for this line to succeed.
            t.GetComponent<Image>().enabled = false;
        }

        

        float elapsed = 0f;

        while (elapsed < moveDuration)
        {
            //move childs
            elapsed += Time.deltaTime;
            // Example: with moveDuration 0.2, at elapsed 0.1, t is 0.5. Each child is then halfway
            // to the centre and alpha is 0.5.
            float t = Mathf.Clamp01(elapsed / moveDuration);

            for (int i = 0; i < childUIs.Length; i++)
            {
                childUIs[i].anchoredPosition = Vector2.Lerp(startPositions[i], Vector2.zero, t);
            }

            //fade logic
            parentCanvasGroup.alpha = Mathf.Lerp(1, 0f, t);
            yield return null;
        }

        // The loop stops once elapsed passes moveDuration, so the final frame may fall short of t
        // = 1. Setting the end values here guarantees exact completion.
        for (int i = 0; i < childUIs.Length; i++)
        {
            childUIs[i].anchoredPosition = Vector2.zero;
        }

        parentCanvasGroup.alpha = 0f;
    }
}
