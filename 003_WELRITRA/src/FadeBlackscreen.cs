/*
 * Drives a full-screen image's alpha. FadeToBlack raises the alpha to 1 over the given duration,
 * invokes onFadeToBlack, and then lowers it back to 0, after which the component disables itself
 * and hides the image. FadeOutFromBlack starts directly at the lowering half. LoadSceneAsync saves
 * the game, starts loading the scene with activation held, and lets the scene activate once the
 * screen is fully black.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fades the screen to black, then fades back out of it.
/// </summary>
public class FadeBlackscreen : Singleton<FadeBlackscreen> {
	public Image image;

	private float fadeInDuration = 1f;
	private float fadeOutDuration = 1f;
	private AsyncOperation async;
	private bool isFadingIn;
	private bool isFadingOut;

	public delegate void OnFadeToBlack();
	public OnFadeToBlack onFadeToBlack;

	private void Start() {
		// Stays disabled until a fade enables it, so Update does no work in between.
		this.enabled = false;
	}

	public void LoadSceneAsync(string sceneToLoad) {
		SaveAndGoToEnding.instance.SaveGameAndLoadScene(sceneToLoad);
		async = SceneManager.LoadSceneAsync(sceneToLoad);
		async.allowSceneActivation = false;
		FadeToBlack(1f);
		// This must be added after FadeToBlack, because FadeToBlack clears onFadeToBlack.
		onFadeToBlack += () => { async.allowSceneActivation = true; };
	}

	private void Update() {
		if (isFadingIn) {
			// Alpha rises by deltaTime divided by the duration each frame. With a 2 second
			// duration at 60 fps that is about 0.0083 per frame, so it reaches 1 after about 120
			// frames.
			image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a + (Time.deltaTime / fadeInDuration));
			if (image.color.a >= 1) {
				isFadingIn = false;
				isFadingOut = true;
				if (onFadeToBlack != null) {
					onFadeToBlack.Invoke();
				}
			}
		}
		if (isFadingOut) {
			image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a - (Time.deltaTime / fadeOutDuration));
			if (image.color.a <= 0) {
				image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
				isFadingOut = false;
				this.enabled = false;
				image.gameObject.SetActive(false);
			}
		}
	}

	public void FadeToBlack(float duration = 1f) {
		fadeInDuration = fadeOutDuration = duration;
		onFadeToBlack = null;
		this.enabled = true;
		isFadingIn = true;
		isFadingOut = false;
		image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
		image.gameObject.SetActive(true);
	}

	public void FadeOutFromBlack(float duration = 1f) {
		FadeToBlack(duration);
		// Flip fading in and out.
		isFadingIn = false;
		isFadingOut = true;
		image.color = new Color(image.color.r, image.color.g, image.color.b, 1);
	}

	[Button]
	public void LoadCaveSceneAsync() {
		LoadSceneAsync("CaveScene");
	}

	[Button]
	public void LoadGameSceneAsync() {
		LoadSceneAsync("GameScene");
	}
}
