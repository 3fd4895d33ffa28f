/*
 * Loads one configured scene, either from Start after a positive delay or when LoadSceneNow is
 * called. Once a load has started, isLoadingScene makes any later call do nothing.
 */
using System.Collections;
using DevLocker.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
	public bool isLoadingScene { get; private set; }

	public float delay = -1f;

	public SceneReference scene;

	private IEnumerator Start()
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
			LoadSceneNow();
		}
	}

	public void LoadSceneNow()
	{
		StopAllCoroutines();
		if (!isLoadingScene)
		{
			SceneManager.LoadScene(scene.SceneName);
			isLoadingScene = true;
		}
	}
}
