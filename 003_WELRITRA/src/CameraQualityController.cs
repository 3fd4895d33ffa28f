/*
 * Keeps camera rendering options in step with four settings toggles. Start looks up the
 * anti-aliasing, HDR, sky-and-clouds and high-quality-graphics toggles on the settings panel. It
 * adds one shared listener to each and applies the current values once, and OnDestroy removes that
 * same listener. On any change, UpdateCameraEffects reads all four values from SaveLoad.settings.
 */
using Mewlist.MassiveClouds;
using SunfallGames.GlobalIllumination;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// sets anti aliasing graphics based on settings
/// </summary>
public class CameraQualityController : MonoBehaviour
{
    public PostProcessLayer postProcessLayer;
    public MassiveCloudsCameraEffect massiveCloudsCamEffect;
    public SunfallGlobalIllumination sunfallGi;

	private UnityEngine.UI.Toggle aaToggle;
	private UnityEngine.UI.Toggle hdrToggle;
	private UnityEngine.UI.Toggle cloudsToggle;
	private UnityEngine.UI.Toggle giToggle;

	/// <summary>
	/// One delegate instance is stored so that RemoveListener matches the exact object given to
	/// AddListener. A fresh lambda would not match and would stay registered.
	/// </summary>
	private UnityEngine.Events.UnityAction<bool> onToggleChanged;

	private void Reset()
    {
        postProcessLayer = GetComponent<PostProcessLayer>();
        massiveCloudsCamEffect = GetComponent<MassiveCloudsCameraEffect>();
        sunfallGi = GetComponent<SunfallGlobalIllumination>();
	}

    private void Start()
    {
		// The toggle's bool is ignored; each call reapplies all four settings.
		onToggleChanged = a => UpdateCameraEffects();

		aaToggle = ((SettingToggle)CanvasGlobal.instance.settingsPanel.initializeSettings.GetSetting(SettingType.AntiAliasing)).toggle;
		aaToggle.onValueChanged.AddListener(onToggleChanged);
		hdrToggle = ((SettingToggle)CanvasGlobal.instance.settingsPanel.initializeSettings.GetSetting(SettingType.HDR)).toggle;
		hdrToggle.onValueChanged.AddListener(onToggleChanged);
		cloudsToggle = ((SettingToggle)CanvasGlobal.instance.settingsPanel.initializeSettings.GetSetting(SettingType.SkyAndClouds)).toggle;
		cloudsToggle.onValueChanged.AddListener(onToggleChanged);
		giToggle = ((SettingToggle)CanvasGlobal.instance.settingsPanel.initializeSettings.GetSetting(SettingType.HighQualityGraphics)).toggle;
		giToggle.onValueChanged.AddListener(onToggleChanged);

		UpdateCameraEffects();
	}

	private void OnDestroy()
    {
		aaToggle.onValueChanged.RemoveListener(onToggleChanged);
		hdrToggle.onValueChanged.RemoveListener(onToggleChanged);
		cloudsToggle.onValueChanged.RemoveListener(onToggleChanged);
		giToggle.onValueChanged.RemoveListener(onToggleChanged);
	}

	private void UpdateCameraEffects()
    {
        // HDR is set on Camera.main, which need not be the camera this component sits on. Each of
        // the other three effects is skipped when its reference is missing.
        Camera.main.allowHDR = SaveLoad.settings.HDR;

        if(postProcessLayer)
        {
            // Anti-aliasing on selects temporal anti-aliasing; off selects none.
            postProcessLayer.antialiasingMode = SaveLoad.settings.AntiAliasing ? PostProcessLayer.Antialiasing.TemporalAntialiasing : PostProcessLayer.Antialiasing.None;
        }
        if (massiveCloudsCamEffect)
        {
            massiveCloudsCamEffect.enabled = SaveLoad.settings.SkyAndClouds;
        }
        if (sunfallGi)
        {
            sunfallGi.enabled = SaveLoad.settings.HighQualityGraphics;
        }
    }
}
