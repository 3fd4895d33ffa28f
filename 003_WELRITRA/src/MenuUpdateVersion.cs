/*
 * On start, shows a popup when settings record an earlier, non-negative version, the running build
 * is exactly latestVersion and the saved major version is at least the running one. It then writes
 * the running version numbers back into settings and saves.
 */
using UnityEngine;

public class MenuUpdateVersion : MonoBehaviour
{
	public int latestVersion = 68;

	public int latestMajorVersion;

	public GameObject popup;

	private void Start()
	{
		int majorVersion = Main.instance.majorVersion;
		int version = Main.instance.version;
		int minorVersion = Main.instance.minorVersion;
		// Example: saved 67, running 68, latest 68 shows the popup; a saved -1 never does.
		if (SaveLoad.settings.gameVersion >= 0 && SaveLoad.settings.gameVersion < latestVersion && version == latestVersion && SaveLoad.settings.gameMajorVersion >= majorVersion)
		{
			popup.SetActive(value: true);
		}
		SaveLoad.settings.gameMajorVersion = majorVersion;
		SaveLoad.settings.gameVersion = version;
		SaveLoad.settings.gameMinorVersion = minorVersion;
		SaveLoad.saveSettings();
	}
}
