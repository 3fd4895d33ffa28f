/*
 * Marks a spot a character can occupy. It shows objsToActivate while occupied and remembers who is
 * standing there.
 */
using NaughtyAttributes;
using UnityEngine;
using static UnityEngine.EventSystems.EventTrigger;

public class StandHere : MonoBehaviour
{
    public bool isOccupied;
    public GameObject[] objsToActivate;
    [Header("ReadOnly")]
    public int index;
    public Character character;

    void Awake()
    {
        index = Toolbox.getIndex(name);
        // Applies the inspector's occupied flag to the linked objects at load.
        Occupy(isOccupied);
    }

    public void Occupy(bool _isOccupied, Character character = null)
    {
        isOccupied = _isOccupied;
        this.character = character;
        foreach (GameObject obj in objsToActivate)
        {
            obj.SetActive(isOccupied);
        }
    }
}
