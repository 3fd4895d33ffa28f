/*
 * Base for settings controls: a setting type plus empty virtual hooks.
 */
using UnityEngine;

public class Setting : MonoBehaviour
{
    public SettingType settingType;

    public virtual void Initialize() { }

    public virtual void UpdateSetting() { }

    public virtual void UpdateUI() { }

    public virtual void ResetToDefault() { }
    
}
