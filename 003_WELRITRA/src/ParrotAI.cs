/*
 * Drives one bird-like character's behaviour each frame, on the master or single-player instance
 * only. A priority chain in Update picks the state: job, first-home search, homeless, eating,
 * feeder trips, resting at home, perching or following. A shared movement step then flies toward
 * target at the manager's flight height and calls ReachedTarget once close. Eating runs through
 * Eat and the StopEatingCR coroutine, which take consumables from the assigned house and either
 * queue another meal or call UnassignParrotHouse. Home and perch stand spots are reserved through
 * StandHere.Occupy and released on unperching or in OnDestroy.
 */
using UnityEngine;

using Photon.Pun;
using System.Collections.Generic;
using System.Collections;
using System;

public class ParrotAI : MovementAI
{
	/// <summary>
	/// Update's branch chain reads and rewrites this, and the animator, the bubble and the job
	/// checks below read it.
	/// </summary>
	public ParrotState state;

	public Parrot parrot;

	[SerializeField]
	[Tooltip("If true, will only take from underwater buildings and will follow player y-pos when underwater only")]
	public bool isUnderwater = false;

	/// <summary>
	/// When true, Update removes the consumable as eating starts; when false, StopEatingCR removes
	/// it after the eating delay.
	/// </summary>
	private bool reduceFoodBeforeConsumption = false;

	/// <summary>
	/// Set only by FollowTarget and cleared at the start of each Update, so it holds this frame's
	/// follow decision.
	/// </summary>
	private bool isMovingTowardPlayer = false;

	[Header("Follow Range when Idle")]
	[Tooltip("Tell the parrot to keep within this range to player")]
	[SerializeField]
	public float minDistToPlayer = 0.1f;

	/// <summary>
	/// FollowTarget clears the move flag inside this radius, so with the defaults the bird only
	/// closes in while farther than 0.7 from its follow point.
	/// </summary>
	[SerializeField]
	public float maxDistToPlayer = 0.7f;

	[SerializeField]
	public float baseSpeed = 1f;
	[SerializeField]
	public float raritySpeedMult = 1f;
	[SerializeField]
	public float rotateSpeed = 5f;

	private float playerTraitSpeedMult = 1f;
	/// <summary>
	/// Product of all multipliers; e.g. baseSpeed 1, level 0 (1.25), a 1.1 trait bonus and every
	/// other factor 1 gives 1.375 units per second.
	/// </summary>
	float speed
	{
		get
		{
			return baseSpeed * Toolbox.instance.buffManager.birdMoveSpeedMult * raritySpeedMult * playerTraitSpeedMult * birdTraitSpeedMult * researchSpeedMult * levelSpeedMult;
		}
	}

	/// <summary>
	/// Level 0 gives 1.25 and level 1 gives 1.5, each level adding 0.25.
	/// </summary>
	float levelSpeedMult
	{
		get
		{
			return 1 + (parrot.level + 1) * 0.25f;
		}
	}

	float birdTraitSpeedMult
	{
		get
		{
			if (parrot.character.traitEffects == null)
				return 1;

			return parrot.birdTraitEffects.speedMult;
		}
	}

	float researchSpeedMult
	{
		get
		{
			if (parrot.characterType == CharacterType.Parrot)
				return ResearchBonuses.ParrotSpeedMult;
			else if (parrot.characterType == CharacterType.Slug)
				return ResearchBonuses.SlugSpeedMultiplier;
			else
				return 1;

		}
	}



	[Header("StandHere")]
	public StandHere standHereToSitOnWhenAtBase;
	public StandHere standHereToSitOnWhenAtPerch;

	bool isGoingToAvailablePerch = false;
	/// <summary>
	/// Perch chosen by CheckIfHasAvailablePerch; if it becomes null while heading there or perched,
	/// Update drops the perch flags.
	/// </summary>
	BuildingScript currentPerch;

	/// <summary>
	/// Returns 9999 when there is no destination, otherwise the straight-line distance to it.
	/// </summary>
	public float distanceLeft
	{
		get
		{
			if (currentDestination == null)
			{
				return 9999;
			}

			return Vector3.Distance(transform.position, currentDestination.position);
		}
	}

	public bool isWorking
	{
		get
		{
			return state == ParrotState.DoingJob || state == ParrotState.Flying_Home_To_Rest || state == ParrotState.Going_To_Eat;
		}
	}

