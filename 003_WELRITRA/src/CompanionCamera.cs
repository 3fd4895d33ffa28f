/*
 * Points a Cinemachine virtual camera at a chosen companion by making it follow and look at that
 * companion's transform, then activates it. DeactivateCamera turns it off and clears the target.
 * Whether the camera object is active is what isFocusedOnCompanion reports.
 */
using Cinemachine;
using UnityEngine;

public class CompanionCamera : MonoBehaviour
{
    public CinemachineVirtualCamera vcam;
    [NaughtyAttributes.ReadOnly] public Companion currentCompanion;
    public bool isFocusedOnCompanion => vcam.gameObject.activeSelf;


    private void Start()
    {

    }

    public void LookAt(CompanionType companionType)
    {
        currentCompanion = Toolbox.instance.companionManager.GetCompanion(companionType);
        
        // A missing or hidden companion only logs a warning and leaves the camera as it was.
        if (currentCompanion == null || currentCompanion.gameObject.activeSelf == false)
        {
            Debug.LogWarning(companionType + " is inactive in scene. Ran out of GridButtons to display it, or it wasn't SetActive / unlocked yet?");
            return;
        }
        var lookAt = currentCompanion.transform;
        vcam.Follow = lookAt;
        vcam.LookAt = lookAt;
        
        vcam.gameObject.SetActive(true);
    }

    public void DeactivateCamera()
    {
        vcam.gameObject.SetActive(false);
        currentCompanion = null;
    }
}
