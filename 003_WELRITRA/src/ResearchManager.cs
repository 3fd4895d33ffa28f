/*
 * Tracks each research type's level and progress in Game.current, advances the single active
 * research every frame, and applies the effects of finished research. StartResearch sets the
 * active index and restores elapsed time from the saved progress fraction. Update adds time and,
 * once the duration is reached, calls InstantlyCompleteCurrentResearch, which completes the
 * research locally when offline and through MultiplayerEvents otherwise. CompleteResearch raises
 * the level and refreshes buildings, characters and UI. Then RecalculateResearchBonuses rewrites
 * the static multipliers in ResearchBonuses, BuffManager and BotLifetime from the current levels.
 * A value of -1 in Game.current.currentResearch means nothing is being researched.
 */
using System;
using NaughtyAttributes;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResearchManager : MonoBehaviour
{
	public delegate void OnResearchComplete();
	/// <summary>
	/// Listeners of this delegate receive the index of the research that just completed.
	/// </summary>
	public delegate void OnResearchCompleted(int researchToComplete);
	public delegate void OnStartResearch();
	/// <summary>
	/// Base bot lifetime before research. RecalculateResearchBonuses resets BotLifetime to this
	/// before adding any bonus, so recalculating repeatedly never stacks the bonus.
	/// </summary>
	private const int BotLifetimeBase = 900;
	public ResearchData[] datas;

	/// <summary>
	/// Static, so every reader sees the value from the last RecalculateResearchBonuses; with a
	/// lifetime research whose power is 300, it becomes 900 + 300 = 1200.
	/// </summary>
	public static int BotLifetime = BotLifetimeBase;

	[Header("UI")]
	public ResearchCompletePanel researchCompletePanel;
	public ResearchNotification researchNotification;
	public ResearchPanel researchPanel;

	[Header("Testing")]
	public float researchSpeed = 1;

	public AudioClip completeSnd;

	public OnStartResearch onStartResearch;
	public OnResearchComplete onResearchComplete;
	public OnResearchCompleted onResearchCompleted;

	[ReadOnly]
	public float elapsed;

	[ReadOnly]
	public float duration;

	public ResearchData currentResearchData { get; private set; }
	/// <summary>
	/// Set only while ResearchEverythingInstantly runs, so completing every entry plays no sound.
	/// </summary>
	private bool muteResearchCompleteSound;
	/// <summary>
	/// Guards the one-time cookhouse recipe change in CompleteResearch. Initialize reads it from
	/// the save, so a reloaded game does not repeat the change.
	/// </summary>
	private bool hasResearchedWaterConservation;
	/// <summary>
	/// Uses the research's power once, without multiplying it by the level.
	/// </summary>
	public static int BotLifetimeBonus => (int)Toolbox.instance.researchManager.GetData(ResearchType.Android_Lifetime).power;

	public bool isResearchingSomething => Game.current.currentResearch != -1;

	private void Reset()
	{
		// Editor reset callback that fills the UI references from the scene.
		researchNotification = FindObjectOfType<ResearchNotification>();
		researchCompletePanel = FindObjectOfType<ResearchCompletePanel>();
	}

	public void Initialize()
	{
		// Order matters here. Levels not allowed in this build are zeroed before bonuses are
		// computed, so no bonus counts them. A saved research is then resumed, with the save file
		// name passed as the name shown in the notification.
		LockResearchThatIsNotAvailableInDemo();
		LockResearchThatIsOnlyAvailableInSteamExperimental();
		RecalculateResearchBonuses();
		BuildingData.PlantHopeBoost = Toolbox.instance.buildingManager.GetBuildingData(BuildingType.Sunflower_Pot).power;
		if (isResearchingSomething) StartResearch(Game.current.currentResearch, Game.current.savefileName);
		hasResearchedWaterConservation = Game.current.CheckIfHasResearched(ResearchType.Water_Conservation);
	}

	public void Unresearch(ResearchType researchType)
	{
		// Decrements only above zero, so a level never goes negative. Reselecting the current
		// button refreshes the panel to show the new level.
		if (Game.current.researchLevels[(int)researchType] > 0)
		{
			Game.current.researchLevels[(int)researchType]--;
			if ((bool)Toolbox.instance.researchPanel && (bool)Toolbox.instance.researchPanel.selectedResearchButton)
				Toolbox.instance.researchPanel.select(Toolbox.instance.researchPanel.selectedResearchButton);
		}
	}

	public int percentProgress(int researchIndex)
	{
		// Progress is a 0–1 fraction and the result is floored, so 0.456 gives 45.
		return Mathf.FloorToInt(Game.current.researchProgress[researchIndex] * 100);
	}

	public void RecalculateResearchBonuses()
	{
		// Most bonuses follow 1 + level × power, with power read as a percent wherever the result
		// is divided by 100; level 2 with power 10 gives 1 + 2 × 10 / 100 = 1.2. Build distance
		// gets half the interaction distance gain.
		ResearchBonuses.InteractionDistanceMultiplier = 1 +
		                                                GetResearchLevel(ResearchType.Interaction_Distance) * GetData(ResearchType.Interaction_Distance).power;

		ResearchBonuses.BuildDistanceMultiplier = 1 + GetResearchLevel(ResearchType.Interaction_Distance)
		                                            * GetData(ResearchType.Interaction_Distance).power
		                                            / 2;

		ResearchBonuses.BotSpeedMultiplier =
			1 + GetResearchLevel(ResearchType.Android_Speed) * GetData(ResearchType.Android_Speed).power;

		ResearchBonuses.JetpackDurationAdded =
			GetResearchLevel(ResearchType.Jetpack_Duration) * GetData(ResearchType.Jetpack_Duration).power;

		ResearchBonuses.JetpackFuelDurationMultiplier =
			1 + GetResearchLevel(ResearchType.Jetpack_Fuel_Duration) * GetData(ResearchType.Jetpack_Fuel_Duration).power / 100;

		ResearchBonuses.KewiLearnSpeedMult =
			1 + GetResearchLevel(ResearchType.Kewi_Learn_Speed) * GetData(ResearchType.Kewi_Learn_Speed).power / 100;

		ResearchBonuses.ParrotSpeedMult =
			1 + GetResearchLevel(ResearchType.Parrot_Speed) * GetData(ResearchType.Parrot_Speed).power / 100;

		ResearchBonuses.ParrotHungerLossRatePercentReduction =
			GetResearchLevel(ResearchType.Parrot_Hunger_Rate) * GetData(ResearchType.Parrot_Hunger_Rate).power;

		// Reduction multipliers use (100 − total power) / 100, so a total power of 30 gives 0.7.
		ResearchBonuses.ManaShroomPowerConsumptionMultiplier =
			(100 - GetTotalPowerOfResearch(ResearchType.Mana_Shroom_Power)) / 100;

		ResearchBonuses.ManaMultiplier = (100 + GetTotalPowerOfResearch(ResearchType.Mana)) / 100;
		ResearchBonuses.SlugSpeedMultiplier = 1 + (GetTotalPowerOfResearch(ResearchType.Sludge_Slowbuster_Speed) / 100);
		ResearchBonuses.SmasherSpeedMultiplier = 1 + (GetTotalPowerOfResearch(ResearchType.Smasher_Speed) / 100);
		ResearchBonuses.SmasherPollutionMultiplier =
			(100 - GetTotalPowerOfResearch(ResearchType.Smasher_Speed_Pollution)) / 100;
		ResearchBonuses.MeteorMagnetsPowerMult = 
			(100 - GetTotalPowerOfResearch(ResearchType.Meteor_Magnets_Power)) / 100;
		BuffManager.instance.buffDurationMult =
			1 + (GetResearchLevel(ResearchType.Potion_Effect_Duration) *
			     GetData(ResearchType.Potion_Effect_Duration).power);

		// The trait bonus multiplies the research value, so it must come after the assignment
		// above.
		BuffManager.instance.buffDurationMult *= TraitBonuses.potionCraftTimeAndDurationMult;
		// Any level of this research doubles bot carry walk speed, from 0.5 to 1.
		Toolbox.instance.underwater.botCarryItemWalkSpeed = GetResearchLevel(ResearchType.Bots_carry_speed) > 0 ? 1 : 0.5f;

		if (CheckIfHasResearched(ResearchType.Pollution_Bonus))
			Toolbox.instance.underwater.bonusMaxPollution = 1000;

		if (CheckIfHasResearched(ResearchType.Pollution_Bonus))
			if (Toolbox.instance.resourceManager.hasInitialized)
				Toolbox.instance.resourceManager.UpdatePollutionTooltip();


		// Reset first so the bonus is added at most once per recalculation.
		BotLifetime = BotLifetimeBase;
		if (CheckIfHasResearched(ResearchType.Android_Lifetime))
			BotLifetime += BotLifetimeBonus;

		// Runs last so the derived bonuses see every value set above.
		ResearchBonuses.RecalculateBonuses();
	}

	public bool CheckIfHasResearched(ResearchType researchType)
	{
		return Game.current.researchLevels[(int)researchType] >= 1;
	}

	public bool CheckIfIsResearchingOrHasResearched(ResearchType researchType)
	{
		return CheckIfHasResearched(researchType) ||
		       Game.current.currentResearch == (int)researchType;
	}

	public int GetResearchLevel(ResearchType researchType)
	{
		return Game.current.researchLevels[(int)researchType];
	}

	public int GetResearchLevel(int researchType)
	{
		return Game.current.researchLevels[researchType];
	}

	/// <summary>
	/// Sums the levels of all types, so a type at level 3 counts three times.
	/// </summary>
	public float GetTotalResearchCount()
	{
		float num = 0;
		for (int j = 0; j < Game.current.researchLevels.Length; j++)
			num += Game.current.researchLevels[j];
		return num;
	}

	public void StartResearch(int index, string usernameWhoStartedIt)
	{	
		currentResearchData = GetData((ResearchType)index);
		Game.current.currentResearch = index;
		Game.current.researchInProgress[index] = true;
		duration = currentResearchData.finalDuration;
		// Resumes from the saved fraction; a research saved at 0.25 of a 400-second duration
		// restarts at 100 seconds.
		elapsed = Game.current.researchProgress[index] * duration;

		if ((bool)researchPanel && (bool)researchPanel.selectedResearchButton)
			researchPanel.select(researchPanel.selectedResearchButton);

		onStartResearch?.Invoke();
		researchNotification.someoneStartedAResearch(usernameWhoStartedIt, index);
	}

	// The deck sandbox's calls.
	public bool researchCompletePanelIsOpen => researchCompletePanel.isOpen;

	public void CloseResearchCompletePanel()
	{
		researchCompletePanel.Close();
	}

	public void Toggle()
	{
		researchPanel.gameObject.SetActive(!researchPanel.isOpen);
	}

	/// <summary>
	/// The sandbox calls this every frame; research already advances in Update, so nothing more is
	/// done here.
	/// </summary>
	public void manualUpdate()
	{
	}

	public void SetElapsed(float _elapsed)
	{
		elapsed = _elapsed;
	}
	
	private void Update()
	{
		if (isResearchingSomething)
		{
			elapsed += Time.deltaTime * researchSpeed;
			// Progress is saved every frame, so a saved game resumes where it stopped. Elapsed is
			// reset before completion is requested.
			Game.current.researchProgress[Game.current.currentResearch] = elapsed / duration;
			if (elapsed >= duration)
			{
				elapsed = 0;
				// Goes through InstantlyCompleteCurrentResearch rather than CompleteResearch, so a
				// networked game routes completion through MultiplayerEvents.
				Toolbox.instance.researchManager.InstantlyCompleteCurrentResearch();
			}
		}
	}


	public float GetTotalPowerOfResearch(ResearchType type)
	{
		// Total equals power × level; power 15 at level 2 gives 30.
		return GetData(type).power * Game.current.GetResearchLevel(type);
	}

	public float GetTotalPower2OfResearch(ResearchType type)
	{
		return GetData(type).power2 * Game.current.GetResearchLevel(type);
	}

	public bool CheckIfBuildingLocked(BuildingType buildingType, BuildingButton bb = null)
	{
		// The first research that lists the building decides the answer: the building stays locked
		// until that research reaches level 1. When bb is given, it records which research is
		// required. A building that no research lists is never locked.
		foreach (ResearchData data in datas)
		foreach (BuildingData buildings in data.BuildingsUnlocked)
			if (buildings.buildingType == buildingType)
			{
				if (bb)
					bb.researchRequired = data;

				return GetResearchLevel(data.researchType) < 1;
			}

		return false;
	}

	public ResearchData GetData(ResearchType type)
	{
		foreach (ResearchData data in datas)
			if (data.researchType == type)
				return data;

		// Callers dereference the result, so a type missing from datas fails after this log.
		Debug.LogError(type + " Data not found-Add it to ResearchManager");
		return null;
	}

	public void InstantlyResearch(ResearchType researchType)
	{
		foreach (ResearchData data in datas)
		{
			if (data.researchType == researchType)
			{
				// Sets the level one below the maximum so that CompleteResearch's increment lands
				// exactly on maxLevel and every completion effect runs. A type not in datas is
				// ignored.
				Game.current.researchLevels[(int)data.researchType] = data.maxLevel - 1;
				CompleteResearch(data.researchType);
				return;
			}
		}
	}

	private void LockResearchThatIsNotAvailableInDemo()
	{
		// Demo builds zero any earned level of research that is not flagged for the demo.
		for (int i = 0; i < Game.current.researchLevels.Length; i++)
			if (Main.instance.gameData.isSteamDemo)
				if (Game.current.researchLevels[i] != 0)
					if (!GetData((ResearchType)i).isSteamDemo)
						Game.current.researchLevels[i] = 0;
	}

	private void LockResearchThatIsOnlyAvailableInSteamExperimental()
	{
		// Builds outside the experimental branch zero any earned level of experimental research.
		for (int i = 0; i < Game.current.researchLevels.Length; i++)
			if (Main.instance.gameData.IsSteamExperimental == false)
				if (Game.current.researchLevels[i] != 0)
					if (GetData((ResearchType)i).isSteamExperimental)
						Game.current.researchLevels[i] = 0;
	}

	public void ResearchEverythingInstantly()
	{
		muteResearchCompleteSound = true;
		foreach (ResearchData data in datas)
		{
			Game.current.researchLevels[(int)data.researchType] = data.maxLevel - 1;
			CompleteResearch(data.researchType);
		}

		muteResearchCompleteSound = false;
		// Marks the save as cheated after raising every entry to its maximum level.
		Game.current.isCheating = true;
	}

	public void InstantlyCompleteCurrentResearch()
	{
		if (PhotonNetwork.OfflineMode)
			CompleteResearch(Game.current.currentResearch);
		else
			MultiplayerEvents.instance.completeCurrentResearch(Game.current.currentResearch);
	}

	public void CompleteResearch(ResearchType researchToComplete)
	{
		CompleteResearch((int)researchToComplete);
	}

	public void CompleteResearch(int researchToComplete)
	{
		// Made current first, so the effects below and the listeners can see which research
		// completed.
		Game.current.currentResearch = researchToComplete;
		currentResearchData = GetData((ResearchType)researchToComplete);

		// Research barred in this build is cleared as current without gaining a level.
		if (Game.isFreeVers)
			if (currentResearchData.isLockedOnWeb)
			{
				SetCurrentResearchToNull();
				return;
			}

		if (currentResearchData.isSteamExperimental)
			if (Main.instance.gameData.IsSteamExperimental == false)
			{
				SetCurrentResearchToNull();
				return;
			}

		// The level is raised before the refresh calls and the bonus recalculation so they read
		// the new level. Progress and the in-progress flag are cleared for the next level.
		Game.current.researchLevels[researchToComplete]++;
		Game.current.researchProgress[researchToComplete] = 0;
		Game.current.researchInProgress[researchToComplete] = false;

		if (!muteResearchCompleteSound)
			AudioPlayer.PlaySound(completeSnd);

		// Any exception from the building, character and UI refresh is shown in a popup that
		// offers the main menu or a support link, and completion continues afterwards.
		try
		{
			if (researchCompletePanel) researchCompletePanel.Open(currentResearchData);

			Toolbox.instance.buildingManager.UpdateAllBuildingMaxResources();
			Toolbox.instance.buildingManager.UpdateAllBuildingRecipes();

			foreach (var building in Toolbox.instance.buildingManager.buildings) building.RecalculateFarm();

			if (currentResearchData.researchType == ResearchType.More_Houses)
			{
				Toolbox.instance.houseManager.RecalculateMaxHousing();
				foreach (var buildingScript in BuildingManager.instance.buildings)
					if (buildingScript.buildingType == BuildingType.House)
						buildingScript.house.UpdateColor();
			}
			else if (currentResearchData.researchType == ResearchType.More_Happiness)
			{
				foreach (var character in Toolbox.instance.characterManager.characters)
					if (character.isHuman)
						character.happiness += 5;
			}
			else if (currentResearchData.researchType == ResearchType.Android_Lifetime)
			{
				// Bots gain the lifetime bonus at once as extra electricity, matching the raised
				// BotLifetime.
				foreach (var character in Toolbox.instance.characterManager.characters)
					if (character.isBot)
						character.electricity +=
							Toolbox.instance.researchManager.GetData(ResearchType.Android_Lifetime).power;
			}
			else if (currentResearchData.researchType == ResearchType.Smaller_Farm)
			{
				foreach (var buildingScript in BuildingManager.instance.buildings)
					if (buildingScript.makeThisFarmSmaller)
					{
						buildingScript.farm.HideDeckUnderneathFarm();
						buildingScript.setRotationY(buildingScript.rotationY);
					}
			}
			else if (currentResearchData.researchType == ResearchType.Water_Conservation && !hasResearchedWaterConservation)
			{
				// Cookhouses making Vodka drop their Fuel input: pending Fuel deliveries are
				// unassigned, the recipe is reinitialized and the input array shrinks by one. The
				// flag limits this to a single time.
				foreach (var b in Toolbox.instance.buildingManager.buildings)
					if (b.buildingType == BuildingType.Cookhouse && b.hasRecipe)
						if (b.recipe.outputs.Length != 0)
							if (b.recipe.outputs[0] == ItemType.Vodka)
							{
								b.UnassignPeopleComingToDeliverOrTake(ItemType.Fuel);
								b.recipe.Reinitialize();
								b.DecreaseInputConsumablesArraySizeByOne();
							}

				hasResearchedWaterConservation = true;
			}
			else if (currentResearchData.researchType == ResearchType.Freeze_fire_cost)
			{
				Toolbox.instance.infoPanel.onFirePanel.UpdateButtonCostText();
			}
			else if (currentResearchData.researchType == ResearchType.Submarine)
			{
				Toolbox.instance.buildingButtons.ShowOrHideSubmarineButtonGlow();
			}

			foreach (var buildingScript in Toolbox.instance.buildingManager.buildings)
				buildingScript.UpdatePollutionMultiplierAfterResearchOrRecipeSet();

			BuildingManager.instance.buildingButtons.updateButtonColours();

			if (Toolbox.instance.infoPanel.isOpen)
				if (Toolbox.instance.infoPanel.building != null)
					Toolbox.instance.infoPanel.Reselect();
		}
		catch (Exception e)
		{
			PopupBox.instance.OpenPopup(54, new[] { "\n" + e.Message + "\n" + e.StackTrace });
			PopupBox.instance.button1.onClick.AddListener(() => { SceneManager.LoadScene("MainMenuScene"); });
			PopupBox.instance.button2.onClick.AddListener(() => { Application.OpenURL(OpenURL.GetDiscordOrQQurl); });

			Debug.LogException(e, this);
		}

		// Runs even after a caught exception, so bonuses always match the new level. Listeners are
		// notified afterwards.
		RecalculateResearchBonuses();

		onResearchComplete?.Invoke();
		onResearchCompleted?.Invoke(researchToComplete);

		if (researchNotification.isOpen) researchNotification.hidePanel();
		// Clears the active research so Update stops advancing it.
		SetCurrentResearchToNull();
	}

	private void SetCurrentResearchToNull()
	{
		Game.current.currentResearch = -1;
		currentResearchData = null;
	}
}
