/*
 * Animates a melt shader on a model. Start gathers the material instances of the listed renderers
 * and schedules StartMelt after startDelay. Update then gives every gathered material the object's
 * base position and a melt rate each frame.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

public class MeltShip : MonoBehaviour
{
	private enum State
	{
		None,
		Melt,
		Appear
	}

	public Transform meltObject;

	public MeshRenderer[] meltMeshes;

	public SkinnedMeshRenderer[] meltSkinnedMeshes;

	public float startDelay = 1f;

	public float meltDuration = 4f;

	private float meltTime;

	private State state;

	public float yPos;

	private List<Material> meltMaterials = new List<Material>();

	private void Reset()
	{
		meltObject = base.transform;
		meltMeshes = GetComponentsInChildren<MeshRenderer>();
	}

	private void Start()
	{
		foreach (MeshRenderer obj in meltMeshes)
		{
			// Reading .materials gives this renderer its own material instances, so the shader
			// values set below change only this model.
			Material[] materials = obj.materials;
			foreach (Material item in materials)
			{
				meltMaterials.Add(item);
			}
		}
		foreach (SkinnedMeshRenderer obj2 in meltSkinnedMeshes)
		{
			Material[] materials2 = obj2.materials;
			foreach (Material item2 in materials2)
			{
				meltMaterials.Add(item2);
			}
		}
		Invoke("StartMelt", startDelay);
	}

	private void Update()
	{
		meltTime += Time.deltaTime;
		float num = 0f;
		switch (state)
		{
		case State.Melt:
			// The melt rate climbs from 0 to 1 over meltDuration and then holds at 1; with
			// meltDuration 4, two seconds in gives 0.5. In None the rate stays 0.
			num = Mathf.Min(meltTime / meltDuration, 1f);
			break;
		case State.Appear:
			num = 1f - Mathf.Min(meltTime / meltDuration, 1f);
			break;
		}
		Vector4 vector = default(Vector4);
		vector.x = meltObject.position.x;
		// The height comes from yPos and not from the transform, so the base height is set in the
		// inspector.
		vector.y = yPos;
		vector.z = meltObject.position.z;
		foreach (Material meltMaterial in meltMaterials)
		{
			meltMaterial.SetVector("_ObjectBasePos", vector);
			meltMaterial.SetFloat("_MeltRate", num);
		}
	}

	[Button(null, EButtonEnableMode.Always)]
	public void StartMelt()
	{
		meltTime = 0f;
		state = State.Melt;
	}
}
