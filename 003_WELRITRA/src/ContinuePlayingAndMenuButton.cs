/*
 * Registers a click handler on the Button of the same object in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuePlayingAndMenuButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        
    }
}
