/*
 * Fades an overlay image in over 0.2 seconds when the pointer enters and back out when it leaves.
 * Awake and OnDisable start the overlay fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnPointerEnterShowImage : MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IEventSystemHandler, UnityEngine.EventSystems.IPointerExitHandler
{
    public Image whiteRect;

    private void Awake()
    {
        if (whiteRect != null)
        {
            whiteRect.canvasRenderer.SetAlpha(0);
        }
    }

    private void OnDisable()
    {
        // Clears the highlight at once, so a re-enabled object does not come back still lit.
        whiteRect.canvasRenderer.SetAlpha(0);
    }

    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (whiteRect != null)
        {
            // The third argument makes the fade ignore the time scale, so it still runs while the
            // game is paused.
            whiteRect.CrossFadeAlpha(1, 0.2f, true);
        }
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (whiteRect != null)
        {
            whiteRect.CrossFadeAlpha(0,0.2f, true);
        }
    }
}
