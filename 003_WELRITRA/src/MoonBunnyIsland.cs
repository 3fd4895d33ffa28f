/*
 * Sets up the moon bunny island when the scene starts: it registers the singleton, records the
 * lantern particle rate, places the Moon_Pit and Moonforge in the game scene if they are missing,
 * and removes or shows NPCs according to saved flags. UpdateGiftVisibility derives the gift
 * bubble, lantern particle density and party bunny from the lantern counters in Game.current. It
 * runs once from Start and again on every onReleasedLantern event.
 */
using NaughtyAttributes;
using UnityEngine;

public class MoonBunnyIsland : MonoBehaviour
{
	public static MoonBunnyIsland instance;

	public MoonParty moonParty;

	public MoonforgeCinematic moonforgeCinematic;

	public GameObject lanternLoverBunny;

	public GameObject partyBunny;

	public GameObject moonBunnyGuard;

	public GameObject moonBunnyStarSign;

	public GameObject giftBubble;

	public GameObject giftParticleSystem;

	public ParticleSystem lanternPS;

	private float defaultEmissionRate;

	public const int EARRINGS_REQUIRED_TO_UNLOCK_FORGE = 3;

	/// <summary>
	/// Reward slot i becomes claimable at 5*(i+1) released lanterns, so slot 4 is the 25-lantern
	/// reward.
	/// </summary>
	public static bool hasCheaperMooncakes
	{
		get
		{
			return Game.current.skylanternRewardsClaimed[4];
		}
	}

	/// <summary>
	/// Slot 6 is the 35-lantern reward, by the same 5*(i+1) rule.
	/// </summary>
	public static bool canCookhousesProduceMoreMooncakes
	{
		get
		{
			return Game.current.skylanternRewardsClaimed[6];
		}
	}

	private void Start()
	{
		instance = this;
		ParticleSystem.EmissionModule emission = lanternPS.emission;
		// Read once, before UpdateGiftVisibility first overwrites the rate, so later scaling is
		// always relative to the inspector value.
		defaultEmissionRate = emission.rateOverTime.constant;
		if ((bool)Toolbox.instance)
		{
			Toolbox.instance.onReleasedLantern += UpdateGiftVisibility;
		}
		// Outside the game scene, each Start adds five lanterns so the rewards can be seen without
		// playing.
		if (!Scenes.isGameScene)
		{
			CheatReleaseFiveLanterns();
		}
		UpdateGiftVisibility();
		if (Scenes.isGameScene)
		{
			Vector3 vector = new Vector3(4f, 2f, -67f);
			Vector3 vector2 = new Vector3(4f, 3f, -80f);
			// Only the pit's cell is checked; the forge is built together with it, so both are
			// placed once per save.
			if (!BuildingManager.instance.checkIfGridHasBuilding(vector))
			{
				BuildingManager.instance.Build(BuildingType.Moon_Pit, vector, 0, 0);
				BuildingManager.instance.Build(BuildingType.Moonforge, vector2, 0, 0);
			}
		}
		if (Game.current.moonBunnyRecruited)
		{
			DestroyMoonBunnyQuestGiverNpc();
		}
		if (Game.current.hasMoonBunnyGuardDisappeared)
		{
			DestroyMoonBunnyGuardNpcAndShowStarSignNpc();
		}
		else
		{
			moonBunnyStarSign.SetActive(value: false);
		}
		// Runs after the builds and NPC removals above, so the navigation mesh takes them into
		// account.
		Toolbox.instance.navMeshManager.UpdateNavMeshAfterOneFrame();
	}

	public void UpdateGiftVisibility()
	{
		if (!Game.current.moonBunnyRecruited)
		{
			bool flag = false;
			// Checks the ten reward slots; for example, with 12 lanterns slots 0 and 1 (thresholds
			// 5 and 10) qualify, and the gift shows if either is unclaimed.
			for (int i = 0; i < 10; i++)
			{
				if (Game.current.lanternsReleased >= 5 * (i + 1) && !Game.current.skylanternRewardsClaimed[i])
				{
					flag = true;
					break;
				}
			}
			giftBubble.SetActive(flag);
			giftParticleSystem.SetActive(flag);
		}
		ParticleSystem.EmissionModule emission = lanternPS.emission;
		// Scales linearly so that 50 lanterns give the default rate; 25 lanterns give half of it
		// and 0 lanterns none.
		emission.rateOverTime = defaultEmissionRate * Game.current.lanternsReleased / 50f;
		// The party bunny appears once three lantern rewards have been claimed.
		partyBunny.SetActive(Game.current.totalLanternRewardsClaimed >= 3);
	}

	[Button]
	private void CheatReleaseFiveLanterns()
	{
		Game.current.lanternsReleased += 5;
	}

	public void DestroyMoonBunnyQuestGiverNpc()
	{
		Object.Destroy(lanternLoverBunny);
	}

	public void DestroyMoonBunnyGuardNpcAndShowStarSignNpc()
	{
		Object.Destroy(moonBunnyGuard);
		// Saving the flag makes Start repeat this removal on the next load.
		Game.current.hasMoonBunnyGuardDisappeared = true;
		moonBunnyStarSign.SetActive(value: true);
	}
}
