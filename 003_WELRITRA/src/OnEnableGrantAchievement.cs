/*
 * At Start, grants Home in the end scene or UnlockHiddenPower in the finish scene, and nothing
 * elsewhere.
 */
using UnityEngine;

public class OnEnableGrantAchievement : MonoBehaviour {

	// Use this for initialization
	void Start () {

		if ( Scenes.isEndScene ) {

			AchievementManager.instance.GainAchievement( AchievementType.Home );

		} else if ( Scenes.isFinishScene ) {

			AchievementManager.instance.GainAchievement( AchievementType.UnlockHiddenPower );

		}

	}

}
