using UnityEngine;

/// <summary>
/// Sits beside the guidebook's video player; the guidebook keeps a reference to it.
/// </summary>
public class VideoURLSetter : MonoBehaviour
{
}
