/*
 * Acts as the game scene's hub: one MonoBehaviour that holds inspector references to many managers
 * and UI objects, publishes itself through the static instance, and drives scene start-up, camera
 * switching, shortcut keys, autosave and a few shared helpers. Awake points other singletons at
 * their objects, puts Photon into offline mode with a one-player room when not connected, then
 * runs AwakeStatement, which initialises managers in a fixed order and spawns the player. Start
 * then finishes the setup that needs those objects, such as wiring inventory slot click handlers.
 * reload re-runs Awake and Start with isReloading set, so the player, buildings and characters are
 * not created twice. Each frame, Update tracks playtime, autosaves and routes keyboard input
 * through HandleShortcutKeyInputs, while setCamera and resetCamera switch among the Cinemachine
 * cameras in vcams and keep currentCam, the letterbox and canvas visibility in step.
 */
using Cinemachine;
using CrazyGames;
using DamageNumbersPro;
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;


/// <summary>
/// There is one per game scene, reached through the static instance; Awake sets that field, and
/// OnDestroy and resetStaticVariables clear it.
/// </summary>
public class Toolbox : MonoBehaviour {
	public static Toolbox instance;

	[Tooltip("How many seconds interval between autosaves. E.g. 300 means autosave every 5 minutes")]
	public float autoSaveInterval {
		get {
			return SaveLoad.settings.AutosaveInterval;
		}
	}


	public const int PPU = 100;

	[Header("DEBUG")]
	public bool updateDoFEveryFrame;

	[Header("Saving")]
	[NaughtyAttributes.ReadOnly]
	public float timeLastAutosaved;
	[NaughtyAttributes.ReadOnly]
	public float autoSaveIntervalRead;

	[Header("Managers")]
	public Camera camera;
	public Camera uiCamera;
	public Main main;
	public ObjectPool objectPool;
	public HouseManager houseManager;
	public LandingPadManager landingPadManager;
	public PlaceObjects placeObjects;
	public ItemDropper itemDropper;
	public BuildingManager buildingManager;
	public BuildingPriorities buildingPriorities;
	public IslandManager islandManager;
	public SnowManager snowManager;
	public FishingVillage fishingVillage;
	public DockManager dockManager;
	public ResourceManager resourceManager;
	public CharacterManager characterManager;
	public InputFieldManager inputFieldManager;
	public BirdManager birdManager;
	public RiotManager riotManager;
	public ChickenManager chickenManager;
	public SpeakManager speakManager;
	public WizardManager wizardManager;
	public OnTriggerEnterInstantiateObject onTriggerEnterInstantiateWizardIsland;
	public WizardIsland wizardIsland;
	public Underwater underwater;
	public Air air;
	public Fairfrozen fairfrozen;
	public PhotonManager photonManager;
	public AchievementManager achievementManager;
	public SaveLoadMultiplayerInventory saveLoadMultiplayerInventory;
	public JobManager jobManager;
	public PersonSpawner personSpawner;

	public NavMeshManager navMeshManager;
	public NavMeshManager navMeshManagerUnderwater;
	public BoatManager boatManager;
	public SelectObjectScript selectObjectScript;
	public AIManager aiManager;
	public BuildingInteriors buildingInteriors;
	public SubmarineCinematic submarineCinematic;
	public EndCinematic endCinematic;
	public TextToImage textToImage;

	[Header("Idle adventure")]
	public GlobalBonuses globalBonuses;
	public Ascension ascension;
	public MilestoneBonuses milestoneBonuses;
	public PearlBonuses pearlBonuses;
	public Perks perks;
	public EnemySpawner enemySpawner;
	public BossDungeon bossDungeon;
	public CompanionManager companionManager;
	public CompanionCamera companionCamera;
	public EquipManager equipManager;
	public EnvironmentManager environmentManager;
	public FishingManager fishingManager;
	public PotionManager potionManager;
	public PotionInventory potionInventory;
	public GrantOfflineRewards grantOfflineRewards;
	public CardSceneObject card;
	public System.Action onGainedSP;

	/// <summary>
	/// The card in the scene shows while cards are waiting to be taken.
	/// </summary>
	public void CheckIfCanShowCard() {
		card.gameObject.SetActive(Game.current.cards > 0 && !Game.current.hasMaxedAllCards);
	}

	/// <summary>
	/// Static wrapper around getIndex; that method describes how the number is read from the name.
	/// </summary>
	public static int GetIndex(string objectName) {
		return getIndex(objectName);
	}

	/// <summary>
	/// Passes the weights unchanged to TrashSpawner.Choose and returns its result.
	/// </summary>
	public static int Choose(params float[] probs) {
		return TrashSpawner.Choose(probs);
	}

	/// <summary>
	/// Spends the gold when there is enough; otherwise says so and spends nothing.
	/// </summary>
	public static bool CheckIfEnoughGold(double cost) {
		// The check and the deduction happen together. With 50 gold and a cost of 30, gold becomes
		// 20 and true is returned. With a cost of 60 nothing changes, a "Not enough" message
		// appears and false is returned, so callers must not deduct again.
		if (Game.current.gold >= cost) {
			Game.current.gold -= cost;
			return true;
		}
		MessageScript.instance.DisplayMessageWithKey("Not enough {0}", Item.GetNameAndSprite(ItemType.Gold), 2);
		return false;
	}

	public static bool hasRetrievedMasterSavefileInMultiplayer;
	public static bool hasEnteredGameSceneAtLeastOnce;

	public UnityEngine.ReflectionProbe reflectionProbe;
	public PlayerBoat playerBoat;
	float timeLastUpdatedProbe;
	/// <summary>
	/// Receiving the master's save and being promoted to master both lead to the same full reload.
	/// </summary>
	public void OnDownloadedGameFromMaster() {
		reload();
	}

	public void OnBeingPromotedToMaster() {
		reload();
	}

	/// <summary>
	/// Rebuilds scene state in place by calling Awake and Start by hand with isReloading set. That
	/// flag makes AwakeStatement keep the existing player and skip loading buildings and
	/// characters, and makes Start skip the demo chat message.
	/// </summary>
	void reload() {
		// Building mode is exited before the managers are re-initialised underneath it.
		if (buildingManager.inBuildingMode) {
			buildingManager.ExitBuildingMode();
		}

		isReloading = true;
		// Stays false until the next Update sets it again.
		hasStarted = false;
		Awake();
		Start();
		BuildingManager.instance.buildingButtons.updateButtonColours();
		//show debris that hasn't been collected
		foreach (WorldDebris debris in worldPlanks) {
			if (debris != null) {
				debris.destroyIfCollected();
			}
		}
		sun.resyncTimeOfDay();
		MessageScript.instance.displayMessageDirectly("Reloaded");
		// Cleared only at the end, so Awake, Start and everything they call see isReloading as
		// true throughout.
		isReloading = false;
	}

	public void updateReflectionProbe() {
		// Renders at most once per second of game time, however often this is called.
		if (Time.time - timeLastUpdatedProbe > 1) {
			reflectionProbe.RenderProbe();
			timeLastUpdatedProbe = Time.time;
		}
	}


