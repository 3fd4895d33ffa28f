/*
 * Opens the full-version popup when the Button on the same object is clicked.
 */
using UnityEngine;

public class GetFullVersionButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        FullVersionPopupContainer.instance.Open();
    }
}
