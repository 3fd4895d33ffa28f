using UnityEngine;

/// <summary>
/// Popup that shows the mission logs found so far; opened and closed by its container.
/// </summary>
public class MissionLogPopup : UIPanel
{
}
