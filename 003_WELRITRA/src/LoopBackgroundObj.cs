/*
 * Scrolls child objects along Z in proportion to changes in Game.current.distance to make
 * parallax. A tracked visual distance chases the real one at the turtle's move speed plus a term
 * that closes the remaining gap over dashSmoothingTime, so sudden jumps glide instead of snapping.
 * Children that pass below loopThreshold wrap to resetZPosition. Awake records default positions
 * for ResetToDefaultPositions.
 */
using UnityEngine;
using NaughtyAttributes;

public class LoopBackgroundObj : MonoBehaviour
{
    [Header("Movement Settings")]
    [Tooltip("How much Z to scroll per 1m of player distance (parallax factor).")]
    public float speed = 3f;

    [Tooltip("Z threshold at which a tile wraps to the front (per-distMultiplier).")]
    public float loopThreshold = -50f;

    [Tooltip("Z position to reset to when wrapping (per-distMultiplier).")]
    public float resetZPosition = 50f;

    [Header("Dash Smoothing")]
    [Tooltip("Time (seconds) over which we visually catch up after an instant distance jump (dash).")]
    public float dashSmoothingTime = 0.2f;

    [ReadOnly] public float speedMultiplier = 1f;

    [Header("ReadOnly")]
    [ReadOnly] public bool canMove;

    private Vector3 defaultParentPosition;
    private Vector3[] childrenDefaultPositions;
    private float visualDistance;
    private bool initialized;
    void Awake()
    {
        defaultParentPosition = transform.position;
        int childCount = transform.childCount;
        childrenDefaultPositions = new Vector3[childCount];
        for (int i = 0; i < childCount; i++)
        {
            // The reset restores children by index, so it relies on the child count and order
            // staying as recorded here.
            childrenDefaultPositions[i] = transform.GetChild(i).localPosition;
        }
    }
    public void ResetToDefaultPositions()
    {
        transform.position = defaultParentPosition;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition = childrenDefaultPositions[i];
        }
        // Syncing to the current distance stops the reset from being followed by a catch-up
        // scroll.
        visualDistance = Game.current != null ? Game.current.distance : 0f;
        initialized = true;
    }

    void Update()
    {
        if (Game.current == null) return;

        // The first frame with a game syncs the visual distance, so the distance already travelled
        // is not scrolled all at once.
        if (!initialized)
        {
            visualDistance = Game.current.distance;
            initialized = true;
        }

        // While stopped, the visual distance is not updated. The gap builds up and is caught up,
        // smoothed, when movement resumes.
        if (!canMove) return;

        float targetDistance = Game.current.distance;
        float dDist = targetDistance - visualDistance;

        if (Mathf.Approximately(dDist, 0f)) return;

        float baseCatchupSpeed = Mathf.Max(0f, Turtle.instance != null ? Turtle.instance.moveSpeed : 0f);
        // For example, a gap of 10 with smoothing 0.2 gives 50/s. Add moveSpeed 5 at deltaTime
        // 0.02 and maxStep is (5+50)*0.02 = 1.1. A smoothing of 0.0001 or less gives infinity,
        // which jumps straight to the target.
        float instantCatchupSpeed =
            dashSmoothingTime > 0.0001f ? Mathf.Abs(dDist) / dashSmoothingTime : Mathf.Infinity;

        float maxStep = (baseCatchupSpeed + instantCatchupSpeed) * Time.deltaTime;
        float newVisualDistance = Mathf.MoveTowards(visualDistance, targetDistance, maxStep);

        float advanced = newVisualDistance - visualDistance;
        visualDistance = newVisualDistance;

        if (Mathf.Approximately(advanced, 0f)) return;

        // The minus sign moves children toward -Z as distance grows. A falling distance moves them
        // toward +Z, but only the lower threshold is checked.
        float dz = -speed * advanced * speedMultiplier;

        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = transform.GetChild(i);
            float localMult = 1;
            // This is an exact name comparison, asterisk included. Only a child with that name
            // scrolls, wraps and resets at 8 times the values.
            if (child.name == "SM_Terrain_Mountain_01*")
            {
                localMult = 8;
            }

            child.position += new Vector3(0f, 0f, dz * localMult);

            // Wrapping sets z to the reset position and drops the overshoot. For example, z -50.3
            // past threshold -50 becomes 50.
            if (child.position.z < loopThreshold * localMult)
            {
                Vector3 newPos = child.position;
                newPos.z = resetZPosition * localMult;
                child.position = newPos;
            }
        }
    }
}
