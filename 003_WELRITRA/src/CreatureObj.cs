/*
 * Swaps a creature model's skin by material index. Reset and the xEditorReassign menu fill the
 * references from the hierarchy and take type from sibling order.
 */
using UnityEngine;

public class CreatureObj : MonoBehaviour
{
	public Creature creature;

	public CreatureType type;

	public SkinnedMeshRenderer skinnedMesh;

	public Animator animator;

	public Material[] materials;

	private void Reset()
	{
		EditorReassign();
	}

	public void SetSkin(int index)
	{
		if (type == CreatureType.Bunny)
		{
			Material[] sharedMaterials = skinnedMesh.sharedMaterials;
			sharedMaterials[1] = materials[index];
			skinnedMesh.sharedMaterials = sharedMaterials;
		}
		else
		{
			skinnedMesh.material = materials[index];
		}
	}

	[ContextMenu("xEditorReassign")]
	private void EditorReassign()
	{
		skinnedMesh = GetComponentInChildren<SkinnedMeshRenderer>();
		animator = GetComponentInChildren<Animator>();
		creature = GetComponentInParent<Creature>();
		if (materials.Length == 0)
		{
			materials = new Material[1] { skinnedMesh.sharedMaterial };
		}
		// The sibling index becomes the enum value, so the third child gets type 2.
		int num = 0;
		foreach (Transform item in base.transform.parent)
		{
			if (item == base.transform)
			{
				type = (CreatureType)num;
				return;
			}
			num++;
		}
	}
}
