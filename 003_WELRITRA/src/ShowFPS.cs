/*
 * Counts frames over windows of at least half a second of unscaled time and shows their average
 * rate. The object hides itself when the ShowFPS setting is off.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Frames-per-second counter, shown or hidden by the ShowFPS setting.
/// </summary>
public class ShowFPS : MonoBehaviour
{
    public TMP_Text text;
    float elapsed;
    int frames;

    void Start()
    {
        JustChangedShowFpsSetting();
    }

    public void JustChangedShowFpsSetting()
    {
        gameObject.SetActive(SaveLoad.settings.ShowFPS);
    }

    void Update()
    {
        frames++;
        elapsed += Time.unscaledDeltaTime;
        if (elapsed >= 0.5f)
        {
            // 40 frames in 0.52 s show 77 FPS; the counts then restart.
            if (text != null) text.text = Mathf.RoundToInt(frames / elapsed) + " FPS";
            frames = 0;
            elapsed = 0;
        }
    }
}
