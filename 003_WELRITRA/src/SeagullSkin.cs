/*
 * Applies a rarity skin to a bird and sets its AI speed multiplier from the same index.
 */
using UnityEngine;

public class SeagullSkin : MonoBehaviour
{
    public Parrot parrot;
    public SkinnedMeshRenderer[] bodyMeshes;
    public Material[] skinMaterials;
    public int currentSkin{ get; private set; }


    private void Reset()
    {
        parrot = GetComponentInParent<Parrot>();
        bodyMeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
    }

    public void SetSkin(int materialIndex)
    {
        // The index is recorded even when it is out of range and no material is applied.
        currentSkin = materialIndex;
        if (materialIndex < skinMaterials.Length)
        {
            foreach (var meshRenderer in bodyMeshes)
            {
                meshRenderer.material = skinMaterials[materialIndex];           
            }
        }
        else
        {
            Debug.LogError("IndexOutOfBounds error: materials[" + materialIndex + "] exceeds materials.length:" + skinMaterials.Length);
        }

        // The multiplier is 1 for index 0, 1.3 for 1 and 2 for 2. Any other value, negatives
        // included, gives 2.5.
        if (materialIndex == 0)
        {
            parrot.ai.raritySpeedMult = 1f;
        }
        else if (materialIndex == 1)
        {
            parrot.ai.raritySpeedMult = 1.3f;
        }
        else if (materialIndex == 2)
        {
            parrot.ai.raritySpeedMult = 2f;
        }
        else
        {
            parrot.ai.raritySpeedMult = 2.5f;
        }
    }
}
