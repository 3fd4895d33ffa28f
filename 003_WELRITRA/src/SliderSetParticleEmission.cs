/*
 * Scales a particle system's emission rate by a slider value and lowers the AtmosPad cloud
 * variation as the value rises.
 */
using Mewlist.MassiveClouds;
using UnityEngine;
using UnityEngine.UI;

public class SliderSetParticleEmission : MonoBehaviour
{
    public Slider slider;
    public ParticleSystem ps;
    public float defaultEmissionAtStart;
    public float cloudiness;
    public AtmosPad atmosPad;

    private void Reset()
    {
        slider = GetComponent<Slider>();
    }

    void Start()
    {
        slider.onValueChanged.AddListener(UpdatePS);
        // The base rate is captured once, so each slider change scales the inspector value rather
        // than the previous result.
        defaultEmissionAtStart = ps.emission.rateOverTimeMultiplier;
        UpdatePS(slider.value);
    }

    void UpdatePS(float value)
    {
        ParticleSystem.EmissionModule emission = ps.emission;
        emission.rateOverTimeMultiplier = defaultEmissionAtStart * value;

        if (atmosPad)
        {
            const float maxCloudiness = 0.86f;

            // Value 1 gives 0.86 - 0.3 = 0.56; value 2 gives 0.26, which the next line raises to
            // 0.5.
            float cloudyVariation = maxCloudiness - value * 0.3f;

            if (cloudyVariation < 0.5f) cloudyVariation = 0.5f;

            atmosPad.SetVariation(cloudyVariation);
        }
    }
}
