/*
 * Shows one hay model per stored unit and grows a pivot while production runs. Only non-ghosts
 * update. Below max storage, the pivot scales in x and y by elapsed over duration, so half done
 * gives 0.5. At max storage the pivot is hidden.
 */
using UnityEngine;

public class Haymaker : MonoBehaviour {
	public BuildingScript bs;
	public Transform hayGroup;
	public GameObject[] hays;
	public Transform hayPivot;

	void Start () {
		enabled = !bs.isGhost;
	}

	void Update () {
		for (int i = 0; i < hays.Length; i++) {
			hays [i].SetActive (bs.currResource > i);
		}

		if (bs.currResource < bs.resourceMax) {
			float scale = bs.elapsed / bs.duration;
			hayPivot.localScale = new Vector3 (scale, scale, 1);
			if (!hayPivot.gameObject.activeSelf) {
				hayPivot.gameObject.SetActive (true);
			}
		} else {
			if (hayPivot.gameObject.activeSelf) {
				hayPivot.gameObject.SetActive (false);
			}
		}
	}
}
