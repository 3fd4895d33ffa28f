using UnityEngine;



public class Cannonball : MonoBehaviour
{
    public int damage = 5;
    public float speed = 1;
    public bool isPlayer;
    public float stunDuration;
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
