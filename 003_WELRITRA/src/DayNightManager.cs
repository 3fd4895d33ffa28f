/*
 * Runs the weather and day cycle. On the master client, Update counts down randomized timers,
 * starts a rain-and-fog spell through SetIsRaining, sends it through MultiplayerEvents and may
 * queue delayed lightning strikes. Every instance then fades rain and fog toward the isRaining and
 * isFogging flags, pushes the values through the rainIntensity and fogIntensity setters into
 * particles and audio, and advances timeOfDay on the sun animator. Lightning either costs a player
 * thirst or sets a building on fire, and a shelter whose range covers the target takes the strike
 * instead. Start must cache the particle modules before the setters run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using Photon.Pun;
using UnityEngine;

public class DayNightManager : MonoBehaviour
{
	/// <summary>
	/// Raised by SetIsRaining with the new state; LightningDirLight uses it to show or hide itself.
	/// </summary>
	public delegate void OnRainStartedOrStopped(bool isRaining);

	[Header("Lights")]
	public bool hasSun = true;

	[ShowIf(nameof(hasSun))]
	public Animator dirLight1;

	public Color maxFogColor = new Color(0.38f, 0.52f, 0.66f);

	[Header("Fog")]
	public ParticleSystem fogPlanePS;

	/// <summary>
	/// Cached in Start; the fogIntensity setter writes its start colour.
	/// </summary>
	private ParticleSystem.MainModule fogMainPS;

	private float _fogIntensity;

	public Color minFogColor;

	[Header("Rain")]
	public RainParticleSystem rainParticleSystemComponent;

	public ParticleSystem rainPS;

	public ParticleSystem.MainModule rainMainPS;

	public ParticleSystem.EmissionModule rainEmissionPS;

	public AudioSource rainAudio;

	private Color defaultRainColor;

	private float _rainIntensity;

	/// <summary>
	/// Full-rain emission rate, read in Start. At intensity 0.5 with a base of 200, rainIntensity
	/// sets the rate to 100.
	/// </summary>
	private float baseRainEmissionAmt;

	[Header("Weather controls")]
	[Tooltip("The moment you turn this to false, it will no longer rain and fog. If the current weather happens to be rain/fog, it will stop raining and fogging.")]
	public bool enableRainAndFog = true;

	[Tooltip("Whether to count down the timers or not. This is generally true to simulate weather cycles, but if you want rain to be triggered by events instead of cycle/duration, turn this off.")]
	public bool simulateTime = true;

	[Tooltip("Duration of a full day in Stranded.")]
	public float dayNightCycleDuration = 120f;

	[Tooltip("% chance for lightning to strike when it rains")]
	[Range(0f, 100f)]
	public int lightningChance = 50;

	public const int NIGHT = 0;

	public const int DAY = 1;

	public const int DARK = 2;

	public const int BLUE_NIGHT = 3;

	[Range(0f, 3f)]
	public int mode;

	[Range(0f, 1f)]
	public float rain;

	[Range(0f, 1f)]
	public float fog;

	[Range(0f, 1f)]
	public float timeOfDay;

	[Range(-1f, 1f)]
	public float temperature;

	[Header("Lightning")]
	public GameObject lightningPrefab;

	[Header("Occurence variables")]
	[Tooltip("Cooldown excludes duration. so put 30s 30s means 30s NO rain, then 30s RAIN, then restart")]
	public Vector2 rainCooldown = new Vector2(120f, 180f);

	/// <summary>
	/// Spell length in seconds, picked at random between x and y.
	/// </summary>
	public Vector2 rainDuration = new Vector2(20f, 30f);

	public float weatherTransitionDuration = 2f;

	[Header("Read Only Do Not Touch")]
	public float timeLeftToNextWeatherEffect;

	public float currentRainFogDuration;

	public bool hasCanvasGlobal = true;

	public OnRainStartedOrStopped onRainStartedOrStopped;

	public float fogIntensity
	{
		get
		{
			return _fogIntensity;
		}
		set
		{
			_fogIntensity = value;
			// Intensity 0 gives minFogColor and 1 gives maxFogColor, blending in between.
			fogMainPS.startColor = Color.Lerp(minFogColor, maxFogColor, _fogIntensity);
		}
	}

	public float rainIntensity
	{
		get
		{
			return _rainIntensity;
		}
		set
		{
			_rainIntensity = value;
			rainEmissionPS.rateOverTime = value * baseRainEmissionAmt;
			// Rain audio is muted while underwater, whatever the intensity.
			rainAudio.volume = (Toolbox.instance.underwater.isUnderwater ? 0f : value);
		}
	}

	public bool isRaining { get; private set; }

	public bool isFogging { get; private set; }

	private void Start()
	{
		fogMainPS = fogPlanePS.main;
		rainMainPS = rainPS.main;
		rainEmissionPS = rainPS.emission;
		// Takes the constant value of the rate curve as the full-rain rate.
		baseRainEmissionAmt = rainEmissionPS.rateOverTime.constant;
		defaultRainColor = rainPS.main.startColor.color;
		timeLeftToNextWeatherEffect = UnityEngine.Random.Range(rainCooldown.x, rainCooldown.y);
		// Only the master client runs the countdown. Other clients follow isRaining as it is set
		// on them through SetIsRaining.
		simulateTime = PhotonNetwork.IsMasterClient;
		// Unsubscribed in OnDestroy.
		CanvasGlobal.instance.settingsPanel.onQualityChanged += UpdateFogActiveSelf;
		UpdateFogActiveSelf();
	}

	private void OnDestroy()
	{
		CanvasGlobal.instance.settingsPanel.onQualityChanged -= UpdateFogActiveSelf;
	}

	public void SetIsRaining(bool isRaining)
	{
		// Rain and fog always share one flag here.
		this.isRaining = (isFogging = isRaining);
		onRainStartedOrStopped?.Invoke(isRaining);
	}

	private void Update()
	{
		if (simulateTime)
		{
			// With weather disabled, the timers stand still and the duration is forced to zero, so
			// the check below ends any current spell.
			if (!enableRainAndFog)
			{
				currentRainFogDuration = 0f;
			}
			else
			{
				timeLeftToNextWeatherEffect -= Time.deltaTime;
				currentRainFogDuration -= Time.deltaTime;
			}
			if (timeLeftToNextWeatherEffect <= 0f)
			{
				currentRainFogDuration = UnityEngine.Random.Range(rainDuration.x, rainDuration.y);
				// Example: a duration of 25 and a cooldown of 150 give 175, so 150 dry seconds
				// follow the rain.
				timeLeftToNextWeatherEffect = UnityEngine.Random.Range(rainCooldown.x, rainCooldown.y) + currentRainFogDuration;
				SetIsRaining(true);
				MultiplayerEvents.instance.setIsRaining(isRaining);
				// Random.Range(0, 100) returns 0 to 99, so a chance of 50 passes half the time.
				// The player roll and the building roll are independent.
				if (UnityEngine.Random.Range(0, 100) < lightningChance)
				{
					StartCoroutine(strikeHumanAfterFiveSeconds());
				}
				if (UnityEngine.Random.Range(0, 100) < lightningChance)
				{
					StartCoroutine(strikeBuildingAfterFiveSeconds());
				}
			}
			if (currentRainFogDuration <= 0f)
			{
				SetIsRaining(false);
				MultiplayerEvents.instance.setIsRaining(isRaining);
			}
		}
		if (isRaining)
		{
			// With a transition of 2 s, rain goes from 0 to 1 in two seconds and is clamped below.
			rain += Time.deltaTime / weatherTransitionDuration;
			// During the first half of the cycle, the rain colour is doubled.
			if (timeOfDay >= 0f && timeOfDay <= 0.5f)
			{
				rainMainPS.startColor = defaultRainColor * 2f;
			}
			else
			{
				rainMainPS.startColor = defaultRainColor;
			}
		}
		else
		{
			rain -= Time.deltaTime / weatherTransitionDuration;
		}
		rain = Mathf.Clamp(rain, 0f, 1f);
		rainParticleSystemComponent.enabled = isRaining;
		if (isFogging)
		{
			fog += Time.deltaTime / weatherTransitionDuration;
		}
		else
		{
			fog -= Time.deltaTime / weatherTransitionDuration;
		}
		fog = Mathf.Clamp(fog, 0f, 1f);
		rainIntensity = rain;
		fogIntensity = fog;
		// Time only advances while the sun animator is enabled. With a 120 s cycle, each second
		// adds 1/120, and past 1 the value wraps to 0.
		if (hasSun && dirLight1.enabled)
		{
			timeOfDay += Time.deltaTime / dayNightCycleDuration;
			if (timeOfDay > 1f)
			{
				timeOfDay = 0f;
			}
			dirLight1.SetFloat("timeOfDay", timeOfDay);
		}
		_ = temperature;
	}

	private void UpdateFogActiveSelf()
	{
		// The fog plane is shown only when the high-quality toggle is on.
		fogPlanePS.gameObject.SetActive(CanvasGlobal.instance.settingsPanel.toggleHighQuality.isOn);
	}

	private IEnumerator strikeHumanAfterFiveSeconds()
	{
		// Integer Random.Range excludes the top value, so the wait is a whole 5 to 14 seconds.
		yield return new WaitForSeconds(UnityEngine.Random.Range(5, 15));
		strikeRandomPlayer();
	}

	private IEnumerator strikeBuildingAfterFiveSeconds()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(5, 15));
		StrikeRandomBuilding();
	}

	[Button]
	private void strikeRandomPlayer()
	{
		// Thirst loss of 8 to 12.
		int thirstToLose = UnityEngine.Random.Range(8, 13);
		// Offline, the target id is ignored and lightningStrikePlayer picks the character.
		if (PhotonNetwork.OfflineMode)
		{
			lightningStrikePlayer(0, thirstToLose);
			return;
		}
		var targetCharacter = Toolbox.instance.photonManager.players[UnityEngine.Random.Range(0, Toolbox.instance.photonManager.players.Count)];
		var nearestShelter = GetNearestShelter(targetCharacter.transform);
		// A covering shelter takes the strike and spares the player.
		if (nearestShelter != null)
		{
			MultiplayerEvents.instance.lightningStrikeBuilding(nearestShelter.arrayIndex);
		}
		else
		{
			MultiplayerEvents.instance.lightningStrike(targetCharacter.photonPlayer.ActorNumber, thirstToLose);
		}
	}

	[Button]
	private void StrikeRandomBuilding()
	{
		var randomEligibleBuilding = Toolbox.instance.riotManager.GetRandomEligibleBuilding(true);
		if (randomEligibleBuilding != null)
		{
			var nearestShelter = GetNearestShelter(randomEligibleBuilding.transform);
			// A shelter covering the chosen building is struck in its place.
			if (nearestShelter != null)
				randomEligibleBuilding = nearestShelter;

			var finalBuildingToStrike = randomEligibleBuilding;
			if (PhotonNetwork.OfflineMode)
				lightningStrikeBuilding(finalBuildingToStrike.arrayIndex);
			else
				MultiplayerEvents.instance.lightningStrikeBuilding(finalBuildingToStrike.arrayIndex);
		}
	}

	/// <summary>
	/// Returns the first shelter, in list order, whose shelterRange covers g. Comparing squared
	/// distances avoids a square root. Returns null if no shelter covers g.
	/// </summary>
	public BuildingScript GetNearestShelter(Transform g)
	{
		foreach (var building in BuildingManager.instance.buildings)
		{
			if (building.buildingType == BuildingType.Shelter)
			{
				if ((g.position - building.CenterPosition).sqrMagnitude <= (building.shelterRange * building.shelterRange))
				{
					return building;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Fire is set only if the building is not immune, but the flash is spawned either way.
	/// </summary>
	public void lightningStrikeBuilding(int buildingArrayIndex)
	{
		BuildingScript buildingScript = BuildingManager.instance.buildings[buildingArrayIndex];
		if (!buildingScript.data.immuneToLightningFires)
		{
			if (BuffManager.instance.CheckIfBuffActive(BuffType.Zeus))
			{
				Game.current.buildingsStruckByZeusLightning++;
			}
			Toolbox.instance.riotManager.SetOnFireRpc(buildingScript, FireCause.Lightning);
		}
		CreateLightningPrefab(buildingScript.transform.position);
	}

	public void lightningStrikePlayer(int playerToStrike, int thirstToLose)
	{
		// Stays the local character if no actor number matches online, or if the offline roll is
		// -1.
		Character character = Toolbox.instance.player.character;
		if (!PhotonNetwork.OfflineMode)
		{
			foreach (Character player in Toolbox.instance.photonManager.players)
			{
				if (player.photonPlayer.ActorNumber == playerToStrike)
				{
					character = player;
					break;
				}
			}
		}
		else
		{
			// On land or in the air, -1 is a possible roll that keeps the local character. With 3
			// characters, the odds are 1 in 4.
			int num = UnityEngine.Random.Range(Toolbox.instance.player.character.isOnLand || Toolbox.instance.player.character.isInAir ? (-1) : 0, Toolbox.instance.characterManager.characters.Count);
			if (num >= 0 && Toolbox.instance.characterManager.characters.Count > num)
			{
				character = Toolbox.instance.characterManager.characters[num];
			}
		}
		// Underwater characters lose no thirst and get no message or flash.
		if (character.isUnderwater)
		{
			return;
		}
		character.thirst -= thirstToLose;
		// The local player sees the amount only; for others, the message also names the character
		// or the player's nickname.
		if (character == Toolbox.instance.player.character)
		{
			Chat.instance.displayMessageLocal(17, Chat.MessageType.Default, thirstToLose.ToString());
		}
		else if (!character.isPlayer)
		{
			Chat.instance.displayMessageLocal(18, Chat.MessageType.Default, thirstToLose.ToString(), character.charName);
		}
		else
		{
			Chat.instance.displayMessageLocal(18, Chat.MessageType.Default, thirstToLose.ToString(), character.photonPlayer.NickName);
		}
		character.chatBubble.emoteLocal(1, 2f);
		if (character == Toolbox.instance.player.character)
		{
			Game.current.timesStruckByLightning++;
		}
		CreateLightningPrefab(character.transform.position);
	}

	private void CreateLightningPrefab(Vector3 pos)
	{
		Quaternion rotation = Quaternion.identity;
		// Copies only the y component of the camera's rotation quaternion.
		rotation.y = Camera.main.transform.rotation.y;
		UnityEngine.Object.Instantiate(lightningPrefab, pos, rotation);
	}
}
