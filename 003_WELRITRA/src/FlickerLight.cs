using UnityEngine;

public class FlickerLight : MonoBehaviour
{
    [Tooltip ("Range of 0.5 means can be -0.5 ~ +0.5 brighter than the base intensity. Aka amplitude")]
    public float range = 0.5f; // The maximum range of random generation for the light's intensity.
    private float m_Rnd; // this object's private, unique perlin noise seed.
    [Tooltip("Speed of the perlin noise. Higher values = more erratic")]
    public float frequency = 1f; // Frequency of the perlin noise - higher value means faster and rougher noise.
    float baseIntensity;
    Light light;

    void Start()
    {
        // A random offset per light keeps lights placed together from flickering in step.
        m_Rnd = Random.value * 100.0f;
        light = GetComponent<Light>();
        baseIntensity = light.intensity;
    }

    void Update()
    {
        // PerlinNoise returns roughly 0 to 1, so intensity swings between base - range and base +
        // range; for example a base of 2 with a range of 0.5 gives 1.5 to 2.5.
        light.intensity = baseIntensity - range + Mathf.PerlinNoise(m_Rnd + Time.time * frequency, m_Rnd + 1 + Time.time * frequency) * range * 2;
    }
}
