/*
 * Keeps the live enemy and bullet lists and the battle kill counts, reached through the static
 * instance set in Awake.
 */
using Ebac.Core.Singleton;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TDEnemyManager : MonoBehaviour
{
    public static TDEnemyManager instance;
    public List<TDEnemy> enemies = new List<TDEnemy>();
    public List<TDBullet> bullets = new List<TDBullet>();
    public int enemiesKilled = 0;
    public int totalEnemies = 0;
    public bool isInBattle;

    private void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        while (true)
        {
            // Every 2 seconds, bullets beyond x -50 or 50 are pooled and removed; walking backward
            // keeps RemoveAt from skipping entries.
            for (int i = bullets.Count - 1; i >= 0; i--)
            {
                if (bullets[i].transform.position.x < -50 || bullets[i].transform.position.x > 50)
                {
                    ObjectPool.instance.PoolObject(bullets[i].gameObject);
                    bullets.RemoveAt(i);
                }
            }

            yield return new WaitForSeconds(2);
        }
    }

    public void JustKilledEnemy()
    {
        enemiesKilled += 1;

        // With enemiesPerUpgrade 5 the panel opens at 5, 10 and 15 kills; the value must be
        // nonzero for the modulo.
        if (enemiesKilled % TDUpgradeManager.instance.enemiesPerUpgrade == 0)
        {
            TDUpgradeManager.instance.OpenPanel();
        }
    }

    public void DestroyAllEnemies()
    {
        // Index 0 is pooled and removed until the list is empty.
        while (enemies.Count > 0)
        {
            ObjectPool.instance.PoolObject(enemies[0].gameObject);
            enemies.RemoveAt(0);
        }
    }
}
