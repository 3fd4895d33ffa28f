/*
 * Finds every Setting component under this object, including inactive ones, and initializes each
 * one. It also looks settings up by type and resets all of them to their defaults.
 */
using UnityEngine;
using Photon.Pun;

public class InitializeSettings : MonoBehaviour
{
    Setting[] settings;

    public void Initialize()
    {
        settings = GetComponentsInChildren<Setting>(true);

        foreach (Setting item in settings)
        {
            item.Initialize();
        }
    }

    public Setting GetSetting(SettingType settingType)
    {
        // Initialize must run first, because the array is null until it does. The first match is
        // returned, and null if no setting has that type.
        foreach (var item in settings)
        {
            if (item.settingType == settingType)
            {
                return item;
            }
        }
        return null;
    }

    public void ResetSettingsToDefault()
    {
        // Outside offline mode, this shows an error popup and leaves the settings unchanged.
        if (!PhotonNetwork.OfflineMode)
        {
            PopupBox.instance.OpenPopup("Error", "", "Okay");
            Debug.LogWarning("Warning! This will also reset player's character skin in Multiplayer to default. Not production ready to ship!");
            return;
        }

        // Replaces the whole settings object with defaults, then each control reloads its UI from
        // it.
        SaveLoad.settings = new Settings();
        foreach (var item in settings)
        {
            item.UpdateUI();
        }
    }
}
