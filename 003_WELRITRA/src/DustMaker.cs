/*
 * Sets the mesh for the current recipe's first output. The output's index in the building's
 * product data picks the mesh at the same index, on Start and on each recipe change.
 */
using UnityEngine;

public class DustMaker : MonoBehaviour {
    public Mesh[] meshes;
    public MeshFilter mesh;
    public BuildingScript bs;

    private void Start () {
        bs.onRecipeChanged += SetMaterial;
        SetMaterial();
    }

    private void SetMaterial () {
        if (bs.hasRecipe) {
            for (int i = 0; i < bs.data.productDatas.Length; i++) {
                if (bs.data.productDatas[i].itemType == bs.recipe.outputs[0]) {
                    mesh.mesh = meshes[i];
                    break;
                }
            }
        }
    }
}
