/*
 * Catches floating trash for a net building and holds it there. Caught trash is moved onto the
 * net, can add its reward to the building's output, and leaves the list when collected. When the
 * output empties, every caught piece is removed through the trash spawner. When the building
 * moves, the caught trash follows it. On destruction in a loaded scene, the caught trash goes back
 * to the object pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class Net : MonoBehaviour
{
	public BuildingScript bs;
	public List<Trash> trashList = new List<Trash>();

	public int maxTrash = 1;
	public int catchChance { get
		{
			// Level 0 gives 30, level 1 gives 60 and level 2 gives 90. From level 3 the value is
			// 120 or more, above every roll from Random.Range(0, 100), so every eligible piece is
			// caught.
			return (bs.level + 1) * 30;
		} 
	}

	void Start()
    {
		if(trashList == null)
		{
			Debug.LogError("Trashlist null");
			trashList = new List<Trash>();
		}
		bs.onMove += OnMovedNet;
		bs.onResourcesAmountChanged += CheckIfEmpty;
    }

	void CheckIfEmpty()
	{
		// Keeps the visible trash matched to the stored output: once the output is empty, nothing
		// caught should remain on the net.
		if (trashList.Count > 0 && bs.IsOutputEmpty())
		{
                // Walks from the end, so removals through the collect callback keep indices valid.
                for (int i = trashList.Count - 1; i >= 0; i--)
                {
                    Toolbox.instance.trashSpawner.removeTrash(trashList[i].gameObject);
                }
		}
	}

	void Reset()
	{
		bs = GetComponentInParent<BuildingScript>();
	}

	void OnTriggerEnter(Collider other)
	{
		Trash trash = other.GetComponent<Trash>();
		// No roll is made once the net holds maxTrash pieces.
		if (trash != null && trash.canBeCaughtInNet && trashList.Count < maxTrash)
		{
			int randomChance = UnityEngine.Random.Range(0, 100);
			if (randomChance < catchChance)
				CatchTrash(trash, true);
		}
	}

	void CatchTrash(Trash trash, bool addResourcesToNet)
	{
		trashList.Add(trash);
		trash.OnCaughtInNet(bs);

		SetTrashPositionToBeOnThisNet(trash);
		// Crates are shrunk by 0.8 here and lowered by 0.8 units in SetTrashPositionToBeOnThisNet.
		if (trash.trashType == TrashType.Crate)
			trash.transform.localScale *= 0.8f;

		// A reward is added only when the game data allows settlers to take from nets and the
		// caller asks for it.
		if (Main.instance.gameData.canSettlersTakeFromNets && addResourcesToNet)
		{
			CostData reward = trash.GetReward();
			bs.insertOutputResource(reward.itemType, reward.cost);
		}
		// RemoveFromList unsubscribes itself, so each catch leaves at most one handler on the
		// piece.
		trash.onCollect += RemoveFromList;
	}

    public void CreateTrashAndCatchItInstantly(TrashType trashType, bool addResourcesToNet)
	{
		// Skips both the catch chance and the maxTrash limit.
		Trash trash = Toolbox.instance.trashSpawner.SpawnSpecificTrash(trashType);
		CatchTrash(trash, addResourcesToNet);
	}

	void SetTrashPositionToBeOnThisNet(Trash trash)
	{
		trash.transform.position = transform.position;
		if (trash.trashType == TrashType.Crate)
		{
			trash.transform.position -= new Vector3(0f, 0.8f, 0f);
		} 
	}

	void RemoveFromList(Trash trash)
	{
		trashList.Remove(trash);
		trash.onCollect -= RemoveFromList;
	}

	public void OnMovedNet()
	{
		foreach (Trash trash in trashList)
		{
			SetTrashPositionToBeOnThisNet(trash);
		}
	}

	private void OnDestroy()
	{
		if (this.gameObject != null)
        {
            // OnDestroy also runs during scene unloading. Pooling is skipped then, and happens
            // only while the scene is still loaded.
            if (this.gameObject.scene.isLoaded)
            {
                foreach (Trash trash in trashList)
                {
					ObjectPool.instance.PoolObject(trash.gameObject);
				}
			}
        }
	}
}
