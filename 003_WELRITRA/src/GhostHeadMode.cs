/*
 * Cycles a static mode number shared by every instance and tells each listed settler to refresh
 * its ghost head; editor buttons fill the list from the scene and step the mode.
 */
using System;
using UnityEngine;
using NaughtyAttributes;

public class GhostHeadMode : MonoBehaviour
{
    public OldSettler[] oldSettlers;
    [Range(2, 3)]
    public int maxMode = 2;

    public static int Mode;

    private void OnDestroy()
    {
        // Resetting here stops the static mode from carrying over after this object is destroyed.
        Mode = 0;
    }

    [Button]
    private void PopulateOldSettlersArray()
    {
        oldSettlers = FindObjectsOfType<OldSettler>();
    }

    [Button]
    private void ToggleGhostHeadMode()
    {
        GhostHeadMode.Mode++;
        // The mode wraps below maxMode, so with 2 it alternates 0, 1, 0 and with 3 it runs 0, 1,
        // 2, 0.
        if (GhostHeadMode.Mode >= maxMode)
        {
            GhostHeadMode.Mode = 0;
        }

        foreach (var oldSetter in oldSettlers)
        {
            oldSetter.UpdateGhostHead();
        }
    }
}