	void Awake() {
		instance = this;

		//SINGLETON NEEDS TO BE SET BEFORE INVENTORY AWAKE
		PersonSpawner.instance = personSpawner;
		AchievementManager.instance = achievementManager;
		CharacterManager.instance = characterManager;
		WizardManager.instance = wizardManager;
		Sun.instance = sun;
		// includeInactive matters because resetCamera leaves every camera except index 0 inactive.
		// Without it, vcams would miss those cameras and the fixed indices used throughout would
		// shift.
		vcams = vcamsGroup.GetComponentsInChildren<CinemachineVirtualCamera>(includeInactive: true);

		//**Photon TMP/Offline Play Hacking**
		if (!PhotonNetwork.IsConnected) {
			PhotonNetwork.OfflineMode = true;
		}

		// Photon needs a room before networked objects can be instantiated, so offline play
		// creates a one-player room. CleanupCacheOnLeave drops buffered state when that room is
		// left.
		if (PhotonNetwork.OfflineMode && !PhotonNetwork.InRoom) {
			Photon.Realtime.RoomOptions roomOptions = new Photon.Realtime.RoomOptions();
			roomOptions.MaxPlayers = 1;
			roomOptions.CleanupCacheOnLeave = true;
			PhotonNetwork.CreateRoom("SinglePlayerRoom", roomOptions);
		}

		// In single player, start-up exceptions are caught, shown in a popup and in chat with
		// message and stack trace, and logged. In multiplayer they propagate.
		if (PhotonNetwork.OfflineMode) {
			try {
				AwakeStatement();
			} catch (System.Exception e) {
				print("Error loading savefile properly. Opening popup...");
				FindObjectOfType<CanvasGlobal>().popupBox.OpenErrorPopupAndTellPlayerToReportOnDiscordOrQQ(e);

				uiManager.chat.displayMessage(e.Message);
				uiManager.chat.displayMessage(e.StackTrace);

				Debug.LogException(e, this);
			}
		} else {
			print("In Multiplayer, Not Catching Errors");
			AwakeStatement();
		}

		// The layout cleanup below runs only when the enter-play-mode data reports a grid group.
		if (!Main.instance.enterPlayModeData.hasGridGroup) {
			return;
		}


		// Counts deletions across both passes for the single summary popup at the end.
		int buildingsDeletedCount = 0;
		// Iterating from the end keeps the remaining indices valid if the forced deletion removes
		// the entry from this list.
		for (int i = buildingManager.buildings.Count - 1; i >= 0 ; i--) {
			var building = buildingManager.buildings[i];

			// Buildings flagged hasNoGridButton are deleted locally and counted, and the loop
			// moves to the next one.
			if (building.hasNoGridButton) {
				print("Deleting " + building.buildingType.ToString() + "@" + building.position);

				buildingManager.ForcefullyDeleteBuildingLocally(building);
				buildingsDeletedCount++;
				continue;
			}

			// A Mineral_Patch whose world y is above -1 is deleted too. For example, y = 0 is
			// removed while y = -2 is kept.
			if (building.buildingType == BuildingType.Mineral_Patch && building.transform.position.y > -1) {
				//changed island
				//delete
				print("Deleting " + building.buildingType.ToString() + "@" + building.position);

				buildingManager.ForcefullyDeleteBuildingLocally(building);
				buildingsDeletedCount++;
				continue;
			}
		}

		// Decks get a second pass through their buildingScript, using only the hasNoGridButton
		// rule.
		for (int i = buildingManager.decks.Count - 1; i >= 0; i--) {
			var building = buildingManager.decks[i].buildingScript;

			if (building.hasNoGridButton) {
				//delete
				print("Deleting " + building.buildingType.ToString() + "@" + building.position);

				buildingManager.ForcefullyDeleteBuildingLocally(building);
				buildingsDeletedCount++;
				continue;
			}
		}

		if (buildingsDeletedCount > 0) {


			print($"Deleting {buildingsDeletedCount} buildings due to change in map layout\n" + CanvasGlobal.instance.popupBox.isOpen);
		}

		// The popup is skipped if another popup, such as the load-error popup above, is already
		// open; the count is printed either way.
		if (buildingsDeletedCount > 0 && !CanvasGlobal.instance.popupBox.isOpen) {
			CanvasGlobal.instance.popupBox.OpenPopup($"{buildingsDeletedCount} buildings were deleted due to a change in map layout in this game version.", "", "Okay", "", "", 1, null, null);
		}
	}

	/// <summary>
	/// The order matters where later steps read earlier results. The inventory is initialised
	/// before the multiplayer inventory load and the item-data lookups, and camera targets,
	/// appearance and music need the player.
	/// </summary>
	private void AwakeStatement() {
		// With no loaded save, start-up falls back to a fresh Game.
		if (Game.current == null) {
			Game.current = new Game();
		}
		camOutline = camera.GetComponent<cakeslice.OutlineEffect>();
		objectPool.Initialize();
		uiManager.Initialize();
		inventoryBonuses.Initialize();
		inventory.Initialize();
		// In multiplayer with this option on, a client keeps its own inventory on disk, keyed by
		// the game's guid. A stored inventory replaces the current one, and every later change is
		// written back through onInventoryChanged.
		if (!PhotonNetwork.OfflineMode && Main.instance.gameData.loadLocalMultiplayerInventory) {
			var items = saveLoadMultiplayerInventory.LoadInventory(Game.current.guid);
			if (items != null) {
				print("Loaded local inventory in multiplayer!");
				inventory.SetItemsForcefully(items);
			}

			inventory.onInventoryChanged += delegate {
				saveLoadMultiplayerInventory.SaveInventory();
			};
		}
		islandManager.Initialize();
		buffManager.Initialize();
		notificationManager.Initialize();
		speakManager.Initialize();
		researchManager.Initialize();
		resourceManager.Initialize();
		jobManager.Initialize();
		infoPanel.Initialize();
		boatyard.Initialize();
		storyObjects.Initialize();

		// On reload the existing player object is reused. Single player takes the gender from the
		// save; multiplayer takes it from the local settings.
		if (!isReloading) {
			if (PhotonNetwork.OfflineMode) {
				player = photonManager.SpawnPlayer(Game.current.gender == 0).GetComponent<PlayerScript>();
			} else {
				player = photonManager.SpawnPlayer(SaveLoad.settings.gender == 0).GetComponent<PlayerScript>();
			}
		}

		player.character.LoadAppearance(true);

		// Cached as statics from the item data once the inventory is initialised. The int casts
		// truncate, so 25.7 becomes 25.
		HUNGER_RESTORED_PER_MEAL = (int)inventory.getItemData(ItemType.Meal).HungerRestored;
		THIRST_RESTORED_PER_WATER = (int)inventory.getItemData(ItemType.Fresh_Water3).ThirstRestored;
		HAPPINESS_RESTORED_AT_HAPPYPLACES = (int)inventory.getItemData(ItemType.Hope_Meal).happinessRestored;

		// Cameras 0, 5, 7 and 8 follow and aim at the player. Camera 13, the one isFirstPersonMode
		// checks, only follows. Camera 0 also gives the orbit script its target and follow target.
		for (int i = 0; i < vcams.Length; i++) {
			if (i == 0 || i == 5 || i == 7 || i == 8) {
				vcams[i].m_Follow = player.transform;
				vcams[i].m_LookAt = player.transform;
			} else if (i == 13
				) {
				vcams[i].m_Follow = player.transform;
			}

			if (i == 0) {
				mouseOrbitImproved.target = player.transform;
				mouseOrbitImproved.followTarget = player.lookAtTarget;
			}
		}

		inventory.Close();

		// All Digger items are cleared first, so afterwards only an online master client holds
		// exactly one.
		var tmpDigCount = Inventory.instance.getItemCount(ItemType.Digger);
		if (tmpDigCount > 0) {
			Inventory.instance.RemoveItem(ItemType.Digger, tmpDigCount, false);
		}
		if (PhotonNetwork.IsMasterClient && !PhotonNetwork.OfflineMode) {
			Inventory.instance.AddItem(ItemType.Digger, 1, false);
		}


		air.Initialize();
		landingPadManager.Initialize();
		birdManager.Initialize();
		buildingManager.Initialize();
		fairfrozen.Initialize();

		// Only the master or a single player loads buildings and characters, and never on reload.
		// Both nav meshes are rebuilt after buildings are placed and before characters are loaded.
		if (PhotonManager.IsMasterOrSinglePlayer && !isReloading) {
			buildingManager.loadBuildings();

			navMeshManager.updateNavMesh();
			navMeshManagerUnderwater.updateNavMesh();

			characterManager.loadCharacters();
		}

		underwater.Initialize();

		// Housing capacity is recalculated after buildings have had their chance to load.
		houseManager.RecalculateMaxHousing();

		this.notificationManager.DisplayIfNotYetSeen(0);
		// Plays without fading at scene start.
		playDefaultMusic(false);
	}

