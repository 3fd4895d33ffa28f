/*
 * Blends the menu's directional light and sky hour between their starting values and a fixed night
 * look, set by the night slider. At start, players who have saves get a one-in-ten chance of
 * night.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class MenuDayNightCycle : MonoBehaviour {
    
    public Light dirLight;
    public Mewlist.MassiveClouds.AtmosPad atmosPad;
    public Color nightDirLightColor = Color.blue;

    [Range(0, 1)]
    public float night;
    /// <summary>
    /// Starts at 0, so nothing is applied while night stays 0 and the scene keeps its own lighting.
    /// </summary>
    private float prevNight;
    private float defaultHour;
    private float defaultIntensity;
    private Color defaultColor;

    void Start()
    {
        defaultColor = dirLight.color;
        defaultIntensity = dirLight.intensity;
        defaultHour = atmosPad.Hour;
        
        if (SaveLoad.savedGames.Count > 0)
        {
            if (UnityEngine.Random.Range(0, 10) == 0)
            {
                night = 1;
            }
        }
    }

	void SetNight()
	{
        dirLight.intensity = 0.8f;
        dirLight.color = nightDirLightColor;
        atmosPad.SetHour(21.35f);
	}

	void Update()
    {
        // Reapplies only when night changes; for example, night 0.5 puts the hour halfway between
        // the default and 21.35.
        if (prevNight != night)
        {
            prevNight = night;
            atmosPad.SetHour(Mathf.Lerp(defaultHour, 21.35f, night));
            dirLight.intensity = Mathf.Lerp(defaultIntensity, 0.8f, night);
            dirLight.color = Color.Lerp(defaultColor, nightDirLightColor, night);
        }
    }
}
