/*
 * Serializable record of one carrying task between a source and a destination building. Its only
 * method chooses which input slot of the destination receives the item.
 */
using UnityEngine;
using System;

[Serializable]
public class Job
{
	public int itemsCarried;
	public int resourceIndexToPickup;
	public ItemType itemType;
	public Entity c;
	public BuildingScript source;
	public BuildingScript destination;
	public JobStatus status;
	public bool isFuel;
	public float distanceSq;

	/// <summary>
	/// Returns the first slot consuming itemType whose consumeMax is above 0. Failing that, it
	/// returns the first slot of that type, or -1 if none match. For example, slots [Wood max 0,
	/// Wood max 2] give 1.
	/// </summary>
	public int GetInputSlotIndexToInsertInto()
	{
		Job job = this;

		int indexThatDoesNotHaveConsumeMaxOne = -1;
		int indexTypeMatch = -1;
		for (int i = 0; i < job.destination.resourcesConsumed.Length; i++)
		{
			if (job.destination.resourcesConsumed[i] == job.itemType)
			{
				if (indexTypeMatch == -1)
				{
					indexTypeMatch = i;
				}
				if (job.destination.consumeMax[i] > 0)
				{
					indexThatDoesNotHaveConsumeMaxOne = i;
					break;
				}
			}
		}

		if (indexThatDoesNotHaveConsumeMaxOne == -1) indexThatDoesNotHaveConsumeMaxOne = indexTypeMatch;
		return indexThatDoesNotHaveConsumeMaxOne;
	}
}
