/*
 * Tracks up to two equipped items per character and derives ten stat totals from traits plus
 * equipment bonuses. Offline, adding or removing goes straight to the local method. Online, it
 * goes through an RPC to all clients, passing the item type as an int that each client resolves
 * through Inventory. Each local change updates equipment-granted temporary traits, recomputes the
 * stats and refreshes the characters panel, and two methods format the stats as rich text.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class EquipEffects : MonoBehaviourPunCallbacks
{
	public List<ItemData> equips = new List<ItemData>();

	/// <summary>
	/// AddEquip rejects a third item.
	/// </summary>
	public const int maxEquips = 2;

	public int cooking;

	public int diving;

	public int looting;

	public int scavenging;

	public int defense;

	public int speed;

	public int adrenalin;

	public int magic;

	public int ranching;

	public int var4;

	public int[] stats;

	private TraitEffects _traitEffects;

	private TraitEffects traitEffects
	{
		get
		{
			if (_traitEffects == null)
			{
				_traitEffects = GetComponent<TraitEffects>();
			}
			return _traitEffects;
		}
	}

	private void Start()
	{
		RecalculateEffects();
	}

	public bool AddEquip(ItemData equip)
	{
		// The two-item limit is checked only here, on the caller, before the change is sent.
		if (equips.Count < maxEquips)
		{
			if (PhotonNetwork.OfflineMode)
			{
				AddEquipLocally(equip);
			}
			else
			{
				photonView.RPC("AddEquipRpc", RpcTarget.All, (int)equip.itemType);
			}
			return true;
		}
		MessageScript.instance.DisplayMessageWithKey("Cannot equip anymore items");
		return false;
	}

	[PunRPC]
	private void AddEquipRpc(int equipItemType)
	{
		AddEquipLocally(Inventory.instance.getItemData((ItemType)equipItemType));
	}

	private void AddEquipLocally(ItemData equip)
	{
		equips.Add(equip);
		// A nonzero traitToGrant adds a temporary trait marked as coming from equipment, so
		// removal can find it again.
		if (equip.traitToGrant != 0)
		{
			traitEffects.AddTempTrait(new Trait((int)equip.traitToGrant, equip.traitLevel, isFromEquipment: true));
		}
		RecalculateEffects();
		CharacterManager.UpdateCharactersPanelIfItIsOpen();
		if (equip.itemType == ItemType.ComfyBunny && (bool)AchievementManager.instance)
		{
			AchievementManager.instance.GainAchievement(AchievementType.WearABunnyCostume);
		}
	}

	public void RemoveEquip(ItemData equip)
	{
		if (PhotonNetwork.OfflineMode)
		{
			RemoveEquipLocally(equip);
		}
		else
		{
			photonView.RPC("RemoveEquipRpc", RpcTarget.All, (int)equip.itemType);
		}
	}

	[PunRPC]
	private void RemoveEquipRpc(int equipItemType)
	{
		RemoveEquipLocally(Inventory.instance.getItemData((ItemType)equipItemType));
	}

	private void RemoveEquipLocally(ItemData equip)
	{
		equips.Remove(equip);
		// Only the first temp trait that matches the item's trait type and level and is flagged as
		// from equipment is removed, one per call.
		for (int i = 0; i < traitEffects.tempTraits.Count; i++)
		{
			if (traitEffects.tempTraits[i].traitType == equip.traitToGrant && traitEffects.tempTraits[i].level == equip.traitLevel && traitEffects.tempTraits[i].isFromEquipment)
			{
				traitEffects.RemoveTempTrait(traitEffects.tempTraits[i]);
				break;
			}
		}
		RecalculateEffects();
		CharacterManager.UpdateCharactersPanelIfItIsOpen();
	}

	public void RecalculateEffects()
	{
		// Stats start at zero, then add every trait's ten values and then each equip bonus at its
		// statType index; slots 0 to 9 feed the named fields.
		stats = new int[10];
		for (int i = 0; i < stats.Length; i++)
		{
			stats[i] = 0;
		}
		TraitEffects component = GetComponent<TraitEffects>();
		if (component != null)
		{
			foreach (Trait trait in component.traits)
			{
				for (int j = 0; j < stats.Length; j++)
				{
					stats[j] += trait.stats[j];
				}
			}
		}
		foreach (ItemData equip in equips)
		{
			foreach (StatBonus stat in equip.stats)
			{
				stats[(int)stat.statData.statType] += stat.amount;
			}
		}
		cooking = stats[0];
		diving = stats[1];
		looting = stats[2];
		scavenging = stats[3];
		defense = stats[4];
		speed = stats[5];
		adrenalin = stats[6];
		magic = stats[7];
		ranching = stats[8];
		var4 = stats[9];
	}

	public string GetStatNamesString()
	{
		string text = "";
		for (int i = 0; i < stats.Length; i++)
		{
			text = text + "<color=" + (stats[i] == 0 ? "grey" : "white") + ">" + TraitManager.instance.statDatas[i].statName + "</color>\n";
		}
		return text;
	}

	public string GetStatString()
	{
		string text = "";
		for (int i = 0; i < stats.Length; i++)
		{
			// Above 10 is green, 6 to 10 yellow, 0 grey and anything else white, so 7 is yellow
			// and -2 is white.
			text += "<color=" + ((stats[i] > 10) ? "green" : ((stats[i] > 5) ? "yellow" : ((stats[i] == 0) ? "grey" : "white"))) + ">" + stats[i] + "\n";
		}
		return text;
	}
}
