/*
 * Spins the object continuously in the chosen Space; each rotate value is in degrees per second,
 * so 90 on Y gives a quarter turn each second.
 */
using UnityEngine;

public class RotateScriptHVDK : MonoBehaviour
{
    public Space space = Space.Self;
    public float rotateX;
    public float rotateY;
    public float rotateZ;

    void Update()
    {
        transform.Rotate(new Vector3(rotateX * Time.deltaTime, rotateY * Time.deltaTime, rotateZ*Time.deltaTime),space);
    }
}
