/*
 * Makes a dummy settler look like another Character for a separate preview camera. SetCharacter
 * copies sex, avatar, model, skin color, traits and overlays, then turns the camera off and back
 * on after the frame ends. Start replays the copy when a target was set earlier.
 */
using System.Collections;
using UnityEngine;

public class DummyVisualSettler : MonoBehaviour
{
	public RigController rigController;

	public TraitEffects traitEffects;

	public Character character;

	public Camera dummyCamera;

	public GameObject bot;

	public GameObject penguin;

	public Character characterToCopy { get; private set; }

	private void Reset()
	{
		rigController = GetComponent<RigController>();
		traitEffects = GetComponent<TraitEffects>();
		character = GetComponent<Character>();
		penguin = base.transform.Find("AnimalTransformations").Find("Penguin").gameObject;
	}

	public void SetCharacter(Character characterToCopy)
	{
		this.characterToCopy = characterToCopy;
		character.isMale = characterToCopy.isMale;
		if (characterToCopy.isHuman)
		{
			rigController.SetAvatar(characterToCopy.rig.currentAvatar);
			if (characterToCopy.rig.currentAvatar == AvatarType.PolyperfectAvatar)
			{
				rigController.SetPolyperfectCharacter(characterToCopy.rig.activePolyperfectModelIndex);
			}
			else if (characterToCopy.rig.isSyntyCharacter)
			{
				rigController.SetSyntyCharacter(characterToCopy.rig.activeSyntyModelIndex, characterToCopy.rig.currentAvatar);
			}
			rigController.SetSkinColor(characterToCopy.rig.skinColor);
			traitEffects.SetPermanentTraits(characterToCopy.traitEffects.permTraits);
			traitEffects.SetTemporaryTraits(characterToCopy.traitEffects.tempTraits);
			character.vampiricBuffDuration = characterToCopy.vampiricBuffDuration;
		}
		else
		{
			rigController.SetAvatar(AvatarType.Invisible);
		}
		bot.SetActive(characterToCopy.isBot);
		penguin.SetActive(characterToCopy.isPenguin);
		// Disabling the camera now and re-enabling it in EnableCameraCR means it skips rendering
		// for the rest of this frame.
		dummyCamera.enabled = false;
		StartCoroutine(EnableCameraCR());
	}

	private IEnumerator EnableCameraCR()
	{
		yield return new WaitForEndOfFrame();
		dummyCamera.enabled = true;
	}

	private void Start()
	{
		if (characterToCopy != null)
		{
			SetCharacter(characterToCopy);
		}
	}
}
