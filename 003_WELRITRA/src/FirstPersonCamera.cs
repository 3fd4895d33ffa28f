/*
 * Scales the Cinemachine POV camera's horizontal and vertical maximum speeds by the saved camera
 * sensitivity. It applies this again whenever the settings sensitivity slider changes.
 */
using Cinemachine;
using UnityEngine;

public class FirstPersonCamera : MonoBehaviour
{
    CinemachinePOV cinemachinePov;

    float defaultSpeedHorizontal;
    float defaultSpeedVertical;

    void Start()
    {
        cinemachinePov = GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachinePOV>();

        // The original speeds are kept so that each update scales from them and does not compound;
        // for example, a base of 300 with sensitivity 1.5 gives 450 every time.
        defaultSpeedHorizontal = cinemachinePov.m_HorizontalAxis.m_MaxSpeed;
        defaultSpeedVertical = cinemachinePov.m_VerticalAxis.m_MaxSpeed;

        // The listener reads the sensitivity from SaveLoad.settings, not from the slider's value.
        CanvasGlobal.instance.settingsPanel.cameraSensitivitySlider.onValueChanged.AddListener((a) => { UpdateCameraSpeed(); });
        UpdateCameraSpeed();
    }

    void UpdateCameraSpeed()
    {
        cinemachinePov.m_HorizontalAxis.m_MaxSpeed = defaultSpeedHorizontal * SaveLoad.settings.CameraSensitivity;
        cinemachinePov.m_VerticalAxis.m_MaxSpeed = defaultSpeedVertical * SaveLoad.settings.CameraSensitivity;
    }
}
