/*
 * Each frame this object is farther than maxDist from the world origin, as judged by
 * Toolbox.checkIfNearby, a message is shown.
 */
using UnityEngine;

public class SlowdownAirEngineWhenFar : MonoBehaviour
{
    public float maxDist = 300;

    void Update()
    {
        if (!Toolbox.checkIfNearby(transform.position, Vector3.zero, maxDist))
        {
            MessageScript.instance.DisplayMessageWithKey("Too far from dock!<br>Unstable weather is slowing you down.", "", "", 2);
        }
    }
}
