using UnityEngine;



public class Cannonball : MonoBehaviour
{
    public int damage = 5;
    public float speed = 1;
    public bool isPlayer;
    public float stunDuration;
    /// <summary>
    /// The idle adventure's cannon: the ball flies from start to target in the given time, then
    /// goes back to the pool.
    /// </summary>
    public void Launch(Vector3 start, Vector3 target, float duration)
    {
        StopAllCoroutines();
        StartCoroutine(FlyCR(start, target, duration));
    }

    System.Collections.IEnumerator FlyCR(Vector3 start, Vector3 target, float duration)
    {
        speed = 0;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(start, target, t / duration);
            yield return null;
        }
        transform.position = target;
        ObjectPool.instance.PoolObject(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Moves along world X only, by distance per second; negative speed goes left.
        transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
    }
}
