using UnityEngine;

/// <summary>
/// The spinning script of the buildings and boats: the same spin as RotateScriptHVDK, which can be
/// allowed or stopped by its owner.
/// </summary>
public class RotateScript : RotateScriptHVDK
{
    public void SetAllowRotation(bool allowRotation)
    {
        enabled = allowRotation;
    }
}
