/*
 * On click, reloads all save data from storage, then has the save file manager redraw from the
 * refreshed lists.
 */
using UnityEngine;
using UnityEngine.UI;

public class RefreshSavefilesButton : MonoBehaviour
{
    public SavefileManager sfm;
    public Image childIcon;
    public Button btn;

    void Start()
    {
        btn.onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        SaveLoad.Load();
        sfm.UpdateUI();
    }
}
