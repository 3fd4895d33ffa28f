using System;

/// <summary>
/// One stat an equipment item adds to its wearer.
/// </summary>
[Serializable]
public class StatBonus
{
	public StatData statData;
	public int amount;
}
