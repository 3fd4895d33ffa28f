/*
 * Opens the clam lid while the boat's character is moving and closes it when it stops, rotating
 * toward each target at 360 degrees per second.
 */
using UnityEngine;

public class SeaClam : MonoBehaviour
{
    public Transform clamTop;
    public PlayerBoat boat;

    /// <summary>
    /// The lid swings through 90 degrees, so at 360 degrees per second it fully opens or closes in
    /// 0.25 seconds.
    /// </summary>
    Quaternion openTargetRot = Quaternion.Euler(-90, 0, 0);
    Quaternion closeTargetRot = Quaternion.identity;
    float rotateSpeedDegreesPerSec = 360;

    private void Update()
    {
        if (boat.thirdPersonCharacter.isMoving)
        {
            clamTop.localRotation = Quaternion.RotateTowards(clamTop.localRotation, openTargetRot, Time.deltaTime * rotateSpeedDegreesPerSec);
        }
        else
        {
            clamTop.localRotation = Quaternion.RotateTowards(clamTop.localRotation, closeTargetRot, Time.deltaTime * rotateSpeedDegreesPerSec);
        }
    }
}
