using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Summons sentinels with essence. One click summons the next enemy as a sentinel; the loop keeps
/// every next enemy a sentinel while the essence lasts. Essence is collected up to maxEssence.
/// </summary>
public class SummonSentinelUI : MonoBehaviour
{
    public const int SUMMON_COST = 100;
    public const int BASE_MAX_SUMMONS = 5;

    public Button summonButton;
    public Button loopButton;

    public bool isLooping { get; private set; }

    public int summonCost => SUMMON_COST;

    /// <summary>
    /// Essence held at most: enough for the base number of summons plus the ascension bonus.
    /// </summary>
    public int maxEssence => summonCost * (BASE_MAX_SUMMONS + Ascension.MaxSummonsAdditive);

    void Start()
    {
        summonButton.onClick.AddListener(ClickedSummon);
        if (loopButton != null)
        {
            loopButton.onClick.AddListener(ClickedLoop);
        }
    }

    void Update()
    {
        // The loop stops by itself once the next summon cannot be paid for.
        if (isLooping && Game.current.essence < summonCost)
        {
            ClickedLoop();
        }
    }

    void ClickedSummon()
    {
        if (Game.current.essence < summonCost)
        {
            MessageScript.instance.DisplayMessageWithKey("Not enough {0}", Item.GetNameAndSprite(ItemType.Essence), 2);
            return;
        }
        Toolbox.instance.enemySpawner.SpawnNewEnemy(EnemyType.SummonedSentinel);
    }

    public void ClickedLoop()
    {
        isLooping = !isLooping;
        Toolbox.instance.enemySpawner.summonSentinelsInsteadOfNormalMonsters = isLooping;
    }
}
