/*
 * Temporarily turns a player or settler into an animal, a magic creature, or, for the player only,
 * another model, for transformDuration seconds. objs holds the forms by slot, with slot 0 as the
 * person. Transform shows only the slot given by the AnimalType cast to int, and EndTransform goes
 * back to slot 0. Each start goes through HideVisualMeshesPlayAudioAndEndTransformAfterDuration,
 * whose coroutine calls EndTransform when the time runs out. Starting a new form while transformed
 * ends the old one first. Update runs only while enabled, that is while transformed, and drives
 * the animal's animator from the person's Forward value and dancing state. Initialize has to run
 * before the other methods because it caches the components they use.
 */
using System.Collections;
using NaughtyAttributes;
using UnityEngine;

public class TransformIntoChick : MonoBehaviour
{
	Character c;
	/// <summary>
	/// Slot 0 is the person, and slots 1 to 7 are chick, penguin, rabbit, mouse, frog, cow and
	/// parrot, as Initialize reads them.
	/// </summary>
	public GameObject[] objs;

	AnimalType currentAnimal;
	Animator personAnimator;
	Animator chickAnimator;
	Animator penguinAnimator;
	Animator rabbitAnimator;
	Animator mouseAnimator;
	Animator frogAnimator;
	Animator cowAnimator;
	Animator parrotAnimator;
	
	[Header("Player")]
	[Tooltip("Only exists on player prefab to activate trader models")]
	public GameObject[] syntyAnimators;

	/// <summary>
	/// Reads the polyperfect geometry group, which Initialize assigns only for the player.
	/// </summary>
	public int polyperfectModelCount => polyPerfectAnimator.geometryGroup.childCount;
	public int syntyModelCount => syntyAnimators.Length;

	PlayerFakePolyperfectAnimator polyPerfectAnimator;
	GameObject polyPerfect;
	Creature creature;
	/// <summary>
	/// The possessed NPC, hidden with its AI paused until EndTransform shows it again, moves it to
	/// our position and clears this field.
	/// </summary>
	Character otherNpcWeTransformedInto;

	/// <summary>
	/// True from the start of any transformation until EndTransform runs.
	/// </summary>
	public bool isTransformed { get; private set; }
	/// <summary>
	/// Set for possessions and creature forms, and cleared in EndTransform together with
	/// isTransformed.
	/// </summary>
	public bool isTransformedIntoSettlerOrMagicCreature { get; private set; }

	[Button(enabledMode: EButtonEnableMode.Always)]
	private void AssignObjs()
	{
		// Editor button that fills slots 1 onward from this transform's children in order, leaving
		// slot 0 unset in the new array.
		var t = transform;
		objs = new GameObject[t.childCount + 1];
		for (int i = 0; i < t.childCount; i++)
		{
			objs[i + 1] = t.GetChild(i).gameObject;
		}
	}

	bool isInitialized;

	/// <summary>
	/// Each of these reports whether its slot's object is active. Only the first six slots have
	/// such a property.
	/// </summary>
	public bool IsHuman
	{
		get { return objs[0].activeSelf; }
	}
	public bool IsChick
	{
		get { return objs[1].activeSelf; }
	}
	public bool IsPenguin
	{
		get { return objs[2].activeSelf; }
	}
	public bool IsRabbit
	{
		get { return objs[3].activeSelf; }
	}
	public bool IsMouse
	{
		get { return objs[4].activeSelf; }
	}
	public bool IsFrog
	{
		get { return objs[5].activeSelf; }
	}

	int currentIndex;
	/// <summary>
	/// Seconds before EndTransformCR ends the form.
	/// </summary>
	float transformDuration = 30f;

	void Start()
	{
		Initialize();
	}

