// Tests of the online parts with no service to reach: the PlayFab account, the leaderboard, multiplayer rooms
// (Photon offline) and the chat.
using System.Linq;
using UnityEngine;
using Xunit;
using Loop = UnityEngine.PlayerLoop.PlayerLoop;

public class OnlineTests
{
    [Fact]
    public void SignInChecksThePasswordThenAnswersThroughPlayFabsErrorAndTheLeaderboardAsksToLogIn()
    {
        TestScenes.Load(Scenes.MAINMENU_SCENE, null, 2);
        LoginPlayFab login = Object.FindObjectOfType<LoginPlayFab>();
        Object.FindObjectOfType<LoginButton>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        SignInPanel panel = login.signInPanel;
        Assert.True(panel.isOpen);

        panel.emailInputField.text = "ada@example.org";
        // A three-letter password is refused before any login starts, and a popup explains.
        panel.passwordInputField.text = "abc";
        panel.signInButton.onClick.Invoke();
        Assert.True(PopupBox.instance.isOpen && !login.isLoggingIn);
        PopupBox.instance.ForceClosePopup();

        panel.passwordInputField.text = "secret123";
        panel.signInButton.onClick.Invoke();
        // A longer password starts a login and shows the loading screen. With no service to reach,
        // two frames later the login has ended without success and the screen is hidden.
        Assert.True(login.isLoggingIn && login.loadingScreen.activeSelf);
        Loop.RunFrames(2);
        Assert.False(login.isLoggingIn || LoginPlayFab.isLoggedIn || login.loadingScreen.activeSelf);
        panel.Close();

        Object.FindObjectOfType<LeaderboardButton>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Loop.RunFrames(1);
        Leaderboard board = Object.FindObjectOfType<Leaderboard>();
        // While logged out, the leaderboard shows its login prompt and neither the board's buttons
        // nor the loading animation.
        Assert.True(board.loginText.transform.parent.gameObject.activeSelf);
        Assert.False(board.displayLeaderboardButtonGroup.activeSelf || board.loadingAnimation.activeSelf);
        TestScenes.AssertNoException();
    }

    [Fact]
    public void AMultiplayerRoomEndsInTheDisconnectPopupAndTheChatKeepsTypedLines()
    {
        // A fresh launch: no game scene entered yet (the engine resets the static at each launch).
        Toolbox.hasEnteredGameSceneAtLeastOnce = false;
        TestScenes.Load(Scenes.MAINMENU_SCENE, null, 2);
        ClickMultiplayer();
        CharacterSelection select = MainMenu.instance.characterSelection;
        select.playerInputField.text = "Ada";
        select.nextButton.onClick.Invoke();
        Loop.RunFrames(1);
        select.sandboxUI.confirmButton.onClick.Invoke();
        Loop.RunFrames(1);
        // A name, Next and the sandbox confirm must bring up the choice between a public and a
        // private room.
        Assert.True(select.publicOrPrivateRoomPopup.gameObject.activeSelf);
        select.publicOrPrivateRoomPopup.publicRoomBtn.onClick.Invoke();
        Loop.RunFrames(1);
        Assert.True(Scenes.isMainMenu);
        // With Photon offline, choosing a public room stays in the main menu and the popup's text
        // carries ExceptionOnConnect.
        Assert.Contains("ExceptionOnConnect", PopupBox.instance.bodyText.text);
        PopupBox.instance.ForceClosePopup();
        TestScenes.AssertNoException();

        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        ChatInputField input = Chat.instance.chatInputField;
        // The chat input is toggled open once, then each line is typed and sent.
        input.toggleChatInput();
        foreach (string line in new[] { "hello", "there" })
        {
            input.inputField.text = line;
            input.sendMsg();
        }
        string[] shown = Chat.instance.chatGroup.GetComponentsInChildren<ChatPanel>().Select(p => p.text.text).ToArray();
        // Shown lines end with a colon and the typed text, since a sender's name comes before it.
        Assert.Contains(shown, t => t.EndsWith(": hello"));
        Assert.Contains(shown, t => t.EndsWith(": there"));
        TestScenes.AssertNoException();

        // After a game, multiplayer needs a relaunch.
        TestScenes.Load(Scenes.MAINMENU_SCENE, null, 2);
        ClickMultiplayer();
        // After a game scene has been entered, clicking Multiplayer must not set the intent to
        // play it.
        Assert.False(MainMenu.instance.isIntendingToPlayMultiplayer);
    }

    [Fact]
    public void LoggedOutTheStatsButtonInTheGamesSettingsAsksForAnAccountAndOpensTheSignIn()
    {
        TestScenes.Load(Scenes.GAME_SCENE, null, 30);
        SettingsPanel settings = CanvasGlobal.instance.settingsPanel;
        settings.Toggle();
        Loop.RunFrames(1);
        UnityEngine.UI.Button stats = settings.GetComponentInChildren<SubmitStatsButton>().GetComponent<UnityEngine.UI.Button>();
        // Logged out, the stats button's image is shown in the game's settings.
        Assert.True(stats.image.enabled);

        stats.onClick.Invoke();
        SignInPanel panel = Object.FindObjectOfType<LoginPlayFab>().signInPanel;
        // Clicking the button must open both the account popup and the sign-in panel. Both are
        // closed again and the settings toggled shut so later tests start clean.
        Assert.True(PopupBox.instance.isOpen && panel.isOpen);
        PopupBox.instance.ForceClosePopup();
        panel.Close();
        settings.Toggle();
        TestScenes.AssertNoException();
    }

    static void ClickMultiplayer()
    {
        // Clicks the main menu's Multiplayer button and runs one frame for the menu to respond.
        Object.FindObjectOfType<MultiplayerButton>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Loop.RunFrames(1);
    }
}
