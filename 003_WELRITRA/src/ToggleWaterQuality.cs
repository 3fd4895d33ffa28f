/*
 * Switches between a low-quality water object and a reflective water object according to
 * SaveLoad.settings.WaterReflections. The state is applied once at Start and again whenever the
 * settings panel raises onWaterReflectionsChanged. OnDestroy unsubscribes, so the panel's delegate
 * holds no reference to a destroyed object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ToggleWaterQuality : MonoBehaviour
{
    [Tooltip("Activated if water reflections disabled")]
    public GameObject lowQualityWater;

    [Tooltip("Activated if water reflections enabled")]
    public GameObject kwsWater;

    void Reset()
    {
        lowQualityWater = GameObject.Find("LowQualityWater");
        kwsWater = GameObject.Find("KWSWater");
        // Falls back to an object named WaterProDaytime when KWSWater is not found.
        if (kwsWater == null)
        {
            kwsWater = GameObject.Find("WaterProDaytime");
        }
    }

	private void Start()
	{
        // Without CanvasGlobal there is no subscription and no initial update.
        if (CanvasGlobal.instance)
        {
            CanvasGlobal.instance.settingsPanel.onWaterReflectionsChanged += UpdateGraphics;
            UpdateGraphics();
        }
    }

    private void OnDestroy()
    {
        if (CanvasGlobal.instance)
        {
            CanvasGlobal.instance.settingsPanel.onWaterReflectionsChanged -= UpdateGraphics;
        }
    }

    void UpdateGraphics()
    {
        lowQualityWater.SetActive(!SaveLoad.settings.WaterReflections);
        kwsWater.SetActive(SaveLoad.settings.WaterReflections);
    }
}