	public void Save() {
		CanvasGlobal.instance.saveGame.Save();
	}

	/// <summary>
	/// Single player destroys the local player and clears the shared reference; online, the Photon
	/// manager leaves the room instead.
	/// </summary>
	public void doThisWhenQuit() {
		if (PhotonNetwork.OfflineMode) {
			Destroy(player.gameObject);
			PlayerManager.LocalPlayerInstance = null;
		} else {
			photonManager.LeaveRoom();
		}
	}

	/// <summary>
	/// Left-click handler set on every slot in Start. It dispatches on item type, and most branches
	/// first call CheckIfEnoughItems for one item, doing nothing when that returns false.
	/// </summary>
	void clickedInventoryItemSlot(ItemData itemData) {
		// No item can be used while the player is in the human cannon.
		if (player.character.isUsingHumanCannon) {
			return;
		}

		if (itemData.itemType == ItemType.Mouse) {
			// A mouse cannot be released while riding a boat.
			if (Game.current.isRidingBoat) {
				MessageScript.instance.DisplayMessageWithKey("Cannot do this while riding boat", "", "", 2);
				return;
			}

			if (Inventory.instance.CheckIfEnoughItems(ItemType.Mouse, 1)) {
				characterManager.SpawnNewMouse(player.transform.position);
				return;
			}
		} else if (itemData.itemType == ItemType.Whip) {
			Whip.UseWhip();
		} else if (itemData.itemType == ItemType.Mitrian_Teleporter) {
			Singleton<ClonePlayer>.instance.TryToClone();
		} else if (itemData.itemType == ItemType.Dynamite) {
			if (Inventory.instance.CheckIfEnoughItems(ItemType.Dynamite, 1)) {
				ObjectPool.createObject("BigExplosion", null, player.transform.position);
				player.character.characterFire.SetOnFire(30);

				AchievementManager.instance.GainAchievement(AchievementType.UseDynamite);
			}
		} else if (itemData.itemType == ItemType.Underwater_Flare) {
			// Underwater, the flare only shows a dialog. After its first successful use, clicking
			// removes every flare still held. The first use sets the flag, launches fireworks and
			// starts the boat sequence.
			if (player.character.isUnderwater) {
				Dialog.displayDialog(137);
			} else if (Game.current.hasUsedUnderwaterFlare) {
				Inventory.instance.RemoveItem(itemData.itemType, Inventory.instance.getItemCount(itemData.itemType), true);
			} else {
				if (Inventory.instance.CheckIfEnoughItems(ItemType.Underwater_Flare, 1)) {
					Game.current.hasUsedUnderwaterFlare = true;
					Fireworks.instance.LaunchFireworksFromPlayer();
					StartCoroutine(SpawnInjuredScientistBoatCR());
				}
			}
		} else if (itemData.itemType == ItemType.Cake) {
			if (Inventory.instance.CheckIfEnoughItems(ItemType.Cake, 1)) {
				islandManager.GoToDock(IslandType.Moon_Bunny_Island);
			}
		} else if (itemData.itemType == ItemType.Firecracker) {
			if (Inventory.instance.CheckIfEnoughItems(ItemType.Firecracker, 1)) {
				ObjectPool.createObject("FirecrackerObj", null, LocalPlayer.instance.transform.position);
			}
		} else if (itemData.itemType == ItemType.Sky_Lantern) {
			if (Inventory.instance.CheckIfEnoughItems(ItemType.Sky_Lantern, 1)) {
				// The release count is saved before the lantern object appears and listeners are
				// notified.
				Game.current.lanternsReleased++;
				ObjectPool.createObject("SkyLantern_Spawnable", null, player.transform.position + new Vector3(0,0.8f,0));

				onReleasedLantern?.Invoke();
			}
		} else if (itemData.itemType == ItemType.MoonBlessing) {
			if (Inventory.instance.CheckIfEnoughItems(ItemType.MoonBlessing, 1)) {
				// The blessing toggles the moon between big and normal size, chosen by the saved
				// flag.
				if (!Game.current.isMoonBiggerAndBrighter) {
					AtmosController.instance.MakeMoonBig();
				} else {
					AtmosController.instance.MakeMoonDefaultNormalSize();
				}
			}
		} else if (itemData.itemType == ItemType.Snowglobe) {
			if (Inventory.instance.CheckIfEnoughItems(ItemType.Snowglobe, 1)) {
				Singleton<SnowManager>.instance.EnableSnow();
			}
		} else if (itemData.itemType == ItemType.Seacat) {
			if (Inventory.instance.CheckIfEnoughItems(ItemType.Seacat, 1)) {
				CharacterManager.instance.SpawnNewCreature(0);
			}
		} else if (itemData.itemType == ItemType.Rage_Crab) {
			if (Inventory.instance.CheckIfEnoughItems(ItemType.Rage_Crab, 1)) {
				CharacterManager.instance.SpawnNewCreature(1);
			}
		} else if (itemData.itemType == ItemType.MIJ_Purrlie) {
			if (Inventory.instance.CheckIfEnoughItems(ItemType.MIJ_Purrlie, 1)) {
				CharacterManager.instance.SpawnNewCreature(2);
			}
		} else if (itemData.itemType == ItemType.Leopard_Leech) {
			if (Inventory.instance.CheckIfEnoughItems(ItemType.Leopard_Leech, 1)) {
				CharacterManager.instance.SpawnNewCreature(3);
			}
		} else if (itemData.itemType == ItemType.Travel_Feather) {
			if (Inventory.instance.CheckIfEnoughItems(ItemType.Travel_Feather, 1)) {
				player.transformIntoChick.Transform(AnimalType.Parrot);
			}

		} else if (itemData.isFood) {
			seedPanelContainer.Eat(itemData);

			if (seedPanelContainer.isOpen) {
				seedPanel.reopenPanel();
			}
		}
	}

	/// <summary>
	/// Marks the part at that index of the save array as found and adds one Rocket item; an index
	/// outside the array throws.
	/// </summary>
	public static void AddRocketPartToInventory(int rocketPartSaveArrayIndex) {
		Game.current.rocketPartsFound[rocketPartSaveArrayIndex] = true;
		Inventory.instance.AddItem(ItemType.Rocket, 1, true);
	}

	/// <summary>
	/// One second after the flare, the boat spawns and camera 4 is shown with black bars that
	/// clicks cannot dismiss. 2.5 seconds later the default camera returns.
	/// </summary>
	IEnumerator SpawnInjuredScientistBoatCR() {
		yield return new WaitForSeconds(1f);
		boatManager.SpawnInjuredScientistBoat();
		setCamera(4, true, false);
		yield return new WaitForSeconds(2.5f);
		resetCamera();
	}

	/// <summary>
	/// Right-clicking a slot opens that item's guidebook entry.
	/// </summary>
	void rightClickedInventoryItemSlot(ItemData itemData) {
		guidebook.DisplayWikiaItem(itemData.itemType);
	}

