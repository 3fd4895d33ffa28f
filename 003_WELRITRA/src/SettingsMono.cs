/*
 * Holds a Settings instance on a component, and Unity serializes its public fields along with the
 * component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using TMPro;
using UnityEngine.UI;
using Unity.Jobs;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.Localization.Settings;

public class SettingsMono : MonoBehaviour
{
    public Settings settings;
}
