/*
 * Rotates this object to face a target in LateUpdate. Depending on settings, it snaps, slerps, or
 * spins about its own up axis. Awake can make the main camera the target. When alwaysUpdate is
 * off, Start copies the target's rotation once and disables the component. SetTargetToLookAt and
 * faceCamera enable it again. The angleThreshold check can also disable it once the facing is
 * close enough.
 */
using UnityEngine;
using NaughtyAttributes;

public class FaceTowards : MonoBehaviour
{
    public Transform targetToLookAt;
    public bool alwaysUpdate;

    public bool xAxis = true, yAxis = true, zAxis = true;
    [Tooltip("If true, it will set this obj's rotation to that of its target. Usually true for world UI objs that face the camera in all axis")]
    public bool copyTargetRotation;

    public bool faceTowardsCamera = true;

    public bool useDegreesForYAxisInstead;

    [Tooltip("Range between 0.1 to 0.5 for best results")]
    public float rotateSpeed = 100;
    public float degreesPerSec;

    [Tooltip("If this character has turned until he is left with X degrees away from target, stop rotating. Default is 0 degrees, means always face directly at the target. 30 means he can stay within 30 degrees (roughly looking at target). At 5 degrees or lesser, he will lock to targetRot to prevent infinite walking")]
    public float angleThreshold;

    public Vector3 rotationOffset = Vector3.zero;

    [Header("Optional but must assign if UI is clickable")]
    public Canvas worldCanvas;

    Transform mainCam;

    [ReadOnly]
    public bool isFacingTarget;

    /// <summary>
    /// When worldCanvas is set, it is also given Camera.main as its event camera. mainCam is read
    /// back from it, which is the same camera transform.
    /// </summary>
    void Awake() {
        if (faceTowardsCamera) {
            mainCam = targetToLookAt = Camera.main.transform;
        }
        if (worldCanvas != null) {
            worldCanvas.worldCamera = Camera.main;
            mainCam = worldCanvas.worldCamera.transform;
        }
    }

    /// <summary>
    /// When disabled here, the object gets the target's rotation copied, not a look-at rotation.
    /// </summary>
    void Start()
    {
        if (!alwaysUpdate) {
            this.enabled = false;
            if (targetToLookAt != null) {
                transform.rotation = targetToLookAt.rotation;
            }
        }
    }

    public void assignGameCameraAsTarget() {
        targetToLookAt = mainCam;
    }

    void LateUpdate()
    {
        if (targetToLookAt == null) return;

        isFacingTarget = false;
        
        // A rotateSpeed of 100 or more means snapping every frame. In that path the threshold
        // check never runs, so the component stays enabled.
        if (rotateSpeed >= 100 && !useDegreesForYAxisInstead) {
            //snap to target rot
            transform.rotation = getTargetRotation();
        }
        else {
            if (useDegreesForYAxisInstead) {
                //update rot
                transform.RotateAround(transform.position, transform.up, Time.deltaTime * degreesPerSec);
            }
            else {
                //update rot
                transform.rotation = Quaternion.Slerp(transform.rotation, getTargetRotation(), Time.deltaTime * rotateSpeed);
            }
            
            // A threshold below 1 skips this check entirely. With 30, the object stops within 30°
            // without snapping. With 5 or less, it stops and snaps exactly onto the target
            // rotation.
            if (angleThreshold >= 1 && getAngleFromCamera() <= angleThreshold) {
                //disable if im facing 30 deg away from heading target, he is effectively facing the cam
                this.enabled = false;
                isFacingTarget = true;

                if (angleThreshold <= 5) {
                    //snap to target rot
                    transform.rotation = getTargetRotation();
                }
            }
        }
    }

   

    public void SetTargetToLookAt(Transform target) {
        targetToLookAt = target;
        isFacingTarget = false;
        this.enabled = true;
    }

    /// <summary>
    /// The axis flags only change anything when exactly one is true. That axis of the target
    /// position is flattened to this object's own value. For example, yAxis alone puts the target
    /// at the same height, giving a yaw-only look.
    /// </summary>
    Quaternion getTargetRotation() {
        if (copyTargetRotation) {
            return targetToLookAt.transform.rotation;
        }


        Vector3 targetPos = targetToLookAt.transform.position;

        if (xAxis && !yAxis && !zAxis) {
            targetPos.x = transform.position.x;
        }

        if (yAxis && !xAxis && !zAxis) {
            targetPos.y = transform.position.y;
        }

        if (zAxis && !xAxis && !yAxis) {
            targetPos.z = transform.position.z;
        }

        targetPos -= transform.position;
        if (targetPos != Vector3.zero) {
            Quaternion targetRot = Quaternion.LookRotation(targetPos, Vector3.up);
            // rotationOffset is added in Euler degrees after the look rotation is built.
            targetRot.eulerAngles += rotationOffset;
            return targetRot;
        }
        else {
            // Returning the current rotation when the target sits at the same point avoids calling
            // LookRotation on a zero vector.
            return this.transform.rotation;
        }
    }

    /// <summary>
    /// Uses the same axis flattening as getTargetRotation, but ignores copyTargetRotation and
    /// rotationOffset.
    /// </summary>
    float getAngleFromCamera() {
        Vector3 targetPos = targetToLookAt.transform.position;

        if (xAxis && !yAxis && !zAxis) {
            targetPos.x = transform.position.x;
        }

        if (yAxis && !xAxis && !zAxis) {
            targetPos.y = transform.position.y;
        }

        if (zAxis && !xAxis && !yAxis) {
            targetPos.z = transform.position.z;
        }

        var targetToCamera = targetPos - transform.position;
        var angle = Vector3.Angle(transform.forward, targetToCamera);

        return angle;
    }

    /// <summary>
    /// Re-enables turning only when the object is further off than angleThreshold.
    /// </summary>
    public void faceCamera() {
        var angle = angleThreshold;

        //if target is facing this camera in all axis, dont turn at all (if player enters battle when hes details window is open)
        if (getAngleFromCamera() > angle) {
            this.enabled = true;
        }
    }
}
