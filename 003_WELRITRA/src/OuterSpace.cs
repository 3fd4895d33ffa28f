using NaughtyAttributes;
using UnityEngine;

// Handle teleport to space, what files are enabled there, etc.
public class OuterSpace : MonoBehaviour
{
    public static OuterSpace instance;
    /// <summary>
    /// Any y at or above 90 counts as space.
    /// </summary>
    public const int SPACE_Y_THRESHOLD = 90;

    Material defaultSkybox;
    public Material spaceSkybox;
    // Holds the environment files for the other planet that should be enabled when teleported to space
    public GameObject spaceObjects;

    /// <summary>
    /// This is evaluated on each read, so the effects update after a teleport follows the position
    /// at that moment.
    /// </summary>
    public bool isInSpace => PlayerManager.LocalPlayerInstance.transform.position.y >= SPACE_Y_THRESHOLD;
    Vector3 defaultSpacePlatformPosition = new Vector3(0, 100, 0); // by design, it's always supposed to be here
    // Start position when the player joins for the first time on land
    Vector3 lastKnownPlayerPosOnLand = Vector3.zero;
    Vector3 lastKnownPlayerPosInSpace = new Vector3(0, 100, 0);

    void Awake()
    {
        instance = this;
        // The scene's own skybox is captured here so it can be restored when leaving space.
        defaultSkybox = RenderSettings.skybox;
    }

    void Start()
    {
        UpdateOuterSpaceEffects();
    }

    void Update()
    {
        // If the player falls off the platform, send it back
        if (Main.instance.gameData.hasOuterSpace && PlayerManager.LocalPlayerInstance.transform.position.y >= (SPACE_Y_THRESHOLD - 40) && PlayerManager.LocalPlayerInstance.transform.position.y < (SPACE_Y_THRESHOLD + 9))
        {
            Toolbox.instance.player.Teleport(lastKnownPlayerPosInSpace);
        }
    }

    [Button]
    public void TeleportBetweenLandAndSpace()
    {
        if (!isInSpace)
        {
            // The position is saved before teleporting so the next switch returns to this exact
            // spot.
            lastKnownPlayerPosOnLand = PlayerManager.LocalPlayerInstance.transform.position;
            Toolbox.instance.player.Teleport(lastKnownPlayerPosInSpace);
        }
        else
        {
            lastKnownPlayerPosInSpace = PlayerManager.LocalPlayerInstance.transform.position;
            Toolbox.instance.player.Teleport(lastKnownPlayerPosOnLand);
        }
        UpdateOuterSpaceEffects();
    }

    void UpdateOuterSpaceEffects()
    {
        RenderSettings.skybox = isInSpace ? spaceSkybox : defaultSkybox;

        // Enable space objects only when in space
        spaceObjects.SetActive(isInSpace);

        // Disable effects on other planets
        AtmosController.instance.UpdateAtmosIsEnabled();
        Toolbox.instance.underwater.UpdateUnderwaterEffects(); //if in space, it will consider you are above water
        BuildingManager.instance.buildingButtons.UpdateButtonsVisibility();
    }
}
