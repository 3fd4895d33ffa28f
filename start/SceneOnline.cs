// The start's parts of multiplayer and the chat (see README): the main menu's multiplayer button, the launcher and
// the room popup, and the chat's rows and input field in the game scene.
using UnityEngine;

public static partial class SceneBuilders
{
    /// <summary>
    /// The main menu's multiplayer button with its warning, the launcher that connects to Photon, and the
    /// public/private room popup that confirming a multiplayer character opens, with its room-name panel.
    /// </summary>
    static void MultiplayerMenu(SceneKit k, MainMenu menu, GameObject canvas)
    {
        menu.multiplayerButton = k.Button("MultiplayerButton", canvas);
        k.Add<MultiplayerButton>(menu.multiplayerButton.gameObject).multiplayerWarningPanel = k.Ui("MultiplayerWarningPanel", canvas, active: false);
        k.Add<Launcher>(k.Root("Launcher"));

        PublicOrPrivateRoomPopup popup = k.New<PublicOrPrivateRoomPopup>("PublicOrPrivateRoomPopup", canvas, active: false);
        menu.characterSelection.publicOrPrivateRoomPopup = popup;
        k.Slots(popup, "btnsPublicPrivateRooms", "regionSelectDropdown");
        foreach (MultiplayerRegion region in System.Enum.GetValues(typeof(MultiplayerRegion)))
            popup.regionSelectDropdown.options.Add(new TMPro.TMP_Dropdown.OptionData(region.ToString()));
        popup.publicRoomBtn = k.Button("PublicRoomButton", popup.btnsPublicPrivateRooms);
        popup.privateRoomBtn = k.Button("PrivateRoomButton", popup.btnsPublicPrivateRooms);
        GameObject roomPanel = k.Ui("RoomPanel", canvas, active: false);
        CreateOrJoinRoomButton join = popup.createOrJoinRoomButton = k.Add<CreateOrJoinRoomButton>(k.Button("CreateOrJoinRoomButton", roomPanel).gameObject);
        join.roomPanel = roomPanel;
        join.roomNameInputField = k.New<TMPro.TMP_InputField>("RoomNameInputField", roomPanel);
    }

    /// <summary>
    /// The chat, shown in single player: its group of rows (one a line it shows), the field the player types into,
    /// and its settings' all-off and all-on buttons.
    /// </summary>
    static void ChatUi(SceneKit k, Chat chat)
    {
        chat.enableInSinglePlayer = true;
        chat.chatGroup = k.Ui("ChatGroup", chat.gameObject).transform;
        k.Add<VerticalLayoutGroupCustom>(chat.chatGroup.gameObject);
        k.New<TMPro.TextMeshProUGUI>("Text", k.Add<ChatPanel>(k.Ui("ChatPanel", chat.chatGroup.gameObject)).gameObject);
        for (int i = 1; i < chat.maximumVerticalTextLinesToDisplay; i++)
            k.New<TMPro.TextMeshProUGUI>("Text", k.Add<ChatPanel>(k.Ui("ChatPanel (" + i + ")", chat.chatGroup.gameObject)).gameObject);
        chat.chatInputField = k.New<ChatInputField>("ChatInputField", chat.gameObject);
        chat.chatInputField.inputField = k.New<TMPro.TMP_InputField>("InputField", chat.chatInputField.gameObject, active: false);
        GameObject chatSettings = k.Slots(chat, "chatSettings");
        k.Button("AllOff", chatSettings);
        k.Button("AllOn", chatSettings);
    }
}
