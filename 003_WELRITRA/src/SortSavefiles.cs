/*
 * Sorts SaveLoad.savedGames by file name or by save date on each click and switches direction
 * every time. It then clears the SavefileManager's selection and rebuilds its buttons, and the
 * triangle is rotated to show the direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class SortSavefiles : MonoBehaviour
{
    public enum FileSortType { Alphabetically, Date }
    public FileSortType fileSortType;
    public SavefileManager sfm;
    public Button button;
    public Image triangle;
    private bool orderByDescending;
    private void Reset()
    {
        button = GetComponent<Button>();
    }
    private void Start()
    {
        button.onClick.AddListener(ClickedBtn);
    }

    private void OnEnable()
    {
        // The button and triangle are hidden when there are fewer than two saves.
        button.image.enabled = triangle.enabled = SaveLoad.savedGames.Count > 1;
    }

    /// <summary>
    /// While orderByDescending is false, the swapped lambda parameters sort Z to A or newest first.
    /// The flag then flips, so the next click sorts ascending, and clicks keep alternating.
    /// </summary>
    public void ClickedBtn()
    {
        if (fileSortType == FileSortType.Alphabetically)
        {
            if (orderByDescending)
            {
                SaveLoad.savedGames.Sort((a,b) => { return a.fileName.CompareTo(b.fileName); });
            }
            else
            {
                SaveLoad.savedGames.Sort((b, a) => { return a.fileName.CompareTo(b.fileName); });
            }
        }
        else if (fileSortType == FileSortType.Date)
        {
            if (orderByDescending)
            {
                SaveLoad.savedGames.Sort((a, b) => { return a.dateLastSaved.CompareTo(b.dateLastSaved); });
            }
            else
            {
                SaveLoad.savedGames.Sort((b, a) => { return a.dateLastSaved.CompareTo(b.dateLastSaved); });
            }
        }
        // Button indices now point at different games, so the field and the selection are cleared
        // before rebuilding.
        sfm.inputField.text = "";
        sfm.Deselect();
        sfm.UpdateUI();
        triangle.transform.eulerAngles = new Vector3(0, 0, orderByDescending ? 180 : 0);
        orderByDescending = !orderByDescending;
    }
}
