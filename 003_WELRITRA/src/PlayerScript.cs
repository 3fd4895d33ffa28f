/*
 * Central player component. It holds references to related components and exposes interaction,
 * build and collection distances scaled by bonus multipliers. It also handles respawning, ladders,
 * teleporting and island changes. Teleport is the shared move step: with mouse-to-move it warps
 * the NavMeshAgent, otherwise it places the rigidbody directly. Respawn, OnLadder and OffLadder
 * all go through Teleport. SetIsland stores the island in game state, tells subscribers, and
 * refreshes building, housing and objective state. The click marker and look-at target are
 * detached from the player at Start and destroyed with it.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerScript : MonoBehaviour {
	/// <summary>
	/// SetIsland calls this, after Game.current.currentIsland already holds the new island.
	/// </summary>
	public delegate void OnChangedIsland();

	public PortraitCamHolder portraitCamHolder;
	public NavMeshAgent agent;
	public Animator target;
	public Character character;
	public Transform lookAtTarget;
	public Rigidbody rb;

	public TransformIntoChick transformIntoChick;
	public BirdPetManager birdPetManager;

	[Header("Extras")]
	public Jetpack jetpack;

	[Tooltip(
		"If player is less than this distance to a building, they can click on it.")]
	public float baseInteractionDistance = 1.6f;

	public float interactionDistance {
		get {
			// Base distance times both multipliers: for example, 1.6 × 1.25 × 1.0 = 2.0.
			return baseInteractionDistance * ResearchBonuses.InteractionDistanceMultiplier * WizardBonuses.interactionRangeMult;
		}
	}

	[Tooltip("If distance to building is less than this, they can build")]
	public float baseBuildDistance = 3f;

	public float buildDistance => baseBuildDistance * ResearchBonuses.BuildDistanceMultiplier * WizardBonuses.interactionRangeMult;

	[Tooltip("How near must the player be to collect floating planks")]
	public float baseCollectionDistance = 3f;

	public float collectionDistance {
		get {
			// On the boathouse, the fishing minigame's distance replaces the base-plus-bonus value
			// completely.
			if (!Game.current.isOnBoathouse) {
				// For example, (3 + 1) × 1.5 = 6.
				return (baseCollectionDistance + InventoryBonuses.instance.BonusFishingRange) * TraitBonuses.FishingRangeBonusMultiplier;
			}

			return Boathouse.instance.rogueBoat.fishingMinigame.fishingCollectionDistance;
		}
	}

	private Ladder activeLadder;

	public PlayerScript.OnChangedIsland onChangedIsland;

	private void Start() {
		// Detached so they keep their own world positions instead of moving with the player;
		// OnDestroy removes them because they are no longer children.
		target.transform.SetParent(null);
		lookAtTarget.transform.SetParent(null);
	}

	public void Respawn(int island) {
		// The player leaves the boat and stops any interaction before being moved.
		if (PlayerBoat.instance != null && PlayerBoat.instance.isRidingBoat) {
			PlayerBoat.instance.Hide();
		}

		if (character.isInteracting) {
			character.StopInteracting();
		}

		if (Scenes.isCaveScene) {
			RespawnPlayerCave.instance.Respawn();
		}
		else {
			// Velocity is cleared so momentum from before the respawn does not carry on.
			rb.linearVelocity = Vector3.zero;
			// GetRespawnPosition also calls SetIsland, so the island-change refresh happens as
			// part of the respawn.
			Teleport(RespawnPlayer.instance.GetRespawnPosition(island));
			if (Toolbox.instance.underwater.isUnderwaterEffectsCurrentlyOn) {
				Toolbox.instance.underwater.UpdateUnderwaterEffects();
			}
		}
	}

	public void MoveToward(Vector3 position) {
		// Click-to-move only works with the mouse-to-move setting; otherwise the call does
		// nothing.
		if (SaveLoad.settings.MouseToMove) {
			target.gameObject.SetActive(true);
			// Restarts the marker animation from its first frame at the clicked spot.
			target.Play(0, -1, 0f);
			character.aiCharacterControl.MoveTo(position);
		}
	}

	public void OnLadder(Vector3 position, Ladder ladder) {
		// The isOnLadder guard turns repeated calls into no-ops, here and in OffLadder.
		if (character.thirdPersonCharacter.isOnLadder) {
			return;
		}

		character.animator.SetBool("isOnLadder", true);
		character.animator.SetBool("OnGround", true);
		character.animator.SetFloat("Forward", 0f);
		Teleport(position);
		activeLadder = ladder;
		character.thirdPersonCharacter.isOnLadder = true;
		// Gravity stays off while climbing; OffLadder turns it back on.
		rb.useGravity = false;
	}

	public void OffLadder(Vector3 position) {
		if (!character.thirdPersonCharacter.isOnLadder) {
			return;
		}

		character.animator.SetBool("isOnLadder", false);
		Teleport(position);
		activeLadder = null;
		character.thirdPersonCharacter.isOnLadder = false;
		rb.useGravity = true;
	}

	public void Teleport(Vector3 position) {
		if (SaveLoad.settings.MouseToMove) {
			// If Warp fails, the player does not move. On success, the AI controller gets the same
			// point as its destination.
			if (agent.Warp(position)) {
				character.aiCharacterControl.MoveTo(position);
			}
		}
		else {
			// The transform is set as well so the new position shows this frame instead of at the
			// next physics step.
			rb.MovePosition(position);
			transform.position = position;
		}
	}

	private void OnDestroy() {
		if (target != null) {
			Destroy(target.gameObject);
		}

		if (lookAtTarget != null) {
			Destroy(lookAtTarget.gameObject);
		}
	}

	public void SetIsland(int island) {
		Game.current.currentIsland = island;
		character.SetIsland(island);
		if (onChangedIsland != null) {
			onChangedIsland();
		}

		BuildingManager.instance.buildingButtons.UpdateButtonsVisibility();

		if (RabbitManager.instance)
			RabbitManager.instance.UpdateActiveSelf();

		// When this game-data flag is set, changing island also leaves building mode and clears
		// the selected building.
		if (Main.instance.gameData.fixAbleToRespawnAndMoveBuildingExploit) {
			if (BuildingManager.instance.inBuildingMode) {
				BuildingManager.instance.ExitBuildingMode();
			}

			BuildingManager.instance.deselectBuilding();
		}

		Toolbox.instance.houseCanvas.UpdateUI();

		// Islands that allow housing show the base prop group, but the boathouse canvas stays
		// hidden until housing is unlocked; on other islands both are hidden.
		if (HouseCanvas.CheckIfIslandCanBuildHousing(island)) {
			Singleton<PropGroupManager>.instance.mainBasePropGroup.gameObject.SetActive(true);

			//Disable House UI if player hasn't unlock the system
			if (Game.current.hasUnlockedHouseBuildingSystem == false) {
				UIController.instance.HideBoathouseCanvas();
			}
		}
		else {
			Singleton<PropGroupManager>.instance.mainBasePropGroup.gameObject.SetActive(false);
			UIController.instance.HideBoathouseCanvas();
		}

		// Reaching some islands sets a discovery flag and pins an objective chain. Islands 9 and 4
		// share the wizard chain, and only when the game data enables it.
		if (island == 8) {
			Game.current.moonIslandDiscovered = true;
			Toolbox.instance.objectivesManager.PinCustomObjectiveChain(5);
		}
		else if (island == 2) {
			Game.current.cowIslandDiscovered = true;
			if (Main.instance.gameData.hasCowIslandObjectives) {
				Toolbox.instance.objectivesManager.PinCustomObjectiveChain(7);
			}
		}
		else if (island == 3) {
			Game.current.astroIslandDiscovered = true;
			Toolbox.instance.objectivesManager.PinCustomObjectiveChain(8);
		}
		else if (island == 9 || island == 4) {
			if (Main.instance.gameData.hasWizardIsland) {
				Game.current.wizardIslandDiscovered = true;
				Toolbox.instance.objectivesManager.PinCustomObjectiveChain(9);
				Toolbox.instance.objectivesManager.ActivateQuestline(9);
			}
		}
	}

	public void SetActive(bool isActive) {
		gameObject.SetActive(isActive);
	}
}
