/*
 * Plays a one-shot nudge when Move is called: the target travels distance along its forward axis
 * over half the duration, then returns over the other half. startPos is captured once in Start, so
 * each move ends at that position rather than wherever the object currently is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveBackAndForth : MonoBehaviour
{
    public Transform obj;
    public float distance = 1f;
    public float duration = 0.2f;

    private Vector3 startPos;
    private float elapsedTime;
    private bool isMoving;

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, which defaults the
    /// target to this object's transform.
    /// </summary>
    private void Reset()
    {
        obj = this.transform;
    }

    void Start()
    {
        startPos = obj.position;
    }

    public void Move()
    {
        // A call while a move is running starts a second coroutine, and both write the position
        // every frame.
        StartCoroutine(MoveRoutine());
    }

    private IEnumerator MoveRoutine()
    {
        isMoving = true;

        float halfDuration = duration / 2f;
        elapsedTime = 0f;

        // Move forward
        Vector3 targetPos = startPos + obj.forward * distance;
        while (elapsedTime < halfDuration)
        {
            // t runs from 0 up to just under 1. For example, duration 0.2 gives two legs of 0.1 s
            // each.
            float t = elapsedTime / halfDuration;
            obj.position = Vector3.Lerp(startPos, targetPos, t);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        obj.position = targetPos; // Ensure exact final position

        // Move back
        elapsedTime = 0f;
        while (elapsedTime < halfDuration)
        {
            float t = elapsedTime / halfDuration;
            obj.position = Vector3.Lerp(targetPos, startPos, t);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        obj.position = startPos; // Ensure exact start position
        isMoving = false;
    }
}
