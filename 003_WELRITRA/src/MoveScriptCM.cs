using UnityEngine;

/// <summary>
/// The mover put on cinematic (Cinemachine) cameras: the same movement as MoveScript, switched on
/// and off by the cutscene that owns it.
/// </summary>
public class MoveScriptCM : MoveScript
{
}
