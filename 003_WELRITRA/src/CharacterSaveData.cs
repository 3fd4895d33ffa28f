/*
 * Serializable records that hold a colony game's saved state: each settler's position, needs,
 * buffs, cooldowns and traits; carrying jobs; item routes between buildings; buildings with their
 * stored counts and resources; dead settlers; and ascension results. Records point at one another
 * by integer save index, with -1 meaning none. Apart from constructors and one property alias,
 * they carry no logic.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class CharacterSaveData
{
	public float xPos, yPos, zPos, rotationY, nextInteractionProgressMultiplier;
	/// <summary>
	/// These defaults of 100 apply to records created in code, so a new settler starts with every
	/// meter full.
	/// </summary>
	public float hunger = 100, health = 100, thirst = 100, morale = 100, rest = 100, electricity = 100;
	public bool isMale;
	public int skin;
	public string name;
	// The colony's settler record.
	public int characterType;
	public bool isBot;
	public float happiness = 100;
	public float iceCreamBuffDuration, productiveBuffDuration, motivatedBuffDuration, vampiricBuffDuration;
	public float prayCooldown, slideCooldown, danceCooldown, gazeboCooldown, rideBullCooldown, barCooldown;
	/// <summary>
	/// Save indexes of buildings; -1 for none.
	/// </summary>
	public int assignedBuilding = -1, interactedBuilding = -1, interactedBar = -1, workBuilding = -1;
	public List<int> traits = new List<int>();
	public List<TraitSaveData> traitSaveDatas = new List<TraitSaveData>();
	public int dayArrived;
	public List<int> excludedBuildings = new List<int>();
	public List<int> equips = new List<int>();
	public float cloneDuration, skeletonDuration;
	public bool isClone, isSkeleton, isFisherman;
	public TraitType traitBeingLearnt = TraitType.Unassigned;
	public float learningDurationElapsed;
	public int island;
	public CreatureType creatureType = CreatureType.None;
	public int skinColor;
	public int level = 1, exp;
	public int touristPolyperfectModelIndex = -1;
}
[System.Serializable]
public class TraitSaveData
{
	public TraitType traitType;
	public int level = 1;

	public TraitSaveData(TraitType traitType, int level) { this.traitType = traitType; this.level = level; }
	/// <summary>
	/// Lets a stored int, such as an entry of CharacterSaveData.traits, become a trait by casting
	/// it to TraitType and reusing the other constructor.
	/// </summary>
	public TraitSaveData(int traitType, int level) : this((TraitType)traitType, level) { }
}
[System.Serializable]
public class JobSaveData
{
	public int itemsCarried, resourceIndexToPickup;
	public ItemType itemType;
	public int character, source, destination;
	public JobStatus status;
	public bool isFuel;
	public CharacterType characterType;
}
[System.Serializable]
public class RouteSaveData
{
	public int sourceBuildingSaveIndex = -1;
	public int destinationBuildingSaveIndex = -1;
	/// <summary>
	/// Starts empty rather than null, so a new route can be filled without a null check.
	/// </summary>
	public List<Item> items = new List<Item>();
}
[System.Serializable]
public class BuildingSaveData
{
	public BuildingType buildingType;
	public string name = "";
	public float xPos, yPos, zPos, elapsed;
	public int rotationY;
	/// <summary>
	/// Empty arrays rather than null, so loops over a new building's counts run zero times.
	/// </summary>
	public long[] inputCounts = new long[0];
	public long[] outputCounts = new long[0];
	public int level;
	public int recipeIndex;
	public int colorIndex;
	// The colony's building record.
	public int[] currentResources = new int[0];
	/// <summary>
	/// Extra per-building value (a farm's seed type, a cannon's landing pad); -1 for none.
	/// </summary>
	public int var1 = -1;
	/// <summary>
	/// A scavenging tent's running mission (Mission.index); -1 for none.
	/// </summary>
	public int missionIndex = -1;
	/// <summary>
	/// Reads and writes yPos itself, so the two names can never disagree.
	/// </summary>
	public float yPosition { get { return yPos; } set { yPos = value; } }
}
[Serializable]
public class DeadSettlerData
{
	public string name;
	public ItemType causeOfDeath;
	public bool isMale;
	/// <summary>
	/// The trait list is left out of serialization and out of DeepCopy's field copy, so its
	/// contents are not carried through a save or a clone.
	/// </summary>
	[NonSerialized]
	public List<Trait> traits = new List<Trait>();
	public int daysSurvived;

	public DeadSettlerData(string name, ItemType causeOfDeath, bool isMale, int daysSurvived)
	{
		this.name = name;
		this.causeOfDeath = causeOfDeath;
		this.isMale = isMale;
		this.daysSurvived = daysSurvived;
	}
}
[System.Serializable]
public class AscensionData
{
	public int index;
	public double onlineDuration, offlineDuration, totalDurationToWinChallenge;
	public long coralsGained;
	public float distance;
	public ChallengeStamp challengeCompleted;
}
