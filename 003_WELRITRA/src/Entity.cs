/*
 * Base for characters and animals. It classifies altitude by world height, reports island transfer
 * and bird status, points numbered Cinemachine cameras at the entity, and builds bird display
 * names from type, drone level and index.
 */
using Cinemachine;
using NaughtyAttributes;
using UnityEngine;

[SelectionBase]
public class Entity : MonoBehaviour
{
	public CharacterType characterType;

	[HideInInspector]
	public DoJobs doJobs;

	[HideInInspector]
	public int index;

	[ReadOnly]
	public string charName;

	public int island { get; protected set; }

	/// <summary>
	/// With the bands below, land means -5 &lt; y &lt; 8.
	/// </summary>
	public bool isOnLand => !isUnderwater && !isInAir && !isInSpace;

	public bool isOnLandOrInAir
	{
		get
		{
			if (isOnLand)
			{
				return true;
			}
			if (isInAir)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// y ≤ -5 is underwater, 8 ≤ y &lt; 90 is air and y ≥ 90 is space.
	/// </summary>
	public bool isUnderwater => transform.position.y <= -5f;

	public bool isInAir => (transform.position.y >= 8f) & (transform.position.y < 90f);

	public bool isInSpace => transform.position.y >= 90f;

	public bool canTransferBetweenIslands
	{
		get
		{
			// Only the Parrot and Kewi types can move between islands.
			if (!(characterType == CharacterType.Parrot))
			{
				return characterType == CharacterType.Kewi;
			}
			return true;
		}
	}

	public bool isBird => BirdManager.IsBird(characterType);

	public void FollowThisCharacter()
	{
		Toolbox.instance.vcams[12].m_Follow = base.transform;
		Toolbox.instance.vcams[12].m_LookAt = base.transform;
		Toolbox.instance.setCamera(12, false);
	}

	public void FollowThisCharacterWithoutZoomIn()
	{
		Toolbox.instance.vcams[21].m_Follow = base.transform;
		Toolbox.instance.vcams[21].m_LookAt = base.transform;
		Toolbox.instance.setCamera(21, false);
		CinemachineOrbitalTransposer cinemachineComponent = Toolbox.instance.vcams[21].GetCinemachineComponent<CinemachineOrbitalTransposer>();
		if ((bool)cinemachineComponent)
		{
			// Starting the orbit at the main camera's yaw keeps the current view direction instead
			// of snapping behind the target.
			cinemachineComponent.m_Heading.m_Bias = Camera.main.transform.eulerAngles.y;
		}
	}

	public void SetIndex(int _index)
	{
		index = _index;
		if (isBird)
		{
			UpdateBirdName();
		}
	}

	public void UpdateBirdName(int droneLevel = -1)
	{
		// Levels 0 to 2 add I, II or III, while the default -1 and any other value add nothing. A
		// Kewi with index 4 and level 1 becomes its type name followed by " II #5".
		string text = "";
		if (droneLevel == 0)
		{
			text = " I";
		}
		else if (droneLevel == 1)
		{
			text = " II";
		}
		else if (droneLevel == 2)
		{
			text = " III";
		}
		charName = LoadMessageStrings.GetCharacterOrAnimalString(characterType) + text + " #" + (index + 1);
	}
}
