/*
 * Shows entity health as screen-space bars. ShowHPBar reuses the bar already bound to an entity's
 * GameObject, or takes a new ally or enemy bar from the object pool, and resets its timer to
 * hpBarDuration. Update counts each timer down and keeps live bars projected just above their
 * entity. Bars that expire, or whose entity was destroyed, go back to the pool.
 */
using Photon.Pun;
using System.Collections.Generic;
using UnityEngine;
using WELRITRA;

public class HPBarManager : MonoBehaviour
{
    public static HPBarManager instance;

    public GameObject hpBarPrefabAlly;
    public GameObject hpBarPrefabEnemy;

    [Tooltip("Show the HP bar for x secs after a block has been damaged")]
    public float hpBarDuration = 5f;

    List<BarScript> hpBars = new List<BarScript>();

    void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < hpBars.Count; i++)
        {
            BarScript hpb = hpBars[i];

            hpb.durationAlive -= Time.deltaTime;
            // entity holds a GameObject, so an entity destroyed in Unity compares equal to null
            // here.
            if (hpb.durationAlive <= 0 || hpb.entity == null) // Hide HP bars
            {
                HideHPBar(hpb);
            }
            else
            {
                //Convert world to UI Space cuz cinemachine
                hpb.transform.position = Camera.main.WorldToScreenPoint(hpb.entity.transform.position + new Vector3(0,0.5f,0));
            }
        }
    }

    public void ShowHPBar(AirEntity entity, float currHP, float maxHP)
    {
        bool alreadySeen = false;
        int i = 0;
        foreach (BarScript bs in hpBars)
        {
            // Bars are matched by GameObject, so repeated calls for one entity refresh its
            // existing bar's timer and values rather than adding another.
            if (bs.entity == entity.gameObject)
            {
                alreadySeen = true;
                bs.durationAlive = hpBarDuration; // Update its timer
                bs.setValues(currHP, maxHP);
            }
            i++;
        }

        if (!alreadySeen)
        {
            // Category 0 selects the ally prefab and any other value the enemy prefab; the pool
            // creates bars by prefab name.
            BarScript newBar = ObjectPool.createObject((int)entity.data.category == 0 ? hpBarPrefabAlly.name : hpBarPrefabEnemy.name, transform, Vector3.zero).GetComponent<BarScript>();
            newBar.durationAlive = hpBarDuration;
            newBar.entity = entity.gameObject;
            newBar.setValues(currHP, maxHP);
            hpBars.Add(newBar);
        }
    }

    void HideHPBar(BarScript hpBar)
    {
        hpBars.Remove(hpBar);
        ObjectPool.instance.PoolObject(hpBar.gameObject);
    }
}
