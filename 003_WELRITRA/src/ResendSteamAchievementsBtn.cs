/*
 * Shows this button only in Steam builds and wires it to send unlocked achievements to Steam
 * again. ResubmitAchievements sets ACH_0 to ACH_73 for each true save flag, then stores the stats
 * once. An exception is logged and, in English, shown in a popup.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class ResendSteamAchievementsBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {

		gameObject.SetActive( Main.instance.gameData.isSteam );

		GetComponent<Button>().onClick.AddListener( ResubmitAchievements );
		
	}

	public static void ResubmitAchievements() {

		if ( !Main.HAS_STEAM_ACHIEVEMENTS ) {

			return;

		}

		try {

			for ( int i = 0 ; i < 74 ; ++i ) {

				if ( Game.current.achievements[i] ) {

					SteamUserStats.SetAchievement( "ACH_" + i );

				}

			}

			SteamUserStats.StoreStats();

		} catch ( System.Exception e ) {

			Debug.LogError( "ERROR:EXCEPTION:AchievementManager.cs: Failed to grant Steam achievement.\n" + e.Message + "\n" + e.StackTrace );

			if ( Game.IsEnglish ) {

				System.Action callback = null;
				PopupBox.instance.OpenPopup( e.Message + "\n" + e.StackTrace, "Error: Faield to grant Steam achievement", "Okay", "", "", 1, callback, callback );

			}

		}

	}

}
