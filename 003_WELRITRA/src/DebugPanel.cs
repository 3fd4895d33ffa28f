using System;
using TMPro;
using UnityEngine;

/// <summary>
/// On-screen panel for test and debug messages. Errors are counted so a test scene can report how
/// many checks failed.
/// </summary>
public class DebugPanel : Singleton<DebugPanel>
{
    public GameObject panel;
    public TMP_Text bodyText;
    public int errorLogs;
    public Action onClose;

    protected override void Awake()
    {
        base.Awake();
        if (panel == null) panel = gameObject;
    }

    /// <summary>
    /// Replaces the panel's text and shows it.
    /// </summary>
    public static string text
    {
        get { return instance != null && instance.bodyText != null ? instance.bodyText.text : ""; }
        set
        {
            if (instance == null) return;
            instance.SetText(value);
        }
    }

    public static void Log(string message)
    {
        Debug.Log(message);
        if (instance == null) return;
        instance.AddLine(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
        if (instance == null) return;
        instance.errorLogs++;
        instance.AddLine("<color=red>" + message + "</color>");
    }

    public static void Close()
    {
        if (instance == null) return;
        instance.ClosePanel();
    }

    private void SetText(string value)
    {
        if (bodyText != null) bodyText.text = value;
        panel.SetActive(true);
    }

    private void AddLine(string line)
    {
        string current = bodyText != null ? bodyText.text : "";
        SetText(string.IsNullOrEmpty(current) ? line : current + "\n" + line);
    }

    public void ClosePanel()
    {
        // Closing an already hidden panel does not call onClose again.
        if (!panel.activeSelf) return;
        panel.SetActive(false);
        onClose?.Invoke();
    }
}
