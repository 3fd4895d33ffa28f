/*
 * Every frame, scales each mana object's height by the ratio of the current mana to
 * WizardManager.instance.maxMana, leaving the X and Z scales at 1.
 */
using UnityEngine;

public class ManaStorage : MonoBehaviour
{
    public BuildingScript bs;
    public Transform[] manaObjs;

    void Reset()
    {
        bs = GetComponent<BuildingScript>();
    }

    void Update()
    {
        foreach (Transform manaObj in manaObjs)
        {
            manaObj.localScale = new Vector3(1f, Game.current.mana / WizardManager.instance.maxMana, 1f);
        }
    }
}
