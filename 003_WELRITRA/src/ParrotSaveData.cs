using System;

/// <summary>
/// Saved record of one bird (parrot, kewi, seagull or clownfish): where it is, its needs, skin and
/// permanent traits.
/// </summary>
[Serializable]
public class ParrotSaveData
{
	public CharacterType characterType;
	public float xPos, yPos, zPos;
	public float hunger = 100, happiness = 100, nextInteractionProgressMultiplier = 1;
	public int skin;
	public bool isEating;
	public TraitSaveData[] traitSaveDatas;
}
