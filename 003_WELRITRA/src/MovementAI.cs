/*
 * Abstract base for character movement. It holds the interaction range, the building currently
 * being walked to, and the NavMeshAgent that subclasses assign. Subclasses must implement SetIdle
 * and override MoveToBuilding and Move; the base versions report success without moving.
 * HandlePooping spawns a pooled object at the character's position at most once per cooldown while
 * isPooping is set.
 */
using UnityEngine;
using UnityEngine.AI;
using Photon.Pun;
using NaughtyAttributes;

// Reason why this class exists is because AgentAI component is only included in scenes, not the main menu/press enter scenes,
// so animator variable does not get assigned, breaking them.

public abstract class MovementAI : MonoBehaviourPun
{
	/// <summary>
	/// This is the distance where someone can do something in a building (e.g. chop trees, harvest veggies)
	/// </summary>
	public float interactionRange = 0.6f;

	/// <summary>
	/// Where person is going to when this script is active (e.g. jobs, following).
	/// </summary>
	[ReadOnly]
	public BuildingScript currentDestination;

	/// <summary>
	/// Set by individual scripts extended from Wanderer
	/// </summary>
	[HideInInspector]
	public NavMeshAgent agent;

	public bool isPooping = false;
	private float timeLastPooped = 0;
	private float poopCooldown = 5;

    /// <summary>
    /// Stop person from moving to a building
    /// </summary>
    public abstract void SetIdle();

	/// <summary>
	/// Callers such as DoJobs.assignJob take true to mean the building is reachable.
	/// </summary>
	public virtual bool MoveToBuilding(BuildingScript bs)
	{
		return true;
	}

	public virtual bool Move(Vector3 target)
	{
		return true;
	}

	public void HandlePooping()
	{
		// With a 5 s cooldown, pooping at t=10 blocks the next one until t=15. Since
		// timeLastPooped starts at 0, the first spawn can happen once Time.time reaches 5.
		if (isPooping && Time.time - timeLastPooped >= poopCooldown)
		{
			timeLastPooped = Time.time;
			Poop();
		}
	}

	private void Poop()
	{
		ObjectPool.createObject("Poop", null, transform.position);
	}
}
