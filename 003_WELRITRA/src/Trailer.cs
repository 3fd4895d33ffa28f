/*
 * Adds a get-or-add component helper and a Trailer settings object whose flags switch gameplay
 * behaviour; Initialize publishes it through the static instance.
 */
using UnityEngine;

public static class ComponentExtensions
{
    public static T AddOrGetComponent<T>(this GameObject gameObject) where T : Component
    {
        T comp = gameObject.GetComponent<T>();
        // Casting to Object uses Unity's overloaded equality, so a destroyed component also counts
        // as null.
        if ((Object)comp == null)
        {
            comp = gameObject.AddComponent<T>();
        }

        return comp;
    }

    public static T AddOrGetComponent<T>(this Transform transform) where T : Component
    {
        return transform.gameObject.AddOrGetComponent<T>();
    }
}

public class Trailer : MonoBehaviour
{
    public static Trailer instance;

    public bool alwaysFlying = false;

    [Range(1, 21)]
    public int moveSpeedMultiplier = 1;

    public bool warp;
    public bool periodicallyUpgradeEquipRarities;
    public bool playerCannotDie;
    public bool enemyCannotDie;
    public bool noRespawnCooldown;
    public bool infiniteRegenAndDamage;
    public bool hideObjectivesAndTutorial;
    public bool canHireDuplicateCompanions;

    private float elapsed;

    public void Initialize()
    {
        instance = this;

        // Outside the editor the two no-death flags are always cleared.
        if (!Application.isEditor)
        {
            playerCannotDie = enemyCannotDie = false;
        }
    }
}
