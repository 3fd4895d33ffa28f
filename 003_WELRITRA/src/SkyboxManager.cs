/*
 * Picks a skybox from the distance travelled, cycling through skyboxMats in fixed-length bands,
 * and on each change swaps the skybox material, light colour, reflection probe, water colour, leaf
 * effect and background music together. The active skybox is also spun every frame through its
 * _Rotation property, which is reset when a material is swapped out or the component is destroyed.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class SkyboxManager : Singleton<SkyboxManager>
{
    public Material[] skyboxMats;
    public Color[] dirLightColors;
    public Light dirLight;
    public int currentSkybox;
    public ReflectionProbe reflectionProbe;

    [RangeAttribute(-1, 8)]
    public int skyboxOverride = -1; //-1 = no override

    [Header("Water")]
    public MeshRenderer waterMesh;
    public Material waterMaterial;
    public Color dayWaterColor;
    public Color nightWaterColor;

    [Header("Leaves")]
    public GameObject[] leavesFX;

    private float rotation;
    public float rotationSpeed = 1.0f;

    public delegate void OnSkyboxChanged();
    public OnSkyboxChanged onSkyboxChanged;

    public float distInterval
    {
        get
        {
            return Game.isFast ? 50 : 100;
        }
    }

    private void Start()
    {
        UpdateSkybox();
        UpdateLeaves();
        UpdateBGM();
        dayWaterColor = waterMesh.sharedMaterial.color;
    }

    private void Update()
    {
        // Example with a band of 100 and four materials: 100 m gives 0, 100.2 m gives 1, 450 m
        // gives 4 % 4 = 0; subtracting 0.1 keeps a distance of exactly 100 in the earlier band.
        int skyboxIndex = Mathf.FloorToInt(Mathf.Max(Game.current.distance - 0.1f, 0) / distInterval) % skyboxMats.Length;
        if (skyboxOverride != -1)
        {
            skyboxIndex = skyboxOverride;
        }

        if (skyboxIndex != currentSkybox)
        {
            currentSkybox = skyboxIndex;
            onSkyboxChanged?.Invoke();
            UpdateSkybox();
            UpdateLeaves();
            UpdateBGM();
        }

        RotateCurrentSkybox();
    }

    private void UpdateLeaves()
    {
        for (int i = 0; i < leavesFX.Length; i++)
        {
            // Leaf effects cycle by modulo, so exactly one is active when there is at least one.
            leavesFX[i].SetActive(currentSkybox % leavesFX.Length == i);
        }
    }

    public void UpdateBGM()
    {
        // The music track index follows the skybox index; the track is restarted only when it
        // differs.
        if (MusicPlayer.instance.getCurrentBGMindex() != currentSkybox)
        {
            MusicPlayer.instance.PlayMusic(currentSkybox, true);
        }
    }

    private void UpdateSkybox()
    {
        if (skyboxMats != null && skyboxMats.Length > 0)
        {
            // Zeroes the outgoing material's rotation first, since changes to a shared material
            // persist.
            RenderSettings.skybox.SetFloat("_Rotation", 0.0f);
            RenderSettings.skybox = skyboxMats[currentSkybox];
            rotation = 0.0f;
            // dirLightColors needs an entry for each skybox index.
            dirLight.color = dirLightColors[currentSkybox];
            reflectionProbe.RenderProbe();

            // Indices 1 and 3 get the night water colour.
            bool night = (currentSkybox == 1 || currentSkybox == 3);
            waterMesh.sharedMaterial.color = night ? nightWaterColor : dayWaterColor;
        }
    }

    private void RotateCurrentSkybox()
    {
        // Rotation grows without wrapping, by rotationSpeed per second.
        rotation += rotationSpeed * Time.deltaTime;
        if (RenderSettings.skybox != null)
        {
            RenderSettings.skybox.SetFloat("_Rotation", rotation);
        }
    }

    private void ResetAllSkyboxRotations()
    {
        foreach (var skyboxMat in skyboxMats)
        {
            if (skyboxMat != null)
            {
                skyboxMat.SetFloat("_Rotation", 0.0f);
            }
        }
    }

    private void OnDestroy()
    {
        if (RenderSettings.skybox != null)
        {
            RenderSettings.skybox.SetFloat("_Rotation", 0.0f);
        }

        waterMaterial.color = dayWaterColor;
    }
}
