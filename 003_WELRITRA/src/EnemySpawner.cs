/*
 * Drives the single enemy slot: while the enemy is dead, a timer counts toward the spawn interval,
 * and SpawnNewEnemy then picks the enemy type, level and model. Every 100 m of distance selects
 * another group of common enemy models. Every 50 m owes a sentinel, which spawns before normal
 * monsters until the kill count catches up. The timer field elapsed is shared by Update, the
 * sentinel check and the summon shortcut.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Skill = Perk;

public class EnemySpawner : MonoBehaviour
{
	public Enemy enemy;
    public Image respawnClockFill;
    public PopupScript respawnClockPopupScript;

    #region Area related

    [HideInInspector] public GameObject previousEnemyObj;
	/// <summary>
	/// Starts at -1, so the first HandleAreaEnemiesVisuals call counts as an area change and builds
	/// enemyObjs; commonEnemyGroup must not be read before that, since -1 % length is -1 in C#.
	/// </summary>
	public int currentArea { get; private set; } = -1;
	/// <summary>
	/// Candidate models for SpawnNewEnemy: the spawner's direct children that are not common
	/// groups, plus the children of the current area's group.
	/// </summary>
	private List<GameObject> enemyObjs;

	public Transform commonEnemyGroup => commonEnemyGroups[currentArea % commonEnemyGroups.Length];
    [Header("Special Enemy Objects")]
    public Transform[] commonEnemyGroups;

    public GameObject sentinel;
    public GameObject coralHeart;

    public GameObject hermitKing;
    public GameObject dragonfury;
    public GameObject abyssWyrm;
    public GameObject leviathan;

    public GameObject treasureChest;
    public GameObject[] bossDungeonObjs;

    #endregion

    /// <summary>
    /// When set, normal spawns become paid summoned sentinels and the respawn wait is cut to half
    /// the interval.
    /// </summary>
    public bool summonSentinelsInsteadOfNormalMonsters;
    private float elapsed;
    /// <summary>
    /// Seconds between a death and the next spawn before multipliers: 1 in fast mode, otherwise 2.
    /// </summary>
    public static float baseSpawnInterval => Game.isFast ? 1 : 2;
    public float spawnInterval { get; private set; }
    public float spawnMultiplier = 1;

    private void Start()
	{
		// Area models must be loaded before the first spawn, because SpawnNewEnemy reads enemyObjs
		// and commonEnemyGroup.
		HandleAreaEnemiesVisuals();
        SpawnNewEnemy();
		spawnInterval = baseSpawnInterval / spawnMultiplier;
	}

    private void ReloadAreaEnemyModels()
    {
		enemyObjs = new List<GameObject>();

		// Non-lake enemies.
		foreach (Transform child in transform)
		{
			// Common groups are skipped here, and only the current area's group adds its models
			// below, so the models of other areas are never toggled by SpawnNewEnemy.
			bool isALakeEnemy = false;
			foreach (Transform lakeEnemy in commonEnemyGroups)
			{
                if (child == lakeEnemy)
				{
					isALakeEnemy = true;
					break;
                }
            }

			// If it is not a lake enemy (i.e. it is a boss, dark boss, or sentinel)
            if (!isALakeEnemy)
                enemyObjs.Add(child.gameObject);
        }

		// Lake enemies.
        foreach (Transform child in commonEnemyGroup)
			enemyObjs.Add(child.gameObject);
    }

	public void HandleAreaEnemiesVisuals()
	{
        int interval = 100; // Every y distance travelled, move to another dimension.
        // Example with three groups: distance 250 gives floor(2.5) = 2, area 2; distance 320 gives
        // 3 % 3 = area 0. The reload runs only when the area number changes.
        int newArea = Mathf.FloorToInt(Game.current.distance / interval) % commonEnemyGroups.Length;

        // If changed area.
        if (currentArea != newArea)
		{
			currentArea = newArea;
			ReloadAreaEnemyModels();
		}
    }

    public bool elapsedCooldownToSpawnNewMonster => elapsed >= spawnInterval * 0.5f;

    private void Update()
	{
		HandleAreaEnemiesVisuals();

		// Recomputed every frame, so changes to spawnMultiplier, the turtle's spawn speed or the
		// trailer flag apply at once. Example: base 2, spawnMultiplier 1, spawnSpeedMult 2 gives 1
		// second.
		spawnInterval = baseSpawnInterval / spawnMultiplier;
		spawnInterval /= Turtle.instance.spawnSpeedMult;
	
		if (Trailer.instance.noRespawnCooldown)
			spawnInterval = 0.01f;

        // The timer advances only while the enemy is dead. The spawn also waits for the turtle to
        // be alive, and elapsed keeps growing meanwhile, so the spawn happens on the first frame
        // the turtle is alive again.
        if (!enemy.hpBar.isAlive)
		{
			elapsed += Time.deltaTime;

			ReduceSpawnCooldownIfSummoningSentinels();

			if (elapsed >= spawnInterval && Turtle.instance.hpBar.isAlive)
			{
				elapsed = 0;
                SpawnNewEnemy();
            }

			// The respawn clock is visible only during the wait; its tooltip reads elapsed over
			// interval, such as 0.6 / 2.0s.
			respawnClockPopupScript.gameObject.SetActive(true);
			respawnClockFill.fillAmount = elapsed / spawnInterval;
			respawnClockPopupScript.body = elapsed.ToString("F1") + " / " + spawnInterval.ToString("F1") + "s";
        }
		else
		{
            respawnClockPopupScript.gameObject.SetActive(false);
        }
        HandleNaturalSentinelSpawningEvery50mDistanceTravelled();
    }

    public void OnDistanceGained() => HandleNaturalSentinelSpawningEvery50mDistanceTravelled();

	/// <summary>
	/// As with original Heroic Path, whenever distance increases towards another distanceIntervalForSentinelSpawn,
	/// spawn a sentinel immediately, and make it grant an area boss key for every multiple of 50m if killed.
	/// </summary>
    private void HandleNaturalSentinelSpawningEvery50mDistanceTravelled()
    {
        // Example: distance 137.4 floors to 137, and 137 / 50 = 2 in integer division, so with one
        // boss killed a second one is owed. Setting elapsed to the interval makes the next Update
        // spawn at once, and SpawnNewEnemy turns that spawn into the sentinel.
        if (Mathf.FloorToInt(Game.current.distance) / DistancePerAreaBoss > Game.current.areaBossesAndNaturalSentinelsKilled && !Enemy.instance.hpBar.isAlive)
        {
            elapsed = spawnInterval; // Normal monster spawns after the sentinel.
			// Distance of the next owed sentinel, such as 100 after one kill; it goes to
			// SetDistance only when its level (10 here) exceeds the highest natural sentinel
			// already defeated.
			int distance = (Game.current.areaBossesAndNaturalSentinelsKilled + 1) * DistancePerAreaBoss;
			if (GetLevelFromDistance(distance) > Game.current.highestLevelNaturalSentinelDefeated)
				Game.current.SetDistance(distance);
		}
    }

	/// <summary>
	/// Sets approaching monster spawn progress to maximum instantly so they can summon Sentinels.
	/// </summary>
	private void ReduceSpawnCooldownIfSummoningSentinels()
    {
        float multiplier = 0.5f;
		float requiredCooldownToSpawnMonster = spawnInterval * multiplier;

        // Example: with a 2 s interval, the timer jumps to 2 s once it reaches 1 s, so Update
        // spawns on that frame if the turtle is alive.
        if (summonSentinelsInsteadOfNormalMonsters && elapsed >= requiredCooldownToSpawnMonster)
            elapsed = spawnInterval;
    }

	public const int DistancePerAreaBoss = 50;
    public const int DistancePerLevel = 10;

    /// <summary>
    /// Example: 137 m gives level 13, and GetDistanceFromLevel(13) gives 130, so the pair
    /// round-trips only for multiples of 10.
    /// </summary>
    public static int GetLevelFromDistance(float dist) => Mathf.FloorToInt(dist / DistancePerLevel);
    public static int GetDistanceFromLevel(int level) => level * DistancePerLevel;

    public bool needsToSpawnWorldSentinelOrAreaBoss
	{
		get
		{
			int numBosses = Mathf.FloorToInt(Game.current.distance / DistancePerAreaBoss);
			return Game.current.areaBossesAndNaturalSentinelsKilled < numBosses;
		}
	}
	
	/// <summary>
	/// Level whose boss title was last shown, so the title appears once per new sentinel level; -1
	/// means none has been shown yet.
	/// </summary>
	private int lastWorldSentinelTitleLevel = -1;

    public delegate void OnSpawnEnemy();
    public OnSpawnEnemy onSpawnEnemy;

    /// <summary>
    /// Resets the timer and boss flags, then settles the type in order: owed natural sentinel,
    /// summoned sentinel, resumed summon, treasure chest. After that it sets the level, shows the
    /// model and resets stats and health.
    /// </summary>
    public void SpawnNewEnemy(EnemyType type = EnemyType.Normal, int darkBossIndex = -1)
    {
        enemy.gameObject.SetActive(true);
        elapsed = 0;
		enemy.isBoss = false;
		enemy.darkBossIndex = darkBossIndex;

		float dist = Game.current.distance;

		// Natural sentinels.
		if (needsToSpawnWorldSentinelOrAreaBoss && type == EnemyType.Normal)
		{
            // Calculate which other levels the player has progressed into without killing the corresponding fixed distance sentinels.
            dist = ((Game.current.areaBossesAndNaturalSentinelsKilled + 1) * DistancePerAreaBoss);
            // Example: with 2 kills, the owed sentinel stands at 150 m, level 15; if level 15 or
            // higher was beaten before, the previously-defeated variant is used. The enemy level
            // comes from this distance, not from the current one.
            int sentinelLevel = GetLevelFromDistance(dist);
            bool newBoss = sentinelLevel > Game.current.highestLevelNaturalSentinelDefeated;
            type = newBoss ? EnemyType.NaturalSentinel : EnemyType.NaturalSentinel_PreviouslyDefeated;

            if (type == EnemyType.NaturalSentinel && newBoss && lastWorldSentinelTitleLevel != sentinelLevel)
			{
				if (UIManager.instance != null && UIManager.instance.bossTitle != null)
                    UIManager.instance.bossTitle.SetActive(true);
                lastWorldSentinelTitleLevel = sentinelLevel;
			}
        }

        // Force summoned sentinels if it's the option to only spawn sentinels.
        if (summonSentinelsInsteadOfNormalMonsters && type == EnemyType.Normal || type == EnemyType.SummonedSentinel)
        {
			// Reached by a normal spawn in summon mode or by an explicit summon request, because
			// && binds tighter than ||; owed natural sentinels already have another type. Each
			// summon subtracts the current summon cost from essence.
			type = EnemyType.SummonedSentinel;
            Game.current.essence -= UIManager.instance.summonSentinelUi.summonCost;
			Game.current.isFightingASummonedSentinel = true;

			Game.current.sentinelsSummonedLifetime++;
        }

		// If player summoned a sentinel before this game and didn't defeat it, always spawn sentinel.
		if (Game.current.isFightingASummonedSentinel && type == EnemyType.Normal && Toolbox.instance.grantOfflineRewards.hasFinishedGrantingOfflineProgress)
			type = EnemyType.SummonedSentinel;

        // Check for treasure hunter perk.
        if (type == EnemyType.Normal && Random.Range(0, 100) < Perks.instance.GetPerkPower2(SkillId.Treasure_Hunter))
		{
			// Only a spawn still of Normal type can become a chest, so a sentinel, including one
			// resumed from an unfinished summon, never does. Random.Range(0, 100) yields 0 to 99,
			// so a perk power of 5 is a 5% chance.
			type = EnemyType.Treasure_Chest;
		}


		enemy.type = type;
		enemy.level = GetLevelFromDistance(dist);

		// Boss status also turns the displayed name to upper case below.
		if (enemy.isSentinel || enemy.type == EnemyType.HermitKing || enemy.isDarkBoss)
			enemy.isBoss = true;

        // Special setters for other important menu displays.
        if (enemy.type == EnemyType.DarkBoss)
		{
			// A dark boss takes its level from its index, not from distance: index 0 is level 10
			// and index 2 is level 30. A DarkBoss spawn needs a non-negative darkBossIndex, which
			// also selects its model.
			enemy.level = DistancePerLevel * (darkBossIndex + 1);
		}

        GameObject enemyModelToShow = null;
		if (enemy.isSentinel)
		{
			enemyModelToShow = sentinel;

			if (type == EnemyType.NaturalSentinel && GameData.CoralSentinelHaveUniqueVisualAndDoubleHp)
			{
                // The coral heart model replaces the sentinel at the level of the ending distance
                // goal, or at level 50 and up (500 m) when the level matches the next coral drop
                // distance.
                int coralSentinelLevel = GetLevelFromDistance(EndGame.EndingDistanceGoal);
                bool isBoss = enemy.level == coralSentinelLevel;

                // Unlike boss, we check here for if it's modulo regardless of highestLevelNaturalSentinelPreviouslyDefeated.
                bool isSpawningCoralDrops = enemy.level >= GetLevelFromDistance(500) && enemy.level == GetLevelFromDistance(AscendButton.GetDistanceOfNextCoralDrop());
                if (isBoss || isSpawningCoralDrops)
					enemyModelToShow = coralHeart;
            }
		}
		else if (enemy.type == EnemyType.HermitKing)
		{
			enemyModelToShow = hermitKing;
		}
        else if (enemy.type == EnemyType.Treasure_Chest)
        {
            enemyModelToShow = treasureChest;
        }
        else if (enemy.type == EnemyType.DarkBoss)
		{
			enemyModelToShow = bossDungeonObjs[darkBossIndex % bossDungeonObjs.Length];
		}
		else
		{
            // Randomly select one child
            int index = Random.Range(0, commonEnemyGroup.childCount);
            // Random.Range with ints excludes the upper bound, so any child of the current group
            // can be picked.
            enemyModelToShow = commonEnemyGroup.GetChild(index).gameObject;
        }

		// The chosen model is shown only if it is in enemyObjs, so special models must be direct
		// children of this spawner; every other model in the list is hidden.
		foreach (GameObject modelGo in enemyObjs)
		{
			if (modelGo == enemyModelToShow)
			{
				enemyModelToShow.gameObject.SetActive(true);
                FadeSkinnedMeshRenderer fader = enemyModelToShow.AddOrGetComponent<FadeSkinnedMeshRenderer>();
				fader.RestoreOriginalMaterials(); // Needed in case interrupted fade previously when summoning a sentinel.
				enemy.animator = enemyModelToShow.GetComponent<Animator>();
				enemy.fadeSkinnedMeshRenderer = fader;
				enemy.enemyName = LoadEnemyStrings.GetKey(enemyModelToShow.name);
				if (enemy.isBoss)
					enemy.enemyName = enemy.enemyName.ToUpper();

                // Just in case if summoning a sentinel extremely quickly, the previous enemy object was interrupted before it could hide itself.
                if (previousEnemyObj != null && previousEnemyObj.activeSelf && previousEnemyObj != enemyModelToShow)
				{ 
					if (Application.isEditor)
						Debug.LogWarning("Previous enemy '" + previousEnemyObj.name + "' still active, forcefully deactivating it." +
							"\n1. This occurs if u load a file at 1m, then offline progress speed it 151m, causing a dark boss to spawn from darkness gained, which overrides the Lv 1 monster before it can disappear." +
							"\n2. It also occurs if u summon a dark boss at 149.9m, killed it, and then 150m a sentinel is summoned before the dark boss can disappear.");
					// The fade is cancelled before hiding so the model is opaque the next time it
					// is shown.
					previousEnemyObj.GetComponent<FadeSkinnedMeshRenderer>().CancelFadeAndRestoreOpaque();
					previousEnemyObj.SetActive(false);
				}

				// Immediately cancel the fading out.
				if (previousEnemyObj == enemyModelToShow)
					previousEnemyObj.GetComponent<FadeSkinnedMeshRenderer>().CancelFadeAndRestoreOpaque();
                
				// Remembered so the next spawn or HideCurrentEnemyObj can hide it; when the same
				// model is picked twice, its fade was just cancelled, so it stays visible.
				previousEnemyObj = modelGo;
            }
			else
			{
				modelGo.SetActive(false);
			}
		}

		if (enemy == null)
			Debug.LogError("enemy is null!");

		// Stats are recalculated before the health bar is filled, so the bar uses the new hp.
		enemy.animator.Play("Idle");
		enemy.OnSpawn();
		enemy.RecalculateStats();
		enemy.hpBar.setValues(enemy.hp, enemy.hp);

		// While the turtle is flying, each new enemy is killed at once.
		if (Turtle.instance.isFlying)
			enemy.hpBar.InstaKill(true);

        Skill beeSting = Perks.instance.GetPerk(SkillId.Bee_Sting);
        // An autocast Bee Sting charges its MP cost on every spawn and shows the sting icon;
        // otherwise the icon is hidden.
        if (beeSting.baseLevel > 0 && beeSting.autocast)
        {
            Turtle.instance.mpBar.decreaseCurrValue(beeSting.mpCost);
            Enemy.instance.beeStingIcon.gameObject.SetActive(true);
        }
		else
		{
            Enemy.instance.beeStingIcon.gameObject.SetActive(false);
        }

		onSpawnEnemy?.Invoke();
    }

    /// <summary>
    /// Works only after a spawn has set previousEnemyObj.
    /// </summary>
    public void HideCurrentEnemyObj() => previousEnemyObj.SetActive(false);
}
