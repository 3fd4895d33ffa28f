/*
 * Turns a click into one of several fixed actions chosen by specialIndex: switching the camera,
 * pressing a linked UI button, or showing a dialog, the last one only when the player is close.
 * Index 0 or any value that is not handled does nothing.
 */
using UnityEngine;

public class ClickableObject : MonoBehaviour
{
    public int specialIndex;
    [Tooltip("Use this to do whatever special events when u click this obj.")]
    public GameObject[] specialObjs;

    public void clickThisObj()   
    {
        if (specialIndex != 0)
        {
            if(specialIndex == 1)
            {
                Toolbox.instance.setCamera(1, true, true);
                return;
            }
            // Index 2 presses the button on specialObjs[0] only while that object is active, and
            // otherwise ignores the click.
            if(specialIndex == 2)
            {
                if (specialObjs[0].activeSelf)
                {
                    specialObjs[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                    return;
                }
            }
            else
            {
                // Index 3 prefers the active button as index 2 does, but falls back to camera 9
                // when the object is inactive.
                if(specialIndex == 3)
                {
                    if (specialObjs[0].activeSelf)
                    {
                        specialObjs[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                        return;
                    }
                    Toolbox.instance.setCamera(9, true, true);
                    return;
                }
                if(specialIndex == 4)
                {
                    Dialog.instance.Display(25);
                    return;
                }
                if (specialIndex == 5)
                {
                    // The player must be within 3 units and no more than 1 unit below this object.
                    // For example, a player 2.5 units away but 1.5 units lower gets the "Too far"
                    // text instead.
                    if (Vector3.Distance(Toolbox.instance.player.transform.position, transform.position) <= 3f && Toolbox.instance.player.transform.position.y >= transform.position.y - 1f)
                    {
                        Dialog.instance.Display(161);
                        return;
                    }
                    ObjectPool.createTextWithKey("Too far");
                }
            }
        }
    }
}
