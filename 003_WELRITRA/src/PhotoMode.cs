using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Photo mode overlay: camera sliders and the instructions. Reset puts every slider back to the
/// value it had when the overlay was made.
/// </summary>
public class PhotoMode : MonoBehaviour
{
    public GameObject instructionGroup;
    public GameObject focusDistSlider;
    public GameObject focalLengthSlider;

    Slider[] sliders;
    float[] defaultValues;

    void Awake()
    {
        sliders = GetComponentsInChildren<Slider>(true);
        defaultValues = new float[sliders.Length];
        for (int i = 0; i < sliders.Length; i++)
        {
            defaultValues[i] = sliders[i].value;
        }
    }

    public void ResetAllSlidersToDefault()
    {
        for (int i = 0; i < sliders.Length; i++)
        {
            sliders[i].value = defaultValues[i];
        }
    }
}
