/*
 * Runs the player's jetpack flight. A key toggles flight, and the player then hovers at a set
 * height above the ground layer. Flight is limited by an overheat timer and by a fuel timer that
 * needs a fuel item each time it runs out. Flight state controls rigidbody constraints, gravity,
 * ignored layer collisions, the animator flag and which meshes are visible. Ghost flight
 * (Fly(true)) hovers lower, ignores more layers, shows the ghost meshes, and neither heats up nor
 * spends fuel time. The fuel timer is stored in Game.current, where the fuel HUD reads it too.
 */
using UnityEngine;

public class Jetpack : MonoBehaviour {
	private float ghostHeight = 0.2f;
	private float height;
	public Character character;
	public Rigidbody rb;
	public Animator animator;
	public LayerMask groundLayerMask;
	public GameObject[] jetpackObjs;
	private RigidbodyConstraints defaultRbConstraints;
	private float lastJetpackUseTime = float.NegativeInfinity;

	[Header("Ghost")]
	public GameObject[] defaultMeshes;

	public GameObject[] ghostMeshes;

	[Header("Game Design")]
	public float FuelUnitMaxDuration = 15f;

	/// <summary>
	/// Hover height above the ground hit by the raycast: 2 with BirdSeed fuel, 1.33 with any other
	/// fuel.
	/// </summary>
	private float jetpackHeight {
		get {
			if (fuelType != ItemType.BirdSeed) {
				return 1.33f;
			}
			return 2f;
		}
	}

	private float jetpackSpeedMultiplier {
		get {
			if (fuelType != ItemType.BirdSeed) {
				return 1.5f;
			}
			return 2f;
		}
	}

	public bool isFlying { get; private set; }

	private bool hasJetpack {
		get {
			return false;
		}
	}

	/// <summary>
	/// Returns 1 on the ground, and while flying the fuel-dependent multiplier (2 for BirdSeed,
	/// otherwise 1.5).
	/// </summary>
	public float currentJetpackMoveSpeedMultiplier {
		get {
			if (!isFlying) {
				return 1f;
			}
			return jetpackSpeedMultiplier;
		}
	}

	public bool isGhost { get; private set; }
	public bool consumeFuel { get; private set; } = true;


	/// <summary>
	/// Worked out again on every read from which jetpack tier the inventory bonuses report, so it
	/// changes as soon as the jetpack is upgraded.
	/// </summary>
	public ItemType fuelType {
		get {
			return ItemData.GetFuelTypeBasedOnJetpack(InventoryBonuses.instance.hasJetpack2 ? ItemType.JetpackAdvanced : ItemType.Jetpack);
		}
	}

	public float fuelDurationLeft { get; private set; }

	public float totalFuelDuration { get; private set; }

	public float fuelUnitMaxDuration = 15f;

	private Character _character;

	/// <summary>
	/// Overheat limit for one continuous flight: for example, a research bonus of 10 gives 40 s.
	/// </summary>
	public float maxFlightDuration {
		get {
			return 30f + ResearchBonuses.JetpackDurationAdded;
		}
	}

	public float durationFlying;

	/// <summary>
	/// Lazily cached Character on this object, which Update uses for its interaction and resting
	/// checks; it is separate from the serialized character field.
	/// </summary>
	private Character c {
		get {
			if (_character == null) {
				_character = GetComponent<Character>();
			}

			return _character;
		}
	}

	private void Reset() {
		rb = GetComponent<Rigidbody>();
		animator = GetComponent<Animator>();
		// Only the "Deck" layer counts as ground for the hover raycast.
		groundLayerMask = 1 << LayerMask.NameToLayer("Deck");
	}

	private void Start() {
		consumeFuel = true;
		// StopFlying needs these saved constraints to undo the frozen Y position that Fly sets.
		defaultRbConstraints = rb.constraints;
		if (fuelUnitMaxDuration <= 0f) {
			Debug.LogWarning("FuelUnitMaxDuration was not set. Using default value of 15 seconds.");
			fuelUnitMaxDuration = 15f;
		}

		totalFuelDuration = fuelUnitMaxDuration;
	}

	private void Update() {
		// Flight input and updates pause while interacting. When a player boat exists, they also
		// pause while riding it or resting; resting is checked only in that case.
		if (c.isInteracting || (PlayerBoat.instance != null && (PlayerBoat.instance.isRidingBoat || c.isResting))) {
			return;
		}

		// Below y = 0 on island 9, the whole update is skipped, fuel handling included.
		if (transform.position.y < 0f && Game.current.currentIsland == 9) {
			return;
		}

		// Tab toggles flight in the editor and Space in builds. Taking off also needs a jetpack
		// and the player must not be underwater.
		if (Input.GetKeyDown(Application.isEditor ? KeyCode.Tab : KeyCode.Space)) {
			if (InventoryBonuses.instance.hasAnyJetpack) {

				if (!Toolbox.instance.player.character.isUnderwater)
					ToggleFlying();
			}
		}


		if (isFlying) {
			// The ray starts slightly above the player's position so it still hits ground the
			// player is standing on.
			float rayOffset = 0.1f;

			RaycastHit raycastHit;
			if (Physics.Raycast(new Ray(transform.position + new Vector3(0f, rayOffset, 0f), Vector3.down),
				out raycastHit, Mathf.Infinity, groundLayerMask)) {
				float speed = 2f;
				Vector3 position = transform.position;

				// Target height is the current y minus the hit distance and the ray offset, plus
				// the hover height. For example, y 5, distance 3.1 and height 1.33 give 3.13.
				position.y = position.y - raycastHit.distance - rayOffset + height;

				// On land, the target is never below the hover height measured from world y = 0.
				if (character.isOnLand && position.y < height)
					position.y = height;

				// Moves at most 2 units per second toward the target and writes both the rigidbody
				// and the transform, since Y is frozen for physics while flying.
				rb.position =
					transform.position = Vector3.MoveTowards(transform.position, position, speed * Time.deltaTime);
			}

			if (isGhost == false) {
				durationFlying += Time.deltaTime;
				if (durationFlying >= maxFlightDuration && consumeFuel &&
					isGhost == false) {
					MessageScript.instance.DisplayMessageWithKey("Jetpack overheated", "", "", 2f);
					StopFlying();
				}

				// The timer can go below zero; HandleFuelConsumption refills it or ends the flight
				// in the same frame.
				Game.current.durationLeftToConsumeNextJetpackFuel -= Time.deltaTime;
			}
		}
		else {
			// Landing clears the overheat counter at once.
			durationFlying = 0f;
		}

		HandleFuelConsumption();
	}