	void Start() {
		// The gameplay-start event is sent only where ads can be shown; OnDestroy sends the
		// matching stop under the same check.
		if (AdButton.CanShowAds) {
			CrazyEvents.Instance.GameplayStart();
		}

		CanvasGlobal.instance.settingsPanel.updateQualityFromGameSceneToolbox();
		CanvasGlobal.instance.settingButton.SetActive(false);

		// Build flags and version numbers are written into the save on each start, so they reflect
		// the build that last played it.
		Game.current.isDemoFile = Game.isFreeVers;
		Game.current.isPaidUser = !Game.isFreeVers;
		Game.current.isSteamDemoUser = Main.instance.gameData.isSteamDemo;
		Game.current.majorVersion = main.majorVersion;
		Game.current.version = main.version;
		Game.current.minorVersion = main.minorVersion;
		
		if (!Application.isEditor) {
			Debug.Log(Game.current.savefileName + " playing on version:" + Application.version);
		}

		//if loading a save where the player has built the boat, it will overwrite this 
		if (Game.current.hasBuiltPier) {
			buildPierButton.buildPierObjectsOnly();
		}

		// The pier's first final cost is overwritten with the button's woodCost, so both use the
		// same number.
		buildingManager.GetBuildingData(BuildingType.Pier).finalItemCosts[0].cost = buildPierButton.woodCost;

		// Rewired on every Start, including reloads. Assigning with = means a slot never holds
		// more than one handler.
		foreach (ItemSlot itemSlot in inventory.itemSlots) {
			itemSlot.clickedSlotDelgate = clickedInventoryItemSlot;
			itemSlot.rightClickedSlotDelgate = rightClickedInventoryItemSlot;
		}

		// Clicking the letterbox bars returns to the default camera. The quit delegate is removed
		// again in OnDestroy.
		CanvasGlobal.instance.letterbox.OnClickedBlackBarsDelegate = resetCamera;
		CanvasGlobal.instance.settingsPanel.gameSceneQuitDelegate = doThisWhenQuit;

		if (DemoManager.isDemo && !isReloading) {
			Chat.instance.displayMessageLocal("You are playing with <color=yellow>Demo Mode</color> enabled. This speeds up progression for playtesting.");
		}

		// A client that is not master asks the master by RPC, passing its actor number, to sync
		// state to it.
		if (!hasToldMasterToSyncClient && !PhotonManager.IsMasterOrSinglePlayer) {
			PhotonView.Get(this).RPC("TellMasterToSyncStuffToMe", RpcTarget.MasterClient, PhotonNetwork.LocalPlayer.ActorNumber);
		}

		hasEnteredGameSceneAtLeastOnce = true;

		//remove all old settlers that cause issues with tutorial, which uses IDs
		if (Game.current.startVersion <= 43 && Game.current.startVersion > 0) {
			for (int i = Game.current.deadSettlers.Count - 1; i >= 0; i--) {
				// Names shorter than five characters are never removed. For example, "Settler 3"
				// matches on its first four characters.
				if (Game.current.deadSettlers[i].name.Length >= 5) {
					if (Game.current.deadSettlers[i].name.Substring(0, 4) == "Sett") {
						Game.current.deadSettlers.RemoveAt(i);
					}
				}
			}
		}

		ResendAchievementsBtn.ResubmitAchievements();
	}

	bool hasToldMasterToSyncClient;
	bool isReloading;
	cakeslice.OutlineEffect camOutline;
	
	[PunRPC]
	void TellMasterToSyncStuffToMe(int actorNumber) {
		if (PhotonNetwork.IsMasterClient) {
			photonManager.OnPlayerLoadedMap(actorNumber);
		}
	}

	/// <summary>
	/// Picks the track by priority: an island with its own track (island index and track both at
	/// least 1), then snow, then underwater, then the default track once the pier is built, else
	/// track 0. The fade flag is honoured only in the island, pier and fallback branches; snow and
	/// underwater always fade.
	/// </summary>
	public void playDefaultMusic(bool fadeInFadeOut = true) {
		int islandTrack = islandManager.GetIslandMusicTrack(Game.current.currentIsland);
		if (Game.current.currentIsland >= 1 && islandTrack >= 1) {

			MusicPlayer.instance.PlayMusic(islandTrack, fadeInFadeOut, false);
		} else if (snowManager.isSnowing) {
			MusicPlayer.instance.PlayMusic(22, true, false);
		} else if (player.character.isUnderwater) {
			MusicPlayer.instance.PlayMusic(4, true, false);
		} else if (Game.current.hasBuiltPier) {
			MusicPlayer.instance.PlayDefaultMusicTrack(fadeInFadeOut);
		} else {
			MusicPlayer.instance.PlayMusic(0, fadeInFadeOut, false);
		}
	}

	/// <summary>
	/// Index into vcams of the current camera. 0 is the default orbit camera, and resetCamera and
	/// setCamera are what change it here.
	/// </summary>
	public int currentCam = 0;
	public CinemachineVirtualCamera GetCamera(int camIndex) {
		// There is no range check, so an index outside vcams throws.
		return vcams[camIndex];
	}

	[Header("World Objects")]
	public Transform visualBoatEntity;

	public TraderManager traderManager;

	public DayNightManager dayNightManager;
	public Sun sun;
	public TrashSpawner trashSpawner;
	public TrashSpawner trashSpawnerUnderwater;


	public GameObject cabin;

	public PlayerScript player; //has only one instance. player

	public GameObject airGroup;
	public UnityEngine.Rendering.PostProcessing.PostProcessVolume deathPP;

	[Header("World UI")]
	public Canvas worldCanvas;
	public HouseCanvas houseCanvas;

	[Header("Runtime UI")]
	public SettlerPrioritiesOverview settlerPrioritiesOverview;

	[Header("UI")]
	public Canvas canvas;
	public UIManager uiManager;

	public SeedPanelContainer seedPanelContainer;
	public SeedPanel seedPanel {
		get {
			return seedPanelContainer.seedPanel;
		}
	}
	public InfoPanel infoPanel;
	public Inventory inventory;
	public MenuPanelContainer menuPanelContainer;
	public CharactersPanel charactersPanel {
		get {
			menuPanelContainer.InstantiateUiObjectIfNotYetCreated();
			return menuPanelContainer.menuPanel.charactersPanel;
		}
	}
	public ResearchPanelContainer researchPanelContainer;
	public ResearchPanel researchPanel;
	public ResearchManager researchManager;
	public AccessorySelection accessorySelection;
	public BuffManager buffManager;
	public Guidebook guidebook;
	public ObjectivesManager objectivesManager;
	public NotificationManager notificationManager;
	public InventoryBonuses inventoryBonuses;
	public TradePanel tradePanel;
	public BuildingButtons buildingButtons {
		get {
			return buildingManager.buildingButtons;
		}
	}

	public Boatyard boatyard;
	public GameObject expelPanel;
	public GameObject[] speechBubbles;
	public BuildPierButton buildPierButton;
	public BuildMode buildMode {
		get {
			return buildingManager.buildMode;
		}
	}

	public StatsText statsText {
		get {
			return menuPanelContainer.uiPrefab.statsText;
		}
	}

	/// <summary>
	/// Cleared only when setCamera shows black bars, and set again by resetCamera when it hides
	/// them.
	/// </summary>
	bool isDefaultCamera = true;

	public bool IsDefaultCamera {
		get {
			// True only for the default camera outside first-person and photo mode.
			return isDefaultCamera && !isFirstPersonMode && !isPhotoMode;
		}
	}

