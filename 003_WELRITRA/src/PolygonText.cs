using UnityEngine;

/// <summary>
/// 3D text whose look is switched between a set of materials (for example plain and emissive).
/// </summary>
public class PolygonText : MonoBehaviour
{
    public Material[] materials;

    public void SetColor(int index)
    {
        GetComponent<MeshRenderer>().sharedMaterial = materials[index];
    }
}
