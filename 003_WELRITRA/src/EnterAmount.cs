using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Amount picker made of a slider and an input field kept in step with each other.
/// </summary>
public class EnterAmount : MonoBehaviour
{
    public TMP_InputField inputField;
    public Slider slider;

    /// <summary>
    /// The amount chosen, at least 1.
    /// </summary>
    public int quantity => Mathf.Max(1, Mathf.RoundToInt(slider.value));

    void Awake()
    {
        slider.wholeNumbers = true;
        slider.onValueChanged.AddListener(OnSliderChanged);
        inputField.onValueChanged.AddListener(OnInputFieldChanged);
    }

    void OnSliderChanged(float value)
    {
        inputField.SetTextWithoutNotify(Mathf.RoundToInt(value).ToString());
    }

    void OnInputFieldChanged(string text)
    {
        if (int.TryParse(text, out int amount))
        {
            slider.SetValueWithoutNotify(Mathf.Clamp(amount, slider.minValue, slider.maxValue));
        }
    }
}