	public Transform vcamsGroup;
	public CinemachineVirtualCamera[] vcams;
	public MouseOrbitImproved mouseOrbitImproved;
	/// <summary>
	/// The squared distance avoids a square root; compare it with a squared threshold.
	/// </summary>
	public static float getDistanceSquared(Vector3 pos1, Vector3 pos2) {
		return (pos1 - pos2).sqrMagnitude;
	}

	public bool hasStarted = false;
	/// <summary>
	/// Unity runs this at SubsystemRegistration, before the first scene loads, so statics from an
	/// earlier play session, for example with domain reload off in the editor, do not carry over.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
	static void resetStaticVariables() {
		hasRetrievedMasterSavefileInMultiplayer = false;
		hasEnteredGameSceneAtLeastOnce = false;

		instance = null;
	}

	/// <summary>
	/// Compares squared lengths. With a threshold of 2, a squared distance of 3 is below 4 and
	/// counts as nearby; a distance of exactly 2 does not, because the test is strict.
	/// </summary>
	public static bool checkIfNearby(Vector3 pos1, Vector3 pos2, float distThreshold) {
		return (pos1 - pos2).sqrMagnitude < distThreshold * distThreshold;
	}

	[Header("Story Objs")]
	public WorldDebris[] worldPlanks;


	public StoryObjects storyObjects;

	//what this means is: when the player eats a meal, they will get this many hunger restored
	public static int HUNGER_RESTORED_PER_MEAL;
	public static int THIRST_RESTORED_PER_WATER;
	public static int HAPPINESS_RESTORED_AT_HAPPYPLACES;

	public delegate void OnReleasedLantern();
	/// <summary>
	/// Invoked after each sky lantern is released from the inventory.
	/// </summary>
	public OnReleasedLantern onReleasedLantern;

	/// <summary>
	/// Set once the demo save is written, so later timeouts do not save again.
	/// </summary>
	bool isDemoAndHasSavedPlayerFileBeforeExitingToMenu;
	/// <summary>
	/// Keeps the demo popup from reopening every frame; it is cleared when the player asks for more
	/// time.
	/// </summary>
	bool isDemoAndHasExceededTime;

	/// <summary>
	/// The extra time to playtest is set here
	/// </summary>
	float additionalPlaytimeDuration = 0;
	/// <summary>
	/// Unscaled playtime counted by this object, so a timeScale of 0 does not stop it; reload does
	/// not reset it.
	/// </summary>
	float currentPlaytimeDuration;

	void Update() {
		// Stays true after the first frame; reload sets it back to false.
		hasStarted = true;
		Game.current.totalPlaytime += Time.unscaledDeltaTime;
		currentPlaytimeDuration += Time.unscaledDeltaTime;

		if (DemoManager.isDemo) {
			// The limit is the settings value in minutes times 60 plus any granted extension; for
			// example, 30 minutes gives 1800 s.
			if (!isDemoAndHasExceededTime && currentPlaytimeDuration >= (SaveLoad.settings.paxPlayerMaxMinsDuration*60) + additionalPlaytimeDuration) {
				if (!isDemoAndHasSavedPlayerFileBeforeExitingToMenu) {
					CanvasGlobal.instance.savefileManager.ActuallySave(Game.current.savefileName);

					isDemoAndHasSavedPlayerFileBeforeExitingToMenu = true;
				}



				PopupBox.instance.OpenPopup("Thank you for taking the time to try Havendock!\nWe would like to let other players try too.\nPlease let me know what you thought and what you'd like to see in the game!", "Tryout over", "Exit to Menu", "Give me 5 more minutes", "", 1, () => {
					CanvasGlobal.instance.settingsPanel.CleanUpGameSceneObjsAndExitToMenu();
				}, () => {
					isDemoAndHasExceededTime = false;
					
					// Moves the limit to 300 s after the click. With an 1800 s limit and a click
					// at 1810 s, the extension is 1810 - 1800 + 300 = 310, so the popup returns at
					// 2110 s.
					additionalPlaytimeDuration = currentPlaytimeDuration - (SaveLoad.settings.paxPlayerMaxMinsDuration*60) + 300;
				});

				isDemoAndHasExceededTime = true;
			}
		}


		autoSaveIntervalRead = autoSaveInterval;
		// Example: with an interval of 300 and the last autosave at 600, the next one fires on the
		// first frame at or after 900 seconds since level load.
		if (Time.timeSinceLevelLoad - timeLastAutosaved >= autoSaveInterval) {
			MessageScript.instance.DisplayMessageWithKey("Autosaving...", "", "", 2);
			timeLastAutosaved = Time.timeSinceLevelLoad;
			SaveGame.DoSaveOperations();
			SaveLoad.Autosave();
		}

		// The outline effect runs only while something is hovered or selected.
		camOutline.enabled = selectObjectScript.objHovered != null || characterManager.hasSomeoneSelected || placeObjects.selectedObj != null;

		// Fades in the death effect as the lower of hunger and thirst drops below 20: a minimum of
		// 10 gives weight 0.5, and 0 gives 1. The weight > 0 test keeps updating it on the way
		// back up, so it reaches 0 at 20.
		if (player.character.hunger < 20 || player.character.thirst < 20 || deathPP.weight > 0) {//needs to restore
			float minStat = Mathf.Min(player.character.hunger, player.character.thirst);
			deathPP.weight = 1f - minStat / 20;
		}
		if (updateDoFEveryFrame) {
			// Depth of field tracks the camera-to-player distance only while this debug flag is
			// on.
			mouseOrbitImproved.dof.focusDistance.value = Vector3.Distance(camera.transform.position, player.transform.position);
		}

		HandleShortcutKeyInputs();
	}

	#region Shortcut Key Inputs
	/// <summary>
	/// Shortcut keys are ignored while typing in an input field or in photo mode.
	/// </summary>
	public bool allowInputKeys {
		get {
			return !inputFieldManager.isTypingInInputField && !isPhotoMode;
		}
	}

