/*
 * Makes a character fall and vanish once it has stood over nothing for a short time. Every frame
 * it casts a ray 10 units straight down from this object. Each miss adds to a timer, and any hit
 * resets it. When the timer reaches the threshold, fall hands the person to physics by making its
 * Rigidbody non-kinematic and turning off its NavMeshAgent and every child collider. It then
 * destroys the person five seconds later. The fallen flag makes this happen only once.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Handles falling on non-lowered-land. This is so mobs won't climb some magical
/// NavMesh that is reserved for penguins, so they can't go up the Igloo. For lowered-land,
/// this component doesn't do anything.
/// </summary>
public class FallIfNotColliding : MonoBehaviour
{
    /// <summary>
    /// Seconds without ground below before falling, so gaps shorter than 0.2 s in a row never
    /// trigger it.
    /// </summary>
    private float threshold = 0.2f;

    /// <summary>
    /// Object to fall if character
    /// </summary>
    public Transform person;
    float durationOffTheGround = 0;

    /// <summary>
    /// Set to true to prevent falling over and over
    /// </summary>
    public bool fallen;

    void Start()
    {
        if (person == null)
        {
            // With nothing assigned, the parent transform is the one that falls.
            person = transform.parent;
        }
    }

    void Update()
    {
        RaycastHit hit;

        if (Physics.Raycast(transform.position, -Vector3.up, out hit, 10))
        {
            durationOffTheGround = 0;
        }
        else
        {
            durationOffTheGround += Time.deltaTime;
        }

        if (durationOffTheGround >= threshold)
        {
            fall();
        }
    }

    /// <summary>
    /// Spinny then disappear
    /// </summary>
    public void fall()
    {
        if (fallen)
        {
            return;
        }

        fallen = true;

        print(name + " fall");

        // With colliders off and kinematic cleared, the body drops through whatever is beneath it.
        person.GetComponent<Rigidbody>().isKinematic = false;
        person.GetComponent<NavMeshAgent>().enabled = false;
        foreach (Collider c in person.GetComponentsInChildren<Collider>())
        {
            c.enabled = false;
        }

        // Destruction is delayed by name-based Invoke, so the fall stays visible for five seconds.
        Invoke("die", 5f);
    }

    private void die()
    {
        Destroy(person.gameObject);
    }
}