	public bool requiresHome
	{
		get
		{
			return parrot.homeBuildingType != BuildingType.None;
		}
	}
	/// <summary>
	/// True only when the house exists and its first consumable slot holds at least one item.
	/// </summary>
	bool atLeastOneBiscuitAtHome
	{
		get
		{
			return parrot.parrotHouse != null && parrot.parrotHouse.bs.currConsumables.Length > 0 && parrot.parrotHouse.bs.currConsumables[0] > 0;
		}
	}

	/// <summary>
	/// Slugs and clams always restore 100; other types read the value of the house's first consumed
	/// resource, so they need parrotHouse set.
	/// </summary>
	float hungerRestoredFromBiscuit
	{
		get
		{
			if (parrot.characterType == CharacterType.Slug || parrot.characterType == CharacterType.Clam)
				return 100;

			return Inventory.instance.getItemData(parrot.parrotHouse.bs.resourcesConsumed[0]).hungerRestoredForBirds;
		}
	}

	public bool isPerched { get ; private set; } = false;

	/// <summary>
	/// Only birds with no job that are resting, idle flying or heading home to rest can be given a
	/// job.
	/// </summary>
	public bool canTakeJobs
	{
		get
		{
			return !parrot.doJobs.hasJob && (state == ParrotState.Flying_Home_To_Rest || state == ParrotState.Idle_Resting || state == ParrotState.Idle_Flying);
		}
	}

	public string GetParrotStateString()
	{
		if (parrot.doJobs.hasJob && parrot.ai.currentDestination != null)
		{
			// Uses the job's destination when one is set; otherwise falls back to the state text.
			return string.Format(LoadMessageStrings.GetKey("Flying to"), parrot.ai.currentDestination.data.displayName + " " + Item.GetSprite(parrot.doJobs.job.itemType));
		}

		switch (state)
		{
			case ParrotState.Homeless:
				return LoadMessageStrings.GetKey("Homeless");
			case ParrotState.Flying_Home_To_Rest:
				return LoadMessageStrings.GetKey("Flying Home");
			case ParrotState.Idle_Resting:
				return LoadMessageStrings.GetKey("Idle");
			case ParrotState.Idle_Flying:
				return LoadMessageStrings.GetKey("Idle");
			case ParrotState.DoingJob:
				return LoadMessageStrings.GetKey("Working");
			case ParrotState.Going_To_Eat:
				return LoadMessageStrings.GetKey("Going to eat");
			case ParrotState.Waiting_For_Food:
				return LoadMessageStrings.GetKey("Waiting for food");
			case ParrotState.Eating:
				return LoadMessageStrings.GetKey("Eating");
			// Any state not listed here, such as InitialSpawn, logs an error and shows an empty
			// string.
			default: Debug.LogError(state.ToString() + " has no string! Will cause visual error."); return "";
		}
	}


	private bool isMovingToDoJobOrEat = false;
	public bool isMoving
	{

		get
		{
			return isMovingToDoJobOrEat || isMovingTowardPlayer;
		}
	}


	private void Start()
	{
		// The seagull trait is checked first, so a seagull never gains from the parrot trait; both
		// give the same 10% boost.
		if (Game.current.HasTrait(TraitType.BabySeagullFan) && parrot.characterType == CharacterType.Seagull)
		{
			playerTraitSpeedMult = 1.1f;
		}
		else if (Game.current.HasTrait(TraitType.parrotFan))
		{
			if ((parrot.characterType == CharacterType.Parrot || parrot.characterType == CharacterType.KewiCrow))
			{
				playerTraitSpeedMult = 1.1f;
			}
		}

	}

	/// <summary>
	/// Point the movement step flies toward; it starts each frame at the bird's own position.
	/// </summary>
	Vector3 target;