	public void HandleShortcutKeyInputs() {
		bool escapePressed = Input.GetKeyDown(SaveLoad.shortcutKeys.cancel);

		// Both building-bar key flags are cleared every frame and set again below only when keys
		// are allowed, so the bar ignores keys whenever allowInputKeys is false.
		buildingButtons.allowShortcutKeys = false;
		buildingButtons.allowF1toF10keys = false;

		if (allowInputKeys) {
			if (!EquipUI.instance || !EquipUI.instance.isOpen) {
				// Period and comma cycle the info panel to the next or previous building, only
				// when the matching button is visible and the equipment window is closed.
				if (infoPanel.isOpen) {
					if (Input.GetKeyDown(KeyCode.Period)) {
						if (infoPanel.cycleBuildingBtn.gameObject.activeSelf) {
							infoPanel.cycleBuildingBtn.onClick.Invoke();
						}

					}

					if (Input.GetKeyDown(KeyCode.Comma)) {
						//left cycle
						if (infoPanel.cycleBuildingBtnLeft.gameObject.activeSelf) {
							infoPanel.cycleBuildingBtnLeft.onClick.Invoke();
						}
					}

				}
			}



			if (Input.GetKeyDown(SaveLoad.shortcutKeys.guidebook)) {
				guidebook.Toggle();
			}

			// Right-click leaves building mode unless right mouse is set to rotate the camera.
			if (Input.GetMouseButtonDown(1) && !SaveLoad.settings.RightMouseToRotateCamera) {
				if (buildingManager.inBuildingMode) {
					buildingManager.ExitBuildingMode();
				}
			}



			// Escape handles one thing per press, taken in this order. Branches with empty bodies
			// do their closing inside the condition, and a true result stops the chain. Only when
			// every branch fails and deselectEverything finds nothing does Escape toggle the
			// settings tab, and then only while the main canvas is shown.
			if (escapePressed) {
				if (isPhotoMode) {
					TogglePhotoMode();
				} else if (isFirstPersonMode) {
					ToggleFirstPersonMode();
				} else if (CanvasGlobal.instance.savefileManager.isOpen) {
					CanvasGlobal.instance.savefileManager.Close();
				} else if (Dialog.instance != null && Dialog.instance.isOpen && Dialog.instance.canBeClosedByEscape) {
					Dialog.instance.close.Invoke();
				} else if (!Dialog.instance.isOpen && airGroup.activeSelf) {
					airGroup.SetActive(false);
				} else if (tradePanel.isOpen) {
					tradePanel.Toggle();
				} else if (uiManager.isSettlerPrioritiesOverviewOpen) {
					settlerPrioritiesOverview.Close();
				} else if (objectivesManager.isObjectivesOverviewPanelUiOpen) {
					objectivesManager.CloseOverviewPanel();
				} else if (boatyard.isOpen) {
					boatyard.Close();
				} else if (uiManager.skyLanternUIContainer.isOpen) {
					uiManager.skyLanternUIContainer.Close();
				} else if (PopupBox.instance.isOpen) {
					PopupBox.instance.Close();
				} else if (Singleton<SettlementStats>.instance != null && Singleton<SettlementStats>.instance.foodGraph.CloseIfOpen()) {
				} else if (Singleton<SettlementStats>.instance != null && Singleton<SettlementStats>.instance.waterGraph.CloseIfOpen()) {
				} else if (Singleton<BuildingsOverviewPanel>.instance != null && Singleton<BuildingsOverviewPanel>.instance.CloseIfOpen()) {
				} else if (AchievementManager.instance != null && AchievementManager.instance.isAchievementPanelOpen) {
					AchievementManager.instance.ToggleAchievementsPanel();
				} else if (uiManager.missionLogPopupContainer != null && uiManager.missionLogPopupContainer.isOpen) {
					uiManager.missionLogPopupContainer.Close();
				} else if (Singleton<ItemDropper>.instance.TryToCloseWindow()) {
				} else if (Singleton<WizardCanvas>.instance != null && Singleton<WizardCanvas>.instance.PressEscape()) {
				} else if (infoPanel != null && infoPanel.storagePanel != null && infoPanel.storagePanel.isOpen) {
					infoPanel.storagePanel.Close();
				} else if (buildMode.SetToDefaultMode()) {

				} else if (placeObjects.inBuildMode || placeObjects.selectedObj != null) {
					placeObjects.PressEscape();
				} else if (uiManager.condominiumUIContainer != null && uiManager.condominiumUIContainer.isOpen) {
					uiManager.condominiumUIContainer.Close();
				} else if (uiManager.rocketPanelContainer != null && uiManager.rocketPanelContainer.isOpen) {
					uiManager.rocketPanelContainer.Close();
				} else if (uiManager.creaturePanelContainer != null && uiManager.creaturePanelContainer.isOpen) {
					uiManager.creaturePanelContainer.Close();
				} else if (uiManager.changeBirdColorPanelContainer != null && uiManager.changeBirdColorPanelContainer.isOpen) {
					uiManager.changeBirdColorPanelContainer.Close();
				} else if (uiManager.fishingVillageRecruitment != null && uiManager.fishingVillageRecruitment.isUiPanelOpen) {
					uiManager.fishingVillageRecruitment.TogglePanel();
				} else if (Singleton<WizardCanvas>.instance.spellbookContainer != null && Singleton<WizardCanvas>.instance.spellbookContainer.isOpen) {
					Singleton<WizardCanvas>.instance.spellbookContainer.Close();
				} else if (menuPanelContainer != null && menuPanelContainer.isOpen) {
					menuPanelContainer.Close();
				} else if (Logbook.instance != null && Logbook.instance.isOpen) {
					Logbook.instance.Toggle(Chat.MessageType.All);
				} else if (Singleton<SubmarineColorSelectionPanelContainer>.instance != null && Singleton<SubmarineColorSelectionPanelContainer>.instance.isPanelUiOpen) {
					Singleton<SubmarineColorSelectionPanelContainer>.instance.Close();
				} else if (NewUpdatePanel.instance != null && NewUpdatePanel.instance.IsOpen) {
					NewUpdatePanel.instance.ClosePanel();
				} else if (!deselectEverything() && escapePressed && canvas.enabled) {
					menuPanelContainer.ToggleSettingsTab();
				}


			}

			// In building mode this key toggles multi-build. Elsewhere it toggles the boathouse
			// canvas if its button is visible.
			if (Input.GetKeyDown(SaveLoad.shortcutKeys.multiBuildKey)) {
				if (BuildingManager.instance.inBuildingMode) {
					Game.current.isInMultiBuildMode = !Game.current.isInMultiBuildMode;
					MessageScript.instance.DisplayMessageWithKey("Multi-build mode: {0}", Game.current.isInMultiBuildMode ? "ON" : "OFF", "", 2);
				} else {
					if (instance.houseCanvas.toggleBoathouseCanvasBtn.gameObject.activeInHierarchy) {
						UIController.instance.ToggleBoathouseCanvas();
					}
				}
			}

			if (Input.GetKeyDown(SaveLoad.shortcutKeys.logbookKey)) {
				uiManager.logbook.Toggle(Chat.MessageType.All);
			}

			if (Input.GetKeyDown(SaveLoad.shortcutKeys.objectivesOverviewKey)) {
				objectivesManager.ToggleOverviewPanel();
			}

			if (Input.GetKeyDown(SaveLoad.shortcutKeys.settlerPrioritiesKey)) {
				uiManager.ToggleSettlerPrioritiesOverview();
			}

			if (Input.GetKeyDown(SaveLoad.shortcutKeys.menuPanelKey)) {
				// Menu tabs 0, 1, 6 and 7 each open from their own key.
				menuPanelContainer.ToggleTab(0);
			}

			if (Input.GetKeyDown(SaveLoad.shortcutKeys.journalKey)) {
				menuPanelContainer.ToggleTab(1);
			}

			if (Input.GetKeyDown(SaveLoad.shortcutKeys.prioritiesKey)) {
				menuPanelContainer.ToggleTab(6);
			}

			if (Input.GetKeyDown(SaveLoad.shortcutKeys.characterPanelKey)) {
				menuPanelContainer.ToggleTab(7);
			}

			if (Application.isEditor && Input.GetKeyDown(KeyCode.Backspace)) {
				CanvasGlobal.instance.settingsPanel.toggleDeveloperMode();
			}

			if (Game.current.developerMode && Input.GetKeyDown(KeyCode.Numlock)) {
				characterManager.SpawnDog(false);
			}

			HandleInfoPanelShortcutKeyInputs();

			// F10 also belongs to the building bar's F1 to F10 keys, so first-person is toggled
			// only when that bar is closed or its tenth button is hidden.
			if (Input.GetKeyDown(KeyCode.F10)) {
				if (!buildingButtons.isOpen || !buildingButtons.buildingButtons[9].gameObject.activeSelf || isPhotoMode) {
					ToggleFirstPersonMode();
				}
			}

			// The whistle calls the dog and the cat only while the player is on land.
			if (Input.GetKeyDown(SaveLoad.shortcutKeys.whistle)) {
				if (characterManager.dog != null && player.character.isOnLand) {
					characterManager.dog.RushTowardPlayer();
					characterManager.dog.PlaySound();
				}
				if (characterManager.cat != null && player.character.isOnLand) {
					characterManager.cat.RushTowardPlayer();
					characterManager.cat.PlaySound();
				}
			}

			// Number keys go to one target only: the seed panel when it is open (1 to 9 pick slots
			// 0 to 8, and 0 picks slot 9), otherwise the selected building's colour palette,
			// otherwise the building bar.
			if (seedPanelContainer.isOpen) {
				for (int i = 1; i <= 9; i++) {
					if (Input.GetKeyDown(i.ToString())) {
						seedPanel.ClickedSeedButton(i - 1);
					}
				}
				if (Input.GetKeyDown(KeyCode.Alpha0)) {
					seedPanel.ClickedSeedButton(9);
				}

			} else if (infoPanel.isOpen && infoPanel.building.data.canCustomizeColor) {
				// Key i + 1 clicks colour button i; for example, key 3 clicks button 2.
				for (var i = 0; i < infoPanel.colorPalette.colorBtns.Length; i++) {
					if (Input.GetKeyDown((i + 1).ToString())) {
						infoPanel.colorPalette.ClickedColorBtn(infoPanel.colorPalette.colorBtns[i]);
					}
				}
			} else {
				buildingButtons.allowShortcutKeys = true;
			}

			buildingButtons.allowF1toF10keys = true;
		}

		// Handled outside allowInputKeys, which is false in photo mode, so the photo-mode key and
		// Escape can always leave it.
		if (Input.GetKeyDown(SaveLoad.shortcutKeys.photoMode)) {
			TogglePhotoMode();
		} else if (isPhotoMode && escapePressed) {
			TogglePhotoMode();
		}
	}

