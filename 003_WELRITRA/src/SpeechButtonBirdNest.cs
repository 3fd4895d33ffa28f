/*
 * On click, shows one of two dialogs once the bird nest is built, depending on whether its engine
 * part was already obtained; otherwise shows the cost popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeechButtonBirdNest : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        if (Game.current.hasBuiltBirdNest)
        {
            if (!Game.current.hasGotEnginePartFromBirdNest)
            {
                Dialog.displayDialog(67);
            }
            else
            {
                Dialog.displayDialog(69); //had no time
            }
        }
        else
        {
            GetComponent<DisplayCostPopup>().DisplayCostPopupFunction();
        }
    }

}
