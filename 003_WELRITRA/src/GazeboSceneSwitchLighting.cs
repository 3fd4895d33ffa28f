/*
 * Drives a showcase scene's lighting through an AtmosPad and offers inspector buttons that toggle
 * scene pieces. Each frame, Update first decides whether the pad may control sunA. When not
 * animating, it maps timeOfDay to a fixed hour. When animating, it advances currentHour, wraps it
 * at midnight and turns the text glow on at night and off by day. Start saves sunA's colour,
 * rotation and intensity so that preset -1 can restore them. The buttons for trees, fireworks,
 * texts, night lights and terrain layers work independently of the clock.
 */
using NaughtyAttributes;
using Mewlist.MassiveClouds;
using UnityEngine;

public class GazeboSceneSwitchLighting : MonoBehaviour
{
    [Header("Scene References")]
    public GameObject[] terrains;
    public GameObject[] nightLights;
    public PolygonText[] polygonTexts;
    public Light sunA, sunB;
    public Light pointLightText;
    public GameObject fireworks;
    public GameObject natureTrees, syntyTrees;
    public AtmosPad atmosPad;
    public MassiveCloudsCameraEffect massiveCloudsCamEffect;

    [HorizontalLine(2f, EColor.Red)]
    [Header("Auto day night cycle:")]
    [Range(0.1f, 24)]
    [Tooltip("currentHour increases by this amount each second. There are 24 hours so use a value of '1' to make a 24 second video of a full day from 0000hrs - 2359hrs")]
    public float animationSpeed = 2;
    public bool autoAnimateOnStart;
    public bool hideNewYearText;
    [Tooltip("Tick this to make day faster")]
    public bool customDaySpeed;

    [ShowIf("customDaySpeed")]
    [Tooltip("A value of 4 means 9am to 9pm pass 4x faster.")]
    public float daySpeedMultiplier = 4;

    [ReadOnly]
    public float currentHour;
    /// <summary>
    /// Flipped by Animate. While true, timeOfDay is forced to -1 and the presets below are skipped.
    /// </summary>
    bool animate;

    [HorizontalLine(2f, EColor.Green)]
    [Header("Control these in play mode:")]
    [Range(-1, 7)]
    public int timeOfDay = -1;

    /// <summary>
    /// Starts true, so the first ToggleNightLights press sets every night light inactive.
    /// </summary>
    bool isNight = true;
    bool allowSunToAffectTerrain;
    bool isTextEmissive;
    Quaternion defaultSunRotation;
    float defaultSunIntensity;
    Color defaultSunColor;

    void Start()
    {
        // Saved before anything changes sunA, so ResetSunToDefault returns the sun to the scene's
        // authored state.
        defaultSunColor = sunA.color;
        defaultSunRotation = sunA.transform.rotation;
        defaultSunIntensity = sunA.intensity;

        if (autoAnimateOnStart)
        {
            // Animate also sets the clock to 4, so auto-animation starts at 04:00.
            Animate();
        }

        if (hideNewYearText)
        {
            // ToggleTexts flips each text, so this hides texts that start active and shows any
            // that start inactive.
            ToggleTexts();
        }
    }

    void ResetSunToDefault()
    {
        sunA.color = defaultSunColor;
        sunA.transform.rotation = defaultSunRotation;
        sunA.intensity = defaultSunIntensity;
    }

