/*
 * Sets up the wizard island when it loads. It registers itself as the static instance and with
 * Toolbox, points two Cinemachine cameras at the statue and the lower portal, and can spawn its
 * visual environment as a child. A button moves the player onto the island beside the upper
 * portal.
 */
using UnityEngine;
using Cinemachine;
using NaughtyAttributes;

public class WizardIsland : MonoBehaviour
{
    public static WizardIsland instance;
    public Transform magicPortalBtm, magicPortalTop, statueToLookAt;
    public WizardIslandCinematic wizardIslandCinematic;
    [Header("Visual Entity")]
    public bool instantiateEnvironment = true;
    public GameObject visualEnvironmentPrefab;

    void Awake()
    {
        instance = this;
        if (Toolbox.instance != null)
        {
            Toolbox.instance.wizardIsland = this;
            var cam = Toolbox.instance.GetCamera(CameraType.Marty_Level_1);
            var cvc = cam.GetComponent<CinemachineVirtualCamera>();
            cvc.LookAt = statueToLookAt;

            var cam2 = Toolbox.instance.GetCamera(CameraType.Marty_Marty_TestingLevels);
            var cvc2 = cam2.GetComponent<CinemachineVirtualCamera>();
            cvc2.LookAt = magicPortalBtm;
        }

        if (instantiateEnvironment)
        {
            // The copy is parented here and its local transform is reset, so it lines up exactly
            // with the island's own position, rotation and scale.
            var visualEnv = Instantiate(visualEnvironmentPrefab, transform);
            visualEnv.transform.localPosition = Vector3.zero;
            visualEnv.transform.localRotation = Quaternion.identity;
            visualEnv.transform.localScale = Vector3.one;
        }
    }

    [Button]
    public void TeleportToWizardIsland()
    {
        Toolbox.instance.dockManager.GetDockByIndex(12).AlightAndStandOnDock();
        // The player lands 0.7 units in front of the upper portal, after getting off dock 12.
        Toolbox.instance.player.Teleport(magicPortalTop.position + magicPortalTop.forward * .7f);
    }
}
