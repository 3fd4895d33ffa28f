using System;
using System.Collections.Generic;

[System.Serializable]
public class CharacterSaveData
{
	public float xPos, yPos, zPos, rotationY, nextInteractionProgressMultiplier;
	/// <summary>
	/// New records start with every need at 100.
	/// </summary>
	public float hunger = 100, health = 100, thirst = 100, morale = 100, rest = 100, electricity = 100;
	public bool isMale;
	public int skin;
	public string name;
}
[System.Serializable]
public class TraitSaveData
{
	public TraitType traitType;
	/// <summary>
	/// Defaults to 1, but the constructor always overwrites it with the value passed in.
	/// </summary>
	public int level = 1;

	public TraitSaveData(TraitType traitType, int level) { this.traitType = traitType; this.level = level; }
}
[System.Serializable]
public class JobSaveData
{
	public int itemsCarried, resourceIndexToPickup;
	public ItemType itemType;
	public int character, source, destination;
	public JobStatus status;
	public bool isFuel;
}
[System.Serializable]
public class RouteSaveData
{
	/// <summary>
	/// -1 means no building is set for that end of the route.
	/// </summary>
	public int sourceBuildingSaveIndex = -1;
	public int destinationBuildingSaveIndex = -1;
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
	/// Starts as an empty array rather than null, so a record that was never filled still has
	/// arrays to read.
	/// </summary>
	public long[] inputCounts = new long[0];
	public long[] outputCounts = new long[0];
	public int level;
	public int recipeIndex;
	public int colorIndex;
}
[Serializable]
public class DeadSettlerData
{
	public string name;
	public NeedType causeOfDeath;
	public bool isMale;
	/// <summary>
	/// Not written to the save, so a loaded record has an empty or null traits list.
	/// </summary>
	[NonSerialized]
	public List<Trait> traits = new List<Trait>();
	public int daysSurvived;

	public DeadSettlerData(string name, NeedType causeOfDeath, bool isMale, int daysSurvived)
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
