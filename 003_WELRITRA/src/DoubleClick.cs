/*
 * Fires onDoubleClick when the sibling Button is clicked twice within 0.4 seconds. The gap is
 * measured on unscaled time, so it still works while the game's time scale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoubleClick : MonoBehaviour
{
    float timeLastClicked;
    float durationInterval = 0.4f;

    public delegate void OnDoubleClick();
    public OnDoubleClick onDoubleClick;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        if (Time.unscaledTime - timeLastClicked <= durationInterval)
        {
            onDoubleClick?.Invoke();
        }

        timeLastClicked = Time.unscaledTime;
    }


}
