/*
 * Registers the button's click handler and keeps the button active only when running inside the
 * editor. btnType picks one of four kinds: save, enable, disable or delete.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveInEditorButton : MonoBehaviour
{

    public enum SaveInEditorButtonType
    {
        Save,
        EnableSO,
        DisableSO,
        Delete
    }

    public SaveInEditorButtonType btnType;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);

        //Don't allow in Exe
        gameObject.SetActive(Application.isEditor);
    }

    void ClickedBtn()
    {
       
    }
    
}
