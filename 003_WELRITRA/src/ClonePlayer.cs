/*
 * Spawns timed clones of the local player's character and counts down clone and skeleton lifetimes
 * every frame. Start captures the character to copy, and Clone relies on it. Update removes
 * expired clones that are not carrying an item, and turns expired skeletons back into normal
 * characters with recalculated traits. TryToClone spends one CloneForever item and clones at level
 * 3.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using Photon.Pun;
using UnityEngine;

public class ClonePlayer : Singleton<ClonePlayer>
{
	private void Start()
	{
		this.characterToClone = PlayerManager.LocalPlayerInstance.playerScript.character;
	}

	private void Update()
	{
		// Iterating backward keeps indices valid if RemoveCharacter takes the character out of
		// this list.
		for (int i = CharacterManager.instance.characters.Count - 1; i >= 0; i--)
		{
			Character character = CharacterManager.instance.characters[i];
			if (character.isClone)
			{
				character.cloneDuration -= Time.deltaTime;
				// A clone carrying an item outlives zero, and its duration keeps going negative
				// until it drops the item.
				if (character.cloneDuration <= 0f && !character.carryItem.isCarryingItem)
				{
					CharacterManager.instance.RemoveCharacter(character);
				}
			}
			if (character.isSkeleton)
			{
				character.skeletonDuration -= Time.deltaTime;
				if (character.skeletonDuration <= 0f)
				{
					character.isSkeleton = false;
					character.traitEffects.RecalculateFinalTraits();
				}
			}
		}
	}

	public bool TryToClone()
	{
		if (Game.current.isRidingBoat)
		{
			MessageScript.instance.DisplayMessageWithKey("Cannot do this while riding boat", "", "", 2f);
			return false;
		}
		if (Scenes.isCaveScene)
		{
			return false;
		}
		// Cloning happens only when the inventory check for one CloneForever item passes.
		if (Inventory.instance.CheckIfEnoughItems(ItemType.CloneForever, 1, true, true))
		{
			this.Clone(3);
			AchievementManager.instance.GainAchievement(AchievementType.UseClonePotion);
			return true;
		}
		return false;
	}

	public void Clone(int potionLevel)
	{
		// With the defaults at level 3, 4 + 3 - 1 gives 6 clones, each lasting 5 × 3 = 15 seconds.
		int cloneTotal = this.cloneCount + potionLevel - 1;
		for (int i = 0; i < cloneTotal; i++)
		{
			// Skin colour comes from the game when offline and from settings when online.
			int skinColor = PhotonNetwork.OfflineMode ? Game.current.skinColor : SaveLoad.settings.skinColor;
			CharacterManager.instance.spawnNewCharacter(this.characterToClone.charName, this.characterToClone.isMale, 0, 1, skinColor, this.cloneDuration * potionLevel, 0);
		}
	}

	[Button(null, EButtonEnableMode.Always)]
	private void MasterSpawnSkeleton()
	{
		CharacterManager.instance.spawnNewCharacterOnMaster("Skeleton", true, 1415, 1, 0, this.skeletonDuration, 0);
	}

	[Button(null, EButtonEnableMode.Always)]
	private void CloneLv3()
	{
		this.Clone(3);
	}

	[Button(null, EButtonEnableMode.Always)]
	private void DestroyAllClones()
	{
		foreach (Character character in CharacterManager.instance.characters)
		{
			if (character.isClone)
			{
				// Zeroing the duration lets the next Update remove each clone, unless it is
				// carrying an item.
				character.cloneDuration = 0f;
			}
		}
	}

	[Tooltip("Clone cpimt at level 1, +1 per level")]
	public int cloneCount = 4;

	[Tooltip("Clone duration at level 1 * level")]
	public float cloneDuration = 5f;

	public float skeletonDuration = 120f;

	[ReadOnly]
	public Character characterToClone;

	private List<Character> clones = new List<Character>();
}
