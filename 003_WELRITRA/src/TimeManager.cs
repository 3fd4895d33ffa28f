/*
 * Pausing saves each character's navigation destination, then deactivates all characters,
 * buildings and parrots. Unpausing reactivates them and sends each character back to its saved
 * destination, matched by position in the character list. The two methods share
 * characterDestinations, so UnpauseTime depends on a prior PauseTime with the same characters in
 * the same order.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//Manages the pausing and unpausing of the game. Assign to an invisible gameobject in the scene
public class TimeManager : MonoBehaviour
{
    public float timeScale = 1;
    private List<Vector3> characterDestinations = new List<Vector3>();

    void Start()
    {
    }

    [Button]
    public void PauseTime()
    {
        timeScale = 0;
        // A fresh list on each pause keeps indices aligned with the current character list rather
        // than an earlier pause.
        characterDestinations = new List<Vector3>();

        foreach (Character character in Toolbox.instance.characterManager.characters)
        {
            characterDestinations.Add(character.agent.destination);
            character.gameObject.SetActive(false);
        }

        foreach (BuildingScript building in BuildingManager.instance.buildings)
        {
            building.gameObject.SetActive(false);
        }

        foreach (ParrotManager parrotManager in Toolbox.instance.birdManager.parrotManagers)
        {
            foreach (var parrot in parrotManager.parrots)
            {
                parrot.gameObject.SetActive(false);
            }
        }
    }

    [Button]
    public void UnpauseTime()
    {
        timeScale = 1;
        // Index into characterDestinations; it assumes the character list has the same count and
        // order as when PauseTime ran, otherwise the lookup throws an out-of-range exception.
        int a = 0;

        foreach (Character character in Toolbox.instance.characterManager.characters)
        {
            // The object is reactivated first because a NavMeshAgent on an inactive object cannot
            // take a destination.
            character.gameObject.SetActive(true);
            character.agent.SetDestination(characterDestinations[a]);
            a++;
        }

        foreach (BuildingScript building in BuildingManager.instance.buildings)
        {
            building.gameObject.SetActive(true);
        }

        foreach (ParrotManager parrotManager in Toolbox.instance.birdManager.parrotManagers)
        {
            foreach (var parrot in parrotManager.parrots)
            {
                parrot.gameObject.SetActive(true);
            }
        }
    }
}
