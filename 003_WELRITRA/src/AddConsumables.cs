/*
 * Refills a building's consumable slots on a timer and mirrors the timer and the first slot into
 * the shared save arrays, indexed by uniqueBuildingId. Start restores both values. Each frame,
 * Update advances the timer, tops up every slot below its max once per interval, then writes
 * progress back through SaveProgress.
 */
using UnityEngine;


public class AddConsumables : MonoBehaviour
{
    [Tooltip("Every x seconds, adds consumables to the building")]
    public float interval = 300;

    [Tooltip("The number of consumables to add")]
    public int amountToAdd = 1;

    [Tooltip("Value of 0 is ignored. Used for loading elapsed when exiting CaveScene or reloading game so it doesnt start at 0/120s or 0/5")]
    public int uniqueBuildingId;

    [Header("Auto assigned at runtime")]
    public float elapsed;

    BuildingScript bs;


    public float durationLeft
    {
        get
        {
            return interval - elapsed;
        }
    }

    void Start()
    {
        bs = GetComponent<BuildingScript>();

        if (uniqueBuildingId > 0 && bs.currConsumables.Length > 0)
        {
            elapsed = Game.current.shrubElapsed[uniqueBuildingId];
            bs.currConsumables[0] = Game.current.shrubCurrentConsumables[uniqueBuildingId];
        }
    }

    void SaveProgress()
    {
        if (Game.current != null && bs != null && bs.currConsumables.Length > 0)
        {
            // Id 0 also passes these length checks, so every building without an id writes to
            // index 0, which Start never reads back.
            if (Game.current.shrubElapsed.Length > uniqueBuildingId)
            {
                Game.current.shrubElapsed[uniqueBuildingId] = elapsed;
            }

            if (Game.current.shrubCurrentConsumables.Length > uniqueBuildingId)
            {
                Game.current.shrubCurrentConsumables[uniqueBuildingId] = bs.currConsumables[0];
            }
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;

        if (elapsed >= interval)
        {
            // Resetting to 0 drops any overshoot: with interval 300, an elapsed of 300.4 restarts
            // at 0, not 0.4.
            elapsed = 0;

            //Loop and add consumable
            for (int i = 0; i < bs.currConsumables.Length; i++)
            {
                // The cap is checked before adding, so a slot at 9 of max 10 with amountToAdd 2
                // ends at 11.
                if (bs.currConsumables[i] < bs.consumeMax[i])
                {
                    bs.currConsumables[i] += amountToAdd;
                }
            }
        }

        //Save loaded value
        SaveProgress();
    }
}