	void Update()
	{
		// Only the master or single-player instance runs the AI; other clients leave position and
		// state alone here.
		if (!PhotonManager.IsMasterOrSinglePlayer)
		{
			return;
		}

		// Both movement flags start false, so only this frame's branches can request movement.
		this.isMovingToDoJobOrEat = isMovingTowardPlayer = false;

		target = this.transform.position; 

		if (parrot.doJobs.hasJob)
		{
			// Runs the job step first; the bird only flies for the job once currentDestination is
			// non-null afterwards.
			parrot.doJobs.DoJob(parrot.doJobs.job);
			if (currentDestination != null)
			{
				target = currentDestination.CenterPosition;
				target.y = parrot.birdManager.yPos;
				isMovingToDoJobOrEat = true;
				state = ParrotState.DoingJob;
			}
		}
		else if (state == ParrotState.InitialSpawn)
		{
			// Follows the player every frame until a home with room is found; if none has room,
			// the state stays InitialSpawn.
			FollowPlayer();
			//initial spawn tells it to go to the first home with free room

			foreach (var bs in Toolbox.instance.buildingManager.buildings)
			{
				// Takes the first building of the home type whose living count is below its spawn
				// capacity, then registers with that house.
				if (bs.buildingType == parrot.homeBuildingType && bs.parrotHouse.numOfCharactersLivingHere < bs.parrotHouse.charactersToSpawn)
				{
					parrot.parrotHouse = bs.parrotHouse;
					state = ParrotState.Flying_Home_To_Rest;
					bs.parrotHouse.AssignParrot(parrot);
					//Occupy a standhere!
					foreach (var standHere in bs.standHere)
					{
						// Reserves the first unoccupied stand spot; if all are taken,
						// standHereToSitOnWhenAtBase keeps its earlier value.
						if (!standHere.isOccupied)
						{
							standHereToSitOnWhenAtBase = standHere;
							standHereToSitOnWhenAtBase.Occupy(true, parrot.character);
							break;
						}
					}
					break;
				}
			}


		}




		else if (parrot.parrotHouse == null && requiresHome)
		{
			// A bird that needs a home but has none stays Homeless and skips every branch below,
			// including eating.
			state = ParrotState.Homeless;
		}
		else if (state == ParrotState.Waiting_For_Food)
		{
			// A meal starts only once the home holds a biscuit; the multiplier is reset so the eat
			// delay is exactly 3 seconds.
			if (atLeastOneBiscuitAtHome)
			{
				//Do Eating
				parrot.character.nextInteractionProgressMultiplier = 1;
				Eat();
				if (reduceFoodBeforeConsumption)
				{
					parrot.parrotHouse.bs.TakeOutConsumables(0, 1);
				}
			}
		}
		else if (state == ParrotState.Eating)
		{
			//Wait for Coroutine
		}
		else if (parrot.isSeagullOrClownfish && CheckIfSeagullFullyGrownUpAndShouldBeDestroyedByMaster() && PhotonManager.IsMasterOrSinglePlayer) //Destroy when Hunger reaches 0 and it is not iridescent (Master Only)
		{
			// Removal goes through the bird manager; the condition spares birds with a job and
			// skin 3.
			BirdManager.GetBirdManager(parrot.characterType).RemoveParrot(parrot);
		}
		else if (parrot.characterType == CharacterType.Seagull && CheckIfSeagullIsHungryAndHasAFeederWithFoodToGoTo(Toolbox.instance.buildingManager.seagullFeeders)) //Moved to feeder if there is one
		{
			// The feeder check has already assigned parrotHouse, so this flies to it and waits for
			// food on arrival.
			currentDestination = parrot.parrotHouse.bs;
			state = ParrotState.Going_To_Eat;
		}
		else if (parrot.characterType == CharacterType.Clownfish && CheckIfSeagullIsHungryAndHasAFeederWithFoodToGoTo(Toolbox.instance.buildingManager.clownfishFeeders)) //Moved to feeder if there is one
		{
			currentDestination = parrot.parrotHouse.bs;
			state = ParrotState.Going_To_Eat;
		}
		else if (CheckIfHungry()) //Moved to preferred feeder if they are hungry
		{
			currentDestination = parrot.parrotHouse.bs;
			state = ParrotState.Going_To_Eat;
		}
		else if (state != ParrotState.Idle_Resting && requiresHome) //Parrots should rest at their homes at all times unless they don't have a home
		{
			// Any other bird that needs a home heads back until ReachedTarget marks it
			// Idle_Resting.
			state = ParrotState.Flying_Home_To_Rest;
			currentDestination = parrot.parrotHouse.bs;
		}
		else if (state == ParrotState.Idle_Flying)
		{
			// Idle birds first try to reserve a perch, then keep heading there or sitting; drones
			// with an assigned building follow it, and others follow the player.
			if (!isPerched && !isGoingToAvailablePerch && CheckIfHasAvailablePerch())
			{
				isGoingToAvailablePerch = true;
			}
			else if (isGoingToAvailablePerch || isPerched)
			{
				// The perch has gone, so the perch flags and spot are dropped and the bird goes
				// back to following.
				if (currentPerch == null)
				{
					isGoingToAvailablePerch = isPerched = false;
					standHereToSitOnWhenAtPerch = null;
				}
			}
			else if (parrot.characterType == CharacterType.Drone && parrot.assignedBuilding)
			{
				FollowTarget(parrot.assignedBuilding.transform);
			}
			else
			{
				FollowPlayer();
			}
		}

		// Leaving a meal without a house or consumable slots clears the destination and drops to
		// an idle state.
		if (state == ParrotState.Going_To_Eat || state == ParrotState.Eating)
		{
			//If the house has no consumables while Going_To_Eat or Eating, unassign and go idle
			if (parrot.parrotHouse == null || parrot.parrotHouse.bs.currConsumables.Length == 0)
			{
				currentDestination = null;
				UnassignParrotHouse();
			}
		}

		//Idle i.e. not perched
		if (parrot.characterType == CharacterType.Seagull || parrot.characterType == CharacterType.Clownfish)
		{

			// Seagulls and clownfish give up their reserved perch spot as soon as they leave
			// Idle_Flying, freeing it for other birds.
			if (state != ParrotState.Idle_Flying)
			{
				//Unperch
				if (isGoingToAvailablePerch)
				{
					isGoingToAvailablePerch = false;
					currentPerch = null;
					standHereToSitOnWhenAtPerch.Occupy(false, null);
					standHereToSitOnWhenAtPerch = null;
				}
				else if (isPerched)
				{
					isPerched = false;
					currentPerch = null;
					standHereToSitOnWhenAtPerch.Occupy(false, null);
					standHereToSitOnWhenAtPerch = null;
				}
			}
		}

		//Movement logic (Move only if there is a destination)
		if (currentDestination != null)
		{
			// Any destination, including one set this frame by a branch above, overrides the
			// follow target.
			target = currentDestination.CenterPosition;
			target.y = parrot.birdManager.yPos; //Height to fly at: parrot.birdManager.yPos
			isMovingToDoJobOrEat = true;


			//Move down to destination when close enough
			if (Mathf.Abs(transform.position.x - currentDestination.position.x) <= this.interactionRange && Mathf.Abs(transform.position.z - currentDestination.position.z) <= this.interactionRange)
			{
				// Within interactionRange on both x and z the bird drops to just above the
				// destination; e.g. destination y 0 and range 0.5 gives target y 0.4.
				target.y = currentDestination.position.y + this.interactionRange - 0.1f;
			}
			else
			{
				target.y = parrot.birdManager.yPos;
			}




		}

		if (isMovingToDoJobOrEat || isMovingTowardPlayer)
		{
			// Moves at most speed × deltaTime per frame, so it never overshoots target.
			transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);

			if ((target != transform.position))
			{
				Quaternion newRot = Quaternion.LookRotation((target - transform.position).normalized);
				// Zeroing the x and z parts leaves only y and w, so the bird turns about the
				// vertical axis only, smoothed by rotateSpeed.
				newRot.x = newRot.z = 0;
				transform.rotation = Quaternion.Lerp(transform.rotation, newRot, Time.deltaTime * rotateSpeed);
			}






			// Arrival radius is 1.3 × interactionRange, e.g. within 0.65 for range 0.5; arrival is
			// not handled while a job runs.
			float interactOffsetModifier = 1.3f;
			float minInteractionRange = interactionRange * interactOffsetModifier;
			if ((transform.position - target).sqrMagnitude <= (minInteractionRange * minInteractionRange) && !parrot.doJobs.hasJob)
			{
				ReachedTarget();
			}
		}


