/*
 * Bobs the object vertically around its starting local height. It samples heightCurve over a phase
 * that loops from 0 to 1.
 */
using UnityEngine;

public class BobUpAndDown : MonoBehaviour
{
    public float speed = 0.5f;      //speed
    public float heightMultiplier = 0.05f;   //height amount
    public AnimationCurve heightCurve = new AnimationCurve(
        new Keyframe(0f, -1f),
        new Keyframe(0.5f, 1f),
        new Keyframe(1f, -1f)
    );

    float elapsed = 0f;
    float startY;

    void Start()
    {
        startY = transform.localPosition.y;
    }

    void Update()
    {
        // With speed 0.5 a cycle takes 2 s. At phase 0.5 the default curve gives 1, placing the
        // object 0.05 above startY.
        elapsed += Time.deltaTime * speed;
        // Wrapping to 0 drops any overshoot past 1 instead of carrying it over.
        if (elapsed >= 1f)
            elapsed = 0f;

        float newY = heightCurve.Evaluate(elapsed) * heightMultiplier;
        transform.localPosition = new Vector3(transform.localPosition.x, newY + startY, transform.localPosition.z);
    }
}
