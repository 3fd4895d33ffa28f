/*
 * Registers its GameObject with RigidbodyManager and, each time it is enabled, returns itself to
 * the pool after 90 seconds.
 */
using System.Collections;
using UnityEngine;

public class RigidbodyObj : MonoBehaviour
{
	private float duration = 90f;

	private void Start()
	{
		// Start runs only once per component, so an object reused from the pool is not added to
		// the list again.
		if (Singleton<RigidbodyManager>.instance != null)
		{
			Singleton<RigidbodyManager>.instance.rigidbodies.Add(base.gameObject);
		}
	}

	private void OnEnable()
	{
		if (Singleton<RigidbodyManager>.instance != null)
		{
			StartCoroutine(DeactivateAfterDurationCR());
		}
	}

	private IEnumerator DeactivateAfterDurationCR()
	{
		yield return new WaitForSeconds(duration);
		ObjectPool.instance.PoolObject(base.gameObject);
	}
}