    [Button]
    void Animate()
    {
        // Every press restarts the clock at 04:00, including the press that turns animation off.
        currentHour = 4;
        animate = !animate;
    }
    void MakeAtmosControlSun()
    {
        atmosPad.sun = sunA;
    }
    void Update()
    {
        // The pad gets sunA only for a preset of 0 or above or while animating. At -1 it gets no
        // sun, and sunA is reset to its saved values instead.
        if (timeOfDay >= 0 || animate)
        {
            MakeAtmosControlSun();
        }
        else
        {
            atmosPad.sun = null;
        }

        if (!animate)
        {
            switch (timeOfDay)
            {
                // Preset -1 shows 13:00 with sunA restored; the others only set an hour. The
                // presets are not in clock order: 4 gives 21:00 and 5 gives 08:30.
                case -1:
                    atmosPad.SetHour(13);
                    ResetSunToDefault();
                    break;
                case 0: atmosPad.SetHour(5); break;
                case 1: atmosPad.SetHour(6.05f); break;
                case 2: atmosPad.SetHour(6.5f); break;
                case 3: atmosPad.SetHour(7f); break;
                case 4: atmosPad.SetHour(21f); break;
                case 5: atmosPad.SetHour(8.5f); break;
                case 6: atmosPad.SetHour(13); break;
                case 7: atmosPad.SetHour(18); break;
            }
        }

        if (animate)
        {
            timeOfDay = -1;
            
            // With customDaySpeed, the hours from 9 to 21 pass daySpeedMultiplier times faster. At
            // speed 2 and multiplier 4, one second advances 8 hours there, against 2 hours
            // elsewhere.
            if (currentHour >= 9 && currentHour <= 21 && customDaySpeed)
            {
                currentHour += Time.deltaTime * animationSpeed * daySpeedMultiplier;
            }
            else
            {
                currentHour += Time.deltaTime * animationSpeed;
            }

            // Wraps to 0 rather than subtracting 24, so any overshoot past midnight is dropped.
            if (currentHour > 24)
            {
                currentHour = 0;
            }
            atmosPad.SetHour(currentHour);

            //Toggle emissive:
            if (currentHour >= 5.9f && currentHour <= 22)
            {
                // From 05:54 to 22:00 the glow is switched off if it is on; outside that range it
                // is switched on if off. ToggleEmissiveText therefore runs only at the two
                // crossings.
                if (isTextEmissive)
                {
                    ToggleEmissiveText();
                }
            }
            else //Night
            {
                if (!isTextEmissive)
                {
                    ToggleEmissiveText();
                }
            }
        }
    }

    void OnDestroy()
    {
        // Leaves AtmosPad at 13:00 when this object is destroyed, matching preset -1.
        atmosPad.SetHour(13); //Set back to default
    }

    //Toggles the emissive colours on/off for the text
    [Button]
    void ToggleEmissiveText()
    {
        // Flips the flag and applies it to every text as colour index 1 or 0 and to the text point
        // light, so the same method also works as a manual button.
        isTextEmissive = !isTextEmissive;

        foreach (PolygonText text in polygonTexts)
        {
            text.SetColor(isTextEmissive ? 1 : 0);
        }

        pointLightText.gameObject.SetActive(isTextEmissive);
    }

    //Changes the trees from nature trees to syntys
    [Button]
    void ChangeTrees()
    {
        natureTrees.SetActive(!natureTrees.activeSelf);
        syntyTrees.SetActive(!syntyTrees.activeSelf);
    }

    //Toggles lighting on terrains
    [Button]
    void ToggleLightOnTerrain()
    {
        // The flag is flipped first, then each terrain tree is walked. Every object and descendant
        // goes to the Default layer when the flag is on and to Ignore Raycast when it is off.
        allowSunToAffectTerrain = !allowSunToAffectTerrain;

        foreach (GameObject terrain in terrains)
        {
            SetObjectLayerRecursively(terrain);
        }
    }

    void SetObjectLayerRecursively(GameObject g)
    {
        g.layer = allowSunToAffectTerrain ? LayerMask.NameToLayer("Default") : LayerMask.NameToLayer("Ignore Raycast");

        // Recursion reaches every descendant; the layer name is looked up again on each call.
        foreach (Transform child in g.transform)
        {
            SetObjectLayerRecursively(child.gameObject);
        }
    }

    //Displays fireworks
    [Button]
    void ToggleFireworks()
    {
        fireworks.SetActive(!fireworks.activeSelf);
    }

    //Displays the fire and new years text
    [Button]
    void ToggleTexts()
    {
        foreach (PolygonText text in polygonTexts)
        {
            // Each text is flipped on its own, so texts that start in different states stay out of
            // step.
            text.gameObject.SetActive(!text.gameObject.activeSelf);
        }
    }

    //Toggles night time lights on/off
    [Button]
    void ToggleNightLights()
    {
        isNight = !isNight;

        foreach(GameObject g in nightLights)
        {
            g.SetActive(isNight);
        }

    }

    [ContextMenu("AssignPolygonTexts")]
    void AssignPolygonTexts()
    {
        // Replaces the array with every PolygonText object that FindObjectsOfType finds in the
        // open scenes.
        polygonTexts = FindObjectsOfType<PolygonText>();
    }
}
