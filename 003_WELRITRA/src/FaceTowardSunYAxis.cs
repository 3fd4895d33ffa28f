/*
 * Every 0.1 s at most, while the local player is in the air during the day, tilts this object to
 * face a point 1000 units opposite the sun's forward direction, raised to a height of at least
 * 500.
 */
using UnityEngine;

public class FaceTowardSunYAxis : MonoBehaviour
{
	private float elapsed;

	private void Update()
	{
		elapsed += Time.deltaTime;
		if (!(elapsed < 0.1f) && !(PlayerManager.LocalPlayerInstance == null) && PlayerManager.LocalPlayerInstance.playerScript.character.isInAir && Sun.instance.isDay)
		{
			Vector3 pos = Sun.instance.transform.forward * -1000f;
			if (pos.y < 500f)
			{
				pos.y = 500f;
			}
			base.transform.LookAt(pos);
			// The extra 90° about X is added on top of the look rotation.
			base.transform.rotation = Quaternion.LookRotation(pos - base.transform.position) * Quaternion.Euler(90f, 0f, 0f);
			elapsed = 0f;
		}
	}
}
