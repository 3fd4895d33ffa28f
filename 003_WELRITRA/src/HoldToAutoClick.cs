/*
 * Turns a held press on the Button into repeated clicks: once the pointer has stayed down for
 * holdDelay seconds, Update invokes onClick every clickInterval seconds until release, exit or
 * disable clears isHolding. Unscaled time keeps it working when Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class HoldToAutoClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public float holdDelay = 1.0f;
    public float clickInterval = 0.04f;

    private Button button;
    private bool isHolding = false;
    private float holdTimer = 0f;
    private float clickTimer = 0f;

    private void Awake()
    {
        button = GetComponent<Button>();
    }

    private void Update()
    {
        if (isHolding)
        {
            holdTimer += Time.unscaledDeltaTime;
            if (holdTimer >= holdDelay)
            {
                // The click timer only advances after the delay, so with the defaults the first
                // repeat fires about 1.04 s after the press, with at most one click per frame.
                clickTimer += Time.unscaledDeltaTime;
                if (clickTimer >= clickInterval)
                {
                    clickTimer = 0f;
                    button.onClick.Invoke();
                }
            }
        }
    }

    private void OnDisable()
    {
        // Reset state if the button is disabled
        isHolding = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isHolding = true;
        holdTimer = 0f;
        clickTimer = 0f;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isHolding = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHolding = false;
    }
}
