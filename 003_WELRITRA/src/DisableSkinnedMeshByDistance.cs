/*
 * Hides skinned meshes while the main camera is more than 20 units away, checking every half
 * second instead of every frame. With high-quality graphics, it turns all renderers on and
 * disables itself so that Update stops running. The settings panel's quality event runs that
 * choice again.
 */
using UnityEngine;

public class DisableSkinnedMeshByDistance : MonoBehaviour
{
    [SerializeField]
    private SkinnedMeshRenderer[] renderers;
    private Transform cam;
    private float disableDistance = 20f;
    private float checkInterval = 0.5f;
    private float nextCheckTime;
    private float disableDistanceSqr;

    private void Reset()
    {
        renderers = GetComponentsInChildren<SkinnedMeshRenderer>(true);
    }

    private void Start()
    {
        cam = Camera.main.transform;
        // Squared once so that Update can compare sqrMagnitude without a square root; 20 gives
        // 400.
        disableDistanceSqr = disableDistance * disableDistance;
        CanvasGlobal.instance.settingsPanel.onQualityChanged += OnQualityChanged;
        OnQualityChanged();
    }

    private void OnDestroy()
    {
        // Unsubscribes so the settings panel does not call back into a destroyed component.
        CanvasGlobal.instance.settingsPanel.onQualityChanged -= OnQualityChanged;
    }

    private void OnQualityChanged()
    {
        if (SaveLoad.settings.HighQualityGraphics)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i] != null) renderers[i].enabled = true;
            }
            this.enabled = false;
        }
        else
        {
            this.enabled = true;
        }
    }

    private void Update()
    {
        if (Time.time < nextCheckTime) return;
        nextCheckTime = Time.time + checkInterval;

        bool shouldEnable = (cam.position - transform.position).sqrMagnitude <= disableDistanceSqr;

        for (int i = 0; i < renderers.Length; i++)
        {
            // Writes only when the state changes, and skips destroyed entries.
            if (renderers[i] != null && renderers[i].enabled != shouldEnable)
            {
                renderers[i].enabled = shouldEnable;
            }
        }
    }
}
