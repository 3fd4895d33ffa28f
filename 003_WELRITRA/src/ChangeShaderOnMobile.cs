using UnityEngine;

public class ChangeShaderOnMobile : MonoBehaviour 
{
    public Shader standardShader;
    public Shader mobileShader;

    public Material[] mats;

    public static bool hasSetCallback = false;

    private void Start()
    {
        // A static flag so only one component subscribes, and that one handler updates only its
        // own materials.
        if (!hasSetCallback)
        {
            CanvasGlobal.instance.settingsPanel.onQualityChanged += SetShader;
            hasSetCallback = true;
        }

        SetShader();
    }

    public void SetShader()
    {
        if (!enabled)
        {
            return;
        }

        foreach (var item in mats)
        {
            // Shaders are assigned on shared material assets, so the change affects every object
            // that uses them.
            item.shader = SaveLoad.settings.HighQualityGraphics ? standardShader : mobileShader;
        }
        
    }

    void OnDestroy()
    {
        // Any instance that is destroyed clears the flag, though the handler it removes is its
        // own.
        if (hasSetCallback)
        {
            CanvasGlobal.instance.settingsPanel.onQualityChanged -= SetShader;
            hasSetCallback = false;
        }
    }
}
