/*
 * Runs the day-night cycle; timeOfDay from 0 to 1 covers one full cycle. It is read back from the
 * Animator's normalized time, or advanced by hand from deltaTime when the animator is disabled,
 * and either way is copied to Game.current.dayTimer. In manual mode, crossing the night window
 * calls setNight or setDay, and wrapping past 1 calls reachedEndOfDay. Those handlers fire events
 * and start a coroutine that blends skybox exposure, reflections, water, clouds, fog and the
 * second sun. setNight also switches on emissive materials and spot lights. OnDestroy writes the
 * day values back.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using NaughtyAttributes;

public class Sun : MonoBehaviour
{
    public delegate void OnEndOfDay();
    public delegate void OnSetDay();
    public delegate void OnSetNight();

    /// <summary>
    /// Assigned in Awake, so it points at whichever Sun woke last.
    /// </summary>
    public static Sun instance;

    [Range(0, 1)]
    public float startTime = 0;
    [HideInInspector] public float animSpeed = 1;
    public Light sun { get; private set; }
    public float timeOfDay;
    [Range(10, 960)] public float dayNightCycleDuration = 480;
    /// <summary>
    /// With the default 480-second cycle each in-game hour lasts 20 real seconds.
    /// </summary>
    public float realTimeDurationOfEachInGameHour {
        get {
            return dayNightCycleDuration / 24;
        }
    }

    [Header("Reflections")]
    public ReflectionProbe reflectionProbe;
    public bool updateEveryFrameDuringDayNightTransition;

    public Material[] emissiveMaterials;
    public Material water;
    public Material clouds;

    [Header("Visual Properties")]
    public float defaultLerpDuration = 4.0f;
    public Color waterDayColor;
    public Color waterNightColor;
    public Color dayUnderwaterFogColor;
    public Color nightUnderwaterFogColor;
    public Color secondSunDayColor = new Color(1, 0.95f, 0.9f);
    public Color secondSunNightColor = new Color(0.8333333f, 0.95f, 1);

    [Header("Second Sun")]
    public bool copyColorToSecondSun;
    public Light secondSun;
    [Tooltip("At 1x speed, 30 seconds day 30 seconds night")]
    public List<Light> lights;
    public Animator animator;
    Camera mainCam;
    public bool isDay = true;
    
    float defaultSunIntensity;
    /// <summary>
    /// Copied from animator.enabled each frame to pick the time source.
    /// </summary>
    bool isUsingAnimatorToSetDayTimer;

    const int dayTime = 35;

    public OnSetDay onSetDay;
    public OnSetNight onSetNight;
    
    void Awake()
    {
        instance = this;
        // FindObjectsOfType returns only active objects, so lights that are inactive at Awake are
        // not collected.
        lights = new List<Light>(FindObjectsOfType<Light>());
        sun = GetComponent<Light>();
        lights.Remove(sun);
        // Walks backwards so that RemoveAt does not shift an unchecked light into the current
        // index.
        for (var i = lights.Count - 1; i >= 0; i--) {
            if (lights[i].type != LightType.Spot) {
                lights.RemoveAt(i);
            }
        }
        mainCam = Camera.main;
        animator = GetComponent<Animator>();

        // 1.25 is the day exposure, the same value setDay blends towards and OnDestroy restores.
        RenderSettings.skybox.SetFloat("_Exposure", 1.25f);
        // Read here, before Update can raise it on moonlit nights, so it is the baseline to return
        // to.
        defaultSunIntensity = sun.intensity;
    }

    public void resyncTimeOfDay() {
        Start();
    }

	void Start () {
        // In a game scene the saved timer is restored; anywhere else the animator starts at
        // startTime.
        if (Scenes.isGameScene) {
            timeOfDay = Game.current.dayTimer;
            SetTimeOfDay(Game.current.dayTimer);
        }
        else {
            animator.Play(0, -1, startTime);
        }
    }

    public void SkipToNextDay() {
        animator.Play(0, -1, 0.98f);
    }

	void Update () {
        isUsingAnimatorToSetDayTimer = animator.enabled;

        // A 480-second cycle gives animSpeed = 60 / 480 = 0.125.
        animator.speed = animSpeed = 60.0f / dayNightCycleDuration;

        if (!isUsingAnimatorToSetDayTimer) {
            // Per real second this adds 0.125 / 60 = 1/480, so a full cycle takes the configured
            // 480 seconds.
            timeOfDay += Time.deltaTime * animSpeed / 60;

            if (timeOfDay >= 0.5833333f && timeOfDay < 0.9166667f) {
                // setNight and setDay fire only when isDay disagrees with the window, so each
                // transition runs once instead of every frame.
                if (isDay) {
                    setNight();
                }
            }
            else {
                if (!isDay) {
                    setDay();
                }
            }
            
            if (timeOfDay > 1) {
                // Subtracting 1 rather than resetting to 0 keeps the overshoot past the wrap.
                timeOfDay -= 1;
                reachedEndOfDay();
            }
        }
        else {
            animator.speed = animSpeed;
            // normalizedTime counts finished loops in its integer part, so % 1 keeps only the
            // position within the current cycle.
            timeOfDay = animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
        }

        if (Game.current != null) {
            Game.current.dayTimer = timeOfDay;
        }

        if (secondSun) {
            // The second sun copies only the main sun's y rotation and keeps its own x and z.
            secondSun.transform.eulerAngles = new Vector3(secondSun.transform.eulerAngles.x, transform.eulerAngles.y, secondSun.transform.eulerAngles.z);
            if (copyColorToSecondSun) {
                secondSun.color = sun.color;
            }
        }

        // Set every frame: 2 on nights when the moon flag is on, otherwise the default captured in
        // Awake.
        if (Game.current != null && Game.current.isMoonBiggerAndBrighter && !isDay) {
            sun.intensity = 2;
        }
        else {
            sun.intensity = defaultSunIntensity;
        }
    }

    void OnDestroy() {
        // Shared materials and render settings keep their changes after this object is gone, so
        // the day values are written back here.
        foreach (var mat in emissiveMaterials) {
            if (!mat.IsKeywordEnabled("_EMISSION")) {
                mat.EnableKeyword("_EMISSION");
            }
        }
        if (RenderSettings.skybox.GetFloat("_Exposure") != 1.25f) {
            RenderSettings.skybox.SetFloat("_Exposure", 1.25f);
        }
        RenderSettings.reflectionIntensity = 1;
        if (water.GetColor("_Albedo") != new Color(0.18f, 0.294f, 0.388f)) {
            water.SetColor("_Albedo", new Color(0.18f, 0.294f, 0.388f));
        }
        if (clouds.GetColor("_EmissionColor") != new Color(1,1,1)) {
            clouds.SetColor("_EmissionColor", new Color(1,1,1));
        }
    }

    [Button]
    public void forceDay() {
        animator.Play(0, -1, 0);
        // lerpInstantly makes the blend jump to its target on the first step. It can be cleared
        // right after setDay because StartCoroutine runs the coroutine up to its first yield
        // immediately.
        lerpInstantly = true;
        setDay();
        lerpInstantly = false;
    }

    public void SetTimeOfDay(float _timeOfDay) {
        // Played again at the end because forceNight moves the animator to its own fixed time; the
        // second Play restores the requested time.
        animator.Play(0, -1, _timeOfDay);
        // Times from 0.415 up to 0.915 snap straight to night through forceNight; all others go
        // through setDay, which blends over time.
        if (_timeOfDay >= 0.415f && _timeOfDay < 0.915f) {
            forceNight();
        }
        else {
            setDay();
            if (_timeOfDay < dayTime - 0.1f) {
                TurnOffLights();
            }
        }
        animator.Play(0, -1, _timeOfDay);
    }

    public void setDay() {
        onSetDay?.Invoke();
        isDay = true;
        // Cancels any blend still heading to the opposite phase; it also stops every other
        // coroutine on this component.
        StopAllCoroutines();
        // Day targets: exposure 1.25, reflection intensity 1, the day colours, and white cloud
        // emission.
        StartCoroutine(lerpExposure(1.25f, 1, true, 1));
        UpdateReflections();
    }

    public void TurnOffLights() {
        foreach (var mat in emissiveMaterials) {
            mat.DisableKeyword("_EMISSION");
        }
        // Destroyed lights compare equal to null and are pruned as they are found; i-- keeps the
        // index on the element that shifted into place.
        for (var i = 0; i < lights.Count; i++) {
            if (lights[i] != null) {
                lights[i].gameObject.SetActive(false);
            }
            else {
                lights.RemoveAt(i);
                i--;
            }
        }
    }

    void UpdateReflections() {
        // The probe re-renders only if one is assigned and its GameObject is active.
        if (reflectionProbe && reflectionProbe.gameObject.activeSelf) {
            reflectionProbe.RenderProbe();
        }
    }

    [Button]
    public void forceNight() {
        animator.Play(0, -1, 0.660f);
        lerpInstantly = true;
        setNight();
        lerpInstantly = false;
    }

    public void setNight() {
        onSetNight?.Invoke();
        isDay = false;
        StopAllCoroutines();
        // Night targets: exposure 0.4, reflection intensity 0.35, the night colours, and black
        // cloud emission.
        StartCoroutine(lerpExposure(0.4f, 0.35f, false, 0));
        LightUp();
        UpdateReflections();
    }

    void LightUp() {
        foreach (var mat in emissiveMaterials) {
            mat.EnableKeyword("_EMISSION");
        }
        // Destroyed lights are skipped here but only removed from the list by TurnOffLights.
        for (var i = 0; i < lights.Count; i++) {
            if (lights[i] != null) {
                lights[i].gameObject.SetActive(true);
            }
        }
        UpdateReflections();
    }

    public OnEndOfDay onEndOfDay;
    public void reachedEndOfDay() {
        // Outside game scenes nothing but the probe refresh happens.
        if (Scenes.isGameScene) {
            Game.current.daysSurvived++;
            // Fireworks grow by 2 per day, or 3 with Stargazing researched, capped at 50; 48 plus
            // 3 becomes 50, not 51.
            int extraFireworks = 2;
            if (Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Stargazing)) {
                extraFireworks += 1;
            }
            Game.current.fireworksAvailable += extraFireworks;
            if (Game.current.fireworksAvailable > 50) {
                Game.current.fireworksAvailable = 50;
            }

            foreach (var building in BuildingManager.instance.buildings) {
                building.hasBeenWorshippedToday = false;
            }

            // After days 49 and 99 a chat message is sent with the day just starting (50 or 100)
            // as its argument.
            if (Game.current.daysSurvived == 49 || Game.current.daysSurvived == 99) {
                Chat.instance.displayMessage(4, Chat.MessageType.Achievement, new string[] { (Game.current.daysSurvived + 1).ToString() });
            }

            onEndOfDay?.Invoke();
        }

        UpdateReflections();
    }

    IEnumerator lerpExposure(float targetExposure, float targetReflectionIntensity, bool isLerpingToDay, float targetCloudEmissionRGB) {
        
        // Start values are captured once, so each property moves linearly from here to its target.
        float currExposure = RenderSettings.skybox.GetFloat("_Exposure");
        float currReflectionIntensity = RenderSettings.reflectionIntensity;
        var currWaterColor = water.GetColor("_Albedo");
        var currCloudColor = clouds.GetColor("_EmissionColor");
        var targetWaterColor = isLerpingToDay ? waterDayColor : waterNightColor;
        var currFogColor = RenderSettings.fogColor;
        var targetFogColor = isLerpingToDay ? dayUnderwaterFogColor : nightUnderwaterFogColor;
        var secondSunTargetColor = isLerpingToDay ? secondSunDayColor : secondSunNightColor; 
        
        float elapsed = 0;
        // The blend scales inversely with cycle speed: 4 / 0.125 gives 32 seconds for a 480-second
        // cycle.
        float lerpDuration = defaultLerpDuration / animSpeed;
        while (elapsed < 1) {
            elapsed += Time.deltaTime / lerpDuration;

            if (lerpInstantly) {
                elapsed = 1;
            }

            RenderSettings.skybox.SetFloat("_Exposure", Mathf.Lerp(currExposure, targetExposure, elapsed));
            RenderSettings.reflectionIntensity = Mathf.Lerp(currReflectionIntensity, targetReflectionIntensity, elapsed);
            water.SetColor("_Albedo", Color.Lerp(currWaterColor, targetWaterColor, elapsed));
            clouds.SetColor("_EmissionColor", Color.Lerp(currCloudColor, new Color(targetCloudEmissionRGB, targetCloudEmissionRGB, targetCloudEmissionRGB), elapsed));
            // Fog and the camera background always share the same colour.
            RenderSettings.fogColor = mainCam.backgroundColor = Color.Lerp(currFogColor, targetFogColor, elapsed);
            
            if (secondSun && !copyColorToSecondSun) {
                // This lerps from the current colour rather than a captured start, so each frame
                // closes part of the remaining gap; it reaches the target exactly when elapsed
                // hits 1.
                secondSun.color = Color.Lerp(secondSun.color, secondSunTargetColor, elapsed);
            }
            
            if (updateEveryFrameDuringDayNightTransition) {
                framesThatHavePassedWithoutUpdatingProbe++;
                // During a blend the probe is re-rendered every sixth frame, and once more after
                // the loop ends.
                if (framesThatHavePassedWithoutUpdatingProbe >= 6) {
                    reflectionProbe.RenderProbe();
                    framesThatHavePassedWithoutUpdatingProbe = 0;
                }
            }
            // One blend step per rendered frame.
            yield return new WaitForEndOfFrame();
        }
        reflectionProbe.RenderProbe();
    }

    [Button]
    void PauseDayDisableWeather() {
        // Stopping both the animator and this component freezes the time of day, and rain and fog
        // are switched off.
        animator.enabled = false;
        enabled = false;
        FindObjectOfType<DayNightManager>().enableRainAndFog = false;
    }

    bool isCurrentlyUsingSecondProbe;
    /// <summary>
    /// Shared across blends, so a count left over from an earlier blend carries into the next one.
    /// </summary>
    int framesThatHavePassedWithoutUpdatingProbe = 0;
    /// <summary>
    /// Read by lerpExposure on its first step; forceDay and forceNight set it only around their
    /// synchronous calls.
    /// </summary>
    bool lerpInstantly;
}
