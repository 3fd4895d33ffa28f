/*
 * A lighter sky controller that keeps its own day clock instead of reading the sun, and passes the
 * resulting hour to each active pad. The sky-and-clouds setting only switches the camera cloud
 * effect on and off.
 */
using UnityEngine;
using Mewlist.MassiveClouds;
using NaughtyAttributes;

public class AtmosControllerBoathouse : MonoBehaviour
{
    public AtmosPad[] atmosPads;
    float timeOfDay;

    MassiveCloudsCameraEffect atmosCamEffect;
    
    [Range(1f, 600f)]
    public float durationPerDay = 600f;

    void Reset()
    {
        // The editor's Reset fills the array from child objects, including inactive ones.
        atmosPads = GetComponentsInChildren<AtmosPad>(true);
    }

    void Start()
    {
        atmosCamEffect = Camera.main.GetComponent<MassiveCloudsCameraEffect>();
        CanvasGlobal.instance.settingsPanel.skyAndCloudsToggle.onValueChanged.AddListener(SetAtmosBasedOnQuality);

        SetAtmosBasedOnQuality(SaveLoad.settings.SkyAndClouds);
    }

    void Update()
    {
        // This grows without bound, and the modulo below wraps it. With 600 seconds per day, after
        // 300 seconds it is 0.5 and the hour is about 20.0.
        timeOfDay += Time.deltaTime / durationPerDay;
        foreach (AtmosPad atmosPad in atmosPads)
        {
            if (atmosPad.gameObject.activeSelf)
                atmosPad.SetHour((timeOfDay + 0.3333f) % 1f * 24);
        }
    }

    void SetAtmosBasedOnQuality(bool isHighQuality)
    {
        atmosCamEffect.enabled = isHighQuality;
    }

    void OnDestroy()
    {
        CanvasGlobal.instance.settingsPanel.skyAndCloudsToggle.onValueChanged.RemoveListener(SetAtmosBasedOnQuality);
    }
}
