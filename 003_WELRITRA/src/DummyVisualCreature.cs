/*
 * Holds a real and a dummy Character; UpdateUI copies the creature type to the dummy.
 */
using UnityEngine;

public class DummyVisualCreature : MonoBehaviour
{
	public Character character;

	public Character dummyChar;

	private void Start()
	{
	}

	private void UpdateUI()
	{
		dummyChar.creature.SetCreatureType(character.creature.creatureType);
	}
}
