/*
 * Keeps the rain emitter over the player: each frame it copies the player's x and z but holds the
 * height captured in Start.
 */
using UnityEngine;

public class RainParticleSystem : MonoBehaviour
{
	private float y;

	private void Start()
	{
		y = base.transform.position.y;
	}

	private void Update()
	{
		base.transform.position = new Vector3(Toolbox.instance.player.transform.position.x, y, Toolbox.instance.player.transform.position.z);
	}
}
