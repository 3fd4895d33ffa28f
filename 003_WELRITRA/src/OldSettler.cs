/*
 * Sets this character's head look from GhostHeadMode.Mode. Mode 0 restores the original materials
 * and hides the pumpkin, 1 keeps only the first material, and 2 shows the pumpkin.
 */
using UnityEngine;

public class OldSettler : MonoBehaviour
{
	private int ghostHeadMode;

	public GameObject pumpkin;

	private Material[] defaultMats;

	private SkinnedMeshRenderer skinnedMesh;

	private void Start()
	{
		skinnedMesh = GetComponentInChildren<SkinnedMeshRenderer>();
		// Cached before UpdateGhostHead runs, so that mode 0 can restore them later.
		defaultMats = skinnedMesh.sharedMaterials;
		UpdateGhostHead();
	}

	public void UpdateGhostHead()
	{
		ghostHeadMode = GhostHeadMode.Mode;
		if (ghostHeadMode == 0)
		{
			skinnedMesh.materials = defaultMats;
			pumpkin.SetActive(value: false);
		}
		else if (ghostHeadMode == 1)
		{
			skinnedMesh.materials = new Material[1] { defaultMats[0] };
		}
		else if (ghostHeadMode == 2)
		{
			pumpkin.SetActive(value: true);
		}
	}
}
