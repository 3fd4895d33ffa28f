/*
 * Lets a player type a room name and hand it to the scene's Launcher to connect, closing the room
 * panel when Connect reports success. Every entry point first checks
 * isCurrentServerAvailableOnDemo and shows a two-second message instead of acting. The public-room
 * path writes a fixed name into the input field and then runs the same create-or-join path. Start
 * wires the sibling Button's click to that path, so the button and CreateOrJoinPublicRoom share
 * all validation.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CreateOrJoinRoomButton : MonoBehaviour
{
	/// <summary>
	/// Warns players that this button isn't available in the demo
	/// </summary>
	public bool isCurrentServerAvailableOnDemo = true;

    public GameObject roomPanel;
    public TMP_InputField roomNameInputField;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(CreateOrJoinRoom);
    }

    public void OpenRoomPanel() {
        if (!isCurrentServerAvailableOnDemo) {
            MessageScript.instance.DisplayMessageWithKey("This server is not available in the demo!", "", "", 2);
            return;
        }

        roomPanel.SetActive(true);
    }

    void CreateOrJoinRoom()
    {
        if (!isCurrentServerAvailableOnDemo) {
            MessageScript.instance.DisplayMessageWithKey("This server is not available in the demo!", "", "", 2);
            return;
        }

        // Only an exactly empty string is rejected; a name made only of spaces is passed on to
        // Launcher.
        if (roomNameInputField.text == "") {
            MessageScript.instance.DisplayMessageWithKey("Error: Room name cannot be empty.", "", "", 2);
            return;
        }

        // Launcher is looked up by scene search on every click, and roomName is set before Connect
        // so the connection uses the typed name.
        Launcher l = FindObjectOfType<Launcher>();
        l.roomName = roomNameInputField.text;
        bool connectionResult = l.Connect();

        // On failure the panel stays open so the player can edit the name and try again.
        if (connectionResult)
        {
            roomPanel.SetActive(false);
        }
        else
        {
            // Already displayed error msg in Connect function
        }
    }

    public void CreateOrJoinPublicRoom()
    {
        if (!isCurrentServerAvailableOnDemo) {
            MessageScript.instance.DisplayMessageWithKey("This server is not available in the demo!", "", "", 2);
            return;
        }
        roomNameInputField.text = "Public";
        CreateOrJoinRoom();
    }
}
