/*
 * Displays the UI scale slider as a percentage and moves it in steps of 20 points with the plus
 * and minus buttons, warning the player when it goes above 100%.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScaleSetting : MonoBehaviour
{
    public TMP_Text valueText;
    public Slider slider;
    public Button plusBtn;
    public Button minusBtn;

    public PopupScript warningPopupScript;

    int percent;
    private void Start()
    {
        plusBtn.onClick.AddListener(() =>
        {
            // Example: a slider value of 0.9 rounds to 90, becomes 110 and is stored as 1.1. The
            // slider's own limits clamp out-of-range values.
            percent = Mathf.RoundToInt(slider.value * 100);
            percent += 20;
            slider.value = percent / 100f;
            UpdateValueText();
        });
        minusBtn.onClick.AddListener(() =>
        {
            percent = Mathf.RoundToInt(slider.value * 100);
            percent -= 20;
            slider.value = percent / 100f;
            UpdateValueText();
        });
    }

    private void OnEnable()
    {
        UpdateValueText();
    }

    void UpdateValueText()
    {
        percent = Mathf.RoundToInt(slider.value * 100);

        // Above 100% the warning popup is shown and the text turns yellow.
        warningPopupScript.gameObject.SetActive(percent > 100);
        valueText.color = percent > 100 ? Color.yellow : Color.white;

        valueText.text = $"{percent.ToString()}%";
    }
}
