/*
 * Each frame, while c has no assigned building, this asks the building manager for the nearest
 * free Underwater_Debris spot and assigns it to c. On the master client, the bot's
 * onElectricityZero event removes c through the character manager.
 */
using Photon.Pun;
using UnityEngine;

public class DrillerBotAi : CharacterBase
{
	public Bot bot;

	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset, filling bot from the
	/// same GameObject.
	/// </summary>
	void Reset()
	{
		bot = GetComponent<Bot>();
	}

	void Start()
	{
		if (PhotonNetwork.IsMasterClient)
			bot.onElectricityZero += DestroyBot;
	}

	void Update()
	{
		if (c.assignedBuilding == null)
		{
			BuildingScript nearestFreeBuilding
				= BuildingManager.instance.getNearestSpot(BuildingType.Underwater_Debris, c, 0, true);

			if (nearestFreeBuilding == null)
			{
				nearestFreeBuilding
					= BuildingManager.instance.getNearestSpot(BuildingType.Underwater_Debris, c, 0, true);
			}

			if (nearestFreeBuilding != null)
			{
				c.assignBuilding(nearestFreeBuilding);
			}
		}
	}

	void DestroyBot()
	{
		Toolbox.instance.characterManager.RemoveCharacter(c);
	}
}
