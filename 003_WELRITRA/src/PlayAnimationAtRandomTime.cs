using UnityEngine;

/// <summary>
/// Starts the animator at a random point of its loop and at a random speed, so copies of the same
/// animation do not move in step.
/// </summary>
public class PlayAnimationAtRandomTime : MonoBehaviour
{
	public float minSpeed = 0.8f;
	public float maxSpeed = 1.2f;
	/// <summary>
	/// Range of the starting point in the loop, 0 to 1.
	/// </summary>
	public float minTime = 0f;
	public float maxTime = 1f;

	void Start()
	{
		Animator animator = GetComponent<Animator>();
		if (animator == null) return;
		animator.speed = Random.Range(minSpeed, maxSpeed);
		animator.Play(0, -1, Random.Range(minTime, maxTime));
	}
}
