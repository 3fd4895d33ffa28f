/*
 * Holds a Button reference, which Reset fills from the same object in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenEquipWindowButton : MonoBehaviour
{
    public Button button;

    void Reset()
    {
        button = GetComponent<Button>();
    }
}
