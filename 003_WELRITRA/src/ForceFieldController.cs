using UnityEngine;

/// <summary>
/// Shield effect made of stacked material layers; the buff effects fade these layers out.
/// </summary>
public class ForceFieldController : MonoBehaviour
{
    public Material[] materialLayers = new Material[0];
}
