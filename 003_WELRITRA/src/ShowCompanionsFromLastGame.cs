/*
 * Shows only the companion children whose type appears in the latest save. Start hides every
 * companion, then turns on each one that matches any saved entry. With no save file, the scene's
 * default visibility stays.
 */
using UnityEngine;

public class ShowCompanionsFromLastGame : MonoBehaviour {

	public Companion[] companions;

	void Reset() {

		companions = GetComponentsInChildren<Companion>( true );

	}

	// Use this for initialization
	void Start () {

		Game game = SavefileManager.GetLatestSavefile();

		if ( game != null ) {

			UpdateVisibleCompanions( game );

		}
		
	}

	void UpdateVisibleCompanions( Game game ) {

		foreach ( Companion companion in companions ) {

			companion.gameObject.SetActive( false );

		}

		for ( int i = 0 ; i < game.companionSaveDatas.Count ; ++i ) {

			CompanionSaveData saveData = game.companionSaveDatas[i];

			foreach ( Companion companion in companions ) {

				if ( companion.type == saveData.type ) {

					companion.gameObject.SetActive( true );

				}

			}

		}

	}




}
