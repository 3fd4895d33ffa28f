/*
 * Clicking the button asks the shared Dialog instance to display the entry at dialogIndex. Reset
 * fills the button reference from the same object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class DisplayDialog : MonoBehaviour
{
    public int dialogIndex;
    public Button button;

    private void Reset()
    {
        this.button = GetComponent<Button>();
    }

    private void Start()
    {
        button.onClick.AddListener(DisplayIndexedDialog);
    }

    private void DisplayIndexedDialog()
    {
        Dialog.instance.Display(this.dialogIndex);
    }
}
