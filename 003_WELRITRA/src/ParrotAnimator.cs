/*
 * Mirrors the AI state onto every active Animator each frame, and for parrots and kewi crows
 * switches in a sad look while hunger is below the minimum; different character types drive
 * different animator flags.
 */
using UnityEngine;

public class ParrotAnimator : MonoBehaviour
{
	public Parrot parrot;
	public ParrotAI parrotAI;

	public Animator[] animators;

	public bool isHungry
	{
		get
		{
			return parrot.character.hunger < parrot.minimumHunger;
		}
	}
	/// <summary>
	/// Always false, so the sad look depends only on hunger.
	/// </summary>
	public bool isUnhappy
	{
		get
		{
			return false;
		}
	}

	[Header("Parrot")]
	public SkinnedMeshRenderer[] skinnedMeshes;

	[Header("Kewi")]
	public SkinnedMeshRenderer faceMesh;
	public Material defaultFaceMat;
	public Material sadFaceMat;



	/// <summary>
	/// Fills the references from this object and its children when the component is reset in the
	/// editor; Parrot must already be present.
	/// </summary>
	void Reset()
	{
		parrot = GetComponent<Parrot>();
		skinnedMeshes = GetComponentsInChildren<SkinnedMeshRenderer>();

		animators = GetComponentsInChildren<Animator>();

		parrotAI = parrot.ai;
	}

	void Start()
	{
		// Seagulls and clownfish are set to flying from the first frame.
		if (parrot.characterType == CharacterType.Seagull || parrot.characterType == CharacterType.Clownfish)
		{
			foreach (var animator in animators)
			{
				animator.SetBool("isFlying", true);
			}
		}
	}

	void Update()
	{
		bool isEating = parrotAI.state == ParrotState.Eating;
		// True while resting or perched; isFlying is its negation unless eating.
		bool isMovingOrFlying = parrotAI.state == ParrotState.Idle_Resting || parrotAI.isPerched;

		foreach (var animator in animators)
		{
			if (animator.gameObject.activeSelf)
			{
				// These types use movement and carrying flags instead of eating and flying.
				if (parrot.characterType == CharacterType.Drone || parrot.characterType == CharacterType.Slug || parrot.characterType == CharacterType.Clam)
				{
					//If moving
					animator.SetBool("isMoving", parrotAI.isMoving);
					animator.SetBool("isCarryingItem", parrot.carryItem.isCarryingItem);
				}
				else if (parrot.characterType == CharacterType.Seagull)
				{
					animator.SetBool("isEating", isEating);
					animator.SetBool("isFlying", !isMovingOrFlying && !isEating);
				}
				else
				{
					animator.SetBool("isEating", isEating);
					animator.SetBool("isFlying", !isMovingOrFlying && !isEating); // if ( (isPerched || isResting) || isEating) set flying to false otherwise true

				}

				if (parrot.characterType == CharacterType.KewiCrow)
				{
					animator.SetBool("isSick", isHungry || isUnhappy);

					faceMesh.material = (isHungry || isUnhappy) ? sadFaceMat : defaultFaceMat;

				}


			}

		}



		if (parrot.characterType == CharacterType.Parrot)
		{
			// Blend shape 18 is set fully on while hungry and back to 0 otherwise, every frame.
			if (isHungry || isUnhappy)
			{
				foreach (var skinnedMesh in skinnedMeshes)
				{
					skinnedMesh.SetBlendShapeWeight(18, 100);
				}

				return;
			}

			foreach (var skinnedMesh in skinnedMeshes)
			{
				skinnedMesh.SetBlendShapeWeight(18, 0);
			}
		}

	}


}
