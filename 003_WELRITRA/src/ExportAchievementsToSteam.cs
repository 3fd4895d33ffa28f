/*
 * Builds a name line and a description line for achievement types 0–99 and copies them to the
 * system clipboard for Steam. Start waits for localization so the texts resolve, and the inspector
 * button runs it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class ExportAchievementsToSteam : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {

		yield return LocalizationSettings.InitializationOperation;

		CopyStrings();
		
	}

	[NaughtyAttributes.Button]
	void CopyStrings() {

		string str = "";
		int index = 0;
		for ( int i = 0 ; i < 100 ; ++i ) {

			Achievement achievement = new Achievement( (AchievementType)i );

			// Thirty-two ids per row: index 36 gives row 2, col 4, and the skip below makes the
			// next entry col 8.
			int row = ( index / 32 )+1;
			int col = index-(( row-1 )*32);

			str += string.Format( "\t\t\"NEW_ACHIEVEMENT_{0}_{1}_NAME\"\t\"{2}\"\n", row, col, achievement.name );
			str += string.Format( "\t\t\"NEW_ACHIEVEMENT_{0}_{1}_DESC\"\t\"{2}\"\n", row, col, achievement.description );

			// Skip achievements
			if (row == 2 && col == 4) {
				index += 4;
			} else if ( row == 3 && col == 0 ) {
				index += 3;
			} else if ( row == 2 && col == 30 ) {
				index += 2;
			} else {
				++index;
			}

		}

		GUIUtility.systemCopyBuffer = str;

	}
}
