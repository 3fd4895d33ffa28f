using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Photon.Pun;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ChatInputField : MonoBehaviour
{
    public TMP_InputField inputField;

    private string usernameColor = "#ffffff";

    void Start()
    {
        // please do not use grayish or black colors as the text is white. R/G/B Values should be greater than .6-.7f to get this resolved.
        usernameColor = ColorUtility.ToHtmlStringRGB(new Color(UnityEngine.Random.Range(.7f, 1), UnityEngine.Random.Range(.7f, 1), UnityEngine.Random.Range(.7f, 1)));

        // In offline mode LateUpdate never runs, so Enter and cancel do nothing here; the button
        // handler still works.
        if (PhotonNetwork.OfflineMode)
        {
            enabled = false;
        }
    }
    
    Character character
    {
        get
        {
            // The game scene takes priority over the lobby; in any other scene there is no
            // character.
            if(Scenes.isGameScene)
            {
                return Toolbox.instance.player.character;
            }
            else if(Scenes.isLobby)
            {
                return Lobby.instance.character;
            }

            return null;
        }
    }
    void LateUpdate()
    {
        // Input is ignored while another overlay owns the keys, so typing there never opens or
        // sends chat.
        if (Toolbox.instance && !Toolbox.instance.allowInputKeys)
        {
            return; // this is to avoid when an image or scrapbook or editor mode is opened and u type in chat
        }
        
        // Cancel only closes the field; it never opens it.
        if (Input.GetKeyDown(SaveLoad.shortcutKeys.cancel))
        {
            if (inputField.gameObject.activeSelf)
            {
                toggleChatInput();
            }
        }

        // this will open the chat when user presses enter
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // if chat input is not open, then toggle chat input
            if (!inputField.gameObject.activeSelf)
            {
                toggleChatInput();
                return;
            }
            else if(inputField.text == "")
            {
                toggleChatInput();
                return;
            }
            else
            {
                // dont ask me why we have to send at this point already, its the engine like that
                // try not to hit enter the fist time and u will see what i mean

                // now, time to send msg
                sendMsg();
                // [Setting this as selected and reactivating input field is to make sure that the player user stays on the input field]
                // we then set the input field to be active, so they can type again
                
                inputField.Select();
                // Reselecting keeps focus on the field after sending, so the player can type the
                // next message without pressing Enter again.
                inputField.ActivateInputField();
            }
        }
        
    }

    /// <summary>
    /// This is a button function that toggles the chat input field
    /// </summary>
    public void toggleChatInput()
    {
        // Opening always clears leftover text, so a half-typed message is lost after closing.
        inputField.gameObject.SetActive(!inputField.gameObject.activeSelf);
        if (inputField.gameObject.activeSelf)
        {
            inputField.text = "";
            inputField.Select();
            inputField.ActivateInputField();
        }
    }
    
    public void sendMsg()
    {
        if (inputField.text != "")
        {
            // Both name and text are escaped, so a player cannot inject tags that break the colour
            // markup.
            Chat.instance.displayMessage("<color=#"+usernameColor+">" +EscapeRichText(PhotonNetwork.NickName) + "</color>" +": " + EscapeRichText(inputField.text));
            inputField.text = "";
        }
    }

    private static string EscapeRichText(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }
        // Only '<' is wrapped in noparse, which is enough to stop TMP from reading any tag.
        return value.Replace("<", "<noparse><</noparse>");
    }

}
