/*
 * Makes a follower trail the flying dove by replaying its recorded positions and rotations a fixed
 * number of entries back. When the dove isn't flying, or too little history exists, the follower
 * flies to the giant nest and attaches to its rotator.
 */
using UnityEngine;

public class TrailBehind : MonoBehaviour
{
    int index;
    public int arrayIndexInterval = 10;
    public float moveSpeed = 1;

    void Start()
    {
        index = Toolbox.getIndex(name);
        // The offset grows with the index. With an interval of 10, index 0 follows 10 entries back
        // and index 1 follows 20.
        arrayIndexOfPositionToFollow = arrayIndexInterval * (index + 1);
    }
    int arrayIndexOfPositionToFollow ;
    void Update ()
    {
        // The Count check keeps Count minus the offset at zero or above.
        if (Singleton<FlyingDove>.instance.lastKnownPositions.Count >= arrayIndexOfPositionToFollow && Singleton<FlyingDove>.instance.isFlying)
        {
            // Detaches from the nest pivot when following resumes.
            if (this.transform.parent != null && this.transform.parent == Toolbox.instance.storyObjects.giantBirdNest.centerRotatingPivot)
            {
                this.transform.SetParent(null);
            }
            transform.position = Singleton<FlyingDove>.instance.lastKnownPositions[Singleton<FlyingDove>.instance.lastKnownPositions.Count - arrayIndexOfPositionToFollow];
            transform.rotation = Singleton<FlyingDove>.instance.lastKnownRotations[Singleton<FlyingDove>.instance.lastKnownRotations.Count - arrayIndexOfPositionToFollow];
        }
        else
        {
            // Only unparented followers head to the nest, so once attached to the rotator they
            // stay put.
            if (this.transform.parent == null)
            {
                transform.position = Vector3.MoveTowards(transform.position, Toolbox.instance.storyObjects.giantBirdNest.nestPosition, moveSpeed * Time.deltaTime);
                if (Toolbox.checkIfNearby(transform.position, Toolbox.instance.storyObjects.giantBirdNest.nestPosition, Toolbox.instance.storyObjects.giantBirdNest.radius))
                {
                    Toolbox.instance.storyObjects.giantBirdNest.ParentBirdToRotator(transform);
                }
            }
        }
    }
}
