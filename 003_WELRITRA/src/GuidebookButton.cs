/*
 * Forwards one guidebook entry's click to the shared guidebook. Initialize must be called to take
 * the index from the object's name and wire the listener. The guidebook receives that index
 * through ClickedGuideButton.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuidebookButton : MonoBehaviour
{
	
    public TextMeshProUGUI text;
    public PopupScript popupScript;

    public GameObject exclamationMark;

    public string title;
    public string bodyRaw;
    public string body;
    public string tooltip;

    [HideInInspector]
    public int index;

    private void Reset()
    {
        text = GetComponentInChildren<TextMeshProUGUI>();
        // Reset needs a child named "ExclamationMark".
        exclamationMark = transform.Find("ExclamationMark").gameObject;
    }

    public void Initialize()
    {
        index = Toolbox.getIndex(name);
        GetComponent<Button>().onClick.AddListener(() => {
            ClickedGuidebookButton();
        });
    }

    void ClickedGuidebookButton()
    {
        Toolbox.instance.guidebook.ClickedGuideButton(index);
    }
}
