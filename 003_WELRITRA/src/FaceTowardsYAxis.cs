using UnityEngine;
using NaughtyAttributes;

/// <summary>
/// Turns on the Y axis toward a transform or a fixed point, reaching it in about duration seconds.
/// </summary>
public class FaceTowardsYAxis : MonoBehaviour
{
    Transform targetToLookAt;
    Vector3 targetPosToLookAt;
    [ReadOnly] public bool usePositionInsteadOfTransform;

    [Tooltip("Duration to rotate towards target. 1 means take 1 second, regardless of how many degrees u have to rotate")]
    public float duration = 1f;  // Duration to rotate towards target

    [Tooltip("At value of 1, it means that if u are only 1 degree away, you are considered to have faced the target. Recommend at least value of 1 to prevent jittering.")]
    public float angleThreshold = 1f; // Angle threshold to stop rotating (Recommend value of 1 degree or above)

    [Tooltip("If true, rotate at a fixed speed. If false, will rotate fast at the start and ease in toward the end")]
    public bool fixedRotationSpeed;

    [Tooltip("Set to true to not run every frame for optimization purposes")]
    public bool disableAfterFacingTarget = true;
    public bool allowUpdate = true;

    Quaternion startRotation;  // The rotation of the character when rotation starts

    /// <summary>
    /// Also true once the angle check forces elapsed to 1.
    /// </summary>
    public bool isFacingTarget => elapsed >= 1f;

    float elapsed;

    void Start()
    {
        
    }

    void Update()
    {
        // If no target assigned, exit
        if ((targetToLookAt == null && !usePositionInsteadOfTransform) || !allowUpdate) return;

        // elapsed goes from 0 to 1 over duration seconds and is not clamped; Slerp clamps its
        // factor.
        elapsed += Time.deltaTime / duration;

        Quaternion targetRot = GetTargetRotation();

        //if target is near, dont turn at all
        if (GetAngleDifference(transform.rotation, targetRot) <= angleThreshold) {
            // Forcing elapsed to 1 makes the slerp below land exactly on the target.
            elapsed = 1;

            if (disableAfterFacingTarget) {
                //stop once target is reached
                this.enabled = false;
            }
        }

        // Rotate the character smoothly towards the target
        transform.rotation = Quaternion.Slerp(fixedRotationSpeed? startRotation : transform.rotation, targetRot, elapsed);
    }

    float GetAngleDifference(Quaternion rot1, Quaternion rot2) {
        return Quaternion.Angle(rot1, rot2);
    }

    /// <summary>
    /// Both setters reset the timer and start rotation so each new target gets a full duration.
    /// </summary>
    public void SetTargetToLookAt(Transform target) {
        targetToLookAt = target;
        startRotation = transform.rotation;  // Save the starting rotation
        elapsed = 0; //restart rotation
        this.enabled = true;
        usePositionInsteadOfTransform = false;
    }

    public void SetTargetPositionToLookAt(Vector3 targetPos) {
        targetPosToLookAt = targetPos;
        startRotation = transform.rotation;  // Save the starting rotation
        elapsed = 0; //restart rotation
        this.enabled = true;
        usePositionInsteadOfTransform = true;
    }

    Quaternion GetTargetRotation() {
        Vector3 targetPos = targetPosToLookAt;
        if (!usePositionInsteadOfTransform) {
            targetPos = targetToLookAt.position;
        }


        // Keep the target's position on the Y-axis (height) the same as the character's position
        targetPos.y = transform.position.y;

        // Calculate the direction and rotation
        Vector3 direction = (targetPos - transform.position);
        if (direction != Vector3.zero) {
            // Create a rotation that faces the target
            Quaternion targetRot = Quaternion.LookRotation(direction, Vector3.up);
            return targetRot;
        }
        else {
            return transform.rotation;
        }
    }

}
