using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel opened by clicking the docked submarine. Its ride button and its closing are handed to
/// whoever set the callbacks (the underwater group).
/// </summary>
public class SubmarineColorSelectionPanelContainer : Singleton<SubmarineColorSelectionPanelContainer>
{
    public GameObject panelUi;
    public Button rideButton;

    public Action onClickedRideButton;
    public Action onClose;

    public bool isPanelUiOpen => panelUi != null && panelUi.activeSelf;

    void Start()
    {
        if (rideButton != null)
        {
            rideButton.onClick.AddListener(ClickedRideButton);
        }
    }

    /// <summary>
    /// The panel is hidden without calling onClose, which would end the ride just started.
    /// </summary>
    void ClickedRideButton()
    {
        panelUi.SetActive(false);
        onClickedRideButton?.Invoke();
    }

    public void Open()
    {
        panelUi.SetActive(true);
    }

    public void Close()
    {
        panelUi.SetActive(false);
        onClose?.Invoke();
    }
}
