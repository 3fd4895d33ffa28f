/*
 * Shows this blocker only when the game data has no achievements feature.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableBlockerIfNoAchievementFeature : MonoBehaviour {


	// Use this for initialization
	void Start () {

		gameObject.SetActive( !Main.instance.gameData.hasAchievements );
		
	}

}
