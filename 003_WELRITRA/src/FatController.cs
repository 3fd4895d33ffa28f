/*
 * Each frame scales three spine bones from fat, bulge and height; Reset finds the bones by name
 * under the first child.
 */
using UnityEngine;

public class FatController : MonoBehaviour
{
	public Transform spine0;

	public Transform spine1;

	public Transform spine2;

	[Range(0.05f, 3f)]
	public float fat = 1f;

	[Range(0.05f, 3f)]
	public float bulge = 1f;

	[Range(0.05f, 3f)]
	public float height = 1f;

	private void Reset()
	{
		spine0 = base.transform.GetChild(0).Find("Bip001 Spine");
		spine1 = spine0.Find("Bip001 Spine1");
		spine2 = spine1.Find("Bip001 Spine2");
	}

	private void Update()
	{
		spine0.transform.localScale = new Vector3(height, fat * bulge, fat);
		spine1.transform.localScale = new Vector3(height, fat * bulge, fat);
		// Spine2 gets the inverse square, so the combined scale returns to 1 below it: fat 2 gives
		// a z scale of 2·2·¼ = 1.
		float num = 1f / height / height;
		float num2 = 1f / bulge / bulge;
		float num3 = 1f / fat / fat;
		spine2.transform.localScale = new Vector3(num, num3 * num2, num3);
	}
}
