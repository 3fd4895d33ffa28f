using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adjusts CanvasScaler.MatchWidthOrHeight to the screen's aspect ratio: screens narrower
/// than 16:9 match width, all others match height.
/// If the value is 0, width is matched. If the value is 1 height is matched.
/// </summary>
public class FitCanvasToMatchAspectRatio : MonoBehaviour {	
	public CanvasScaler canvasScaler;
	private int lastScreenWidth;
	private int lastScreenHeight;
	private void Reset() {
		this.canvasScaler = GetComponent<CanvasScaler>();
	}

	private void Update() {
		// Recomputes only when the pixel size changes, not every frame.
		if (lastScreenWidth != Screen.width || lastScreenHeight != Screen.height) {
			lastScreenWidth = Screen.width;
			lastScreenHeight = Screen.height;
			OnScreenSizeChanged();
		}
	}

	/// <summary>
	/// Checks if aspect ratio is narrower than 16:9. If it is, match width, otherwise match height.
	/// </summary>
	private void OnScreenSizeChanged() {
		// 16/9f is about 1.778. A 4:3 screen (1.333) matches width, and 21:9 matches height.
		if (Camera.main.aspect < 16 / 9f) {
			canvasScaler.matchWidthOrHeight = 0;
		} else {
			canvasScaler.matchWidthOrHeight = 1;
		}
	}
}
