/*
 * While the spell manager reports hallucination, the meat mesh shows when the player's character
 * is hungry and the water bottle when thirsty; if both are true, only one of them shows. The check
 * runs every two seconds in a coroutine started from OnEnable, so it restarts each time the object
 * is enabled again. Outside hallucination, or with neither need, both meshes are hidden. Nothing
 * changes while Toolbox.instance is null.
 */
using System.Collections;
using UnityEngine;

public class ShowMeatAndBottleWhenHungryThirsty : MonoBehaviour
{
    public GameObject meat;
    public GameObject waterBottle;
    private int index;
    private bool showMeshesWhenLowHungerAndThirst;

    private void Start()
    {
        // The integer Random.Range excludes its maximum, so index is 0 or 1 and stays fixed for
        // this object's lifetime.
        index = Random.Range(0, 2);
    }

    private void OnEnable()
    {
        StartCoroutine(ManualUpdate());    
    }

    private IEnumerator ManualUpdate()
    {
        while (true)
        {
            // The wait comes first, so the meshes keep their current state for two seconds after
            // each enable.
            yield return new WaitForSeconds(2.0f);
            if (Toolbox.instance != null)
            {
                // Outside hallucination both meshes are hidden.
                if (WizardManager.instance.spellManager.isHallucinating)
                {
                    if (Toolbox.instance.player.character.isHungry && Toolbox.instance.player.character.isThirsty)
                    {
                        // For example, index 1 with both needs shows only the bottle, and it keeps
                        // doing so at every tick while both needs last.
                        meat.SetActive(index == 0);
                        waterBottle.SetActive(index == 1);
                    }
                    else if (Toolbox.instance.player.character.isHungry)
                    {
                        meat.SetActive(true);
                        waterBottle.SetActive(false);
                    }
                    else if (Toolbox.instance.player.character.isThirsty)
                    {
                        meat.SetActive(false);
                        waterBottle.SetActive(true);
                    }
                    else
                    {
                        meat.SetActive(false);
                        waterBottle.SetActive(false);
                    }
                }
                else
                {
                    meat.SetActive(false);
                    waterBottle.SetActive(false);
                }
            }
        }
    }
}
