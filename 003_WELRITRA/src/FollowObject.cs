using UnityEngine;

/// <summary>
/// Keeps this object at the target's position plus an offset, with Y optionally held fixed.
/// </summary>
public class FollowObject : MonoBehaviour
{
    public Transform target; // The object to follow
    public Vector3 offset; // Position offset
    public bool followY = true;
    public bool useStartOffset = true;
    public bool unparent;

    void Awake()
    {
        // Runs in Awake, so target must already be assigned or this throws.
        if (useStartOffset) {
            //take distance from the object we are assigning to.
            offset = transform.position - target.position;
        }

        if (unparent) {
            //move outside of parent. We need this otherwise this object will get messed up when we spawn a group target gameobj (added automatically because this object is attached as a tool in enemygroupmanager)
            transform.SetParent(transform.parent.parent);
        }
    }

    void Update()
    {
        // With followY off, Y stays at whatever it held last.
        if (followY) {
            transform.position = target.position + offset;
        }
        else {
            Vector3 newPos = target.position + offset;
            newPos.y = transform.position.y;

            transform.position = newPos;
        }
    }
}
