/*
 * Shows the scientist object at start when the save records the rescue. Other code can also call
 * ShowScientistBody to show it directly.
 */
using UnityEngine;

public class LifeSupportMachine : MonoBehaviour
{
    public GameObject scientist;

    void Start()
    {
        if (Game.current.hasRescuedInjuredScientistAndObtainedMap)
        {
            ShowScientistBody();
        }
    }

    public void ShowScientistBody()
    {
        scientist.SetActive(true);
    }
}
