/*
 * Tracks beds for a dwelling. Capacity is the building's power, so vacancies is power minus
 * assigned characters and goes negative if too many are assigned. On start and after each upgrade,
 * level plus one spots are enabled, so level 1 gives two, and house capacity is recalculated.
 */
using System.Collections.Generic;
using UnityEngine;

public class Homestead : MonoBehaviour {
	public StandHere[] standHere;
	public BuildingScript bs;
	public List<Character> assignedCharacters = new List<Character>();

	public int vacancies {
		get {
			return bs.power - assignedCharacters.Count;
		}
	}

	void Reset() {
		standHere = GetComponentsInChildren<StandHere> (true);
		bs = GetComponent<BuildingScript> ();
	}

	void Start() {
		bs.onUpgraded += UpdateAvailableSleepSpotsAndIncreaseMaxHousing;
		UpdateAvailableSleepSpotsAndIncreaseMaxHousing ();
	}

	void UpdateAvailableSleepSpotsAndIncreaseMaxHousing() {
		for (int i = 0; i < standHere.Length; i ++) {
			standHere[i].gameObject.SetActive(i < bs.level + 1);
			// Above level 2 the spots stay active but shrink to zero scale.
			standHere [i].transform.localScale = bs.level <= 2 ? Vector3.one : Vector3.zero;
		}
		Toolbox.instance.houseManager.RecalculateMaxHousing ();
	}
}
