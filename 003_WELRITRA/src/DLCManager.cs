using UnityEngine;

/// <summary>
/// Keeps the wizard DLC ownership answer. It starts as not owned; only a store's confirmed
/// ownership (SetDlcOwnedOnEpic) changes it.
/// </summary>
public class DLCManager : MonoBehaviour
{
    public static DLCManager instance;

    [Tooltip("Shown once the DLC is confirmed as owned.")]
    public Wizard wizard;

    private static bool isDlcOwnedOnEpic;

    public static bool isDlcOwned => isDlcOwnedOnEpic;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Called when Epic reports that the user owns the DLC.
    /// </summary>
    public static void SetDlcOwnedOnEpic()
    {
        isDlcOwnedOnEpic = true;
    }
}
