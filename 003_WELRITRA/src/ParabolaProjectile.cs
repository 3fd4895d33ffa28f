using UnityEngine;

/// <summary>
/// Flies from where it was made to the target along an arc, then removes itself on landing.
/// </summary>
public class ParabolaProjectile : MonoBehaviour
{
    public Transform target;
    public float speed = 10f;
    public float speedMult = 1f;
    public float arcHeight = 10f;

    Vector3 startPosition;
    float progress;

    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }
        float distance = Mathf.Max(0.01f, Vector3.Distance(startPosition, target.position));
        progress = Mathf.Min(1f, progress + speed * speedMult * Time.deltaTime / distance);

        Vector3 position = Vector3.Lerp(startPosition, target.position, progress);
        position.y += arcHeight * 4f * progress * (1f - progress);
        transform.position = position;

        if (progress >= 1f)
        {
            Destroy(gameObject);
        }
    }
}
