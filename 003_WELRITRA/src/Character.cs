/*
 * Holds the state of one in-game person (the player, a settler, a bot, a parrot, a penguin or a
 * creature): needs, buffs, cooldowns, assignment and flags, plus the timed coroutines that refill
 * needs while the person uses a building. Awake caches components and, through Initialize,
 * registers the person with a CharacterManager; Start then records move speed, sets names, loads
 * appearance and adds players to the network player list. Assigning a building or prop goes
 * through a public method that runs the change locally offline or sends a Photon RPC to every
 * client online, so each client's assignment lists match. UpdateAbilityToMove,
 * enableMovement/disableMovement and Hide/Show switch controllers, physics and colliders together.
 * OnPhotonSerializeView streams stats, appearance and job state from the owning client to the
 * others.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cinemachine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using NaughtyAttributes;
using PlayFab.ClientModels;
using Random = UnityEngine.Random;

using System;
using UnityStandardAssets.Characters.ThirdPerson;

[SelectionBase]
public class Character : Entity, IPunObservable {
	/// <summary>
	/// Cooldown lengths for the matching cooldown fields below; of these, only EAT_COOLDOWN is read
	/// in this class, when eatCR starts a meal.
	/// </summary>
	public const int EAT_COOLDOWN = 0;
	public const int PRAY_COOLDOWN = 300;
	public const int SLIDE_COOLDOWN = 960;
	public const int DANCE_COOLDOWN = 960;
	public const int GAZEBO_COOLDOWN = 48;
	public const int RIDEBULL_COOLDOWN = 1440;
	public const int BAR_COOLDOWN = 150;

	/// <summary>
	/// Need limits read by isFatigued: hunger or thirst under HUNGER_AND_THIRST_THRESHOLD, or rest
	/// under REST_THRESHOLD, makes a settler count as fatigued.
	/// </summary>
	public const int HUNGER_AND_THIRST_THRESHOLD = 20;
	public const int HAPPINESS_THRESHOLD = 5;
	public const int REST_THRESHOLD = 13;
	public const int REST_REPLENISH_THRESHOLD = 30;
	/// <summary>
	/// Offline there is one local machine, so every player character is local. Online, photonPlayer
	/// must already be set (Awake does this before enableMovement) or this throws.
	/// </summary>
	public bool isLocalPlayer => PhotonNetwork.OfflineMode ? isPlayer : isPlayer && photonPlayer.IsLocal;
	public bool isPlayer;
	public int pitchType;

	[ReadOnly]
	public bool isInteracting;
	[Tooltip("Whether player is in process of catching a fish in boathouse (playing fishing animation)")]
	public bool isFishing;
	/// <summary>
	/// True while interacting with a building that is not currently refilling any stat, so eating,
	/// drinking, sleeping, healing or charging never count as work.
	/// </summary>
	public bool isWorking => isInteracting && !isGainingAnyStatFromUsingBuilding;
	[ReadOnly]
	public bool isDrinkingAtBar;

	[Tooltip("Whether to call Initialize and add this character to CharacterManager.characters. Set to false for CattlemanJosh in GameScene, Set to false in test scenes and dummy visual settlers.")]
	public bool awake = true;

	[Range(0.02f, 15)]
	public float speedMult = 1;

	/// <summary>
	/// Separate speed factors. Nothing in this class combines them; the only one written here is
	/// deckSpeedMult, by UpdateDeckSpeedMultCR.
	/// </summary>
	public float totalSpeedMult = 1;
	public float happinessSpeedMult = 1;
	public float fatigueSpeedMult = 1;
	[Tooltip("Increases if walking on higher quality decks")]
	[ReadOnly]
	public float deckSpeedMult = 1;
	public float wizardSpellSpeedMult = 1;
	public float wizardSpellProductivityMult = 1;

	/// <summary>
	/// Offline this is always false. Online it is true only for a player character owned by another
	/// client, and it relies on photonPlayer set in Awake.
	/// </summary>
	public bool isOtherPlayer => PhotonNetwork.OfflineMode ? false : isPlayer && !photonPlayer.IsLocal;

	[ReadOnly]
	public bool isMale;
	public bool isHuman => characterType == CharacterType.Human;
	public bool isSettler => characterType == CharacterType.Human && !isPlayer;
	public bool isBot => characterType == CharacterType.Bot;
	public bool isParrot => characterType == CharacterType.Parrot;
	public bool isPenguin => characterType == CharacterType.Penguin;
	/// <summary>
	/// Settlers need a house unless they are clones or have the Beach_Bum permanent trait.
	/// isHomeless combines this with hasHouse.
	/// </summary>
	public bool needsHouse => isSettler && !isClone && !IsAquaman;
	public bool isOnFishingVillage => island == (int)IslandType.Fishing_Village;

	[Header("Priorities")]
	public List<BuildingType> excludedBuildings = new List<BuildingType>();

	public bool canWorshipPlayerStatues => isHuman;

	public bool canWearEquipment => isSettler || isBot;
	public string pronoun => isMale ? "he" : "she";
	/// <summary>
	/// True for every character type except parrots.
	/// </summary>
	public bool cannotDeliverToIslands => characterType != CharacterType.Parrot;

	public bool hasEquipEffects => equipEffects != null;

	public bool isUsingTeleporter;
	public Sprite portraitSprite;
	public NavMeshAgent agent;
	public Animator animator;
	public Speaker speaker;
	public CharCanvas charCanvas;
	public PhotonView photonView;
	public ChatBubble chatBubble;
	public UnityEngine.UI.Image chatIcon;
	public CapsuleCollider capsuleCollider;
	public CapsuleCollider triggerCollider;
	public Rigidbody rb;
	public RigController rig;
	public TraitEffects traitEffects;
	public EquipEffects equipEffects;
	public PlayerSkin playerSkin;
	public TransformIntoChick transformIntoChick;
	/// <summary>
	/// Cached lazily. When the object has no Parrot component the cache stays null, so every access
	/// repeats GetComponent.
	/// </summary>
	Parrot _parrot;
	public Parrot parrot {
		get {
			if (_parrot == null)
				_parrot = GetComponent<Parrot>();
			return _parrot;
		}
	}

	public Creature creature;

	[Header("Weapons")]
	public Weapons weapons;

	[Header("Max stats")]
	public int maxHappiness = 100;
	public int maxHunger = 100;
	public int maxThirst = 100;

	/// <summary>
	/// Birds take the parrot's name. Everyone else uses charName, wrapped in the localized "Hobo"
	/// format while homeless, and in the editor the character index is appended in smaller text.
	/// </summary>
	public string displayName {
		get {
			if (!isBird)
				return (isHomeless ? string.Format(LoadNameStrings.GetKey("Hobo"), charName) : charName)
					+ (Application.isEditor ? $"<size=70%>{index}</size>" : "");
			else
				return parrot.charName;
		}
	}

	[Header("Player Components")]
	[SerializeField]
	public ThirdPersonUserControl thirdPersonUserControl;
	[SerializeField]
	public ThirdPersonCharacter thirdPersonCharacter;
	[SerializeField]
	public AICharacterControl aiCharacterControl;

	[Header("NPC Components")]
	public AccessoryManager accessoryManager;
	public AgentAI agentAi;
	public BHAgentAI bhAgentAi;
	public CarryItem carryItem;
	public Dancer dancer;

	public CharacterFire characterFire;

	/// <summary>
	/// Whole days since arrival, taken from the current game's survived-day count, so it is 0 on
	/// the arrival day.
	/// </summary>
	public int age => Game.current.daysSurvived - dayArrived;

	public AudioClip collectSnd;
	public cakeslice.Outline[] outlines;

	public float wizardSpeedSpellDuration;


	[Header("Stats (Auto Assigned)")]
	public float health = 100;
	public float workSpeed = 1;
	public int stateType;
	public float nextInteractionProgressMultiplier = 1f;
	public bool ableToInteract = true;

	[Header("School")]
	public Learner learner;
	/// <summary>
	/// Set once in Awake from whether a Learner component exists. isInSchool checks it before
	/// touching learner, so learner is never read when it is missing.
	/// </summary>
	public bool canLearnNewTraitsAndLevelThemUp { get; private set; }
	public float happiness;
	/// <summary>
	/// A needs record the character panel's debug buttons play with.
	/// </summary>
	public CharacterSaveData csd = new CharacterSaveData();
	public float hunger;
	public float thirst;
	public float rest;
	public float electricity;

	[ReadOnly]
	public float iceCreamBuffDuration;
	[ReadOnly]
	public float productiveBuffDuration;
	[ReadOnly]
	public float motivatedBuffDuration;
	[ReadOnly]
	public float vampiricBuffDuration;
	public float durationWhipped = 0;
	// Magic Clone
	public float cloneDuration;
	public float skeletonDuration;
	public bool isClone;
	public bool isMirrorClone;
	public bool isSkeleton;
	public int dayArrived;

	[HideInInspector]
	public bool isHungry, isThirsty, isUnhappy, isSleepy, hasLowPower, canPlayLowPowerVoices;

	/// <summary>
	/// Alf and Zoologist are checked among all current traits, while Moon_Bunny, Beach_Bum and
	/// Sailor_Bob must be permanent traits. With no TraitEffects, all of these are false.
	/// </summary>
	public bool IsAlf => HasTrait(TraitType.Alf);
	public bool IsZoologist => HasTrait(TraitType.Zoologist);
	public bool IsMoonBunny => HasPermTrait(TraitType.Moon_Bunny);
	public bool IsAquaman => HasPermTrait(TraitType.Beach_Bum);
	public bool IsSailorBob => HasPermTrait(TraitType.Sailor_Bob);
	public bool IsSpecialCharacter => IsAlf || IsZoologist || IsMoonBunny || IsSailorBob || IsAquaman || isPenguin;

	CharacterManager characterManager;
	#region Interactions
	public float eatCooldown;
	public float drinkCooldown;
	public float prayCooldown;
	public float slideCooldown;
	public float danceCooldown;
	public float gazeboCooldown;
	public float rideBullCooldown;
	public float barCooldown;
	public BuildingScript interactedBuilding, interactedBar;
	public PlaceableObject interactedProp;
	public BuildingScript assignedBuilding;
	public PlaceableObject assignedProp;
	public StandHere standHere;
	public DrinkHere drinkHere;
	#endregion

	[HideInInspector]
	public float baseMoveSpeed;

	public Player photonPlayer;
	public bool isCreature => characterType == CharacterType.Creature;

	/// <summary>
	/// Same lazy cache as parrot: it stays null, and GetComponent runs again on each access, for
	/// characters without a Human component.
	/// </summary>
	Human _human;
	/// <summary>
	/// Will return NULL if this character is NOT a human.
	/// </summary>
	public Human human {
		get {
			if (_human == null)
				_human = GetComponent<Human>();
			return _human;
		}
	}

	Bot _bot;
	/// <summary>
	/// Will return NULL if this character is NOT a bot.
	/// </summary>
	public Bot bot {
		get {
			if (_bot == null)
				_bot = GetComponent<Bot>();
			return _bot;
		}
	}

	public int isOnDanceFloor;
	public bool isDancing;
	public bool isEating;
	public bool isDrinking;
	public bool isRecovering;
	/// <summary>
	/// Set by gainStatCR and GainElectricityCR and cleared only in StopGainingStat. It keeps
	/// isFatigued false and isGainingAnyStatFromUsingBuilding true while a building refills a stat.
	/// </summary>
	bool isGainingMiscellaneousStatFromUsingBuilding;

	public bool isInjured => health < 100 && isHuman;

	/// <summary>
	/// for Settlers
	/// </summary>
	public bool isFatigued => (hunger < HUNGER_AND_THIRST_THRESHOLD || thirst < HUNGER_AND_THIRST_THRESHOLD || rest < REST_THRESHOLD || isInjured) &&
		!isEating && !isDrinking && !isGainingMiscellaneousStatFromUsingBuilding && !isInteracting;

	public bool isGainingAnyStatFromUsingBuilding =>
		isEating || isDrinking || isResting || isGainingHappiness || isGainingMiscellaneousStatFromUsingBuilding ||
		isGainingSleep || isGainingPower || isRecovering;

	public Homestead assignedHouse;
	/// <summary>
	/// Changed only by AssignHouse and UnassignHouse, which keep it in step with assignedHouse.
	/// </summary>
	bool hasHouse;
	public bool isHomeless => !hasHouse && needsHouse;

	public bool canLoseHungerThirst;
	LoseHungerThirstHappiness _loseHungerThirstHappiness;
	public LoseHungerThirstHappiness loseHungerThirstHappiness => _loseHungerThirstHappiness;

	public bool isFisherman;
	public Vector3 defaultScale;


	public void AssignHouse(Homestead house) {
		hasHouse = true;
		assignedHouse = house;
	}

	public void UnassignHouse() {
		hasHouse = false;
		assignedHouse = null;
	}

	bool hasLoadedAppearance;
	/// <summary>
	/// Turns this character into a copy of the local player: the player's avatar gender and full
	/// appearance, including mirrored traits. All needs are set to 100, and the AI stops seeking
	/// needs and accepting building assignments, so the clone only works for cloneDuration.
	/// </summary>
	public void SetIsClone(float _cloneDuration) {
		isClone = true;
		cloneDuration = _cloneDuration;

		Character player = Toolbox.instance.player.character;
		rig.SetAvatar(player.isMale ? AvatarType.Poly1 : AvatarType.Poly2);
		playerSkin = GetComponentInChildren<PlayerSkin>();
		hunger = thirst = rest = happiness = 100;
		agentAi.tryToMeetNeeds = agentAi.canBeAssignedToBuildings = false;
		LoadAppearance(true);
	}

	/// <summary>
	/// A temporary look-alike of the local player. Only settlers that are not already a clone, a
	/// skeleton or under a vampiric buff are changed. Traits are not mirrored
	/// (LoadAppearance(false)), so only the look changes.
	/// </summary>
	public void SetIsMirrorClone(float _cloneDuration) {
		if (!isSettler) {
			return;
		}
		if (isClone || isSkeleton) {
			return;
		}
		if (vampiricBuffDuration > 0) {
			return;
		}

		isMirrorClone = true;

		Character player = Toolbox.instance.player.character;
		rig.SetAvatar(player.isMale ? AvatarType.Poly1 : AvatarType.Poly2);
		playerSkin = GetComponentInChildren<PlayerSkin>();
		if (playerSkin == null) {
			UnityEngine.Debug.LogError(name + " has no active child PlayerSkin? Fail to SetIsMirrorClone.");
			return;
		}
		LoadAppearance(false);
		// Schedules the revert. The wait is on this MonoBehaviour, so it is cancelled if the
		// object is disabled or destroyed first.
		StartCoroutine(RevertToNonCloneAppearanceCR(_cloneDuration));
	}

	public IEnumerator RevertToNonCloneAppearanceCR(float _cloneDuration) {
		yield return new WaitForSeconds(_cloneDuration);
		// Clears the flag and rebuilds the trait result through
		// TraitEffects.RecalculateFinalTraits.
		RevertToNonCloneAppearance();
	}

	public void RevertToNonCloneAppearance() {
		isMirrorClone = false;
		traitEffects.RecalculateFinalTraits();
	}

	/// <summary>
	/// Needs TraitEffects because the skeleton state is applied by recalculating final traits after
	/// the flag is set; the order matters, since RecalculateFinalTraits runs after isSkeleton
	/// becomes true.
	/// </summary>
	public void SetIsSkeleton(float _skeletonDuration) {
		if (traitEffects == null) {
			UnityEngine.Debug.LogError(name + " cannot be converted into a skeleton! [Character.cs]");
			return;
		}
		isSkeleton = true;
		skeletonDuration = _skeletonDuration;
		traitEffects.RecalculateFinalTraits();

		if (IsAlf)
			AchievementManager.instance.GainAchievement(AchievementType.TurnAlfIntoASkeleton);
	}
	/// <summary>
	/// Moves the character, and any attached parrot, to an island. Settlers recalculate traits, and
	/// arriving at the fishing village makes them fishermen. Nothing here clears isFisherman when
	/// they leave.
	/// </summary>
	public void SetIsland(int island) {
		this.island = island;
		if (parrot)
			parrot.SetIsland(island);
		if (isSettler) {
			if (traitEffects)
				traitEffects.RecalculateFinalTraits();
			if (island == (int)IslandType.Fishing_Village)
				isFisherman = true;
		}
	}

	[ContextMenu("Editor Assign Variables")]
	void EditorAssignVariables() {
		agent = GetComponent<NavMeshAgent>();
		animator = GetComponentInChildren<Animator>();
		capsuleCollider = GetComponent<CapsuleCollider>();
		rb = GetComponent<Rigidbody>();
		agentAi = GetComponent<AgentAI>();
		bhAgentAi = GetComponent<BHAgentAI>();
		speaker = GetComponent<Speaker>();
		doJobs = GetComponent<DoJobs>();
		rig = GetComponent<RigController>();
		photonView = GetComponent<PhotonView>();
		chatBubble = GetComponentInChildren<ChatBubble>(true);
		chatIcon = chatBubble.transform.Find("ChatIcon").GetComponent<Image>();
		carryItem = GetComponentInChildren<CarryItem>(true);
		if (weapons == null)
			weapons = GetComponentInChildren<Weapons>();
	}

	void OnCollisionEnter(Collision collision) {
		OnCollisionEnterOrTriggerEnter(collision.collider);
	}

	void OnTriggerEnter(Collider other) {
		OnCollisionEnterOrTriggerEnter(other);
	}

	/// <summary>
	/// Handles picking up thrown item boxes for player characters only; collisions and trigger
	/// entries both end here. Other tags are ignored.
	/// </summary>
	void OnCollisionEnterOrTriggerEnter(Collider other) {
		if (other.CompareTag("ItemBox") && isPlayer) {

			ItemBoxThrowable itemBoxThrowable = other.GetComponent<ItemBoxThrowable>();

			ItemBox itembox = itemBoxThrowable.itemBox;


			// Online, only the client that owns the box handles the pickup, so one box is looted
			// once even though every client sees the collision.
			if (!PhotonNetwork.OfflineMode) {
				if (!itemBoxThrowable.photonView.IsMine)
					return;
			}

			// Freshly thrown boxes cannot be looted until they have been alive for their minimum
			// duration.
			if (itemBoxThrowable.durationAlive < itemBoxThrowable.minimumDurationBeforeItCanBeLooted)
				return;

			// Looting is unrestricted when there is no storage panel, no allow-yourself toggle, or
			// the toggle is on.
			bool lootingIsUnrestricted = ItemDropper.instance.storagePanel == null || ItemDropper.instance.allowYourselfToLootToggle == null || ItemDropper.instance.allowYourselfToLootToggle.isOn;

			if (PhotonNetwork.OfflineMode) {
				// If Offline Mode, lootingIsUnrestricted will always be true.
				lootingIsUnrestricted = true;
			}

			// With no Photon player (offline), every box counts as this player's own.
			bool itemBelongsToThisPlayer = photonPlayer == null || itembox.ownerPlayerActorNumber == photonPlayer.ActorNumber;
			print(lootingIsUnrestricted + "||" + itemBelongsToThisPlayer);

			if (!lootingIsUnrestricted && itemBelongsToThisPlayer)
				// Not allowed to loot your own item.
				// You attacked him/her earlier and meant to destroy the item box.
				// Return.
				return;

			// Offline, the item goes straight into the local inventory. Online, an RPC is sent to
			// the character's own client so the item lands in that player's inventory; the box is
			// hidden at once and then network-destroyed.
			if (PhotonNetwork.OfflineMode) {
				Inventory.instance.AddItem(itembox.itemType, itembox.quantity);
				Destroy(other.gameObject);
			}
			else {
				photonView.RPC("CollectItemBoxRpc", photonPlayer, (int)itembox.itemType, itembox.quantity);
				other.gameObject.SetActive(false);
				PhotonNetwork.Destroy(other.gameObject);
			}

			ObjectPool.createText("+" + itembox.quantity.ToString() + " " + Item.GetSprite(itembox.itemType), transform.position);
			AudioPlayer.PlaySound(collectSnd);
		}
	}

	[PunRPC]
	void CollectItemBoxRpc(int itemType, int itemAmount) {
		print("Looted:"+itemAmount.ToString() + " "+itemType.ToString());
		Inventory.instance.AddItem((ItemType)itemType, itemAmount);
		ObjectPool.createText("+" + itemAmount.ToString() + " " + Item.GetSprite((ItemType)itemType), transform.position);
		AudioPlayer.PlaySound(collectSnd);
	}

	/// <summary>
	/// A carrier may take a new job only when it is idle on an enabled NavMesh agent, has no job,
	/// is not injured and cannot go to work at its assigned building. A settler whose needs are
	/// below the break limits qualifies only if it is not overworked and has waited idle long
	/// enough.
	/// </summary>
	public bool canTakeJobs => doJobs != null &&
		doJobs.canCarryItems &&
		agent.enabled &&
		!doJobs.hasJob &&
		agentAi.state == CharState.Idle &&
		!isInjured &&
		(
			!hasMinimumStats || isNotOverworkedAndIdlyWaitingLongEnough
		) && !agentAi.CheckIfCanGoToWorkAtAssignedToBuilding();


	/// <summary>
	/// True when a full meal or a full drink fits without overflow and its cooldown has run out.
	/// For example, if a meal restored 30 hunger, hunger must be 70 or less.
	/// </summary>
	public bool hasAvailableNeedToMeet() {
		return (hunger <= 100 - Toolbox.HUNGER_RESTORED_PER_MEAL && eatCooldown <= 0) ||
			(thirst <= 100 - Toolbox.THIRST_RESTORED_PER_WATER && drinkCooldown <= 0);
	}

	/// <summary>
	/// Assignment is sent by building index, which assumes every client's BuildingManager list is
	/// ordered the same way.
	/// </summary>
	public void assignBuilding(BuildingScript bs) {
		if (PhotonNetwork.OfflineMode) {
			assignBuildingRpc(bs.index);
		}
		else {
			photonView.RPC("assignBuildingRpc", RpcTarget.All, bs.index);
		}
	}

	[PunRPC]
	void assignBuildingRpc(int buildingIndex) {
		// An index outside the building list gives null and the assignment is ignored.
		BuildingScript bs = BuildingManager.instance.buildings.ElementAtOrDefault(buildingIndex);
		if (bs == null)
			return;

		assignedBuilding = bs;
		bs.assignedCharacters.Add(this);
		
		if (characterType == CharacterType.Penguin) {
			// Penguins wander around the building they are assigned to.
			GetComponent<Wanderer>().wanderSource = bs.transform;
		}
	}

	/// <summary>
	/// Props are found by PhotonView ID online. Offline they are assigned directly, without a
	/// lookup.
	/// </summary>
	public void assignProp(PlaceableObject bs) {
		if (PhotonNetwork.OfflineMode) {
			AssignPropLocally(bs);
		}
		else {
			photonView.RPC("assignPropRpc", RpcTarget.All, bs.photonView.ViewID);
		}
	}

	[PunRPC]
	void assignPropRpc(int viewId) {
		// Linear search over every placed object. An unknown ID leaves the assignment unchanged.
		foreach (PlaceableObject prop in PlaceObjects.instance.placeableObjects) {
			if (prop.photonView.ViewID == viewId) {
				AssignPropLocally(prop);
				return;
			}
		}
	}

	/// <summary>
	/// Adds the character to the prop's staff and recalculates the prop's stats, which depend on
	/// who is assigned.
	/// </summary>
	void AssignPropLocally(PlaceableObject bs) {
		assignedProp = bs;
		bs.assignedCharacters.Add(this);
		bs.RecalculateStats();

		if (characterType == CharacterType.Penguin) {
			GetComponent<Wanderer>().wanderSource = bs.transform;
		}
	}

	/// <summary>
	/// Prefers the building name, then the prop's display name, then an empty string.
	/// </summary>
	public string assignedBuildingName {
		get {
			if (assignedBuilding != null) 
				return assignedBuilding.name;
			if (assignedProp != null) 
				return assignedProp.displayName;
			return "";
		}
	}

	/// <summary>
	/// False when the character has no TraitEffects, such as non-settlers, instead of throwing.
	/// </summary>
	public bool HasTrait(TraitType traitType) {
		return traitEffects != null && traitEffects.HasTrait(traitType);
	}

	/// <summary>
	/// Searches only permanent traits, so a trait gained another way does not count here.
	/// </summary>
	public bool HasPermTrait(TraitType traitType) {
		if (traitEffects != null) {
			for (int i = 0; i < traitEffects.permTraits.Count; i++) {
				if (traitEffects.permTraits[i].traitType == traitType)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the level of the first matching current trait, or 0 when the trait is absent or
	/// there is no TraitEffects.
	/// </summary>
	public int GetTraitLevel(TraitType traitType) {
		if (traitEffects != null) {
			for (int i = 0; i < traitEffects.traits.Count; i++) {
				if (traitEffects.traits[i].traitType == traitType)
					return traitEffects.traits[i].level;
			}
		}
		return 0;
	}

	public Trait GetPermTrait(TraitType traitType) {
		for (int i = 0; i < traitEffects.permTraits.Count; i++) {
			if (traitEffects.permTraits[i].traitType == traitType)
				return traitEffects.permTraits[i];
		}
		return null;
	}

	/// <summary>
	/// Index of the first current trait, with 0 as the fallback when there are no traits.
	/// </summary>
	public int firstTraitIndex {
		get {
			if (traitEffects == null || traitEffects.traits.Count == 0)
				return 0;
			return traitEffects.traits[0].index;
		}
	}
	/// <summary>
	/// Without TraitEffects, a new empty read-only list is returned, so callers can iterate without
	/// null checks.
	/// </summary>
	public ReadOnlyCollection<Trait> traits {
		get {
			if (traitEffects != null)
				return traitEffects.traits;
			return new List<Trait>().AsReadOnly();
		}
	}

	/// <summary>
	/// Without EquipEffects, a new empty list comes back on each call, so anything added to it is
	/// discarded.
	/// </summary>
	public List<ItemData> equips {
		get {
			if (equipEffects != null)
				return equipEffects.equips;
			return new List<ItemData>();
		}
	}

	public Sprite icon {
		get {
			return SpriteCache.instance.GetComponent<GetSettlerIcon>().GetCharacterIcon(this);
		}
	}

	/// <summary>
	/// The first equipped item type, or the sentinel (ItemType)(-1) when nothing is equipped.
	/// </summary>
	public ItemType firstEquipType {
		get {
			if (equips.Count != 0)
				return equips[0].itemType;
			else
				return (ItemType)(-1);
		}
	}

	public void unassignBuilding() {
		if (PhotonNetwork.OfflineMode) {
			unassignBuildingRpc();
		} else {
			photonView.RPC("unassignBuildingRpc", RpcTarget.All);
		}
	}

	[PunRPC]
	public void unassignBuildingRpc() {
		if (isInteracting && interactedBuilding == assignedBuilding) {
			interactedBuilding.stopInteractingRpc(index);
		}
		if (assignedBuilding != null) {
			assignedBuilding.assignedCharacters.Remove(this);
		}
		assignedBuilding = null;
		if (agentAi.state == CharState.MovingToAssignedBuilding)
			agentAi.state = CharState.Idle;

		if (characterType == CharacterType.Penguin) {
			GetComponent<Wanderer>().wanderSource = this.transform;
		}
	}

	public void unassignProp() {
		if (PhotonNetwork.OfflineMode) {
			unassignPropRpc();
		} else {
			photonView.RPC("unassignPropRpc", RpcTarget.All);
		}
	}

	[PunRPC]
	public void unassignPropRpc() {
		if (isInteracting && interactedProp == assignedProp) {
			interactedBuilding.stopInteractingRpc(index);
		}
		// Removing a worker changes the prop's staffing, so its stats are recalculated, as
		// AssignPropLocally does on assignment.
		if (assignedProp != null) {
			assignedProp.assignedCharacters.Remove(this);
			assignedProp.RecalculateStats();
		}
		assignedProp = null;
	}

	[UnityEngine.ContextMenu("Delete Character")]
	public void Delete() {
		Toolbox.instance.characterManager.RemoveCharacter(this);
	}

	[UnityEngine.ContextMenu("Print Stuff")]
	public void PrintStuff() {
	}


	/// <summary>
	/// Scales from the scale captured in Awake, so calls do not compound: SetScale(2) then
	/// SetScale(0.5) leaves half the original size, not the original size.
	/// </summary>
	public void SetScale(float scaleFactor) {
		transform.localScale = defaultScale * scaleFactor;
	}

	/// <summary>
	/// Gives EquipEffects a fresh ten-slot stats array. It is meant to be called before Awake runs.
	/// </summary>
	public void BeforeAwake() {
		if (hasEquipEffects) {
			equipEffects.stats = new int[10];
		}
	}

	void Awake() {
		// Captured before anything rescales the character, so SetScale always works from the
		// prefab's size.
		defaultScale = transform.localScale;
		learner = GetComponent<Learner>();
		canLearnNewTraitsAndLevelThemUp = learner != null;
		// Characters with awake off still get defaultScale and learner but are never registered,
		// given a voice pitch or initialized.
		if (awake == false) {
			// Don't do any extra stuff like preventing getting murdered, etc. Used for spawning test characters in scene for animation testing.
			return;
		}
		
		_loseHungerThirstHappiness = GetComponent<LoseHungerThirstHappiness>();
		canLoseHungerThirst = _loseHungerThirstHappiness != null;
		dancer = GetComponent<Dancer>();
		// Humans get a random pitch of 0, 1 or 2, since the integer Random.Range excludes its
		// upper bound. Everyone else uses 1.
		if (characterType == CharacterType.Human) {
			pitchType = Random.Range(0, 3);
		} else {
			pitchType = 1;
		}

		if (isPlayer) {
			if (!PhotonNetwork.OfflineMode) {
				// photonPlayer must be set before enableMovement, because enableMovement reads
				// isOtherPlayer, which reads photonPlayer.
				photonPlayer = photonView.Owner;
			}
			enableMovement();
		}

		// Registration through Initialize runs in the game scene, or in any scene that has a
		// CharacterManager.
		if (Scenes.isGameScene || CharacterManager.instance != null) {
			Initialize();
		} else if (Scenes.isBuildPlayerBase) {
			CharacterManager.instance.AddCharacterToList(this);
		}

		if (isLocalPlayer) {
			// The local player is moved to layer 0.
			gameObject.layer = 0;
		}
	}

	public event Action OnInitialize;

	/// <summary>
	/// Virtual so subclasses can extend setup. Non-players look for a CharacterManager in the
	/// scene, then Toolbox, then Boathouse, register with it and renumber every character.
	/// OnInitialize fires for all characters, players included.
	/// </summary>
	protected virtual void Initialize() {
		doJobs = GetComponent<DoJobs>();
		if (isPlayer == false) {
			characterManager = CharacterManager.instance;
			if (characterManager == null && Toolbox.instance) {
				characterManager = Toolbox.instance.characterManager;
			}
			if (characterManager == null && Boathouse.instance) {
				characterManager = Boathouse.instance.characterManager;
			}
			characterManager.AddCharacterToList(this);
			characterManager.updateAllCharacterIndexes();
			// The outlines are cached here for select and deselect, so only non-players have them.
			outlines = GetComponentsInChildren<cakeslice.Outline>();

			// Online, settlers are reparented under the spawner's person group, and the master
			// client sends an RPC to the other clients with the character's name.
			if (PhotonNetwork.OfflineMode == false) {
				// To make syncing possible
				if (Toolbox.instance == null) {
					Debug.LogWarning("Character.cs: Toolbox.instance is null. Are you in test scene? Unable to re-parent settler:" + name);
				} else {
					transform.SetParent(Toolbox.instance.personSpawner.personGroup);
				}
				if (PhotonNetwork.IsMasterClient) {
					photonView.RPC("syncVariablesToOtherClients", RpcTarget.Others, this.charName);
				}
			}
			// Lets listeners react after the character is registered and indexed.
			characterManager.onSpawnedCharacter?.Invoke();
		}
		OnInitialize?.Invoke();
	}

	[PunRPC]
	void syncVariablesToOtherClients(string name) {
	}


	// Use this for initialization
	void Start() {
		// The unmodified agent speed is recorded before any multiplier changes it.
		baseMoveSpeed = agent.speed;

		if (isPlayer) {
			if (!PhotonNetwork.OfflineMode) {
				// Online players are added to the player list of whichever scene is active: game,
				// lobby or boathouse.
				if (Scenes.isGameScene) {
					Toolbox.instance.photonManager.players.Add(this);
				} else if (Scenes.isLobby) {
					Lobby.instance.photonManager.players.Add(this);
				} else if (Scenes.isBoathouseScene) {
					Boathouse.instance.photonManager.players.Add(this);
				}

				// Remote copies have their animations turned off and get a name marking whose
				// actor they are. The local copy is tagged with an asterisk.
				if (!photonPlayer.IsLocal) {
					thirdPersonCharacter.allowAnimations = false;
					name = "ThirdPerson (" + photonPlayer.ActorNumber.ToString() + ")";
				} else {
					name = "ThirdPersonLocal* (" + photonPlayer.ActorNumber.ToString() + ")";
				}

				charName = photonPlayer.NickName;
			} else {
				// Offline, the player's name is the save file's name.
				charName = Game.current.savefileName;
			}
		}

		// NPC visual representation when loading into main menu to spawn self as background
		if(!Scenes.isMainMenu && isPlayer==false) {
			SetGameObjectName();
		}


		// Skipped when SetIsClone has already loaded the appearance.
		if (isLocalPlayer && !hasLoadedAppearance)
			LoadAppearance();

		// Online, house vacancies are recounted when a settler that needs a house starts.
		if (needsHouse) {
			if (!PhotonNetwork.OfflineMode) {
				if (Scenes.isGameScene)
					Toolbox.instance.houseManager.UpdateHouseVacancies();
				else
					Boathouse.instance.houseManager.UpdateHouseVacancies();
			}
		}


		if (Main.instance && Main.instance.gameData.hasDeckSpeed) {
			// Deck speed polling runs only when the game data enables it and a Main instance
			// exists.
			StartCoroutine(UpdateDeckSpeedMultCR());
		}
	}

	/// <summary>
	/// The object name combines display name and index, such as "Ana(3)", which keeps settlers
	/// distinct in the hierarchy.
	/// </summary>
	public void SetGameObjectName() {
		name = charName + "(" + index + ")";
	}

	/// <summary>
	/// Polls the deck under the character: every 0.05 s for players and every 0.3 s for others. Off
	/// any deck, the multiplier returns to 1. It exits at once when there is no BuildingManager.
	/// </summary>
	IEnumerator UpdateDeckSpeedMultCR() {
		if (BuildingManager.instance == null)
			yield break;
		while (true) {
			Deck deck = BuildingManager.instance.getDeckAtPos(transform.position);

			if (deck != null) {
				deckSpeedMult = deck.speedMult;
			} else {
				deckSpeedMult = 1;
			}
			yield return new WaitForSeconds(isPlayer ? 0.05f : 0.3f);
		}
	}

	/// <summary>
	/// Offline, appearance comes from the current save game; online, from the local settings, which
	/// are also what OnPhotonSerializeView sends. mirrorTraits also copies the traits from the same
	/// source. It sets hasLoadedAppearance so Start does not load again.
	/// </summary>
	public void LoadAppearance(bool mirrorTraits = true) {
		if (PhotonNetwork.OfflineMode) {
			playerAccessory = Game.current.playerAccessory;
			if (mirrorTraits)
				traitEffects.Initialize(Game.current.traits);
			playerSkin.SetClothingColor(Game.current.playerColor);
			playerSkin.SetSkinColor(Game.current.skinColor);
			playerSkin.SetEye(Game.current.eye);
			playerSkin.SetMouth(Game.current.mouth);
			playerSkin.SetHairColor(Game.current.hairColor);
			playerSkin.SetHairType(Game.current.hairType);
		} else {
			playerAccessory = SaveLoad.settings.playerAccessory;
			if (mirrorTraits)
				traitEffects.Initialize(SaveLoad.settings.traits);
			playerSkin.SetClothingColor(SaveLoad.settings.playerColor);
			playerSkin.SetSkinColor(SaveLoad.settings.skinColor);
			playerSkin.SetEye(SaveLoad.settings.eye);
			playerSkin.SetMouth(SaveLoad.settings.mouth);
			playerSkin.SetHairColor(SaveLoad.settings.hairColor);
			playerSkin.SetHairType(SaveLoad.settings.hairType);
		}

		accessoryManager.LoadAccessoryMesh(playerAccessory);
		hasLoadedAppearance = true;
	}

	bool isHidden;
	/// <summary>
	/// Players hide head accessories and body, face and hair through PlayerSkin. Non-players turn
	/// off their renderers and colliders instead.
	/// </summary>
	public void Hide() {
		if (isPlayer) {
			HidePlayer();
		} else {
			HideNpc();
		}
	}
	public void Show() {
		if (isPlayer) {
			ShowPlayer();
		} else {
			ShowNpc();
		}
	}

	public void HidePlayer() {
		accessoryManager.headAccessories.gameObject.SetActive(false);
		playerSkin.HideBody();
		playerSkin.HideFace();
		playerSkin.HideHair();
	}

	public void ShowPlayer() {
		accessoryManager.headAccessories.gameObject.SetActive(true);
		playerSkin.ShowBody();
		playerSkin.ShowFace();
		playerSkin.ShowHair();
	}

	/// <summary>
	/// Remembers exactly which renderers HideNpc turned off, so ShowNpc turns on only those and
	/// does not touch renderers added in between.
	/// </summary>
	SkinnedMeshRenderer[] hiddenSkinnedMeshRenderers = new SkinnedMeshRenderer[0];
	void HideNpc() {
		isHidden = true;
		if (accessoryManager && accessoryManager.headAccessories) {
			accessoryManager.headAccessories.gameObject.SetActive(false);
		}
		// Renderers are collected at hide time, so disabled children are still included.
		hiddenSkinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
		for (int i = 0; i < hiddenSkinnedMeshRenderers.Length; i++) {
			hiddenSkinnedMeshRenderers[i].enabled = false;
		}
		// Colliders follow isHidden, so a hidden NPC cannot be clicked or collided with.
		UpdateNpcCharacterColliderIsEnabled();
	}

	void ShowNpc() {
		isHidden = false;
		if (accessoryManager && accessoryManager.headAccessories) {
			accessoryManager.headAccessories.gameObject.SetActive(true);
		}
		for (int i = 0; i < hiddenSkinnedMeshRenderers.Length; i++) {
			hiddenSkinnedMeshRenderers[i].enabled = true;
		}
		UpdateNpcCharacterColliderIsEnabled();
	}

	/// <summary>
	/// Builds the localized status line shown for the character. Checks run in priority order and
	/// the first match wins: boathouse states, parrot AI, current building or bar, passed out,
	/// player, powered-down bot, streamed job, local job, walking, sleeping, injury, penguin and
	/// then AI states. Anything left falls back to the AI state's enum name.
	/// </summary>
	public string getStateDisplayString() {
		if (Scenes.isBoathouseScene) {
			if (bhAgentAi.state == BHAgentAI.CharState.Idle) {
				return LoadGeneralStrings.GetKey("Idle");
			} else if (bhAgentAi.state == BHAgentAI.CharState.MovingToAssignedProp) {
				return string.Format(LoadGeneralStrings.GetKey("Going to"), assignedProp.displayName);
			} else if (bhAgentAi.state == BHAgentAI.CharState.WorkingAtAssignedProp) {
				return string.Format(LoadGeneralStrings.GetKey("Working at {0}"), assignedProp.displayName);
			} else {
				return "?";
			}
		}

		// Parrots report their own AI's state string and skip every check below.
		if (parrot) {
			return parrot.ai.GetParrotStateString();
		}
		if (interactedBuilding != null) {
			if (interactedBuilding.data.isDiningTable) {
				return LoadGeneralStrings.GetKey("Consuming")+" " + Item.GetNameAndSprite(carryItem.itemTypeCarried);
			} else if (interactedBuilding.buildingType == BuildingType.Water_Tank) {
				return LoadGeneralStrings.GetKey("Drinking");
			} else if (interactedBuilding.data.isUnderwaterDebris) {
				return LoadGeneralStrings.GetKey("Removing debris");
			} else {
				return LoadGeneralStrings.GetKey("Using") + " " + interactedBuilding.data.displayName;
			}
		}
		if (interactedBar != null) {
			return LoadGeneralStrings.GetKey("Drinking") + " " + Item.GetSprite(interactedBar.resourceProduced);
		}
		if (isPassedOut) {
			return LoadGeneralStrings.GetKey("Passed Out");
		}
		if (isPlayer) {
			return LoadGeneralStrings.GetKey("Idle");
		}
		if (agentAi && agentAi.isBotPoweredDownDueToNoPoweredAiHub)
			return LoadGeneralStrings.GetKey("Shut down due to insufficient powered AI Hubs");

		// On clients that do not run the job logic, the job comes from the fields
		// OnPhotonSerializeView fills from the master's stream.
		if (isDoingJobOnMaster) {
			return string.Format(LoadGeneralStrings.GetKey("Going to"), BuildingData.GetBuildingName(masterJobBuildingType) + " " + Item.GetSprite(masterJobItemType));
		}

		if (doJobs.hasJob) {
			Job job = doJobs.job;
			if (job.status == JobStatus.LookingForSource) {
				return string.Format(LoadGeneralStrings.GetKey("Going to"), job.source.data.displayName + " " + Item.GetSprite(job.itemType));
			} else if (job.status == JobStatus.LookingForDestination) {
				return string.Format(LoadGeneralStrings.GetKey("Going to"), job.destination.data.displayName + " " + Item.GetSprite(job.itemType));
			} else {
				return job.status.ToString();
			}
		}

		if (agentAi && agentAi.state == CharState.Walking) {
			if (agentAi.currentDestination) {
				return string.Format(LoadGeneralStrings.GetKey("Moving to {0}"), agentAi.currentDestination.data.displayName);
			} else {
				return LoadGeneralStrings.GetKey("Wandering");
			}
		}

		if (isResting) {
			return LoadGeneralStrings.GetKey("Sleeping");
		}
		if (isInjured && agentAi.state == CharState.Idle) {
			return LoadGeneralStrings.GetKey("Injured");
		}
		if (characterType == CharacterType.Penguin && assignedBuilding != null) {
			return LoadGeneralStrings.GetKey("Catching Fish");
		}
		if (characterType == CharacterType.Penguin && agentAi.state == CharState.Idle) {
			return LoadGeneralStrings.GetKey("Idly contemplating meaning of life");
		}
		if (hasMinimumStats && agentAi.state == CharState.Idle) {
			return LoadGeneralStrings.GetKey("Idly trying to fill needs");
		}
		if (agentAi.state == CharState.GoingToTakeFood) {
			// Shows the food source's item, or a generic fish icon when there is no destination or
			// it produces nothing.
			return LoadGeneralStrings.GetKey("Going to take food") + " " + Item.GetSprite(agentAi.currentDestination == null || agentAi.currentDestination.resourcesProduced.Length == 0 ? ItemType.AnyFish : agentAi.currentDestination.resourceProduced);
		}
		if (agentAi.state == CharState.FindingNearestDiningTable) {
			return LoadGeneralStrings.GetKey("Finding a table");
		}
		if (agentAi.state == CharState.GoingToDiningTableToEat) {
			return LoadGeneralStrings.GetKey("Going to eat at table");
		}
		if (agentAi.state == CharState.GoingToTankOrBarOrSnack) {
			return LoadGeneralStrings.GetKey("Going for a drink");
		}
		if (agentAi.state == CharState.MovingToAssignedBuilding) {
			return LoadGeneralStrings.GetKey("Walking to assigned facility");
		}
		if (agentAi.state == CharState.OnMission) {
			return LoadGeneralStrings.GetKey("On Mission");
		}
		if (agentAi.state == CharState.Idle) {
			return LoadGeneralStrings.GetKey("Idle");
		}

		return agentAi.state.ToString();
	}

	/// <summary>
	/// Job and carried item as received from the master in OnPhotonSerializeView. They are only
	/// used for display and for the carried model on this client.
	/// </summary>
	bool isDoingJobOnMaster;
	BuildingType masterJobBuildingType;
	ItemType masterJobItemType;
	ItemType itemTypeCarriedOnMaster;

	public bool isPassedOut;

	/// <summary>
	/// Handles of running stat coroutines, so StopGainingStat, stopEating and stopDrinking can stop
	/// them later.
	/// </summary>
	IEnumerator eatCoroutine;
	IEnumerator drinkCoroutine;
	IEnumerator happinessCoroutine;
	IEnumerator healthCoroutine;
	IEnumerator restCoroutine;
	IEnumerator powerCoroutine;

	public bool isGainingHunger;
	public bool isGainingThirst;
	public bool isGainingHappiness;
	public bool isGainingHealth;
	public bool isResting;
	public bool isGainingPower;

	/// <summary>
	/// Players are exempt. Non-players lose the Mattress building's fuel duration, rounded down,
	/// from health, and a health below 100 makes a human injured.
	/// </summary>
	public void SetIsInjured(bool isInjured) {
		if (isPlayer) {
			return;
		}
		int injureDamage = Mathf.FloorToInt(BuildingManager.instance.GetBuildingData(BuildingType.Mattress).fuelDuration);
		health -= injureDamage;
	}

	public void drink(BuildingScript nearestTank) {
		drinkCoroutine = drinkCR(nearestTank);
		StartCoroutine(drinkCoroutine);
	}

	IEnumerator drinkCR(BuildingScript tank) {
		isDrinking = true;
		// Players finish a sip in one second; settlers take the tank's duration for each unit of
		// water.
		float durationToDrinkOneWater = isPlayer ? 1 : tank.duration;
		float durationToDrink = durationToDrinkOneWater;

		float thirstRestoredPerUnitOfWater = Toolbox.THIRST_RESTORED_PER_WATER;

		// Number of sips needed to refill thirst, rounded up. For example, with thirst 45 and a
		// restore of 20 per water, 55 / 20 = 2.75 gives 3 sips.
		int timesToDrink = Mathf.CeilToInt((100 - thirst) / Toolbox.THIRST_RESTORED_PER_WATER);
		for (int i = 0; i < timesToDrink; i++) {
			// Failsafe
			if (tank.water <= 0) {
				// An empty tank skips that sip without restoring thirst, and the loop keeps going,
				// so drinking still ends normally.
				continue;
			}

			// When thirst is above 90, the part of the sip above 90 is credited back to the tank
			// as freeWater. Each whole unit credited is returned as real water before the sip is
			// taken.
			if (thirst > 90) {
				tank.freeWater += ((thirst - 90) / Toolbox.THIRST_RESTORED_PER_WATER);
			}

			if (tank.freeWater >= 1) {
				tank.freeWater -= 1;
				tank.water += 1;
				tank.onInputIncreased?.Invoke();
			}

			// One unit is taken from the tank for each sip, before the thirst for it is restored.
			tank.water -= 1;

			tank.onInputDecreased?.Invoke();

			// Thirst rises evenly over the sip, and the sip stops early once thirst reaches 100.
			while (durationToDrink > 0 && thirst < 100) {
				float _deltaTime = Time.deltaTime;
				durationToDrink -= _deltaTime;
				// Trims the last frame so a sip restores exactly one unit. With 0.1 s left and a
				// 0.25 s frame, duration becomes -0.15 and the frame counts as 0.1 s.
				if (durationToDrink < 0)
					_deltaTime += durationToDrink;
				thirst += (_deltaTime / durationToDrinkOneWater) * thirstRestoredPerUnitOfWater;
				// The fraction of the sip still left. gainStatCR and eatCR read it to resume a
				// broken interaction at that fraction.
				nextInteractionProgressMultiplier = durationToDrink / durationToDrinkOneWater;
				yield return 0;
			}
			durationToDrink = durationToDrinkOneWater;
			nextInteractionProgressMultiplier = 1;
		}
		isDrinking = false;
		// interactedBuilding must still be set here, since the coroutine reports back to it when
		// done.
		interactedBuilding.stopInteracting(this);
	}

	/// <summary>
	/// Stops a drink early. Thirst already gained is kept, and the tank keeps the water already
	/// taken.
	/// </summary>
	public void stopDrinking() {
		if (isDrinking) {
			if (drinkCoroutine != null)
				StopCoroutine(drinkCoroutine);
			isDrinking = false;
		}
	}

	public bool isGainingSleep => isResting;

	/// <summary>
	/// Reads interactedBuilding whenever isInteracting is true, so the two must be set together.
	/// </summary>
	public bool isOnMission => isInteracting && interactedBuilding.buildingType == BuildingType.Scavenging_Tent;

	/// <summary>
	/// Adds the amount at once, with no clamping. Health and other item types are not handled and
	/// do nothing.
	/// </summary>
	public void GainStat(ItemType itemType, float statAmount) {
		switch (itemType) {
			case ItemType.Hunger:
				hunger += statAmount;
				break;
			case ItemType.Thirst:
				thirst += statAmount;
				break;
			case ItemType.Happiness:
				happiness += statAmount;
				break;
			case ItemType.Fatigue:
				rest += statAmount;
				break;
			case ItemType.Electricity:
				electricity += statAmount;
				break;
		}
	}

	/// <summary>
	/// Starts a timed gain and stores its handle in the matching field, so StopGainingStat can stop
	/// it. Fatigue counts as rest and sets isResting. Unlisted stat types start nothing.
	/// </summary>
	public void gainStat(float duration, ItemType statType, float statAmount, bool fromInteractingAtBuilding = true) {
		if (statType == ItemType.Hunger) {
			eatCoroutine = gainStatCR(duration, statType, statAmount, fromInteractingAtBuilding);
			isGainingHunger = true;
			StartCoroutine(eatCoroutine);
		} else if (statType == ItemType.Thirst) {
			drinkCoroutine = gainStatCR(duration, statType, statAmount, fromInteractingAtBuilding);
			isGainingThirst = true;
			StartCoroutine(drinkCoroutine);
		} else if (statType == ItemType.Happiness) {
			happinessCoroutine = gainStatCR(duration, statType, statAmount, fromInteractingAtBuilding);
			isGainingHappiness = true;
			StartCoroutine(happinessCoroutine);
		} else if (statType == ItemType.Health) {
			healthCoroutine = gainStatCR(duration, statType, statAmount, fromInteractingAtBuilding);
			isGainingHealth = true;
			StartCoroutine(healthCoroutine);
		} else if (statType == ItemType.Fatigue) {
			restCoroutine = gainStatCR(duration, statType, statAmount, fromInteractingAtBuilding);
			isResting = true;
			StartCoroutine(restCoroutine);
		} else if (statType == ItemType.Electricity) {
			powerCoroutine = gainStatCR(duration, statType, statAmount, fromInteractingAtBuilding);
			isGainingPower = true;
			StartCoroutine(powerCoroutine);
		}
	}

	IEnumerator gainStatCR(float duration, ItemType statType, float statAmount, bool fromInteractingAtBuilding) {
		isGainingMiscellaneousStatFromUsingBuilding = true;
		// A broken earlier interaction shortens this one. With duration 10 and a multiplier of
		// 0.4, it runs 4 s and gives 40% of statAmount, because each frame still adds deltaTime /
		// duration of the full amount.
		float durationLeft = duration * nextInteractionProgressMultiplier;
		string debugString = statType.ToString() + "+" + statAmount.ToString() + " over " + durationLeft.ToString()+"s";
		while (durationLeft > 0) {
			float _deltaTime = Time.deltaTime;
			durationLeft -= _deltaTime;
			// Trims the last frame's overshoot so the gain stops exactly at the scaled amount.
			if (durationLeft < 0) {
				_deltaTime += durationLeft;
			}
			if (statType == ItemType.Hunger) {
				hunger += (_deltaTime / duration) * statAmount;
			} else if (statType == ItemType.Thirst) {
				thirst += (_deltaTime / duration) * statAmount;
			} else if (statType == ItemType.Happiness) {
				happiness += (_deltaTime / duration) * statAmount;
			} else if (statType == ItemType.Fatigue) {
				rest += (_deltaTime / duration) * statAmount;
			} else if (statType == ItemType.Electricity) {
				electricity += (_deltaTime / duration) * statAmount;
			} else if (statType == ItemType.Health) {
				health += (_deltaTime / duration) * statAmount;
				// Health gain ends early once the character is no longer injured, leaving health
				// at exactly 100.
				if (isInjured == false) {
					// Injury can be healed by other means while in gazebo
					durationLeft = 0;
					health = 100;
				}
			}
			// The fraction still remaining, stored so the next interaction can resume from it.
			nextInteractionProgressMultiplier = durationLeft / duration;
			yield return null;
		}
		string sourceName = interactedBuilding == null ? "null" : interactedBuilding.name;
		sourceName = interactedBar == null ? sourceName : interactedBar.name;
		// The building is released first, then any bar. Humans and bots with no building left are
		// logged only when the gain was meant to come from a building.
		if (interactedBuilding != null) {
			interactedBuilding.stopInteracting(this);
		} else if (characterType == CharacterType.Human || characterType == CharacterType.Bot) {
			// Was killed by noodle perhaps
			if (fromInteractingAtBuilding) {
				Debug.LogError("stopInteracting wasnt properly called on:" + this.name + "\n" + debugString);
			}
		}

		if (interactedBar != null) {
			sourceName = interactedBar.name;
			interactedBar.StopDrinkingAtBar(this);
		}

		// Birds skip the check. For others, a leftover multiplier below 1 is logged and reset to
		// 1, so the next interaction runs at full length.
		if (isBird) {
			nextInteractionProgressMultiplier = 1;
		}
		if (nextInteractionProgressMultiplier < 1) {
			Debug.LogWarning(sourceName + " caused " + this.name + "'s nextInteractionProgress to drop to: " + nextInteractionProgressMultiplier.ToString() + ", gainStat(" + statType.ToString() + "," + duration.ToString() + "s,+" + statAmount.ToString() + ") \nThank WELRITRA for catching this. It prevents future problems");
			nextInteractionProgressMultiplier = 1;
		}
		// Clears every gain flag and stops every stored stat coroutine, this one included.
		this.StopGainingStat();
	}

	/// <summary>
	/// Charging has no fixed duration; it continues while the building keeps working until the
	/// character is full.
	/// </summary>
	public void GainElectricityTillFull(float electricityPerSec) {
		powerCoroutine = GainElectricityCR(electricityPerSec);
		isGainingPower = true;
		StartCoroutine(powerCoroutine);
	}

	IEnumerator GainElectricityCR(float electricityPerSec) {
		isGainingMiscellaneousStatFromUsingBuilding = true;
		// The charge limit is the researched bot lifetime value, not a fixed 100.
		int maxElectricity = ResearchManager.BotLifetime;
		// Waits one frame before checking the building state.
		yield return null;
		// Each frame adds electricityPerSec × deltaTime, capped at the limit, and advances the
		// building's elapsed counter by the same amount. The loop ends when the character is full
		// or the building stops working.
		while (electricity < maxElectricity && interactedBuilding.state == BuildingScript.BuildingState.Working) {
			if (interactedBuilding.state == BuildingScript.BuildingState.Working) {
				electricity += Time.deltaTime * electricityPerSec;
				interactedBuilding.elapsed += Time.deltaTime * electricityPerSec;
				if (electricity > maxElectricity) {
					electricity = maxElectricity;
				}
				isGainingPower = true;
			} else {
				isGainingPower = false;
			}
			yield return null;
		}
		string sourceName = interactedBuilding == null ? "null" : interactedBuilding.name;
		sourceName = interactedBar == null ? sourceName : interactedBar.name;
		if (interactedBuilding != null) {
			interactedBuilding.stopInteracting(this);
		}

		if (interactedBar != null) {
			sourceName = interactedBar.name;
			interactedBar.StopDrinkingAtBar(this);
		}

		// Charging always resets the progress multiplier to 1, because it never shortens a later
		// interaction.
		nextInteractionProgressMultiplier = 1;
		StopGainingStat();
	}

	/// <summary>
	/// Resets every stat gain at once: flags are cleared, and each stored coroutine is stopped.
	/// Ending a rest also refreshes helmet visibility and stops a human's passing out, so it relies
	/// on the character being Human while passed out.
	/// </summary>
	public void StopGainingStat() {
		isRecovering = false;
		isGainingMiscellaneousStatFromUsingBuilding = false;
		if (eatCoroutine != null) {
			StopCoroutine(eatCoroutine);
			isGainingHunger = false;
		}
		if (drinkCoroutine != null) {
			StopCoroutine(drinkCoroutine);
			isGainingThirst = false;
		}
		if (happinessCoroutine != null) {
			StopCoroutine(happinessCoroutine);
			isGainingHappiness = false;
		}
		if (healthCoroutine != null) {
			StopCoroutine(healthCoroutine);
			isGainingHealth = false;
		}
		if (powerCoroutine != null) {
			StopCoroutine(powerCoroutine);
			isGainingPower = false;
		}
		if (restCoroutine != null) {
			StopCoroutine(restCoroutine);
			isResting = false;
			accessoryManager.UpdateHelmetVisibility();
			if (isPassedOut)
				human.StopPassingOut();
		}
	}

	/// <summary>
	/// Starts a meal at the table; the food is the item currently carried.
	/// </summary>
	public void eat(BuildingScript nearestDiner) {
		eatCoroutine = eatCR(nearestDiner);
		StartCoroutine(eatCoroutine);
	}

	/// <summary>
	/// True for a settler whose hunger, thirst or happiness is below the game's break limit, or
	/// whose rest is below the rest break limit.
	/// </summary>
	public bool hasMinimumStats =>
		isSettler && (
			hunger < Game.current.minimumStatsBeforeBreaking ||
			thirst < Game.current.minimumStatsBeforeBreaking ||
			happiness < Game.current.minimumStatsBeforeBreaking ||
			rest < Game.current.minimumRestBeforeBreaking);

	/// <summary>
	/// Both limits are 20, in the units the AgentAI keeps its overdrive and idle-wait timers.
	/// </summary>
	public bool isNotOverworkedAndIdlyWaitingLongEnough =>
		agentAi.overdriveDuration < 20
		&& agentAi.durationIdleWaitingToMeetNeedsWhileLowStats >= 20;

	/// <summary>
	/// Null-safe for characters without AgentAI. A settler learning in school is never overworked.
	/// </summary>
	public bool isOverworked =>
		agentAi != null 
		&& agentAi.overdriveDuration >= 20
		&& !isInSchool;

	bool isInSchool => canLearnNewTraitsAndLevelThemUp && learner.isLearningSomethingInSchool;

	/// <summary>
	/// Applies the carried food's full effect at once and empties the hands. Happiness gains 2 less
	/// than the item gives, and no stat is clamped.
	/// </summary>
	public void eatInstantly() {
		ItemType itemType = carryItem.itemTypeCarried;
		ItemData itemData = Inventory.instance.getItemData(itemType);
		float hungerRestored = itemData.HungerRestored;
		float thirstRestored = itemData.ThirstRestored;
		float happinessRestored = itemData.happinessRestored - 2;
		float healthRestored = itemData.healthRestored;

		hunger += hungerRestored;
		thirst += thirstRestored;
		happiness += happinessRestored;
		health += healthRestored;
		rest += itemData.SleepRestored;
		carryItem.CarryItemType(ItemType.None);
	}

	IEnumerator eatCR(BuildingScript diner) {
		isEating = true;
		// As in gainStatCR, a meal broken earlier resumes at its remaining fraction of the table's
		// duration.
		float durationAtDiner = diner.duration * nextInteractionProgressMultiplier;
		ItemType itemType = carryItem.itemTypeCarried;
		if (itemType == ItemType.None) {
			Debug.LogError(name + ":Character.cs eatCR is attempting to eat ItemType.None. Pretending to eat Teriyaki instead.", gameObject);
		}
		ItemData itemData = Inventory.instance.getItemData(itemType);
		// Ice cream and vampiric buffs come only from a meal started fresh (multiplier at least
		// 0.98), so a resumed meal cannot grant them again. The vampiric buff also needs a trait
		// recalculation.
		if (nextInteractionProgressMultiplier >= 0.98f) {
			if (itemData.iceCreamBuffDuration > 0) {
				iceCreamBuffDuration += itemData.iceCreamBuffDuration + ResearchBonuses.IceCreamBuffDurationAdded;
				// Cumulate with existing buff
			}
			if (itemData.vampiricBuffDuration > 0) {
				vampiricBuffDuration += ResearchBonuses.VampiricBuffDurationAdded;
				traitEffects.RecalculateFinalTraits();
				// Cumulate with existing buff
			}
		}
		float hungerRestored = itemData.HungerRestored;
		float thirstRestored = itemData.ThirstRestored;
		float happinessRestored = itemData.happinessRestored;
		float healthRestored = itemData.healthRestored;
		float sleepRestored = itemData.SleepRestored;
		// The carried box is hidden and animation layer 2 is muted while eating. The item itself
		// is cleared only when the meal completes.
		carryItem.itemBox.gameObject.SetActive(false);
		animator.SetLayerWeight(2, 0);

		eatCooldown = EAT_COOLDOWN;

		while (durationAtDiner > 0) {
			float _deltaTime = Time.deltaTime;
			durationAtDiner -= _deltaTime;
			if (durationAtDiner < 0) {
				_deltaTime += durationAtDiner;
			}
			// Every stat rises at the item's full rate per second of the table's duration, so a
			// shortened meal gives proportionally less.
			hunger += (_deltaTime / diner.duration) * hungerRestored;
			thirst += (_deltaTime / diner.duration) * thirstRestored;
			happiness += (_deltaTime / diner.duration) * happinessRestored;
			health += (_deltaTime / diner.duration) * healthRestored;
			rest += (_deltaTime / diner.duration) * sleepRestored;
			nextInteractionProgressMultiplier = durationAtDiner / diner.duration;

			yield return 0;
		}
		carryItem.CarryItemType(ItemType.None);
		isEating = false;
		interactedBuilding.stopInteracting(this);
	}

	/// <summary>
	/// Stops a meal early and clears the eat cooldown, so the character may eat again at once.
	/// </summary>
	public void stopEating() {
		if (isEating) {
			if (eatCoroutine != null)
				StopCoroutine(eatCoroutine);
			isEating = false;
			eatCooldown = 0;
		}
	}

	/// <summary>
	/// Releases the current building, then, if the player is inside any building interior,
	/// teleports out of all of them.
	/// </summary>
	public void StopInteracting() {
		if (isInteracting && interactedBuilding) {
			interactedBuilding.stopInteracting(this);
		}
		if (Toolbox.instance.buildingInteriors.IsPlayerInsideAnyInterior()) {
			Toolbox.instance.buildingInteriors.TeleportOutOfAllHouses();
		}
	}

	/// <summary>
	/// Moves the Rigidbody and, when the NavMesh agent is enabled, warps it, so the agent does not
	/// pull the character back to its old path. Without an enabled agent, the transform is moved
	/// directly.
	/// </summary>
	public void Teleport(Vector3 pos) {
		if (rb != null)
			rb.position = pos;

		if (agent != null && agent.enabled)
			agent.Warp(pos);
		else
			transform.position = pos;
	}

	/// <summary>
	/// Online, a destroyed character releases its building so the building does not keep a dead
	/// user.
	/// </summary>
	void OnDestroy() {
		if (!PhotonNetwork.OfflineMode) {
			if (interactedBuilding != null) {
				interactedBuilding.stopInteracting(this);
			}
		}
	}

	/// <summary>
	/// Checks this character's movement but reads the local player's chick transformation from
	/// Toolbox.
	/// </summary>
	public bool isPlayerDoingSomethingFunny {
		get {
			return !ableToMove || Toolbox.instance.player.transformIntoChick.isTransformedIntoSettlerOrMagicCreature;
		}
	}

	float previousCameraZoomDistance;
	/// <summary>
	/// Refused while the player cannot move or is transformed, and while interacting. On success,
	/// the character snaps to the chair's pose and the camera zooms in; the previous zoom is saved
	/// for TryToStopSittingOnChair.
	/// </summary>
	public bool TryToSitOnChair(Transform chair) {
		if (isPlayerDoingSomethingFunny) {
			// Don't sit yet for now due to bugs
			return false;
		}
		if (isInteracting == false) {
			Teleport(chair.position);
			transform.rotation = chair.rotation;
			// Set before UpdateAbilityToMove so that call sees the sitting state and disables
			// movement.
			isSittingOnChair = true;
			UpdateAbilityToMove();
			animator.SetBool("SittingPose", true);
			if (Toolbox.instance) {
				previousCameraZoomDistance = Toolbox.instance.mouseOrbitImproved.distance;
				Toolbox.instance.mouseOrbitImproved.SetZoomDistance(2f,0.3f);
			}
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Clears the sitting state, turns movement back on through UpdateAbilityToMove and restores
	/// the saved camera zoom. It returns false when the character was not sitting.
	/// </summary>
	public bool TryToStopSittingOnChair() {
		if (isSittingOnChair) {
			isSittingOnChair = false;
			UpdateAbilityToMove();
			animator.SetBool("SittingPose", false);
			if (Toolbox.instance) {
				Toolbox.instance.mouseOrbitImproved.SetZoomDistance(previousCameraZoomDistance,0.3f);
			}
			return true;
		} else {
			return false;
		}
	}

	public bool isUsingHumanCannon;
	public bool isSittingOnChair;

	public Monster monster;

	/// <summary>
	/// Movement is allowed only when nothing blocks it: being a remote player, riding a boat,
	/// death, interacting, the human cannon, dancing, sitting, typing, attacking, the flying dove,
	/// fishing or being hidden. The same result decides whether props can be selected.
	/// </summary>
	public void UpdateAbilityToMove() {
		bool allowsToMove = !isOtherPlayer
			&& !Game.current.isRidingBoat
			&& !monster.isDead
			&& !isInteracting
			&& !isUsingHumanCannon
			&& !isDancing
			&& !isSittingOnChair
			&& (Singleton<InputFieldManager>.instance == null || !Singleton<InputFieldManager>.instance.isTypingInInputField)
			&& !monster.isAttacking
			&& (Singleton<FlyingDove>.instance == null || !Singleton<FlyingDove>.instance.isFlying)
			&& !isFishing
			&& !isHidden;
		if (PlaceObjects.instance) {
			PlaceObjects.instance.canSelectProps = allowsToMove;
		} else {
			Debug.LogError("PlaceObjects.instance is null! Are you in a test scene?");
		}
		// Movement is switched only when the result differs from ableToMove, so repeated calls do
		// not re-enable controllers.
		if (ableToMove == false && allowsToMove) {
			enableMovement();
		}
		if (ableToMove == true && allowsToMove == false) {
			disableMovement();
		}
	}

	public bool ableToMove;

	/// <summary>
	/// Local characters have both control components and the agent turned off; remote players keep
	/// theirs. The capsule is turned off and the body made kinematic, leaving only the trigger
	/// collider on, so item box triggers still reach a frozen character.
	/// </summary>
	public void disableMovement() {
		if (isOtherPlayer == false) {
			thirdPersonUserControl.enabled=
			aiCharacterControl.enabled=
			agent.enabled =
			false;
		}
		capsuleCollider.enabled=
		triggerCollider.enabled =
		false;
		rb.isKinematic = true;
		triggerCollider.enabled = true;
		ableToMove = false;
	}

	public void enableMovement() {

		if (isOtherPlayer==false) {
			// With mouse-to-move on, the NavMesh agent and AI controller steer the character;
			// otherwise, direct third-person input does and the agent stays off.
			if (SaveLoad.settings.MouseToMove) {
				thirdPersonUserControl.enabled = false;
				aiCharacterControl.enabled = true;
				agent.enabled = true;
			} else {
				thirdPersonUserControl.enabled = true;
				aiCharacterControl.enabled = false;
				agent.enabled = false;
			}

			triggerCollider.enabled = false;
			rb.isKinematic = false;
		} else {
			// Remote players stay kinematic so local physics does not move them.
			rb.isKinematic = true;
		}
		ableToMove = true;
		capsuleCollider.enabled = true;
	}

	/// <summary>
	/// Non-player colliders follow isHidden; null colliders are skipped.
	/// </summary>
	public void UpdateNpcCharacterColliderIsEnabled() {
		if (capsuleCollider) {
			capsuleCollider.enabled = !isHidden;
		}
		if (triggerCollider) {
			triggerCollider.enabled = !isHidden;
		}
	}

	/// <summary>
	/// Turns on the outlines cached in Initialize, tells a creature it was selected and plays the
	/// selection voice.
	/// </summary>
	public void select() {
		foreach (cakeslice.Outline outlineEffect in outlines) {
			outlineEffect.enabled = true;
		}
		if (creature) {
			creature.OnSelect();
		}

		VoiceManager.instance.PlayVoiceOnSelectedCharacter(this);
	}

	public void deselect() {
		foreach (cakeslice.Outline outlineEffect in outlines) {
			outlineEffect.enabled = false;
		}
		if (creature) {
			creature.OnDeselect();
		}
	}

	/// <summary>
	/// Appearance values received from another player's stream, applied to PlayerSkin after each
	/// read.
	/// </summary>
	int playerColor;
	int playerEye;
	int playerMouth;
	int playerHairColor;
	int playerHairType;

	public int playerAccessory;

	/// <summary>
	/// Writer and reader must send and read the same values in the same order, and they branch on
	/// isHuman and isPlayer, so both ends must agree on these flags. The sequence is: stats, name,
	/// then either player appearance or the carried item and job.
	/// </summary>
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (stream.IsWriting) {
			// Human stats are sent as ints, so fractions are lost: 57.9 hunger arrives as 57.
			if (isHuman) {
				stream.SendNext((int)hunger);
				stream.SendNext((int)thirst);
				stream.SendNext((int)happiness);
				stream.SendNext((int)health);
				stream.SendNext((int)rest);
			} else {
				// Non-humans send electricity divided by 10 as an int, and the reader multiplies
				// by 10, so 357.8 arrives as 350.
				stream.SendNext((int)(electricity / 10));
			}
			stream.SendNext(charName);

			if (isPlayer) {

				stream.SendNext(SaveLoad.settings.playerColor);
				stream.SendNext(SaveLoad.settings.playerAccessory);
				stream.SendNext(SaveLoad.settings.eye);
				stream.SendNext(SaveLoad.settings.mouth);
				stream.SendNext(SaveLoad.settings.hairColor);
				stream.SendNext(SaveLoad.settings.hairType);
			} else {
				// Non-players send the carried item, whether they have a job and, if so, the
				// building type for the job's current leg and its item type.
				stream.SendNext((int)carryItem.itemTypeCarried);
				stream.SendNext(doJobs.hasJob);
				if (doJobs.hasJob) {
					// While looking for a source, the source building is sent; for any other
					// status, the destination.
					if (doJobs.job.status == JobStatus.LookingForSource) {
						stream.SendNext((int)doJobs.job.source.buildingType);
					} else {
						stream.SendNext((int)doJobs.job.destination.buildingType);
					}
					stream.SendNext((int)doJobs.job.itemType);
				}
			}
		} else {
			if (isHuman) {
				hunger = (int)stream.ReceiveNext();
				thirst = (int)stream.ReceiveNext();
				happiness = (int)stream.ReceiveNext();
				health = (int)stream.ReceiveNext();
				rest = (int)stream.ReceiveNext();
			} else {
				// Restores the scaled electricity value sent by the writer.
				electricity = ((int)stream.ReceiveNext()) * 10;
			}
			charName = (string)stream.ReceiveNext();
			if (isPlayer) {
				playerColor = (int)stream.ReceiveNext();
				playerAccessory = (int)stream.ReceiveNext();
				playerEye = (int)stream.ReceiveNext();
				playerMouth = (int)stream.ReceiveNext();
				playerHairColor = (int)stream.ReceiveNext();
				playerHairType = (int)stream.ReceiveNext();
			} else {
				// The job fields are read only when a job was sent, which mirrors the conditional
				// write.
				itemTypeCarriedOnMaster = (ItemType)(int)stream.ReceiveNext();
				isDoingJobOnMaster = (bool)stream.ReceiveNext();
				if (isDoingJobOnMaster) {
					masterJobBuildingType = (BuildingType)(int)stream.ReceiveNext();
					masterJobItemType = (ItemType)(int)stream.ReceiveNext();
				}
			}

			int previousPlayerColor = -1;
			int previousPlayerAccessory = -1;
			int previousPlayerEye = -1;
			int previousPlayerMouth = -1;
			int previousHairColor = -1;
			int previousHairType = -1;

			if (isPlayer && previousPlayerColor != playerColor) {
				playerSkin.SetClothingColor(playerColor);
			}
			if (isPlayer && previousPlayerAccessory != playerAccessory) {
				accessoryManager.LoadAccessoryMesh(playerAccessory);
			}
			if (isPlayer && previousPlayerEye != playerEye) { 
				playerSkin.SetEye(playerEye);
			}
			if (isPlayer && previousPlayerMouth != playerMouth) {
				playerSkin.SetMouth(playerMouth);
			}
			if (isPlayer && previousHairColor != playerHairColor && Main.instance.gameData.hasHairCustomization) {
				playerSkin.SetHairColor(playerHairColor);
			}
			if (isPlayer && previousHairType != playerHairType && Main.instance.gameData.hasHairCustomization) {
				playerSkin.SetHairType(playerHairType);
			}
			// The carried model changes only when the master's item differs from what this client
			// shows.
			if (isPlayer == false && carryItem.itemTypeCarried != itemTypeCarriedOnMaster) {
				carryItem.CarryItemType(itemTypeCarriedOnMaster);
			}
		}
	}
}
