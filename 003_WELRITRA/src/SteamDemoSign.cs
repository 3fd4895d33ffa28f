using UnityEngine;

/// <summary>
/// The demo's end sign: the canvas that says the demo is over. Only the demo build reaches it.
/// </summary>
public class SteamDemoSign : MonoBehaviour
{
	public static SteamDemoSign instance;
	public GameObject steamGameDemoEndCanvas;

	void Awake()
	{
		instance = this;
	}

	public void ShowSteamGameDemoEndCanvas()
	{
		steamGameDemoEndCanvas.SetActive(true);
	}
}
