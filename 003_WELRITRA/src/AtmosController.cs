/*
 * Drives the sky and cloud look from a set of AtmosPad objects, showing one at a time as chosen by
 * mode. Each frame it feeds the sun's time of day and a cloudiness value into the shown pad. The
 * settings toggle and the player's space state decide whether the camera cloud effect runs at all.
 * The sun's day and night events fade the moon mesh out and in.
 */
using System.Collections;
using UnityEngine;
using Mewlist.MassiveClouds;
using NaughtyAttributes;

public class AtmosController : MonoBehaviour
{
    public static AtmosController instance;
    public AtmosPad[] atmosPads;
    MassiveCloudsCameraEffect atmosCamEffect;

    /// <summary>
    /// Changes at runtime: Update lowers it toward 0 while it rains and raises it back toward 0.7
    /// otherwise.
    /// </summary>
    [SerializeField]
    [Range(0.0f, 1.0f)]
    [Tooltip("Between 0.7 and 0.85 is average. 0 is super cloudy, 1 is no clouds. So it may be inversed.")]
    public float cloudiness = 0.7f;

    public MeshRenderer moon;

    [Tooltip("Assumes a 60 sec day cycle. So if ur duration is 0.5s, but ur dayNightCycle is 5x slower, the moon fades in 2.5 seconds")]
    public float moonFadeInOutDuration = 0.5f;

    [Button]
    void AssignObjects()
    {
        // The order this search returns decides which pad each mode index selects.
        atmosPads = FindObjectsOfType<AtmosPad>();
    }

    [ReadOnly]
    public int mode;

    [Button]
    void ChangeMode()
    {
        // Wraps around: with three pads, mode goes 0, 1, 2 and then back to 0.
        mode++;
        if (mode >= atmosPads.Length)
            mode = 0;

        UpdateSkybox();
    }

    void Awake()
    {
        instance = this;
        // This must be fetched before the settings call below, because UpdateAtmosIsEnabled reads
        // it.
        atmosCamEffect = Camera.main.GetComponent<MassiveCloudsCameraEffect>();
        CanvasGlobal.instance.settingsPanel.skyAndCloudsToggle.onValueChanged.AddListener(SetAtmosBasedOnQuality);

        // Applies the saved setting once at startup; later changes arrive through the toggle
        // listener.
        SetAtmosBasedOnQuality(SaveLoad.settings.SkyAndClouds);

        if (moon && moon.gameObject.activeInHierarchy)
            atmosCamEffect.moon = moon.transform.parent;
        Toolbox.instance.sun.onSetDay += FadeOutMoon;
        Toolbox.instance.sun.onSetNight += FadeInMoon;
    }
    private bool isHighQuality;

    void Update()
    {
        float timeOfDay = Toolbox.instance.sun.timeOfDay;
        foreach (AtmosPad atmosPad in atmosPads)
        {
            if (atmosPad.gameObject.activeSelf)
            {
                // Shifts the 0–1 day fraction by a third and scales it to hours. A timeOfDay of 0
                // gives about 8.0, 0.5 gives about 20.0, and 0.8 wraps to about 3.2.
                atmosPad.SetHour((timeOfDay + 0.3333f) % 1f * 24);
                atmosPad.SetVariation(cloudiness);

                // If it's raining, an AtmosPad, and not super sunny, then decrease cloudiness over time
                if (Toolbox.instance.dayNightManager.isRaining && cloudiness > 0f)
                {
                    // At 0.5 per second, going from 0.7 to 0 takes about 1.4 seconds. This runs
                    // once per active pad, and after UpdateSkybox only the pad at mode is active.
                    cloudiness -= Time.deltaTime / 2f;
                }
                else if(cloudiness < 0.7f) // Else if it's not raining, return to baseline cloudiness over time
                {
                    // A value set above 0.7 is left as it is while it isn't raining.
                    cloudiness += Time.deltaTime / 2f;
                }
            }
        }
    }

