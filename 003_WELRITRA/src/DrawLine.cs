/*
 * Singleton helper that places two-point line renderers between world positions. The red variant
 * splits one segment into a green part up to the local player's collection range and a red part
 * beyond it.
 */
using UnityEngine;
using System;

public class DrawLine : MonoBehaviour
{
    public static DrawLine instance;
    public LineRenderer greenLine;
    public LineRenderer redLine;
    public LineRenderer blueLine;

    private void Awake()
    {
        instance = this;
    }

    public void hideAllLines()
    {
        greenLine.enabled = redLine.enabled = false;
    }
    public void drawGreenLine(Vector3 startPos, Vector3 endPos)
    {
        greenLine.enabled = true;
        greenLine.SetPosition(0, startPos);
        greenLine.SetPosition(1, endPos);
    }
    public void drawRedLine(Vector3 startPos, Vector3 endPos)
    {
        // The split point lies collectionDistance minus 0.22 units along the line. With
        // collectionDistance 3, a 10-unit line turns red after 2.78 units.
        Vector3 midPoint = LerpByDistance(startPos, endPos, PlayerManager.LocalPlayerInstance.playerScript.collectionDistance - 0.22f);
        drawGreenLine(startPos, midPoint);
        redLine.enabled = true;
        redLine.SetPosition(0, midPoint);
        redLine.SetPosition(1, endPos);
    }

    public void DrawBlueLine(Vector3 startPos, Vector3 endPos)
    {
        blueLine.enabled = true;
        blueLine.SetPosition(0, startPos);
        blueLine.SetPosition(1, endPos);
    }

    /// <summary>
    /// Returns the point distance units from A toward B without clamping, so a distance longer than
    /// the segment lands past B. If A equals B, Unity normalizes to zero and A is returned.
    /// </summary>
    public Vector3 LerpByDistance(Vector3 A, Vector3 B, float distance)
    {
        return (distance * Vector3.Normalize(B - A)) + A;
    }
}
