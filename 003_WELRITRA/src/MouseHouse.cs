/*
 * Exposes bs.characters under a shorter name. Start is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class MouseHouse : MonoBehaviour
{
	public BuildingScript bs;
    List<Character> characters => bs.characters;

	void Start()
    {
        
    }
}