    void SetAtmosBasedOnQuality(bool isHighQuality)
    {
        this.isHighQuality = isHighQuality;
        UpdateAtmosIsEnabled();
    }

    public void MakeMoonBig()
    {
        // The chained assignment gives four sky profiles of the first pad the same SunSize. It
        // needs at least two groups, and at least six profiles in the second group.
        atmosPads[0].Groups[0].Profiles[0].Sky.SunSize = atmosPads[0].Groups[0].Profiles[1].Sky.SunSize = atmosPads[0].Groups[1].Profiles[4].Sky.SunSize= atmosPads[0].Groups[1].Profiles[5].Sky.SunSize= 1.2f;
        Game.current.isMoonBiggerAndBrighter = true;
    }
    public void MakeMoonDefaultNormalSize()
    {
        atmosPads[0].Groups[0].Profiles[0].Sky.SunSize = atmosPads[0].Groups[0].Profiles[1].Sky.SunSize = atmosPads[0].Groups[1].Profiles[4].Sky.SunSize= atmosPads[0].Groups[1].Profiles[5].Sky.SunSize = 0.494f;
        Game.current.isMoonBiggerAndBrighter = false;
    }

    public void UpdateAtmosIsEnabled()
    {
        // Clouds run only with the setting on and the player out of space. When they are off, only
        // the current pad is hidden.
        atmosCamEffect.enabled = isHighQuality && !Toolbox.instance.player.character.isInSpace;
        if (atmosCamEffect.enabled)
            SetMode(mode);
        else
            atmosPads[mode].gameObject.SetActive(false);
    }
    public void SetMode(AtmosMode mode)
    {
        SetMode((int)mode);
    }

    public void SetMode(int mode)
    {
        this.mode = mode;
        UpdateSkybox();
    }

    void UpdateSkybox()
    {
        // Activates the pad at mode and deactivates every other one, then gives that pad's clouds
        // to the camera effect.
        for (int i = 0; i < atmosPads.Length; i++)
        {
            atmosPads[i].gameObject.SetActive(i == mode);
        }

        atmosCamEffect.SetMassiveClouds(atmosPads[mode].MassiveClouds);
    }

    public void FadeInMoon()
    {
        // Stopping a running fade first keeps two fades from writing the alpha at once. Because
        // the fade starts from the current alpha, a reversed fade continues from wherever the last
        // one stopped.
        this.StopAllCoroutines();
        StartCoroutine(FadeOutMoonCR(false));
    }

    public void FadeOutMoon()
    {
        this.StopAllCoroutines();
        StartCoroutine(FadeOutMoonCR(true));
    }

    IEnumerator FadeOutMoonCR(bool fadeOut)
    {
        float elapsed = 0;
        float currentAlpha = moon.material.color.a;
        moon.gameObject.SetActive(true);

        while (elapsed < 1)
        {
            // Progress scales with the sun's animation speed. With a duration of 0.5 and an
            // animSpeed of 1, the fade takes about 0.5 seconds; at an animSpeed of 0.2 it takes
            // about 2.5 seconds.
            elapsed += (Time.deltaTime / moonFadeInOutDuration) * Toolbox.instance.sun.animSpeed;
            float alpha = Mathf.Lerp(currentAlpha, fadeOut ? 0 : 1, elapsed);
            // The color is forced to white; only the alpha carries over.
            moon.material.color = new Color(1, 1, 1, alpha);
            yield return new WaitForEndOfFrame();
        }

        // The mesh is turned off only after a fade-out finishes, while a fade-in activates it at
        // the start.
        if(fadeOut)
            moon.gameObject.SetActive(false);
    }
    
    void OnDestroy()
    {
        // Removing the listener keeps the toggle from calling into a destroyed controller. The
        // skybox ground color is then set back to white.
        CanvasGlobal.instance.settingsPanel.skyAndCloudsToggle.onValueChanged.RemoveListener(SetAtmosBasedOnQuality);
        skyboxMat.SetColor("_GroundColor", Color.white);
    }
    
    public Material skyboxMat;
}
