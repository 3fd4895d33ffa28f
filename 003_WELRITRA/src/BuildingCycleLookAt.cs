/*
 * Eases a camera target toward a chosen building and turns a building virtual camera on or off.
 * MoveToward starts the orbit at the main camera's current yaw, activates the camera and sets the
 * target that Update approaches.
 */
using UnityEngine;
using Cinemachine;


public class BuildingCycleLookAt : MonoBehaviour
{
    public static BuildingCycleLookAt instance;
    public CinemachineVirtualCamera vcamBuilding;

    public float moveSpeed = 10;

    public Vector3 target;


    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // The factor deltaTime times moveSpeed, for example 0.016 × 10, closes about 16% of the
        // remaining gap per frame, so the motion slows near the target.
        transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * moveSpeed);
    }

    public void MoveToward(BuildingScript bs)
    {
        CinemachineOrbitalTransposer top = vcamBuilding.GetCinemachineComponent<CinemachineOrbitalTransposer>();

        if (top)
        {
            top.m_Heading.m_Bias = Camera.main.transform.eulerAngles.y;
        }

        vcamBuilding.gameObject.SetActive(true);

        target = bs.CenterPosition;
    }

    public bool isLookingAtBuilding => vcamBuilding.gameObject.activeSelf;

    public void HideBuildingVcam()
    {
        vcamBuilding.gameObject.SetActive(false);
    }
}
