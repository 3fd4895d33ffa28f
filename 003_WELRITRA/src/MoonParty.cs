/*
 * Stages a ten-second moon dance: StartParty spawns a dancing copy of each eligible human into the
 * child slots of settlerPositionGroup, raises every settler's hunger and happiness, switches
 * camera and letterbox text, and hides listed objects. It also counts the party and grants an
 * achievement. EndPartyCR waits, fades to black and calls EndParty, which destroys the copies and
 * restores camera and objects.
 */
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

public class MoonParty : MonoBehaviour
{
	public GameObject settlerSimplePrefab;

	public Transform settlerPositionGroup;

	public RotateScript moonPitCenterRotateScript;

	public GameObject vcam;

	public GameObject[] objsToHideWhenDancing;

	public bool isPartying;

	/// <summary>
	/// Number of dancers spawned; used both as the next slot index and as the count EndParty
	/// destroys, and reset to zero there.
	/// </summary>
	private int settlerCount;

	private List<GameObject> settlers = new List<GameObject>();

	private void Start()
	{
	}

	[Button]
	public void StartParty()
	{
		// Restarting first ends the running party so its dancers are destroyed and settlerCount is
		// back at zero before it is used as an index again.
		if (isPartying)
		{
			EndParty();
		}
		isPartying = true;
		settlers = new List<GameObject>();
		moonPitCenterRotateScript.transform.localRotation = Quaternion.identity;
		moonPitCenterRotateScript.enabled = true;
		foreach (Character character in CharacterManager.instance.characters)
		{
			// Only humans on island 0 with a poly-perfect rig get a dancer, which copies their
			// model index and skin color.
			if (character.isHuman && character.island == 0 && character.rig.isPolyPerfectCharacter)
			{
				Transform child = settlerPositionGroup.GetChild(settlerCount);
				settlers.Add(Object.Instantiate(settlerSimplePrefab, child.position, child.rotation));
				settlers[settlerCount].GetComponentInChildren<ActivateRandomChild>().childToActivate = character.rig.activePolyperfectModelIndex;
				settlers[settlerCount].GetComponent<RigController>().SetSkinColor(character.rig.skinColor);
				// The integer range excludes its maximum, giving 5 to 10; 8 is mapped to 5, so
				// clips 05, 06, 07, 09 and 10 play, with 05 twice as likely, e.g.
				// "High_Rhythm_Dance_07".
				int num = Random.Range(5, 11);
				if (num == 8)
				{
					num = 5;
				}
				settlers[settlerCount].GetComponent<Animator>().Play("High_Rhythm_Dance_" + num.ToString("00"));
				settlerCount++;
				// Stops once every slot under settlerPositionGroup holds a dancer.
				if (settlerCount >= settlerPositionGroup.childCount)
				{
					break;
				}
			}
		}
		int num2 = 0;
		// This pass covers every settler, not just those given a dancer; each gets +25 hunger and
		// +25 happiness and is counted.
		foreach (Character character2 in CharacterManager.instance.characters)
		{
			if (character2.isSettler)
			{
				character2.hunger += 25f;
				character2.happiness += 25f;
				num2++;
			}
		}
		Toolbox.instance.setCamera(8, true);
		CanvasGlobal.instance.letterbox.SetText(LoadMessageStrings.GetKey("Party_TextOverBottomBlackBar"));
		// With no settlers the default letterbox text is replaced.
		if (num2 == 0)
		{
			CanvasGlobal.instance.letterbox.SetText(LoadMessageStrings.GetKey("PartyNoSettlers_TextOverBottomBlackBar"));
		}
		vcam.SetActive(value: true);
		foreach (GameObject gameObject in objsToHideWhenDancing)
		{
			gameObject.SetActive(value: false);
		}
		Game.current.moonPartiesThrown++;
		AchievementManager.instance.GainAchievement(AchievementType.MoonDanceParty);
		StartCoroutine(EndPartyCR());
	}

	private IEnumerator EndPartyCR()
	{
		// Dance for 9 seconds, then a 1-second fade, so the party lasts 10 seconds before cleanup.
		yield return new WaitForSeconds(9f);
		Singleton<FadeBlackscreen>.instance.FadeToBlack(1f);
		yield return new WaitForSeconds(1f);
		EndParty();
	}

	[Button]
	private void EndParty()
	{
		// Destroys only the first settlerCount entries of settlers.
		for (int i = 0; i < settlerCount; i++)
		{
			Object.Destroy(settlers[i]);
		}
		settlerCount = 0;
		isPartying = false;
		moonPitCenterRotateScript.enabled = false;
		vcam.SetActive(value: false);
		Toolbox.instance.resetCamera();
		foreach (GameObject gameObject in objsToHideWhenDancing)
		{
			gameObject.SetActive(value: true);
		}
	}
}