	public void Initialize()
	{
		// this can be called externally instead of start,
		// because we might want to run this code early (before Start - e.g. if we're converting a bandit into a snowman or pirate)
		if (isInitialized)
		{
			// Repeated calls return here, so an early external call and the later Start do not run
			// this setup twice.
			return;
		}

		// Searches parents including inactive ones, since this object may sit under a disabled
		// hierarchy.
		c = GetComponentInParent<Character>(true);
		if (c.isPlayer)
		{
			// The creature and the polyperfect models are looked up only on the player; the
			// creature and model methods depend on them.
			creature = c.GetComponentInChildren<Creature>(true);
			polyPerfectAnimator = c.GetComponentInChildren<PlayerFakePolyperfectAnimator>(true);
			polyPerfect = polyPerfectAnimator.gameObject;
		}

		personAnimator = c.animator;

		// index 0 is themselves
		chickAnimator = objs[1].GetComponent<Animator>();
		penguinAnimator = objs[2].GetComponent<Animator>();
		rabbitAnimator = objs[3].GetComponentInChildren<Animator>();
		mouseAnimator = objs[4].GetComponent<Animator>();
		frogAnimator = objs[5].GetComponent<Animator>();
		cowAnimator = objs[6].GetComponent<Animator>();
		parrotAnimator = objs[7].GetComponent<Animator>();
		
		// Disabled so Update stays idle until Transform enables it.
		enabled = false;
		objs[3].GetComponent<Rabbit>().SetGender(c.isMale);
		
		isInitialized = true;
	}

	void Update()
	{
		// A Forward value of 0.6 or more counts as running for most animals; the parrot uses 0.5.
		var forward = personAnimator.GetFloat("Forward");
		if (currentAnimal == AnimalType.Chick)
		{
			chickAnimator.SetBool("isRunning", forward >= 0.6f || c.isDancing);
		}
		else if (currentAnimal == AnimalType.Penguin)
		{
			penguinAnimator.SetBool("isDancing", c.isDancing);
			if (forward >= 0.6f)
			{
				// The penguin's animation plays 1.5 times faster while running.
				penguinAnimator.speed = 1.5f;
				penguinAnimator.SetBool("isRunning", true);
			}
			else
			{
				penguinAnimator.speed = 1f;
				penguinAnimator.SetBool("isRunning", false);
			}
		}
		else if (currentAnimal == AnimalType.Rabbit)
		{
			rabbitAnimator.SetBool("isRunning", forward >= 0.6f || c.isDancing);
		}
		else if (currentAnimal == AnimalType.Mouse)
		{
			mouseAnimator.SetBool("isRunning", forward >= 0.6f || c.isDancing);
		}
		else if (currentAnimal == AnimalType.Frog)
		{
			frogAnimator.SetBool("isJumping", forward >= 0.6f); // not sure why we're using this bool
			frogAnimator.SetBool("isRunning", c.isDancing); // not sure why we're using this bool
		}
		else if (currentAnimal == AnimalType.Cow)
		{
			cowAnimator.SetBool("isRunning", forward >= 0.6f || c.isDancing);
		}
		else if (currentAnimal == AnimalType.Parrot)
		{
			var b = forward >= 0.5f;
			parrotAnimator.SetBool("isFlying", b);
			parrotAnimator.SetBool("isEating", c.isDancing); // oof, not sure why we're using this bool
			
			// quest notes mention them clipping into the ground when you run as a Parrot
			// so I'm no longer actually using these bools for their proper purpose
			parrotAnimator.transform.localPosition = new Vector3(0, b ? 0.2f : 0f, 0f);
		}
	}

