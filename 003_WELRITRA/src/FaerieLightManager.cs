/*
 * Drives the fairy lights' shared material emission from a color index saved on Game.current. The
 * component is enabled only while the rainbow setting is on, so Update steps through indices 0 to
 * 6 every half second only in that mode. ToggleFairyLights flips the on flag and asks each deck's
 * and building's FaerieLight to refresh. OnDestroy sets the emission to black.
 */
using UnityEngine;

public class FaerieLightManager : Singleton<FaerieLightManager> {
	public Material mat;
	float elapsed = 0;
	int currColor = 0;

	void Start() {
		SetColor (Game.current.fairyLightColorIndex);
		this.enabled = Game.current.isRainbowFairyLights;
	}

	void Update() {
		elapsed += Time.deltaTime;
		if (elapsed >= 0.5f) {
			elapsed = 0;
			NextColor ();
		}
	}

	public void ToggleRainbow() {
		Game.current.isRainbowFairyLights = !Game.current.isRainbowFairyLights;
		this.enabled = Game.current.isRainbowFairyLights;
		if (!Game.current.isRainbowFairyLights) {
			SetColor (Game.current.fairyLightColorIndex);
		}
	}

	public void ToggleFairyLights() {
		Game.current.isFairyLightsOn = !Game.current.isFairyLightsOn;
		foreach (Deck deck in BuildingManager.instance.decks) {
			deck.GetComponent<FaerieLight> ().UpdateFaerieLightVisibility ();
		}
		foreach (BuildingScript buildingScript in BuildingManager.instance.buildings) {
			buildingScript.GetComponent<FaerieLight> ().UpdateFaerieLightVisibility ();
		}
	}

	/// <summary>
	/// NextColor passes false so that rainbow cycling leaves the saved preference unchanged. Any
	/// index outside 0 to 6 falls back to white.
	/// </summary>
	public void SetColor(int fairyLightColorIndex, bool saveAsPlayerPreferredColor = true) {
		if (saveAsPlayerPreferredColor) {
			Game.current.fairyLightColorIndex = fairyLightColorIndex;
		}
		
		currColor = fairyLightColorIndex;

		Color col = Color.white;
		switch (currColor) {
		case 0:
			col = Color.yellow;
			break;
		case 1:
			col = Color.red;
			break;
		case 2:
			col = Color.green;
			break;
		case 3:
			col = Color.blue * 1.5f;
			break;
		case 4:
			col = Color.magenta;
			break;
		case 5:
			col = Color.white * 0.7f;
			break;
		case 6:
			col = Color.cyan;
			break;
		}
		// The day check runs only when a color is set. Outside the wallpaper scene in daytime the
		// lights go dark, and otherwise the color is doubled, so index 3 gives blue times 3.
		if (!Scenes.isWallpaperScene && Sun.instance.isDay) {
			mat.SetColor ("_EmissionColor", Color.black);
		} else {
			mat.SetColor ("_EmissionColor", col * 2.0f);
		}
		mat.EnableKeyword ("_EMISSION");
	}

	void NextColor() {
		currColor ++;
		if (currColor > 6) {
			currColor = 0;
		}
		SetColor (currColor, false);
	}

	void OnDestroy() {
		mat.SetColor ("_EmissionColor", Color.black);
		mat.EnableKeyword ("_EMISSION");
	}
}
