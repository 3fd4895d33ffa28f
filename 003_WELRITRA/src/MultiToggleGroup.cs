using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Group of toggles of which at most maxAllowed may be on at once. A toggle switched on past the
/// limit is switched back off.
/// </summary>
public class MultiToggleGroup : MonoBehaviour
{
    public int maxAllowed = 1;
    public Toggle[] toggles = new Toggle[0];
    public Action onAnyToggleChanged;

    private readonly Dictionary<Toggle, UnityAction<bool>> listeners = new Dictionary<Toggle, UnityAction<bool>>();

    /// <summary>
    /// Picks up the child toggles again; callers run it after changing the number of children.
    /// </summary>
    public void Awake()
    {
        foreach (var pair in listeners)
        {
            if (pair.Key != null) pair.Key.onValueChanged.RemoveListener(pair.Value);
        }
        listeners.Clear();

        toggles = GetComponentsInChildren<Toggle>(true);
        foreach (Toggle toggle in toggles)
        {
            Toggle changed = toggle;
            UnityAction<bool> listener = isOn => OnToggleChanged(changed, isOn);
            listeners[toggle] = listener;
            toggle.onValueChanged.AddListener(listener);
        }
    }

    public int GetOnCount()
    {
        int count = 0;
        foreach (Toggle toggle in toggles)
        {
            if (toggle.isOn) count++;
        }
        return count;
    }

    void OnToggleChanged(Toggle toggle, bool isOn)
    {
        if (isOn && GetOnCount() > maxAllowed)
        {
            toggle.SetIsOnWithoutNotify(false);
            return;
        }
        onAnyToggleChanged?.Invoke();
    }
}