		//Pin direct transform if idle/waiting_for_food/eating etc
		if (state == ParrotState.Waiting_For_Food || state == ParrotState.Eating || state == ParrotState.Idle_Resting)
		{
			// Resting, waiting and eating birds are snapped onto their home stand spot every
			// frame, overriding the movement above.
			transform.position = standHereToSitOnWhenAtBase.transform.position;
			transform.rotation = standHereToSitOnWhenAtBase.transform.rotation;
		}

		if (state == ParrotState.Idle_Flying && isPerched)
		{
			transform.position = standHereToSitOnWhenAtPerch.transform.position;
			transform.rotation = standHereToSitOnWhenAtPerch.transform.rotation;
		}

		HandlePooping();
	}

	/// <summary>
	/// Seagulls and clownfish reserve a spot on the first perch of their kind with free spots;
	/// other types never perch.
	/// </summary>
	bool CheckIfHasAvailablePerch()
	{
		List<BuildingScript> perches = BuildingManager.instance.seagullPerches;
		if (parrot.characterType == CharacterType.Seagull)
		{
			perches = BuildingManager.instance.seagullPerches;
		}
		else if (parrot.characterType == CharacterType.Clownfish)
		{
			perches = BuildingManager.instance.clownfishPerches;
		}
		else
		{
			return false;
		}

		foreach (var perch in perches)
		{
			//If there is freeSpots, go to this perch and occupy the spot
			if (perch.freeSpots > 0)
			{
				// The spot is occupied now, before the bird arrives, so another bird cannot take
				// it on the way.
				currentDestination = currentPerch = perch;
				standHereToSitOnWhenAtPerch = currentPerch.GetAvailableStandHereSpot();
				standHereToSitOnWhenAtPerch.Occupy(true, parrot.character);

				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Underwater birds only follow an underwater player, and the others only a player on land;
	/// otherwise the bird keeps its position.
	/// </summary>
	void FollowPlayer()
	{
		if (isUnderwater && !Toolbox.instance.player.character.isUnderwater) //If Underwater, and player is not underwater, do not follow
			return;

		if (!isUnderwater && !Toolbox.instance.player.character.isOnLand)
			return;

		FollowTarget(Toolbox.instance.player.transform);
	}



	/// <summary>
	/// Targets the transform's position plus this bird's random offset, lifted by the manager's
	/// follow height.
	/// </summary>
	void FollowTarget(Transform player)
	{
		float baseNewYPos = player.transform.position.y + parrot.birdManager.heightWhenFollowingPlayer;

		target = player.transform.position + parrot.individualBirdRandomXYZOffset;
		target.y = baseNewYPos + parrot.individualBirdRandomXYZOffset.y;

		// The second check overrides the first, so with min 0.1 and max 0.7 the bird moves only
		// when more than 0.7 away.
		float dist = (transform.position - target).sqrMagnitude;
		if (dist > minDistToPlayer * minDistToPlayer)
		{
			isMovingTowardPlayer = true;
		}
		if (dist <= maxDistToPlayer * maxDistToPlayer)
		{
			isMovingTowardPlayer = false;
		}
	}


	/// <summary>
	/// Starts a 3-second meal scaled by the interaction multiplier; Update then waits until
	/// StopEatingCR changes the state.
	/// </summary>
	public void Eat()
	{
		float eatDuration = 3f;

		// Passes 2.9, just under the eat duration, with the biscuit's hunger value.
		parrot.character.gainStat(eatDuration - 0.1f, ItemType.Hunger, hungerRestoredFromBiscuit, false);

		StartCoroutine(StopEatingCR(eatDuration * parrot.character.nextInteractionProgressMultiplier));
		state = ParrotState.Eating;

	}



	bool CheckIfSeagullFullyGrownUpAndShouldBeDestroyedByMaster()
	{
		// True when hunger has reached 0, the bird has no job and its skin is below 3, so skin 3
		// is never removed this way.
		return parrot.character.hunger <= 0 && !parrot.doJobs.hasJob && parrot.seagullSkin.currentSkin < 3;
	}

	/// <summary>
	/// After the delay, takes one consumable from the house unless it was taken as eating began,
	/// then decides whether to eat again.
	/// </summary>
	IEnumerator StopEatingCR(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (!reduceFoodBeforeConsumption)
		{
			if (parrot.parrotHouse != null)
				parrot.parrotHouse.bs.TakeOutConsumables(0, 1);
		}

		if (atLeastOneBiscuitAtHome) //Refill hunger
		{
			// E.g. a biscuit worth 30 gives threshold 70: hunger 71 or less queues another meal,
			// and higher hunger ends the meal.
			float currentCheckForAnotherEatThreshold = 100 - hungerRestoredFromBiscuit;

			if (parrot.character.hunger <= currentCheckForAnotherEatThreshold + 1) //Eat 1 more if it was too hungry
			{
				state = ParrotState.Waiting_For_Food;
			}
			else
			{
				UnassignParrotHouse();
			}

		}
		else //No consumables left
		{
			UnassignParrotHouse();
		}
	}


	/// <summary>
	/// Birds with a home go Idle_Resting and keep it; the others go Idle_Flying and are removed
	/// from the house so it frees a place.
	/// </summary>
	void UnassignParrotHouse()
	{
		state = requiresHome ? ParrotState.Idle_Resting : ParrotState.Idle_Flying;

		if (!requiresHome && parrot.parrotHouse != null)
		{
			parrot.parrotHouse.UnassignParrot(parrot);
			parrot.parrotHouse = null;
		}
	}


	/// <summary>
	/// Check if surpassed minimum hunger
	/// </summary>
	/// <returns></returns>
	bool CheckIfHungry()
	{
		// Seagulls, clownfish and drones never use this path.
		if (parrot.isSeagullOrClownfish || parrot.characterType == CharacterType.Drone)
			return false;

		// E.g. max hunger 100 and a biscuit worth 30: hungry at 70 or less if a biscuit is at
		// home, or at minimumHunger regardless.
		float currentCheckForAnotherEatThreshold = parrot.maxHunger - hungerRestoredFromBiscuit;

		bool isHungryAndHasBiscuit = parrot.character.hunger <= currentCheckForAnotherEatThreshold && atLeastOneBiscuitAtHome;
		bool isHungryBecauseItHasReachedMinimum = parrot.character.hunger <= parrot.minimumHunger;
		if (isHungryAndHasBiscuit ||
			isHungryBecauseItHasReachedMinimum)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Below minimumHunger, claims the first feeder with a biscuit and room by assigning this bird
	/// to it; returns false otherwise.
	/// </summary>
	bool CheckIfSeagullIsHungryAndHasAFeederWithFoodToGoTo(List<ParrotHouse> feeders)
	{
		if (parrot.character.hunger < parrot.minimumHunger)
		{
			foreach (var feeder in feeders)
			{
				//If there is atLeast one biscuit and the feeder is not full
				if (feeder.bs.currConsumables.Length > 0
					&& feeder.bs.currConsumables[0] > 0
					&& feeder.numOfCharactersLivingHere < feeder.charactersToSpawn)
				{

					//Go to the destination and wait for food
					parrot.parrotHouse = feeder;
					feeder.AssignParrot(parrot);
					// Uses the feeder's first stand spot; unlike the home spot, it is not marked
					// occupied here.
					standHereToSitOnWhenAtBase = feeder.bs.standHere[0];

					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// At the home, a trip to eat becomes Waiting_For_Food and a trip home becomes Idle_Resting; at
	/// a perch, the bird snaps onto the spot and is marked perched.
	/// </summary>
	void ReachedTarget()
	{

		//Set animation accordingly if reaches base
		if (parrot.parrotHouse != null && currentDestination == parrot.parrotHouse.bs)
		{
			if (state == ParrotState.Going_To_Eat)
			{
				state = ParrotState.Waiting_For_Food;
			}
			else if (state == ParrotState.Flying_Home_To_Rest)
			{
				state = ParrotState.Idle_Resting;
			}
		}
		else if (isGoingToAvailablePerch)
		{
			transform.position = standHereToSitOnWhenAtPerch.transform.position;
			transform.rotation = standHereToSitOnWhenAtPerch.transform.rotation;
			isGoingToAvailablePerch = false;
			isPerched = true;
		}



		currentDestination = null;
	}

	/// <summary>
	/// Birds with a home are sent back to it; the others become free-flying.
	/// </summary>
	public override void SetIdle()
	{
		if (requiresHome)
			state = ParrotState.Flying_Home_To_Rest;
		else
			state = ParrotState.Idle_Flying;
	}

	/// <summary>
	/// Releases any reserved home or perch spot so other birds can take it.
	/// </summary>
	private void OnDestroy()
	{
		if (standHereToSitOnWhenAtBase != null)
		{
			standHereToSitOnWhenAtBase.Occupy(false, null);
		}
		if (standHereToSitOnWhenAtPerch != null)
		{
			standHereToSitOnWhenAtPerch.Occupy(false, null);
		}
	}
}