	public void Transform(AnimalType animalType)
	{
		// Only players and settlers can take animal forms.
		if (!c.isPlayer && !c.isSettler)
		{
			return;
		}

		// A mirror clone is first returned to its own look and its MirrorClones buff is removed.
		// For the player this happens before the ableToMove check below, so the revert occurs even
		// when the transform is refused.
		if (c.isMirrorClone)
		{
			// revert back (even if we're a clone, we're allowed to be someone else)
			c.StopCoroutine(c.RevertToNonCloneAppearanceCR(0f));
			c.RevertToNonCloneAppearance();
			
			// end mirror clone buff since we've now been forcefully reverted back to our original form
			var b = Toolbox.instance.buffManager;
			foreach (var buff in b.currentBuffs)
			{
				if (buff.buffType == BuffType.MirrorClones)
				{
					Toolbox.instance.buffManager.RemoveBuff(buff);
					// the buff's RevertToNonCloneAppearance() will no longer run because we call RemoveBuff
					break;
				}
			}
		}
		
		if (c.isPlayer && !c.ableToMove)
		{
			return;
		}

		// Ends the current form first, so the creature, models and any possessed NPC are restored
		// before the new form starts.
		if (isTransformed)
		{
			StopAllCoroutines();
			EndTransform();
		}

		currentIndex = (int)animalType;
		// Set before the start routine below so PlayAudio picks the new animal's sound.
		currentAnimal = animalType;
		
		if (c.isInteracting)
		{
			c.StopInteracting();
		}
		
		// Enabling the component starts Update, and interaction stays off until EndTransform.
		enabled = true;
		c.ableToInteract = false;
		HideVisualMeshesPlayAudioAndEndTransformAfterDuration();

		var i = 0;
		// Only the slot whose position equals currentIndex stays active. For example, an index of
		// 3 leaves only objs[3], the rabbit by Initialize's layout, visible and hides the person
		// in slot 0.
		foreach (var go in objs)
		{
			go.SetActive(i == currentIndex);
			i++;
		}

		// achievements
		if (animalType == AnimalType.Chick)
		{
			AchievementManager.instance.GainAchievement(AchievementType.TurnIntoChicken);
		}
		else if (animalType == AnimalType.Frog)
		{
			AchievementManager.instance.GainAchievement(AchievementType.TurnIntoFrog);
		}
		else if (animalType == AnimalType.Penguin)
		{
			AchievementManager.instance.GainAchievement(AchievementType.TurnIntoPenguin);
		}
		else if (animalType == AnimalType.Rabbit)
		{
			AchievementManager.instance.GainAchievement(AchievementType.TurnIntoRabbit);
		}
		else if (animalType == AnimalType.Mouse)
		{
			AchievementManager.instance.GainAchievement(AchievementType.TurnIntoMouse);
		}
		else if (animalType == AnimalType.Cow)
		{
			AchievementManager.instance.GainAchievement(AchievementType.TurnIntoCow);
		}
		else if (animalType == AnimalType.Parrot)
		{
			AchievementManager.instance.GainAchievement(AchievementType.TurnIntoParrot);
		}
	}

	/// <summary>
	/// Possession is refused when the target is missing, when we cannot move, or when the target is
	/// interacting or passed out. A creature target copies its creature type; otherwise the
	/// target's active polyperfect model index is copied, which only the player can use. The target
	/// is then hidden with its AI paused, and we take its position and rotation.
	/// </summary>
	public void Transform(Character npcCharacter)
	{
		if (npcCharacter == null)
		{
			return;
		}
		
		if (!c.ableToMove)
		{
			return;
		}
		
		if (npcCharacter.isInteracting || npcCharacter.isPassedOut)
		{
			return;
		}
		
		if (isTransformed)
		{
			StopAllCoroutines();
			EndTransform();
		}
		
		otherNpcWeTransformedInto = npcCharacter;
		
		// turn into a thing that looks like the character we're possessing, somehow
		if (npcCharacter.isCreature)
		{
			TransformIntoCreature(npcCharacter.creature.creatureType);
		}
		else
		{
			if (npcCharacter.rig)
			{
				TransformIntoPolyperfectModel(npcCharacter.rig.activePolyperfectModelIndex);
			}
		}
		
		otherNpcWeTransformedInto.Hide();
		otherNpcWeTransformedInto.agentAi.PauseAI();
		c.Teleport(npcCharacter.transform.position);
		c.transform.rotation = npcCharacter.transform.rotation;
		CharacterManager.instance.deselectCharacter();
		HideVisualMeshesPlayAudioAndEndTransformAfterDuration();
		isTransformedIntoSettlerOrMagicCreature = true;
		
		MessageScript.instance.DisplayMessageOnEnglishOnly("You possessed {0}", otherNpcWeTransformedInto.displayName);
	}

	public void TransformIntoCreature(CreatureType creatureType)
	{
		// Uses the creature that Initialize assigns only for the player.
		creature.SetCreatureType(creatureType);
		creature.gameObject.SetActive(true);
		HideVisualMeshesPlayAudioAndEndTransformAfterDuration();
		isTransformedIntoSettlerOrMagicCreature = true;
		
		// achievements
		if (AchievementManager.instance)
		{
			AchievementManager.instance.GainAchievement(AchievementType.MagicCreature);
			if (creatureType == CreatureType.Whale)
			{
				AchievementManager.instance.GainAchievement(AchievementType.MagicWhale);
			}
		}
	}

