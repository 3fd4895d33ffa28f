using UnityEngine;

/// <summary>
/// when a player is on day one, has mouse to move enabled in the settings and has no saved games yet, a popup about mouse to move appears,
/// and its action opens the settings tab so they can turn it off.
/// </summary>
public class OpenPopupIfMouseToMoveEnabledOnDayOne : MonoBehaviour
{
    private void Start()
    {
        // With no saved games, this is treated as a brand-new game.
        if (Game.current.daysSurvived == 0 && SaveLoad.settings.MouseToMove 
                                           && SaveLoad.savedGames.Count == 0 // if we dont have any saved games, means this is a new game 
            )
        {
            OpenPopup();
        }
    }

    [ContextMenu("Editor Open Popup")]
    void OpenPopup()
    {
        // The fourth argument is the popup action, and it opens the settings tab so the option can
        // be switched off.
        PopupBox.instance.OpenPopup(BasePopupMessage.ClickToMove, null, null, () =>
        {
            Toolbox.instance.menuPanelContainer.ToggleSettingsTab();
        });
    }
}
