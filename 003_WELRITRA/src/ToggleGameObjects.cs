/*
 * Flips the active state of each listed object whenever the optional Button is clicked or the
 * optional Toggle changes value.
 */
using UnityEngine;
using UnityEngine.UI;


public class ToggleGameObjects : MonoBehaviour
{
    [Header("Optional to assign")]
    public Button button;
    public Toggle toggle;
    public GameObject[] objsToToggle;

    private void Reset()
    {
        button = GetComponent<Button>();
        toggle = GetComponent<Toggle>();
    }

    void Awake()
    {
        if (button != null)
        {
            button.onClick.AddListener(toggleActiveState);

        }

        if (toggle != null)
        {
            toggle.onValueChanged.AddListener(toggleActiveState);

        }
    }

    public void toggleActiveState()
    {
        // Each object flips on its own, so a list with mixed states stays mixed.
        foreach(var o in objsToToggle)
            o.SetActive(!o.activeSelf);
    }

    /// <summary>
    /// The toggle value is unused, as in the parameterless overload.
    /// </summary>
    public void toggleActiveState(bool isOn)
    {
        foreach (var o in objsToToggle)
            o.SetActive(!o.activeSelf);
    }
}
