/*
 * Drives one wizard NPC: its saved progress and its spell casting. Level, experience, friendship
 * and lock state live in Game.current arrays at the slot given by the wizard type, so every Wizard
 * of the same type shares them. Awake builds a WizardSkill for each configured id. Update, on the
 * master or in single player, charges the stacks of each learnt skill and auto-casts. Cast applies
 * the effect for a skill id, then pays mana, spends a stack and grants experience, which
 * HandleWizardLevelUp turns into levels.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Localization.SmartFormat;

[SelectionBase]
public class Wizard : MonoBehaviourPun
{
	/// <summary>
	/// Named placeholders for Smart.Format logbook lines; only the fields a given message names
	/// need to be set.
	/// </summary>
	public class WizardLogSmartData
	{
		public string wizardName;

		public string npcName;

		public string buildingName;

		public int settlerCount;

		public int charactersToBuff;

		public int power;

		public string statName;

		public string itemCountAndIcon;
	}

	public WizardData data;

	[Tooltip("Spell cast speed multiplier in editor. E.g. Set value to 100 to make spells cooldown 100x faster for testing")]
	public float editorCastSpeed = 1f;

	public OffScreenTarget offScreenTarget;

	public int maxLevel { get; private set; } = 10;

	[Tooltip("You must set the skills (and the order) of each wizard here")]
	public int[] skillIds;

	[ReadOnly]
	public List<WizardSkill> skills = new List<WizardSkill>();

	/// <summary>
	/// Slot of this wizard in every per-wizard array on Game.current, taken from the wizard type's
	/// enum value.
	/// </summary>
	public int index => (int)data.wizardType;

	public bool isLocked => !Game.current.hasTalkedToWizard[index];

	/// <summary>
	/// Saved friendship plus the summed levels of all Mysterious_Statue buildings, so statues raise
	/// every wizard's friendship without changing the saved value.
	/// </summary>
	public int friendship => Game.current.wizardFriendships[index] + BuildingManager.instance.GetBuildingTotalLevels(BuildingType.Mysterious_Statue);

	public int exp
	{
		get
		{
			return Game.current.wizardExp[index];
		}
		set
		{
			Game.current.wizardExp[index] = value;
		}
	}

	public int level
	{
		get
		{
			return Game.current.wizardLevels[index];
		}
		set
		{
			Game.current.wizardLevels[index] = value;
		}
	}

	/// <summary>
	/// Experience needed for the next level, doubling each level: level 1 needs 10, level 2 needs
	/// 20, level 4 needs 80.
	/// </summary>
	public int maxExp => Mathf.RoundToInt(Mathf.Pow(2f, level - 1) * 10f);

	private void Awake()
	{
		for (int i = 0; i < skillIds.Length; i++)
		{
			int num = skillIds[i];
			// Each skill's level is read from the save by its id, and skills are kept in skillIds
			// order.
			WizardSkill wizardSkill = new WizardSkill((SkillId)num, Game.current.wizardSkillLevels[num], this);
			skills.Add(wizardSkill);
		}
		offScreenTarget.targetColor = data.color;
		// Emission uses the wizard colour at double intensity.
		offScreenTarget.GetComponentInChildren<MeshRenderer>(includeInactive: true).material.SetColor("_EmissionColor", data.color * 2f);
		if (!Application.isEditor)
		{
			editorCastSpeed = 1f;
		}
	}

	private void Update()
	{
		// Cooldowns, stacks and auto-casting advance only on the master client or in single
		// player, and only once the wizard island is owned.
		if (!PhotonManager.IsMasterOrSinglePlayer || !Main.instance.gameData.hasWizardIsland)
		{
			return;
		}
		foreach (WizardSkill skill in skills)
		{
			if (skill.level > 0)
			{
				// Cooldown time accrues only while the saved stack count is below the skill's
				// maximum; when the stacks are full, the timer pauses.
				if (Game.current.wizardSkillStacks[skill.saveIndex] < skill.maxStacks)
				{
					skill.elapsed += Time.deltaTime * editorCastSpeed;
				}
				// Reaching the cooldown resets the timer and adds one stack. For example, a 10 s
				// cooldown at editorCastSpeed 100 yields a stack every 0.1 s.
				if (skill.elapsed >= skill.cooldown)
				{
					skill.elapsed = 0f;
					Game.current.wizardSkillStacks[skill.saveIndex]++;
				}
				if (skill.autocast && skill.CheckIfCanCast())
				{
					Cast(skill);
				}
			}
		}
	}

	/// <summary>
	/// Returns whether the cast counted; only a counted cast costs mana and a stack and grants
	/// experience. Every call first spawns the skill's effect prefab at the wizard.
	/// </summary>
	public bool Cast(WizardSkill skill)
	{
		bool result = true;
		GameObject gameObject = WizardManager.instance.prefabs[(int)skill.id];
		Object.Instantiate(gameObject, base.transform.position, gameObject.transform.rotation).GetComponent<SpellEffect>().SetColor(skill);
		// Ids 0 to 4 restore a stat. Each chosen character, picked as lowest in that stat, gets
		// skill.power of it plus its own effect. Any id in this range not listed below keeps
		// StamHungerThirst.
		if ((int)skill.id >= 0 && (int)skill.id <= 4)
		{
			ItemType itemType = ItemType.StamHungerThirst;
			if (skill.id == SkillId.S1)
			{
				itemType = ItemType.Cold_Resist_1;
			}
			else if (skill.id == SkillId.S2)
			{
				itemType = ItemType.Hunger;
			}
			else if (skill.id == SkillId.S3)
			{
				itemType = ItemType.Heat_Resist_1;
			}
			else if (skill.id == SkillId.RestoreElectricity)
			{
				itemType = ItemType.Electricity;
			}
			List<Character> charactersWithLeastStats = CharacterManager.instance.GetCharactersWithLeastStats(itemType, skill.settlerCount);
			foreach (Character item in charactersWithLeastStats)
			{
				Object.Instantiate(gameObject, base.transform.position, gameObject.transform.rotation).GetComponent<SpellEffect>().SetColor(skill);
				item.GainStat(itemType, skill.power);
			}
			if (charactersWithLeastStats.Count >= 1)
			{
				// settlerCount is the number of other characters: 4 replenished reads "and 3 other
				// characters". A single character uses the shorter message.
				WizardLogSmartData wizardLogSmartData = new WizardLogSmartData
				{
					wizardName = data.wizardName,
					npcName = charactersWithLeastStats[0].displayName,
					settlerCount = charactersWithLeastStats.Count - 1,
					power = skill.power,
					statName = Inventory.instance.getItemData(itemType).displayName
				};
				string text = "";
				text = ((charactersWithLeastStats.Count != 1) ? Smart.Format(LoadSkillStrings.GetKey("Replenished {npcName} and {settlerCount} other characters with +{power} {statName}"), wizardLogSmartData) : Smart.Format(LoadSkillStrings.GetKey("Replenished {npcName} with +{power} {statName}"), wizardLogSmartData));
				Logbook.instance.AddEntry(text, Chat.MessageType.Wizard);
			}
		}
		else if (skill.id == SkillId.TeleportCharactersToDestination)
		{
			CharacterManager.instance.TeleportCharactersToDestination(skill.settlerCount);
		}
		else if (skill.id == SkillId.InstaTrader)
		{
			Toolbox.instance.boatManager.InstantlySpawnTraderBoat();
		}
		else if (skill.id == SkillId.InstaClovers)
		{
			// Count is drawn from var1 to var2 inclusive. With a power2 percent chance the reward
			// is gold clovers instead, at half the count rounded up, so 5 becomes 3.
			int count = Random.Range(skill.var1, skill.var2 + 1);
			if (Random.Range(0, 100) < skill.power2)
			{
				Inventory.instance.AddItem(ItemType.Lucky_Clover_Gold, Mathf.CeilToInt(count / 2f));
			}
			else
			{
				Inventory.instance.AddItem(ItemType.Lucky_Clover, count);
			}
		}
		else if (skill.id == SkillId.MirrorClones)
		{
			foreach (Character character in CharacterManager.instance.characters)
			{
				if (character.transformIntoChick.isTransformed)
				{
					character.transformIntoChick.EndTransform();
				}
				character.SetIsMirrorClone(skill.duration);
			}
		}
		else if (skill.id == SkillId.FillFarm)
		{
			for (int i = 0; i < skill.buildingCount; i++)
			{
				BuildingManager.instance.GetRandomBuildingByType(skill.buildingType).InsertFuel(skill.power);
			}
		}
		else if ((int)skill.id >= 12 && (int)skill.id <= 17)
		{
			for (int j = 0; j < skill.buildingCount; j++)
			{
				BuildingManager.instance.GetRandomBuildingByType(skill.buildingType).InstantlyProduceOutput(skill.power);
			}
		}
		else if (skill.id == SkillId.CastRandomPotion)
		{
			// Power packs a multiplier and a chance. The multiplier is ceil((power+1)/100), and
			// power % 100 is the percent chance of one more. Power 150 gives 2 with a 50% chance
			// of 3; power 40 gives 1 with a 40% chance of 2.
			int num = Mathf.CeilToInt((skill.power + 1f) / 100f);
			int num2 = skill.power % 100;
			print(num);
			int multiplier = num;
			if (Random.Range(0, 100) < num2)
			{
				multiplier++;
			}
			// A ClonePotion roll is rerolled once; if it comes up again, a Clone_Potion item is
			// given instead of a buff.
			BuffType buffType = (BuffType)Random.Range(0, 10);
			if (buffType == BuffType.ClonePotion)
			{
				buffType = (BuffType)Random.Range(0, 10);
			}
			if (buffType == BuffType.ClonePotion)
			{
				Inventory.instance.AddItem(ItemType.Clone_Potion, 1);
			}
			else
			{
				Buff buff = new Buff(buffType, multiplier);
				BuffManager.instance.ActivateBuff(buff);
			}
		}
		else if (skill.id == SkillId.InstantlyCompleteJob)
		{
			// Counts as cast only if at least one transfer is sent. Each of the power iterations
			// tries the job at num3. A job failing its checks is skipped by advancing num3. A
			// completed job stays at num3, unless it is removed once its destination slot is full,
			// so it can be served again.
			result = false;
			int num3 = 0;
			for (int k = 0; k < skill.power; k++)
			{
				if (Toolbox.instance.jobManager.availableJobs.Count <= num3)
				{
					continue;
				}
				Job job = Toolbox.instance.jobManager.availableJobs[num3];
				if ((bool)job.source && (bool)job.destination && job.source.currResources.Length > job.resourceIndexToPickup && job.source.currResources[job.resourceIndexToPickup] >= 1)
				{
					int inputSlotIndexToInsertInto = job.GetInputSlotIndexToInsertInto();
					int carryAmount = ItemData.GetCarryAmount(job.itemType);
					if (job.destination.resourcesConsumed.Length > inputSlotIndexToInsertInto)
					{
						// Offline the RPC method runs directly; online the transfer is sent to the
						// master client to run there.
						if (job.isFuel)
						{
							if (PhotonNetwork.OfflineMode)
							{
								TransferFuelRpc(job.destination.index, job.itemsCarried);
							}
							else
							{
								photonView.RPC("TransferFuelRpc", RpcTarget.MasterClient, job.destination.index, job.itemsCarried);
							}
						}
						else if (PhotonNetwork.OfflineMode)
						{
							TransferItemRpc(job.source.index, job.destination.index, job.resourceIndexToPickup, inputSlotIndexToInsertInto, carryAmount, job.source.data.isDeck);
						}
						else
						{
							photonView.RPC("TransferItemRpc", RpcTarget.MasterClient, job.source.index, job.destination.index, job.resourceIndexToPickup, inputSlotIndexToInsertInto, carryAmount, job.source.data.isDeck);
						}
						if (job.destination.currConsumablesWithJobs(inputSlotIndexToInsertInto) >= job.destination.consumeMax[inputSlotIndexToInsertInto])
						{
							Toolbox.instance.jobManager.availableJobs.Remove(job);
						}
						WizardLogSmartData wizardLogSmartData2 = new WizardLogSmartData
						{
							itemCountAndIcon = carryAmount + " " + Item.GetSprite(job.itemType),
							buildingName = job.destination.data.displayName
						};
						string text2 = Smart.Format(LoadSkillStrings.GetKey("Transferred {itemCountAndIcon} into {buildingName}!"), wizardLogSmartData2);
						Logbook.instance.AddEntry(text2, Chat.MessageType.Wizard);
						result = true;
					}
					else
					{
						Debug.LogError("Wizard.cs: Failed to complete job! " + job.destination.resourcesConsumed.Length + "vs" + inputSlotIndexToInsertInto);
						num3++;
					}
				}
				else
				{
					Debug.LogError("Wizard.cs: Failed to complete job!");
					num3++;
				}
			}
		}
		else if (skill.id == SkillId.InvigoratedSettlers)
		{
			// Duration adds to any time left, while both multipliers are overwritten: power 25
			// gives 1.25.
			foreach (Character item2 in CharacterManager.instance.GetRandomHumansOrBots(skill.settlerCount))
			{
				Object.Instantiate(gameObject, base.transform.position, gameObject.transform.rotation).GetComponent<SpellEffect>().SetColor(skill);
				item2.wizardSpeedSpellDuration += skill.duration;
				item2.wizardSpellSpeedMult = (skill.power2 + 100f) / 100f;
				item2.wizardSpellProductivityMult = (skill.power + 100f) / 100f;
			}
		}
		else if (skill.id == SkillId.InstaRemovePollution)
		{
			Game.current.pollution -= skill.power;
			if (Game.current.pollution < 0f)
			{
				Game.current.pollution = 0f;
			}
		}
		else if (skill.id == SkillId.InstaSeagull || skill.id == SkillId.InstaClownfish)
		{
			// Spawns power creatures within 0.8 units of the local player at the manager's fixed
			// height, each with a rarity rolled from the skill level.
			for (int l = 0; l < skill.power; l++)
			{
				int rarity = TrashSpawner.Choose(RarityEntity.GetSeagullOrClownfishRarityForSpells(skill.level));
				ParrotManager birdManager = BirdManager.GetBirdManager(skill.characterType);
				Vector3 vector = LocalPlayer.instance.transform.position + Random.insideUnitSphere * 0.8f;
				vector.y = birdManager.yPos;
				birdManager.SpawnNewParrot(vector, rarity);
				if (skill.id == SkillId.InstaClownfish && !Toolbox.instance.underwater.isUnderwater)
				{
					MessageScript.instance.DisplayMessageWithKey("Clownfish spawned underwater");
				}
				if (skill.id == SkillId.InstaSeagull && !Toolbox.instance.player.character.isOnLand)
				{
					MessageScript.instance.DisplayMessageWithKey("Seagull spawned on land");
				}
			}
		}
		else if ((int)skill.id >= 30 && (int)skill.id <= 35)
		{
			TransformAllCharactersIntoAnimals(skill.animalType);
		}
		else if (skill.id == SkillId.BigHeadMode)
		{
			WizardManager.instance.spellManager.BigHeadMode();
		}
		else if (skill.id == SkillId.GiantBirdsAndPoop)
		{
			WizardManager.instance.spellManager.GiantBirdsAndPoop();
		}
		else if (skill.id == SkillId.GiantSettlersAndBots)
		{
			WizardManager.instance.spellManager.GiantSettlersAndBots();
		}
		else if (skill.id == SkillId.DancingBuildings)
		{
			WizardManager.instance.spellManager.DancingBuildings();
		}
		else if (skill.id == SkillId.Diarrhea)
		{
			WizardManager.instance.spellManager.Diarrhea();
		}
		else if (skill.id == SkillId.Zeus)
		{
			WizardManager.instance.spellManager.Zeus();
		}
		else if (skill.id == SkillId.SacrificeNewestSettler)
		{
			WizardManager.instance.spellManager.SacrificeNewestSettler();
		}
		else if (skill.id == SkillId.Hallucinate)
		{
			WizardManager.instance.spellManager.Hallucinate();
		}
		else if (skill.id == SkillId.Wraith)
		{
			WizardManager.instance.spellManager.Wraith();
		}
		else if (skill.id == SkillId.RainingDucks)
		{
			WizardManager.instance.spellManager.RainingDucks();
		}
		else if (skill.id == SkillId.TransformIntoRandomCreature)
		{
			CreatureType creatureType;
			// Rerolls until the type differs from the local player's current creature, so the cast
			// always changes creature.
			for (creatureType = (CreatureType)Random.Range(0, 10); creatureType == PlayerManager.LocalPlayerInstance.playerScript.character.creature.creatureType; creatureType = (CreatureType)Random.Range(0, 10))
			{
			}
			PlayerManager.LocalPlayerInstance.playerScript.transformIntoChick.TransformIntoCreature(creatureType);
		}
		else if (skill.id == SkillId.TurnEveryoneIntoSkeletons)
		{
			foreach (Character item3 in CharacterManager.instance.GetRandomHumans(skill.settlerCount))
			{
				item3.SetIsSkeleton(skill.duration);
			}
		}
		// A skill with a buff type also activates that buff, in addition to its branch above.
		if (skill.buffType != BuffType.None)
		{
			BuffManager.instance.ActivateBuff(new Buff(skill));
		}
		// Experience gained is half the skill level rounded up: level 3 gives 2.
		if (result)
		{
			Game.current.mana -= skill.mpCost;
			Game.current.wizardSkillStacks[skill.saveIndex]--;
			exp += Mathf.CeilToInt(skill.level / 2f);
			HandleWizardLevelUp();
		}
		// Rises on every call, whether counted or not.
		WizardManager.instance.spellCastCount++;
		return result;
	}

	/// <summary>
	/// Raises at most one level per call and carries surplus experience over. Level 2 with 25 exp
	/// and maxExp 20 becomes level 3 with 5. At maxLevel experience keeps accumulating without
	/// levels.
	/// </summary>
	public void HandleWizardLevelUp()
	{
		if (exp >= maxExp && level < maxLevel)
		{
			exp -= maxExp;
			level++;
			WizardManager.instance.onWizardLevelUp?.Invoke();
		}
	}

	public void Gift(ItemType itemType)
	{
		// An item with a positive friendship amount grants only friendship; experience is granted
		// only when its friendship amount is zero or less.
		int friendshipAmount = Inventory.instance.getItemData(itemType).friendshipAmount;
		int wizardExperience = Inventory.instance.getItemData(itemType).wizardExperience;
		if (friendshipAmount > 0)
		{
			AddFriendship(friendshipAmount);
			MessageScript.instance.displayMessageDirectly($"+{friendshipAmount} {LoadGeneralStrings.GetKey("Friendship")}");
		}
		else if (wizardExperience > 0)
		{
			AddExperience(wizardExperience);
			MessageScript.instance.displayMessageDirectly($"+{wizardExperience} {LoadGeneralStrings.GetKey("Experience")}");
			HandleWizardLevelUp();
		}
	}

	public void AddFriendship(int friendshipAmount)
	{
		Game.current.wizardFriendships[index] += friendshipAmount;
		WizardManager.instance.onWizardFriendshipOrExpGained?.Invoke();
	}

	/// <summary>
	/// Does not level up by itself; Gift calls HandleWizardLevelUp afterwards.
	/// </summary>
	public void AddExperience(int experienceAmount)
	{
		Game.current.wizardExp[index] += experienceAmount;
		WizardManager.instance.onWizardFriendshipOrExpGained?.Invoke();
	}

	private void TransformAllCharactersIntoAnimals(AnimalType animalType)
	{
		foreach (Character character in CharacterManager.instance.characters)
		{
			if ((bool)character.transformIntoChick)
			{
				character.transformIntoChick.Transform(animalType);
			}
		}
	}

	/// <summary>
	/// The source comes from decks or buildings depending on isDeck, and its output slot is reduced
	/// by the amount. The destination slot is filled only if it exists; otherwise an error is
	/// logged.
	/// </summary>
	[PunRPC]
	private void TransferItemRpc(int sourceBuildingIndex, int destinationBuildingIndex, int outputSlotIndexToTakeOutOf, int inputSlotIndexToInsertInto, int amountToTransfer, bool isDeck)
	{
		BuildingScript buildingScript = null;
		if (isDeck)
		{
			buildingScript = Toolbox.instance.buildingManager.decks[sourceBuildingIndex].buildingScript;
		}
		else
		{
			buildingScript = Toolbox.instance.buildingManager.buildings[sourceBuildingIndex];
		}
		buildingScript.TakeOutResourcesRpc(outputSlotIndexToTakeOutOf, amountToTransfer);
		BuildingScript buildingScript2 = Toolbox.instance.buildingManager.buildings[destinationBuildingIndex];
		if (buildingScript2.currConsumables.Length > inputSlotIndexToInsertInto)
		{
			buildingScript2.insertInputItem(inputSlotIndexToInsertInto, amountToTransfer);
			return;
		}
		Debug.LogError(string.Concat("Wizard:buildings[", destinationBuildingIndex, "].currConsumables.Length=", buildingScript2.currConsumables.Length, ", setting consumables[", inputSlotIndexToInsertInto, "] in ", buildingScript2.data.displayName));
	}

	[PunRPC]
	private void TransferFuelRpc(int buildingIndex, int amountOfFuelToInsert)
	{
		Toolbox.instance.buildingManager.buildings[buildingIndex].InsertFuelRpc(amountOfFuelToInsert);
	}

	[PunRPC]
	private void reachedDestinationRpc(int buildingIndex, int inputIndex, int amountToInsert)
	{
	}

	public void ClickedWizard()
	{
		Singleton<WizardCanvas>.instance.OpenWizardPanel(this);
	}

	public void TeleportPlayerInFront()
	{
		PlayerManager.LocalPlayerInstance.playerScript.character.Teleport(base.transform.position + base.transform.forward * 0.3f);
		ObjectPool.createObject("Buff 6", null, LocalPlayer.instance.transform.position);
		AudioPlayer.PlaySound(SoundType.TeleportArrive);
	}
}