	/// <summary>
	/// Hides the character and every Synty and polyperfect model, then shows the one polyperfect
	/// child at the given index.
	/// </summary>
	public void TransformIntoPolyperfectModel(int polyperfectIndex)
	{
		if (!c.isPlayer)
		{
			return;
		}
		
		c.Hide();
		HideSyntyAndPolyperfectModels();
		polyPerfectAnimator.ActivateChild(polyperfectIndex);
		polyPerfect.SetActive(true);
	}

	public void TransformIntoSyntyModel(int syntyModelIndex)
	{
		if (!c.isPlayer)
		{
			return;
		}
		
		c.Hide();
		HideSyntyAndPolyperfectModels();
		// Turns on only the chosen Synty object and its parent; the other parents were switched
		// off by HideSyntyAndPolyperfectModels.
		for (var i = 0; i < syntyAnimators.Length; i++)
		{
			syntyAnimators[i].gameObject.SetActive(i == syntyModelIndex);

			if (i == syntyModelIndex)
			{
				syntyAnimators[i].transform.parent.gameObject.SetActive(true);
			}
		}
	}

	private void HideSyntyAndPolyperfectModels()
	{
		if (!c.isPlayer)
		{
			return;
		}

		polyPerfect.SetActive(false);
		polyPerfectAnimator.ActivateChild(-1);

		for (int i = 0; i < syntyAnimators.Length; i++)
		{
			syntyAnimators[i].gameObject.SetActive(false);
			syntyAnimators[i].transform.parent.gameObject.SetActive(false);
		}
	}

	void HideVisualMeshesPlayAudioAndEndTransformAfterDuration()
	{
		// Shared start for every timed form. StopAllCoroutines before StartCoroutine means each
		// call restarts the full transformDuration window.
		isTransformed = true;
		c.Hide();
		ObjectPool.createObject("DustExplosion", null, transform.position);
		PlayAudio();
		StopAllCoroutines();
		StartCoroutine(EndTransformCR());
	}

	IEnumerator EndTransformCR()
	{
		yield return new WaitForSeconds(transformDuration);
		EndTransform();
	}

	public void EndTransform()
	{
		// Resets the flags, disables Update and allows interaction again before the visuals are
		// restored.
		isTransformed = isTransformedIntoSettlerOrMagicCreature = false;
		enabled = false;
		c.ableToInteract = true;

		if (creature)
		{
			creature.gameObject.SetActive(false);
		}
		if (polyPerfect)
		{
			polyPerfect.SetActive(false);
		}

		HideSyntyAndPolyperfectModels();
		c.Show();
		
		// The dust effect and sound play only in a game scene while character selection is not
		// open. PlayAudio still reads the outgoing animal here, because currentAnimal is reset
		// further down.
		var specialScene = Scenes.isGameScene && CharacterSelection.instance && CharacterSelection.instance.isOpen;

		if (Scenes.isGameScene && !specialScene)
		{
			ObjectPool.createObject("DustExplosion", null, transform.position);
			PlayAudio();
		}

		currentIndex = 0;
		currentAnimal = AnimalType.Human;
		var i = 0;
		foreach (var go in objs)
		{
			go.SetActive(i == currentIndex);
			i++;
		}

		// Places the possessed NPC where we stand with our rotation, resumes its AI and clears the
		// reference so a later end does not move it again.
		if (otherNpcWeTransformedInto != null)
		{
			otherNpcWeTransformedInto.Show();
			otherNpcWeTransformedInto.Teleport(transform.position);
			otherNpcWeTransformedInto.transform.rotation = transform.rotation;
			otherNpcWeTransformedInto.agentAi.ResumeAI();
			otherNpcWeTransformedInto = null;
		}
	}

	void PlayAudio()
	{
		// Settlers transform silently. Animals without a case, such as the frog, and the human
		// form fall through to the default sound.
		if (c.isSettler)
		{
			return;
		}

		switch (currentAnimal)
		{
			case AnimalType.Chick:
				AudioPlayer.PlaySound(8);
				break;
			case AnimalType.Penguin:
				AudioPlayer.PlaySound(9);
				break;
			case AnimalType.Rabbit:
				AudioPlayer.PlaySound(8);
				break;
			case AnimalType.Mouse:
				AudioPlayer.PlaySound(12);
				break;
			case AnimalType.Cow:
				AudioPlayer.PlaySound(17);
				break;
			case AnimalType.Parrot:
				AudioPlayer.PlaySound(18);
				break;
			default:
				AudioPlayer.PlaySound(16);
				break;
		}
	}
}
