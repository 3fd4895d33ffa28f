/*
 * Spawns and tracks one kind of bird. On the master or offline, SpawnNewParrot fills save data
 * with hunger, skin and position, instantiates the prefab and applies the data. JustAddedParrot
 * and JustRemovedParrot keep the local list, the shared bird manager list, the count and the
 * indexes in step, and they save once loading has finished. Removal destroys objects locally when
 * offline or over the network otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon.Pun;

public class ParrotManager : MonoBehaviourPun
{
	[Tooltip("Disabled by default for parrots,kewis and drones.\nEnabled for Baby Seagulls as they are not saved as characters and require manual position savings.")]
	public bool saveAndLoadParrots = false;

	public Parrot prefabToSpawn;
	[Tooltip("Parrots to spawn when the scene loads, should be 0 unless for testing purposes")]
	[SerializeField] public int parrotsToSpawn = 0;

	[Tooltip("How much hunger new parrots will start with (out of 100)")]
	[SerializeField] public int startingHunger = 50;

	[Tooltip("The height at which parrots fly at.")]
	[SerializeField] public float yPos = 1.7f;

	[Tooltip("Height offset when following player. (e.g. a value of 0.7 means the bird will float 0.7m above the player's position. Negative makes it go beneathe player.")]
	[SerializeField] public float heightWhenFollowingPlayer = 0.7f;

	public List<Parrot> parrots { get; private set; } = new List<Parrot>();
	public int birdCount { get; private set; }

	private BirdManager _birdManager;
	/// <summary>
	/// Resolved on first use from the toolbox, falling back to a component on this object when no
	/// toolbox exists.
	/// </summary>
	private BirdManager birdManager
	{
		get
		{
			if (_birdManager == null)
			{
				if (Toolbox.instance != null)
				{
					_birdManager = Toolbox.instance.birdManager;
				}
				else
				{
					_birdManager = GetComponent<BirdManager>();
				}
			}
			return _birdManager;															
		}
	}

	public virtual void Start ()
	{
		if (!PhotonNetwork.OfflineMode && !PhotonNetwork.IsMasterClient)
		{
			return;
		}

		for (int i = 0; i < parrotsToSpawn; i++)
		{
			// Test spawns all use the same point at the default flight height.
			SpawnParrot(new Vector3(0, 1.7f, 0));
		}
	}

	public Parrot SpawnNewParrot(Vector3 pos, int skin = -1)
	{
		if (PhotonNetwork.OfflineMode || PhotonNetwork.IsMasterClient)
		{
			ParrotSaveData parrotData = new ParrotSaveData
			{
				characterType = prefabToSpawn.characterType,
				xPos = pos.x,
				yPos = pos.y,
				zPos = pos.z,
				hunger = startingHunger,

				happiness = 100
			};
			if (prefabToSpawn.isSeagullOrClownfish)
			{
				// Skin is drawn from the iridescent-skin recipe's chances unless a caller supplies
				// one.
				if (skin == -1) // Generate a new random skin if no skin is given
				{
					parrotData.skin = TrashSpawner.Choose(new Recipe(ItemType.IridescentSkin, 0).chances);
				}
				else // Apply the skin to the saved data
				{
					parrotData.skin = skin;
				}
				// With startingHunger 50, skin 1 starts at 75, skin 2 at 150 and skin 3 at a fixed
				// 400.
				if (parrotData.skin == 1) //The bigger the baby seagull, the more hunger it will have
					parrotData.hunger *= 1.5f;
				if (parrotData.skin == 2)
					parrotData.hunger *= 3f;
				if (parrotData.skin == 3) //Make Iridescent start with 400 hunger instead
					parrotData.hunger = 400;

				if (prefabToSpawn.characterType == CharacterType.Seagull) //If it's a seagull, increase the number of baby seagulls!
				{
					// Only seagulls are counted; the total is never decreased, while babySeagulls
					// drops again in JustRemovedParrot.
					Game.current.babySeagulls++;
					Game.current.babySeagullsTotal++;
				}
			}

			Parrot newParrot = SpawnParrot(new Vector3(parrotData.xPos, parrotData.yPos, parrotData.zPos));
			newParrot.SetStatsToSaveData(parrotData);

			if (newParrot.characterType == CharacterType.Seagull)
			{
				Toolbox.instance.notificationManager.DisplayIfNotYetSeen(NotificationType.NewBabySeagull);
			}

			return newParrot;
		}
		return null;

	}

	Parrot SpawnParrot(Vector3 pos)
	{
		// Offline copies are parented to this manager; online ones become room objects loaded by
		// prefab name from the NPCs resource folder.
		if (PhotonNetwork.OfflineMode)
		{
			return Instantiate(prefabToSpawn, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity, transform);
		}
		else
		{
			return PhotonNetwork.InstantiateRoomObject("NPCs/" + prefabToSpawn.name, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity, 0).GetComponent<Parrot>();
		}
	}

	public void JustAddedParrot(Parrot p)
	{
		parrots.Add(p);
		birdManager.allParrots.Add(p);
		birdCount++;
		updateAllParrotIndexes();
		// Saves are written only after all birds have finished loading, so loading itself does not
		// trigger repeated saves.
		if(birdManager.hasFinishedLoadingAllBirds)
		{
			birdManager.SaveParrots();
		}
		// Listeners run after the list and the indexes are updated.
		onAddOrRemoveParrot?.Invoke();
		birdManager.onBirdAdded?.Invoke();
	}

	public void JustRemovedParrot(Parrot p)
	{
		parrots.Remove(p);
		birdManager.allParrots.Remove(p);
		birdCount--;
		updateAllParrotIndexes();
		if (birdManager.hasFinishedLoadingAllBirds)
		{
			birdManager.SaveParrots();
		}

		if (p.characterType == CharacterType.Seagull)
		{
			Game.current.babySeagulls--;
		}

		onAddOrRemoveParrot?.Invoke();
	}





	public delegate void OnAddOrRemoveParrot();
	public OnAddOrRemoveParrot onAddOrRemoveParrot;

	#region SERVER	

	public void RemoveParrots(int parrotsToRemove = 1)
	{
		if (PhotonNetwork.OfflineMode || PhotonNetwork.IsMasterClient)
		{
			// Walks backwards from the last bird; e.g. with 5 birds and 2 to remove, it destroys
			// indexes 4 and 3.
			for (int i = parrots.Count - 1; i >= parrots.Count - parrotsToRemove; i--)
			{
				if (PhotonNetwork.OfflineMode)
				{
					Destroy(parrots[i].gameObject);
				}
				else if (PhotonNetwork.IsMasterClient)
				{
					PhotonNetwork.Destroy(parrots[i].gameObject);
				}
			}
		}
	}

	public void RemoveParrot(Parrot parrot)
	{
		// A selected bird is deselected before it is destroyed.
		if (CharacterManager.instance.selectedParrot == parrot)
		{
			CharacterManager.instance.DeselectParrot();
		}

		print("RemoveParrot:" + parrot.name);

		if(PhotonNetwork.OfflineMode)
		{
			Destroy(parrot.gameObject);
		}
		else if(PhotonNetwork.IsMasterClient)
		{
			PhotonNetwork.Destroy(parrot.gameObject);
		}
	}

	/// <summary>
	/// Renumber all parrots from 0, this is only used after having added / removed parrots as this can change indexs.
	/// </summary>
	void updateAllParrotIndexes()
	{
		int index = 0;
		foreach (Parrot P in parrots)
		{
			P.SetIndex(index);
			// Names combine type and index, e.g. Seagull(0).
			P.name = P.characterType.ToString() + "(" + index + ")";
			index++;
		}

	}

	//Stats

	public int GetBirdsOfRarity(int rarity)
	{
		int count = 0;
		foreach (Parrot p in parrots)
		{
			// Rarity here is the skin index, so skin 3 counts iridescent birds.
			if (p.seagullSkin.currentSkin == rarity)
				count++;
		}
		return count;
	}

	#endregion

	public void SetParrots(List<Parrot> parrots)
	{
		// Takes the given list as is; birdCount and the indexes are not recalculated.
		this.parrots = parrots;
	}
}