	/// <summary>
	/// Per-building keys, called only when input keys are allowed. Delete, upgrade and move need a
	/// selected building.
	/// </summary>
	public void HandleInfoPanelShortcutKeyInputs() {
		if (Input.GetKeyDown(KeyCode.E)) {
			if (buildingManager.nearestBuilding != null) {
				buildingManager.SelectBuilding(buildingManager.nearestBuilding);
			}
		}

		// In building mode with a rotatable ghost, the ghost turns 90 degrees, for example from
		// 270 to 360. Otherwise a selected building rotates in place.
		if (Input.GetKeyDown(SaveLoad.shortcutKeys.rotateKey)) {
			if (buildingManager.inBuildingMode && buildingManager.ghost.data.isRotatable) {
				buildingManager.ghost.setRotationY(buildingManager.ghost.rotationY + 90);
			} else if (buildingManager.selectedBuilding != null) {
				buildingManager.selectedBuilding.RotateInPlace();
			}
		}

		if (Input.GetKeyDown(SaveLoad.shortcutKeys.deleteKey) && buildingManager.selectedBuilding != null) {
			buildingManager.deleteBuilding(buildingManager.selectedBuilding);
		}

		if (Input.GetKeyDown(SaveLoad.shortcutKeys.upgradeKey) && buildingManager.selectedBuilding != null) {
			infoPanel.ClickedUpgradeButton();
		}

		if (Input.GetKeyDown(SaveLoad.shortcutKeys.upgradeKey2) && buildingManager.selectedBuilding != null) {
			infoPanel.ClickedUpgradeButton2();
		}

		if (Input.GetKeyDown(SaveLoad.shortcutKeys.moveKey) && buildingManager.selectedBuilding != null) {
			infoPanel.ClickedMoveButton();
		}

		if (Input.GetKeyDown(SaveLoad.shortcutKeys.inventoryKey)) {
			Inventory.instance.toggle();
		}
	}

	/// <summary>
	/// The interact key does the first applicable action in this order: confirm a selected
	/// research, stop the flying bird, continue an ongoing interaction, press an active interact
	/// button, then an active special button.
	/// </summary>
	void LateUpdate() {
		if (Input.GetKeyDown(SaveLoad.shortcutKeys.interactKey) && allowInputKeys) {
			if (researchPanelContainer.isOpen && researchPanel.selectedResearchButton != null) {
				researchPanel.ClickedResearchButton();//Select from panel
			} else if (Singleton<FlyingDove>.instance.isFlying) {
				uiManager.stopFlyingBirdButton.onClick.Invoke();
			} else if (player.character.isInteracting) {
				infoPanel.Interact();
			} else if (infoPanel.isOpen && infoPanel.interactButton.gameObject.activeSelf && infoPanel.interactButton.interactable) {
				infoPanel.Interact();
			} else if (infoPanel.isOpen && infoPanel.specialButton.gameObject.activeSelf && infoPanel.specialButton.interactable) {
				infoPanel.ClickedSpecialButton();
			}
		}
	}

	/// <summary>
	/// First-person mode means only that camera 13 is current.
	/// </summary>
	public bool isFirstPersonMode {
		get {
			return currentCam == 13;
		}
	}
	/// <summary>
	/// Leaving first person resets to camera 0 and shows the player model. Entering it uses camera
	/// 13 without black bars, so the UI stays visible, and hides the model.
	/// </summary>
	void ToggleFirstPersonMode() {
		if (isFirstPersonMode) {
			resetCamera();
			MessageScript.instance.DisplayMessageWithKey("First Person Mode Disabled", "", "", 2);
			player.character.ShowPlayer();
		} else {
			setCamera(13, false, true);
			MessageScript.instance.DisplayMessageWithKey("First Person Mode Enabled", "", "", 2);
			player.character.HidePlayer();
		}
	}
	#region PHOTO MODE

	public bool isPhotoMode { get; private set; }
	public void TogglePhotoMode() {
		isPhotoMode = !isPhotoMode;

		if (isPhotoMode == false) {
			MessageScript.instance.DisplayMessageWithKey("Photo Mode Disabled", "", "", 2);
		} else {
			MessageScript.instance.DisplayMessageWithKey("Photo Mode Enabled", "<color=yellow>" + SaveLoad.shortcutKeys.photoMode.ToString() + "</color>", "", 2);
		}

		// Leaving photo mode returns to camera 0 and frees and shows the cursor.
		if (isPhotoMode == false) {
			resetCamera();

			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
		} else {
			//move into position before
			vcams[6].transform.position = camera.transform.position;
			vcams[6].transform.rotation = camera.transform.rotation;

			setCamera(6, false, true);
		}

		UIManager.instance.SetPhotoModeActiveSelf(isPhotoMode);
		// Canvas visibility is recomputed because it depends on isPhotoMode.
		UpdateCanvasEnabled();
	}

	#endregion PHOTO MODE
	#endregion

