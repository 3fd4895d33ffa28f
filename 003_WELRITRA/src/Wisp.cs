using UnityEngine;

public class Wisp : MonoBehaviour
{
    public Material[] materials;
    public SkinnedMeshRenderer skinnedMeshRenderer;

    // Start is called before the first frame update
    void Start()
    {
        // Random material per instance; an empty array would throw.
        skinnedMeshRenderer.material = materials[Random.Range(0, materials.Length)];
    }

}
