/*
 * Each frame, puts every plant at the working local position while the building is Working, and at
 * the original position otherwise.
 */
using UnityEngine;

public class FiltrationDevice : MonoBehaviour {
	public BuildingScript bs;
	public Transform[] plants;
	public Vector3 originalLocalPos;
	public Vector3 workingLocalPos;

	void Reset() {
		bs = GetComponent <BuildingScript>();
	}

	// Update is called once per frame
	void Update () {
		foreach (Transform plant in plants) {
			plant.localPosition = bs.state == BuildingScript.BuildingState.Working ? workingLocalPos : originalLocalPos;
		}
	}
}
