/*
 * Button handler that first marks the guidebook entry seen, opening its notification the first
 * time, then displays that guidebook page.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenGuidebook : MonoBehaviour
{
    public int guidebookIndexToOpen;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        Toolbox.instance.notificationManager.DisplayIfNotYetSeen(guidebookIndexToOpen);
        Toolbox.instance.guidebook.Display(guidebookIndexToOpen);
    }
}
