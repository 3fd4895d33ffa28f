using UnityEngine;
using UnityEngine.UI;

public class OpenSaveFolderButton : MonoBehaviour
{
	public Button openButton;

	void Start()
	{
		// Add listener to open folder on button click
		if (openButton != null)
		{
			openButton.onClick.AddListener(OpenSaveFolder);
		}
		// Hidden on WebGL, which has no local folder to open.
		if (Game.isWebGL())
		{
			gameObject.SetActive(false);
		}
	}

	void OpenSaveFolder()
	{
		// Get the persistent data path (PC-specific path where saves are stored)
		string folderPath = Application.persistentDataPath;
		// Convert Windows path format (replace '/' with '\')
		System.Diagnostics.Process.Start("explorer.exe", folderPath.Replace(@"/", @"\"));
		Debug.Log("Opened save folder: " + folderPath);
	}
}