	/// <summary>
	/// Always deselects any placed object and resets the camera if camera 21 is current. It then
	/// handles only the first matching entry in this list and returns true, or false if none
	/// matched; the Escape chain uses that result to decide whether to open settings.
	/// </summary>
	public bool deselectEverything() {
		if (placeObjects != null) {
			placeObjects.DeselectObject();
		} else {
			Debug.LogError("placeObjects is null. Are you in a test scene?");
		}
		if (currentCam == 21) {
			resetCamera();
		}

		if (seedPanelContainer.isOpen) {
			seedPanelContainer.Close();
		} else if (guidebook != null && guidebook.guidebookUi != null && guidebook.guidebookUi.isOpen) {
			guidebook.guidebookUi.Close();
		} else if (EquipUI.instance != null && EquipUI.instance.isOpen) {
			EquipUI.instance.uiObject.Close();
		} else if (researchManager != null && researchManager.researchCompletePanel.isOpen) {
			researchManager.researchCompletePanel.Close();
		} else if (buildingManager.inBuildingMode) {
			buildingManager.ExitBuildingMode();
		} else if (buildingManager.selectedBuilding != null) {
			buildingManager.deselectBuilding();
		} else if (characterManager.selectedCharacter != null) {
			characterManager.deselectCharacter();
		} else if (characterManager.selectedAnimal != null) {
			characterManager.DeselectAnimal();
		} else if (characterManager.selectedParrot != null) {
			characterManager.DeselectParrot();
		} else if (School.instance != null && School.instance.isSchoolPanelOpen) {
			School.instance.ClosePanel();
		} else if (RaidUIContainer.instance != null && RaidUIContainer.instance.isPanelOpen) {
			RaidUIContainer.instance.ClosePanel();
		} else if (player.character.isInteracting) {
			player.character.interactedBuilding.stopInteracting(player.character);
		} else if (buildingButtons.currentTab != -1) {
			buildingButtons.selectTab(-1);
		} else {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Only the menu panel's active state counts here.
	/// </summary>
	public bool checkIfAnyPopups() {
		return (menuPanelContainer.gameObject.activeSelf);
	}

	/// <summary>
	/// Plays the same sequence as the flare: after one second, camera 4 with bars for 2.5 seconds,
	/// then the default camera.
	/// </summary>
	public void showBoatCamera() {
		StartCoroutine(builtPierCR());
	}

	IEnumerator builtPierCR() {
		yield return new WaitForSeconds(1f);
		setCamera(4, true, false);
		yield return new WaitForSeconds(2.5f);
		resetCamera();
	}
	/// <summary>
	/// Activates vcam 0 only and deactivates the rest. It then undoes the letterbox state, restarts
	/// the default music with fading, hides the first speech bubble and hands control back to the
	/// orbit script.
	/// </summary>
	public void resetCamera() {
		for (var i = 0; i < vcams.Length; i++) {
			vcams[i].gameObject.SetActive(i == 0);
		}
		// isDefaultCamera and the canvas are restored only when bars were showing, since setCamera
		// clears isDefaultCamera only together with showing them.
		if (CanvasGlobal.instance.letterbox.isBlackBarsActive) {
			CanvasGlobal.instance.letterbox.hideBlackBars();
			isDefaultCamera = true;
			UpdateCanvasEnabled();
		}
		playDefaultMusic();
		speechBubbles[0].SetActive(false);
		mouseOrbitImproved.enabled = true;
		currentCam = 0;
	}

	public void UpdateCanvasEnabled() {
		// The UI camera is off in photo mode, inside any building interior, and during the Moon
		// Bunny Island cinematics or party. The main canvas additionally needs the default camera.
		bool visible = !isPhotoMode && !buildingInteriors.IsPlayerInsideAnyInterior();

		if (MoonBunnyIsland.instance != null) {
			if (MoonBunnyIsland.instance.moonforgeCinematic.isPlayingStarSignCinematic || MoonBunnyIsland.instance.moonforgeCinematic.isPlayingMoonforgeCinematic || MoonBunnyIsland.instance.moonParty.isPartying) {
				visible = false;
			}
		}

		uiCamera.enabled = visible;


		canvas.enabled = isDefaultCamera && visible;


		// A menu left open under a hidden canvas is closed, and every character's own canvas
		// re-checks its visibility.
		if (!canvas.enabled && menuPanelContainer.isOpen) {
			menuPanelContainer.Close();
		}
		foreach (Character character in characterManager.characters) {
			character.charCanvas.UpdateVisibility();
		}
	}

	/// <summary>
	/// Index 0 is routed to resetCamera. For other indices the orbit script is disabled and that
	/// camera is activated without deactivating others. Requested black bars hide the canvas
	/// through isDefaultCamera, and clicks on them reset the camera only if allowed.
	/// </summary>
	public void setCamera(int camIndex, bool showBlackBars, bool allowClicksToDisableBlackBars = true) {
		if (camIndex == 0) {
			resetCamera();
			return;
		} else {
			mouseOrbitImproved.enabled = false;
		}
		vcams[camIndex].gameObject.SetActive(true);
		if (showBlackBars) {
			CanvasGlobal.instance.letterbox.showBlackBars(allowClicksToDisableBlackBars);
			isDefaultCamera = false;
			UpdateCanvasEnabled();
		}
		// Cameras 5, 1, 2, 6 and 7 change the music; camera 4 leaves it as is.
		if (camIndex == 5) {
			MusicPlayer.instance.PlayMusic(2, true, false);
		} else if (camIndex == 4) {

		} else if (camIndex == 1 || camIndex == 2 || camIndex == 6 || camIndex == 7) {
			MusicPlayer.instance.PlayMusic(1, true, false);
		}

		if (camIndex == 1) {
			speechBubbles[0].SetActive(true);
		}
		// Camera 21 skips deselectEverything, which resets the camera whenever currentCam is 21.
		if (camIndex != 21) {
			deselectEverything();
		}
		// Set last, so deselectEverything above still sees the previous camera.
		currentCam = camIndex;
	}

	/// <summary>
	/// Time scale is set back to 1 so a scene destroyed while slowed or paused does not leave the
	/// game that way.
	/// </summary>
	void OnDestroy() {
		instance = null;
		Time.timeScale = 1;

		if (AdButton.CanShowAds) {
			CrazyEvents.Instance.GameplayStop();
		}

		// Matches the assignment made in Start.
		CanvasGlobal.instance.settingsPanel.gameSceneQuitDelegate -= doThisWhenQuit;
	}

	/// <summary>
	/// Leaves exactly desiredChildCount children active. All children are activated, then those at
	/// index desiredChildCount and above are deactivated, or missing ones are cloned from
	/// optionalPrefab or, without one, from the first child, which must then exist. Example: with 3
	/// children and 5 wanted, two clones are added; with 5 children and 2 wanted, indices 4, 3 and
	/// 2 are deactivated.
	/// </summary>
	public static void SetChildCount(Transform parent, int desiredChildCount, GameObject optionalPrefab = null) {
		foreach (Transform i in parent) {
			i.gameObject.SetActive(true);
		}

		if (desiredChildCount < parent.childCount) {
			for (int i = parent.childCount - 1; i >= desiredChildCount; i--) {
				parent.GetChild(i).gameObject.SetActive(false);
			}
		} else if (desiredChildCount > parent.childCount) {
			int additions = desiredChildCount - parent.childCount;
			for (int i = 0; i < additions; i++) {
				GameObject go = Instantiate(optionalPrefab == null ? parent.GetChild(0).gameObject : optionalPrefab, parent);
				// A clone of a child named "Row(0)" loses "(0)(Clone)" and takes its new index,
				// for example "Row(3)", the same suffix getIndex reads back. Other names keep
				// "(Clone)" before the index.
				go.name = go.name.Replace("(0)(Clone)", "") + string.Format("({0})", (parent.childCount - 1));
			}
		}
	}

	/// <summary>
	/// Reads a number of one to three digits from just before the last character, so "Slot (12)"
	/// gives 12 and "Slot (123)" gives 123. The last character is never read, and the name needs at
	/// least four characters.
	/// </summary>
	public static int getIndex(string objectName) {
		int num = 0;
		string num5 = objectName.Substring(objectName.Length - 4, 3);
		string num4 = objectName.Substring(objectName.Length - 3, 2);
		string num3 = objectName.Substring(objectName.Length - 2, 1);

		// The longest candidate is tried first: for "Slot (12)", the three-character "(12" fails,
		// then "12" parses. If none parses, TryParse leaves num at 0, so 0 is returned.
		if (!int.TryParse(num5, out num)) {
			if (!int.TryParse(num4, out num)) {
				int.TryParse(num3, out num);
			}
		}

		return num;
	}
}