	/// <summary>
	/// When the fuel timer runs out during a normal flight with fuel use on, passing
	/// CheckIfEnoughItems refills a full unit; failing it forces a landing with a message.
	/// </summary>
	private void HandleFuelConsumption() {
		if (isGhost == false && isFlying && fuelType != ItemType.Null && consumeFuel == true &&
			Game.current.durationLeftToConsumeNextJetpackFuel <= 0f) {
			if (Inventory.instance != null && Inventory.instance.CheckIfEnoughItems(fuelType, 1, true, true)) {
				Game.current.durationLeftToConsumeNextJetpackFuel = fuelUnitMaxDuration;
			}
			else {
				StopFlying();
				MessageScript.instance.DisplayMessageWithKey("Out of fuel. Jetpack disabled.", "", "", 2f);
				Debug.LogWarning("No fuel left. Stopping jetpack.");
			}
		}
	}

	public void ToggleFlying() {
		if (isFlying) {
			StopFlying();
		}
		else {
			Fly(false);
		}
	}

	public void Fly(bool isGhost = false) {
		// The inventory is checked only when the timer is used up. Time left from an earlier unit
		// lets the player take off again without a new item, and ghost flights skip the check.
		if (!isGhost && fuelType != ItemType.Null &&
			Game.current.durationLeftToConsumeNextJetpackFuel <= 0f)
		{
			if (Inventory.instance != null && Inventory.instance.CheckIfEnoughItems(fuelType, 1, true, true)) {
				if (fuelUnitMaxDuration <= 0f) {
					Debug.LogError("FuelUnitMaxDuration is not set properly. Using default value of 15 seconds.");
					fuelUnitMaxDuration = 15f;
				}

				Game.current.durationLeftToConsumeNextJetpackFuel = fuelUnitMaxDuration;
				Debug.Log($"Fuel consumed. Time for next fuel unit: {Game.current.durationLeftToConsumeNextJetpackFuel}");
			}
			else {
				MessageScript.instance.DisplayMessageWithKey("Jetpack fuel insufficient", "", "", 2f);
				return;
			}
		}

		isFlying = true;
		// The parameter hides the property of the same name, so this.isGhost is needed to store
		// it.
		this.isGhost = isGhost;
		height = isGhost ? ghostHeight : jetpackHeight;
		rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX |
						 RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

		// Layer 0 ignores layer 2 in every flight; ghost flight also ignores layers 10 and 1.
		// StopFlying restores all three pairs whatever the mode.
		Physics.IgnoreLayerCollision(0, 2);
		if (isGhost) {
			Physics.IgnoreLayerCollision(0, 10);
			Physics.IgnoreLayerCollision(0, 1);
		}

		UpdateGravityVisualsAnimationSoundEffects();
	}

	public void StopFlying() {
		isFlying = false;
		rb.constraints = defaultRbConstraints;
		Physics.IgnoreLayerCollision(0, 2, false);
		Physics.IgnoreLayerCollision(0, 10, false);
		Physics.IgnoreLayerCollision(0, 1, false);
		// An empty timer is clamped to zero on landing, so the next takeoff has to consume a
		// fuel item before flying again.
		if (Game.current.durationLeftToConsumeNextJetpackFuel <= 0f && consumeFuel && !isGhost) {
			Game.current.durationLeftToConsumeNextJetpackFuel = 0f;
		}

		// IsJetpackUsedRecently measures its cooldown from this landing time.
		lastJetpackUseTime = Time.time;
		UpdateGravityVisualsAnimationSoundEffects();
	}

	void UpdateGravityVisualsAnimationSoundEffects() {
		rb.useGravity = !isFlying;
		animator.SetBool("isFlying", isFlying);


		// jetpackLevel is 1-based: level 2 shows model index 1, and level 0 or 1 shows index 0.
		// Only that model is active, and only during non-ghost flight.
		var jetpackLevel = Mathf.Max(0, InventoryBonuses.instance.jetpackLevel - 1);
		for (int i = 0; i < jetpackObjs.Length; i++) {
			jetpackObjs[i].SetActive(isFlying && !isGhost && i == jetpackLevel);
		}

		for (int i = 0; i < defaultMeshes.Length; i++) {
			// Default meshes are hidden only during ghost flight; ghost meshes show only then.
			defaultMeshes[i].SetActive(!isFlying || !isGhost);
		}

		for (int i = 0; i < ghostMeshes.Length; i++) {
			ghostMeshes[i].SetActive(isFlying && isGhost);
		}
	}

	/// <summary>
	/// False while flying. After landing at t = 100 with a 5 s cooldown, this returns true until t
	/// = 105; before any flight the last use is negative infinity, so it returns false.
	/// </summary>
	public bool IsJetpackUsedRecently(float jetpackCooldownDuration) {
		if (isFlying) {
			return false;
		}

		return Time.time - lastJetpackUseTime <= jetpackCooldownDuration;
	}
}
