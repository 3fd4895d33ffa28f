using UnityEngine;

/// <summary>
/// used for prefab buildings with nested decks...so their fences are correct
/// </summary>
public class RecalculateFenceOnStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Passes true to recalculate fences of nested decks once the prefab starts.
        GetComponent<Deck>().recalculateFences(true);
	}
}
