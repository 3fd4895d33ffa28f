/*
 * Keeps a list of the screen-space overlay canvases in the loaded scenes. The list is rebuilt
 * whenever the active scene changes, and then the UI scale slider's setting is applied again so
 * that canvases from the new scene get the current scale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CanvasManager : MonoBehaviour
{
    public Canvas[] canvases;

    public void Initialize()
    {
        List<Canvas> canvases = new List<Canvas>(FindObjectsOfType<Canvas>());

        // Walks backwards so that RemoveAt does not shift entries that have not been checked yet.
        for (int i = canvases.Count - 1; i >= 0; i--)
        {
            if (canvases[i].renderMode != RenderMode.ScreenSpaceOverlay)
            {
                canvases.RemoveAt(i);
            }
        }

        // The local list hides the field, so "this." is what stores the result on the component.
        this.canvases = canvases.ToArray();
    }

    void OnSceneChanged(Scene current, Scene next)
    {
        Initialize();

        // this is necessary to ensure that the UI scale applies to all canvases in the new scene
        CanvasGlobal.instance.settingsPanel.uiScaleSlider.GetComponent<SettingSlider>().UpdateSetting();
    }

    void Start()
    {
        SceneManager.activeSceneChanged += OnSceneChanged;
    }

    private void OnDestroy()
    {
        SceneManager.activeSceneChanged -= OnSceneChanged;
    }
}
