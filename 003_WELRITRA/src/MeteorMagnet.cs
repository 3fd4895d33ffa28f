/*
 * Animates a non-ghost meteor magnet. The turret tilts to -45 degrees on X while the state is
 * Working and returns to 0 otherwise. On each upgrade, the mesh renderers get the material for the
 * current level.
 */
using UnityEngine;

public class MeteorMagnet : MonoBehaviour
{
	public BuildingScript bs;
	public Transform turretPiece;
	public RotateScript rotateScript;

	public MeshRenderer[] meshRenderers;
	public Material[] materials;

	private void Reset()
	{
		bs = GetComponentInParent<BuildingScript>();
		rotateScript = GetComponentInChildren<RotateScript>();
		turretPiece = transform.GetChild(0);
	}
	private void Start()
	{
		if (!bs.isGhost)
		{
			bs.onStateChanged += UpdateStateChanged;

			bs.onUpgraded += UpdateMaterial;

			// Turned off at start. It stays off until other code enables it again.
			rotateScript.enabled = false;
			UpdateMaterial();
		}
	}
	void UpdateStateChanged()
	{
		Vector3 localEulerAngles = turretPiece.localEulerAngles;
		// Only the X angle changes; Y and Z keep their current values.
		localEulerAngles.x = bs.state == BuildingScript.BuildingState.Working ? -45 : 0;
		turretPiece.localEulerAngles = localEulerAngles;
	}

	void UpdateMaterial()
	{
		foreach(MeshRenderer meshRenderer in meshRenderers)
		{
			// Clamped to the last material. With 3 materials, level 5 uses index 2.
			meshRenderer.material = materials[Mathf.Min(bs.level, materials.Length - 1)];
		}
	}
}
