/*
 * Chooses between the Radiant and Sunfall global illumination components on this camera. The
 * chosen one follows the saved GlobalIllumination setting, the other is disabled, and the camera's
 * rendering path is set to match. Start picks Radiant, and the editor button flips the choice and
 * reapplies it.
 */
using RadiantGI;
using SunfallGames.GlobalIllumination;
using UnityEngine;

[RequireComponent(typeof(SunfallGlobalIllumination))]
[RequireComponent(typeof(RadiantGlobalIllumination))]
public class ToggleGI : MonoBehaviour
{
    private bool isUsingRadiantGi;
    void Start()
    {
        isUsingRadiantGi = Game.isWebGL() || Game.isMobile() ? true : true;
		UpdateRadiantGiEnabled();
	}

    public void UpdateRadiantGiEnabled()
    {
        if (isUsingRadiantGi)
        {
            GetComponent<RadiantGlobalIllumination>().enabled = SaveLoad.settings.GlobalIllumination;
            GetComponent<SunfallGlobalIllumination>().enabled = false;
            
            // On WebGL or mobile, Radiant runs with forward rendering; elsewhere it gets deferred
            // shading, and the first RadiantVolume found has its indirect intensity set to 2.
            if (Game.isWebGL() || Game.isMobile())
            {
                GetComponent<Camera>().renderingPath = RenderingPath.Forward;
            }
            else
            {
                FindFirstObjectByType<RadiantVolume>().profile.indirectIntensity = 2f;
                GetComponent<Camera>().renderingPath = RenderingPath.DeferredShading;
            }
        }
        else
        {
            GetComponent<SunfallGlobalIllumination>().enabled = SaveLoad.settings.GlobalIllumination;
            GetComponent<RadiantGlobalIllumination>().enabled = false;
			GetComponent<Camera>().renderingPath = RenderingPath.DeferredShading;
		}
    }

	[NaughtyAttributes.Button]
	void EditorSwap()
    {
		isUsingRadiantGi = !isUsingRadiantGi;
        UpdateRadiantGiEnabled();
	}
}
