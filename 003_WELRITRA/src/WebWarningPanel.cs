/*
 * Hides the desktop download panel on every platform except WebGL. hasSeenWarningThisGame is a
 * static flag that is cleared at subsystem registration, so it starts false in each play session
 * even when domain reload is skipped.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WebWarningPanel : MonoBehaviour
{
	public GameObject webWarningPanelItch;

	public GameObject downloadDesktopPanel;

	public TextMeshProUGUI webWarningText;

	public GameObject yesButton;

	public Toggle dontShowAgainToggle;

	public static bool hasSeenWarningThisGame;

	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
	private static void ResetStaticVariables()
	{
		hasSeenWarningThisGame = false;
	}

	private void Start()
	{
		if (!Game.isWebGL())
		{
			downloadDesktopPanel.SetActive(value: false);
		}
	}
}
