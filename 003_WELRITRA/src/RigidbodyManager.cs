/*
 * Caps the number of live rigidbody objects. Each frame, if the list filled by RigidbodyObj is
 * over the maximum, the oldest entry is returned to the pool and removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class RigidbodyManager : Singleton<RigidbodyManager>
{
	public int maximumRigidbodyObjCount = 300;

	public List<GameObject> rigidbodies;

	private void Update()
	{
		// Only one object is pooled per frame, so a large excess drains over several frames.
		if (rigidbodies.Count > maximumRigidbodyObjCount)
		{
			ObjectPool.instance.PoolObject(rigidbodies[0]);
			rigidbodies.RemoveAt(0);
		}
	}
}
