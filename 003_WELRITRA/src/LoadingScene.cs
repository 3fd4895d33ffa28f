/*
 * Drives a loading screen: it picks a random background, starts an asynchronous load of
 * sceneToLoad, and copies that load's progress into the slider and the percentage text every
 * frame. With isDebug set, no scene is loaded, and Update shows the progress value edited by hand
 * instead.
 */
using System.Collections;
using DevLocker.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
	public Image background;

	public Sprite[] randomBgSprites;

	public TextMeshProUGUI progressText;

	public TextMeshProUGUI tipText;

	public Slider loadingBar;

	[Tooltip("Disables loading to game scene and allows you to edit the 'progress' variable' to test the loading animation. Rmb to disable when publishing!")]
	public bool isDebug;

	[Tooltip("With isDebug set to true, you can modify this variable to view the coffee loading animation")]
	[Range(0f, 1f)]
	public float progress;

	private float time;

	public bool autoLoadAt100Percent = true;

	public SceneReference sceneToLoad;

	private void newTip()
	{
	}

	private IEnumerator Start()
	{
		// An empty sprite list leaves the background as it was set in the scene.
		if (randomBgSprites.Length != 0)
		{
			background.sprite = randomBgSprites[Random.Range(0, randomBgSprites.Length)];
		}
		newTip();
		if (!isDebug)
		{
			AsyncOperation async = SceneManager.LoadSceneAsync(sceneToLoad.SceneName);
			// With autoLoadAt100Percent false, Unity holds the load at 0.9 progress and isDone
			// stays false, so the loop waits; the flag is read again each frame so turning it on
			// later lets the scene activate.
			async.allowSceneActivation = autoLoadAt100Percent;
			time = 0f;
			while (!async.isDone)
			{
				async.allowSceneActivation = autoLoadAt100Percent;
				time += Time.deltaTime;
				if (time >= 4f)
				{
					time = 0f;
				}
				loadingBar.value = (progress = async.progress);
				if (progressText != null)
				{
					// A progress of 0.456 is shown as "46%".
					progressText.text = (progress * 100f).ToString("N0") + "%";
				}
				yield return 0;
			}
			yield return async;
		}
	}

	private void Update()
	{
		if (isDebug)
		{
			loadingBar.value = progress;
			if (progressText != null)
			{
				progressText.text = (progress * 100f).ToString("N0") + "%";
			}
			time += Time.deltaTime;
		}
	}
}
