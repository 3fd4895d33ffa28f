/*
 * Sways the object's local rotation around its starting angles. Each axis samples its own curve
 * over a phase that loops from 0 to 1, scaled by maxAngle. A trigger or a call to Shake speeds the
 * phase up for shakeDuration seconds.
 */
using UnityEngine;

public class IdleRotateAnimationScript : MonoBehaviour
{
    [Header("Idle Rotate Properties")]
    [Tooltip("Animation duration, it will auto loop")]
    public bool idleRotate = true;
    public bool randomInitialRotation = true;    
    public float minDuration = 4;
    public float maxDuration = 4;
    public float maxAngle = 4; // maximum angle to rotate in any direction   
    public AnimationCurve rotateX = new AnimationCurve(
        new Keyframe(0f, -1f),
        new Keyframe(0.5f, 1f),
        new Keyframe(1f, -1f)
    );
    // range between 0 to 1 only
    public AnimationCurve rotateY;
    public AnimationCurve rotateZ;

    
    float duration;

    [Header("Tick to shake plant only when player is near, requires TriggerCollider")]
    public bool hasTrigger;

    public float shakeDuration = 0.4f;
    public float shakePower = 5;
    bool isShaking;



    Vector3 initialRotationAngle; // Initial rotation of the object

    float elapsed;

    void Start()
    {
        initialRotationAngle = transform.localEulerAngles; // Store the starting rotation of the object

        // The duration is picked once, so each instance keeps its own cycle length. With the
        // default min and max of 4, every cycle takes 4 s.
        duration = Random.Range(minDuration, maxDuration); //convert speedRange to duration

        if (randomInitialRotation) {
            // A random starting phase keeps many copies out of step with each other.
            elapsed = Random.Range(0f, 1f); // get a random quantity for elapsed between 0 and 1 for the rotate
        }
    }

    void Update()
    {
        if (isShaking) {
            // While shaking, the phase advances shakePower cycles per second. With the defaults (5
            // and 0.4 s), that is two full cycles.
            elapsed += Time.deltaTime * shakePower;
        }
        else if (idleRotate) {
            elapsed += Time.deltaTime / duration;
        }

        if (elapsed >= 1f) {
            elapsed = 0f;
        }

        // A curve with no keys evaluates to 0, so that axis stays at its start angle.
        var v = new Vector3(rotateX.Evaluate(elapsed), rotateY.Evaluate(elapsed), rotateZ.Evaluate(elapsed)) * maxAngle;
        transform.localEulerAngles = initialRotationAngle + v;
    }

    void OnTriggerEnter(Collider other)
    {
        if (hasTrigger) {
            Shake();
        }
    }

    System.Collections.IEnumerator disableShaking() {

        yield return new WaitForSeconds(shakeDuration);

        isShaking = false;
    }

    /// <summary>
    /// Overlapping calls each start a coroutine, and the first one to finish ends the shake.
    /// </summary>
    public void Shake() {
        isShaking = true;

        StartCoroutine(disableShaking());
    }
}
