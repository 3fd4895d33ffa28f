/*
 * Shows an incubator's stock as child objects that are switched on or off. Start subscribes
 * UpdateMeshes to resource-change and upgrade events. Ghosts instead hide every resource and
 * consumable object. UpdateMeshes turns the first slot's consumable, resource and maximum counts
 * into how many objects in each array are visible. Two editor buttons fill the resources array
 * from the building's children and shuffle its order.
 */
using NaughtyAttributes;
using System.Linq;
using UnityEngine;

public class Incubator : MonoBehaviour
{
    public BuildingScript bs;

    public GameObject[] consumables, resources, resourcesMax;
	public GameObject maxConsumable;

	private void Reset()
	{
        bs = GetComponent<BuildingScript>();
	}

    [Button] void AssignResources()
	{
        var childObjects = bs.buildingObj.GetComponentsInChildren<Transform>().ToList().ConvertAll(t => t.gameObject);
        // Drops the first entry, which is buildingObj's own transform, so that only child objects
        // remain.
        childObjects.RemoveAt(0);
        resources = childObjects.ToArray();
	}

    [Button]
    void ShuffleResources()
    {
        // Fisher–Yates shuffle. Random.Range excludes its upper bound, so j lies in [i, Length-1],
        // and the last element needs no pass. Shuffling changes which objects appear first as
        // stock grows.
        for (int i = 0; i < resources.Length - 1; i++)
        {
            int j = Random.Range(i, resources.Length);
            var temp = resources[j];
            resources[j] = resources[i];
            resources[i] = temp;
        }
    }

    void Start()
    {
        // Event subscriptions below happen for ghosts too. Only the initial display differs.
        enabled = !bs.isGhost;

        bs.onResourcesAmountChanged += UpdateMeshes;
        bs.onUpgraded += UpdateMeshes;

        if (!bs.isGhost)
		{
            UpdateMeshes();
        }  else
		{
			for (int i = 0; i < resources.Length; i++)
				resources[i].SetActive(false);
			for (int i = 0; i < consumables.Length; i++)
				consumables[i].SetActive(false);
		}
	}

    void UpdateMeshes()
    {
		for (int i = 0; i < consumables.Length; i++)
		{
            // A count of 3 shows indices 0, 1 and 2. An empty currConsumables array hides all of
            // them.
            consumables[i].SetActive(bs.currConsumables.Length != 0 && i < bs.currConsumables[0]);
        }

		for (int i = 0; i < resources.Length; i++)
		{
            // Each object stands for one production batch. For example, a count of 10 with
            // produceAmt 5 shows indices 0 and 1.
            resources[i].SetActive(bs.currResources.Length != 0 && i < bs.currResources[0] / bs.data.produceAmt);
        }

        for (int i = 0; i < resourcesMax.Length; i++)
        {
            resourcesMax[i].SetActive(bs.resourcesMax.Length != 0 && i < bs.resourcesMax[0]);
        }

        if (maxConsumable != null)
		{
            bool hasMaxConsumables = true;
            // Shown only when every consumable slot is at least its consume amount. An empty
            // consumeAmts array counts as full.
            for (int i = 0; i < bs.consumeAmts.Length; i++)
            {
                if (bs.currConsumables[i] < bs.consumeAmts[i])
                    hasMaxConsumables = false;
            }
            maxConsumable.SetActive(hasMaxConsumables);
        }
    }

}
