using UnityEngine;

/// <summary>
/// The scene between two runs. Corals earned by the run are granted on arrival, spent on ascension
/// perks here, and Ascend starts the next run with what carries over.
/// </summary>
public class AscendScene : MonoBehaviour
{
    public static AscendScene instance;

    /// <summary>
    /// Set by the ascend button just before the transition, so the corals are granted only once.
    /// </summary>
    public static bool GiveCorals;

    public ChallengeUI challengeUi;

    /// <summary>
    /// One coral per 100m of the distance of the sentinel defeated, scaled by the coral perk.
    /// Without the distance bonus the reward stops at the ending distance.
    /// </summary>
    public static int GetCoralRewardOnDefeatingBossAtDistance(int distance)
    {
        if (!Main.instance.gameData.allowMoreCoralsFromDistance)
        {
            distance = Mathf.Min(distance, EndGame.EndingDistanceGoal);
        }
        return Mathf.RoundToInt(distance / 100 * Ascension.CoralMultiplier);
    }

    public static int GetCurrentCoralRewardAmount()
    {
        return GetCoralRewardOnDefeatingBossAtDistance(EnemySpawner.GetDistanceFromLevel(Game.current.highestLevelNaturalSentinelDefeated));
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (GiveCorals)
        {
            GiveCorals = false;
            Inventory.instance.AddItem(ItemType.Coral, GetCurrentCoralRewardAmount(), true);
        }
    }

    /// <summary>
    /// Replaces the current game with a new run that carries over the old one's progress.
    /// </summary>
    public void Ascend()
    {
        Game previous = Game.current.Clone();
        Game.current = new Game();
        Game.current.Ascend(previous);
    }
}
