/*
 * Each menu load applies the next skybox and its matching light color in rotation, driven by a
 * saved counter that is incremented and saved right away.
 */
using NaughtyAttributes;
using UnityEngine;

public class MenuSkyboxController : MonoBehaviour
{
    public Light dirLight;
    public Material[] skyboxes;
    public Color[] colors;
    private void Awake()
    {
        IncreaseSkybox();
    }
    public void SetSkybox(int index)
    {
        RenderSettings.skybox = skyboxes[index];
        dirLight.color = colors[index];
    }
    [Button]
    private void IncreaseSkybox()
    {
        // With three skyboxes, counts 0, 1, 2, 3 pick 0, 1, 2, 0.
        SetSkybox(SaveLoad.settings.timesLoadedMenu % skyboxes.Length);
        SaveLoad.settings.timesLoadedMenu++;
        SaveLoad.saveSettings();
    }
}
