using UnityEngine;

[CreateAssetMenu(fileName = "Monster", menuName = "ScriptableObjects/MonsterData")]
public class MonsterData : ScriptableObject
{
    public MonsterData data;
    public Monster prefab;
    public MonsterType type;
    public bool isBoss;
    /// <summary>
    /// Each entry is rolled on its own when the monster dies.
    /// </summary>
    public RewardData[] rewards; //what are the possible rewards for beating this monster

    /// <summary>
    /// Base values; players add item bonuses and statMult on top.
    /// </summary>
    public int damage = 5;
    public int maxHP = 20;

    public enum MonsterType
    {
        Normal,
        KingSlime,
    }
}
