/*
 * Plays a randomly chosen dance state on the Animator and returns to Grounded when stopped,
 * tracking whether a dance is on.
 */
using UnityEngine;

public class Dancer : MonoBehaviour
{
	private string[] animationNames = new string[6] { "male_act_dance_01", "female_act_dance_01", "Dancing", "Salsa Dancing0", "Silly Dancing0", "Silly Dancing1" };

	private Animator animator;

	private bool isDancing;

	private void Awake()
	{
		animator = GetComponent<Animator>();
	}

	public void PlayDanceAnimation(bool alwaysPlayAnim = true)
	{
		if (!isDancing || alwaysPlayAnim)
		{
			string stateName = animationNames[Random.Range(0, animationNames.Length)];
			animator.Play(stateName, -1, 0f);
			isDancing = true;
		}
	}

	public void StopDanceAnimation()
	{
		if (isDancing)
		{
			isDancing = false;
			animator.Play("Grounded");
		}
	}
}
