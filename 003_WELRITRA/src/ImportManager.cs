/*
 * Singleton holding the import settings and a paste panel. Open remembers the calling button and
 * clears the field. The panel's import button then hands the pasted text back to that button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImportManager : MonoBehaviour
{
    public static ImportManager instance;

    public bool alwaysUseImportWindow;
    public bool allowImportsOnWeb;
    public bool saveTxtFile;

    [Header("Objects")]
    public GameObject importPanel;
    public InputField inputField;
    public Button importButton;

    private ImportExportButton lastClickedImportExportBtn;

    /// <summary>
    /// Editor reset hook: finds a scene object named ImportPanel and takes its child Button and
    /// InputField.
    /// </summary>
    private void Reset()
    {
        importPanel = GameObject.Find("ImportPanel");
        importButton = importPanel.GetComponentInChildren<Button>();
        inputField = importPanel.GetComponentInChildren<InputField>();
    }

    void Awake()
    {
        instance = this;
        importButton.onClick.AddListener(() => ClickedImport());
    }

    public void Open(ImportExportButton importExportBtn)
    {
        lastClickedImportExportBtn = importExportBtn;
        importPanel.SetActive(true);
        inputField.text = "";
    }

    void ClickedImport()
    {
        // Does nothing if Open was never called.
        if (lastClickedImportExportBtn)
        {
            lastClickedImportExportBtn.TryToImportString(inputField.text);
        }
    }
}
