using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One sandbox setting slider. The stored setting is the slider value times multiplier.
/// </summary>
public class SandboxSlider : MonoBehaviour
{
    public Slider slider;
    public int multiplier = 10;

    private void Reset()
    {
        slider = GetComponentInChildren<Slider>();
    }
}
