/*
 * Flips one object's active state from a Button click, a Toggle change, or a right click. Only one
 * of these paths is wired, chosen by rightClickOnly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ToggleGameObject : MonoBehaviour, IPointerClickHandler
{
    [Header("Optional to assign")]
    public Button button;
    public Toggle toggle;
    public GameObject objToToggle;

    [Header("Extra Options")]
    public bool rightClickOnly;


    private void Reset()
    {
        button = GetComponent<Button>();
        toggle = GetComponent<Toggle>();
    }

    void Awake()
    {
        // With rightClickOnly set, the listeners are never added, so only OnPointerClick toggles.
        if (!rightClickOnly)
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
    }

    public void toggleActiveState()
    {
        objToToggle.SetActive(!objToToggle.activeSelf);
    }

    /// <summary>
    /// isOn is ignored: the object flips on every value change, so it can drift out of sync with
    /// the toggle.
    /// </summary>
    public void toggleActiveState(bool isOn)
    {
        objToToggle.SetActive(!objToToggle.activeSelf);
    }



    public void OnPointerClick(PointerEventData eventData)
    {
        // Other mouse buttons, and all clicks when rightClickOnly is off, do nothing here.
        if(rightClickOnly && eventData.button == PointerEventData.InputButton.Right)
            toggleActiveState();
    }
}
