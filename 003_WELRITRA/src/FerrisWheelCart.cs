/*
 * Sets the cart's world rotation to the wheel's rotation every frame.
 */
using UnityEngine;

public class FerrisWheelCart : MonoBehaviour {
	public Transform ferrisWheel;

	void Start () {
	}

	void Update () {
		transform.rotation = ferrisWheel.rotation;
	}
}
