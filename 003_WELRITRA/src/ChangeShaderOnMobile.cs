/*
 * Sets the shader on a fixed set of materials, choosing the standard or the mobile shader from the
 * high-quality graphics setting. It is applied once at start and again each time the settings
 * panel raises its quality-changed event.
 */
using UnityEngine;

public class ChangeShaderOnMobile : MonoBehaviour 
{
    public Shader standardShader;
    public Shader mobileShader;

    public Material[] mats;

    /// <summary>
    /// This is static, so every instance shares it; it holds whatever the last instance to
    /// subscribe or unsubscribe set.
    /// </summary>
    public static bool hasSetCallback = false;

    private bool isSubscribed = false;

    private void Start()
    {
        // Each component subscribes once, so every handler updates its own materials.
        if (!isSubscribed)
        {
            CanvasGlobal.instance.settingsPanel.onQualityChanged += SetShader;
            isSubscribed = true;
            hasSetCallback = true;
        }

        SetShader();
    }

    public void SetShader()
    {
        // A disabled component leaves its materials with whatever shader they already have.
        if (!enabled)
        {
            return;
        }

        // Assigning a shader to a material changes it for every renderer that uses that material.
        foreach (var item in mats)
        {
            item.shader = SaveLoad.settings.HighQualityGraphics ? standardShader : mobileShader;
        }
        
    }

    void OnDestroy()
    {
        // An instance that subscribed removes its own handler when destroyed.
        if (isSubscribed)
        {
            CanvasGlobal.instance.settingsPanel.onQualityChanged -= SetShader;
            isSubscribed = false;
            hasSetCallback = false;
        }
    }
}
