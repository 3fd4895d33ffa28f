/*
 * Applies the slider value to the fairy lights. A negative value turns them off, the integer part
 * picks the color, and each light found under the dock group at Start refreshes its visibility.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

public class FairyLightSlider : MonoBehaviour
{
    private FaerieLight[] fairyLights;

    private void Start()
    {
        GetComponent<Slider>().onValueChanged.AddListener(UpdateValue);
        fairyLights = Wallpaper.instance.dockGroup.GetComponentsInChildren<FaerieLight>();
    }

    private void UpdateValue(float value)
    {
        Game.current.isFairyLightsOn = value >= 0;
        FaerieLightManager.instance.SetColor((int)value, true);
        foreach (FaerieLight light in fairyLights)
        {
            light.UpdateFaerieLightVisibility();
        }

        // A value of 7 turns rainbow mode on and any other value turns it off. ToggleRainbow flips
        // the mode, so it is called only when the current state differs from the wanted one.
        if ((int)value == 7)
        {
            if (!Game.current.isRainbowFairyLights)
            {
                FaerieLightManager.instance.ToggleRainbow();
            }
        }
        else
        {
            if (Game.current.isRainbowFairyLights)
            {
                FaerieLightManager.instance.ToggleRainbow();
            }
        }
    }
}
