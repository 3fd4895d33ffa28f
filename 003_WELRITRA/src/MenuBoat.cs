using System;
using UnityEngine;

/// <summary>
/// Menu-screen boat; reaching the pier spawns settlers and hides the matching passengers on board.
/// </summary>
public class MenuBoat : MonoBehaviour {

	PersonSpawner personSpawner;
	public Animator animator;

	void Start () {
		personSpawner = MainMenu.instance.personSpawner;
	}
	
	void boatSpawn() {
		foreach (Transform child in transform) {
			child.gameObject.SetActive(true);
		}
	}

	public int maxPeopleGain = 4;

	private int maxPeopleInMenu = 25;
	
	public void reachedPier() {
		// The PAX build stops at 50 people; every build stops at maxPeopleInMenu, 25.
		if (Main.instance.gameData.isPaxBuild && personSpawner.peopleCount >= 50)
		{
			// 5/12/24 - don't spawn any more people in the main menu animation if there are already 50 people in the main menu (bonus berries can add a lot of people in pax version)
			return;
		}
		if (personSpawner.peopleCount >= maxPeopleInMenu)
		{
			return;
		}
		
		// Random.Range with ints excludes the upper bound, so with maxPeopleGain 4 this gives 1 to
		// 3.
		var spawnPerson = UnityEngine.Random.Range(1, maxPeopleGain);
		if (spawnPerson > 0)
		{
			for (var i = 0; i < spawnPerson; i++)
			{
                // Each spawned person has an even chance of being a rabbit.
                bool isRabbit = UnityEngine.Random.Range(0, 2) == 0;
                personSpawner.spawnPerson(isRabbit);
                if (isRabbit)
                {
                    // Children 0 to 2 are taken as rabbit passengers and 3 to 5 as the others, so
                    // the boat needs at least six children.
                    transform.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    transform.GetChild(i + 3).gameObject.SetActive(false);
                }
			}
		}
	}
}
