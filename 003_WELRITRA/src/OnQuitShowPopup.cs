using UnityEngine;

/// <summary>
/// Remembers whether the full-version popup has already been shown in this run of the game.
/// </summary>
public class OnQuitShowPopup : MonoBehaviour
{
    public static bool hasShownInThisPlaythrough;
}
